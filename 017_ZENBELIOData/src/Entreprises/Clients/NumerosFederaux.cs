/*
 * Holds the federal business number, the program account numbers built from it and a registration
 * date, each property raising its own change event on assignment. Each of the three static
 * Generate methods derives an account number by appending a fixed suffix to NoEntreprise. It
 * stores the result through the matching property setter, so that property's change event fires.
 * They do nothing while NoEntreprise has fewer than 9 characters. save and load exchange all five
 * values under fixed keys, and load goes through the setters, so every change event fires once
 * while reading.
 */
using System;
using Commons;
using Commons.Serialization;
using Commons.Serialization.InstanceManipulation;
using Commons.Serialization.DAO;

namespace ZENBELIO.Data.Entreprises.Clients
{
    public class NumerosFederaux
    {

        #region Constants
        /// <summary>
        /// Each format puts NoEntreprise in front of a fixed six-character suffix.
        /// </summary>
        private const string _FORMAT_GEN_NOTPS = "{0}RT0001";
        private const string _FORMAT_GEN_NOEMPLOYEUR = "{0}RP0001";
        private const string _FORMAT_GEN_NOIDENTSOCIETE = "{0}RC0001";
        #endregion

        #region Fields
        private string _NoEntreprise;
        private string _NoTPS;
        private string _NoCompteEmployeur;
        private string _NoIdentSociete;
        /// <summary>
        /// Not set by the constructor, so it stays DateTime.MinValue until assigned.
        /// </summary>
        private DateTime _DateImmatriculation;

        public string NoEntreprise
        {
            get { return _NoEntreprise; }
            set { _NoEntreprise = value; this.NoEntrepriseChanged.Raise(this); }
        }

        public string NoTPS
        {
            get { return _NoTPS; }
            set { _NoTPS = value; NoTPSChanged.Raise(this); }
        }

        public string NoCompteEmployeur
        {
            get { return _NoCompteEmployeur; }
            set { _NoCompteEmployeur = value; this.NoCompteEmployeurChanged.Raise(this); }
        }

        public string NoIdentSociete
        {
            get { return _NoIdentSociete; }
            set { _NoIdentSociete = value; NoIdentSocieteChanged.Raise(this); }
        }

        public DateTime DateImmatriculation
        {
            get { return _DateImmatriculation; }
            set { _DateImmatriculation = value; this.DateImmatriculationChanged.Raise(this); }
        }
        #endregion

        #region Constructors
        public NumerosFederaux()
        {
            _NoEntreprise = string.Empty;
            _NoTPS = string.Empty;
            _NoCompteEmployeur = string.Empty;
            _NoIdentSociete = string.Empty;
        }
        #endregion

        #region Methods
        /// <summary>
        /// With NoEntreprise "123456789", NoTPS becomes "123456789RT0001"; with "12345678" nothing
        /// changes and no event fires. Only a minimum is checked, so a longer number is used whole.
        /// _Numeros and its NoEntreprise must be non-null, or reading Length throws.
        /// </summary>
        public static void GenerateNoTPS(NumerosFederaux _Numeros)
        {
            if (_Numeros._NoEntreprise.Length < 9)
            {
                return;
            }
            _Numeros.NoTPS = string.Format(_FORMAT_GEN_NOTPS, _Numeros._NoEntreprise);
        }

        /// <summary>
        /// Same rule as GenerateNoTPS, writing NoCompteEmployeur with the RP0001 suffix.
        /// </summary>
        public static void GenerateNoEmployeur(NumerosFederaux _Numeros)
        {
            if (_Numeros._NoEntreprise.Length < 9)
            {
                return;
            }
            _Numeros.NoCompteEmployeur = string.Format(_FORMAT_GEN_NOEMPLOYEUR, _Numeros._NoEntreprise);
        }

        /// <summary>
        /// Same rule, writing NoIdentSociete with the RC0001 suffix; the generated value replaces
        /// whatever was there.
        /// </summary>
        public static void GenerateNoIdentSociete(NumerosFederaux _Numeros)
        {
            if (_Numeros._NoEntreprise.Length < 9)
            {
                return;
            }
            _Numeros.NoIdentSociete = string.Format(_FORMAT_GEN_NOIDENTSOCIETE, _Numeros._NoEntreprise);
        }
        #endregion

        #region Events
        public event EventHandler NoEntrepriseChanged;
        public event EventHandler NoTPSChanged;
        public event EventHandler NoCompteEmployeurChanged;
        public event EventHandler NoIdentSocieteChanged;
        public event EventHandler DateImmatriculationChanged;
        #endregion

        #region ISerializable
        [ObjectSaver]
        private void save(InstanceInformations infos)
        {
            infos["NoEntreprise"] = this.NoEntreprise;
            infos["NoTPS"] = this.NoTPS;
            infos["NoCompteEmployeur"] = this.NoCompteEmployeur;
            infos["NoIdentSociete"] = this.NoIdentSociete;
            infos["DateImmatriculation"] = this.DateImmatriculation;
        }

        [ObjectLoader]
        private void load(InstanceInformations infos)
        {

            this.NoEntreprise = infos.Get<string>("NoEntreprise");
            this.NoTPS = infos.Get<string>("NoTPS");
            this.NoCompteEmployeur = infos.Get<string>("NoCompteEmployeur");
            this.NoIdentSociete = infos.Get<string>("NoIdentSociete");
            this.DateImmatriculation = infos.Get<DateTime>("DateImmatriculation");
        }
        #endregion
    }
}
