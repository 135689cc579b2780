using ZENBELIO.Data.Coordonnees;

namespace ZENBELIO.Data.Agricole.UnitesProductives
{
    /// <summary>
    /// Représente une fabrique d'unité productives.
    /// </summary>
    public class UniteProductiveFactory
    {
    }
}
