/*
 * Stores a bank account number together with an optional financial institution and advisor, and
 * turns them into a display string. The save and load methods, marked with ObjectSaver and
 * ObjectLoader, let the serialization library write and read the three values under fixed keys.
 */
using ZENBELIO.Data.Personnes;
using Commons.Serialization;
using Commons.Serialization.InstanceManipulation;
using Commons.Serialization.DAO;
using Commons;

namespace ZENBELIO.Data.Entreprises.Clients
{
    public class CompteBancaire
    {

        #region Constants
        private const string _TOSTRING_FORMAT_INSTITUTION = "{0} - {1}";
        private const string _TOSTRING_FORMAT_FULL = "{0} - {1} - {2}";
        #endregion

        #region Fields
        private string _NoCompte;
        private IInstitutionFinanciere _Institution;
        private IConseillerFinancier _Conseiller;
        #endregion

        #region Properties
        public string NoCompte
        {
            get { return _NoCompte; }
            set { _NoCompte = value; }
        }

        public IInstitutionFinanciere Institution
        {
            get { return _Institution; }
            // Any assignment, even of the same institution, resets the advisor to null, so an
            // advisor has to be set after its institution.
            set { _Institution = value; _Conseiller = null;}
        }

        public IConseillerFinancier Conseiller
        {
            get { return _Conseiller; }
            set { _Conseiller = value; }
        }
        #endregion

        #region Constructor
        public CompteBancaire()
        {
            // Only the number gets a starting value; Institution and Conseiller start null, which
            // ToString handles.
            _NoCompte = string.Empty;
        }
        #endregion

        #region ToString
        /// <summary>
        /// Picks the longest form the set fields allow: with number 4567, institution name A and
        /// advisor B it gives "4567 - A - B"; without the advisor, "4567 - A"; with neither, just
        /// "4567".
        /// </summary>
        public override string ToString()
        {
            // The full form reads the institution's name, which is left empty when an advisor is
            // set without an institution.
            if (_Conseiller != null)
            {
                return string.Format(_TOSTRING_FORMAT_FULL, _NoCompte,
                    _Institution != null ? _Institution.RaisonSociale : string.Empty, _Conseiller.PrenomNom);
            }
            else if (_Institution != null)
            {
                return string.Format(_TOSTRING_FORMAT_INSTITUTION, _NoCompte,
                    _Institution.RaisonSociale);
            }
            return _NoCompte;
        }
        #endregion

        #region ISerializable
        [ObjectSaver]
        private void save(InstanceInformations infos)
        {
            // Key names here must match the ones read in load; the values are stored as the
            // interface-typed properties.
            infos["NoCompte"] = this.NoCompte;
            infos["Conseiller"] = this.Conseiller;
            infos["InstitutionFinanciere"] = this.Institution;
        }

        [ObjectLoader]
        private void load(InstanceInformations infos)
        {
            this.NoCompte = infos.Get<string>("NoCompte");
            // Institution is read before Conseiller because the Institution setter clears the
            // advisor; swapping these two lines would always load a null advisor. Both are
            // requested as their concrete classes rather than the interfaces.
            this.Institution = infos.Get<InstitutionFinanciere>("InstitutionFinanciere");
            this.Conseiller = infos.Get<ConseillerFinancier>("Conseiller");
        }
        #endregion
    }
}
