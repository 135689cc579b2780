/*
 * Keeps a control listing Comptable items in step with a ComptableCollection, in both directions.
 * The collection's added and removed events are forwarded to the control. The control's create and
 * delete requests are forwarded to the collection, so the control follows the collection's own
 * events. Setting Model refills the control from the collection, while setting ComptablesCtrl only
 * rewires event handlers, so a control gets its content once a model is assigned after it. Work
 * that arrives off the control's thread is re-run through the control's Invoke.
 */
using Commons;
using ZENBELIO.Data.Personnes;

using System;
using System.Collections.Generic;

namespace ZENBELIO.Data.Controllers.Entreprises.Cabinets
{
    public class ComptablesController : IController<ComptableCollection>, IDisposable
    {
        private IComptablesControl _ComptablesCtrl;
        /// <summary>
        /// Assigning a control moves the create and delete subscriptions from the old control to
        /// the new one but does not copy the current model into it.
        /// </summary>
        public IComptablesControl ComptablesCtrl
        {
            get { return _ComptablesCtrl; }
            set { SetComptableControl(value); }
        }

        private ComptableCollection model;
        public ComptableCollection Model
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
        /// When the control reports InvokeRequired, the whole method is re-queued through Invoke
        /// and this call returns, so the swap and refill happen on the control's thread; with no
        /// control it runs on the caller's thread.
        /// </summary>
        protected void SetModel(ComptableCollection comptableCollection)
        {
            if (_ComptablesCtrl != null)
            {
                if (_ComptablesCtrl.InvokeRequired)
                {
                    _ComptablesCtrl.Invoke(new Action(() => SetModel(comptableCollection)));
                    return;
                }
            }

            // Detaching from the old collection first stops its later additions or removals from
            // reaching the control; a null collection leaves the controller with no model
            // subscriptions.
            UnregisterModelEvents();
            model = comptableCollection;
            RegisterModelEvents();

            OnModelChanged();
        }

        /// <summary>
        /// AllowChangesFromUi is false only while the control is refilled; with a null model or no
        /// control, the control's existing content is left as it was, yet ModelChanged is still
        /// raised.
        /// </summary>
        protected virtual void OnModelChanged()
        {
            AllowChangesFromUi = false;

            if (model != null && _ComptablesCtrl != null)
            {
                lock (_ControllerLock)
                {
                    // Clearing before re-adding keeps items of the previous collection out of the
                    // control; items go in the collection's enumeration order.
                    _ComptablesCtrl.Clear();
                    foreach (var comptable in model)
                    {
                        _ComptablesCtrl.Add(comptable);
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
        /// Held only during the refill; being protected, derived controllers can take the same
        /// lock.
        /// </summary>
        protected object _ControllerLock = new object();

        protected bool AllowChangesFromUi = true;

        public ComptablesController()
        { }
    
        /// <summary>
        /// Unsubscribing from the previous control stops a replaced control from still creating or
        /// deleting in this model.
        /// </summary>
        private void SetComptableControl(IComptablesControl _Control)
        {
            if (_ComptablesCtrl != null)
            {
                _ComptablesCtrl.ComptableCreateRequest -= _ComptablesCtrl_CreateRequest;
                _ComptablesCtrl.ComptableDeleteRequest -= _ComptablesCtrl_DeleteRequest;
            }

            _ComptablesCtrl = _Control;

            if (_ComptablesCtrl == null)
                return;

            _ComptablesCtrl.ComptableCreateRequest += _ComptablesCtrl_CreateRequest;
            _ComptablesCtrl.ComptableDeleteRequest += _ComptablesCtrl_DeleteRequest;
        }

        protected virtual void RegisterModelEvents()
        {
            if (model != null)
            {
                model.ComptableAdded += _Model_ComptableAdded;
                model.ComptableRemoved += _Model_ComptableRemoved;
            }
        }

        protected virtual void UnregisterModelEvents()
        {
            if (model != null)
            {
                model.ComptableAdded -= _Model_ComptableAdded;
                model.ComptableRemoved -= _Model_ComptableRemoved;
            }
        }

        protected virtual void UnregisterControlEvents()
        {
            if (_ComptablesCtrl != null)
            {
                _ComptablesCtrl.ComptableCreateRequest -= _ComptablesCtrl_CreateRequest;
                _ComptablesCtrl.ComptableDeleteRequest -= _ComptablesCtrl_DeleteRequest;
            }
        }

        /// <summary>
        /// The new item is handed back to the control through e.Comptable; with no model the
        /// argument is left as the control set it.
        /// </summary>
        private void _ComptablesCtrl_CreateRequest(object sender, ComptableEventArgs e)
        {
            if (model != null)
            {
                e.Comptable = model.CreateComptable();
            }
        }

        /// <summary>
        /// Only the model changes here; the control drops the item when the model raises
        /// ComptableRemoved.
        /// </summary>
        private void _ComptablesCtrl_DeleteRequest(object sender, ComptableEventArgs e)
        {
            if (model != null)
            {
                model.Remove(e.Comptable);
            }
        }

        /// <summary>
        /// A null control makes model additions no-ops for the display.
        /// </summary>
        private void _Model_ComptableAdded(object sender, ComptableEventArgs e)
        {
            if (_ComptablesCtrl == null)
                return;

            if (_ComptablesCtrl.InvokeRequired)
            {
                _ComptablesCtrl.Invoke(new Action(() => _Model_ComptableAdded(sender, e)));
                return;
            }

            _ComptablesCtrl.Add(e.Comptable);
        }

        private void _Model_ComptableRemoved(object sender, ComptableEventArgs e)
        {
            if (_ComptablesCtrl == null)
                return;

            if (_ComptablesCtrl.InvokeRequired)
            {
                _ComptablesCtrl.Invoke(new Action(() => _Model_ComptableRemoved(sender, e)));
                return;
            }

            _ComptablesCtrl.Remove(e.Comptable);
        }
    }
}
