/*
 * Checks fixed-asset sub-lines against their immobilisation details. CoutVsSolde compares each
 * detail's cost with its accumulated amortization. AmortissementVsChiffrier and CoutVsChiffrier
 * compare sub-line current amounts with detail sums, and they split the same selection by whether
 * a sub-line is a SousLigneAcImmo. DisponiblesVente adds one warning when a sale selection holds a
 * balance. Results gather in a local list, so the success result is added only when every check
 * passes.
 */
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Core.Diagnostics.Chiffrier
{
    public class ChiffrierImmosDiagnostics : ChiffrierDiagnostic
    {
        private const string GroupName = "Chiffrier";

        private static readonly DiagnosticResult AllSuccess = new DiagnosticResult(Result.Success, GroupName, null, "Les immobilisations sont valides.");

        private const string SelectionAllImmos = "s165000, s170000, s175000, s178400, s840000, s185000, s185720, s840000";
        private const string SelectionImmosVente = "s178400, s185720";

        private const string DecriptionCoutSoldeDetailFail = "{0} : Le solde d'amortissement cumulé plus grand que le coût (Ligne {1})";

        private const string DecriptionCoutChiffrierFail = "{0} : Le coût n'est pas égal à la valeur courante du chiffrier (Ligne {1})";
        private const string DecriptionAmmChiffrierFail = "{0} : Le solde d'amortissement cumulé n'est pas égal à la valeur courante du chiffrier (Ligne {1})";
        private const string DecriptionDispoVenteInfo = "Une ou des immobilisations sont disponibles à la vente, veuillez vérifier les cédules fiscales";

        /// <summary>
        /// Only the chiffrier provider is passed to the base.
        /// </summary>
        internal ChiffrierImmosDiagnostics(ZENBELIO.Data.Chiffrier.IChiffrierProvider chiffrier) : base(chiffrier)
		{ }

		protected override void InternalRun(List<DiagnosticResult> results)
        {
            List<DiagnosticResult> _results = new List<DiagnosticResult>();
            CoutVsSolde(_results);
            AmortissementVsChiffrier(_results);
            CoutVsChiffrier(_results);
            DisponiblesVente(_results);
            if (_results.Count == 0)
                results.Add(AllSuccess);
            else
                results.AddRange(_results);
        }

        private void CoutVsSolde(List<DiagnosticResult> results)
        {
            // Distinct removes repeated details so each one is checked once. Cast throws if any
            // detail is not a DetailImmobilisation.
            IEnumerable<DetailImmobilisation> details = GetDetails(SelectionAllImmos).Distinct().Cast<DetailImmobilisation>();
            foreach (DetailImmobilisation detail in details)
            {
                // Equal cost and amortization pass; only strictly greater amortization fails, and
                // it is reported on the detail's parent sub-line.
                if (detail.CoutAnC < detail.AmmSoldeAnC)
                {
                    results.Add(new DiagnosticResult(Result.Error, GroupName, detail.Parent.SousLigne.NoSousLigneComplet, string.Format(DecriptionCoutSoldeDetailFail, detail.Parent.SousLigne.Libelle, detail.Parent.SousLigne.NoLigne)));
                }
            }
        }

        private void AmortissementVsChiffrier(List<DiagnosticResult> results)
        {
            IEnumerable<SousLigneAcImmo> sousLignesImmo = GetSousLignes(SelectionAllImmos).Where(sl => sl is SousLigneAcImmo).Cast<SousLigneAcImmo>();
            foreach (ISousLigne sousLigne in sousLignesImmo)
            {
                // Example: details with AmmSoldeAnC of 300 and 200 sum to 500, so the sub-line's
                // Courant must be exactly -500 to pass.
                Montant somme = sousLigne.Details.Cast<DetailImmobilisation>().Aggregate(Montant.Zero, (a, b) => a + b.AmmSoldeAnC);
                if (sousLigne.Courant != -1 * somme)
                {
                    results.Add(new DiagnosticResult(Result.Error, GroupName, sousLigne.NoSousLigneComplet, string.Format(DecriptionAmmChiffrierFail, sousLigne.Libelle, sousLigne.NoLigne)));
                }
            }
        }

        private void CoutVsChiffrier(List<DiagnosticResult> results)
        {
            // Every sub-line that is not a SousLigneAcImmo is checked here, so the two chiffrier
            // checks split the selection between them.
            IEnumerable<ISousLigne> sousLignesFinancieres = GetSousLignes(SelectionAllImmos).Where(sl => !(sl is SousLigneAcImmo));
            foreach (ISousLigne sousLigne in sousLignesFinancieres)
            {
                // Example: CoutAnC values of 1000 and 500 require a Courant of 1500, and an empty
                // Details gives zero.
                Montant somme = sousLigne.Details.Cast<DetailImmobilisation>().Aggregate(Montant.Zero, (a, b) => a + b.CoutAnC);
                if (sousLigne.Courant != somme)
                {
                    results.Add(new DiagnosticResult(Result.Error, GroupName, sousLigne.NoSousLigneComplet, string.Format(DecriptionCoutChiffrierFail, sousLigne.Libelle, sousLigne.NoLigne)));
                }
            }
        }

        private void DisponiblesVente(List<DiagnosticResult> results)
        {
            // Amortization sub-lines are excluded. One nonzero cost line is enough to add the
            // warning, which carries no sub-line number.
            if (GetSousLignes(SelectionImmosVente).Where(sl => !(sl is SousLigneAcImmo)).Any(sl => sl.Courant != Montant.Zero))
            {
                results.Add(new DiagnosticResult(Result.Warning, GroupName, null, DecriptionDispoVenteInfo));
            }
        }
    }
}
