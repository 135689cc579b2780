/*
 * This class wraps a Canadian address (IAdresseCA) and implements the interface itself, so callers
 * can edit it in place of the address. As a ValidatorNoCloneBase, the model is also the work
 * object, so writes land on it at once. Most properties go through the base GetValue/SetValue
 * helpers, which keep a rejected raw input for redisplay and rerun validation after each accepted
 * write. Region and CodePostal read and write the work object directly. The change events and
 * AdresseType are relayed to the model, and Validate adds nothing beyond the base type-error
 * report.
 */
using System;
using ZENBELIO.Data.Coordonnees.Adresses;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Validators.Coordonnees.Adresses
{
    public partial class AdresseCAValidator : ValidatorNoCloneBase<IAdresseCA>, IAdresseCA
    {
        #region Property Accessors

        public AdresseType AdresseType
        {
            get
            {
                return _WorkModel.AdresseType;
            }
        }

        public string AdresseLigne1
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

        public string AdresseLigne2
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

        public string Ville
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



        public string Pays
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
        /// Unlike the other string properties, this bypasses SetValue: a setter exception is not
        /// caught, no raw input is kept and no revalidation follows.
        /// </summary>
        public string Region
        {
            get
            {
                return _WorkModel.Region;
            }
            set
            {
                _WorkModel.Region = value;
            }
        }

        /// <summary>
        /// Same direct access as Region, so writing here raises no Validating or Validated event.
        /// </summary>
        public string CodePostal
        {
            get
            {
                return _WorkModel.CodePostal;
            }
            set
            {
                _WorkModel.CodePostal = value;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Handlers are attached to the model's own event, since _WorkModel is the model in this
        /// class.
        /// </summary>
        public event EventHandler AdresseLigne1Changed
        {
            add
            {
                _WorkModel.AdresseLigne1Changed += value;
            }
            remove
            {
                _WorkModel.AdresseLigne1Changed -= value;
            }
        }

        public event EventHandler AdresseLigne2Changed
        {
            add
            {
                _WorkModel.AdresseLigne2Changed += value;
            }
            remove
            {
                _WorkModel.AdresseLigne2Changed -= value;
            }
        }

        public event EventHandler VilleChanged
        {
            add
            {
                _WorkModel.VilleChanged += value;
            }
            remove
            {
                _WorkModel.VilleChanged -= value;
            }
        }

        public event EventHandler RegionChanged
        {
            add
            {
                _WorkModel.RegionChanged += value;
            }
            remove
            {
                _WorkModel.RegionChanged -= value;
            }
        }

        public event EventHandler PaysChanged
        {
            add
            {
                _WorkModel.PaysChanged += value;
            }
            remove
            {
                _WorkModel.PaysChanged -= value;
            }
        }

        public event EventHandler CodePostalChanged
        {
            add
            {
                _WorkModel.CodePostalChanged += value;
            }
            remove
            {
                _WorkModel.CodePostalChanged -= value;
            }
        }
        #endregion

        #region IAdresseCA Members

        /// <summary>
        /// Province and CodePostalCanadien reach the model's accessors of the same name through
        /// reflection. If a setter throws, the raw value stays in the base's input store and
        /// GetValue returns it until a later write succeeds.
        /// </summary>
        public Provinces_Canadienne Province
        {
            get
            {
                return GetValue<Provinces_Canadienne>();
            }
            set
            {
                SetValue<Provinces_Canadienne>(value);
            }
        }

        public CodePostalCanadien CodePostalCanadien
        {
            get
            {
                return GetValue<CodePostalCanadien>();
            }
            set
            {
                SetValue<CodePostalCanadien>(value);
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Constructor for AdresseCAValidator.
        /// </summary>
        public AdresseCAValidator(IAdresseCA _Model)
            : base(_Model)
        {
        }
        #endregion

        #region Functions
        /// <summary>
        /// Province and CodePostalCanadien are not copied here or in Commit. The model and work
        /// object are one instance, so every assignment copies a field onto itself in any case.
        /// </summary>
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

        /// <summary>
        /// Reports only the fields flagged through TryCast; there are no address-specific rules.
        /// </summary>
        public override void Validate(ErrorList _errorlist)
        {
            base.Validate(_errorlist);
        }
        #endregion
    }
}
