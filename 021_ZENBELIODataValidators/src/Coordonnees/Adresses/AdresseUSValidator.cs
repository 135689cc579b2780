/*
 * Validator for a US address that edits a separate work copy of an IAdresseUS and also implements
 * that interface, so callers can use it in place of the model. Most fields go through the base
 * GetValue/SetValue pair, while Region, CodePostal and AdresseType read or write the work copy
 * directly. Every change event is forwarded to the work copy. Commit copies the six string fields
 * from the work copy into the model and Rollback copies them back, so edits to those fields reach
 * the model only when Commit runs.
 */
using System;
using ZENBELIO.Data.Coordonnees.Adresses;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Validators.Coordonnees.Adresses
{
    public class AdresseUSValidator : ValidatorNoCloneBase<IAdresseUS>, IAdresseUS
    {
        #region Types de base non modifiable

        /// <summary>
        /// Read-only here: the type comes from the work copy and cannot be set through the
        /// validator.
        /// </summary>
        public AdresseType AdresseType => _WorkModel.AdresseType;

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

        public string Pays
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Unlike the lines above, Region and CodePostal bypass GetValue/SetValue and read and
        /// write the work copy's property directly.
        /// </summary>
        public string Region
        {
            get { return _WorkModel.Region; }
            set { _WorkModel.Region = value; }
        }

        public string CodePostal
        {
            get { return _WorkModel.CodePostal; }
            set { _WorkModel.CodePostal = value; }
        }

        /// <summary>
        /// Each event accessor attaches or detaches the handler on the work copy's event, so
        /// subscribers are tied to the work copy rather than to the committed model.
        /// </summary>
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
        public Etats_EtatsUnis Etat
        {
            get { return GetValue<Etats_EtatsUnis>(); }
            set { SetValue(value); }
        }

        public ZipCode ZipCode
        {
            get { return GetValue<ZipCode>(); }
            set { SetValue(value); }
        }

        #endregion


        public AdresseUSValidator(IAdresseUS _Model) : base(_Model)
        {
        }

        /// <summary>
        /// Copies the six string fields from the model back over the work copy, discarding
        /// uncommitted edits to those fields.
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
        /// Adds no US-specific checks of its own; all validation here comes from the base class.
        /// </summary>
        public override void Validate(ErrorList _errorlist)
        {
            base.Validate(_errorlist);
        }
    }
}
