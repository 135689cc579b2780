/*
 * Supplies what report formulas need to cite notes and annexes: whether a document is activated,
 * its number in the order, its title, and a label ending in a note or annexe reference. Activation
 * and numbering come from the order manager. Titles come from the Titre cell of the matching entry
 * in OrderedNotes. The label helpers return formulas that re-read the label, the condition and the
 * number each time they are evaluated, so they follow later changes to the order.
 */
namespace ZENBELIO.Core.Documents.Etats.Formulas
{
    using Commons;
    using ZENBELIO.Data.Chiffrier;
    using ZENBELIO.Documents;
    using ZENBELIO.Documents.Etats;
    using ZENBELIO.Documents.Etats.Formules;
    using System;

    public class OrderFormulas
    {
        /// <summary>
        /// Used only by the section-based label overloads, to check whether a named section of a
        /// document is activated.
        /// </summary>
        private readonly EtatFormulas etat;
        private readonly IDocumentsOrderManager orderManager;

        public OrderFormulas(EtatFormulas etat, IDocumentsOrderManager orderManager)
        {
            this.etat = etat;
            this.orderManager = orderManager;
        }

        #region Methods

        public bool IsAnnexeActivated(Document annexe)
        {
            return orderManager.IsDocumentActivated(annexe);
        }

        /// <summary>
        /// Searches OrderedNotes, the same list the note lookup uses, and compares by reference
        /// because the object casts bypass any overloaded equality. The first match's
        /// Main/Titre/Titre cell wins; otherwise the document's Name is kept.
        /// </summary>
        public string GetAnnexeTitle(Document annexe)
        {

            string result = annexe.Name;

            foreach (DocumentEtat documentEtat in orderManager.OrderedNotes)
            {
                if ((object)documentEtat.Document == (object)annexe)
                {
                    result = documentEtat.Etat.GetSection("Main").GetRow("Titre").GetCell("Titre").GetValue<string>();
                    break;
                }
            }

            return result;
        }


        public string GetAnnexeOrder(Document annexe)
        {
            return orderManager.GetDocumentNumber(annexe);
        }

        public bool IsNoteActivated(Document note)
        {
            return orderManager.IsDocumentActivated(note);
        }

        public string GetNoteNumber(Document note)
        {
            return orderManager.GetDocumentNumber(note);
        }

        /// <summary>
        /// Same lookup as GetAnnexeTitle: falls back to note.Name when the note is not in
        /// OrderedNotes.
        /// </summary>
        public string GetNoteTitle(Document note)
        {
            
            string result = note.Name;

            foreach (var documentEtat in orderManager.OrderedNotes)
            {
                if ((object)documentEtat.Document == (object)note)
                {
                    result = documentEtat.Etat.GetSection("Main").GetRow("Titre").GetCell("Titre").GetValue<string>();
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Appends a dot to the manager's number, so "3" becomes "3.". A null or empty number is
        /// returned unchanged, so no lone dot appears.
        /// </summary>
        public string GetNoteNumberWithDot(Document note)
        {
            string result = orderManager.GetDocumentNumber(note);
            if (!string.IsNullOrEmpty(result))
                result = string.Format("{0}.", result);
            return result;
        }

        #endregion

        #region Methods (helper)

        /// <summary>
        /// Default condition: the suffix is shown only when the note itself is activated.
        /// </summary>
        public AppliedValueFormula<string> GetLibelleWithNote(AppliedValueFormula<string> libelleFormula, Document note)
        {
            return GetLibelleWithNote(libelleFormula, note, () => IsNoteActivated(note));
        }

        public AppliedValueFormula<string> GetLibelleWithAnnexe(AppliedValueFormula<string> libelleFormula, Document annexe)
        {
            return GetLibelleWithAnnexe(libelleFormula, annexe, () => IsAnnexeActivated(annexe));
        }

        /// <summary>
        /// The suffix depends on the named section of the note being activated, not on the whole
        /// note.
        /// </summary>
        public AppliedValueFormula<string> GetLibelleWithNote(AppliedValueFormula<string> libelleFormula, Document note, string section)
        {
            return GetLibelleWithNote(libelleFormula, note, () => etat.IsSectionActivated(note, section));
        }

        public AppliedValueFormula<string> GetLibelleWithAnnexe(AppliedValueFormula<string> libelleFormula, Document annexe, string section)
        {
            return GetLibelleWithAnnexe(libelleFormula, annexe, () => etat.IsSectionActivated(annexe, section));
        }
        
        public AppliedValueFormula<string> GetLibelleWithNote(AppliedValueFormula<string> libelleFormula, Document note, Func<bool> condition)
        {
            // Example: with label "Stocks", condition true and number "4", the result is "Stocks",
            // a U+00A0 no-break space, "(note", StringUtils.EspaceInsecableString, then "4)". With
            // the condition false it is just "Stocks".
            return new AppliedValueFormula<string>(() => string.Format("{0}{1}", libelleFormula(), condition() ? string.Format("\u00A0(note{0}{1})", StringUtils.EspaceInsecableString, GetNoteNumber(note)) : string.Empty));
        }

        public AppliedValueFormula<string> GetLibelleWithAnnexe(AppliedValueFormula<string> libelleFormula, Document annexe, Func<bool> condition)
        {
            // Built the same way as the note variant, using "annexe" and the number from
            // GetAnnexeOrder.
            return new AppliedValueFormula<string>(() => string.Format("{0}{1}", libelleFormula(), condition() ? string.Format("\u00A0(annexe{0}{1})", StringUtils.EspaceInsecableString, GetAnnexeOrder(annexe)) : string.Empty));
        }

        #endregion
    }
}
