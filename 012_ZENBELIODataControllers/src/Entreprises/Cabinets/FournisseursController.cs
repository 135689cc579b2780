/*
 * Mirrors a FournisseurCollection into a supplier control and routes the control's requests back
 * to the collection. The control can ask for two kinds of new supplier, a company or a person, and
 * each is built by its own collection method. It can also ask to remove a supplier, after which
 * the collection's added and removed events update the control. Setting Model swaps the collection
 * subscriptions and refills the control sorted by NomFournisseur, while setting FournisseursCtrl
 * only moves event subscriptions. Calls arriving off the control's thread are re-run through the
 * control's Invoke.
 */
using Commons;
using ZENBELIO.Data.Fournisseurs;

using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Data.Controllers.Entreprises.Cabinets
{
    public class FournisseursController : IController<FournisseurCollection>, IDisposable
    {
        private IFournisseursControl fournisseursCtrl;
        /// <summary>
        /// The control is not filled when assigned; it receives items on the next Model assignment,
        /// so set the control before the model or assign the model again.
        /// </summary>
        public IFournisseursControl FournisseursCtrl
        {
            get { return fournisseursCtrl; }
            set { SetFournisseurControl(value); }
        }

        private FournisseurCollection model;
        public FournisseurCollection Model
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
        /// If the control reports InvokeRequired, the method re-queues itself through Invoke and
        /// returns, so unsubscribe, swap, subscribe and refill all run on the control's thread.
        /// </summary>
        protected void SetModel(FournisseurCollection fournisseurCollection)
        {
            if (fournisseursCtrl != null)
            {
                if (fournisseursCtrl.InvokeRequired)
                {
                    fournisseursCtrl.Invoke(new Action(() => SetModel(fournisseurCollection)));
                    return;
                }
            }

            // The old collection is detached before the field changes, otherwise its events would
            // keep reaching this controller; a null collection is allowed and just skips
            // subscription.
            UnregisterModelEvents();
            model = fournisseurCollection;
            RegisterModelEvents();

            OnModelChanged();
        }

        /// <summary>
        /// With a null model or no control the control is neither cleared nor refilled, but
        /// ModelChanged is raised either way.
        /// </summary>
        protected virtual void OnModelChanged()
        {
            AllowChangesFromUi = false;

            if (model != null && fournisseursCtrl != null)
            {
                lock (ControllerLock)
                {
                    fournisseursCtrl.Clear();
                    // The sort applies to this refill only: suppliers named "Bâtiment Sud" and
                    // "Atelier Nord" are added as Atelier Nord then Bâtiment Sud, while
                    // ModelFournisseurAdded later calls Add with no sort, so new suppliers land
                    // wherever the control's Add puts them.
                    foreach (var fournisseur in from f in model orderby f.NomFournisseur select f)
                    {
                        fournisseursCtrl.Add(fournisseur);
                    }
                   
                }
            }

            AllowChangesFromUi = true;

            ModelChanged.Raise(this);
        }

        public event EventHandler ModelChanged;

        /// <summary>
        /// Only the event subscriptions are dropped; the model and control references stay set.
        /// </summary>
        public virtual void Dispose()
        {
            UnregisterModelEvents();
            UnregisterControlEvents();
        }

        /// <summary>
        /// Taken only around the refill; protected so derived controllers can share it.
        /// </summary>
        protected object  ControllerLock = new object();

        /// <summary>
        /// False only while OnModelChanged repopulates the control, exposed through
        /// AllowChangesFromUI.
        /// </summary>
        protected bool AllowChangesFromUi = true;

        public FournisseursController()
        { }

        /// <summary>
        /// All three request handlers are moved together so that a replaced control can no longer
        /// create or delete in this model.
        /// </summary>
        private void SetFournisseurControl(IFournisseursControl  _Control)
        {
            if (fournisseursCtrl != null)
            {
                fournisseursCtrl.FournisseurCreateEntrepriseRequest -= FournisseursCtrlCreateEntrepriseRequest;
                fournisseursCtrl.FournisseurCreatePersonneRequest -= FournisseursCtrlCreatePersonneRequest;
                fournisseursCtrl.FournisseurDeleteRequest -= FournisseursCtrlDeleteRequest;
            }

            fournisseursCtrl = _Control;

            if (fournisseursCtrl == null)
                return;

            fournisseursCtrl.FournisseurCreateEntrepriseRequest += FournisseursCtrlCreateEntrepriseRequest;
            fournisseursCtrl.FournisseurCreatePersonneRequest += FournisseursCtrlCreatePersonneRequest;
            fournisseursCtrl.FournisseurDeleteRequest += FournisseursCtrlDeleteRequest;
        }

        protected virtual void RegisterModelEvents()
        {
            if (model != null)
            {
                model.FournisseurAdded += ModelFournisseurAdded;
                model.FournisseurRemoved += ModelFournisseurRemoved;
            }
        }

        protected virtual void UnregisterModelEvents()
        {
            if (model != null)
            {
                model.FournisseurAdded -= ModelFournisseurAdded;
                model.FournisseurRemoved -= ModelFournisseurRemoved;
            }
        }

        protected virtual void UnregisterControlEvents()
        {
            if (fournisseursCtrl != null)
            {
                fournisseursCtrl.FournisseurCreateEntrepriseRequest -= FournisseursCtrlCreateEntrepriseRequest;
                fournisseursCtrl.FournisseurCreatePersonneRequest -= FournisseursCtrlCreatePersonneRequest;
                fournisseursCtrl.FournisseurDeleteRequest -= FournisseursCtrlDeleteRequest;
            }
        }

        /// <summary>
        /// A company-type supplier is created by the model and returned to the control through
        /// e.Fournisseur; without a model the argument is left untouched.
        /// </summary>
        private void FournisseursCtrlCreateEntrepriseRequest(object sender, FournisseurEventArgs e)
        {
            if (model != null)
            {
                e.Fournisseur = model.CreateEntreprise();
            }
        }

        /// <summary>
        /// Same path as the company request, but the model builds a person-type supplier.
        /// </summary>
        private void FournisseursCtrlCreatePersonneRequest(object sender, FournisseurEventArgs e)
        {
            if (model != null)
            {
                e.Fournisseur =  model.CreatePersonne();
            }
        }

        /// <summary>
        /// Only the model is changed; the control loses the item when the model raises
        /// FournisseurRemoved.
        /// </summary>
        private void FournisseursCtrlDeleteRequest(object sender, FournisseurEventArgs e)
        {
            if (model != null)
            {
                model.Remove(e.Fournisseur);
            }
        }

        /// <summary>
        /// Re-dispatched through Invoke when needed; ignored entirely when no control is attached.
        /// </summary>
        private void ModelFournisseurAdded(object sender, FournisseurEventArgs e)
        {
            if (fournisseursCtrl == null)
                return;

            if (fournisseursCtrl.InvokeRequired)
            {
                fournisseursCtrl.Invoke(new Action(() => ModelFournisseurAdded(sender, e)));
                return;
            }
            
            fournisseursCtrl.Add(e.Fournisseur);
        }

        /// <summary>
        /// Mirrors ModelFournisseurAdded for removals, using the same Invoke re-dispatch and
        /// null-control check.
        /// </summary>
        private void ModelFournisseurRemoved(object sender, FournisseurEventArgs e)
        {
            if (fournisseursCtrl == null)
                return;

            if (fournisseursCtrl.InvokeRequired)
            {
                fournisseursCtrl.Invoke(new Action(() => ModelFournisseurRemoved(sender, e)));
                return;
            }

            fournisseursCtrl.Remove(e.Fournisseur);
        }      
    }
}
