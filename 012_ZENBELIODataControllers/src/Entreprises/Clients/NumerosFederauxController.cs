/*
 * Keeps a NumerosFederaux model and up to four text controls plus one date control in step, in
 * both directions, and any of these controls may be left unattached. When a text control raises
 * TextAccepted, or the date control raises DateChanged, the value is copied into the matching
 * model property. When the model raises one of its per-property change events, the value is copied
 * back into the control, on that control's thread through Invoke when needed. Assigning Model
 * moves the model handlers from the old instance to the new one, fills every attached control and
 * raises ModelChanged. The AllowChangesFromUi flag is cleared while the controller itself writes
 * to controls, so those writes are not copied back into the model. Dispose detaches the handlers
 * from both sides.
 */
using System;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Controllers.Common;
using Commons;

namespace ZENBELIO.Data.Controllers.Entreprises.Clients
{
    /// <summary>
    /// Controls can be attached, swapped or removed at any time through their properties, and the
    /// model can be replaced or set to null. Each control handler checks that a model exists, and
    /// each model handler checks that its control is attached, before doing anything.
    /// </summary>
    public class NumerosFederauxController : IController<NumerosFederaux>, IDisposable
    {
        #region VARIABLES DE CLASSE

        private ITextControl noEntrepriseCtrl;
        private ITextControl noTpsCtrl;
        private ITextControl noCompteEmployeurCtrl;
        private ITextControl noIdentSocieteCtrl;
        private IDateControl dateImmatriculationCtrl;
        /// <summary>
        /// Taken around every write of model values into controls, both in OnModelChanged and in
        /// each Model...Changed handler, so those writes and the flag toggling around them do not
        /// interleave.
        /// </summary>
        protected object ControllerLock = new object();
        /// <summary>
        /// While false, the control handlers ignore TextAccepted and DateChanged. It is cleared
        /// around every write the controller makes to a control and then set back to true.
        /// </summary>
        protected bool AllowChangesFromUi = true;

        private bool readOnly;
        private NumerosFederaux model;

        #endregion

        #region PROPRIÉTÉS

        /// <summary>
        /// Assigning moves the TextAccepted handler from the previous control to the new one. The
        /// new control is not filled from the current model until the next Model assignment or
        /// NoEntrepriseChanged event.
        /// </summary>
        public ITextControl NoEntrepriseCtrl
        {
            get { return noEntrepriseCtrl; }
            set { SetNoEntrepriseCtrl (value); }
        }

        public ITextControl NoTpsCtrl
        {
            get { return noTpsCtrl; }
            set { SetNoTpsCtrl (value); }
        }

        public ITextControl NoCompteEmployeurCtrl
        {
            get { return noCompteEmployeurCtrl; }
            set { SetNoCompteEmployeurCtrl (value); }
        }

        public ITextControl NoIdentSocieteCtrl
        {
            get { return noIdentSocieteCtrl; }
            set { SetNoIdentSocieteCtrl (value); }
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
                // The value is pushed only to the controls attached at this moment. The Set...Ctrl
                // methods never read readOnly, so a control attached later keeps whatever ReadOnly
                // state it already had.
                readOnly = value;
                if (noEntrepriseCtrl != null) { noEntrepriseCtrl.ReadOnly = readOnly; }
                if (noTpsCtrl != null) { noTpsCtrl.ReadOnly = readOnly; }
                if (noCompteEmployeurCtrl != null) { noCompteEmployeurCtrl.ReadOnly = readOnly; }
                if (noIdentSocieteCtrl != null) { noIdentSocieteCtrl.ReadOnly = readOnly; }
                if (dateImmatriculationCtrl != null) { dateImmatriculationCtrl.ReadOnly = readOnly; }
            }
        }

        /// <summary>
        /// Setting goes through SetModel, which may re-run itself on a control's thread. Setting
        /// null detaches the old model, and the controls keep showing their last values.
        /// </summary>
        public NumerosFederaux Model
        {
            get { return model; }
            set { SetModel (value); }
        }

        public bool HasModel
        {
            get { return (model != null); }
        }

        /// <summary>
        /// Exposes the guard flag. A false value set here is overwritten with true by the next
        /// OnModelChanged call or model change handler, because both always restore it.
        /// </summary>
        public bool AllowChangesFromUI
        {
            get { return AllowChangesFromUi; }
            set { AllowChangesFromUi = value; }
        }

        #endregion

        /// <summary>
        /// Checks the attached controls in order. At the first one whose InvokeRequired is true, it
        /// re-runs the whole call through that control's Invoke and returns, so that the swap and
        /// the control updates happen on the control's thread.
        /// </summary>
        protected void SetModel(NumerosFederaux numerosFederaux)
        {
            if (noEntrepriseCtrl != null && noEntrepriseCtrl.InvokeRequired)
            {
                noEntrepriseCtrl.Invoke (new Action (() => { SetModel (numerosFederaux); }));
                return;
            }
            if (noTpsCtrl != null && noTpsCtrl.InvokeRequired)
            {
                noTpsCtrl.Invoke (new Action (() => { SetModel (numerosFederaux); }));
                return;
            }
            if (noCompteEmployeurCtrl != null && noCompteEmployeurCtrl.InvokeRequired)
            {
                noCompteEmployeurCtrl.Invoke (new Action (() => { SetModel (numerosFederaux); }));
                return;
            }
            if (noIdentSocieteCtrl != null && noIdentSocieteCtrl.InvokeRequired)
            {
                noIdentSocieteCtrl.Invoke (new Action (() => { SetModel (numerosFederaux); }));
                return;
            }
            if (dateImmatriculationCtrl != null && dateImmatriculationCtrl.InvokeRequired)
            {
                dateImmatriculationCtrl.Invoke (new Action (() => { SetModel (numerosFederaux); }));
                return;
            }

            // Handlers must come off the old model before the field changes, because
            // UnregisterModelEvents reads the field. Swapping first would leave the old model
            // still calling into this controller.
            UnregisterModelEvents ();
            model = numerosFederaux;
            RegisterModelEvents ();
            // Runs even when the new model is null, so ModelChanged is raised when the model is
            // cleared as well.
            OnModelChanged ();
        }

        /// <summary>
        /// Writes each model value into its attached control while holding ControllerLock. With a
        /// null model, nothing is written. It is virtual, so an override that does not call this
        /// base must raise ModelChanged itself.
        /// </summary>
        protected virtual void OnModelChanged()
        {
            // Cleared before the writes so that, if setting Text or Date raises TextAccepted or
            // DateChanged, the handlers do not write the same value back into the model.
            AllowChangesFromUi = false;
            if (model != null)
            {
                lock (ControllerLock)
                {
                    if (noEntrepriseCtrl != null)
                    {
                        noEntrepriseCtrl.Text = Model.NoEntreprise;
                    }
                    if (noTpsCtrl != null)
                    {
                        noTpsCtrl.Text = Model.NoTPS;
                    }
                    if (noCompteEmployeurCtrl != null)
                    {
                        noCompteEmployeurCtrl.Text = Model.NoCompteEmployeur;
                    }
                    if (noIdentSocieteCtrl != null)
                    {
                        noIdentSocieteCtrl.Text = Model.NoIdentSociete;
                    }
                    if (dateImmatriculationCtrl != null)
                    {
                        dateImmatriculationCtrl.Date = Model.DateImmatriculation;
                    }
                }
            }
            // Restored to true unconditionally, whatever a caller had set through
            // AllowChangesFromUI.
            AllowChangesFromUi = true;
            // Raised only after the controls are filled and the flag is restored, so listeners see
            // controls that already show the new model.
            ModelChanged.Raise (this);
        }

        /// <summary>
        /// Raised at the end of every OnModelChanged call, including when the model was set to
        /// null.
        /// </summary>
        public event EventHandler ModelChanged;

        /// <summary>
        /// Detaches from the current model and from the controls currently held. The fields keep
        /// their references.
        /// </summary>
        public virtual void Dispose()
        {
            UnregisterModelEvents ();
            UnregisterControlEvents ();
        }

        #region TEXTBOX NO ENTREPRISE

        /// <summary>
        /// The same pattern is used by every control setter: detach the handler from the previous
        /// control, store the new one, and attach the handler only if the new one is not null.
        /// Passing null therefore just disconnects the old control.
        /// </summary>
        private void SetNoEntrepriseCtrl(ITextControl control)
        {
            if (noEntrepriseCtrl != null)
            {
                // `-=` with a freshly created delegate still removes the handler, because
                // delegates compare equal by target and method.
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

        #region TEXTBOX NO TPS

        private void SetNoTpsCtrl(ITextControl control)
        {
            if (noTpsCtrl != null)
            {
                noTpsCtrl.TextAccepted -= new EventHandler (NoTpsCtrlTextAccepted);
            }
            noTpsCtrl = control;
            if (noTpsCtrl == null)
            {
                return;
            }
            noTpsCtrl.TextAccepted += new EventHandler (NoTpsCtrlTextAccepted);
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

        #region DATE D'IMMATRICULATION

        /// <summary>
        /// Same pattern, but the date control is bound through DateChanged, so each date change
        /// reaches the model at once rather than through an accept event.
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
        /// Called by SetModel after the field already holds the new model; a null model gets no
        /// handlers. An override that adds model events needs a matching UnregisterModelEvents
        /// override.
        /// </summary>
        protected virtual void RegisterModelEvents()
        {
            if (model != null)
            {
                model.NoEntrepriseChanged += new EventHandler (ModelNoEntrepriseChanged);
                model.NoTPSChanged += new EventHandler (ModelNoTpsChanged);
                model.NoCompteEmployeurChanged += new EventHandler (ModelNoCompteEmployeurChanged);
                model.NoIdentSocieteChanged += new EventHandler (ModelNoIdentSocieteChanged);
                model.DateImmatriculationChanged += new EventHandler (ModelDateImmatriculationChanged);
            }
        }

        /// <summary>
        /// Must run while model still refers to the old instance. Does nothing when it is null.
        /// </summary>
        protected virtual void UnregisterModelEvents()
        {
            if (model != null)
            {
                model.NoEntrepriseChanged -= new EventHandler (ModelNoEntrepriseChanged);
                model.NoTPSChanged -= new EventHandler (ModelNoTpsChanged);
                model.NoCompteEmployeurChanged -= new EventHandler (ModelNoCompteEmployeurChanged);
                model.NoIdentSocieteChanged -= new EventHandler (ModelNoIdentSocieteChanged);
                model.DateImmatriculationChanged -= new EventHandler (ModelDateImmatriculationChanged);
            }
        }

        /// <summary>
        /// Used by Dispose. Each handler is removed only from the control now in its field, because
        /// earlier controls were already detached when they were replaced.
        /// </summary>
        protected virtual void UnregisterControlEvents()
        {
            if (noEntrepriseCtrl != null)
            {
                noEntrepriseCtrl.TextAccepted -= new EventHandler (NoEntrepriseCtrlTextAccepted);
            }
            if (noTpsCtrl != null)
            {
                noTpsCtrl.TextAccepted -= new EventHandler (NoTpsCtrlTextAccepted);
            }
            if (noCompteEmployeurCtrl != null)
            {
                noCompteEmployeurCtrl.TextAccepted -= new EventHandler (NoCompteEmployeurCtrlTextAccepted);
            }
            if (noIdentSocieteCtrl != null)
            {
                noIdentSocieteCtrl.TextAccepted -= new EventHandler (NoIdentSocieteCtrlTextAccepted);
            }
            if (dateImmatriculationCtrl != null)
            {
                dateImmatriculationCtrl.DateChanged -= new EventHandler (DateImmatriculationCtrlDateChanged);
            }
        }

        #endregion

        #region ÉVÉNEMENTS

        /// <summary>
        /// UI-to-model path. The text is copied only when the flag is set and a model exists, so
        /// events raised while the controller fills controls, or before any model is assigned, are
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
        /// Model-to-UI path. Returns if no control is attached, re-enters itself on the control's
        /// thread when InvokeRequired is true, and reads the current model property rather than the
        /// sender.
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
                // Text is ignored, and the model is not written with the value it just supplied.
                AllowChangesFromUi = false;
                noEntrepriseCtrl.Text = model.NoEntreprise;
                AllowChangesFromUi = true;
            }
        }

        /// <summary>
        /// Same guard as NoEntrepriseCtrlTextAccepted, writing into NoTPS.
        /// </summary>
        private void NoTpsCtrlTextAccepted(object sender, EventArgs e)
        {
            if (AllowChangesFromUi && Model != null)
            {
                model.NoTPS = noTpsCtrl.Text;
            }
        }

        /// <summary>
        /// Same steps as ModelNoEntrepriseChanged, for the TPS control.
        /// </summary>
        private void ModelNoTpsChanged(object sender, EventArgs e)
        {
            if (noTpsCtrl == null)
            {
                return;
            }
            if (noTpsCtrl.InvokeRequired)
            {
                noTpsCtrl.Invoke (new Action (() => { ModelNoTpsChanged (sender, e); }));
                return;
            }
            lock (ControllerLock)
            {
                AllowChangesFromUi = false;
                noTpsCtrl.Text = model.NoTPS;
                AllowChangesFromUi = true;
            }
        }

        private void NoCompteEmployeurCtrlTextAccepted(object sender, EventArgs e)
        {
            if (AllowChangesFromUi && Model != null)
            {
                model.NoCompteEmployeur = noCompteEmployeurCtrl.Text;
            }
        }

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

        private void NoIdentSocieteCtrlTextAccepted(object sender, EventArgs e)
        {
            if (AllowChangesFromUi && Model != null)
            {
                model.NoIdentSociete = noIdentSocieteCtrl.Text;
            }
        }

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
        /// Runs on every DateChanged, including those raised when the controller itself sets Date.
        /// The flag is false at those moments, so only user changes reach the model.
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
        /// Date.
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
