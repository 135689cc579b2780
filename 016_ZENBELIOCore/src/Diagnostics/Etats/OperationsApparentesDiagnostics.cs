using System;
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;using ZENBELIO.Data.Chiffrier;

namespace ZENBELIO.Core.Diagnostics.Etats
{
    public class OperationsApparentesDiagnostics : Diagnostic
    {
        private const string _GROUP = "Opérations entre apparentés";
        private const string Lignes = "331000";

        private readonly IEtatsManager etatsManager;
        private readonly ChiffrierFormulas chiffrierFormulas;

        public OperationsApparentesDiagnostics(IEtatsManager etatsManager, ChiffrierFormulas chiffrierFormulas)
        {
            if (etatsManager == null)
            {
                throw new ArgumentNullException("etatsManager");
            }

            if (chiffrierFormulas == null)
            {
                throw new ArgumentNullException("chiffrierFormulas");
            }

            this.etatsManager = etatsManager;
            this.chiffrierFormulas = chiffrierFormulas;
        }

        protected override void InternalRun(List<Diagnostics.DiagnosticResult> results)
        {
            Checks(results);
        }

        private void Checks(List<DiagnosticResult> results)
        {
            // All returns true on an empty sequence, so if GetLignes yields no line the worksheet
            // counts as empty.
            var chiffrierEstVide = this.chiffrierFormulas.GetLignes(Lignes).All(l => l.IsEmpty());
            var noteShortcut = this.etatsManager.GetEtat(NoteTypes.NC_Operations_Entre_Apparentes).Shortcut;

            var etatEstActive = this.etatsManager.GetEtat(NoteTypes.NC_Operations_Entre_Apparentes).Activated;
            
            if (chiffrierEstVide && etatEstActive)
            {
                results.Add(new DiagnosticResult(Result.Error, _GROUP, Lignes, "La ligne 331000 (Opération avec un apparenté) ne contient aucun chiffre mais la note \"Opérations entre apparentés\" est activée."));
            }
            else if (!chiffrierEstVide && !etatEstActive)
            {
                // The note's shortcut is used as the result key, with "331000" as the key when the
                // shortcut is null or empty. The first case always uses "331000".
                results.Add(new DiagnosticResult(Result.Error, _GROUP, string.IsNullOrEmpty(noteShortcut) ? Lignes : noteShortcut, "La ligne 331000 (Opération avec un apparenté) contient des chiffres mais la note \"Opérations entre apparentés\" n'est pas activée."));
            }
        }
    }
}
