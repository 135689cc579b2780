using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Data.Controllers.Personnes
{
    /// <summary>
    /// Les personnes du dossier ouvert.
    /// </summary>
    public interface IPersonneProvider : IListProvider<IPersonne>
    {
    }
}
