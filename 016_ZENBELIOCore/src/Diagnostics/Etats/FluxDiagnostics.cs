/*
 * Runs only when a client is loaded and its mandate asks for the cash-flow statement to be
 * printed. It compares the end-of-period cash equivalent on the cash-flow statement with the total
 * of the note table, for both the current and the previous column. Each non-zero difference is
 * reported with source TET; when both columns match, a shared success result is added.
 */
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Types;
using System.Collections.Generic;

namespace ZENBELIO.Core.Diagnostics.Etats
{
    public class FluxDiagnostics : EtatDiagnostic
    {
        private readonly IEntrepriseClientManager entrepriseClientManager;

        /// <summary>
        /// Can use _GROUP even though it is declared below, because a const is fixed at compile
        /// time.
        /// </summary>
        private static readonly DiagnosticResult _AllSuccess = new DiagnosticResult(Result.Success, _GROUP, null, "L'équivalent de trésorerie balance");

        private const string _GROUP = "Flux de trésorerie";
        public FluxDiagnostics(EtatFormulas etatFormulas, IEntrepriseClientManager entrepriseClientManager) : base(etatFormulas)
        {
            this.entrepriseClientManager = entrepriseClientManager;
        }

        protected override void InternalRun(List<DiagnosticResult> results)
        {
            if (entrepriseClientManager.EntrepriseClient == null || !entrepriseClientManager.EntrepriseClient.Mandat.MandatOptionsImpression.ImprimerFlux)
                return;

            // Only the cash-flow statement is invalidated here; the note cells are read as they
            // stand.
            EtatFormulas.GetEtat(ZENBELIO.Core.Documents.Etats.EtatTypes.FluxTresorerie).Invalidate();
            List<DiagnosticResult> _results = new List<DiagnosticResult>();

            Balance(_results);

            if (_results.Count == 0)
            {
                results.Add(_AllSuccess);
            }
            else
            {
                results.AddRange(_results);
            }
        }

        private void Balance(List<DiagnosticResult> _results)
        {
            Montant BCourant = EtatFormulas.GetCellValue<Montant>(NoteTypes.NC_Insuffisances_Tresorie_Equivalents, "Main.Tableau", "Total", "Courant")();
            Montant BPrecedent = EtatFormulas.GetCellValue<Montant>(NoteTypes.NC_Insuffisances_Tresorie_Equivalents, "Main.Tableau", "Total", "Precedent")();

            Montant c = EtatFormulas.GetCellValue<Montant>(ZENBELIO.Core.Documents.Etats.EtatTypes.FluxTresorerie, "main", "Insuffisance tresorerie fin", "Courant")();
            Montant f = EtatFormulas.GetCellValue<Montant>(ZENBELIO.Core.Documents.Etats.EtatTypes.FluxTresorerie, "main", "Insuffisance tresorerie fin", "Precedent")();

            // The difference is statement minus note: a statement of 12 000 and a note of 11 950
            // give 50, which goes into the current-year message.
            Montant dc = c - BCourant;
            Montant de = f - BPrecedent;

            if (dc != Montant.Zero)
                _results.Add(new DiagnosticResult(Result.Error, _GROUP, "TET", string.Format("L'équivalent de trésorerie pour l'année courante ne balance pas de {0}", dc)));

            if (de != Montant.Zero)
                _results.Add(new DiagnosticResult(Result.Error, _GROUP, "TET", string.Format("L'équivalent de trésorerie pour l'année précédente ne balance pas de {0}", de)));
        }
    }
}
