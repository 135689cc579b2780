/*
 * Checks long-term debt sub-lines in the chiffrier. For each one, the summed year-end balances of
 * its details must equal the sub-line's current value, and the next five years' capital portions
 * must not exceed that value by more than a small margin. Failures are errors, and success is
 * reported only if no error was added.
 */
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Core.Diagnostics.Chiffrier
{
	public class ChiffrierDettesDiagnostics : ChiffrierDiagnostic
	{
		private const string GroupName = "Chiffrier";
		private const string SelectionAllDettes = "s250000";

		internal ChiffrierDettesDiagnostics(IChiffrierProvider chiffrier)
			: base(chiffrier)
		{
		}

		private static readonly DiagnosticResult AllSuccess
			= new DiagnosticResult(Result.Success, "Chiffrier", null, "Les dettes sont valides.");

		protected override void InternalRun(List<DiagnosticResult> results)
		{
			var resultsInternal = new List<DiagnosticResult>();

			SoldeVsChiffrier(resultsInternal);

			if (resultsInternal.Count == 0)
				results.Add(AllSuccess);
			else
				results.AddRange(resultsInternal);
		}

		private const string DescriptionSoldeChiffrierFail = "{0} : Le solde de la dette n'est pas égal à la valeur courante du chiffrier (Ligne {1})";
		private const string DescriptionVersementdetteFail = "{0} : Le total des versements des 5 prochains exercices sont plus élevés que le solde de la dette (Ligne {1})";
		private void SoldeVsChiffrier(List<DiagnosticResult> results)
		{
			// Sub-lines whose details are not DetailDetteLongTerme collections are skipped
			// entirely.
			foreach (var sl in GetSousLignes(SelectionAllDettes).Where(sl => sl.Details is IDetails<DetailDetteLongTerme>))
			{
				Montant m = Montant.Zero;
				Montant mm = sl.Details.Cast<DetailDetteLongTerme>()
					.Aggregate(Montant.Zero, (a, b) => a + b.SoldeAnC);

				// This is an exact comparison with no rounding, so any difference in SoldeAnC
				// totals raises an error.
				if (sl.Courant != mm)
					results.Add(new DiagnosticResult(Result.Error, GroupName, sl.NoSousLigneComplet, string.Format(DescriptionSoldeChiffrierFail, sl.Libelle, sl.NoLigne)));

				m = sl.Details.Cast<DetailDetteLongTerme>().Aggregate(Montant.Zero, (a, b) => a + b.CapitalPortionCT1 + b.CapitalPortionCT2 + b.CapitalPortionCT3 + b.CapitalPortionCT4 + b.CapitalPortionCT5);
				// Both sides are rounded, and the payments get a margin of 2. For example, with
				// Courant 10000, payments of 10002 pass, while 10003 give 10001, which is greater
				// than 10000 and raises an error.
				if ((m.Round() - (Montant)2) > sl.Courant.Round())
					results.Add(new DiagnosticResult(Result.Error, GroupName, sl.NoSousLigneComplet, string.Format(DescriptionVersementdetteFail, sl.Libelle, sl.Details.SousLigne.NoSousLigneComplet)));
			}
		}
	}
}
