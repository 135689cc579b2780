/*
 * This class wraps contact information, works on a clone of the model, and owns a nested validator
 * for the address. The constructor builds that address validator through ValidatorFactory from the
 * clone's address and registers it, so a validation started on the address is redirected to this
 * validator and upward to any parent that registered this one. The six contact values flow through
 * the base GetValue/SetValue helpers into the clone. Commit copies them back and Rollback restores
 * them, and each then hands off to the address validator. Validate fills one shared list with this
 * object's findings, then the address's.
 */
using System;
using ZENBELIO.Data.Coordonnees;
using ZENBELIO.Data.Validators.Coordonnees.Adresses;
using ZENBELIO.Data.Coordonnees.Adresses;

namespace ZENBELIO.Data.Validators.Coordonnees
{
    public partial class InformationContactValidator : ValidatorBase<IInformationsContact>, IInformationsContact
    {
        #region Fields
        /// <summary>
        /// Nested validator for the address, created once in the constructor and kept for this
        /// object's lifetime.
        /// </summary>
        private AdresseValidator _AdresseValidator;
        #endregion

        #region Property Accessors
        /// <summary>
        /// Values pass through reflection to the same-named accessor on the clone. A rejected write
        /// is kept and returned by the getter until a later write succeeds.
        /// </summary>
        public ZENBELIO.Data.Types.Telephone Telecopieur
        {
            get
            {
                return GetValue<ZENBELIO.Data.Types.Telephone>();
            }
            set
            {
                this.SetValue<ZENBELIO.Data.Types.Telephone>(value);
            }
        }

        public ZENBELIO.Data.Types.Telephone Telephone
        {
            get
            {
                return GetValue<ZENBELIO.Data.Types.Telephone>();
            }
            set
            {
                this.SetValue<ZENBELIO.Data.Types.Telephone>(value);
            }
        }

        public string TelephonePoste
        {
            get
            {
                return GetValue<string>();
            }
            set
            {
                this.SetValue<string>(value);
            }
        }

        public ZENBELIO.Data.Types.Telephone AutreTelephone
        {
            get
            {
                return GetValue<ZENBELIO.Data.Types.Telephone>();
            }
            set
            {
                this.SetValue<ZENBELIO.Data.Types.Telephone>(value);
            }
        }

        public string AutreTelephonePoste
        {
            get
            {
                return GetValue<string>();
            }
            set
            {
                this.SetValue<string>(value);
            }
        }

        public ZENBELIO.Data.Types.Email Email
        {
            get
            {
                return GetValue<ZENBELIO.Data.Types.Email>();
            }
            set
            {
                this.SetValue<ZENBELIO.Data.Types.Email>(value);
            }
        }

        /// <summary>
        /// Propriété retournant un clone de l'adresse.  Modifier les propriétés de l'adresse ne change pas l'information de contact contenu dans le model.
        /// </summary>
        public Adresse Adresse
        {
            // Returns the address validator's WorkModel, which is the result of casting that
            // validator itself to Adresse, not the clone's own address object.
            get
            {
                return _AdresseValidator.WorkModel;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Subscriptions go to the clone's events, so they follow edits made through this
        /// validator.
        /// </summary>
        public event EventHandler TelecopieurChanged
        {
            add
            {
                _WorkModel.TelecopieurChanged += value;
            }
            remove
            {
                _WorkModel.TelecopieurChanged -= value;
            }
        }

        public event EventHandler TelephoneChanged
        {
            add
            {
                _WorkModel.TelephoneChanged += value;
            }
            remove
            {
                _WorkModel.TelephoneChanged -= value;
            }
        }

        public event EventHandler TelephonePosteChanged
        {
            add
            {
                _WorkModel.TelephonePosteChanged += value;
            }
            remove
            {
                _WorkModel.TelephonePosteChanged -= value;
            }
        }

        public event EventHandler AutreTelephoneChanged
        {
            add
            {
                _WorkModel.AutreTelephoneChanged += value;
            }
            remove
            {
                _WorkModel.AutreTelephoneChanged -= value;
            }
        }

        public event EventHandler AutreTelephonePosteChanged
        {
            add
            {
                _WorkModel.AutreTelephonePosteChanged += value;
            }
            remove
            {
                _WorkModel.AutreTelephonePosteChanged -= value;
            }
        }

        public event EventHandler EmailChanged
        {
            add
            {
                _WorkModel.EmailChanged += value;
            }
            remove
            {
                _WorkModel.EmailChanged -= value;
            }
        }
        #endregion

        #region Constructors
        public InformationContactValidator(IInformationsContact _Model)
            : base(_Model)
        {
            // The factory is keyed by the type argument Adresse, not by the address's runtime
            // type; an address that already is an AdresseValidator is returned as is.
            _AdresseValidator = ValidatorFactory.GetValidator<Adresse, AdresseValidator>(_WorkModel.Adresse);

            // From now on the address validator's Validate() is cancelled and replaced by this
            // validator's Validate(), so its result covers the whole contact record.
            Register(_AdresseValidator);
        }
        #endregion

        #region Functions
        public override void Rollback()
        {
            _WorkModel.Telecopieur = _Model.Telecopieur;
            _WorkModel.Telephone = _Model.Telephone;
            _WorkModel.TelephonePoste = _Model.TelephonePoste;
            _WorkModel.AutreTelephone = _Model.AutreTelephone;
            _WorkModel.AutreTelephonePoste = _Model.AutreTelephonePoste;
            _WorkModel.Email = _Model.Email;

            _AdresseValidator.Rollback();
        }

        public override void Commit()
        {
            _Model.Telecopieur = _WorkModel.Telecopieur;
            _Model.Telephone = _WorkModel.Telephone;
            _Model.TelephonePoste = _WorkModel.TelephonePoste;
            _Model.AutreTelephone = _WorkModel.AutreTelephone;
            _Model.AutreTelephonePoste = _WorkModel.AutreTelephonePoste;
            _Model.Email = _WorkModel.Email;

            _AdresseValidator.Commit();
        }

        /// <summary>
        /// Uses the list-taking overload on the address, which raises no Validating event, so the
        /// registration handler is not triggered and validation does not loop back here.
        /// </summary>
        public override void Validate(ErrorList _errorlist)
        {
            base.Validate(_errorlist);
            _AdresseValidator.Validate(_errorlist);
        }
        #endregion
    }
}
