/*
 * Returns the number that the shared static Orders assigns to the
 * NC_Principales_Conventions_Comptables note; Orders must be set before GetText runs.
 */
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Data.Managers.Lettres;
using System;

namespace ZENBELIO.Core.Lettres.Variables
{
    public class NoNoteConventionsComptablesVariable : IVariable
    {
        public static OrderFormulas Orders {get ; set; }

        public event EventHandler TextChanged;

        public string GetText(ZENBELIO.Documents.Document document)
        {
            return Orders.GetNoteNumber(NoteTypes.NC_Principales_Conventions_Comptables);
        }
    }
}
