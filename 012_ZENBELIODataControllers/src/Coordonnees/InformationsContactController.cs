/*
 * Binds an IInformationsContact model to three phone controls, two extension text controls and an
 * email control in both directions. Control events copy values into the model, and model change
 * events copy them back into the controls. SetModel moves the model subscriptions to the new
 * object and fills the controls through OnModelChanged. The allowChangesFromUi flag is cleared
 * under controllerLock around each control write, so a change event raised by that write does not
 * flow back into the model. Unlike the text handlers of AdresseController, the control handlers
 * here write the model without first checking whether the value changed.
 */
using System;
using Commons;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Controllers.Common;
using ZENBELIO.Data.Coordonnees;

namespace ZENBELIO.Data.Controllers.Coordonnees
{
    /// <summary>
    /// A controller and a model can be swapped independently. Each control property setter moves
    /// the control subscription, and SetModel moves the model subscriptions.
    /// </summary>
    public class InformationsContactController : IController<IInformationsContact>, IDisposable
    {

        #region Champs d'instance

        /// <summary>
        /// The two extension fields are plain text controls that report TextAccepted. The fax,
        /// phone and other-phone fields report TelephoneChanged, and the email field reports
        /// EmailChanged.
        /// </summary>
        ITextControl telephonePosteCtrl;
        ITextControl autreTelephonePosteCtrl;
        IEmailControl emailCtrl;
        ITelephoneControl telecopieurCtrl;
        ITelephoneControl telephoneCtrl;
        ITelephoneControl autreTelephoneCtrl;
        /// <summary>
        /// When false, the control-to-model handlers return at once. OnModelChanged and every model
        /// handler set it back to true when they finish.
        /// </summary>
        bool allowChangesFromUi = true;

        #endregion

        #region Propriétés d'instance

        /// <summary>
        /// Replacing the fax control detaches TelecopieurCtrlTelephoneChanged from the old control
        /// first.
        /// </summary>
        public ITelephoneControl TelecopieurCtrl
        {
            get { return telecopieurCtrl; }
            set { SetTelecopieurCtrl(value); }
        }

        public ITelephoneControl TelephoneCtrl
        {
            get { return telephoneCtrl; }
            set { SetTelephoneCtrl(value); }
        }

        public ITextControl TelephonePosteCtrl
        {
            get { return telephonePosteCtrl; }
            set { SetTelephonePosteCtrl(value); }
        }

        public ITelephoneControl AutreTelephoneCtrl
        {
            get { return autreTelephoneCtrl; }
            set { SetAutreTelephoneCtrl(value); }
        }

        public ITextControl AutreTelephonePosteCtrl
        {
            get { return autreTelephonePosteCtrl; }
            set { SetAutreTelephonePosteCtrl(value); }
        }

        public IEmailControl EmailCtrl
        {
            get { return emailCtrl; }
            set { SetEmailCtrl(value); }
        }

        IInformationsContact model;

        /// <summary>
        /// Assigning goes through SetModel, which may re-post itself to a control's thread before
        /// the field changes.
        /// </summary>
        public IInformationsContact Model
        {
            get { return model; }
            set { SetModel(value); }
        }

        public bool HasModel
        {
            get { return model != null; }
        }

        /// <summary>
        /// The value set here is overwritten with true by the next OnModelChanged or model change
        /// handler.
        /// </summary>
        public bool AllowChangesFromUI
        {
            get { return allowChangesFromUi; }
            set { allowChangesFromUi = value; }
        }

        #endregion
        /// <summary>
        /// Taken by OnModelChanged and by every model handler around their control writes. The
        /// control handlers do not take it.
        /// </summary>
        private readonly object controllerLock = new object();

        #region Événements

        /// <summary>
        /// Raised when the Model property is changed.
        /// </summary>
        public event EventHandler ModelChanged;

        #endregion

        #region Méthodes d'instance

        #region Méthodes de liaison aux champs

        /// <summary>
        /// If any attached control reports InvokeRequired, the whole call is re-posted through the
        /// first such control, in field order, and this call returns without changing the model.
        /// </summary>
        protected void SetModel(IInformationsContact informationsContact)
        {
            if (telephonePosteCtrl != null && telephonePosteCtrl.InvokeRequired)
            {
                telephonePosteCtrl.Invoke((Action)(() => SetModel(informationsContact)));
                return;
            }

            if (autreTelephonePosteCtrl != null && autreTelephonePosteCtrl.InvokeRequired)
            {
                autreTelephonePosteCtrl.Invoke((Action)(() => SetModel(informationsContact)));
                return;
            }

            if (emailCtrl != null && emailCtrl.InvokeRequired)
            {
                emailCtrl.Invoke((Action)(() => SetModel(informationsContact)));
                return;
            }

            if (telecopieurCtrl != null && telecopieurCtrl.InvokeRequired)
            {
                telecopieurCtrl.Invoke((Action)(() => SetModel(informationsContact)));
                return;
            }

            if (telephoneCtrl != null && telephoneCtrl.InvokeRequired)
            {
                telephoneCtrl.Invoke((Action)(() => SetModel(informationsContact)));
                return;
            }

            if (autreTelephoneCtrl != null && autreTelephoneCtrl.InvokeRequired)
            {
                autreTelephoneCtrl.Invoke((Action)(() => SetModel(informationsContact)));
                return;
            }

            // The old model is unsubscribed before the field is replaced, so its later events no
            // longer reach these controls.
            UnregisterModelEvents();
            model = informationsContact;
            RegisterModelEvents();
            OnModelChanged();
        }

        /// <summary>
        /// Each control setter unsubscribes from the previous control, stores the new one, and
        /// subscribes only when it is not null. Passing null simply detaches the current control.
        /// </summary>
        private void SetTelecopieurCtrl(ITelephoneControl control)
        {
            if (telecopieurCtrl != null)
            {
                telecopieurCtrl.TelephoneChanged -= TelecopieurCtrlTelephoneChanged;
            }

            telecopieurCtrl = control;

            if (telecopieurCtrl == null)
            {
                return;
            }

            telecopieurCtrl.TelephoneChanged += TelecopieurCtrlTelephoneChanged;
        }

        private void SetTelephoneCtrl(ITelephoneControl control)
        {
            if (telephoneCtrl != null)
            {
                telephoneCtrl.TelephoneChanged -= _TelephoneCtrl_TelephoneChanged;
            }

            telephoneCtrl = control;

            if (telephoneCtrl == null)
            {
                return;
            }

            telephoneCtrl.TelephoneChanged += _TelephoneCtrl_TelephoneChanged;
        }

        private void SetTelephonePosteCtrl(ITextControl control)
        {
            if (telephonePosteCtrl != null)
            {
                telephonePosteCtrl.TextAccepted -= _TelephonePosteCtrl_TextAccepted;
            }

            telephonePosteCtrl = control;

            if (telephonePosteCtrl == null)
            {
                return;
            }

            telephonePosteCtrl.TextAccepted += _TelephonePosteCtrl_TextAccepted;
        }

        private void SetAutreTelephoneCtrl(ITelephoneControl control)
        {
            if (autreTelephoneCtrl != null)
            {
                autreTelephoneCtrl.TelephoneChanged -= _AutreTelephoneCtrl_TelephoneChanged;
            }

            autreTelephoneCtrl = control;

            if (autreTelephoneCtrl == null)
            {
                return;
            }

            autreTelephoneCtrl.TelephoneChanged += _AutreTelephoneCtrl_TelephoneChanged;
        }

        private void SetAutreTelephonePosteCtrl(ITextControl control)
        {
            if (autreTelephonePosteCtrl != null)
            {
                autreTelephonePosteCtrl.TextAccepted -= _AutreTelephonePosteCtrl_TextAccepted;
            }

            autreTelephonePosteCtrl = control;

            if (autreTelephonePosteCtrl == null)
            {
                return;
            }

            autreTelephonePosteCtrl.TextAccepted += _AutreTelephonePosteCtrl_TextAccepted;
        }

        private void SetEmailCtrl(IEmailControl control)
        {
            if (emailCtrl != null)
            {
                emailCtrl.EmailChanged -= _EmailCtrl_EmailChanged;
            }

            emailCtrl = control;

            if (emailCtrl == null)
            {
                return;
            }

            emailCtrl.EmailChanged += _EmailCtrl_EmailChanged;
        }

        /// <summary>
        /// Enregistre les évènements de l'objet Model.
        /// </summary>
        protected virtual void RegisterModelEvents()
        {
            // A null model subscribes to nothing. SetModel(null) therefore only detaches the old
            // model and leaves the controls showing their last values.
            if (model != null)
            {
                model.TelecopieurChanged += ModelTelecopieurChanged;
                model.TelephoneChanged += Model_TelephoneChanged;
                model.TelephonePosteChanged += Model_TelephonePosteChanged;
                model.AutreTelephoneChanged += Model_AutreTelephoneChanged;
                model.AutreTelephonePosteChanged += Model_AutreTelephonePosteChanged;
                model.EmailChanged += Model_EmailChanged;
            }
        }

        /// <summary>
        /// Désenregistre les évènements de l'objet Model.
        /// </summary>
        protected virtual void UnregisterModelEvents()
        {
            if (model != null)
            {
                model.TelecopieurChanged -= ModelTelecopieurChanged;
                model.TelephoneChanged -= Model_TelephoneChanged;
                model.TelephonePosteChanged -= Model_TelephonePosteChanged;
                model.AutreTelephoneChanged -= Model_AutreTelephoneChanged;
                model.AutreTelephonePosteChanged -= Model_AutreTelephonePosteChanged;
                model.EmailChanged -= Model_EmailChanged;
            }
        }

        /// <summary>
        /// Désenregistre les évènements des contrôles.
        /// </summary>
        protected virtual void UnregisterControlEvents()
        {
            // Called only from Dispose. The fields keep the detached controls.
            if (telecopieurCtrl != null)
            {
                telecopieurCtrl.TelephoneChanged -= TelecopieurCtrlTelephoneChanged;
            }

            if (telephoneCtrl != null)
            {
                telephoneCtrl.TelephoneChanged -= _TelephoneCtrl_TelephoneChanged;
            }

            if (telephonePosteCtrl != null)
            {
                telephonePosteCtrl.TextAccepted -= _TelephonePosteCtrl_TextAccepted;
            }

            if (autreTelephoneCtrl != null)
            {
                autreTelephoneCtrl.TelephoneChanged -= _AutreTelephoneCtrl_TelephoneChanged;
            }

            if (autreTelephonePosteCtrl != null)
            {
                autreTelephonePosteCtrl.TextAccepted -= _AutreTelephonePosteCtrl_TextAccepted;
            }

            if (emailCtrl != null)
            {
                emailCtrl.EmailChanged -= _EmailCtrl_EmailChanged;
            }
        }

        /// <summary>
        /// Ajuste les contrôles en fonction du modèle.
        /// </summary>
        protected virtual void OnModelChanged()
        {
            // With the flag cleared, change events raised while the controls are filled below are
            // ignored, instead of writing the same values back into the model.
            allowChangesFromUi = false;

            // With a null model, no control is touched and ModelChanged is still raised.
            if (model != null)
            {
                lock (controllerLock)
                {
                    if (telecopieurCtrl != null)
                    {
                        telecopieurCtrl.Telephone = Model.Telecopieur;
                    }

                    if (telephoneCtrl != null)
                    {
                        telephoneCtrl.Telephone = Model.Telephone;
                    }

                    if (telephonePosteCtrl != null)
                    {
                        telephonePosteCtrl.Text = Model.TelephonePoste;
                    }

                    if (autreTelephoneCtrl != null)
                    {
                        autreTelephoneCtrl.Telephone = Model.AutreTelephone;
                    }

                    if (autreTelephonePosteCtrl != null)
                    {
                        autreTelephonePosteCtrl.Text = Model.AutreTelephonePoste;
                    }

                    if (emailCtrl != null)
                    {
                        emailCtrl.Email = Model.Email;
                    }
                }
            }

            // Restoring the flag before raising ModelChanged lets subscribers' edits to the
            // controls reach the model.
            allowChangesFromUi = true;

            ModelChanged.Raise(this);
        }

        #endregion

        #region Evènements des contrôles

        /// <summary>
        /// Every TelephoneChanged from the control is copied into the model, even when the value
        /// already matches, since no comparison is made.
        /// </summary>
        void _TelephoneCtrl_TelephoneChanged(object sender, EventArgs e)
        {
            if (!allowChangesFromUi)
            {
                return;
            }

            if (Model != null)
            {
                Model.Telephone = telephoneCtrl.Telephone;
            }
        }

        /// <summary>
        /// Marshals to the thread of the phone control when needed, so the control is always written
        /// on its own thread.
        /// </summary>
        void Model_TelephoneChanged(object sender, EventArgs e)
        {
            if (telephoneCtrl == null)
            {
                return;
            }

            if (telephoneCtrl.InvokeRequired)
            {
                telephoneCtrl.Invoke((Action)(() => Model_TelephoneChanged(sender, e)));
                return;
            }

            // The lock and cleared flag keep TelephoneChanged, if this write raises it, from being
            // copied back into the model.
            lock (controllerLock)
            {
                allowChangesFromUi = false;

                telephoneCtrl.Telephone = Model.Telephone;

                allowChangesFromUi = true;
            }
        }

        void _TelephonePosteCtrl_TextAccepted(object sender, EventArgs e)
        {
            if (!allowChangesFromUi)
            {
                return;
            }

            if (Model != null)
            {
                Model.TelephonePoste = telephonePosteCtrl.Text;
            }
        }

        /// <summary>
        /// Writes the extension text under the lock with the flag cleared, on whatever thread
        /// raised the model event.
        /// </summary>
        void Model_TelephonePosteChanged(object sender, EventArgs e)
        {
            if (telephonePosteCtrl == null)
            {
                return;
            }

            lock (controllerLock)
            {
                allowChangesFromUi = false;
                telephonePosteCtrl.Text = Model.TelephonePoste;
                allowChangesFromUi = true;
            }
        }

        /// <summary>
        /// Copies the other phone number into the model on every TelephoneChanged, unless the flag
        /// is cleared.
        /// </summary>
        void _AutreTelephoneCtrl_TelephoneChanged(object sender, EventArgs e)
        {
            if (!allowChangesFromUi)
            {
                return;
            }

            if (Model != null)
            {
                Model.AutreTelephone = autreTelephoneCtrl.Telephone;
            }
        }

        void Model_AutreTelephoneChanged(object sender, EventArgs e)
        {
            if (autreTelephoneCtrl == null)
            {
                return;
            }

            lock (controllerLock)
            {
                allowChangesFromUi = false;

                autreTelephoneCtrl.Telephone = Model.AutreTelephone;

                allowChangesFromUi = true;
            }
        }

        /// <summary>
        /// Copies the second extension text into the model whenever the control accepts text and
        /// the flag is set.
        /// </summary>
        void _AutreTelephonePosteCtrl_TextAccepted(object sender, EventArgs e)
        {
            if (!allowChangesFromUi)
            {
                return;
            }

            if (Model != null)
            {
                Model.AutreTelephonePoste = autreTelephonePosteCtrl.Text;
            }
        }

        void Model_AutreTelephonePosteChanged(object sender, EventArgs e)
        {
            if (autreTelephonePosteCtrl == null)
            {
                return;
            }

            lock (controllerLock)
            {
                allowChangesFromUi = false;

                autreTelephonePosteCtrl.Text = Model.AutreTelephonePoste;

                allowChangesFromUi = true;
            }
        }

        /// <summary>
        /// Copies the control's Email into the model on each EmailChanged while the flag is set.
        /// </summary>
        void _EmailCtrl_EmailChanged(object sender, EventArgs e)
        {
            if (!allowChangesFromUi)
            {
                return;
            }

            if (Model != null)
            {
                Model.Email = emailCtrl.Email;
            }
        }

        /// <summary>
        /// The flag is cleared around the write, so an EmailChanged raised by it is not copied back
        /// into the model.
        /// </summary>
        void Model_EmailChanged(object sender, EventArgs e)
        {
            if (emailCtrl == null)
            {
                return;
            }

            lock (controllerLock)
            {
                allowChangesFromUi = false;

                emailCtrl.Email = Model.Email;

                allowChangesFromUi = true;
            }
        }
        #endregion

        #endregion

        #region Implementation de IDisposable

        /// <summary>
        /// Unsubscribes from both the model and the controls while keeping the references.
        /// Reassigning Model or a control afterwards subscribes again.
        /// </summary>
        public virtual void Dispose()
        {
            UnregisterModelEvents();
            UnregisterControlEvents();
        }

        #endregion

        /// <summary>
        /// Copies the fax control's number into Telecopieur on each TelephoneChanged while the flag
        /// is set.
        /// </summary>
        private void TelecopieurCtrlTelephoneChanged(object sender, EventArgs e)
        {
            if (!allowChangesFromUi)
            {
                return;
            }

            if (Model != null)
            {
                Model.Telecopieur = telecopieurCtrl.Telephone;
            }
        }

        /// <summary>
        /// Like most of the other model handlers in this class, it writes on the calling thread with
        /// no Invoke.
        /// </summary>
        private void ModelTelecopieurChanged(object sender, EventArgs e)
        {
            if (telecopieurCtrl == null)
            {
                return;
            }

            // Clearing the flag for this write keeps TelecopieurCtrlTelephoneChanged from writing
            // the same number back into the model.
            lock (controllerLock)
            {
                allowChangesFromUi = false;

                telecopieurCtrl.Telephone = Model.Telecopieur;

                allowChangesFromUi = true;
            }
        }
    }
}
