/*
 * Checks that each obligation sub-line's current balance equals the capital portions scheduled in
 * its DetailObligation entries. It reports an error when the scheduled total is higher or lower
 * than the balance, and otherwise adds the single success result.
 */
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Core.Diagnostics.Chiffrier
{
	public class ChiffrierObligationsLocationAcquisition : ChiffrierDiagnostic
	{
		private const string GroupName = "Chiffrier";

		private const string SelectionAllObligation = "s249000";

		private const string ObligationPlusEleves = "{0} : Le total des versements des 5 prochains exercices sont plus élevés que le solde de l'obligation (location-acquisition) (Ligne {1})";
		private const string ObligationPlusPetits = "{0} : Le total des versements des 5 prochains exercices sont plus petits que le solde de l'obligation (location-acquisition) (Ligne {1})";

        private static readonly DiagnosticResult AllSuccess = new DiagnosticResult(Result.Success, GroupName, null, "Les obligations (location-acquisition) sont valides.");

		/// <summary>
		/// Only the chiffrier provider is passed to the base.
		/// </summary>
		internal ChiffrierObligationsLocationAcquisition(ZENBELIO.Data.Chiffrier.IChiffrierProvider chiffrier) : base(chiffrier)
		{ }
		protected override void InternalRun(List<DiagnosticResult> results)
        {
            List<DiagnosticResult> _results = new List<DiagnosticResult>();
            SoldeVsChiffrier(_results);
            if (_results.Count == 0)
                results.Add(AllSuccess);
            else
                results.AddRange(_results);
        }

        private void SoldeVsChiffrier(List<DiagnosticResult> results)
        {
            // Sub-lines whose Details are not an IDetails<DetailObligation> are skipped entirely.
            foreach (ISousLigne sousLigne in GetSousLignes(SelectionAllObligation).Where(sl => sl.Details is IDetails<DetailObligation>))
            {
                // The six capital portions of every detail are summed. Example: portions totalling
                // 12000 against a Courant of 10000 produce the "plus élevés" error.
                Montant somme = sousLigne.Details.Cast<DetailObligation>().Aggregate(Montant.Zero, (a, b) => a + b.CapitalPortionCT1 + b.CapitalPortionCT2 + b.CapitalPortionCT3 + b.CapitalPortionCT4 + b.CapitalPortionCT5 + b.CapitalPortionCTAutre);
                // Each sub-line gets at most one message: equal amounts add nothing, and the two
                // strict comparisons below exclude each other.
                if (somme != sousLigne.Courant)
                {
                    if (somme > sousLigne.Courant)
                        results.Add(new DiagnosticResult(Result.Error, GroupName, sousLigne.NoSousLigneComplet, string.Format(ObligationPlusEleves, sousLigne.Libelle, sousLigne.NoLigne)));
                    if (somme < sousLigne.Courant)
                        results.Add(new DiagnosticResult(Result.Error, GroupName, sousLigne.NoSousLigneComplet, string.Format(ObligationPlusPetits, sousLigne.Libelle, sousLigne.NoLigne)));
                }
            }
        }
    }
}
