/*
 * Holds the provincial enterprise number, three identifiers derivable from it, two more that
 * nothing here derives (NoCSST and NoNEQ) and a registration date. Each property raises its own
 * change event on assignment. Each of the three static Generate methods appends a fixed suffix to
 * NoEntreprise and writes the result through a property setter, so the matching event fires. They
 * do nothing while NoEntreprise has fewer than 10 characters. save and load exchange all seven
 * values under fixed keys, and load assigns through the setters, so each change event fires once
 * while reading.
 */
using System;
using Commons;
using Commons.Serialization.InstanceManipulation;
using Commons.Serialization.DAO;

namespace ZENBELIO.Data.Entreprises.Clients
{
    public class NumerosProvinciaux
    {

        #region Constants
        /// <summary>
        /// Each format appends a fixed six-character suffix to NoEntreprise; only the three fields
        /// these formats feed have a generator.
        /// </summary>
        private const string _FORMAT_GEN_NOCO17 = "{0}IC0001";
        private const string _FORMAT_GEN_NOEMPLOYEUR = "{0}RS0001";
        private const string _FORMAT_GEN_NOTVQ = "{0}TQ0001";
        #endregion

        #region Fields
        private string _NoEntreprise;
        private string _NoIdentSociete;
        private string _NoTVQ;
        private string _NoCompteEmployeur;
        private string _NoCSST;
        private string _NoNEQ;
        /// <summary>
        /// Left at DateTime.MinValue by the constructor until assigned.
        /// </summary>
        private DateTime _DateImmatriculation;

        public string NoEntreprise
        {
            get { return _NoEntreprise; }
            set { _NoEntreprise = value; this.NoEntrepriseChanged.Raise(this); }
        }

        public string NoIdentSociete
        {
            get { return _NoIdentSociete; }
            set { _NoIdentSociete = value; NoIdentSocieteChanged.Raise(this); }
        }

        public string NoTVQ
        {
            get { return _NoTVQ; }
            set { _NoTVQ = value; NoTVQChanged.Raise(this); }
        }

        public string NoCompteEmployeur
        {
            get { return _NoCompteEmployeur; }
            set { _NoCompteEmployeur = value; this.NoCompteEmployeurChanged.Raise(this); }
        }

        public string NoCSST
        {
            get { return _NoCSST; }
            set { _NoCSST = value; this.NoCSSTChanged.Raise(this); }
        }

        public string NoNEQ
        {
            get { return _NoNEQ; }
            set { _NoNEQ = value; this.NoNEQChanged.Raise(this); }
        }

        public DateTime DateImmatriculation
        {
            get { return _DateImmatriculation; }
            set { _DateImmatriculation = value; this.DateImmatriculationChanged.Raise(this); }
        }
        #endregion

        #region Constructors
        public NumerosProvinciaux()
        {
            _NoEntreprise = string.Empty;
            _NoIdentSociete = string.Empty;
            _NoTVQ = string.Empty;
            _NoCompteEmployeur = string.Empty;
            _NoCSST = string.Empty;
            _NoNEQ = string.Empty;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Writes NoIdentSociete: with NoEntreprise "1234567890" it becomes "1234567890IC0001". A
        /// 9-character number leaves it untouched and raises nothing. The threshold is 10 here, one
        /// more than in NumerosFederaux.
        /// </summary>
        public static void GenerateNoCO17(NumerosProvinciaux _Numeros)
        {
            if (_Numeros._NoEntreprise.Length < 10)
            {
                return;
            }
            _Numeros.NoIdentSociete = string.Format(_FORMAT_GEN_NOCO17, _Numeros._NoEntreprise);
        }

        /// <summary>
        /// Same length rule, writing NoCompteEmployeur with the RS0001 suffix and overwriting any
        /// existing value.
        /// </summary>
        public static void GenerateNoEmployeur(NumerosProvinciaux _Numeros)
        {
            if (_Numeros._NoEntreprise.Length < 10)
            {
                return;
            }
            _Numeros.NoCompteEmployeur = string.Format(_FORMAT_GEN_NOEMPLOYEUR, _Numeros._NoEntreprise);
        }

        /// <summary>
        /// Same length rule, writing NoTVQ with the TQ0001 suffix, so "1234567890" gives
        /// "1234567890TQ0001". A null NoEntreprise makes the Length check throw.
        /// </summary>
        public static void GenerateNoTVQ(NumerosProvinciaux _Numeros)
        {
            if (_Numeros._NoEntreprise.Length < 10)
            {
                return;
            }
            _Numeros.NoTVQ = string.Format(_FORMAT_GEN_NOTVQ, _Numeros._NoEntreprise);
        }
        #endregion

        #region Events
        public event EventHandler NoEntrepriseChanged;
        public event EventHandler NoIdentSocieteChanged;
        public event EventHandler NoTVQChanged;
        public event EventHandler NoCompteEmployeurChanged;
        public event EventHandler NoCSSTChanged;
        public event EventHandler NoNEQChanged;
        public event EventHandler DateImmatriculationChanged;
        #endregion

        #region ISerializable
        [ObjectSaver]
        private void save(InstanceInformations infos)
        {
            infos["NoEntreprise"] = this.NoEntreprise;
            infos["NoIdentSociete"] = this.NoIdentSociete;
            infos["NoTVQ"] = this.NoTVQ;
            infos["NoCSST"] = this.NoCSST;
            infos["NoCompteEmployeur"] = this.NoCompteEmployeur;
            infos["NoNEQ"] = this.NoNEQ;
            infos["DateImmatriculation"] = this.DateImmatriculation;
        }

        [ObjectLoader]
        private void load(InstanceInformations infos)
        {
            // Each assignment goes through a setter, so loading raises every change event, in this
            // order, to any handler already attached.
            this.NoEntreprise = infos.Get<string>("NoEntreprise");
            this.NoIdentSociete = infos.Get<string>("NoIdentSociete");
            this.NoTVQ = infos.Get<string>("NoTVQ");
            this.NoCSST = infos.Get<string>("NoCSST");
            this.NoCompteEmployeur = infos.Get<string>("NoCompteEmployeur");
            this.NoNEQ = infos.Get<string>("NoNEQ");
            this.DateImmatriculation = infos.Get<DateTime>("DateImmatriculation");
        }
        #endregion
    }
}
