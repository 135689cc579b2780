/*
 * Lists each shareholder with their part of the amount on Chiffrier line "333500", one per line.
 * The amount is the line's current debit, multiplied by each owner's PourcentageParts and rounded
 * to a whole number. Adding or removing an owner raises the text-changed notification so the list
 * is rebuilt.
 */
using System;
using System.Linq;
using System.Text;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using ZENBELIO.Data.Entreprises.Clients.Proprietaires;
using ZENBELIO.Lettres.Variables;
using ZENBELIO.Documents;

using static System.Math;
using static System.Environment;

namespace ZENBELIO.Core.Lettres.Variables
{
    class ListeDividendeCategorieA : EntrepriseClientVariableBase
    {
        private readonly IChiffrierManager chiffrierManager;
        private const string NonBreakingSpace = "\u00A0"; 

        public ListeDividendeCategorieA(IEntrepriseClientManager entrepriseClientManager, IChiffrierManager chiffrierManager) : base(entrepriseClientManager)
        {
            this.chiffrierManager = chiffrierManager;
        }


        protected override void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            EntrepriseClient.Proprietaires.ProprietaireAdded -= Proprietaires_ProprietaireChanged;
            EntrepriseClient.Proprietaires.ProprietaireRemoved -= Proprietaires_ProprietaireChanged;
        }

        /// <summary>
        /// Owner additions and removals both change the list, so both events share one handler.
        /// </summary>
        protected override void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            EntrepriseClient.Proprietaires.ProprietaireAdded += Proprietaires_ProprietaireChanged;
            EntrepriseClient.Proprietaires.ProprietaireRemoved += Proprietaires_ProprietaireChanged;
        }



        public override string GetText(Document document)
        {
            if (EntrepriseClient == null) return string.Empty;
            if (chiffrierManager.Chiffrier == null) return string.Empty; 
            // This guard ensures the second lookup below finds the line, so reading CourantDebit
            // there cannot hit a null.
            if (chiffrierManager.Chiffrier.Lignes.FirstOrDefault(l => l.NoLigne == "333500") == null) return string.Empty; 

            Montant dividendeCategorieA = chiffrierManager.Chiffrier.Lignes.FirstOrDefault(l => l.NoLigne == "333500").CourantDebit;

            StringBuilder stringListDividenCategorieA = new StringBuilder();
            // Owners are read as IActionnaire to get PourcentageParts, and null entries are
            // skipped.
            foreach (var actionnaire in EntrepriseClient.Proprietaires.GetProprietaires().Cast<ZENBELIO.Data.Personnes.IActionnaire>().Where(a => a != null))
            {
                // An owner with a zero percentage gets no line.
                if (actionnaire.PourcentageParts == 0) continue;

                // Each entry starts with a line break, so the result opens with one; the name and
                // amount are separated by a space and four tabs. Example: a PourcentageParts of
                // 0.25 and a debit of 10 000 give 2 500, and Math.Round sends a midpoint such as 2
                // 500.5 to the even 2 500.
                stringListDividenCategorieA.Append(NewLine + string.Format("{0}\t\t\t\t{1}", actionnaire.PrenomNom + " ", ((Montant)Round(actionnaire.PourcentageParts * dividendeCategorieA.Value, 0)).ToString("{0:#,###;(#,###);0}") + NonBreakingSpace + "$")); 
            }

            return stringListDividenCategorieA.ToString() ;
        }

        void Proprietaires_ProprietaireChanged(object sender, ProprietairesEventArgs e)
        {
            OnTextChanged();
        }
    }
}
