/*
 * Keeps one OptionsImpression model in two-way sync with a set of checkbox controls and one text
 * control. Controls are attached through their properties, which move this controller's change
 * handlers from the old control to the new one. Setting Model swaps the model event subscriptions
 * and then copies the model's values into whichever controls are attached. Edits flow from control
 * to model only while AllowChangesFromUi is true, and every model-to-control write switches that
 * flag off under ControllerLock so that the control's own change event is not written back into
 * the model. Dispose detaches the model handlers and the control handlers.
 */
using System;
using Commons;
using ZENBELIO.Data.Controllers.Common;

namespace ZENBELIO.Data.Controllers.Entreprises.Clients.Mandats
{
    /// <summary>
    /// Bound controls may be null; every path checks a control before using it, so a form can
    /// attach only the options it shows.
    /// </summary>
    public class OptionsImpressionController : IController<Data.Entreprises.Clients.Mandats.OptionsImpression>, IDisposable
    {
        #region Variables

        #region Controllers

        /// <summary>
        /// Control fields are written only through the Set* methods behind the public properties,
        /// which keep exactly one CheckedChanged subscription on the current control.
        /// </summary>
        ICheckBoxControl imprimerBilanCtrl;
        ICheckBoxControl imprimerFluxCtrl;
        ICheckBoxControl imprimerAgriCtrl;
        ICheckBoxControl imprimerRDCtrl;
        ICheckBoxControl imprimerChiffreAffaireDansAnnexeChiffreAffaireCtrl;

        ICheckBoxControl bilanOuvertureCtrl;
        ICheckBoxControl ceduleFiscaleProvEqualsFedCtrl;

        ICheckBoxControl mentionDalteRioCtrl;
        ICheckBoxControl mentionPageTitreCtrl;
        ICheckBoxControl mentionNonAudite;
        /// <summary>
        /// The text control is synced through its TextAccepted event rather than a checked state,
        /// so only accepted text reaches the model.
        /// </summary>
        ITextControl mentionTextCtrl;

        #endregion

        #region Data

        /// <summary>
        /// Current model, or null when none is bound; while set, its *Changed events are subscribed
        /// by RegisterModelEvents.
        /// </summary>
        Data.Entreprises.Clients.Mandats.OptionsImpression model;

        #endregion

        /// <summary>
        /// Serializes the model-to-control writes in OnModelChanged and in the Model*Changed
        /// handlers, so one write's false/true pair on AllowChangesFromUi cannot interleave with
        /// another's; the control-to-model handlers do not take it.
        /// </summary>
        protected object ControllerLock = new object();

        #endregion

        #region Constructor
        /// <summary>
        /// Does nothing. Attach the controls before assigning Model, because only OnModelChanged
        /// copies every model value into them; a control attached later shows nothing until its
        /// field changes in the model.
        /// </summary>
        public OptionsImpressionController()
        {
        }

        #endregion
        #region Properties

        /// <summary>
        /// Assigning a control does not copy the current model value into it; only the handler
        /// subscription moves to the new control.
        /// </summary>
        public ICheckBoxControl ImprimerBilanCtrl
        {
            get { return imprimerBilanCtrl; }
            set { SetImprimerBilanCtrl(value); }
        }

        public ICheckBoxControl ImprimerFluxCtrl
        {
            get { return imprimerFluxCtrl; }
            set { SetImprimerFluxCtrl(value); }
        }

        public ICheckBoxControl ImprimerRDCtrl
        {
            get { return imprimerRDCtrl; }
            set { SetImprimerRDCtrl(value); }
        }

        public ICheckBoxControl ImprimerAgriCtrl
        {
            get { return imprimerAgriCtrl; }
            set { SetImprimerAgriCtrl(value); }
        }


        public ICheckBoxControl ImprimerChiffreAffaireDansAnnexeChiffreAffaireCtrl
        {
            get { return imprimerChiffreAffaireDansAnnexeChiffreAffaireCtrl; }
            set { SetImprimerChiffreAffaireDansAnnexeChiffreAffaireCtrl(value); }
        }

        public ICheckBoxControl BilanOuvertureCtrl
        {
            get { return bilanOuvertureCtrl; }
            set { SetBilanOuvertureCtrl(value); }
        }

        public ICheckBoxControl CeduleFiscaleProvEqualsFedCtrl
        {
            get { return ceduleFiscaleProvEqualsFedCtrl; }
            set { SetCeduleFiscaleProvEqualsFedCtrl(value); }
        }

        public ICheckBoxControl MentionDalteRioCtrl
        {
            get { return mentionDalteRioCtrl; }
            set { SetMentionDalteRioCtrl(value); }
        }

        public ICheckBoxControl MentionPageTitreCtrl
        {
            get { return mentionPageTitreCtrl; }
            set { SetMentionPageTitreCtrl(value); }
        }

        public ICheckBoxControl MentionNonAudite
        {
            get { return mentionNonAudite; }
            set { SetMentionNonAudite(value); }
        }

        public ITextControl MentionTextCtrl
        {
            get { return mentionTextCtrl; }
            set { SetMentionTextCtrl(value); }
        }
        /// <summary>
        /// Setting this goes through SetModel, which may hop to a control's UI thread before
        /// anything changes.
        /// </summary>
        public Data.Entreprises.Clients.Mandats.OptionsImpression Model
        {
            get { return model; }
            set { SetModel(value); }
        }

        /// <summary>
        /// True once a non-null model has been assigned through Model.
        /// </summary>
        public bool HasModel
        {
            get { return model != null; }
        }

        /// <summary>
        /// Outside code can set this false to stop control edits reaching the model, but
        /// OnModelChanged and every Model*Changed handler end by setting it back to true.
        /// </summary>
        public bool AllowChangesFromUI
        {
            get { return AllowChangesFromUi; }
            set { AllowChangesFromUi = value; }
        }

        /// <summary>
        /// Starts true, so control edits reach the model as soon as one is bound.
        /// </summary>
        protected bool AllowChangesFromUi = true;

        #endregion

        /// <summary>
        /// Runs on the thread of the first listed control that needs Invoke: it re-enters itself
        /// through that control and returns. Then it detaches the old model, stores the new one,
        /// attaches it and refreshes the controls. A null argument detaches the old model, leaves
        /// the controls showing their last values and still raises ModelChanged.
        /// </summary>
        protected void SetModel(Data.Entreprises.Clients.Mandats.OptionsImpression optionsImpression)
        {
            if (imprimerBilanCtrl != null && imprimerBilanCtrl.InvokeRequired)
            {
                imprimerBilanCtrl.Invoke(new Action(() => SetModel(optionsImpression)));
                return;
            }

            if (imprimerFluxCtrl != null && imprimerFluxCtrl.InvokeRequired)
            {
                imprimerFluxCtrl.Invoke(new Action(() => SetModel(optionsImpression)));
                return;
            }

            if (imprimerRDCtrl != null && imprimerRDCtrl.InvokeRequired)
            {
                imprimerRDCtrl.Invoke(new Action(() => SetModel(optionsImpression)));
                return;
            }

            if (imprimerChiffreAffaireDansAnnexeChiffreAffaireCtrl != null && imprimerChiffreAffaireDansAnnexeChiffreAffaireCtrl.InvokeRequired)
            {
                imprimerChiffreAffaireDansAnnexeChiffreAffaireCtrl.Invoke(new Action(() => SetModel(optionsImpression)));
                return;
            }

            if (bilanOuvertureCtrl != null && bilanOuvertureCtrl.InvokeRequired) 
            {
                bilanOuvertureCtrl.Invoke(new Action(() => SetModel(optionsImpression)));
                return;
            }

            if (ceduleFiscaleProvEqualsFedCtrl != null && ceduleFiscaleProvEqualsFedCtrl.InvokeRequired) 
            {
                ceduleFiscaleProvEqualsFedCtrl.Invoke(new Action(() => SetModel(optionsImpression)));
                return;
            }

            if (mentionDalteRioCtrl != null && mentionDalteRioCtrl.InvokeRequired)
            {
                mentionDalteRioCtrl.Invoke(new Action(() => SetModel(optionsImpression)));
                return;
            }

            if (mentionPageTitreCtrl != null && mentionPageTitreCtrl.InvokeRequired)
            {
                mentionPageTitreCtrl.Invoke(new Action(() => SetModel(optionsImpression)));
                return;
            }

            if (mentionTextCtrl != null && mentionTextCtrl.InvokeRequired)
            {
                mentionTextCtrl.Invoke(new Action(() => SetModel(optionsImpression)));
                return;
            }

            // Must run while model still holds the old instance; otherwise the old model keeps its
            // handlers and its later changes would overwrite the controls bound to the new model.
            UnregisterModelEvents();

            model = optionsImpression;

            // Subscribing before the refresh means a model change made while controls are being
            // filled is also pushed to them.
            RegisterModelEvents();

            // Copies the new model's values into the controls and notifies listeners.
            OnModelChanged();
        }

        /// <summary>
        /// Overridable refresh that writes each model value into its attached control, including
        /// mentionNonAudite, which has no model event handler and is written to its control only
        /// here. The flag is off during the writes, so the CheckedChanged events raised by setting
        /// Checked are ignored and do not write the same values back into the model.
        /// </summary>
        protected virtual void OnModelChanged()
        {
            // Suppresses the control-to-model handlers for the whole refresh.
            AllowChangesFromUi = false;

            // With no model there is nothing to copy, but the flag is still restored and
            // ModelChanged still raised below.
            if (model != null)
            {
                lock (ControllerLock)
                {
                    if (imprimerBilanCtrl != null)
                    {
                        imprimerBilanCtrl.Checked = model.ImprimerBilan;
                    }

                    if (imprimerFluxCtrl != null)
                    {
                        imprimerFluxCtrl.Checked = model.ImprimerFlux;
                    }

                    if (imprimerRDCtrl != null)
                    {
                        imprimerRDCtrl.Checked = model.ImprimerRD;
                    }

                    if (imprimerAgriCtrl != null)
                    {
                        imprimerAgriCtrl.Checked = model.ImprimerAgri;
                    }

                    if (mentionNonAudite != null)
                    {
                        mentionNonAudite.Checked = model.MentionNonAudite;
                    }

                    if (imprimerChiffreAffaireDansAnnexeChiffreAffaireCtrl != null)
                    {
                        imprimerChiffreAffaireDansAnnexeChiffreAffaireCtrl.Checked = model.ImprimerChiffreAffaireDansAnnexeChiffreAffaire;
                    }

                    if (bilanOuvertureCtrl != null)
                    {
                        bilanOuvertureCtrl.Checked = model.BilanOuverture;
                    }

                    if (ceduleFiscaleProvEqualsFedCtrl != null)
                    {
                        ceduleFiscaleProvEqualsFedCtrl.Checked = model.CeduleFiscaleProvEqualsFed;
                    }

                    if (mentionDalteRioCtrl != null)
                    {
                        mentionDalteRioCtrl.Checked = model.MentionPagesDalteRio;
                    }

                    if (mentionPageTitreCtrl != null)
                    {
                        mentionPageTitreCtrl.Checked = model.MentionPageTitre;
                    }

                    if (mentionTextCtrl != null)
                    {
                        mentionTextCtrl.Text = model.MentionText;
                    }
                }
            }

            // Restored after the block, so control edits reach the model again once the refresh is
            // done.
            AllowChangesFromUi = true;

            // Listeners are notified only after the controls show the new model's values.
            ModelChanged.Raise(this);
        }

        #region Events

        /// <summary>
        /// Raised at the end of each model assignment, including assignments of null.
        /// </summary>
        public event EventHandler ModelChanged;

        #endregion

        #region SetControl


        /// <summary>
        /// Detaches the handler from the previous control before replacing it, so that control no
        /// longer writes into the model. A null argument only detaches. Assigning the same control
        /// again removes and re-adds the handler, leaving a single subscription.
        /// </summary>
        void SetImprimerBilanCtrl(ICheckBoxControl _Control)
        {
            if (imprimerBilanCtrl != null)
            {
                imprimerBilanCtrl.CheckedChanged -= ImprimerBilanCtrlCheckedChanged;
            }

            imprimerBilanCtrl = _Control;

            if (imprimerBilanCtrl == null)
            {
                return;
            }

            imprimerBilanCtrl.CheckedChanged += ImprimerBilanCtrlCheckedChanged;
        }

        /// <summary>
        /// Same detach-then-attach sequence as SetImprimerBilanCtrl, for the flux checkbox.
        /// </summary>
        void SetImprimerFluxCtrl(ICheckBoxControl _Control)
        {
            if (imprimerFluxCtrl != null)
            {
                imprimerFluxCtrl.CheckedChanged -= ImprimerFluxCtrlCheckedChanged;
            }

            imprimerFluxCtrl = _Control;

            if (imprimerFluxCtrl == null)
            {
                return;
            }

            imprimerFluxCtrl.CheckedChanged += ImprimerFluxCtrlCheckedChanged;
        }

        /// <summary>
        /// Same detach-then-attach sequence, for the non-audited mention checkbox.
        /// </summary>
        void SetMentionNonAudite(ICheckBoxControl _Control)
        {
            if (mentionNonAudite != null)
            {
                mentionNonAudite.CheckedChanged -= MentionNonAuditeCheckedChanged;
            }

            mentionNonAudite = _Control;

            if (mentionNonAudite == null)
            {
                return;
            }

            mentionNonAudite.CheckedChanged += MentionNonAuditeCheckedChanged;
        }

        /// <summary>
        /// Same detach-then-attach sequence, for the RD checkbox.
        /// </summary>
        void SetImprimerRDCtrl(ICheckBoxControl _Control)
        {
            if (imprimerRDCtrl != null)
            {
                imprimerRDCtrl.CheckedChanged -= ImprimerRDCtrlCheckedChanged;
            }

            imprimerRDCtrl = _Control;

            if (imprimerRDCtrl == null)
            {
                return;
            }

            imprimerRDCtrl.CheckedChanged += ImprimerRDCtrlCheckedChanged;
        }

        /// <summary>
        /// Same detach-then-attach sequence, for the Agri checkbox.
        /// </summary>
        void SetImprimerAgriCtrl(ICheckBoxControl _Control)
        {
            if (imprimerAgriCtrl != null)
            {
                imprimerAgriCtrl.CheckedChanged -= ImprimerAgriCtrlCheckedChanged;
            }

            imprimerAgriCtrl = _Control;

            if (imprimerAgriCtrl == null)
            {
                return;
            }

            imprimerAgriCtrl.CheckedChanged += ImprimerAgriCtrlCheckedChanged;
        }


        /// <summary>
        /// Same detach-then-attach sequence, for the annex revenue checkbox.
        /// </summary>
        void SetImprimerChiffreAffaireDansAnnexeChiffreAffaireCtrl(ICheckBoxControl _Control)
        {
            if (imprimerChiffreAffaireDansAnnexeChiffreAffaireCtrl != null)
            {
                imprimerChiffreAffaireDansAnnexeChiffreAffaireCtrl.CheckedChanged -= ImprimerChiffreAffaireDansAnnexeChiffreAffaireCtrlCheckedChanged;
            }

            imprimerChiffreAffaireDansAnnexeChiffreAffaireCtrl = _Control;

            if (imprimerChiffreAffaireDansAnnexeChiffreAffaireCtrl == null)
            {
                return;
            }

            imprimerChiffreAffaireDansAnnexeChiffreAffaireCtrl.CheckedChanged += ImprimerChiffreAffaireDansAnnexeChiffreAffaireCtrlCheckedChanged;
        }

        /// <summary>
        /// Same detach-then-attach sequence, for the opening balance checkbox.
        /// </summary>
        void SetBilanOuvertureCtrl(ICheckBoxControl _Control)
        {
            if (bilanOuvertureCtrl != null)
            {
                bilanOuvertureCtrl.CheckedChanged -= BilanOuvertureCtrlCheckedChanged;
            }

            bilanOuvertureCtrl = _Control;

            if (bilanOuvertureCtrl == null)
            {
                return;
            }

            bilanOuvertureCtrl.CheckedChanged += BilanOuvertureCtrlCheckedChanged;
        }

        /// <summary>
        /// Same detach-then-attach sequence, for the CeduleFiscaleProvEqualsFed checkbox.
        /// </summary>
        void SetCeduleFiscaleProvEqualsFedCtrl(ICheckBoxControl _Control)
        {
            if (ceduleFiscaleProvEqualsFedCtrl != null)
            {
                ceduleFiscaleProvEqualsFedCtrl.CheckedChanged -= CeduleFiscaleProvEqualsFedCtrlCheckedChanged;
            }

            ceduleFiscaleProvEqualsFedCtrl = _Control;

            if (ceduleFiscaleProvEqualsFedCtrl == null)
            {
                return;
            }

            ceduleFiscaleProvEqualsFedCtrl.CheckedChanged += CeduleFiscaleProvEqualsFedCtrlCheckedChanged;
        }

        /// <summary>
        /// Same detach-then-attach sequence, for the MentionDalteRio checkbox; its handler writes
        /// MentionPagesDalteRio.
        /// </summary>
        void SetMentionDalteRioCtrl(ICheckBoxControl _Control)
        {
            if (mentionDalteRioCtrl != null)
            {
                mentionDalteRioCtrl.CheckedChanged -= MentionDalteRioCtrlCheckedChanged;
            }

            mentionDalteRioCtrl = _Control;

            if (mentionDalteRioCtrl == null)
            {
                return;
            }

            mentionDalteRioCtrl.CheckedChanged += MentionDalteRioCtrlCheckedChanged;
        }

        /// <summary>
        /// Same detach-then-attach sequence, for the title page mention checkbox.
        /// </summary>
        void SetMentionPageTitreCtrl(ICheckBoxControl _Control)
        {
            if (mentionPageTitreCtrl != null)
            {
                mentionPageTitreCtrl.CheckedChanged -= MentionPageTitreCtrlCheckedChanged;
            }

            mentionPageTitreCtrl = _Control;

            if (mentionPageTitreCtrl == null)
            {
                return;
            }

            mentionPageTitreCtrl.CheckedChanged += MentionPageTitreCtrlCheckedChanged;
        }

        /// <summary>
        /// Same sequence, but on the text control's TextAccepted event.
        /// </summary>
        void SetMentionTextCtrl(ITextControl _Control)
        {
            if (mentionTextCtrl != null)
            {
                mentionTextCtrl.TextAccepted -= _MentionTextCtrl_TextAccepted;
            }

            mentionTextCtrl = _Control;

            if (mentionTextCtrl == null)
            {
                return;
            }

            mentionTextCtrl.TextAccepted += _MentionTextCtrl_TextAccepted;
        }
        #endregion
    
        #region Event Wireup

        /// <summary>
        /// Maps each model *Changed event to the handler that copies that one value into its
        /// control. It is called only by SetModel, after an UnregisterModelEvents call on the
        /// previous model, because calling it twice on the same model would attach every handler
        /// twice.
        /// </summary>
        protected virtual void RegisterModelEvents()
        {
            if (model != null)
            {
                model.ImprimerBilanChanged += ModelImprimerBilanChanged;
                model.ImprimerFluxChanged += ModelImprimerFluxChanged;
                model.ImprimerRDChanged += ModelImprimerRDChanged;
                model.ImprimerAgriChanged += ModelImprimerAgriChanged;
                model.ImprimerChiffreAffaireDansAnnexeChiffreAffaireChanged += ModelImprimerChiffreAffaireDansAnnexeChiffreAffaireChanged;
                model.BilanOuvertureChanged += ModelBilanOuvertureChanged;
                model.CeduleFiscaleProvEqualsFedChanged += ModelCeduleFiscaleProvEqualsFedChanged;
                model.MentionPagesDalteRioChanged += ModelMentionPagesDalteRioChanged;
                model.MentionPageTitreChanged += ModelMentionPageTitreChanged;
                model.MentionTextChanged += _Model_MentionTextChanged;
            }
        }

        /// <summary>
        /// Exact counterpart of RegisterModelEvents; it must remove the same handlers, or the
        /// controller keeps receiving events from models it no longer shows.
        /// </summary>
        protected virtual void UnregisterModelEvents()
        {
            if (model != null)
            {
                model.ImprimerBilanChanged -= ModelImprimerBilanChanged;
                model.ImprimerFluxChanged -= ModelImprimerFluxChanged;
                model.ImprimerRDChanged -= ModelImprimerRDChanged;
                model.ImprimerAgriChanged -= ModelImprimerAgriChanged;
                model.ImprimerChiffreAffaireDansAnnexeChiffreAffaireChanged -= ModelImprimerChiffreAffaireDansAnnexeChiffreAffaireChanged;
                model.BilanOuvertureChanged -= ModelBilanOuvertureChanged;
                model.CeduleFiscaleProvEqualsFedChanged -= ModelCeduleFiscaleProvEqualsFedChanged;
                model.MentionPagesDalteRioChanged -= ModelMentionPagesDalteRioChanged;
                model.MentionPageTitreChanged -= ModelMentionPageTitreChanged;
                model.MentionTextChanged -= _Model_MentionTextChanged;
            }
        }

        /// <summary>
        /// Removes this controller's handlers from the attached controls but leaves the fields set,
        /// so the controls stay reachable through the properties after disposal.
        /// </summary>
        protected virtual void UnregisterControlEvents()
        {
            if (imprimerBilanCtrl != null)
            {
                imprimerBilanCtrl.CheckedChanged -= ImprimerBilanCtrlCheckedChanged;
            }
            if (imprimerFluxCtrl != null)
            {
                imprimerFluxCtrl.CheckedChanged -= ImprimerFluxCtrlCheckedChanged;
            }
            if (imprimerRDCtrl != null)
            {
                imprimerRDCtrl.CheckedChanged -= ImprimerRDCtrlCheckedChanged;
            }
            if (imprimerAgriCtrl != null)
            {
                imprimerAgriCtrl.CheckedChanged -= ImprimerAgriCtrlCheckedChanged;
            }
            if (imprimerChiffreAffaireDansAnnexeChiffreAffaireCtrl != null)
            {
                imprimerChiffreAffaireDansAnnexeChiffreAffaireCtrl.CheckedChanged -= ImprimerChiffreAffaireDansAnnexeChiffreAffaireCtrlCheckedChanged;
            }
            if (bilanOuvertureCtrl != null)
            {
                bilanOuvertureCtrl.CheckedChanged -= BilanOuvertureCtrlCheckedChanged;
            }
            if (ceduleFiscaleProvEqualsFedCtrl != null)
            {
                ceduleFiscaleProvEqualsFedCtrl.CheckedChanged -= CeduleFiscaleProvEqualsFedCtrlCheckedChanged;
            }
            if (mentionDalteRioCtrl != null)
            {
                mentionDalteRioCtrl.CheckedChanged -= MentionDalteRioCtrlCheckedChanged;
            }
            if (mentionPageTitreCtrl != null)
            {
                mentionPageTitreCtrl.CheckedChanged -= MentionPageTitreCtrlCheckedChanged;
            }
            if (mentionTextCtrl != null) 
            {
                mentionTextCtrl.TextAccepted -= _MentionTextCtrl_TextAccepted;
            }
        }


        #endregion

        #region Dispose

        /// <summary>
        /// Detaches from the model first and then from the controls; neither the model nor the
        /// controls are disposed, since this controller only subscribes to them.
        /// </summary>
        public virtual void Dispose()
        {
            UnregisterModelEvents();

            UnregisterControlEvents();
        }

        #endregion

        #region Ctrl Events

        #region ImprimerBilan
        /// <summary>
        /// Control-to-model path: reads Checked from the field rather than from sender. It is
        /// skipped while a model-to-control write holds AllowChangesFromUi false, and when no model
        /// is bound.
        /// </summary>
        void ImprimerBilanCtrlCheckedChanged(object sender, EventArgs e)
        {
            if (AllowChangesFromUi && Model != null)
            {
                model.ImprimerBilan = imprimerBilanCtrl.Checked;
            }
        }
        /// <summary>
        /// Model-to-control path. With no control attached the change is dropped. Off the control's
        /// thread it re-enters itself through Invoke and returns. Example: the user ticks the box,
        /// the handler above sets model.ImprimerBilan to true, and if the model then raises
        /// ImprimerBilanChanged this sets Checked to true with the flag off, so any resulting
        /// CheckedChanged is ignored.
        /// </summary>
        void ModelImprimerBilanChanged(object sender, EventArgs e)
        {
            if (imprimerBilanCtrl == null)
            {
                return;
            }

            if (imprimerBilanCtrl.InvokeRequired)
            {
                imprimerBilanCtrl.Invoke(new Action(() => ModelImprimerBilanChanged(sender, e)));
                return;
            }

            lock (ControllerLock)
            {
                // Flag off, write, flag on, all under the lock, so this write cannot be read back
                // as a user edit.
                AllowChangesFromUi = false;
                imprimerBilanCtrl.Checked = model.ImprimerBilan;
                AllowChangesFromUi = true;
            }
        }
        #endregion
        #region ImprimerFlux
        /// <summary>
        /// Same gated control-to-model copy as ImprimerBilanCtrlCheckedChanged, for ImprimerFlux.
        /// </summary>
        void ImprimerFluxCtrlCheckedChanged(object sender, EventArgs e)
        {
            if (AllowChangesFromUi && Model != null)
            {
                model.ImprimerFlux = imprimerFluxCtrl.Checked;
            }
        }
        /// <summary>
        /// Same marshal-then-locked write as ModelImprimerBilanChanged, for the flux checkbox.
        /// </summary>
        void ModelImprimerFluxChanged(object sender, EventArgs e)
        {
            if (imprimerFluxCtrl == null)
            {
                return;
            }

            if (imprimerFluxCtrl.InvokeRequired)
            {
                imprimerFluxCtrl.Invoke(new Action(() => ModelImprimerFluxChanged(sender, e)));
                return;
            }

            lock (ControllerLock)
            {
                AllowChangesFromUi = false;
                imprimerFluxCtrl.Checked = model.ImprimerFlux;
                AllowChangesFromUi = true;
            }
        }
        #endregion
        #region ImprimerRD
        /// <summary>
        /// Gated control-to-model copy for ImprimerRD.
        /// </summary>
        void ImprimerRDCtrlCheckedChanged(object sender, EventArgs e)
        {
            if (AllowChangesFromUi && Model != null)
            {
                model.ImprimerRD = imprimerRDCtrl.Checked;
            }
        }
        /// <summary>
        /// Marshal-then-locked write for the RD checkbox.
        /// </summary>
        void ModelImprimerRDChanged(object sender, EventArgs e)
        {
            if (imprimerRDCtrl == null)
            {
                return;
            }

            if (imprimerRDCtrl.InvokeRequired)
            {
                imprimerRDCtrl.Invoke(new Action(() => ModelImprimerRDChanged(sender, e)));
                return;
            }

            lock (ControllerLock)
            {
                AllowChangesFromUi = false;
                imprimerRDCtrl.Checked = model.ImprimerRD;
                AllowChangesFromUi = true;
            }
        }
        #endregion
        #region ImprimerAgri
        /// <summary>
        /// Gated control-to-model copy for ImprimerAgri.
        /// </summary>
        void ImprimerAgriCtrlCheckedChanged(object sender, EventArgs e)
        {
            if (AllowChangesFromUi && Model != null)
            {
                model.ImprimerAgri = imprimerAgriCtrl.Checked;
            }
        }

        /// <summary>
        /// Control-to-model copy only. The model's MentionNonAudite value reaches this checkbox
        /// only through OnModelChanged, because RegisterModelEvents attaches no handler for it.
        /// </summary>
        void MentionNonAuditeCheckedChanged(object sender, EventArgs e)
        {
            if (AllowChangesFromUi && Model != null)
            {
                model.MentionNonAudite = mentionNonAudite.Checked;
            }
        }


        /// <summary>
        /// Marshal-then-locked write for the Agri checkbox.
        /// </summary>
        void ModelImprimerAgriChanged(object sender, EventArgs e)
        {
            if (imprimerAgriCtrl == null)
            {
                return;
            }

            if (imprimerAgriCtrl.InvokeRequired)
            {
                imprimerAgriCtrl.Invoke(new Action(() => ModelImprimerAgriChanged(sender, e)));
                return;
            }

            lock (ControllerLock)
            {
                AllowChangesFromUi = false;
                imprimerAgriCtrl.Checked = model.ImprimerAgri;
                AllowChangesFromUi = true;
            }
        }
        #endregion


        #region ImprimerChiffreAffaireDansAnnexeChiffreAffaire
        /// <summary>
        /// Reads the control through its public property, which returns the same field the other
        /// handlers use.
        /// </summary>
        void ImprimerChiffreAffaireDansAnnexeChiffreAffaireCtrlCheckedChanged(object sender, EventArgs e)
        {
            if (AllowChangesFromUi && Model != null)
            {
                model.ImprimerChiffreAffaireDansAnnexeChiffreAffaire = ImprimerChiffreAffaireDansAnnexeChiffreAffaireCtrl.Checked;
            }
        }
        /// <summary>
        /// Marshal-then-locked write for the annex revenue checkbox.
        /// </summary>
        void ModelImprimerChiffreAffaireDansAnnexeChiffreAffaireChanged(object sender, EventArgs e)
        {
            if (imprimerChiffreAffaireDansAnnexeChiffreAffaireCtrl == null)
            {
                return;
            }

            if (imprimerChiffreAffaireDansAnnexeChiffreAffaireCtrl.InvokeRequired)
            {
                imprimerChiffreAffaireDansAnnexeChiffreAffaireCtrl.Invoke(new Action(() => ModelImprimerChiffreAffaireDansAnnexeChiffreAffaireChanged(sender, e)));
                return;
            }

            lock (ControllerLock)
            {
                AllowChangesFromUi = false;
                ImprimerChiffreAffaireDansAnnexeChiffreAffaireCtrl.Checked = model.ImprimerChiffreAffaireDansAnnexeChiffreAffaire;
                AllowChangesFromUi = true;
            }
        }
        #endregion

        #region BilanOuverture

        /// <summary>
        /// Gated control-to-model copy for BilanOuverture.
        /// </summary>
        void BilanOuvertureCtrlCheckedChanged(object sender, EventArgs e)
        {
            if (AllowChangesFromUi && Model != null)
            {
                model.BilanOuverture = bilanOuvertureCtrl.Checked;
            }
        }

        /// <summary>
        /// Marshal-then-locked write for the opening balance checkbox.
        /// </summary>
        void ModelBilanOuvertureChanged(object sender, EventArgs e)
        {
            if (bilanOuvertureCtrl == null)
            {
                return;
            }

            if (bilanOuvertureCtrl.InvokeRequired)
            {
                bilanOuvertureCtrl.Invoke(new Action(() => ModelBilanOuvertureChanged(sender, e)));
                return;
            }

            lock (ControllerLock)
            {
                AllowChangesFromUi = false;
                bilanOuvertureCtrl.Checked = model.BilanOuverture;
                AllowChangesFromUi = true;
            }
        }
        #endregion


        #region CeduleFiscaleProvEqualsFed

        /// <summary>
        /// Gated control-to-model copy for CeduleFiscaleProvEqualsFed.
        /// </summary>
        void CeduleFiscaleProvEqualsFedCtrlCheckedChanged(object sender, EventArgs e)
        {
            if (AllowChangesFromUi && Model != null)
            {
                model.CeduleFiscaleProvEqualsFed = ceduleFiscaleProvEqualsFedCtrl.Checked;
            }
        }

        /// <summary>
        /// Marshal-then-locked write for the CeduleFiscaleProvEqualsFed checkbox.
        /// </summary>
        void ModelCeduleFiscaleProvEqualsFedChanged(object sender, EventArgs e)
        {
            if (ceduleFiscaleProvEqualsFedCtrl == null)
            {
                return;
            }

            if (ceduleFiscaleProvEqualsFedCtrl.InvokeRequired)
            {
                ceduleFiscaleProvEqualsFedCtrl.Invoke(new Action(() => ModelCeduleFiscaleProvEqualsFedChanged(sender, e)));
                return;
            }

            lock (ControllerLock)
            {
                AllowChangesFromUi = false;
                ceduleFiscaleProvEqualsFedCtrl.Checked = model.CeduleFiscaleProvEqualsFed;
                AllowChangesFromUi = true;
            }
        }
        #endregion

        #region MentionPagesDalteRio
        /// <summary>
        /// Writes the checkbox state into the model's MentionPagesDalteRio field.
        /// </summary>
        void MentionDalteRioCtrlCheckedChanged(object sender, EventArgs e)
        {
            if (AllowChangesFromUi && Model != null)
            {
                model.MentionPagesDalteRio = mentionDalteRioCtrl.Checked;
            }
        }
        /// <summary>
        /// Marshal-then-locked write of MentionPagesDalteRio into mentionDalteRioCtrl.
        /// </summary>
        void ModelMentionPagesDalteRioChanged(object sender, EventArgs e)
        {
            if (mentionDalteRioCtrl == null)
            {
                return;
            }

            if (mentionDalteRioCtrl.InvokeRequired)
            {
                mentionDalteRioCtrl.Invoke(new Action(() => ModelMentionPagesDalteRioChanged(sender, e)));
                return;
            }

            lock (ControllerLock)
            {
                AllowChangesFromUi = false;
                mentionDalteRioCtrl.Checked = model.MentionPagesDalteRio;
                AllowChangesFromUi = true;
            }
        }
        #endregion
        #region MentionPageTitre
        /// <summary>
        /// Gated control-to-model copy for MentionPageTitre.
        /// </summary>
        void MentionPageTitreCtrlCheckedChanged(object sender, EventArgs e)
        {
            if (AllowChangesFromUi && Model != null)
            {
                model.MentionPageTitre = mentionPageTitreCtrl.Checked;
            }
        }
        /// <summary>
        /// Marshal-then-locked write for the title page mention checkbox.
        /// </summary>
        void ModelMentionPageTitreChanged(object sender, EventArgs e)
        {
            if (mentionPageTitreCtrl == null)
            {
                return;
            }

            if (mentionPageTitreCtrl.InvokeRequired)
            {
                mentionPageTitreCtrl.Invoke(new Action(() => ModelMentionPageTitreChanged(sender, e)));
                return;
            }

            lock (ControllerLock)
            {
                AllowChangesFromUi = false;
                mentionPageTitreCtrl.Checked = model.MentionPageTitre;
                AllowChangesFromUi = true;
            }
        }
        #endregion
        #region Mention Text
        /// <summary>
        /// Copies the control's text into the model when the control raises TextAccepted, under the
        /// same flag and model checks as the checkbox handlers.
        /// </summary>
        void _MentionTextCtrl_TextAccepted(object sender, EventArgs e)
        {
            if (AllowChangesFromUi && Model != null) 
            {
                model.MentionText = mentionTextCtrl.Text;
            }
        }

        /// <summary>
        /// Model-to-control path for the mention text, with the same thread hop and lock as the
        /// checkbox handlers.
        /// </summary>
        void _Model_MentionTextChanged(object sender, EventArgs e)
        {
            if (mentionTextCtrl == null)
            {
                return;
            }

            if (mentionTextCtrl.InvokeRequired)
            {
                mentionTextCtrl.Invoke(new Action(() => _Model_MentionTextChanged(sender, e)));
                return;
            }

            lock (ControllerLock)
            {
                AllowChangesFromUi = false;
                // Setting Text here is done with the flag off, so a TextAccepted raised by this
                // assignment does not write the same text back into the model.
                mentionTextCtrl.Text = model.MentionText;
                AllowChangesFromUi = true;
            }
        }
        #endregion
        #endregion

    }
}
