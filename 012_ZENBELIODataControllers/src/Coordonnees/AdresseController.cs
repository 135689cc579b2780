/*
 * Keeps an Adresse model and up to six input controls in step in both directions. Control events
 * copy accepted values into the model, and model change events copy values back into the controls.
 * SetModel swaps the model by moving the model subscriptions from the old object to the new one,
 * then fills every attached control through OnModelChanged. The shared allowChangesFromUi flag is
 * cleared around each control write, so a control event raised by that write is not copied back
 * into the model. Two static region providers are set once for all instances and handed to any
 * region control attached after they are set.
 */
using System;
using Commons;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Controllers.Common;
using ZENBELIO.Data.Coordonnees.Adresses;

namespace ZENBELIO.Data.Controllers.Coordonnees
{
    /// <summary>
    /// One instance serves one set of controls and one model at a time. Controls and model can be
    /// attached in any order, but a control attached after the model only shows model values after
    /// the next SetModel or model change event.
    /// </summary>
    public class AdresseController : IController<Adresse>, IDisposable
    {
        #region Champs statiques

        /// <summary>
        /// These backing fields are read directly in SetRegionCtrl so that an unset provider is
        /// skipped rather than reaching the throwing getter.
        /// </summary>
        private static ProvincesCanadienneProvider provincesCanadienneProvider;
        private static EtatsEtatsUnisProvider etatsEtatsUnisProvider;

        /// <summary>
        /// The getter throws until a value is stored. The setter throws once a non-null value is
        /// stored, even when the same instance is assigned again. Assigning null while the field is
        /// still unset leaves it unset, and a later assignment is still accepted.
        /// </summary>
        public static ProvincesCanadienneProvider ProvincesCanadienneProvider
        {
            get
            {
                if (provincesCanadienneProvider == null)
                {
                    throw new InvalidOperationException(
                        "ProvincesCanadienneProvider doit être définit avant sa première utilisation.");
                }

                return provincesCanadienneProvider;
            }
            set
            {
                if (provincesCanadienneProvider != null)
                {
                    throw new InvalidOperationException("ProvincesCanadienneProvider ne peut être définit deux fois.");
                }
                provincesCanadienneProvider = value;
            }
        }

        /// <summary>
        /// Follows the same set-once and throw-until-set rules as ProvincesCanadienneProvider, for
        /// the United States provider.
        /// </summary>
        public static EtatsEtatsUnisProvider EtatsEtatsUnisProvider
        {
            get
            {
                if (etatsEtatsUnisProvider == null)
                {
                    throw new InvalidOperationException(
                        "EtatsEtatsUnisProvider doit être définit avant sa première utilisation.");
                }

                return etatsEtatsUnisProvider;
            }
            set
            {
                if (etatsEtatsUnisProvider != null)
                {
                    throw new InvalidOperationException("EtatsEtatsUnisProvider ne peut être définit deux fois.");
                }
                etatsEtatsUnisProvider = value;
            }
        }

        #endregion

        #region Champs d'instance

        /// <summary>
        /// Serializes the control writes done by OnModelChanged and by the model handlers. The
        /// control-to-model handlers do not take it.
        /// </summary>
        private readonly object controllerLock = new object();

        ITextControl adresseLigne1Ctrl;
        ITextControl adresseLigne2Ctrl;
        ITextControl villeCtrl;
        ITextControl paysCtrl;
        ICodePostalControl codePostalCtrl;
        IRegionControl regionCtrl;

        /// <summary>
        /// When false, every control-to-model handler returns at once. The code clears it only for
        /// the duration of its own control writes.
        /// </summary>
        bool allowChangesFromUi = true;

        #endregion

        #region Propriétés d'instance

        /// <summary>
        /// The setter detaches the handler from the previous control before attaching it to the new
        /// one, so a replaced control no longer writes into the model.
        /// </summary>
        public ITextControl AdresseLigne1Ctrl
        {
            get { return adresseLigne1Ctrl; }
            set { SetAdresseLigne1Ctrl(value); }
        }

        public ITextControl AdresseLigne2Ctrl
        {
            get { return adresseLigne2Ctrl; }
            set { SetAdresseLigne2Ctrl(value); }
        }

        public ITextControl VilleCtrl
        {
            get { return villeCtrl; }
            set { SetVilleCtrl(value); }
        }

        /// <summary>
        /// Assigning a region control also hands it the static providers, but only those already
        /// set at that moment.
        /// </summary>
        public IRegionControl RegionCtrl
        {
            get { return regionCtrl; }
            set { SetRegionCtrl(value); }
        }

        public ITextControl PaysCtrl
        {
            get { return paysCtrl; }
            set { SetPaysCtrl(value); }
        }

        /// <summary>
        /// The postal code control works with the CodePostalCanadien type, while the model stores a
        /// string. The two are converted by casts in each direction.
        /// </summary>
        public ICodePostalControl CodePostalCtrl
        {
            get { return codePostalCtrl; }
            set { SetCodePostalCtrl(value); }
        }

        /// <summary>
        /// The model is only changed through SetModel, so its event subscriptions always belong to
        /// the object currently held here.
        /// </summary>
        Adresse model;

        public Adresse Model
        {
            get { return model; }
            set { SetModel(value); }
        }

        public bool HasModel
        {
            get { return model != null; }
        }

        /// <summary>
        /// OnModelChanged and every model handler end by setting the flag to true. A false value
        /// set here therefore lasts only until the next model refresh or model change event.
        /// </summary>
        public bool AllowChangesFromUI
        {
            get { return allowChangesFromUi; }
            set { allowChangesFromUi = value; }
        }

        #endregion

        #region Événements

        /// <summary>
        /// Raised when the Model property is changed.
        /// </summary>
        public event EventHandler ModelChanged;

        #endregion

        #region Méthodes d'instance

        #region Méthodes de liaison aux champs

        /// <summary>
        /// Runs the swap on the thread that owns the controls. The first attached control reporting
        /// InvokeRequired gets the whole call re-posted through it, and the current call returns
        /// without touching the model.
        /// </summary>
        protected void SetModel(Adresse adresse)
        {
            // The six checks run in a fixed order. For example, if only villeCtrl needs an invoke,
            // the first two checks pass and the third re-posts the call.
            if (adresseLigne1Ctrl != null && adresseLigne1Ctrl.InvokeRequired)
            {
                adresseLigne1Ctrl.Invoke((Action) (() => SetModel(adresse)));
                return;
            }

            if (adresseLigne2Ctrl != null && adresseLigne2Ctrl.InvokeRequired)
            {
                adresseLigne2Ctrl.Invoke((Action) (() => SetModel(adresse)));
                return;
            }

            if (villeCtrl != null && villeCtrl.InvokeRequired)
            {
                villeCtrl.Invoke((Action) (() => SetModel(adresse)));
                return;
            }

            if (regionCtrl != null && regionCtrl.InvokeRequired)
            {
                regionCtrl.Invoke((Action) (() => SetModel(adresse)));
                return;
            }

            if (paysCtrl != null && paysCtrl.InvokeRequired)
            {
                paysCtrl.Invoke((Action) (() => SetModel(adresse)));
                return;
            }

            if (codePostalCtrl != null && codePostalCtrl.InvokeRequired)
            {
                codePostalCtrl.Invoke((Action) (() => SetModel(adresse)));
                return;
            }

            // Unsubscribing before replacing the field is what detaches the handlers from the old
            // model. Doing it after the assignment would leave the old model still driving the
            // controls.
            UnregisterModelEvents();
            model = adresse;
            RegisterModelEvents();
            OnModelChanged();
        }

        /// <summary>
        /// Each control setter follows this pattern: unsubscribe from the old control, store the
        /// new one, then subscribe only if it is not null.
        /// </summary>
        private void SetAdresseLigne1Ctrl(ITextControl _Control)
        {
            if (adresseLigne1Ctrl != null)
            {
                adresseLigne1Ctrl.TextAccepted -= _AdresseLigne1Ctrl_TextAccepted;
            }

            adresseLigne1Ctrl = _Control;

            // Passing null detaches the current control and leaves no control for this field.
            if (adresseLigne1Ctrl == null)
            {
                return;
            }

            adresseLigne1Ctrl.TextAccepted += _AdresseLigne1Ctrl_TextAccepted;
        }

        private void SetAdresseLigne2Ctrl(ITextControl _Control)
        {
            if (adresseLigne2Ctrl != null)
            {
                adresseLigne2Ctrl.TextAccepted -= _AdresseLigne2Ctrl_TextAccepted;
            }

            adresseLigne2Ctrl = _Control;

            if (adresseLigne2Ctrl == null)
            {
                return;
            }

            adresseLigne2Ctrl.TextAccepted += _AdresseLigne2Ctrl_TextAccepted;
        }

        private void SetVilleCtrl(ITextControl _Control)
        {
            if (villeCtrl != null)
            {
                villeCtrl.TextAccepted -= _VilleCtrl_TextAccepted;
            }

            villeCtrl = _Control;

            if (villeCtrl == null)
            {
                return;
            }

            villeCtrl.TextAccepted += _VilleCtrl_TextAccepted;
        }

        private void SetRegionCtrl(IRegionControl _Control)
        {
            if (regionCtrl != null)
            {
                regionCtrl.RegionChanged -= _RegionCtrl_RegionChanged;
            }

            regionCtrl = _Control;

            if (regionCtrl == null)
            {
                return;
            }

            // A provider set after this control is attached is not pushed to it by this class, so
            // the providers should be set before the region control is assigned.
            if (provincesCanadienneProvider != null)
            {
                regionCtrl.ProvincesCanadienneProvider = ProvincesCanadienneProvider;
            }

            if (etatsEtatsUnisProvider != null)
            {
                regionCtrl.EtatsEtatsUnisProvider = EtatsEtatsUnisProvider;
            }

            regionCtrl.RegionChanged += _RegionCtrl_RegionChanged;
        }

        private void SetPaysCtrl(ITextControl _Control)
        {
            if (paysCtrl != null)
            {
                paysCtrl.TextAccepted -= _PaysCtrl_TextAccepted;
            }

            paysCtrl = _Control;

            if (paysCtrl == null)
            {
                return;
            }

            paysCtrl.TextAccepted += _PaysCtrl_TextAccepted;
        }

        private void SetCodePostalCtrl(ICodePostalControl _Control)
        {
            if (codePostalCtrl != null)
            {
                codePostalCtrl.CodePostalChanged -= _CodePostalCtrl_CodePostalChanged;
            }

            codePostalCtrl = _Control;

            if (codePostalCtrl == null)
            {
                return;
            }

            codePostalCtrl.CodePostalChanged += _CodePostalCtrl_CodePostalChanged;
        }

        /// <summary>
        /// Enregistre les évènements de l'objet Model.
        /// </summary>
        protected virtual void RegisterModelEvents()
        {
            // A null model subscribes to nothing, so SetModel(null) just detaches the old model
            // and leaves the controls as they were.
            if (model != null)
            {
                model.AdresseLigne1Changed += Model_AdresseLigne1Changed;
                model.AdresseLigne2Changed += Model_AdresseLigne2Changed;
                model.VilleChanged += Model_VilleChanged;
                model.RegionChanged += Model_RegionChanged;
                model.PaysChanged += Model_PaysChanged;
                model.CodePostalChanged += Model_CodePostalChanged;
                // InternalTypeChanged is the only model event that does not write to a control. It
                // is relayed as AdresseTypeChanged instead.
                model.InternalTypeChanged += Model_InternalTypeChanged;
            }
        }

        /// <summary>
        /// Désenregistre les évènements de l'objet Model.
        /// </summary>
        protected virtual void UnregisterModelEvents()
        {
            if (model != null)
            {
                model.AdresseLigne1Changed -= Model_AdresseLigne1Changed;
                model.AdresseLigne2Changed -= Model_AdresseLigne2Changed;
                model.VilleChanged -= Model_VilleChanged;
                model.RegionChanged -= Model_RegionChanged;
                model.PaysChanged -= Model_PaysChanged;
                model.CodePostalChanged -= Model_CodePostalChanged;
                model.InternalTypeChanged -= Model_InternalTypeChanged;
            }
        }

        /// <summary>
        /// Désenregistre les évènements des contrôles.
        /// </summary>
        protected virtual void UnregisterControlEvents()
        {
            // Runs only from Dispose. The control fields stay set, so the properties still return
            // the detached controls afterwards.
            if (adresseLigne1Ctrl != null)
            {
                adresseLigne1Ctrl.TextAccepted -= _AdresseLigne1Ctrl_TextAccepted;
            }

            if (adresseLigne2Ctrl != null)
            {
                adresseLigne2Ctrl.TextAccepted -= _AdresseLigne2Ctrl_TextAccepted;
            }

            if (villeCtrl != null)
            {
                villeCtrl.TextAccepted -= _VilleCtrl_TextAccepted;
            }

            if (regionCtrl != null)
            {
                regionCtrl.RegionChanged -= _RegionCtrl_RegionChanged;
            }

            if (paysCtrl != null)
            {
                paysCtrl.TextAccepted -= _PaysCtrl_TextAccepted;
            }

            if (codePostalCtrl != null)
            {
                codePostalCtrl.CodePostalChanged -= _CodePostalCtrl_CodePostalChanged;
            }
        }

        /// <summary>
        /// Ajuste les contrôles en fonction du modèle.
        /// </summary>
        protected virtual void OnModelChanged()
        {
            // Clearing the flag first means any change event that the control writes below raise
            // is ignored by the control-to-model handlers, instead of writing the same values
            // back.
            allowChangesFromUi = false;

            // With a null model, no control is touched, but ModelChanged is still raised.
            if (model != null)
            {
                lock (controllerLock)
                {
                    if (adresseLigne1Ctrl != null)
                    {
                        adresseLigne1Ctrl.Text = model.AdresseLigne1;
                    }

                    if (adresseLigne2Ctrl != null)
                    {
                        adresseLigne2Ctrl.Text = model.AdresseLigne2;
                    }

                    if (villeCtrl != null)
                    {
                        villeCtrl.Text = model.Ville;
                    }

                    if (regionCtrl != null)
                    {
                        // AdresseType is assigned before RegionName so the control receives the
                        // address kind together with the name.
                        regionCtrl.AdresseType = model.AdresseType;

                        // The region name comes from a different member depending on the kind:
                        // Province through the CA view, Etat through the US view, and Region
                        // otherwise. Any other AdresseType value leaves RegionName as it was.
                        switch (model.AdresseType)
                        {
                            case AdresseType.CA:
                                regionCtrl.RegionName = model.GetAs<IAdresseCA>().Province;
                                break;
                            case AdresseType.US:
                                regionCtrl.RegionName = model.GetAs<IAdresseUS>().Etat;
                                break;
                            case AdresseType.Autre:
                                regionCtrl.RegionName = model.Region;
                                break;
                        }
                    }

                    if (paysCtrl != null)
                    {
                        paysCtrl.Text = model.Pays;
                    }

                    if (codePostalCtrl != null)
                    {
                        // The model's string postal code goes through the explicit conversion to
                        // CodePostalCanadien. The reverse cast to string is used when the control
                        // reports a change.
                        codePostalCtrl.CodePostal = (Types.CodePostalCanadien) model.CodePostal;
                    }
                }
            }

            // The flag is restored before ModelChanged is raised, so subscribers that edit the
            // controls are copied into the model again.
            allowChangesFromUi = true;

            ModelChanged.Raise(this);
        }

        #endregion

        #region Evènements des contrôles

        void _AdresseLigne1Ctrl_TextAccepted(object sender, EventArgs e)
        {
            if (!allowChangesFromUi)
            {
                return;
            }

            // The comparison skips the model write when the text is unchanged. It is an ordinal,
            // case-sensitive string comparison, so "rue" and "Rue" count as different and trigger
            // a write.
            if (Model != null && !Model.AdresseLigne1.Equals(adresseLigne1Ctrl.Text))
            {
                Model.AdresseLigne1 = adresseLigne1Ctrl.Text;
            }
        }

        /// <summary>
        /// Model events may arrive on any thread. Each model handler returns when its control is
        /// absent, re-posts itself to the control's thread when needed, then writes the control
        /// under the lock.
        /// </summary>
        void Model_AdresseLigne1Changed(object sender, EventArgs e)
        {
            if (adresseLigne1Ctrl == null)
            {
                return;
            }

            if (adresseLigne1Ctrl.InvokeRequired)
            {
                adresseLigne1Ctrl.Invoke((Action) (() => Model_AdresseLigne1Changed(sender, e)));
                return;
            }

            // Clearing the flag for this write keeps TextAccepted, if the write raises it, from
            // setting the same value on the model again.
            lock (controllerLock)
            {
                allowChangesFromUi = false;

                adresseLigne1Ctrl.Text = Model.AdresseLigne1;

                allowChangesFromUi = true;
            }
        }

        void _AdresseLigne2Ctrl_TextAccepted(object sender, EventArgs e)
        {
            if (!allowChangesFromUi)
            {
                return;
            }

            if (Model != null && !Model.AdresseLigne2.Equals(adresseLigne2Ctrl.Text))
            {
                Model.AdresseLigne2 = adresseLigne2Ctrl.Text;
            }
        }

        void Model_AdresseLigne2Changed(object sender, EventArgs e)
        {
            if (adresseLigne2Ctrl == null)
            {
                return;
            }

            if (adresseLigne2Ctrl.InvokeRequired)
            {
                adresseLigne2Ctrl.Invoke((Action) (() => Model_AdresseLigne2Changed(sender, e)));
                return;
            }

            lock (controllerLock)
            {
                allowChangesFromUi = false;

                adresseLigne2Ctrl.Text = Model.AdresseLigne2;

                allowChangesFromUi = true;
            }
        }

        void _VilleCtrl_TextAccepted(object sender, EventArgs e)
        {
            if (!allowChangesFromUi)
            {
                return;
            }

            if (Model != null && !Model.Ville.Equals(villeCtrl.Text))
            {
                Model.Ville = villeCtrl.Text;
            }
        }

        void Model_VilleChanged(object sender, EventArgs e)
        {
            if (villeCtrl == null)
            {
                return;
            }

            if (villeCtrl.InvokeRequired)
            {
                villeCtrl.Invoke((Action) (() => Model_VilleChanged(sender, e)));
                return;
            }

            lock (controllerLock)
            {
                allowChangesFromUi = false;

                villeCtrl.Text = Model.Ville;

                allowChangesFromUi = true;
            }
        }

        /// <summary>
        /// Unlike the text handlers, this one does not compare values first. Every accepted region
        /// change writes Region, and the flag is cleared around the write.
        /// </summary>
        void _RegionCtrl_RegionChanged(object sender, EventArgs e)
        {
            if (!allowChangesFromUi)
            {
                return;
            }

            if (Model != null)
            {
                // Clearing the flag here covers the round trip: setting Region raises
                // RegionChanged on the model, and Model_RegionChanged writes the control back
                // while this handler is suppressed.
                allowChangesFromUi = false;

                // The control's RegionName is stored through ToString, whatever the address kind.
                // The CA and US views are only read, never written, by this class.
                model.Region = regionCtrl.RegionName.ToString();

                allowChangesFromUi = true;
            }
        }

        void Model_RegionChanged(object sender, EventArgs e)
        {
            if (regionCtrl == null)
            {
                return;
            }

            if (regionCtrl.InvokeRequired)
            {
                regionCtrl.Invoke((Action) (() => Model_RegionChanged(sender, e)));
                return;
            }

            lock (controllerLock)
            {
                allowChangesFromUi = false;

                // The region is refreshed the same way as in OnModelChanged, so a change of
                // AdresseType reported through RegionChanged also updates the control's kind.
                regionCtrl.AdresseType = model.AdresseType;
                switch (model.AdresseType)
                {
                    case AdresseType.CA:
                        regionCtrl.RegionName = model.GetAs<IAdresseCA>().Province;
                        break;
                    case AdresseType.US:
                        regionCtrl.RegionName = model.GetAs<IAdresseUS>().Etat;
                        break;
                    case AdresseType.Autre:
                        regionCtrl.RegionName = model.Region;
                        break;
                }

                allowChangesFromUi = true;
            }
        }

        void _PaysCtrl_TextAccepted(object sender, EventArgs e)
        {
            if (!allowChangesFromUi)
            {
                return;
            }

            if (Model != null && !Model.Pays.Equals(paysCtrl.Text))
            {
                Model.Pays = paysCtrl.Text;
            }
        }

        void Model_PaysChanged(object sender, EventArgs e)
        {
            if (paysCtrl == null)
            {
                return;
            }

            if (paysCtrl.InvokeRequired)
            {
                paysCtrl.Invoke((Action) (() => Model_PaysChanged(sender, e)));
                return;
            }

            lock (controllerLock)
            {
                allowChangesFromUi = false;

                paysCtrl.Text = Model.Pays;

                allowChangesFromUi = true;
            }
        }

        void _CodePostalCtrl_CodePostalChanged(object sender, EventArgs e)
        {
            if (!allowChangesFromUi)
            {
                return;
            }

            // The comparison and the write both use the string form of the control's
            // CodePostalCanadien value.
            if (Model != null && !Model.CodePostal.Equals((string) codePostalCtrl.CodePostal))
            {
                Model.CodePostal = (string) codePostalCtrl.CodePostal;
            }
        }

        void Model_CodePostalChanged(object sender, EventArgs e)
        {
            if (codePostalCtrl == null)
            {
                return;
            }

            if (codePostalCtrl.InvokeRequired)
            {
                codePostalCtrl.Invoke((Action) (() => Model_CodePostalChanged(sender, e)));
                return;
            }

            lock (controllerLock)
            {
                allowChangesFromUi = false;

                codePostalCtrl.CodePostal = (Types.CodePostalCanadien) Model.CodePostal;

                allowChangesFromUi = true;
            }
        }

        /// <summary>
        /// Relays the model's type change with this controller as sender. The controls are not
        /// refreshed here; the region control is updated when the model raises RegionChanged.
        /// </summary>
        private void Model_InternalTypeChanged(object sender, InternalTypeChangedEventArgs<IAdresse> e)
        {
           AdresseTypeChanged.Raise(this);
        }
        public event EventHandler AdresseTypeChanged;
        #endregion

        #endregion

        #region Implementation de IDisposable

        /// <summary>
        /// Unsubscribes from both the model and the controls, but keeps the references. Reassigning
        /// Model or a control afterwards subscribes again.
        /// </summary>
        public virtual void Dispose()
        {
            UnregisterModelEvents();
            UnregisterControlEvents();
        }

        #endregion
    }
}
