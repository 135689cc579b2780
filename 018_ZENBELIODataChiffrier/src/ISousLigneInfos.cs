/*
 * Adds a CodeGL text field with the same manual-check and delete pair.
 */
namespace ZENBELIO.Data.Chiffrier
{
    public interface ISousLigneInfos : ILigneChiffrierInfos
    {
        string CodeGL { get; set; }
        bool IsCodeGLManual();
        void DeleteCodeGL();
    }
}
