/*
 * Reports each note that is activated but holds no data. Checks goes through the notes in the
 * order given by the order manager. For each note it opens a cache session that lasts for that
 * note's reads and uses IsEmpty to judge the cell values. Errors are collected locally, and the
 * shared _AllSuccess result is added only when none is found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats;

namespace ZENBELIO.Core.Diagnostics.Etats
{
    public class NotesCocheesDiagnostics : Diagnostics.Diagnostic
    {
        private readonly IDocumentsOrderManager _notesOrderManager;
        private const string _GROUP = "Notes complémentaires";
        private static readonly DiagnosticResult _AllSuccess = new DiagnosticResult(Result.Success, _GROUP, null, "Les notes complémentaires sont activées correctement");

        public NotesCocheesDiagnostics(IDocumentsOrderManager notesOrderManager)
        {
            if (notesOrderManager == null)
            {
                throw new ArgumentNullException("notesOrderManager");
            }

            this._notesOrderManager = notesOrderManager;
        }

        protected override void InternalRun(List<Diagnostics.DiagnosticResult> results)
        {
            var _results = new List<DiagnosticResult>();
            this.Checks(_results);
            if (_results.Count == 0)
            {
                results.Add(_AllSuccess);
                return;
            }

            results.AddRange(_results);
        }

        private void Checks(List<DiagnosticResult> _results)
        {
            foreach (var note in this._notesOrderManager.OrderedNotes.Select(n => n.Etat))
            {
                // The using block disposes the handle at the end of each note, even if a read
                // throws.
                using(note.GetCacheSessionHandle())
                {
                    bool isActivated = note.Activated;
                    bool isEmpty = IsEmpty(note);
                    HasManualValues(note);
    
                    if (isActivated && isEmpty)
                    {
                        _results.Add(new DiagnosticResult(Result.Error, _GROUP, note.Shortcut, string.Format("La note {0} est activée mais aucune donnée n'est présente", note.Titre)));
                    }
                }
            }
        }

        private static bool HasManualValues(Etat etat)
        {
            return etat.Rows.SelectMany(r => r.Cells).Where(c => c != null).Any(cell => cell.IsManual);
        }

        /// <summary>
        /// Returns true only when there is no cell holding true, there is at least one cell that is
        /// neither string nor bool, and every such cell equals its type's default. String cells are
        /// ignored. For example, cells {0, false, "texte"} give true, while {0, true} give false. A
        /// note with only string cells, or with no cells, gives false.
        /// </summary>
        private static bool IsEmpty(Etat etat)
        {
            bool empty = false;
            bool zeroValue = false;
            bool hasTrue = false;
            foreach (var cell in etat.Rows.SelectMany(r => r.Cells).Where(c => c != null))
            {
                var value = cell.Value;

                if (!(value is string) && !(value is bool))
                {
                    empty = true;

                    // A value type is compared with a default instance created by Activator, and
                    // any other type is compared with null.
                    if (!Equals(value, cell.ValueType.IsValueType ? Activator.CreateInstance(cell.ValueType) : null))
                    {
                        zeroValue = true;
                    }
                }
                else if(value is bool && ((bool)value))
                {
                    hasTrue = true;
                }
            }

            return !hasTrue && empty && !zeroValue;
        }
    }
}
