/*
 * Declares the contract for building FormAction objects that cover client file operations, opening
 * forms, letters, statements and schedules, printing, and searching amounts. It extends
 * IActionManager. Most members return a FormAction rather than returning nothing. A few members
 * return void, and the last group exposes folder paths and a common data manager as plain getters.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using ZENBELIO.Actions;
using ZENBELIO.Documents;
using ZENBELIO.Documents.MissionExamen;
using ZENBELIO.Properties;
using Commons.FormManagement.Action;
using Commons.FormManagement;
using ZENBELIO.Core.Managers;
using Commons.Activation;

namespace ZENBELIO.Managers
{
    public interface IGEFActionManager : IActionManager
    {
        FormAction New();

        FormAction Open();

        FormAction Save();

        FormAction SaveAs();

        FormAction SaveAsClone();

        FormAction SaveAsFinal();

        FormAction LoadFinal();

        FormAction SaveAsConvert();

        FormAction Close();

        FormAction SaveCabinet();

        //affichage des différents clients
        FormAction ShowClient<TForm>();    //générique

        //affichage des lettres
        FormAction ShowLettre(Document type);

        //affichage des états
        FormAction ShowEtat(Document type);

        FormAction ShowForm(Document type);



        //affichage des documents informels
        FormAction ShowNotesComplementaires();
        /// <summary>
        /// The overload with a Document argument targets one specific note; the parameterless one
        /// above takes no note.
        /// </summary>
        FormAction ShowNotesComplementaires(Document note);

        FormAction ShowCeduleProvinciale();
        FormAction ShowCeduleFederale();
        FormAction ShowCeduleProvincialeLocation();
        FormAction ShowCeduleFederaleLocation();

        //impression
        FormAction PrintComptable();
        FormAction PrintComptablePdf();

        FormAction PrintInstitutionsFinancieres();
        FormAction PrintInstitutionsFinancieresPdf();

        FormAction PrintFiscaleFederale();

        FormAction PrintFiscaleProvinciale();

        FormAction PrintLocationSimplifieFederale();

        FormAction PrintLocationSimplifieProvinciale();

        FormAction PrintLocationSimplifieClient();

        FormAction PrintFeuillesPrincipales();

        FormAction PrintFeuillesMAJClient();

        FormAction PrintFeuillesSecondaires();

        FormAction PrintFeuillesImmobilisations();

     

        /// <summary>
        /// PrintBatch returns void, unlike the other print members, so no FormAction is produced
        /// for it.
        /// </summary>
        void PrintBatch();

        FormAction PrintFournisseurs();

        FormAction PrintEquationsTEDF();

        FormAction PrintCompileStocks();

        FormAction PrintCompileMontant();

        FormAction PrintConsentementBancaire();

        FormAction PrintConsentementTEDF();

        FormAction PrintConsentementFADQ();

        FormAction FindMontant();

        void ShowAbout();

        /// <summary>
        /// Callers pass forceShow to request the start page regardless of whatever condition the
        /// implementation normally checks.
        /// </summary>
        void ShowStartPage(bool forceShow);

        /// <summary>
        /// Both CustomClient overloads take a caller-supplied delegate and return a FormAction for
        /// it, accepting either a VoidMethod or a standard EventHandler.
        /// </summary>
        FormAction CustomClient(FormAction<EventArgs>.VoidMethod method);

        FormAction CustomClient(EventHandler handler);

        /// <summary>
        /// The new() constraint lets an implementation create the TDisplayer itself before handing
        /// it to the action.
        /// </summary>
        FormAction PrepareShowClient<TDisplayer>(Action<TDisplayer> action) where TDisplayer : FormDisplayer, new();

        FormAction ShowWeb(String _Url);

        void ShowActivation();

        void EnvoyerDossier();

        void Aide();

        void MAJ();

        /// <summary>
        /// The paths are returned as plain strings.
        /// </summary>
        string getChiffrierPath();
        string getClientPath();
        string getCommonFolderPath();

        ICommonDataManager getCommonDataManager();
    }
}
