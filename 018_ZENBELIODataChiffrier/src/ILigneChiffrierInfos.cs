/*
 * Declares a line's text fields Libelle, NoIGRF, NoTEDF and Agri; the first three have
 * IsManual/Delete pairs to detect and remove a manual value, while Agri has none.
 */
namespace ZENBELIO.Data.Chiffrier
{
    public interface ILigneChiffrierInfos : IChiffrierItem
    {
        string Libelle { get; set; }
        string NoIGRF { get; set; }
        string NoTEDF { get; set; }
        string Agri { get; set; }

        bool IsNoIGRFManual();
        bool IsNoTEDFManual();
        bool IsLibelleManual();
        void DeleteLibelle();
        void DeleteNoIGRF();
        void DeleteNoTEDF();
    }
}
