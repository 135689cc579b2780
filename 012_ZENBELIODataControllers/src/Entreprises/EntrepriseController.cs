/*
 * Keeps an IEntreprise's RaisonSociale and one text control in step in both directions. SetModel
 * moves the model's RaisonSocialeChanged subscription to the new model and pushes its value into
 * the control. After that, a model change updates the control, and the control's TextAccepted
 * writes the text back into the model. AllowChangesFromUi is lowered while the controller writes
 * into the control, so a TextAccepted raised by that write is not copied back. Any work that
 * touches the control goes through its Invoke when InvokeRequired is true.
 */
namespace ZENBELIO.Data.Controllers.Entreprises
{
    using System;
    using Commons;
    using ZENBELIO.Data.Controllers.Common;
    using ZENBELIO.Data.Entreprises;

    public class EntrepriseController : IController<IEntreprise>
    {
        /// <summary>
        /// Held while model values are written into the control. RaisonSocialeCtrlTextAccepted does
        /// not take it.
        /// </summary>
        protected object ControllerLock = new object();
        /// <summary>
        /// Lowered around controller-made writes into the control. Text reaches the model only
        /// while this is true.
        /// </summary>
        protected bool AllowChangesFromUi = true;

        private ITextControl raisonSocialeCtrl;
        private IEntreprise model;

        public ITextControl RaisonSocialeCtrl
        {
            get
            {
                return this.raisonSocialeCtrl;
            }
            set
            {
                SetRaisonSociale(value);
            }
        }

        public IEntreprise Model
        {
            get
            {
                return this.model;
            }
            set
            {
                this.SetModel(value);
            }
        }

        public bool HasModel
        {
            get
            {
                return this.model != null;
            }
        }

        public bool AllowChangesFromUI
        {
            get
            {
                return this.AllowChangesFromUi;
            }

            set
            {
                this.AllowChangesFromUi = value;
            }
        }

        /// <summary>
        /// When the control reports InvokeRequired, the call re-enters itself through the control's
        /// Invoke and returns, so the swap below runs only where no marshalling is needed.
        /// Unregistering before the assignment detaches the old model, so a replaced model no
        /// longer pushes changes into the control.
        /// </summary>
        protected void SetModel(IEntreprise entreprise)
        {
            if (this.raisonSocialeCtrl != null && this.raisonSocialeCtrl.InvokeRequired)
            {
                this.raisonSocialeCtrl.Invoke(new Action(() => { this.SetModel(entreprise); }));
                return;
            }

            this.UnregisterModelEvents();
            this.model = entreprise;
            this.RegisterModelEvents();

            this.OnModelChanged();
        }

        protected virtual void OnModelChanged()
        {
            // The flag is lowered even when the model is null. With a null model the control keeps
            // the text it already showed.
            this.AllowChangesFromUi = false;

            if (this.model != null)
            {
                lock (ControllerLock)
                {
                    if (this.raisonSocialeCtrl != null)
                    {
                        this.raisonSocialeCtrl.Text = this.Model.RaisonSociale;
                    }
                }
            }

            this.AllowChangesFromUi = true;

            // Raised only after the flag is restored, so code reacting to ModelChanged sees normal
            // UI-to-model behaviour.
            this.ModelChanged.Raise(this);
        }

        public event EventHandler ModelChanged;

        /// <summary>
        /// Drops both subscriptions but keeps the model and control references.
        /// </summary>
        public virtual void Dispose()
        {
            this.UnregisterModelEvents();
            this.UnregisterControlEvents();
        }

        /// <summary>
        /// Moves the TextAccepted subscription from the previous control to the new one; passing
        /// null only detaches. The model's current value is not copied in here, so a newly attached
        /// control shows it only after the next SetModel or RaisonSocialeChanged.
        /// </summary>
        private void SetRaisonSociale(ITextControl control)
        {
            if (this.raisonSocialeCtrl != null)
            {
                this.raisonSocialeCtrl.TextAccepted -= this.RaisonSocialeCtrlTextAccepted;
            }

            this.raisonSocialeCtrl = control;

            if (this.raisonSocialeCtrl == null)
            {
                return;
            }

            this.raisonSocialeCtrl.TextAccepted += this.RaisonSocialeCtrlTextAccepted;
        }

        protected virtual void RegisterModelEvents()
        {
            if (this.model != null)
            {
                this.model.RaisonSocialeChanged += this.ModelRaisonSocialeChanged;
            }
        }

        protected virtual void UnregisterModelEvents()
        {
            if (this.model != null)
            {
                this.model.RaisonSocialeChanged -= this.ModelRaisonSocialeChanged;
            }
        }

        protected virtual void UnregisterControlEvents()
        {
            if (this.raisonSocialeCtrl != null)
            {
                this.raisonSocialeCtrl.TextAccepted -= this.RaisonSocialeCtrlTextAccepted;
            }
        }

        /// <summary>
        /// Skipped while the controller itself is writing into the control, or when no model is
        /// set.
        /// </summary>
        private void RaisonSocialeCtrlTextAccepted(object sender, EventArgs e)
        {
            if (this.AllowChangesFromUi && this.Model != null)
            {
                model.RaisonSociale = raisonSocialeCtrl.Text;
            }
        }

        /// <summary>
        /// The marshalling check comes before the lock, so the lock is taken on the control's own
        /// thread.
        /// </summary>
        private void ModelRaisonSocialeChanged(object sender, EventArgs e)
        {
            if (this.raisonSocialeCtrl == null)
            {
                return;
            }

            if (this.raisonSocialeCtrl.InvokeRequired)
            {
                this.raisonSocialeCtrl.Invoke(new Action(() => { this.ModelRaisonSocialeChanged(sender, e); }));
                return;
            }

            lock (ControllerLock)
            {
                this.AllowChangesFromUi = false;

                this.raisonSocialeCtrl.Text = model.RaisonSociale;

                this.AllowChangesFromUi = true;
            }
        }
    }
}
