/*
 * Keeps a NumerosProvinciaux model and up to six text controls plus one date control in step, in
 * both directions, and any of these controls may be left unattached. A text control's
 * TextAccepted, or the date control's DateChanged, copies the control's value into the matching
 * model property. The model's per-property change events copy values back into the controls, on
 * the controls' thread through Invoke when needed. Assigning Model detaches handlers from the old
 * instance, attaches them to the new one, fills every attached control and raises ModelChanged. A
 * shared AllowChangesFromUi flag, cleared while the controller writes to controls, keeps those
 * writes from being echoed back into the model. Dispose removes the handlers from both sides.
 */
using System;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Controllers.Common;
using Commons;

namespace ZENBELIO.Data.Controllers.Entreprises.Clients
{
    /// <summary>
    /// Every control can be attached, replaced or removed independently, and the model can be
    /// replaced or set to null. Each handler checks first that the object it needs is present.
    /// </summary>
    public class NumerosProvinciauxController : IController<NumerosProvinciaux>, IDisposable
    {
        #region VARIABLES DE CLASSE

        private ITextControl noEntrepriseCtrl;
        private ITextControl noIdentSocieteCtrl;
        private ITextControl noTvqCtrl;
        private ITextControl noCompteEmployeurCtrl;
        private ITextControl noCsstCtrl;
        private ITextControl noNeqCtrl;
        private IDateControl dateImmatriculationCtrl;
        /// <summary>
        /// Held around every model-to-control write, in OnModelChanged and in the seven
        /// Model...Changed handlers, so those writes and their flag changes do not interleave.
        /// </summary>
        protected object ControllerLock = new object();
        /// <summary>
        /// While false, all seven control handlers ignore their events. It is cleared around each
        /// controller-initiated write to a control and then set back to true.
        /// </summary>
        protected bool AllowChangesFromUi = true;

        private bool readOnly;
        private NumerosProvinciaux model;

        #endregion

        #region PROPRIÉTÉS

        /// <summary>
        /// Assigning moves the TextAccepted handler to the new control. The new control shows no
        /// model value until the next Model assignment or NoEntrepriseChanged event.
        /// </summary>
        public ITextControl NoEntrepriseCtrl
        {
            get { return noEntrepriseCtrl; }
            set { SetNoEntrepriseCtrl (value); }
        }

        public ITextControl NoIdentSocieteCtrl
        {
            get { return noIdentSocieteCtrl; }
            set { SetNoIdentSocieteCtrl (value); }
        }

        /// <summary>
        /// Same as the other control properties. The TVQ value reaches this control only through
        /// OnModelChanged or NoTVQChanged.
        /// </summary>
        public ITextControl NoTVQCtrl
        {
            get { return noTvqCtrl; }
            set { SetNoTvqCtrl (value); }
        }

        public ITextControl NoCompteEmployeurCtrl
        {
            get { return noCompteEmployeurCtrl; }
            set { SetNoCompteEmployeurCtrl (value); }
        }

        public ITextControl NoCSSTCtrl
        {
            get { return noCsstCtrl; }
            set { SetNoCsstCtrl (value); }
        }

        public ITextControl NoNEQCtrl
        {
            get { return noNeqCtrl; }
            set { SetNoNeqCtrl (value); }
        }

        public IDateControl DateImmatriculationCtrl
        {
            get { return dateImmatriculationCtrl; }
            set { SetDateImmatriculationCtrl (value); }
        }

        /// <summary>
        /// Fields that are not assigned are skipped, as everywhere else in the class.
        /// </summary>
        public bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                // Only the controls attached now receive the value. None of the Set...Ctrl methods
                // reads readOnly, so a control attached later keeps its own ReadOnly state.
                readOnly = value;
                if (noEntrepriseCtrl != null) { noEntrepriseCtrl.ReadOnly = readOnly; }
                if (noIdentSocieteCtrl != null) { noIdentSocieteCtrl.ReadOnly = readOnly; }
                if (noTvqCtrl != null) { noTvqCtrl.ReadOnly = readOnly; }
                if (noCompteEmployeurCtrl != null) { noCompteEmployeurCtrl.ReadOnly = readOnly; }
                if (noCsstCtrl != null) { noCsstCtrl.ReadOnly = readOnly; }
                if (noNeqCtrl != null) { noNeqCtrl.ReadOnly = readOnly; }
                if (dateImmatriculationCtrl != null) { dateImmatriculationCtrl.ReadOnly = readOnly; }
            }
        }

        /// <summary>
        /// Setting goes through SetModel. Setting null unhooks the old model, but the controls keep
        /// their last text and date.
        /// </summary>
        public NumerosProvinciaux Model
        {
            get { return model; }
            set { SetModel (value); }
        }

        public bool HasModel
        {
            get { return (model != null); }
        }

        /// <summary>
        /// Exposes the guard flag to callers. A false value set here lasts only until the next
        /// OnModelChanged call or model change handler, because each of them ends by setting it to
        /// true.
        /// </summary>
        public bool AllowChangesFromUI
        {
            get { return AllowChangesFromUi; }
            set { AllowChangesFromUi = value; }
        }

        #endregion

        /// <summary>
        /// Checks the attached controls in this order: entreprise, TVQ, compte employeur, ident
        /// société, CSST, NEQ, date. At the first one with InvokeRequired true, it re-runs the call
        /// through that control's Invoke and returns, so the swap and the writes to all controls
        /// happen on that control's thread.
        /// </summary>
        protected void SetModel(NumerosProvinciaux numerosProvinciaux)
        {
            if (noEntrepriseCtrl != null && noEntrepriseCtrl.InvokeRequired)
            {
                noEntrepriseCtrl.Invoke (new Action (() => { SetModel (numerosProvinciaux); }));
                return;
            }
            if (noTvqCtrl != null && noTvqCtrl.InvokeRequired)
            {
                noTvqCtrl.Invoke (new Action (() => { SetModel (numerosProvinciaux); }));
                return;
            }
            if (noCompteEmployeurCtrl != null && noCompteEmployeurCtrl.InvokeRequired)
            {
                noCompteEmployeurCtrl.Invoke (new Action (() => { SetModel (numerosProvinciaux); }));
                return;
            }
            if (noIdentSocieteCtrl != null && noIdentSocieteCtrl.InvokeRequired)
            {
                noIdentSocieteCtrl.Invoke (new Action (() => { SetModel (numerosProvinciaux); }));
                return;
            }
            if (noCsstCtrl != null && noCsstCtrl.InvokeRequired)
            {
                noCsstCtrl.Invoke (new Action (() => { SetModel (numerosProvinciaux); }));
                return;
            }
            if (noNeqCtrl != null && noNeqCtrl.InvokeRequired)
            {
                noNeqCtrl.Invoke (new Action (() => { SetModel (numerosProvinciaux); }));
                return;
            }
            if (dateImmatriculationCtrl != null && dateImmatriculationCtrl.InvokeRequired)
            {
                dateImmatriculationCtrl.Invoke (new Action (() => { SetModel (numerosProvinciaux); }));
                return;
            }

            // Order matters: unhooking must happen while the field still holds the old model,
            // because UnregisterModelEvents reads it. Reversing these lines would leave the old
            // instance calling into this controller.
            UnregisterModelEvents ();
            model = numerosProvinciaux;
            RegisterModelEvents ();
            // Runs even for a null model, so ModelChanged also signals that the model was cleared.
            OnModelChanged ();
        }

        /// <summary>
        /// Copies all seven model values into the attached controls while holding ControllerLock,
        /// and skips the copy entirely when the model is null. It is virtual, so an override that
        /// skips this base must raise ModelChanged itself.
        /// </summary>
        protected virtual void OnModelChanged()
        {
            // Cleared before any write so that, if setting Text or Date raises TextAccepted or
            // DateChanged, the control handlers see false and do not copy the value straight back.
            AllowChangesFromUi = false;
            if (model != null)
            {
                lock (ControllerLock)
                {
                    if (noEntrepriseCtrl != null)
                    {
                        noEntrepriseCtrl.Text = Model.NoEntreprise;
                    }
                    if (noIdentSocieteCtrl != null)
                    {
                        noIdentSocieteCtrl.Text = Model.NoIdentSociete;
                    }
                    if (noTvqCtrl != null)
                    {
                        noTvqCtrl.Text = Model.NoTVQ;
                    }
                    if (noCompteEmployeurCtrl != null)
                    {
                        noCompteEmployeurCtrl.Text = Model.NoCompteEmployeur;
                    }
                    if (noCsstCtrl != null)
                    {
                        noCsstCtrl.Text = Model.NoCSST;
                    }
                    if (noNeqCtrl != null)
                    {
                        noNeqCtrl.Text = Model.NoNEQ;
                    }
                    if (dateImmatriculationCtrl != null)
                    {
                        dateImmatriculationCtrl.Date = Model.DateImmatriculation;
                    }
                }
            }
            // Set back to true whether or not anything was written, and whatever a caller had set
            // through AllowChangesFromUI.
            AllowChangesFromUi = true;
            // Raised last, once controls are filled and the flag is restored, so listeners see the
            // controls already showing the new model.
            ModelChanged.Raise (this);
        }

        /// <summary>
        /// Raised at the end of every OnModelChanged call, including for a null model.
        /// </summary>
        public event EventHandler ModelChanged;

        /// <summary>
        /// Detaches from the current model and the current controls. The fields keep their
        /// references, so the properties still return them afterwards.
        /// </summary>
        public virtual void Dispose()
        {
            UnregisterModelEvents ();
            UnregisterControlEvents ();
        }

        #region TEXTBOX NO ENTREPRISE

        /// <summary>
        /// Pattern shared by all seven control setters: remove the handler from the previous
        /// control, store the new one, and attach the handler only when it is not null. Passing
        /// null simply disconnects the previous control.
        /// </summary>
        private void SetNoEntrepriseCtrl(ITextControl control)
        {
            if (noEntrepriseCtrl != null)
            {
                // Removal works with a newly created delegate because delegates compare equal when
                // target and method match.
                noEntrepriseCtrl.TextAccepted -= new EventHandler (NoEntrepriseCtrlTextAccepted);
            }
            noEntrepriseCtrl = control;
            if (noEntrepriseCtrl == null)
            {
                return;
            }
            noEntrepriseCtrl.TextAccepted += new EventHandler (NoEntrepriseCtrlTextAccepted);
        }

        #endregion

        #region TEXTBOX NO IDENT SOCIETE

        private void SetNoIdentSocieteCtrl(ITextControl control)
        {
            if (noIdentSocieteCtrl != null)
            {
                noIdentSocieteCtrl.TextAccepted -= new EventHandler (NoIdentSocieteCtrlTextAccepted);
            }
            noIdentSocieteCtrl = control;
            if (noIdentSocieteCtrl == null)
            {
                return;
            }
            noIdentSocieteCtrl.TextAccepted += new EventHandler (NoIdentSocieteCtrlTextAccepted);
        }

        #endregion

        #region TEXTBOX NO TVQ

        /// <summary>
        /// Same pattern, binding the TVQ control's TextAccepted to NoTvqCtrlTextAccepted.
        /// </summary>
        private void SetNoTvqCtrl(ITextControl control)
        {
            if (noTvqCtrl != null)
            {
                noTvqCtrl.TextAccepted -= new EventHandler (NoTvqCtrlTextAccepted);
            }
            noTvqCtrl = control;
            if (noTvqCtrl == null)
            {
                return;
            }
            noTvqCtrl.TextAccepted += new EventHandler (NoTvqCtrlTextAccepted);
        }

        #endregion

        #region TEXTBOX NO COMPTE EMPLOYEUR

        private void SetNoCompteEmployeurCtrl(ITextControl control)
        {
            if (noCompteEmployeurCtrl != null)
            {
                noCompteEmployeurCtrl.TextAccepted -= new EventHandler (NoCompteEmployeurCtrlTextAccepted);
            }
            noCompteEmployeurCtrl = control;
            if (noCompteEmployeurCtrl == null)
            {
                return;
            }
            noCompteEmployeurCtrl.TextAccepted += new EventHandler (NoCompteEmployeurCtrlTextAccepted);
        }

        #endregion

        #region TEXTBOX NO CSST

        /// <summary>
        /// Same pattern for the CSST control.
        /// </summary>
        private void SetNoCsstCtrl(ITextControl control)
        {
            if (noCsstCtrl != null)
            {
                noCsstCtrl.TextAccepted -= new EventHandler (NoCsstCtrlTextAccepted);
            }
            noCsstCtrl = control;
            if (noCsstCtrl == null)
            {
                return;
            }
            noCsstCtrl.TextAccepted += new EventHandler (NoCsstCtrlTextAccepted);
        }

        #endregion

        #region TEXTBOX NO NEQ

        /// <summary>
        /// Same pattern for the NEQ control.
        /// </summary>
        private void SetNoNeqCtrl(ITextControl control)
        {
            if (noNeqCtrl != null)
            {
                noNeqCtrl.TextAccepted -= new EventHandler (NoNeqCtrlTextAccepted);
            }
            noNeqCtrl = control;
            if (noNeqCtrl == null)
            {
                return;
            }
            noNeqCtrl.TextAccepted += new EventHandler (NoNeqCtrlTextAccepted);
        }

        #endregion

        #region DATE D'IMMATRICULATION

        /// <summary>
        /// Same pattern, but it uses DateChanged, so every date change is copied to the model
        /// immediately instead of waiting for an accept event.
        /// </summary>
        private void SetDateImmatriculationCtrl(IDateControl control)
        {
            if (dateImmatriculationCtrl != null)
            {
                dateImmatriculationCtrl.DateChanged -= new EventHandler (DateImmatriculationCtrlDateChanged);
            }
            dateImmatriculationCtrl = control;
            if (dateImmatriculationCtrl == null)
            {
                return;
            }
            dateImmatriculationCtrl.DateChanged += new EventHandler (DateImmatriculationCtrlDateChanged);
        }

        #endregion

        #region REGISTER/UNREGISTER

        /// <summary>
        /// Called by SetModel once the field holds the new model; a null model gets no handlers.
        /// Each event subscribed here has a matching removal in UnregisterModelEvents, and an
        /// override that adds events needs the same pairing.
        /// </summary>
        protected virtual void RegisterModelEvents()
        {
            if (model != null)
            {
                model.NoEntrepriseChanged += new EventHandler (ModelNoEntrepriseChanged);
                model.NoIdentSocieteChanged += new EventHandler (ModelNoIdentSocieteChanged);
                model.NoTVQChanged += new EventHandler (ModelNoTvqChanged);
                model.NoCompteEmployeurChanged += new EventHandler (ModelNoCompteEmployeurChanged);
                model.NoCSSTChanged += new EventHandler (ModelNoCsstChanged);
                model.NoNEQChanged += new EventHandler (ModelNoNeqChanged);
                model.DateImmatriculationChanged += new EventHandler (ModelDateImmatriculationChanged);
            }
        }

        /// <summary>
        /// Must run while model still refers to the instance being released. Does nothing when it
        /// is null.
        /// </summary>
        protected virtual void UnregisterModelEvents()
        {
            if (model != null)
            {
                model.NoEntrepriseChanged -= new EventHandler (ModelNoEntrepriseChanged);
                model.NoIdentSocieteChanged -= new EventHandler (ModelNoIdentSocieteChanged);
                model.NoTVQChanged -= new EventHandler (ModelNoTvqChanged);
                model.NoCompteEmployeurChanged -= new EventHandler (ModelNoCompteEmployeurChanged);
                model.NoCSSTChanged -= new EventHandler (ModelNoCsstChanged);
                model.NoNEQChanged -= new EventHandler (ModelNoNeqChanged);
                model.DateImmatriculationChanged -= new EventHandler (ModelDateImmatriculationChanged);
            }
        }

        /// <summary>
        /// Used by Dispose. Handlers are removed only from the controls now in the fields, because
        /// controls replaced earlier were already detached by their setters.
        /// </summary>
        protected virtual void UnregisterControlEvents()
        {
            if (noEntrepriseCtrl != null)
            {
                noEntrepriseCtrl.TextAccepted -= new EventHandler (NoEntrepriseCtrlTextAccepted);
            }
            if (noIdentSocieteCtrl != null)
            {
                noIdentSocieteCtrl.TextAccepted -= new EventHandler (NoIdentSocieteCtrlTextAccepted);
            }
            if (noTvqCtrl != null)
            {
                noTvqCtrl.TextAccepted -= new EventHandler (NoTvqCtrlTextAccepted);
            }
            if (noCompteEmployeurCtrl != null)
            {
                noCompteEmployeurCtrl.TextAccepted -= new EventHandler (NoCompteEmployeurCtrlTextAccepted);
            }
            if (noCsstCtrl != null)
            {
                noCsstCtrl.TextAccepted -= new EventHandler (NoCsstCtrlTextAccepted);
            }
            if (noNeqCtrl != null)
            {
                noNeqCtrl.TextAccepted -= new EventHandler (NoNeqCtrlTextAccepted);
            }
            if (dateImmatriculationCtrl != null)
            {
                dateImmatriculationCtrl.DateChanged -= new EventHandler (DateImmatriculationCtrlDateChanged);
            }
        }

        #endregion

        #region ÉVÉNEMENTS

        /// <summary>
        /// UI-to-model path. Copies the text only when the flag is set and a model is present, so
        /// events raised while the controller fills controls, or before a model is assigned, are
        /// dropped.
        /// </summary>
        private void NoEntrepriseCtrlTextAccepted(object sender, EventArgs e)
        {
            if (AllowChangesFromUi && Model != null)
            {
                model.NoEntreprise = noEntrepriseCtrl.Text;
            }
        }

        /// <summary>
        /// Model-to-UI path. Returns when no control is attached, re-enters itself on the control's
        /// thread when InvokeRequired is true, and reads the value from the current model rather
        /// than from the sender.
        /// </summary>
        private void ModelNoEntrepriseChanged(object sender, EventArgs e)
        {
            if (noEntrepriseCtrl == null)
            {
                return;
            }
            if (noEntrepriseCtrl.InvokeRequired)
            {
                noEntrepriseCtrl.Invoke (new Action (() => { ModelNoEntrepriseChanged (sender, e); }));
                return;
            }
            lock (ControllerLock)
            {
                // The flag is cleared around the write so that a TextAccepted raised by setting
                // Text does not send the same value back into the model.
                AllowChangesFromUi = false;
                noEntrepriseCtrl.Text = model.NoEntreprise;
                AllowChangesFromUi = true;
            }
        }

        /// <summary>
        /// Same guard as NoEntrepriseCtrlTextAccepted, writing into NoIdentSociete.
        /// </summary>
        private void NoIdentSocieteCtrlTextAccepted(object sender, EventArgs e)
        {
            if (AllowChangesFromUi && Model != null)
            {
                model.NoIdentSociete = noIdentSocieteCtrl.Text;
            }
        }

        /// <summary>
        /// Same steps as ModelNoEntrepriseChanged, for the ident société control.
        /// </summary>
        private void ModelNoIdentSocieteChanged(object sender, EventArgs e)
        {
            if (noIdentSocieteCtrl == null)
            {
                return;
            }
            if (noIdentSocieteCtrl.InvokeRequired)
            {
                noIdentSocieteCtrl.Invoke (new Action (() => { ModelNoIdentSocieteChanged (sender, e); }));
                return;
            }
            lock (ControllerLock)
            {
                AllowChangesFromUi = false;
                noIdentSocieteCtrl.Text = model.NoIdentSociete;
                AllowChangesFromUi = true;
            }
        }

        /// <summary>
        /// Same guard, writing into NoTVQ when the TVQ control accepts its text.
        /// </summary>
        private void NoTvqCtrlTextAccepted(object sender, EventArgs e)
        {
            if (AllowChangesFromUi && Model != null)
            {
                model.NoTVQ = noTvqCtrl.Text;
            }
        }

        /// <summary>
        /// Same marshal-then-write steps, copying NoTVQ into the TVQ control.
        /// </summary>
        private void ModelNoTvqChanged(object sender, EventArgs e)
        {
            if (noTvqCtrl == null)
            {
                return;
            }
            if (noTvqCtrl.InvokeRequired)
            {
                noTvqCtrl.Invoke (new Action (() => { ModelNoTvqChanged (sender, e); }));
                return;
            }
            lock (ControllerLock)
            {
                AllowChangesFromUi = false;
                noTvqCtrl.Text = model.NoTVQ;
                AllowChangesFromUi = true;
            }
        }

        /// <summary>
        /// Same guard, writing into NoCompteEmployeur.
        /// </summary>
        private void NoCompteEmployeurCtrlTextAccepted(object sender, EventArgs e)
        {
            if (AllowChangesFromUi && Model != null)
            {
                model.NoCompteEmployeur = noCompteEmployeurCtrl.Text;
            }
        }

        /// <summary>
        /// Same steps, copying NoCompteEmployeur into its control.
        /// </summary>
        private void ModelNoCompteEmployeurChanged(object sender, EventArgs e)
        {
            if (noCompteEmployeurCtrl == null)
            {
                return;
            }
            if (noCompteEmployeurCtrl.InvokeRequired)
            {
                noCompteEmployeurCtrl.Invoke (new Action (() => { ModelNoCompteEmployeurChanged (sender, e); }));
                return;
            }
            lock (ControllerLock)
            {
                AllowChangesFromUi = false;
                noCompteEmployeurCtrl.Text = model.NoCompteEmployeur;
                AllowChangesFromUi = true;
            }
        }

        /// <summary>
        /// Same guard, writing into NoCSST.
        /// </summary>
        private void NoCsstCtrlTextAccepted(object sender, EventArgs e)
        {
            if (AllowChangesFromUi && Model != null)
            {
                model.NoCSST = noCsstCtrl.Text;
            }
        }

        /// <summary>
        /// Same steps, copying NoCSST into the CSST control.
        /// </summary>
        private void ModelNoCsstChanged(object sender, EventArgs e)
        {
            if (noCsstCtrl == null)
            {
                return;
            }
            if (noCsstCtrl.InvokeRequired)
            {
                noCsstCtrl.Invoke (new Action (() => { ModelNoCsstChanged (sender, e); }));
                return;
            }
            lock (ControllerLock)
            {
                AllowChangesFromUi = false;
                noCsstCtrl.Text = model.NoCSST;
                AllowChangesFromUi = true;
            }
        }

        /// <summary>
        /// For example, the user accepts text in the NEQ control: the flag is true and a model
        /// exists, so NoNEQ receives the text. If the model then raises NoNEQChanged,
        /// ModelNoNeqChanged writes that same text back with the flag cleared, so a second
        /// TextAccepted would stop here.
        /// </summary>
        private void NoNeqCtrlTextAccepted(object sender, EventArgs e)
        {
            if (AllowChangesFromUi && Model != null)
            {
                model.NoNEQ = noNeqCtrl.Text;
            }
        }

        /// <summary>
        /// Same steps as the other model handlers, copying NoNEQ into the NEQ control.
        /// </summary>
        private void ModelNoNeqChanged(object sender, EventArgs e)
        {
            if (noNeqCtrl == null)
            {
                return;
            }
            if (noNeqCtrl.InvokeRequired)
            {
                noNeqCtrl.Invoke (new Action (() => { ModelNoNeqChanged (sender, e); }));
                return;
            }
            lock (ControllerLock)
            {
                AllowChangesFromUi = false;
                noNeqCtrl.Text = model.NoNEQ;
                AllowChangesFromUi = true;
            }
        }

        /// <summary>
        /// Runs on every DateChanged, including those raised when the controller sets Date. The
        /// flag is false at those moments, so only user changes reach DateImmatriculation.
        /// </summary>
        private void DateImmatriculationCtrlDateChanged(object sender, EventArgs e)
        {
            if (AllowChangesFromUi && Model != null)
            {
                model.DateImmatriculation = dateImmatriculationCtrl.Date;
            }
        }

        /// <summary>
        /// Same steps as the text handlers, but it copies DateImmatriculation into the control's
        /// Date inside the lock with the flag cleared.
        /// </summary>
        private void ModelDateImmatriculationChanged(object sender, EventArgs e)
        {
            if (dateImmatriculationCtrl == null)
            {
                return;
            }
            if (dateImmatriculationCtrl.InvokeRequired)
            {
                dateImmatriculationCtrl.Invoke (new Action (() => { ModelDateImmatriculationChanged (sender, e); }));
                return;
            }
            lock (ControllerLock)
            {
                AllowChangesFromUi = false;
                dateImmatriculationCtrl.Date = model.DateImmatriculation;
                AllowChangesFromUi = true;
            }
        }

        #endregion
    }
}
