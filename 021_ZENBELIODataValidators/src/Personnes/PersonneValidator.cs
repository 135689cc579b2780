/*
 * This class wraps a person, works on a clone of the model, and nests a contact-information
 * validator, which in turn nests one for the address. The constructor builds and registers the
 * contact validator, so validation started anywhere below is redirected to this object's full
 * Validate. Validate appends to one list in this order: the base type errors, then the
 * Appellation, Nom and Prenom rules, then everything the contact validator reports. Commit and
 * Rollback move the editable person fields between the model and the clone, then hand off to the
 * contact validator.
 */
using System;
using Commons;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Data.Validators.Coordonnees;
using ZENBELIO.Data.Coordonnees;

namespace ZENBELIO.Data.Validators.Personnes
{
    public partial class PersonneValidator : ValidatorBase<IPersonne>, IPersonne
    {
        #region Fields
        private InformationContactValidator _InformationContactValidator;
        #endregion

        #region Property Accessors
        public Data.Personnes.Appellation Appellation
        {
            get
            {
                return GetValue<Data.Personnes.Appellation>();
            }
            set
            {
                this.SetValue<Data.Personnes.Appellation>(value);
            }
        }

        public string Titre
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

        public string Nom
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

        public string Prenom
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

        /// <summary>
        /// Read-only: the getter reaches the model's get_PrenomNom through reflection, and with no
        /// setter, Commit and Rollback do not copy it.
        /// </summary>
        public string PrenomNom
        {
            get
            {
                return GetValue<string>();
            }
        }

        public string NomPrenom
        {
            get
            {
                return GetValue<string>();
            }
        }

        /// <summary>
        /// Returns the contact validator's WorkModel, the result of casting that validator to
        /// IInformationsContact, not the clone's contact object.
        /// </summary>
        public IInformationsContact InformationContact
        {
            get
            {
                return _InformationContactValidator.WorkModel;
            }
        }

        public string Notes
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
        #endregion

        #region Events
        public event EventHandler AppellationChanged
        {
            add
            {
                WorkModel.AppellationChanged += value;
            }
            remove
            {
                WorkModel.AppellationChanged -= value;
            }
        }

        public event EventHandler TitreChanged;

        public event EventHandler NomChanged
        {
            add
            {
                WorkModel.NomChanged += value;
            }
            remove
            {
                WorkModel.NomChanged -= value;
            }
        }

        public event EventHandler PrenomChanged
        {
            add
            {
                WorkModel.PrenomChanged += value;
            }
            remove
            {
                WorkModel.PrenomChanged -= value;
            }
        }

        public event EventHandler NotesChanged
        {
            add
            {
                WorkModel.NotesChanged += value;
            }
            remove
            {
                WorkModel.NotesChanged -= value;
            }
        }
        #endregion

        #region Constructors
        public PersonneValidator(IPersonne _Model)
            : base(_Model)
        {
            // The factory map is keyed by IInformationsContact, and the new validator wraps the
            // clone's contact object, not the model's.
            _InformationContactValidator = ValidatorFactory.GetValidator<IInformationsContact, InformationContactValidator>(_WorkModel.InformationContact);
            // Registration makes the contact validator, and through it the address validator,
            // defer to this object's Validate(), so this object reports errors for the whole
            // person.
            Register(_InformationContactValidator);
        }
        #endregion

        #region Functions
        /// <summary>
        /// Restores only the listed fields from the model before the contact part.
        /// </summary>
        public override void Rollback()
        {
            _WorkModel.Appellation = _Model.Appellation;
            _WorkModel.Titre = _Model.Titre;
            _WorkModel.Nom = _Model.Nom;
            _WorkModel.Prenom = _Model.Prenom;
            _WorkModel.Notes = _Model.Notes;

            _InformationContactValidator.Rollback();
        }

        /// <summary>
        /// Copies the listed fields to the model, then commits the contact part.
        /// </summary>
        public override void Commit()
        {
            _Model.Appellation = _WorkModel.Appellation;
            _Model.Titre = _WorkModel.Titre;
            _Model.Nom = _WorkModel.Nom;
            _Model.Prenom = _WorkModel.Prenom;
            _Model.Notes = _WorkModel.Notes;

            _InformationContactValidator.Commit();
        }

        public override void Validate(ErrorList _errorlist)
        {
            // Base check first: fields marked by TryCast get a type error before any rule below.
            base.Validate(_errorlist);

            // Reads go through GetValue, so a raw value left by a failed write is what gets
            // compared with Appellation.Empty.
            if (Appellation.Equals(ZENBELIO.Data.Personnes.Appellation.Empty))
            {
                _errorlist.AddError("Appellation", "L'appelation doit être définit.");
            }

            // Hyphen, space, apostrophe and period are passed to IsLettersOnly as separators for
            // both Nom and Prenom.
            char[] _tiretSeparator = new char[] { '-', ' ', '\'', '.' };

            // A missing Nom yields only the required-field error. The letters check runs only on a
            // non-empty value, so the field never gets both messages; Prenom follows the same
            // rule.
            if (Commons.StringUtils.IsNullOrEmpty(Nom))
            {
                _errorlist.AddError("Nom", "Le nom doit être définit.");
            }
            else
            {
                if (!Nom.IsLettersOnly(_tiretSeparator) )
                {
                    _errorlist.AddError("Nom", "Le nom ne doit être que des lettres.");
                }
            }

            if (Commons.StringUtils.IsNullOrEmpty(Prenom))
            {
                _errorlist.AddError("Prenom", "Le prénom doit être définit.");
            }
            else
            {
                if (!Prenom.IsLettersOnly(_tiretSeparator) )
                {
                    _errorlist.AddError("Prenom", "Le prénom ne doit être que des lettres.");
                }
            }

            // Contact and address errors are appended last, into the same list.
            _InformationContactValidator.Validate(_errorlist);
        }
        #endregion
    }
}
