/*
 * This class wraps an IAdresseAutre and implements the same interface, so it can stand in for the
 * address. It derives from ValidatorNoCloneBase, so the model and the work object are one
 * instance, and edits through the setters change the address at once. The string properties go
 * through the base GetValue/SetValue reflection helpers, which keep a rejected raw input and
 * revalidate after each accepted write. The change events and AdresseType are passed straight to
 * the model, and validation adds no rule beyond the base type-error report.
 */
using System;
using ZENBELIO.Data.Coordonnees.Adresses;

namespace ZENBELIO.Data.Validators.Coordonnees.Adresses
{
    public partial class AdresseAutreValidator : ValidatorNoCloneBase<IAdresseAutre>, IAdresseAutre
    {
        #region Property Accessors
        /// <summary>
        /// Read-only, and read straight from the work object with no reflection lookup.
        /// </summary>
        public AdresseType AdresseType
        {
            get
            {
                return _WorkModel.AdresseType;
            }
        }

        /// <summary>
        /// GetValue and SetValue find the model's get_AdresseLigne1 and set_AdresseLigne1 from this
        /// accessor's name, so each property name here must match one on the model type; the same
        /// holds for the other string properties below.
        /// </summary>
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

        public string Region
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

        public string CodePostal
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
        /// <summary>
        /// Subscriptions go to the work object's own event, which in this class is the model
        /// itself, so handlers receive the model's notifications.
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

        #region Constructors
        /// <summary>
        /// Constructor for AdresseAutreValidator.
        /// </summary>
        public AdresseAutreValidator(IAdresseAutre _Model)
            : base(_Model)
        {
        }
        #endregion

        #region Functions
        /// <summary>
        /// _WorkModel and _Model are the same object in this class, so each assignment copies a
        /// field onto itself; Commit below does the same.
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
        /// Only the base check runs, which reports the fields that TryCast has marked as failed
        /// conversions.
        /// </summary>
        public override void Validate(ErrorList _errorlist)
        {
            base.Validate(_errorlist);
        }
        #endregion
    }
}
