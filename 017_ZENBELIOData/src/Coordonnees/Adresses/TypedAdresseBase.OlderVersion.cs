using System;
using Commons.Serialization.DAO;
using Commons.Serialization.InstanceManipulation;

namespace ZENBELIO.Data.Coordonnees.Adresses
{
	/// <summary>
	/// Représente une adresse de base avec un AdresseType.
	/// </summary>
    public abstract class TypedAdresseBase : IAdresseCA, IAdresseAutre
    {
        /// <summary>
        /// The shared fields live here. Region and CodePostal are stored by each subclass in its
        /// own form.
        /// </summary>
        protected string _AdresseLigne1;
        protected string _AdresseLigne2;
        protected string _Ville;
        protected string _Pays;

        /// <summary>
        /// Obtient le AdresseType de cette instance.
        /// </summary>
        public abstract AdresseType AdresseType { get; }

        /// <summary>
        /// Crée et retourne une copie de cette instance.
        /// </summary>
        /// <returns>Une copie de cette instance.</returns>
        public abstract object Clone();

        #region IAdresse Members

        /// <summary>
        /// Obtient ou définit la ligne d'adresse 1.
        /// </summary>
        public string AdresseLigne1
        {
            get
            {
                return _AdresseLigne1;
            }
            set
            {
                _AdresseLigne1 = value;
                OnAdresseLigne1Changed();
            }
        }

        /// <summary>
        /// Obtient ou définit la ligne d'adresse 2.
        /// </summary>
        public string AdresseLigne2
        {
            get
            {
                return _AdresseLigne2;
            }
            set
            {
                _AdresseLigne2 = value;
                OnAdresseLigne2Changed();
            }
        }

        /// <summary>
        /// Obtient ou définit la ville.
        /// </summary>
        public string Ville
        {
            get
            {
                return _Ville;
            }
            set
            {
                _Ville = value;
                OnVilleChanged();
            }
        }

        /// <summary>
        /// Obtient ou définit la région.
        /// </summary>
        public abstract string Region { get; set; }

        /// <summary>
        /// Obtient ou définit le pays.
        /// </summary>
        public string Pays
        {
            get
            {
                return _Pays;
            }
            set
            {
                _Pays = value;
                OnPaysChanged();
            }
        }

        /// <summary>
        /// Obtient le code postal.
        /// </summary>
        public abstract string CodePostal { get; set; }
        #endregion

        #region IAdresseCA Members

        /// <summary>
        /// Lors de la récupération du code postal comme code postal canadien,
        /// un code postal vide est retourné pour éviter les exceptions.
        /// </summary>
        [Serializable]
        public class AdresseInvalideException : ApplicationException
        {
            /// <summary>
            /// Lors de la récupération du code postal comme code postal canadien,
            /// un code postal vide est retourné pour éviter les exceptions.
            /// </summary>
            public AdresseInvalideException():base()
            {
            }
            /// <summary>
            /// Lors de la récupération du code postal comme code postal canadien,
            /// un code postal vide est retourné pour éviter les exceptions.
            /// </summary>
            public AdresseInvalideException(string _message) : base(_message) { }
            /// <summary>
            /// Lors de la récupération du code postal comme code postal canadien,
            /// un code postal vide est retourné pour éviter les exceptions.
            /// </summary>
            public AdresseInvalideException(string _message, Exception _inner) : base(_message,_inner) { }
        }

        /// <summary>
        /// Obtient ou définit le code postal canadien.
        /// Convertie en CodePostalCanadien de façon sécuritaire si string.
        /// </summary>
        public virtual ZENBELIO.Data.Types.CodePostalCanadien CodePostalCanadien
        {
            // If the cast fails, the error goes to ExceptionHelper and the Empty postal code is
            // returned. The getter then doesn't throw to the caller.
            get
            {
                try
                {
                    return (ZENBELIO.Data.Types.CodePostalCanadien)CodePostal;
                }
                catch (Exception exc)
                {
                    ZENBELIO.Helpers.ExceptionHelper.Handle(new AdresseInvalideException("Le code postal canadien pour cette adresse n'est pas valide", exc));
                }
                return ZENBELIO.Data.Types.CodePostalCanadien.Empty;
            }
            set
            {
                // Writes through the abstract CodePostal, so the subclass's validation applies.
                // CodePostalChanged may fire more than once.
                CodePostal = (string)value;
                OnCodePostalChanged();
            }
        }

        /// <summary>
        /// Obtient ou définit la province canadienne.
        /// Convertie en enumeration en toute sécurité si déja string.
        /// </summary>
        public Provinces_Canadienne Province
        {
            get
            {
                // Throws when Region isn't the exact name of a province, as with most US or
                // foreign regions.
                return (Provinces_Canadienne)Enum.Parse(typeof(Provinces_Canadienne), Region);
            }
            set
            {
                Region = value.ToString();
                OnRegionChanged();
            }
        }

        #endregion

        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="TypedAdresseBase"/>.
        /// </summary>
        public TypedAdresseBase()
        {
            // Event handlers are null during construction, so these assignments raise nothing.
            AdresseLigne1 = AdresseLigne2 = Ville = Pays = string.Empty;
        }

        /// <summary>
        /// Calls the abstract Region and CodePostal from the base constructor, before the subclass
        /// constructor runs. Subclass fields still hold their defaults at that point.
        /// </summary>
        public TypedAdresseBase(TypedAdresseBase _src)
        {
            AdresseLigne1 = _src.AdresseLigne1;
            AdresseLigne2 = _src.AdresseLigne2;
            Ville = _src.Ville;
            // For AdresseCA, Region is parsed as a province and throws on a name that isn't valid.
            Region = _src.Region;
            Pays = _src.Pays;
            CodePostal = _src.CodePostal;
        }

        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="TypedAdresseBase"/>.
        /// </summary>
        /// <param name="_adresseligne1">Adresse ligne1</param>
        /// <param name="_adresseligne2">Adresse ligne 2</param>
        /// <param name="_ville">Ville</param>
        /// <param name="_region">Région</param>
        /// <param name="_pays">Pays</param>
        /// <param name="_codepostal">Code Postal</param>
        public TypedAdresseBase(string _adresseligne1, string _adresseligne2, string _ville, string _region, string _pays, string _codepostal)
        {
            AdresseLigne1 = _adresseligne1;
            AdresseLigne2 = _adresseligne2;
            Ville = _ville;
            Region = _region;
            Pays = _pays;
            CodePostal = _codepostal;
        }

        #region Events

        /// <summary>
        /// Survient lorsque la ligne d'adresse 1 change.
        /// </summary>
        public event EventHandler AdresseLigne1Changed;

        /// <summary>
        /// Survient lorsque la ligne d'adresse 2 change.
        /// </summary>
        public event EventHandler AdresseLigne2Changed;

        /// <summary>
        /// Survient lorsque la ville change.
        /// </summary>
        public event EventHandler VilleChanged;

        /// <summary>
        /// Survient lorsque la région change.
        /// </summary>
        public event EventHandler RegionChanged;

        /// <summary>
        /// Survient lorsque le pays change.
        /// </summary>
        public event EventHandler PaysChanged;

        /// <summary>
        /// Survient lorsque le code postal change.
        /// </summary>
        public event EventHandler CodePostalChanged;

        #endregion


        /// <summary>
        /// Provoque l'évènement AdresseLigne1Changed.
        /// </summary>
        protected void OnAdresseLigne1Changed()
        {
            // Reading the handler twice lets it become null in between if another thread
            // unsubscribes.
            if (AdresseLigne1Changed != null)
                AdresseLigne1Changed(this, new EventArgs());
        }

        /// <summary>
        /// Provoque l'évènement AdresseLigne2Changed.
        /// </summary>
        protected void OnAdresseLigne2Changed()
        {
            if (AdresseLigne2Changed != null)
                AdresseLigne2Changed(this, new EventArgs());
        }

        /// <summary>
        /// Provoque l'évènement VilleChanged.
        /// </summary>
        protected void OnVilleChanged()
        {
            if (VilleChanged != null)
                VilleChanged(this, new EventArgs());
        }

        /// <summary>
        /// Provoque l'évènement RegionChanged.
        /// </summary>
        protected void OnRegionChanged()
        {
            if (RegionChanged != null)
                RegionChanged(this, new EventArgs());
        }

        /// <summary>
        /// Provoque l'évènement PaysChanged.
        /// </summary>
        protected void OnPaysChanged()
        {
            if (PaysChanged != null)
                PaysChanged(this, new EventArgs());
        }

        /// <summary>
        /// Provoque l'évènement CodePostalChanged.
        /// </summary>
        protected void OnCodePostalChanged()
        {
            if (CodePostalChanged != null)
                CodePostalChanged(this, new EventArgs());
        }

    }
}
