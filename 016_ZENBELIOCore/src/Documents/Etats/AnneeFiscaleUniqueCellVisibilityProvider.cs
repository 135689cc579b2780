/*
 * Decides whether a statement cell is shown and tells listeners when that decision may have
 * changed. A cell is hidden when no client is selected. Cells whose ID contains NCECF are hidden
 * while the accounting-framework-change note is not activated. When the client has a single fiscal
 * year, cells marked PRECEDENT are also hidden. The constructor subscribes to the etats manager's
 * load completion and to client changes, and each of these handlers raises ConditionsChanged. The
 * static Etat must be assigned before either event fires, because both handlers and IsCellVisible
 * read it without a null check.
 */
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Providers;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Modeles;
using System;

namespace ZENBELIO.Core.Documents.Etats
{
    public class AnneeFiscaleUniqueCellVisibilityProvider : ICellVisibilityProvider
    {
        private const string Precedent = "PRECEDENT";
        private const string Courant = "COURANT";
        private const string NCECF = "NCECF";

        /// <summary>
        /// Client whose Periodes.AnneeFiscaleUniqueChanged is subscribed, kept so that the handler
        /// can be detached from it when the client changes.
        /// </summary>
        private IEntrepriseClient _currentEntreprise;
        private readonly IEntrepriseClientManager _entrepriseClientManager;
        /// <summary>
        /// Guards the read of the ConditionsChanged delegate in OnConditionsChanged.
        /// </summary>
        private readonly object _eventLock = new object();
        private readonly IEtatsManager etatManager;
        /// <summary>
        /// Note whose ActivatedChanged is subscribed; it stays null until a load completes, or when
        /// GetEtat finds no such note.
        /// </summary>
        private Etat impactChangement;

        /// <summary>
        /// Static, so every instance of this provider reads the same formulas object.
        /// </summary>
        public static EtatFormulas Etat { get; set; }

        public AnneeFiscaleUniqueCellVisibilityProvider(IEntrepriseClientManager entrepriseClientManager, IEtatsManager etatsManager)
        {
            if (entrepriseClientManager == null)
                throw new ArgumentNullException(nameof(entrepriseClientManager));

            this._entrepriseClientManager = entrepriseClientManager;
            this.etatManager = etatsManager;

            this.etatManager.LoadCompleted += this.EtatManagerLoadCompleted;
            this._entrepriseClientManager.EntrepriseClientChanged += EntreClientManagerClientChanged;
        }

        private void EtatManagerLoadCompleted(object sender, EventArgs e)
        {
            // The note is looked up again after each load, and listeners are notified immediately
            // so visibility reflects the newly loaded data.
            this.impactChangement = AnneeFiscaleUniqueCellVisibilityProvider.Etat.GetEtat(NoteTypes.NC_Impact_Changement_Referentiel_Comptable);
            if (this.impactChangement != null)
            {
                this.impactChangement.ActivatedChanged += this.OnConditionsChanged;
            }

            this.OnConditionsChanged(sender, e);
        }

        ~AnneeFiscaleUniqueCellVisibilityProvider()
        {
            this._entrepriseClientManager.EntrepriseClientChanged -= EntreClientManagerClientChanged;
            if (this.impactChangement != null)
            {
                this.impactChangement.ActivatedChanged -= this.OnConditionsChanged;
            }
        }

        private void EntreClientManagerClientChanged(object sender, EventArgs e)
        {
            // Handlers are detached from the previous client first; otherwise its period changes
            // would keep raising ConditionsChanged after a switch.
            if (this._currentEntreprise != null)
            {
                if (this.impactChangement != null)
                {
                    this.impactChangement.ActivatedChanged -= this.OnConditionsChanged;
                }

                this._currentEntreprise.Periodes.AnneeFiscaleUniqueChanged -= OnConditionsChanged;
            }

            if ((this._currentEntreprise = this._entrepriseClientManager.EntrepriseClient) != null)
            {
                AnneeFiscaleUniqueCellVisibilityProvider.Etat.GetCellValue<bool>(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main", "Titre", "Checkbox");

                this._currentEntreprise.Periodes.AnneeFiscaleUniqueChanged += OnConditionsChanged;
            }

            // Raised even when the new client is null, so consumers recompute and IsCellVisible
            // then returns false for every cell.
            OnConditionsChanged(sender, e);
        }

        private void OnConditionsChanged(object sender, EventArgs e)
        {
            if (ConditionsChanged != null)
            {
                EventHandler evt;
                // The delegate is copied under the lock so the invoke uses one consistent
                // snapshot, even if a handler unsubscribes right after the null check.
                lock(_eventLock) evt = ConditionsChanged;
                if (evt != null) evt.Invoke(sender, e);
            }
        }

        public bool IsCellVisible(CellModel cell)
        {
            IEntrepriseClient c = _entrepriseClientManager.EntrepriseClient;

            if (c == null)
                return false;

            // The match ignores case through ToUpper, and a null ID counts as empty, so such a
            // cell is never hidden by this rule.
            if ((cell.ID ?? string.Empty).ToUpper().Contains(NCECF)  && !AnneeFiscaleUniqueCellVisibilityProvider.Etat.GetEtat(NoteTypes.NC_Impact_Changement_Referentiel_Comptable).Activated)
            {
                return false;
            }

            // When the client does not have a single fiscal year, every cell that passed the
            // earlier checks is visible.
            return !c.Periodes.AnneeFiscaleUnique || IsCellAnneeFiscaleUnique(cell);
        }

        /// <summary>
        /// A cell is kept if its ID contains PRECEDENT and its style name contains COURANT, or if
        /// its key has no PRECEDENT; the key is the ID, or the style name when the ID is empty. For
        /// example, ID "SoldePrecedent" with style "Courant" is kept, the same ID with style
        /// "Normal" is dropped, and an empty ID with style "Precedent" is dropped.
        /// </summary>
        private static bool IsCellAnneeFiscaleUnique(StyleModelItem cell)
        {
            return (cell.ID ?? string.Empty).ToUpper().Contains(Precedent) && (cell.StyleName ?? string.Empty).ToUpper().Contains(Courant) ||
                !((string.IsNullOrEmpty(cell.ID) ? cell.StyleName : cell.ID) ?? string.Empty).ToUpper().Contains(Precedent);
        }

        public event EventHandler ConditionsChanged;
    }
}
