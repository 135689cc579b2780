/*
 * Builds composite print tasks, each returned as an IPrintTask; Pdf variants exist only for the
 * Comptable and InstitutionsFinancieres sets.
 */
using Commons.Print;

namespace ZENBELIO.Core.Managers
{
  public interface ICompositePrintManager
  {
    IPrintTask PrintComptable();
    IPrintTask PrintComptablePdf();
    IPrintTask PrintInstitutionsFinancieres();
    IPrintTask PrintInstitutionsFinancieresPdf();
    IPrintTask PrintFiscaleFederale();
    IPrintTask PrintFiscaleProvinciale();
    IPrintTask PrintLocationSimplifieFederale();
    IPrintTask PrintLocationSimplifieProvinciale();
    IPrintTask PrintLocationSimplifieClient();
  }
}
