/*
 * Keeps an institution control in step with an InstitutionFinanciereCollection. The control raises
 * create and delete requests that the controller turns into calls on the collection. The
 * collection's InstitutionAdded and InstitutionRemoved events are relayed back as Add and Remove
 * on the control, so the control's content changes only through the collection. Assigning Model
 * rewires those collection events and rebuilds the control's content in enumeration order.
 * Assigning the control only moves subscriptions. Any of these paths reached from another thread
 * is rerun through the control's Invoke when it reports InvokeRequired.
 */
using Commons;
using ZENBELIO.Data.Entreprises;
using System;
using System.Collections.Generic;

namespace ZENBELIO.Data.Controllers.Entreprises.Cabinets
{
    public class InstitutionsController : IController<InstitutionFinanciereCollection>, IDisposable
    {
        private IInstitutionsControl institutionFinancieresCtrl;
        /// <summary>
        /// No items are pushed into the control on assignment; they appear when Model is next set,
        /// so the control should be attached first.
        /// </summary>
        public IInstitutionsControl InstitutionFinancieresCtrl
        {
            get { return institutionFinancieresCtrl; }
            set { SetInstitutionFinanciereControl(value); }
        }

        private InstitutionFinanciereCollection model;
        public InstitutionFinanciereCollection Model
        {
            get { return model; }
            set { SetModel(value); }
        }

        public bool HasModel
        {
            get { return model != null; }
        }

        public bool AllowChangesFromUI
        {
            get { return AllowChangesFromUi; }
            set { AllowChangesFromUi = value; }
        }

        /// <summary>
        /// The InvokeRequired check re-queues the whole call on the control's thread and returns at
        /// once; with no control attached, the swap and refill run on the caller's thread.
        /// </summary>
        protected void SetModel(InstitutionFinanciereCollection  institutionFinanciereCollection)
        {
            if (institutionFinancieresCtrl != null)
            {
                if (institutionFinancieresCtrl.InvokeRequired)
                {
                    institutionFinancieresCtrl.Invoke(new Action(() => SetModel(institutionFinanciereCollection)));
                    return;
                }
            }

            // Unsubscribing before replacing the field keeps the previous collection from still
            // driving the control; passing null leaves no collection subscribed.
            UnregisterModelEvents();
            model = institutionFinanciereCollection;
            RegisterModelEvents();

            OnModelChanged();
        }

        /// <summary>
        /// AllowChangesFromUi reads false only during the rebuild; when model or control is null
        /// the control keeps whatever it held, and ModelChanged still fires.
        /// </summary>
        protected virtual void OnModelChanged()
        {
            AllowChangesFromUi = false;
                
            if (model != null && institutionFinancieresCtrl != null)
            {
                lock (ControllerLock)
                {
                    // Clearing first ensures the control ends with exactly the new collection's
                    // institutions, added in the order the collection enumerates them.
                    institutionFinancieresCtrl.Clear();
                    foreach (var institution in model)
                    {
                        institutionFinancieresCtrl.Add(institution);
                    }
                }
            }

            AllowChangesFromUi = true;

            ModelChanged.Raise(this);
        }

        public event EventHandler ModelChanged;

        /// <summary>
        /// Detaches from both model and control events without clearing either reference.
        /// </summary>
        public virtual void Dispose()
        {
            UnregisterModelEvents();
            UnregisterControlEvents();
        }
    
        /// <summary>
        /// Held only around the rebuild in OnModelChanged; derived controllers can lock on it too.
        /// </summary>
        protected object ControllerLock = new object();

        protected bool AllowChangesFromUi = true;

        public InstitutionsController()
        { }

        /// <summary>
        /// Removing handlers from the previous control first avoids one control's requests being
        /// served twice or by a detached control.
        /// </summary>
        private void SetInstitutionFinanciereControl(IInstitutionsControl  control)
        {
            if (institutionFinancieresCtrl != null)
            {
                institutionFinancieresCtrl.InstitutionFinanciereCreateRequest -= InstitutionFinancieresCtrlCreateRequest;
                institutionFinancieresCtrl.InstitutionFinanciereDeleteRequest -= InstitutionFinancieresCtrlDeleteRequest;
            }

            institutionFinancieresCtrl = control;

            if (institutionFinancieresCtrl == null)
                return;

            institutionFinancieresCtrl.InstitutionFinanciereCreateRequest += InstitutionFinancieresCtrlCreateRequest;
            institutionFinancieresCtrl.InstitutionFinanciereDeleteRequest += InstitutionFinancieresCtrlDeleteRequest;
        }

        protected virtual void RegisterModelEvents()
        {
            if (model != null)
            {
                model.InstitutionAdded += ModelInstitutionAdded;
                model.InstitutionRemoved += ModelInstitutionRemoved;
            }
        }

        protected virtual void UnregisterModelEvents()
        {
            if (model != null)
            {
                model.InstitutionAdded -= ModelInstitutionAdded;
                model.InstitutionRemoved -= ModelInstitutionRemoved;
            }
        }

        protected virtual void UnregisterControlEvents()
        {
            if (institutionFinancieresCtrl != null)
            {
                institutionFinancieresCtrl.InstitutionFinanciereCreateRequest -= InstitutionFinancieresCtrlCreateRequest;
                institutionFinancieresCtrl.InstitutionFinanciereDeleteRequest -= InstitutionFinancieresCtrlDeleteRequest;
            }
        }

        /// <summary>
        /// The created institution is returned through e.Institution; if no model is set, the
        /// argument keeps whatever the control put there.
        /// </summary>
        private void InstitutionFinancieresCtrlCreateRequest(object sender, InstitutionFinanciereEventArgs e)
        {
            if (model != null)
            {
                e.Institution = model.Create();
            }
        }

        /// <summary>
        /// Only the model changes here; the control is updated when the model raises
        /// InstitutionRemoved.
        /// </summary>
        private void InstitutionFinancieresCtrlDeleteRequest(object sender, InstitutionFinanciereEventArgs e)
        {
            if (model != null)
            {
                model.Remove(e.Institution);
            }
        }

        /// <summary>
        /// Returns early with no control; otherwise hops to the control's thread via Invoke before
        /// adding.
        /// </summary>
        private void ModelInstitutionAdded(object sender, InstitutionFinanciereEventArgs e)
        {
            if (institutionFinancieresCtrl == null)
                return;

            if (institutionFinancieresCtrl.InvokeRequired)
            {
                institutionFinancieresCtrl.Invoke(new Action(() => ModelInstitutionAdded(sender, e)));
                return;
            }

            institutionFinancieresCtrl.Add(e.Institution);
        }

        /// <summary>
        /// Same Invoke re-dispatch and null-control early return as for additions, ending in Remove
        /// on the control.
        /// </summary>
        private void ModelInstitutionRemoved(object sender, InstitutionFinanciereEventArgs e)
        {
            if (institutionFinancieresCtrl == null)
                return;

            if (institutionFinancieresCtrl.InvokeRequired)
            {
                institutionFinancieresCtrl.Invoke(new Action(() => ModelInstitutionRemoved(sender, e)));
                return;
            }

            institutionFinancieresCtrl.Remove(e.Institution);
        }
    }
}
