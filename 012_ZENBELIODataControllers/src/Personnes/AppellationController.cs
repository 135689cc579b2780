/*
 * Binds an Appellation model in both directions to two text controls (full and abbreviated name)
 * and a checkbox (feminine flag). Assigning a control moves its TextAccepted or CheckedChanged
 * subscription to the new control. SetModel moves the model subscriptions and copies Complet,
 * Abbrege and Feminin into the attached controls. Control events write into the model only while
 * _AllowChangesFromUI is true. Model events refresh the matching control on its thread, under
 * _ControllerLock, with the flag cleared so the refresh does not write back, and then set it to
 * true.
 */
namespace ZENBELIO.Data.Controllers.Personnes
{

    using Commons;
    using ZENBELIO.Data.Controllers.Common;
    using ZENBELIO.Data.Personnes;
    using System;

    public class AppellationController : IController<Appellation>, IDisposable
    {
        #region Contrôle

        /// <summary>
        /// The model's Complet is updated from this control only when the control raises
        /// TextAccepted.
        /// </summary>
        private ITextControl _CompletCtrl;
        /// <summary>
        /// Spécifie le contrôle de l'appellation complet.
        /// </summary>
        public ITextControl CompletCtrl
        {
            get {
                return _CompletCtrl;
            }
            set {
                SetCompletCtrl(value);
            }
        }

        private ITextControl _AbregeCtrl;
        /// <summary>
        /// Spécifie le contrôle d l'appellation abrégé.
        /// </summary>
        public ITextControl AbregeCtrl
        {
            get {
                return _AbregeCtrl;
            }
            set {
                SetAbregeCtrl(value);
            }
        }

        /// <summary>
        /// The model's Feminin is updated from this checkbox on each CheckedChanged event.
        /// </summary>
        private ICheckBoxControl _FemininCtrl;
        /// <summary>
        /// Spécifie le contrôle d'indication de genre feminin.
        /// </summary>
        public ICheckBoxControl FemininCtrl
        {
            get {
                return _FemininCtrl;
            }
            set {
                SetFemininCtrl(value);
            }
        }

        #endregion

        #region Modèle

        /// <summary>
        /// Null is accepted. OnModelChanged then leaves the controls unchanged and only raises
        /// ModelChanged.
        /// </summary>
        private Appellation _Model;
        /// <summary>
        /// Spécifie le modèle à contrôller.
        /// </summary>
        public Appellation Model
        {
            get {
                return _Model;
			}
            set {
                SetModel(value);
            }
        }

		public bool HasModel
        {
			get {
				return _Model != null;
			}
		}

        /// <summary>
        /// Obtient ou définit si les contrôles peuvent modifier le modèle.
        /// </summary>
        public bool AllowChangesFromUI
        {
            // A false value set here lasts only until the next model-driven refresh.
            // OnModelChanged and every model handler end by setting the flag to true.
            get {
                return _AllowChangesFromUI;
            }
            set {
                _AllowChangesFromUI = value;
            }
        }

        /// <summary>
        /// Définit le modèle de contrôle.
        /// </summary>
        protected void SetModel(Appellation appellation)
        {
            // If a text control needs marshalling, the whole call is re-run on its thread through
            // Invoke and this call returns. The re-entered call repeats the checks.
            if (_CompletCtrl != null && _CompletCtrl.InvokeRequired)
            {
                _CompletCtrl.Invoke(new Action(() =>
                {
                    SetModel(appellation);
                }));
                return;
            }
            if (_AbregeCtrl != null && _AbregeCtrl.InvokeRequired)
            {
                _AbregeCtrl.Invoke(new Action(() =>
                {
                    SetModel(appellation);
                }));
                return;
            }
            // Unregistering must come before the field changes, since it reads the field to find
            // the old model. Registering and refreshing then act on the new model.
            UnregisterModelEvents();
            _Model = appellation;
            RegisterModelEvents();
            OnModelChanged();
        }

        #endregion
        
        #region Événèment

        /// <summary>
        /// Se produit quand le modèle change.
        /// </summary>
        public event EventHandler ModelChanged;

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Detaches handlers from the model and the three controls but keeps the references.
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
        protected object _ControllerLock = new object();

		/// <summary>
		/// Indique si les contrôles peuvent modifier le modèle.
		/// </summary>
        protected bool _AllowChangesFromUI = true;

        #endregion

        #region Constructeur

        public AppellationController()
        {
        }

        #endregion

        #region Méthodes protégés (Virtual)

        /// <summary>
        /// Spécifie le contrôle d'appellation complet, incluant les descriptifs.
        /// </summary>
        private void SetCompletCtrl(ITextControl _Control)
        {
            // The old control is detached before replacement so its later TextAccepted events no
            // longer reach the model. Null only detaches. The new control is not filled from the
            // current model here.
            if (_CompletCtrl != null)
            {
                _CompletCtrl.TextAccepted -= _CompletCtrl_TextAccepted;
            }
            _CompletCtrl = _Control;
            if (_CompletCtrl == null)
            {
                return;
            }
            _CompletCtrl.TextAccepted += _CompletCtrl_TextAccepted;
        }

        /// <summary>
        /// Spécifie le contrôle d'appellation abrégé.
        /// </summary>
        private void SetAbregeCtrl(ITextControl _Control)
        {
            if (_AbregeCtrl != null)
            {
                _AbregeCtrl.TextAccepted -= _AbregeCtrl_TextAccepted;
            }
            _AbregeCtrl = _Control;
            if (_AbregeCtrl == null)
            {
                return;
            }
            _AbregeCtrl.TextAccepted += _AbregeCtrl_TextAccepted;
        }

        /// <summary>
        /// Spécifie le contrôle de la case à cocher de l'indication de genre feminin.
        /// </summary>
        private void SetFemininCtrl(ICheckBoxControl _Control)
        {
            // Same detach-then-attach order as the text controls, using CheckedChanged.
            if (_FemininCtrl != null)
            {
                _FemininCtrl.CheckedChanged -= _FemininCtrl_CheckedChanged;
            }
            _FemininCtrl = _Control;
            if (_FemininCtrl == null)
            {
                return;
            }
            _FemininCtrl.CheckedChanged += _FemininCtrl_CheckedChanged;
        }

        /// <summary>
        /// Enregistre les événements du model.
        /// </summary>
        protected virtual void RegisterModelEvents()
        {
            // Each model property has its own event, so a change to one field refreshes only its
            // own control.
            if (_Model != null)
            {
                _Model.CompletChanged += _Model_CompletChanged;
                _Model.AbbregeChanged += _Model_AbbregeChanged;
                _Model.FemininChanged += _Model_FemininChanged;
            }
        }

        /// <summary>
        /// Désenregistre les événements du model.
        /// </summary>
        protected virtual void UnregisterModelEvents()
        {
            if (_Model != null)
            {
                _Model.CompletChanged -= _Model_CompletChanged;
                _Model.AbbregeChanged -= _Model_AbbregeChanged;
                _Model.FemininChanged -= _Model_FemininChanged;
            }
        }

        /// <summary>
        /// Désenregistre les événements des contrôles.
        /// </summary>
        protected virtual void UnregisterControlEvents()
        {
            if (_CompletCtrl != null)
            {
                _CompletCtrl.TextAccepted -= _CompletCtrl_TextAccepted;
            }
            if (_AbregeCtrl != null)
            {
                _AbregeCtrl.TextAccepted -= _AbregeCtrl_TextAccepted;
            }
            if (_FemininCtrl != null)
            {
                _FemininCtrl.CheckedChanged -= _FemininCtrl_CheckedChanged;
            }
        }

        /// <summary>
        /// Quand le modèle a changé.
        /// </summary>
        protected virtual void OnModelChanged()
        {
            // The flag is forced false and then true, not restored to its earlier value. For
            // example, if a caller had set AllowChangesFromUI to false, it is true again after
            // this runs.
            _AllowChangesFromUI = false;
            if (_Model != null)
            {
                // Each control is filled only if attached. A missing control simply keeps no
                // value.
                lock (_ControllerLock)
                {
                    if (_CompletCtrl != null)
                    {
                        _CompletCtrl.Text = Model.Complet;
                    }
                    if (_AbregeCtrl != null)
                    {
                        _AbregeCtrl.Text = Model.Abbrege;
                    }
                    if (_FemininCtrl != null)
                    {
                        _FemininCtrl.Checked = Model.Feminin;
                    }
                }
            }
            _AllowChangesFromUI = true;
            // Raised even when the new model is null, after the flag has been reset.
            ModelChanged.Raise(this);
        }

		#endregion

        #region Contrôles Event handlers

        /// <summary>
        /// Quand le contrôle de complet d'appellation à changé.
        /// </summary>
        private void _CompletCtrl_TextAccepted(object sender, EventArgs e)
        {
            // Runs on the control's event thread without the lock. It is skipped during refreshes
            // because the flag is false then.
            if (_AllowChangesFromUI && Model != null)
            {
                _Model.Complet = _CompletCtrl.Text;
            }
        }

        /// <summary>
        /// Quand le modèle d'appellation à changé.
        /// </summary>
        private void _Model_CompletChanged(object sender, EventArgs e)
        {
            // Does nothing when no full-name control is attached. Otherwise it re-enters itself on
            // the control's thread when needed.
            if (_CompletCtrl == null)
            {
                return;
            }
            if (_CompletCtrl.InvokeRequired)
            {
                _CompletCtrl.Invoke(new Action(() =>
                {
                    _Model_CompletChanged(sender, e);
                }));
                return;
            }
            lock (_ControllerLock)
            {
                // Clearing the flag keeps a TextAccepted raised by this assignment from writing
                // the same text back into the model.
                _AllowChangesFromUI = false;
                _CompletCtrl.Text = _Model.Complet;
                _AllowChangesFromUI = true;
            }
        }

        /// <summary>
        /// Quand le contrôle d'appellation abrégé a changé.
        /// </summary>
        private void _AbregeCtrl_TextAccepted(object sender, EventArgs e)
        {
            // Copies the accepted text into the model's Abbrege, which raises AbbregeChanged and
            // refreshes this control under the cleared flag.
            if (_AllowChangesFromUI && Model != null)
            {
                _Model.Abbrege = _AbregeCtrl.Text;
            }
        }

        /// <summary>
        /// Quand le modèle d'appellation à changé.
        /// </summary>
        private void _Model_AbbregeChanged(object sender, EventArgs e)
        {
            if (_AbregeCtrl == null)
            {
                return;
            }
            if (_AbregeCtrl.InvokeRequired)
            {
                _AbregeCtrl.Invoke(new Action(() =>
                {
                    _Model_AbbregeChanged(sender, e);
                }));
                return;
            }
            lock (_ControllerLock)
            {
                // Same guard as the full-name refresh, so the abbreviated text is not written
                // back.
                _AllowChangesFromUI = false;
                _AbregeCtrl.Text = _Model.Abbrege;
                _AllowChangesFromUI = true;
            }
        }

        /// <summary>
        /// Quand le contrôle d'indication de genre féminin a changé.
        /// </summary>
        private void _FemininCtrl_CheckedChanged(object sender, EventArgs e)
        {
            // Writes the checkbox state into Feminin. The FemininChanged that follows refreshes
            // the checkbox with the flag cleared.
            if (_AllowChangesFromUI && Model != null)
            {
                _Model.Feminin = _FemininCtrl.Checked;
            }
        }

        /// <summary>
        /// Quand le modèle d'appellation à changé.
        /// </summary>
        private void _Model_FemininChanged(object sender, EventArgs e)
        {
            if (_FemininCtrl == null)
            {
                return;
            }
            if (_FemininCtrl.InvokeRequired)
            {
                _FemininCtrl.Invoke(new Action(() =>
                {
                    _Model_FemininChanged(sender, e);
                }));
                return;
            }
            lock (_ControllerLock)
            {
                _AllowChangesFromUI = false;
                // The flag is cleared around this assignment so a CheckedChanged raised by it does
                // not reach the model.
                _FemininCtrl.Checked = _Model.Feminin;
                _AllowChangesFromUI = true;
            }
        }

        #endregion

    }

}
