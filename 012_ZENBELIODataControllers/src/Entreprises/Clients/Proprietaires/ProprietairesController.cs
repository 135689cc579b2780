/*
 * Keeps a list control of owners in step with an owner model, in both directions. Assigning the
 * control subscribes to its create and delete requests, which are passed on to the model.
 * Assigning the model subscribes to its added and removed events, which are replayed on the
 * control, and then rebuilds the control from the model's full list. SetModel and the model-side
 * handlers move onto the control's thread through Invoke when InvokeRequired is true. Dispose
 * detaches both sets of handlers but leaves the model and control references in place.
 */
using System;
using System.Collections.Generic;
using Commons;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Entreprises.Clients.Proprietaires;

namespace ZENBELIO.Data.Controllers.Entreprises.Clients.Proprietaires
{
    public class ProprietairesController: IController<IProprietaires>, IDisposable
    {
        private IProprietairesControl proprietairesCtrl;
        private IProprietaires model;

        public IProprietairesControl ProprietairesCtrl
        {
            get { return proprietairesCtrl; }
            set { SetProprietairesControl(value); }
        }
        public IProprietaires Model
        {
            get { return model; }
            set { SetModel(value); }
        }
        public bool HasModel { get { return model != null; } }

        /// <summary>
        /// Reads false only while OnModelChanged is refilling the control, so code that reacts to
        /// control changes can tell rebuild-driven updates apart from user edits.
        /// </summary>
        public bool AllowChangesFromUI {
            get { return AllowChangesFromUi; }
            set { AllowChangesFromUi = value; }
        }

        protected object ControllerLock = new object();
        protected bool AllowChangesFromUi = true;

        protected void SetModel(IProprietaires dataProprietaires)
        {
            // When called off the control's thread, this re-enters itself on that thread and
            // returns, so the swap and the rebuild only run where the control may be touched.
            if (proprietairesCtrl != null && proprietairesCtrl.InvokeRequired)
            {
                proprietairesCtrl.Invoke((Action)(() => SetModel(dataProprietaires)));
                return;
            }

            // The old model is detached before it is replaced, otherwise its events would keep
            // adding and removing rows on the control.
            UnregisterModelEvents();
            model = dataProprietaires;
            RegisterModelEvents();
            OnModelChanged();
        }

        protected virtual void OnModelChanged()
        {
            AllowChangesFromUi = false;

            // With no model or no control, nothing is rebuilt but ModelChanged still fires. A
            // rebuild clears the control, adds the creation row first, then adds one entry per
            // non-null owner, so a model holding three owners, one of them null, yields the
            // creation row plus two entries.
            if (model != null && proprietairesCtrl != null)
                lock (ControllerLock)
                {
                    proprietairesCtrl.Clear();
                    proprietairesCtrl.AddProprietaireCreationControl();

                    foreach (var proprietaire in model.GetProprietaires())
                        if (proprietaire != null)
                            proprietairesCtrl.Add(proprietaire);
                }

            AllowChangesFromUi = true;

            ModelChanged.Raise(this);
        }

        public event EventHandler ModelChanged;

        public virtual void Dispose()
        {
            UnregisterModelEvents();
            UnregisterControlEvents();
        }

        #region Events Handling

        private void SetProprietairesControl(IProprietairesControl control)
        {
            // The previous control is unhooked so it stops forwarding requests here; assigning
            // null leaves the controller with no control attached.
            if (proprietairesCtrl != null)
            {
                proprietairesCtrl.CreateRequest -= ProprietairesCtrlCreateRequest;
                proprietairesCtrl.DeleteRequest -= ProprietairesCtrlDeleteRequest;
            }
            proprietairesCtrl = control;
            if (proprietairesCtrl == null)
                return;
            proprietairesCtrl.CreateRequest += ProprietairesCtrlCreateRequest;
            proprietairesCtrl.DeleteRequest += ProprietairesCtrlDeleteRequest;
        }

        protected virtual void RegisterModelEvents()
        {
            if (model != null)
            {
                model.ProprietaireAdded += ModelProprietaireAdded;
                model.ProprietaireRemoved += ModelProprietaireRemoved;
            }
        }

        protected virtual void UnregisterModelEvents()
        {
            if (model != null)
            {
                model.ProprietaireAdded -= ModelProprietaireAdded;
                model.ProprietaireRemoved -= ModelProprietaireRemoved;
            }
        }
        
        protected virtual void UnregisterControlEvents()
        {
            if (proprietairesCtrl != null)
            {
                proprietairesCtrl.CreateRequest -= ProprietairesCtrlCreateRequest;
                proprietairesCtrl.DeleteRequest -= ProprietairesCtrlDeleteRequest;
            }
        }

        /// <summary>
        /// When no model is set, create and delete requests from the control are dropped without
        /// any notice.
        /// </summary>
        private void ProprietairesCtrlCreateRequest(object sender, ProprietairesEventArgs e)
        {
            if (model != null)
                model.Create(e.Personne);
        }

        private void ProprietairesCtrlDeleteRequest(object sender, ProprietairesEventArgs e)
        {
            if (model != null)
                model.Remove(e.Personne);
        }

        /// <summary>
        /// Only a single entry is added instead of a full rebuild, so this relies on the control
        /// already mirroring the model's list.
        /// </summary>
        private void ModelProprietaireAdded(object sender, ProprietairesEventArgs e)
        {
            if (proprietairesCtrl == null)
                return;
            if(proprietairesCtrl.InvokeRequired)
            {
                proprietairesCtrl.Invoke((Action)(() =>
                                                      ModelProprietaireAdded(sender, e)));
                return;
            }
            proprietairesCtrl.Add(e.Personne);
        }

        /// <summary>
        /// Like the add handler, this removes one entry in place and switches threads first when
        /// needed.
        /// </summary>
        private void ModelProprietaireRemoved(object sender, ProprietairesEventArgs e)
        {
            if (proprietairesCtrl == null)
                return;
            if (proprietairesCtrl.InvokeRequired)
            {
                proprietairesCtrl.Invoke((Action)(() =>
                                                      ModelProprietaireRemoved(sender, e)));
                return;
            }
            proprietairesCtrl.Remove(e.Personne);
        }
#endregion
    }
}
