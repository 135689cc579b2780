namespace ZENBELIO.Core.Documents.Etats.Formulas.Utilities
{
    /// <summary>
    /// Change handler over the sub-lines and details of "Sous" lines (ImmoFormulas.Handler).
    /// </summary>
    public interface ISousLignesChangedEventHandler : ILignesChangedEventHandler
    {
    }
}
