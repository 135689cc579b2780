/*
 * Binds an IProprietaireUnique's Personne and NAS to a person control and a NAS control in both
 * directions. SetModel moves the PersonneChanged and NASChanged subscriptions to the new owner,
 * and OnModelChanged pushes both values into whichever controls are attached. After that, each
 * model event refreshes its own control, and each control's change event writes its value back to
 * the model. The exception is while AllowChangesFromUi is lowered during the controller's own
 * writes. A static PersonneProvider, assigned once and shared by all instances, is given to a
 * person control when it is attached.
 */
namespace ZENBELIO.Data.Controllers.Personnes
{
    using System;
    using Commons;
    using ZENBELIO.Data.Controllers.Common;
    using ZENBELIO.Data.Personnes;

    public class ProprietaireUniqueController : IController<IProprietaireUnique>
    {
        /// <summary>
        /// Held while model values are written into either control; the control-to-model handlers
        /// do not take it.
        /// </summary>
        protected object ControllerLock = new object();
        /// <summary>
        /// One flag covers both controls. A write into the NAS control also blocks person-control
        /// events at that moment.
        /// </summary>
        protected bool AllowChangesFromUi = true;

        /// <summary>
        /// Shared by every ProprietaireUniqueController instance.
        /// </summary>
        private static IPersonneProvider personneProvider;

        private IPersonneControl personneCtrl;
        private INASControl nasCtrl;
        private IProprietaireUnique model;

        /// <summary>
        /// Fournisseur de personnes
        /// </summary>
        public static IPersonneProvider PersonneProvider
        {
            // Throws InvalidOperationException until a provider has been assigned.
            get
            {
                if (personneProvider == null)
                    throw new InvalidOperationException("PersonneProvider doit être définit avant sa première utilisation.");
                return personneProvider;
            }
            // A second assignment throws. Because the check reads the stored field, assigning null
            // leaves it unset and still open to a later assignment.
            set
            {
                if (personneProvider != null)
                    throw new InvalidOperationException("PersonneProvider ne peut être définit deux fois.");
                personneProvider = value;
            }
        }

        public IPersonneControl PersonneCtrl
        {
            get
            {
                return this.personneCtrl;
            }
            set
            {
                SetPersonneCtrl(value);
            }
        }

        public INASControl NASCtrl
        {
            get
            {
                return this.nasCtrl;
            }
            set
            {
                SetNASCtrl(value);
            }
        }

        public IProprietaireUnique Model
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
        /// Checks the person control, then the NAS control. The first that needs marshalling gets
        /// the re-entrant call, and this pass returns.
        /// </summary>
        protected void SetModel(IProprietaireUnique proprietaireUnique)
        {
            if (this.personneCtrl != null && this.personneCtrl.InvokeRequired)
            {
                this.personneCtrl.Invoke(new Action(() => { this.SetModel(proprietaireUnique); }));
                return;
            }
            if (this.nasCtrl != null && this.nasCtrl.InvokeRequired)
            {
                this.nasCtrl.Invoke(new Action(() => { this.SetModel(proprietaireUnique); }));
                return;
            }

            this.UnregisterModelEvents();
            this.model = proprietaireUnique;
            this.RegisterModelEvents();

            this.OnModelChanged();
        }

        /// <summary>
        /// Unlike PersonneController, this method never reads the static provider, so a missing
        /// PersonneProvider does not make it throw.
        /// </summary>
        protected virtual void OnModelChanged()
        {
            this.AllowChangesFromUi = false;

            if (this.model != null)
            {
                lock (ControllerLock)
                {
                    if (this.personneCtrl != null)
                    {
                        // Passes the owner's Personne as the Personne shown, as the later
                        // PersonneChanged sync also uses model.Personne.
                        this.personneCtrl.Personne = this.model.Personne;
                    }

                    if (this.nasCtrl != null)
                    {
                        // NAS is copied as-is from the model into the NAS control.
                        this.nasCtrl.NAS = this.Model.NAS;
                    }
                }
            }

            this.AllowChangesFromUi = true;

            this.ModelChanged.Raise(this);
        }

        public event EventHandler ModelChanged;

        /// <summary>
        /// Detaches from the model and both controls but keeps the references.
        /// </summary>
        public virtual void Dispose()
        {
            this.UnregisterModelEvents();
            this.UnregisterControlEvents();
        }

        /// <summary>
        /// Reads the field, so the provider reaches the control only if it was assigned before the
        /// control is attached. No other method in this class hands it over.
        /// </summary>
        private void SetPersonneCtrl(IPersonneControl control)
        {
            if (this.personneCtrl != null)
            {
                this.personneCtrl.PersonneChanged -= this.PersonneCtrlPersonneChanged;
            }

            this.personneCtrl = control;

            if (this.personneCtrl == null)
            {
                return;
            }

            if (personneProvider != null)
            {
                this.personneCtrl.PersonneProvider = PersonneProvider;
            }
            this.personneCtrl.PersonneChanged += this.PersonneCtrlPersonneChanged;
        }

        /// <summary>
        /// Moves the NASChanged subscription to the new control; passing null only detaches. The
        /// model's NAS reaches it on the next SetModel or NASChanged.
        /// </summary>
        private void SetNASCtrl(INASControl control)
        {
            if (this.nasCtrl != null)
            {
                this.nasCtrl.NASChanged -= this.NASCtrlNASChanged;
            }

            this.nasCtrl = control;

            if (this.nasCtrl == null)
            {
                return;
            }

            this.nasCtrl.NASChanged += this.NASCtrlNASChanged;
        }

        /// <summary>
        /// Each model event refreshes only its own control.
        /// </summary>
        protected virtual void RegisterModelEvents()
        {
            if (this.model != null)
            {
                this.model.PersonneChanged += this.ModelPersonneChanged;
                this.model.NASChanged += this.ModelNASChanged;
            }
        }

        protected virtual void UnregisterModelEvents()
        {
            if (this.model != null)
            {
                this.model.PersonneChanged -= this.ModelPersonneChanged;
                this.model.NASChanged -= this.ModelNASChanged;
            }
        }

        protected virtual void UnregisterControlEvents()
        {
            if (this.personneCtrl != null)
            {
                this.personneCtrl.PersonneChanged -= this.PersonneCtrlPersonneChanged;
            }

            if (this.nasCtrl != null)
            {
                this.nasCtrl.NASChanged -= this.NASCtrlNASChanged;
            }
        }

        /// <summary>
        /// Stores the control's selected Personne in the model, unless the controller is writing
        /// into a control or no model is set.
        /// </summary>
        private void PersonneCtrlPersonneChanged(object sender, EventArgs e)
        {
            if (this.AllowChangesFromUi && this.Model != null)
            {
                model.Personne = personneCtrl.Personne;
            }
        }

        /// <summary>
        /// Marshals before locking, then sets the control's Personne with the flag lowered, so a
        /// PersonneChanged raised by that write is ignored.
        /// </summary>
        private void ModelPersonneChanged(object sender, EventArgs e)
        {
            if (this.personneCtrl == null)
            {
                return;
            }

            if (this.personneCtrl.InvokeRequired)
            {
                this.personneCtrl.Invoke(new Action(() => { this.ModelPersonneChanged(sender, e); }));
                return;
            }

            lock (ControllerLock)
            {
                this.AllowChangesFromUi = false;

                this.personneCtrl.Personne = model.Personne;

                this.AllowChangesFromUi = true;
            }
        }

        /// <summary>
        /// Copies the control's NAS into the model under the same flag and null-model conditions.
        /// </summary>
        private void NASCtrlNASChanged(object sender, EventArgs e)
        {
            if (this.AllowChangesFromUi && this.Model != null)
            {
                model.NAS = nasCtrl.NAS;
            }
        }

        /// <summary>
        /// Same marshal-then-lock sequence as ModelPersonneChanged, applied to the NAS control.
        /// </summary>
        private void ModelNASChanged(object sender, EventArgs e)
        {
            if (this.nasCtrl == null)
            {
                return;
            }

            if (this.nasCtrl.InvokeRequired)
            {
                this.nasCtrl.Invoke(new Action(() => { this.ModelNASChanged(sender, e); }));
                return;
            }

            lock (ControllerLock)
            {
                this.AllowChangesFromUi = false;

                this.nasCtrl.NAS = model.NAS;

                this.AllowChangesFromUi = true;
            }
        }
    }
}
