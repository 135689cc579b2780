/*
 * Validator for an address whose concrete kind can change at run time: it edits a work copy of an
 * Adresse and hands validation to an inner validator built for the work copy's current type. The
 * constructor subscribes to the work copy's InternalTypeChanged and builds the first inner
 * validator. Each later type change rebuilds it and then re-raises the event to this validator's
 * own listeners. GetAs also rebuilds the inner validator, for the type it is asked for. Commit and
 * Rollback copy the six string fields between the model and the work copy.
 */
using System;
using Commons;
using ZENBELIO.Data.Coordonnees.Adresses;

namespace ZENBELIO.Data.Validators.Coordonnees.Adresses
{
    public class AdresseValidator : ValidatorBase<Adresse>, IAdresseTypeChanger
    {
        /// <summary>
        /// Inner validator for the work copy's current type or for the type last requested through
        /// GetAs; Validate relies on it entirely.
        /// </summary>
        private IValidator _ActualValidator;
        #region IAdresse Members

        public AdresseType AdresseType
        {
            get { return _WorkModel.AdresseType; }
        }

        public string AdresseLigne1
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public string AdresseLigne2
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public string Ville
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public string Region
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public string Pays
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public string CodePostal
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public event EventHandler AdresseLigne1Changed
        {
            add => _WorkModel.AdresseLigne1Changed += value;
            remove => _WorkModel.AdresseLigne1Changed -= value;
        }

        public event EventHandler AdresseLigne2Changed
        {
            add => _WorkModel.AdresseLigne2Changed += value;
            remove => _WorkModel.AdresseLigne2Changed -= value;
        }

        public event EventHandler VilleChanged
        {
            add => _WorkModel.VilleChanged += value;
            remove => _WorkModel.VilleChanged -= value;
        }

        public event EventHandler RegionChanged
        {
            add => _WorkModel.RegionChanged += value;
            remove => _WorkModel.RegionChanged -= value;
        }

        public event EventHandler PaysChanged
        {
            add => _WorkModel.PaysChanged += value;
            remove => _WorkModel.PaysChanged -= value;
        }

        public event EventHandler CodePostalChanged
        {
            add => _WorkModel.CodePostalChanged += value;
            remove => _WorkModel.CodePostalChanged -= value;
        }

        #endregion

        #region Intérêts de cette classe

        /// <summary>
        /// Only the work copy changes type here; the inner validator follows when the work copy
        /// raises InternalTypeChanged, which this class handles.
        /// </summary>
        public void ChangeTypeTo<U>() where U : IAdresse
        {
            _WorkModel.ChangeTypeTo<U>();
        }

        /// <summary>
        /// Replaces the inner validator with one for U before returning its work model, so after
        /// GetAs&lt;U&gt;() later Validate calls use the validator for U even if U differs from
        /// AdresseType.
        /// </summary>
        public U GetAs<U>() where U : IAdresse
        {
            SetupInternalValidator<U>();
            return _ActualValidator.GetWorkModel().Cast<U>();
        }

        public event EventHandler<InternalTypeChangedEventArgs<IAdresse>> InternalTypeChanged;
        #endregion

        public AdresseValidator(Adresse _Model) : base(_Model)
        {
            //Ajout de la validation interne de l'Adresse par type.
            _WorkModel.InternalTypeChanged += _WorkModel_InternalTypeChanged;
            // The handler is attached before this first setup, which uses the work copy's type at
            // construction; for example AdresseType.CA gives a validator built for IAdresseCA.
            SetupInternalValidator();
        }

        private void SetupInternalValidator()
        {
            // Only Autre, CA and US are handled; any other value leaves _ActualValidator as it
            // was, which during construction is still null.
            switch (_WorkModel.AdresseType)
            {
                case AdresseType.Autre:
                    SetupInternalValidator<IAdresseAutre>();
                    break;
                case AdresseType.CA:
                    SetupInternalValidator<IAdresseCA>();
                    break;
                case AdresseType.US:
                    SetupInternalValidator<IAdresseUS>();
                    break;
            }
        }

        private void SetupInternalValidator<T>() where T : IAdresse
        {
            // The old validator is unregistered before its reference is overwritten, since
            // afterwards it could no longer be passed to Unregister.
            if (_ActualValidator != null) Unregister(_ActualValidator);
            // The inner validator wraps the work copy viewed as T, not the committed model.
            _ActualValidator = ValidatorFactory.GetValidator<T>(_WorkModel.GetAs<T>());
            Register(_ActualValidator);
        }

        public override void Rollback()
        {
            _WorkModel.AdresseLigne1 = _Model.AdresseLigne1;
            _WorkModel.AdresseLigne2 = _Model.AdresseLigne2;
            _WorkModel.Ville = _Model.Ville;
            _WorkModel.Pays = _Model.Pays;
            _WorkModel.Region = _Model.Region;
            _WorkModel.CodePostal = _Model.CodePostal;
        }

        public override void Commit()
        {
            _Model.AdresseLigne1 = _WorkModel.AdresseLigne1;
            _Model.AdresseLigne2 = _WorkModel.AdresseLigne2;
            _Model.Ville = _WorkModel.Ville;
            _Model.Pays = _WorkModel.Pays;
            _Model.Region = _WorkModel.Region;
            _Model.CodePostal = _WorkModel.CodePostal;
        }

        public override void Validate(ErrorList _errorlist)
        {
            // No checks of its own run here; errors come only from the inner validator for the
            // current type.
            _ActualValidator.Validate(_errorlist);
        }

        private void _WorkModel_InternalTypeChanged(object sender, InternalTypeChangedEventArgs<IAdresse> e)
        {
            // The inner validator is rebuilt before the event is re-raised, so listeners already
            // find a validator for the new type.
            SetupInternalValidator();
            InternalTypeChanged.Raise(this, e);
        }
    }
}
