/*
 * Binds an IPersonne's Appellation, Nom and Prenom to three controls in both directions. SetModel
 * moves the model's three change subscriptions to the new model, and OnModelChanged copies all
 * three values into whichever controls are attached. After that, each model event updates only its
 * own control, and each control event writes only its own value back to the model.
 * AllowChangesFromUi is lowered around every controller-made write into a control, so the
 * control's event does not copy the value back. A static AppellationProvider, assigned once and
 * shared by every instance, is handed to the appellation control.
 */
namespace ZENBELIO.Data.Controllers.Personnes
{
    using System;
    using Commons;
    using ZENBELIO.Data.Controllers.Common;
    using ZENBELIO.Data.Personnes;

    public class PersonneController : IController<IPersonne>
    {
        /// <summary>
        /// Held while model values are written into any of the three controls. The control-to-model
        /// handlers do not take it.
        /// </summary>
        protected object ControllerLock = new object();
        /// <summary>
        /// One flag serves all three controls. While the controller writes Nom, for example,
        /// control events from Appellation or Prenom are also ignored.
        /// </summary>
        protected bool AllowChangesFromUi = true;

        /// <summary>
        /// Shared by every PersonneController. Read it through the property, which throws while it
        /// is unset.
        /// </summary>
        private static IAppellationProvider appellationProvider;

        private IAppellationControl appellationCtrl;
        private ITextControl nomCtrl;
        private ITextControl prenomCtrl;
        private IPersonne model;

        /// <summary>
        /// Fournisseur d'appellations
        /// </summary>
        public static IAppellationProvider AppellationProvider
        {
            // Throws InvalidOperationException until a provider has been assigned, so reading it
            // too early fails instead of yielding null.
            get
            {
                if (appellationProvider == null)
                    throw new InvalidOperationException("AppellationProvider doit être définit avant sa première utilisation.");
                return appellationProvider;
            }
            // Only one assignment is accepted; a second throws. The check looks at the stored
            // field, so assigning null leaves it unset and a later assignment still succeeds.
            set
            {
                if (appellationProvider != null)
                    throw new InvalidOperationException("AppellationProvider ne peut être définit deux fois.");
                appellationProvider = value;
            }
        }

        public IAppellationControl AppellationCtrl
        {
            get
            {
                return this.appellationCtrl;
            }
            set
            {
                SetAppellationCtrl(value);
            }
        }

        public ITextControl NomCtrl
        {
            get
            {
                return this.nomCtrl;
            }
            set
            {
                SetNomCtrl(value);
            }
        }

        public ITextControl PrenomCtrl
        {
            get
            {
                return this.prenomCtrl;
            }
            set
            {
                SetPrenomCtrl(value);
            }
        }

        public IPersonne Model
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
        /// Checks the three controls in order. The first one that reports InvokeRequired receives
        /// the re-entrant call, and this pass returns, so the swap below runs only when no attached
        /// control needs marshalling.
        /// </summary>
        protected void SetModel(IPersonne personne)
        {
            if (this.appellationCtrl != null && this.appellationCtrl.InvokeRequired)
            {
                this.appellationCtrl.Invoke(new Action(() => { this.SetModel(personne); }));
                return;
            }
            if (this.nomCtrl != null && this.nomCtrl.InvokeRequired)
            {
                this.nomCtrl.Invoke(new Action(() => { this.SetModel(personne); }));
                return;
            }
            if (this.prenomCtrl != null && this.prenomCtrl.InvokeRequired)
            {
                this.prenomCtrl.Invoke(new Action(() => { this.SetModel(personne); }));
                return;
            }

            this.UnregisterModelEvents();
            this.model = personne;
            this.RegisterModelEvents();

            this.OnModelChanged();
        }

        /// <summary>
        /// With a null model, nothing is written and the controls keep their previous contents, but
        /// ModelChanged is still raised.
        /// </summary>
        protected virtual void OnModelChanged()
        {
            this.AllowChangesFromUi = false;

            if (this.model != null)
            {
                lock (ControllerLock)
                {
                    if (this.appellationCtrl != null)
                    {
                        // Reads the static property, so with a model and an appellation control
                        // attached but no provider assigned, this line throws
                        // InvalidOperationException.
                        this.appellationCtrl.AppellationProvider = AppellationProvider;
                        this.appellationCtrl.Appellation = this.model.Appellation;
                    }

                    if (this.nomCtrl != null)
                    {
                        this.nomCtrl.Text = this.Model.Nom;
                    }

                    if (this.prenomCtrl != null)
                    {
                        this.prenomCtrl.Text = this.Model.Prenom;
                    }
                }
            }

            this.AllowChangesFromUi = true;

            this.ModelChanged.Raise(this);
        }

        public event EventHandler ModelChanged;

        /// <summary>
        /// Detaches from the model and all three controls but keeps every reference.
        /// </summary>
        public virtual void Dispose()
        {
            this.UnregisterModelEvents();
            this.UnregisterControlEvents();
        }

        /// <summary>
        /// Reads the field rather than the property, so attaching a control before any provider
        /// exists does not throw; OnModelChanged hands the provider over later. The model's current
        /// value is not copied into the new control here.
        /// </summary>
        private void SetAppellationCtrl(IAppellationControl control)
        {
            if (this.appellationCtrl != null)
            {
                this.appellationCtrl.AppellationChanged -= this.AppellationCtrlAppellationChanged;
            }

            this.appellationCtrl = control;

            if (this.appellationCtrl == null)
            {
                return;
            }

            if (appellationProvider != null)
            {
                this.appellationCtrl.AppellationProvider = AppellationProvider;
            }
            this.appellationCtrl.AppellationChanged += this.AppellationCtrlAppellationChanged;
        }

        /// <summary>
        /// Moves the TextAccepted subscription to the new Nom control; passing null only detaches.
        /// The model's Nom is copied in only on the next SetModel or NomChanged.
        /// </summary>
        private void SetNomCtrl(ITextControl control)
        {
            if (this.nomCtrl != null)
            {
                this.nomCtrl.TextAccepted -= this.NomCtrlTextAccepted;
            }

            this.nomCtrl = control;

            if (this.nomCtrl == null)
            {
                return;
            }

            this.nomCtrl.TextAccepted += this.NomCtrlTextAccepted;
        }

        /// <summary>
        /// Same pattern as SetNomCtrl, for the Prenom control.
        /// </summary>
        private void SetPrenomCtrl(ITextControl control)
        {
            if (this.prenomCtrl != null)
            {
                this.prenomCtrl.TextAccepted -= this.PrenomCtrlTextAccepted;
            }

            this.prenomCtrl = control;

            if (this.prenomCtrl == null)
            {
                return;
            }

            this.prenomCtrl.TextAccepted += this.PrenomCtrlTextAccepted;
        }

        /// <summary>
        /// Each of the three model events has its own handler that refreshes only the matching
        /// control.
        /// </summary>
        protected virtual void RegisterModelEvents()
        {
            if (this.model != null)
            {
                this.model.AppellationChanged += this.ModelAppellationChanged;
                this.model.NomChanged += this.ModelNomChanged;
                this.model.PrenomChanged += this.ModelPrenomChanged;
            }
        }

        protected virtual void UnregisterModelEvents()
        {
            if (this.model != null)
            {
                this.model.AppellationChanged -= this.ModelAppellationChanged;
                this.model.NomChanged -= this.ModelNomChanged;
                this.model.PrenomChanged -= this.ModelPrenomChanged;
            }
        }

        /// <summary>
        /// Detaches from whichever of the three controls are set; null ones are skipped.
        /// </summary>
        protected virtual void UnregisterControlEvents()
        {
            if (this.appellationCtrl != null)
            {
                this.appellationCtrl.AppellationChanged -= this.AppellationCtrlAppellationChanged;
            }

            if (this.nomCtrl != null)
            {
                this.nomCtrl.TextAccepted -= this.NomCtrlTextAccepted;
            }

            if (this.prenomCtrl != null)
            {
                this.prenomCtrl.TextAccepted -= this.PrenomCtrlTextAccepted;
            }
        }

        /// <summary>
        /// Copies the control's Appellation into the model, unless the controller is writing into a
        /// control or no model is set.
        /// </summary>
        private void AppellationCtrlAppellationChanged(object sender, EventArgs e)
        {
            if (this.AllowChangesFromUi && this.Model != null)
            {
                model.Appellation = appellationCtrl.Appellation;
            }
        }

        /// <summary>
        /// Marshals before locking, then writes the model's Appellation into the control with the
        /// flag lowered, so an AppellationChanged raised by that write is ignored.
        /// </summary>
        private void ModelAppellationChanged(object sender, EventArgs e)
        {
            if (this.appellationCtrl == null)
            {
                return;
            }

            if (this.appellationCtrl.InvokeRequired)
            {
                this.appellationCtrl.Invoke(new Action(() => { this.ModelAppellationChanged(sender, e); }));
                return;
            }

            lock (ControllerLock)
            {
                this.AllowChangesFromUi = false;

                this.appellationCtrl.Appellation = model.Appellation;

                this.AllowChangesFromUi = true;
            }
        }

        /// <summary>
        /// Nom counterpart of AppellationCtrlAppellationChanged, triggered by TextAccepted.
        /// </summary>
        private void NomCtrlTextAccepted(object sender, EventArgs e)
        {
            if (this.AllowChangesFromUi && this.Model != null)
            {
                model.Nom = nomCtrl.Text;
            }
        }

        /// <summary>
        /// Same sequence as ModelAppellationChanged for Nom: marshal first, then write under the
        /// lock with the flag lowered.
        /// </summary>
        private void ModelNomChanged(object sender, EventArgs e)
        {
            if (this.nomCtrl == null)
            {
                return;
            }

            if (this.nomCtrl.InvokeRequired)
            {
                this.nomCtrl.Invoke(new Action(() => { this.ModelNomChanged(sender, e); }));
                return;
            }

            lock (ControllerLock)
            {
                this.AllowChangesFromUi = false;

                this.nomCtrl.Text = model.Nom;

                this.AllowChangesFromUi = true;
            }
        }

        /// <summary>
        /// Prenom counterpart: accepted text goes to the model only while the flag is up and a
        /// model exists.
        /// </summary>
        private void PrenomCtrlTextAccepted(object sender, EventArgs e)
        {
            if (this.AllowChangesFromUi && this.Model != null)
            {
                model.Prenom = prenomCtrl.Text;
            }
        }

        /// <summary>
        /// Marshals first, then copies the model's Prenom into the control under the lock with the
        /// flag lowered.
        /// </summary>
        private void ModelPrenomChanged(object sender, EventArgs e)
        {
            if (this.prenomCtrl == null)
            {
                return;
            }

            if (this.prenomCtrl.InvokeRequired)
            {
                this.prenomCtrl.Invoke(new Action(() => { this.ModelPrenomChanged(sender, e); }));
                return;
            }

            lock (ControllerLock)
            {
                this.AllowChangesFromUi = false;

                this.prenomCtrl.Text = model.Prenom;

                this.AllowChangesFromUi = true;
            }
        }
    }
}
