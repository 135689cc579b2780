/*
 * Mirrors a ConseillerFinancierCollection into a list control and turns the control's create and
 * delete requests into calls on that collection. SetModel moves the collection's Added and Removed
 * subscriptions to the new model. OnModelChanged then clears the control and adds every advisor.
 * From then on, each ConseillerFinancierAdded or ConseillerFinancierRemoved adds or removes the
 * matching entry in the control, marshalled through Invoke when needed. The control never edits
 * the collection itself: it raises a request, and the handlers here call Create or Remove on the
 * model.
 */
namespace ZENBELIO.Data.Controllers.Entreprises.InstitutionsFinancieres
{
    using System;
    using Commons;
    using ZENBELIO.Data.Personnes;

    public class ConseillersController : IController<ConseillerFinancierCollection>
    {
        /// <summary>
        /// Held only while OnModelChanged rebuilds the control's list. The add and remove handlers
        /// do not take it.
        /// </summary>
        protected object ControllerLock = new object();
        /// <summary>
        /// Lowered around the rebuild in OnModelChanged. Neither request handler in this class
        /// checks it before acting.
        /// </summary>
        protected bool AllowChangesFromUi = true;

        private IConseillersControl conseillerFinanciersCtrl;
        private ConseillerFinancierCollection model;

        public IConseillersControl ConseillerFinanciersCtrl
        {
            get
            {
                return this.conseillerFinanciersCtrl;
            }
            set
            {
                this.SetConseillerFinancierControl(value);
            }
        }

        public ConseillerFinancierCollection Model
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
        /// Re-enters through the control's Invoke when marshalling is required, then returns.
        /// Otherwise it detaches the old collection's events before attaching the new one's, so
        /// only the current model's changes reach the control.
        /// </summary>
        protected void SetModel(ConseillerFinancierCollection conseillerFinancierCollection)
        {
            if (this.conseillerFinanciersCtrl != null && this.conseillerFinanciersCtrl.InvokeRequired)
            {
                this.conseillerFinanciersCtrl.Invoke(new Action(() => { this.SetModel(conseillerFinancierCollection); }));
                return;
            }

            this.UnregisterModelEvents();
            this.model = conseillerFinancierCollection;
            this.RegisterModelEvents();

            this.OnModelChanged();
        }

        /// <summary>
        /// Rebuilds only when both a model and a control are present. For a collection of three
        /// advisors, it calls Clear, then Add three times in enumeration order. With no model or no
        /// control, the control is left untouched.
        /// </summary>
        protected virtual void OnModelChanged()
        {
            this.AllowChangesFromUi = false;

            if (this.model != null && this.conseillerFinanciersCtrl != null)
            {
                lock (ControllerLock)
                {
                    this.conseillerFinanciersCtrl.Clear();
                    foreach (IConseillerFinancier conseillerFinancier in this.model)
                    {
                        this.conseillerFinanciersCtrl.Add(conseillerFinancier);
                    }
                }
            }

            this.AllowChangesFromUi = true;

            this.ModelChanged.Raise(this);
        }

        public event EventHandler ModelChanged;

        /// <summary>
        /// Detaches from both the collection and the control but keeps both references.
        /// </summary>
        public virtual void Dispose()
        {
            this.UnregisterModelEvents();
            this.UnregisterControlEvents();
        }

        /// <summary>
        /// Moves both request subscriptions from the previous control to the new one; passing null
        /// only detaches. The list is not filled here but on the next SetModel.
        /// </summary>
        private void SetConseillerFinancierControl(IConseillersControl control)
        {
            if (this.conseillerFinanciersCtrl != null)
            {
                this.conseillerFinanciersCtrl.ConseillerFinancierCreateRequest -= this.ConseillerFinanciersCtrlCreateRequest;
                this.conseillerFinanciersCtrl.ConseillerFinancierDeleteRequest -= this.ConseillerFinanciersCtrlDeleteRequest;
            }

            this.conseillerFinanciersCtrl = control;

            if (this.conseillerFinanciersCtrl == null)
            {
                return;
            }

            this.conseillerFinanciersCtrl.ConseillerFinancierCreateRequest += this.ConseillerFinanciersCtrlCreateRequest;
            this.conseillerFinanciersCtrl.ConseillerFinancierDeleteRequest += this.ConseillerFinanciersCtrlDeleteRequest;
        }

        protected virtual void RegisterModelEvents()
        {
            if (this.model != null)
            {
                this.model.ConseillerFinancierAdded += this.ModelConseillerFinancierAdded;
                this.model.ConseillerFinancierRemoved += this.ModelConseillerFinancierRemoved;
            }
        }

        protected virtual void UnregisterModelEvents()
        {
            if (this.model != null)
            {
                this.model.ConseillerFinancierAdded -= this.ModelConseillerFinancierAdded;
                this.model.ConseillerFinancierRemoved -= this.ModelConseillerFinancierRemoved;
            }
        }

        protected virtual void UnregisterControlEvents()
        {
            if (this.conseillerFinanciersCtrl != null)
            {
                this.conseillerFinanciersCtrl.ConseillerFinancierCreateRequest -= this.ConseillerFinanciersCtrlCreateRequest;
                this.conseillerFinanciersCtrl.ConseillerFinancierDeleteRequest -= this.ConseillerFinanciersCtrlDeleteRequest;
            }
        }

        /// <summary>
        /// Hands the advisor produced by the collection's Create back to the requesting control
        /// through the event args. With no model, the args are left as they were.
        /// </summary>
        private void ConseillerFinanciersCtrlCreateRequest(object sender, ConseillerFinancierEventArgs e)
        {
            if (this.model != null)
            {
                e.ConseillerFinancier = this.model.Create();
            }
        }

        /// <summary>
        /// Asks the collection to remove the advisor named in the args. The control loses its entry
        /// only through ModelConseillerFinancierRemoved, when the collection raises
        /// ConseillerFinancierRemoved.
        /// </summary>
        private void ConseillerFinanciersCtrlDeleteRequest(object sender, ConseillerFinancierEventArgs e)
        {
            if (this.model != null)
            {
                this.model.Remove(e.ConseillerFinancier);
            }
        }

        /// <summary>
        /// Marshals through Invoke if needed, then adds the advisor from the args to the control.
        /// No lock is taken and the flag is not touched.
        /// </summary>
        private void ModelConseillerFinancierAdded(object sender, ConseillerFinancierEventArgs e)
        {
            if (this.conseillerFinanciersCtrl == null)
            {
                return;
            }

            if (this.conseillerFinanciersCtrl.InvokeRequired)
            {
                this.conseillerFinanciersCtrl.Invoke(new Action(() => { this.ModelConseillerFinancierAdded(sender, e); }));
                return;
            }

            this.conseillerFinanciersCtrl.Add(e.ConseillerFinancier);
        }

        /// <summary>
        /// Same path as the added handler, but removes the advisor carried in the args from the
        /// control.
        /// </summary>
        private void ModelConseillerFinancierRemoved(object sender, ConseillerFinancierEventArgs e)
        {
            if (this.conseillerFinanciersCtrl == null)
            {
                return;
            }

            if (this.conseillerFinanciersCtrl.InvokeRequired)
            {
                this.conseillerFinanciersCtrl.Invoke(new Action(() => { this.ModelConseillerFinancierRemoved(sender, e); }));
                return;
            }

            this.conseillerFinanciersCtrl.Remove(e.ConseillerFinancier);
        }
    }
}
