/*
 * Keeps an IActionnaire model and up to three UI controls (person, functions, share percentage) in
 * step in both directions. Assigning a control moves the change-event subscription from the old
 * control to the new one. Assigning the model moves the model event subscriptions and pushes the
 * model's values into each attached control through OnModelChanged. Control events write into the
 * model only while AllowChangesFromUi is true. Model events refresh the matching control with that
 * flag cleared, on the control's thread and under ControllerLock, so the refresh is not written
 * back into the model.
 */
namespace ZENBELIO.Data.Controllers.Personnes
{
    using Commons;
    using ZENBELIO.Data.Personnes;
    using System;
    using ZENBELIO.Data.Controllers.Common;

    public class ActionnaireController : IController<IActionnaire>, IDisposable
    {
        #region Propriétés (Static)

        /// <summary>
        /// Shared by all instances and write-once: the getter throws until a non-null value is
        /// stored, and the setter throws once one is.
        /// </summary>
        private static AdministrateurFonctionsProvider _administrateurFonctionsProvider;
        /// <summary>
        /// Spécifie le fournisseur de fonctions pour les contrôleur de celles-ci.
        /// </summary>
        public static AdministrateurFonctionsProvider AdministrateurFonctionsProvider
        {
            get
            {
                // Throws instead of returning null. SetFonctionCtrl reads the field directly so
                // that attaching a control before the provider exists does not throw.
                if (_administrateurFonctionsProvider == null)
                {
                    throw new InvalidOperationException("ActionnaireFonctionsProvider doit être définit avant sa première utilisation.");
                }
                return _administrateurFonctionsProvider;
            }
            set
            {
                // A second assignment throws even if it passes the same instance. Assigning null
                // while empty leaves the property unset and still assignable.
                if (_administrateurFonctionsProvider != null)
                {
                    throw new InvalidOperationException("ActionnaireFonctionsProvider ne peut être définit deux fois.");
                }
                _administrateurFonctionsProvider = value;
            }
        }

        /// <summary>
        /// Same write-once rule as the functions provider. It is handed to a person control only if
        /// already set when that control is attached.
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

        /// <summary>
        /// The attached person control, or null for none. Assigning it goes through SetPersonneCtrl
        /// so the event subscription follows the new control.
        /// </summary>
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

        private IPourcentageControl actionsCtrl;
        /// <summary>
        /// Spécifie le contrôle du pourcentage d'action.
        /// </summary>
		public IPourcentageControl ActionsCtrl
        {
            get {
                return actionsCtrl;
            }
            set {
                SetActionCtrl(value);
            }
        }

        #endregion

        #region IController<IActionnaire> Members

        /// <summary>
        /// Null is accepted. OnModelChanged then leaves the controls showing their previous values
        /// and only raises ModelChanged.
        /// </summary>
        private IActionnaire model;
        /// <summary>
        /// Spécifie le modèle à contrôller.
        /// </summary>
        public IActionnaire Model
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
            // A false value set here survives model swaps and model-driven refreshes, because
            // those save and restore the previous value rather than forcing true.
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
        protected void SetModel(IActionnaire actionnaireModel)
        {
            // If an attached control needs marshalling, the whole call is re-run on its thread
            // through Invoke and this call returns. The re-entered call repeats the checks in the
            // same order: person, functions, share.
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
            if (actionsCtrl != null && actionsCtrl.InvokeRequired)
            {
                actionsCtrl.Invoke(new Action(() =>
                {
                    SetModel(actionnaireModel);
                }));
                return;
            }
            // The old model's handlers must come off before the field is replaced, because
            // UnregisterModelEvents reads the field. Registering after the swap attaches the
            // handlers to the new model, and OnModelChanged then copies its values into the
            // controls.
            UnregisterModelEvents();
            model = actionnaireModel;
            RegisterModelEvents();
            OnModelChanged();
        }

        /// <summary>
        /// Se produit quand le modèle change.
        /// </summary>
        public event EventHandler ModelChanged;

        #endregion
        
        #region IDisposable Members

        /// <summary>
        /// Detaches from the model and the controls but keeps the references. The static providers
        /// are left as they are.
        /// </summary>
        public virtual void Dispose()
        {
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

        public ActionnaireController()
        {
		}

		#endregion
        
        #region Méthodes protégés (Virtual)

        /// <summary>
        /// Spécifie le contrôle de nom de la personne.
        /// </summary>
        private void SetPersonneCtrl(IPersonneControl control)
        {
            // The old control is detached first so it stops writing into the model. Passing null
            // only detaches. The new control is not filled with the current model's person here;
            // that happens on the next model change or person change.
            if (personneCtrl != null)
            {
                personneCtrl.PersonneChanged -= PersonneCtrlPersonneChanged;
            }
            personneCtrl = control;
            if (personneCtrl == null)
            {
                return;
            }
            // The field is tested instead of the property so that an unset provider is skipped
            // instead of throwing. A control attached before the provider is set never receives it
            // from this method.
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
            // Same rule as for the person control: the provider is passed only if it was already
            // set.
            if (_administrateurFonctionsProvider != null)
            {
                fonctionCtrl.AdministrateurFonctionsProvider = AdministrateurFonctionsProvider;
            }
            fonctionCtrl.FonctionsChanged += FonctionCtrlFonctionsChanged;
        }

        /// <summary>
        /// Spécifie le contrôle du pourcentage d'action.
        /// </summary>
        private void SetActionCtrl(IPourcentageControl control)
        {
            // The share control takes no provider, so only the PourcentageChanged subscription is
            // moved.
            if (actionsCtrl != null)
            {
                actionsCtrl.PourcentageChanged -= ActionCtrlPourcentageChanged;
            }
            actionsCtrl = control;
            if (actionsCtrl == null)
            {
                return; 
            }
            actionsCtrl.PourcentageChanged += ActionCtrlPourcentageChanged;
        }

		/// <summary>
		/// Enregistre les événements du model.
		/// </summary>
		protected virtual void RegisterModelEvents()
        {
			// PersonneChanged and FonctionsChanged are reached through an explicit cast to
			// IAdministrateur, so a model object that does not implement it makes the cast throw
			// InvalidCastException. PourcentagePartsChanged is used directly on IActionnaire.
			if (model != null)
            {
				((IAdministrateur)model).PersonneChanged += ModelPersonneChanged;
				((IAdministrateur)model).FonctionsChanged += ModelFonctionsChanged;
				model.PourcentagePartsChanged += ModelPourcentagePartsChanged;
			}
		}

        /// <summary>
        /// Désenregistre les événements du model.
        /// </summary>
        protected virtual void UnregisterModelEvents()
        {
            // Removes exactly the three handlers RegisterModelEvents adds, with the same casts.
            if (model != null)
            {
                ((IAdministrateur)model).PersonneChanged -= ModelPersonneChanged;
                ((IAdministrateur)model).FonctionsChanged -= ModelFonctionsChanged;
                model.PourcentagePartsChanged -= ModelPourcentagePartsChanged;
            }
        }

        /// <summary>
        /// Désenregistre les événements des contrôles.
        /// </summary>
        protected virtual void UnregisterControlEvents()
        {
            // Each control is checked separately, since any of the three may be unattached.
            if (personneCtrl != null)
            {
                personneCtrl.PersonneChanged -= PersonneCtrlPersonneChanged;
            }
            if (fonctionCtrl != null)
            {
                fonctionCtrl.FonctionsChanged -= FonctionCtrlFonctionsChanged;
            }
            if (actionsCtrl != null)
            {
                actionsCtrl.PourcentageChanged -= ActionCtrlPourcentageChanged;
            }
        }

        /// <summary>
        /// Quand le modèle a changé.
        /// </summary>
        protected virtual void OnModelChanged()
        {
            // Saving the flag and restoring it afterwards keeps a caller's choice. If
            // AllowChangesFromUI was false before the swap, it is still false after. While it is
            // false, change events raised by the controls as they are filled do not write into the
            // model.
            bool allowChanges = AllowChangesFromUi;
            AllowChangesFromUi = false;
            if (model != null)
            {
                lock (ControllerLock)
                {
                    if (personneCtrl != null)
                    {
                        // The model's person is given to the control.
                        personneCtrl.Personne = ((IAdministrateur)this.Model).Personne;
                    }
                    // The functions control receives the whole model as its Administrateur, not
                    // just the function list.
                    if (fonctionCtrl != null)
                    {
                        fonctionCtrl.Administrateur = this.Model;
                    }
                    if (actionsCtrl != null)
                    {
                        // PourcentageParts is a Types.Pourcentage converted by explicit cast to
                        // the control's float. ActionCtrlPourcentageChanged casts back the other
                        // way.
                        actionsCtrl.Pourcentage = (float)this.Model.PourcentageParts;
                    }
                }
            }
            AllowChangesFromUi = allowChanges;
            // Raised after the lock is released and the flag restored, including when the new
            // model is null.
            ModelChanged.Raise(this);
        }

		#endregion

        #region Contrôles Event handlers

        /// <summary>
        /// Quand le nom de la personne a changé dans le contrôle.
        /// </summary>
        private void PersonneCtrlPersonneChanged(object sender, EventArgs e)
        {
            // Control-to-model path. It runs on whichever thread raised the control event, without
            // marshalling or the lock. It is skipped while the flag is false, which is what keeps
            // model-driven refreshes from echoing back.
            if (AllowChangesFromUi && Model != null)
            {
                ((IAdministrateur)model).Personne = personneCtrl.Personne;
            }
        }

        /// <summary>
        /// Quand le nom de la personne a changé dans le modèle.
        /// </summary>
        private void ModelPersonneChanged(object sender, EventArgs e)
        {
            // Model-to-control path. It does nothing without a control, re-enters itself on the
            // control's thread when needed, and clears the flag around the assignment so the
            // control's PersonneChanged is not written back.
            if (personneCtrl == null)
            {
                return;
            }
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
                bool allowChanges = AllowChangesFromUi;
                AllowChangesFromUi = false;
                personneCtrl.Personne = ((IAdministrateur)model).Personne;
                AllowChangesFromUi = allowChanges;
            }
        }

        /// <summary>
        /// Quand la fonction à changé dans le contrôle.
        /// </summary>
        private void FonctionCtrlFonctionsChanged(object sender, EventArgs e)
        {
            // The model's function list is taken from the Administrateur object currently held by
            // the control, which OnModelChanged and ModelFonctionsChanged set to the model.
            if (AllowChangesFromUi && Model != null)
            {
                ((IAdministrateur)model).Fonctions = fonctionCtrl.Administrateur.Fonctions;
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
                bool allowChanges = AllowChangesFromUi;
                AllowChangesFromUi = false;
                // As in OnModelChanged, the control is given the model object itself and reads the
                // functions from it.
                fonctionCtrl.Administrateur = model;
                AllowChangesFromUi = allowChanges;
            }
        }

        /// <summary>
        /// Quand le pourcentage d'action a changé dans le contrôle.
        /// </summary>
        private void ActionCtrlPourcentageChanged(object sender, EventArgs e)
        {
            if (AllowChangesFromUi && Model != null)
            {
                // The control's float is turned into a Types.Pourcentage by explicit cast.
                // Whatever range or rounding that conversion applies happens here.
                model.PourcentageParts = (Types.Pourcentage)actionsCtrl.Pourcentage;
            }
        }

        /// <summary>
        /// Quand le pourcentage d'action à changé dans le modèle.
        /// </summary>
        private void ModelPourcentagePartsChanged(object sender, EventArgs e)
        {
            if (actionsCtrl == null)
            {
                return;
            }
            if (actionsCtrl.InvokeRequired)
            {
                actionsCtrl.Invoke(new Action(() =>
                {
                    ModelPourcentagePartsChanged(sender, e);
                }));
                return;
            }
            lock (ControllerLock)
            {
                bool allowChanges = AllowChangesFromUi;
                AllowChangesFromUi = false;
                // The flag is saved and restored as in OnModelChanged, so a caller-set false stays
                // false after this refresh.
                actionsCtrl.Pourcentage = (float)model.PourcentageParts;
                AllowChangesFromUi = allowChanges;
            }
        }

        #endregion

    }

}
