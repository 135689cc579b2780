/*
 * Checks that the current and previous periods have start and end dates, treating
 * DateTime.MinValue as an unset date. Each of the four tests adds at most one error with source
 * En. A missing period object silently skips its two tests. The previous-period tests are also
 * skipped when AnneeFiscaleUnique is true. If no test fails, one shared success result is added.
 */
using ZENBELIO.Data.Entreprises.Clients;
using System;
using System.Collections.Generic;

namespace ZENBELIO.Core.Diagnostics.IdentificationClient
{
    public class PeriodesDiagnostics : Diagnostic
    {
        #region Constants

        private const string _GROUP = "Périodes";

        #endregion Constants

        /// <summary>
        /// Static and shared by every run; the group text is written out literally here rather than
        /// taken from _GROUP.
        /// </summary>
        private static readonly DiagnosticResult _AllSuccess = new DiagnosticResult(Result.Success, "Périodes" , null, "Les périodes sont valides.");

        private readonly IPeriodeProvider _periodeProvider;

        public PeriodesDiagnostics(IPeriodeProvider periodeProvider)
        {
            // The provider is kept rather than the periods, so each run reads PeriodeCourante and
            // PeriodePrecedente afresh.
            if((_periodeProvider = periodeProvider) == null)
                throw new ArgumentNullException("periodeProvider");
        }

        protected override void InternalRun(List<DiagnosticResult> results)
        {
            // The tests run in a fixed order (current start, current end, previous start, previous
            // end), which sets the order of the messages.
            List<DiagnosticResult> _results = new List<DiagnosticResult>();
            TestCourantDateDebut(_results);
            TestCourantDateFin(_results);
            TestPrecedentDateDebut(_results);
            TestPrecedentDateFin(_results);

            if(_results.Count == 0)
                results.Add(_AllSuccess);
            else
                results.AddRange(_results);
        }

        private void TestCourantDateDebut(List<DiagnosticResult> _results)
        {
            Periode _periode = _periodeProvider.PeriodeCourante;

            if(_periode == null)
                return;

            if(_periode.Debut == DateTime.MinValue)
                _results.Add(new DiagnosticResult(Result.Error, _GROUP,"En", "Aucune valeur n'a été associée à la date de début de la période courante"));
        }

        private void TestCourantDateFin(List<DiagnosticResult> _results)
        {
            Periode _periode = _periodeProvider.PeriodeCourante;

            if(_periode == null)
                return;

            if(_periode.Fin == DateTime.MinValue)
                _results.Add(new DiagnosticResult(Result.Error, _GROUP, "En", "Aucune valeur n'a été associée à la date de fin de la période courante"));
        }

        private void TestPrecedentDateDebut(List<DiagnosticResult> _results)
        {
            Periode _periode = _periodeProvider.PeriodePrecedente;

            if(_periode == null)
                return;

            // An unset previous start is accepted when AnneeFiscaleUnique is true; the same rule
            // applies to the previous end below.
            if(_periode.Debut == DateTime.MinValue && !_periodeProvider.AnneeFiscaleUnique)
                _results.Add(new DiagnosticResult(Result.Error, _GROUP, "En", "Aucune valeur n'a été associée à la date de début de la période précédente"));
        }

        private void TestPrecedentDateFin(List<DiagnosticResult> _results)
        {
            Periode _periode = _periodeProvider.PeriodePrecedente;

            if(_periode == null)
                return;

            if(_periode.Fin == DateTime.MinValue && !_periodeProvider.AnneeFiscaleUnique)
                _results.Add(new DiagnosticResult(Result.Error, _GROUP, "En", "Aucune valeur n'a été associée à la date de fin de la période précédente"));
        }

    }
}
