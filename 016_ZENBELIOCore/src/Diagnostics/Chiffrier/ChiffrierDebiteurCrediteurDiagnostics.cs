/*
 * Checks that chiffrier sub-lines carry their balance on the expected side and that an obsolete
 * section is empty. InternalRun calls four side checks and then the obsolete-line check, in a
 * fixed order. Each check pulls sub-lines through the inherited GetSousLignes using a selection
 * string and adds one Error result for each sub-line that fails. All results go to a local list
 * first, so the single success result is added only when no check finds anything.
 */
using ZENBELIO.Core.Managers;
using ZENBELIO.Data;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Core.Diagnostics.Chiffrier
{
	public class ChiffrierDebiteurCrediteurDiagnostics : ChiffrierDiagnostic
	{
		private readonly IEntrepriseClientManager entrepriseClientManager;
		private readonly ZENBELIO.Data.Chiffrier.IChiffrierProvider chiffrierProvider;

		private const string GroupName = "Chiffrier";

		// Revenus
		private const string SelectionAllRevenus = "400000-499999, 600000-609999, 619500,709500, 628500, 629500 /468000/468500/604500/605000/605500/469000-470600";
		// Depenses
		private const string SelectionAllDepenses = "500000-579999, 610000-679999, 700000-769000, 604500 /619500/610100/628500/629500/709500/709900/505200";
		// Placements
		private const string SelectionAllPlacements = "100000-199999";
		// Dettes
		private const string SelectionAllDettes = "200000-299999";

		// Eléments extraordinaire
		private const string ElementExtraordinaire = "s796000";

		// Descriptions
        private const string DESCRIPTION_ELEMENTS_EXTRAORDINAIRES = "L'utilisation de la section \"Éléments exceptionnels\" n'est plus recommandée. Elle n'est plus être supportée pour le traitement de ces données. (Ligne {0})";
        /// <summary>
        /// Each failure format takes the sub-line's Libelle, an amount and its NoLigne, in that
        /// order. The revenue check passes Courant as it is, while the other three pass its
        /// absolute value.
        /// </summary>
        private const string DecriptionRevenuFail = "{0} : Le revenu est débiteur de {1}$ (Ligne {2})";
        private const string DecriptionDepenseFail = "{0} : La dépense est créditrice de {1}$ (Ligne {2})";
        private const string DecriptionPlacementsFail = "{0} : Le placement est créditeur de {1}$ (Ligne {2})";
        private const string DecriptionDetteFail = "{0} : La dette est débitrice de {1}$ (Ligne {2})";

        /// <summary>
        /// One shared static instance, added as it is whenever every check comes back empty.
        /// </summary>
        private static readonly DiagnosticResult AllSuccess = new DiagnosticResult(Result.Success, GroupName, null, "Les débiteurs/créditeurs sont valides.");
        
		/// <summary>
		/// The base constructor runs before the null test, so a null provider reaches the base
		/// before this constructor throws. The assignment inside the test stores the provider and
		/// checks it in the same step.
		/// </summary>
		internal ChiffrierDebiteurCrediteurDiagnostics(ZENBELIO.Data.Chiffrier.IChiffrierProvider _chiffrierProvider, IEntrepriseClientManager _entrepriseClientManager) : base(_chiffrierProvider, _entrepriseClientManager)
		{
			entrepriseClientManager = _entrepriseClientManager ;
			if ((chiffrierProvider = _chiffrierProvider) == null)
				throw new ArgumentNullException("_Chiffrier");
		}
        protected override void InternalRun(List<DiagnosticResult> results)
        {
            // A local list lets the count test below see only this run's findings, even if the
            // caller's list already holds entries from other diagnostics.
            List<DiagnosticResult> _results = new List<DiagnosticResult>();
            PlacementsCrediteur(_results);
            DettesDebiteur(_results);
            RevenusDebiteur(_results);
            DepensesCrediteur(_results);
            LignesObsoletes(_results);
            if (_results.Count == 0)
                results.Add(AllSuccess);
            else
                results.AddRange(_results);
        }

        private void RevenusDebiteur(List<DiagnosticResult> results)
        {
            // A revenue sub-line fails when its current debit is strictly greater than its credit,
            // so equal debit and credit pass.
            foreach (ISousLigne sousLigne in GetSousLignes(SelectionAllRevenus).Where(sl => sl.CourantDebit > sl.CourantCredit))
                results.Add(new DiagnosticResult(Result.Error, GroupName, sousLigne.NoSousLigneComplet, string.Format(DecriptionRevenuFail, sousLigne.Libelle, sousLigne.Courant, sousLigne.NoLigne)));
        }

		private void DettesDebiteur(List<DiagnosticResult> results)
        {
            // Only sub-lines whose Details are long-term or short-term debt detail collections are
            // checked. Other lines in the debt range are ignored even when debit exceeds credit.
            foreach (ISousLigne sousLigne in GetSousLignes(SelectionAllDettes).Where(sl => (sl.Details is IDetails<DetailDetteLongTerme> || sl.Details is IDetails<DetailDetteCourtTerme>) && sl.CourantDebit > sl.CourantCredit))
                results.Add(new DiagnosticResult(Result.Error, GroupName, sousLigne.NoSousLigneComplet, string.Format(DecriptionDetteFail, sousLigne.Libelle, Abs(sousLigne.Courant), sousLigne.NoLigne)));
        }

        /// <summary>
        /// Example: -250 becomes 250, while zero and positive amounts come back unchanged.
        /// </summary>
        private Montant Abs(Montant montant) => montant < Montant.Zero ? -1 * montant : montant;

		private void DepensesCrediteur(List<DiagnosticResult> results)
        {
            // An expense sub-line fails when its current credit is strictly greater than its
            // debit.
            foreach (ISousLigne sousLigne in GetSousLignes(SelectionAllDepenses).Where(sl => sl.CourantCredit > sl.CourantDebit))
                results.Add(new DiagnosticResult(Result.Error, GroupName, sousLigne.NoSousLigneComplet, string.Format(DecriptionDepenseFail, sousLigne.Libelle, Abs(sousLigne.Courant), sousLigne.NoLigne)));
        }

		private void PlacementsCrediteur(List<DiagnosticResult> results)
        {
            // Only sub-lines holding one of the four placement detail types are checked, and they
            // fail on a credit balance.
            foreach (ISousLigne sousLigne in GetSousLignes(SelectionAllPlacements).Where(sl => (sl.Details is IDetails<DetailPlacement> || sl.Details is IDetails<DetailPlacementAvecCourtTerme> || sl.Details is IDetails<DetailPlacementAvecGainLatent> || sl.Details is IDetails<DetailPlacementAvecJusteValeur>) && sl.CourantCredit > sl.CourantDebit))
                results.Add(new DiagnosticResult(Result.Error, GroupName, sousLigne.NoSousLigneComplet, string.Format(DecriptionPlacementsFail, sousLigne.Libelle, Abs(sousLigne.Courant), sousLigne.NoLigne)));
        }

        private void LignesObsoletes(List<DiagnosticResult> results)
        {
            // The obsolete-section check applies only when the current period ends after the fixed
            // year in this test.
            if (EntrepriseClient.Periodes.Courant.Fin.Year > 2015)
            {
                var sl796000 = GetSousLignes(ElementExtraordinaire);
                Montant somme796000 = Montant.Zero;
                // The sub-line amounts are netted, so entries of +100 and -100 sum to zero and
                // raise no error.
                foreach (var item in sl796000)
                {
                    somme796000 += item.Courant;
                }
                if (somme796000 != Montant.Zero)
                {
                    // The result's subject is the selection string itself, not a sub-line number,
                    // and that same string fills the line placeholder in the message.
                    results.Add(new DiagnosticResult(Result.Error, GroupName, ElementExtraordinaire, string.Format(DESCRIPTION_ELEMENTS_EXTRAORDINAIRES, ElementExtraordinaire)));
                }
            }
            
        }
    }
}
