/*
 * Reports whether the "Main.Information differentielle" section of the
 * NC_Principales_Conventions_Comptables note is activated, read through a static EtatFormulas.
 */
using System;
using ZENBELIO.Data.Managers.Lettres;
using ZENBELIO.Documents;
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;

namespace ZENBELIO.Core.Lettres.Conditions
{
    public class ConventionsComptablesCondition : ICondition
    {
        /// <summary>
        /// Shared by every instance, and must be assigned before GetResult is called.
        /// </summary>
        public static EtatFormulas Etat { get; set; }

        public bool GetResult(Document document)
        {
            return Etat.IsSectionActivated(NoteTypes.NC_Principales_Conventions_Comptables, "Main.Information differentielle");
        }

        public event EventHandler ResultChanged;

    }
}
