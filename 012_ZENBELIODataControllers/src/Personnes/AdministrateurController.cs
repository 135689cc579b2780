namespace ZENBELIO.Data.Controllers.Personnes
{
    using ZENBELIO.Data.Personnes;
    using System;
    using Commons;

    /// <summary>
    /// Keeps a board-member model and its person and roles controls in step both ways. It uses the
    /// same echo guard as the shareholder controller: writes from the controls pass only while
    /// AllowChangesFromUi is true.
    /// </summary>
    public class AdministrateurController : IController<IAdministrateur>, IDisposable
    {
        #region Propriétés (Static)

        /// <summary>
        /// Separate from the shareholder controller's provider of the same name. Each must be set
        /// once on its own class, and reading it unset throws.
        /// </summary>
        private static AdministrateurFonctionsProvider administrateurFonctionsProvider;
        /// <summary>
        /// Spécifie le fournisseur de fonctions pour les contrôleur de celles-ci.
        /// </summary>
        public static AdministrateurFonctionsProvider AdministrateurFonctionsProvider {
            get {
                if (administrateurFonctionsProvider == null)
                {
                    throw new InvalidOperationException("ActionnaireFonctionsProvider doit être définit avant sa première utilisation.");
                }
                return administrateurFonctionsProvider;
            }
            set {
                if (administrateurFonctionsProvider != null)
                {
                    throw new InvalidOperationException("ActionnaireFonctionsProvider ne peut être définit deux fois.");
                }
                administrateurFonctionsProvider = value;
            }
        }

        /// <summary>
        /// Set-once and throw-if-unset, independently of the shareholder controller's copy.
        /// </summary>
        private static IPersonneProvider _PersonneProvider;
        /// <summary>
        /// Spécifie le fournisseur d'objet Personne pour les contrôles d'objets Personne.
        /// </summary>
        public static IPersonneProvider PersonneProvider
        {
            get
            {
                if (_PersonneProvider == null)
                {
                    throw new InvalidOperationException("PersonneProvider doit être définit avant sa première utilisation.");
                }
                return _PersonneProvider;
            }
            set
            {
                if (_PersonneProvider != null)
                {
                    throw new InvalidOperationException("PersonneProvider ne peut être définit deux fois.");
                }
                _PersonneProvider = value;
            }
        }

        #endregion

        #region Propriétés (Instance)

        private IPersonneControl personneCtrl;
        /// <summary>
        /// Spécifie le contrôle du nom de la personne.
        /// </summary>
        public IPersonneControl PersonneCtrl
        {
            get {
                return personneCtrl;
            }
            set {
                SetPersonneCtrl(value);
            }
        }

        private IAdministrateurFonctionsControl fonctionCtrl;
        /// <summary>
        /// Spécifie le contrôle de la fonction.
        /// </summary>
		public IAdministrateurFonctionsControl FonctionCtrl
        {
            get {
                return fonctionCtrl;
            }
            set {
                SetFonctionCtrl(value);
            }
        }

        #endregion

        #region IController<IAdministrateur> Members

        private IAdministrateur model;
        /// <summary>
        /// Spécifie le modèle à contrôller.
        /// </summary>
        public IAdministrateur Model
        {
            get {
                return model;
            }
            set {
                SetModel(value);
            }
        }

		public bool HasModel
        {
			get {
				return model != null;
			}
		}

        /// <summary>
        /// Obtient ou définit si les contrôles peuvent modifier le modèle.
        /// </summary>
        public bool AllowChangesFromUI
        {
            get {
                return AllowChangesFromUi;
            }
            set {
                AllowChangesFromUi = value;
            }
        }

        /// <summary>
        /// Définit le modèle de contrôle.
        /// </summary>
        protected void SetModel(IAdministrateur actionnaireModel)
        {
            // Moves the whole swap onto the thread that owns a control, and returns so the work
            // below runs only once.
            if (personneCtrl != null && personneCtrl.InvokeRequired)
            {
                personneCtrl.Invoke(new Action(() =>
                {
                    SetModel(actionnaireModel);
                }));
                return;
            }
            if (fonctionCtrl != null && fonctionCtrl.InvokeRequired)
            {
                fonctionCtrl.Invoke(new Action(() =>
                {
                    SetModel(actionnaireModel);
                }));
                return;
            }
            // The old model is unhooked before the new one is stored, so stale model events never
            // reach these controls.
            UnregisterModelEvents();
            model = actionnaireModel;
            RegisterModelEvents();
            // Also runs when the model is null: the controls keep their values and ModelChanged is
            // still raised.
            OnModelChanged();
        }

        /// <summary>
        /// Se produit quand le modèle change.
        /// </summary>
        public event EventHandler ModelChanged;

        #endregion
        
        #region IDisposable Members

        public virtual void Dispose()
        {
            // Removes every subscription this controller added, on the model and on the controls.
            UnregisterModelEvents();
            UnregisterControlEvents();
        }

        #endregion

		#region Membres

		/// <summary>
		/// Verrou pour les changements.
		/// </summary>
        protected object ControllerLock = new object();

		/// <summary>
		/// Indique si les contrôles peuvent modifier le modèle.
		/// </summary>
        protected bool AllowChangesFromUi = true;

        #endregion

        #region Constructeur

        public AdministrateurController()
        {
		}

		#endregion
        
        #region Méthodes protégés (Virtual)

        /// <summary>
        /// Spécifie le contrôle de nom de la personne.
        /// </summary>
        private void SetPersonneCtrl(IPersonneControl control)
        {
            // The previous control is unhooked first, so two controls never both write to the
            // model.
            if (personneCtrl != null)
            {
                personneCtrl.PersonneChanged -= PersonneCtrlPersonneChanged;
            }
            personneCtrl = control;
            if (personneCtrl == null)
            {
                return;
            }
            // The field is tested because the property getter would throw when no provider was
            // set.
            if (_PersonneProvider != null)
            {
                personneCtrl.PersonneProvider = PersonneProvider;
            }
            personneCtrl.PersonneChanged += PersonneCtrlPersonneChanged;
        }

        /// <summary>
        /// Spécifie le contrôle de la fonction de l'administrateur.
        /// </summary>
        private void SetFonctionCtrl(IAdministrateurFonctionsControl control)
        {
            if (fonctionCtrl != null)
            {
                fonctionCtrl.FonctionsChanged -= FonctionCtrlFonctionsChanged;
            }
            fonctionCtrl = control;
            if (fonctionCtrl == null)
            {
                return;
            }
            if (administrateurFonctionsProvider != null)
            {
                fonctionCtrl.AdministrateurFonctionsProvider = AdministrateurFonctionsProvider;
            }
            fonctionCtrl.FonctionsChanged += FonctionCtrlFonctionsChanged;
        }

		/// <summary>
		/// Enregistre les événements du model.
		/// </summary>
		protected virtual void RegisterModelEvents()
        {
			// Only the person and roles events are tracked. This class has no percentage to sync.
			if (model != null)
            {
				model.PersonneChanged += ModelPersonneChanged;
				model.FonctionsChanged += ModelFonctionsChanged;
			}
		}

        /// <summary>
        /// Désenregistre les événements du model.
        /// </summary>
        protected virtual void UnregisterModelEvents()
        {
            if (model != null)
            {
                model.PersonneChanged -= ModelPersonneChanged;
                model.FonctionsChanged -= ModelFonctionsChanged;
            }
        }

        /// <summary>
        /// Désenregistre les événements des contrôles.
        /// </summary>
        protected virtual void UnregisterControlEvents()
        {
            if (personneCtrl != null)
            {
                personneCtrl.PersonneChanged -= PersonneCtrlPersonneChanged;
            }
            if (fonctionCtrl != null)
            {
                fonctionCtrl.FonctionsChanged -= FonctionCtrlFonctionsChanged;
            }
        }

        /// <summary>
        /// Quand le modèle a changé.
        /// </summary>
        protected virtual void OnModelChanged()
        {
            // The flag stays false while controls are filled, so their change events do not write
            // back into the model.
            AllowChangesFromUi = false;
            if (model != null)
            {
                lock (ControllerLock)
                {
                    if (personneCtrl != null)
                    {
                        // The board member's person is handed over to the control.
                        personneCtrl.Personne = this.Model.Personne;
                    }
                    if (fonctionCtrl != null)
                    {
                        fonctionCtrl.Administrateur = this.Model;
                    }
                }
            }
            AllowChangesFromUi = true;
            // Raised only after the flag is back to true.
            ModelChanged.Raise(this);
        }

		#endregion

        #region Contrôles Event handlers

        /// <summary>
        /// Quand le nom de la personne a changé dans le contrôle.
        /// </summary>
        private void PersonneCtrlPersonneChanged(object sender, EventArgs e)
        {
            // Skipped during model-to-control pushes and when there is no model.
            if (AllowChangesFromUi && Model != null)
            {
                model.Personne = personneCtrl.Personne;
            }
        }

        /// <summary>
        /// Quand le nom de la personne a changé dans le modèle.
        /// </summary>
        private void ModelPersonneChanged(object sender, EventArgs e)
        {
            if (personneCtrl == null)
            {
                return;
            }
            // Re-enters on the control's thread, because the model may raise its events elsewhere.
            if (personneCtrl.InvokeRequired)
            {
                personneCtrl.Invoke(new Action(() =>
                {
                    ModelPersonneChanged(sender, e);
                }));
                return;
            }
            lock (ControllerLock)
            {
                // Lowered around the assignment so the resulting PersonneChanged is not echoed
                // back to the model.
                AllowChangesFromUi = false;
                personneCtrl.Personne = model.Personne;
                AllowChangesFromUi = true;
            }
        }

        /// <summary>
        /// Quand la fonction à changé dans le contrôle.
        /// </summary>
        private void FonctionCtrlFonctionsChanged(object sender, EventArgs e)
        {
            if (AllowChangesFromUi && Model != null)
            {
                // Only the roles list is copied from the object the control holds, not the object
                // itself.
                model.Fonctions = fonctionCtrl.Administrateur.Fonctions;
            }
        }

        /// <summary>
        /// Quand la fonction à changé dans le modèle.
        /// </summary>
        private void ModelFonctionsChanged(object sender, EventArgs e)
        {
            if (fonctionCtrl == null)
            {
                return;
            }
            if (fonctionCtrl.InvokeRequired)
            {
                fonctionCtrl.Invoke(new Action(() =>
                {
                    ModelFonctionsChanged(sender, e);
                }));
                return;
            }
            lock (ControllerLock)
            {
                AllowChangesFromUi = false;
                // The model is reassigned whole, and the control reloads the roles from it.
                fonctionCtrl.Administrateur = model;
                AllowChangesFromUi = true;
            }
        }

        #endregion

    }

}
