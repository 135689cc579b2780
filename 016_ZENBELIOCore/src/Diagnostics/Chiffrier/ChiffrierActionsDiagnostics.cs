/*
 * Checks that the share buyback tables are filled in for the worksheet sub-lines selected by
 * "284000, 321000-327000". A sub-line whose Courant equals its Comparatif is skipped. For any
 * other sub-line, the Rachetees and Emises of its details are summed, and the sub-line is reported
 * as an error when that total is zero. InternalRun gathers these errors in a local list and adds
 * the shared _AllSuccess result only when the list stays empty.
 */
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Core.Diagnostics.Chiffrier
{
    public class ChiffrierActionsDiagnostics : ChiffrierDiagnostic
    {
        private const string GroupName = "Chiffrier";
        private const string SelectionAllActions = "284000, 321000-327000";
        private const string DecriptionActionFail = "{0} : Le tableau pour le rachat d'action n'a pas été complété (Ligne {1})";

        private static readonly DiagnosticResult _AllSuccess = new DiagnosticResult(Result.Success, GroupName, null, "Les tableaux pour le rachat d'action ont été complétés.");

        internal ChiffrierActionsDiagnostics(IChiffrierProvider chiffrier) : base(chiffrier)
        {
        }

        protected override void InternalRun(List<Diagnostics.DiagnosticResult> results)
        {
            var _results = new List<DiagnosticResult>();

            this.SoldeVsChiffrier(_results);

            // _AllSuccess is added only when SoldeVsChiffrier found no error; otherwise every
            // error is copied and no success result appears.
            if (_results.Count == 0)
            {
                results.Add(_AllSuccess);
                return;
            }

            results.AddRange(_results);
        }

        private void SoldeVsChiffrier(List<DiagnosticResult> results)
        {
            foreach(var detailAction in this.GetSousLignes(SelectionAllActions))
            {
                // A sub-line with no difference between Courant and Comparatif is not checked at
                // all.
                if (detailAction.Courant == detailAction.Comparatif)
                {
                    continue;
                }
                // Cast<DetailActions> throws InvalidCastException if any detail of the sub-line is
                // of another type.
                var montantRachatees = detailAction.Details.Cast<DetailActions>().Aggregate(Montant.Zero, (a, b) => a + b.Rachetees);
                var montantEmises = detailAction.Details.Cast<DetailActions>().Aggregate(Montant.Zero, (a, b) => a + b.Emises);
                // The two totals are added, so offsetting amounts also give zero: Rachetees 500
                // with Emises -500 is reported the same way as a table with no amounts.
                var montantSoldeInderterminee = montantRachatees + montantEmises;

                if (montantSoldeInderterminee == Montant.Zero)
                {
                    results.Add(new DiagnosticResult(Result.Error, GroupName, detailAction.NoSousLigneComplet, string.Format(DecriptionActionFail, detailAction.Libelle , detailAction.NoLigne)));
                }
            }
        }
    }
}
