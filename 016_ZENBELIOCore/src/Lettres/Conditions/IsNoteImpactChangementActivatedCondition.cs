/*
 * Reports whether the NC_Impact_Changement_Referentiel_Comptable note is activated, read through a
 * static EtatFormulas, and raises ResultChanged when that note's activation changes. The note's
 * ActivatedChanged event is hooked only once the states manager reports LoadCompleted, so the
 * subscription is made in that handler and not in the constructor.
 */
using System;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Managers.Lettres;
using ZENBELIO.Documents;
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;

namespace ZENBELIO.Core.Lettres.Conditions
{
    public class IsNoteImpactChangementActivatedCondition : ICondition
    {
        private readonly IEtatsManager etatsManager;

        /// <summary>
        /// Shared by every instance. It must be set before the manager's load completes and before
        /// GetResult runs.
        /// </summary>
        public static EtatFormulas Etat { get; set; }

        public IsNoteImpactChangementActivatedCondition(IEtatsManager etatsManager)
        {
            this.etatsManager = etatsManager;
            this.etatsManager.LoadCompleted += etatsManager_LoadCompleted;
        }

        void etatsManager_LoadCompleted(object sender, EventArgs e)
        {
            Etat.GetEtat(NoteTypes.NC_Impact_Changement_Referentiel_Comptable).ActivatedChanged += IsNoteImpactChangementActivatedConditionActivatedChanged;
        }

        void IsNoteImpactChangementActivatedConditionActivatedChanged(object sender, EventArgs e)
        {
            if (ResultChanged != null) ResultChanged(this, EventArgs.Empty);
        }

        public bool GetResult(Document document)
        {
            return Etat.IsActivated(NoteTypes.NC_Impact_Changement_Referentiel_Comptable);
        }

        public event EventHandler ResultChanged;
    }
}
