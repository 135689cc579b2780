/*
 * Checks that the balance sheet balances. For both the current column and the previous-year
 * column, the rounded Total Actif cell must equal the rounded Total Passif Capitaux cell. Each
 * failing column adds one error with source "B". When nothing fails, a single shared success
 * result is reported instead.
 */
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Data.Types;
using System;
using System.Collections.Generic;

namespace ZENBELIO.Core.Diagnostics.Etats
{
    public class BilanDiagnostics : EtatDiagnostic
    {
        /// <summary>
        /// One static instance shared by every run and every BilanDiagnostics. It is added by
        /// reference whenever the sheet balances, and also when no Bilan statement exists.
        /// </summary>
        private static readonly DiagnosticResult _AllSuccess = new DiagnosticResult(Result.Success, "Bilan", null, "Le bilan balance");

        #region Constants

        private const string _GROUP = "Bilan";
        private const string PassifSection = "main";
        private const string PassifRow = "Total Passif Capitaux";
        private const string ActifSection = "main";
        private const string ActifRow = "Total Actif";
        private const string Courant = "Courant";
        private const string Precedent = "Precedent";

        #endregion Constants

        public BilanDiagnostics(EtatFormulas etatFormulas) : base(etatFormulas) { }



        #region Protected properties and methods

        /// <summary>
        /// Findings are gathered in a local list so that an empty list can be turned into the
        /// success result. Group is never set on this class, so results are built directly with
        /// _GROUP rather than through AddError.
        /// </summary>
        protected override void InternalRun(List<DiagnosticResult> results)
        {
            List<DiagnosticResult> _results = new List<DiagnosticResult>();

            Balance(_results);

            if(_results.Count == 0)
                results.Add(_AllSuccess);
            else
                results.AddRange(_results);
        }

        #endregion Protected properties and methods

        #region Public methods

        /// <summary>
        /// Returns true when there is no Bilan statement, so a missing statement counts as
        /// balanced. The statement is invalidated before the cells are read, and both totals go
        /// through AccountantRound before object.Equals compares them.
        /// </summary>
        public bool BilanComparatifBalance()
        {
            var etat = EtatFormulas.GetEtat(ZENBELIO.Core.Documents.Etats.EtatTypes.Bilan);
            if(etat == null)
                return true;

            etat.Invalidate();

            var cellTotalPatP = EtatFormulas.GetCell(EtatTypes.Bilan, PassifSection, PassifRow, Precedent);
            var cellTotalActifP = EtatFormulas.GetCell(EtatTypes.Bilan, ActifSection, ActifRow, Precedent);

            Montant TotalActifP = cellTotalActifP.GetValue<Montant>().AccountantRound();
            Montant TotalPassifP = cellTotalPatP.GetValue<Montant>().AccountantRound();

            if(!object.Equals(TotalActifP, TotalPassifP))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the same check as BilanComparatifBalance on the Courant column. It invalidates the
        /// statement itself, so it also gives a current answer when called on its own.
        /// </summary>
        public bool BilanCourantBalance()
        {
            var etat = EtatFormulas.GetEtat(ZENBELIO.Core.Documents.Etats.EtatTypes.Bilan);
            if(etat == null)
                return true;

            etat.Invalidate();

            var cellTotalPatP = EtatFormulas.GetCell(EtatTypes.Bilan, PassifSection, PassifRow, Courant);
            var cellTotalActifP = EtatFormulas.GetCell(EtatTypes.Bilan, ActifSection, ActifRow, Courant);

            Montant TotalActifP = cellTotalActifP.GetValue<Montant>().AccountantRound();
            Montant TotalPassifP = cellTotalPatP.GetValue<Montant>().AccountantRound();

            if(!object.Equals(TotalActifP, TotalPassifP))
            {
                return false;
            }
            return true;
        }

        #endregion Public methods

        #region Methods privées

        private void Balance(List<DiagnosticResult> _results)
        {
            var etat = EtatFormulas.GetEtat(ZENBELIO.Core.Documents.Etats.EtatTypes.Bilan);
            if(etat == null)
                return;

            etat.Invalidate();

            // The current year is tested before the previous year, which fixes the order of the
            // two messages.
            if(!BilanCourantBalance())
            {
                _results.Add(new DiagnosticResult(Result.Error, _GROUP, "B", "Le bilan ne balance pas pour l'année courante"));
            }

            if(!BilanComparatifBalance())
            {
                _results.Add(new DiagnosticResult(Result.Error, _GROUP, "B", "Le bilan ne balance pas pour l'année précédente"));
            }
        }
        #endregion Methods privées
    }
}
