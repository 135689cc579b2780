/*
 * Wraps one TypedAdresseBase (AdresseCA, AdresseUS or AdresseAutre) behind a stable IAdresse
 * facade. It forwards each property to the current inner address and re-raises that address's
 * change events with itself as sender. When the inner Pays changes, the handler swaps the inner
 * object for the matching subtype, copies fields across, and raises InternalTypeChanged.
 * HookOnInternal and UnhookFromInternal must bracket every replacement of Internal. Saving writes
 * six text fields. Loading sets Pays first, so the type switch happens before the remaining fields
 * are applied.
 */
using System;
using ZENBELIO.Data.Types;
using ZENBELIO.Data;
using ZENBELIO.Data.Coordonnees;
using Commons;
using Commons.Serialization.DAO;
using Commons.Serialization.InstanceManipulation;
using Commons.Wrappers;

namespace ZENBELIO.Data.Coordonnees.Adresses
{
	/// <summary>
	/// Classe effectuant une spécialisation courante de IAdresse
	/// pour avoir un accès privilégié au champs Pays indépendemment
	/// du type.
	/// </summary>
	public class Adresse : Wrapper<TypedAdresseBase>, IAdresse, IAdresseTypeChanger
	{
		/// <summary>
		/// The copy constructor clones the inner address and hooks onto the copy, so the clone's
		/// events are independent of this instance.
		/// </summary>
		public object Clone()
		{
			return new Adresse(this);
		}

		#region IAdresse Members

		/// <summary>
		/// Obtient l'AdresseType de cette instance
		/// </summary>
		public AdresseType AdresseType
		{
			// This follows the inner subtype, so it changes after ChangeTypeTo.
			get { return Internal.AdresseType; }
		}

		public string AdresseLigne1
		{
			get
			{
				return Internal.AdresseLigne1;
			}
			set
			{
				Internal.AdresseLigne1 = value;
			}
		}

		public string AdresseLigne2
		{
			get
			{
				return Internal.AdresseLigne2;
			}
			set
			{
				Internal.AdresseLigne2 = value;
			}
		}

		public string Ville
		{
			get
			{
				return Internal.Ville;
			}
			set
			{
				Internal.Ville = value;
			}
		}

		public string Region
		{
			get
			{
				return Internal.Region;
			}
			set
			{
				Internal.Region = value;
			}
		}

        /// <summary>
        /// The inner setter raises PaysChanged, which reaches Internal_PaysChanged and may replace
        /// Internal before this setter returns.
        /// </summary>
        public string Pays
		{
			get
			{
				return Internal.Pays;
			}
			set
			{
                Internal.Pays = value;
			}
		}

		public string CodePostal
		{
			get
			{
				return Internal.CodePostal;
			}
			set
			{
                Internal.CodePostal = value;
			}
		}

		/// <summary>
		/// These are raised by the forwarding handlers below with this wrapper as sender, not the
		/// inner instance.
		/// </summary>
		public event EventHandler AdresseLigne1Changed;
		public event EventHandler AdresseLigne2Changed;
		public event EventHandler VilleChanged;
		public event EventHandler RegionChanged;
		public event EventHandler PaysChanged;
		public event EventHandler CodePostalChanged;

		#endregion

        #region IAdresseTypeChanger Members

        public void ChangeTypeTo<U>() where U : IAdresse
        {
            // Asking for the current type returns at once, with no copy and no event.
            if(Internal is U)
				return;
			// The values are read before the swap because the new object starts with its own
			// defaults.
			Type _prevType = Internal.GetType();
            //Conserver
			string _adresseligne1 = Internal.AdresseLigne1;
			string _adresseligne2 = Internal.AdresseLigne2;
			string _ville = Internal.Ville;
			string _pays = Internal.Pays;
			string _region = Internal.Region;
			string _codepostal = Internal.CodePostal;

			UnhookFromInternal();
			
			Type _type = typeof(U);

			// For AdresseCA and AdresseUS, Region and CodePostal are not carried over. AdresseCA
			// starts with QUEBEC and an empty postal code, and AdresseUS starts with empty
			// strings.
			if (_type == typeof(AdresseCA))
			{
				Internal = new AdresseCA();
			}
			else if (_type == typeof(AdresseUS))
			{
				Internal = new AdresseUS();
			}
			else if (_type == typeof(AdresseAutre))
			{
				Internal = new AdresseAutre();
				Internal.Region = _region;
				Internal.CodePostal = _codepostal;
			}
			else
				throw new ArgumentException("Le type spécifié n'est pas reconnu pour un changement de type d'adresse", "T");

			// Pays is set while no handler is attached, so the new instance's PaysChanged does not
			// re-enter Internal_PaysChanged.
			Internal.Pays = _pays;

			Internal.AdresseLigne1 = _adresseligne1;
			Internal.AdresseLigne2 = _adresseligne2;
			Internal.Ville = _ville;

			// Hooking after all copies means none of the copying raises wrapper events.
			HookOnInternal();

			InternalTypeChanged.Raise(this, new InternalTypeChangedEventArgs<IAdresse>(_prevType, typeof(U), Internal));
        }

        public U GetAs<U>() where U : IAdresse
        {
            // This views the current inner instance. A reference taken before a type change keeps
            // pointing at the replaced object.
            return Internal.Cast<U>();
        }

        public event EventHandler<InternalTypeChangedEventArgs<IAdresse>> InternalTypeChanged;
        #endregion

		/// <summary>
		///  Initialise une nouvelle instance de la classe <see cref="Adresse"/>.
		/// </summary>
		public Adresse() : base(new AdresseCA())
		{
			HookOnInternal();
		}

		/// <summary>
		/// Initialise une nouvelle instance de la classe <see cref="Adresse"/>.
		/// </summary>
        /// <param name="_tocopy">Objet source</param>
        public Adresse(Adresse _tocopy) : base(_tocopy.Internal.Clone().Cast<TypedAdresseBase>())
        {
            HookOnInternal();
        }

		#region Internal Subscriptions

		private void HookOnInternal()
		{
			Internal.AdresseLigne1Changed += new EventHandler(Internal_AdresseLigne1Changed);
			Internal.AdresseLigne2Changed += new EventHandler(Internal_AdresseLigne2Changed);
			Internal.VilleChanged += new EventHandler(Internal_VilleChanged);
			Internal.RegionChanged += new EventHandler(Internal_RegionChanged);
			Internal.PaysChanged += new EventHandler(Internal_PaysChanged);
			Internal.CodePostalChanged += new EventHandler(Internal_CodePostalChanged);
		}

		/// <summary>
		/// Removal matches delegates by target and method, so new EventHandler instances detach the
		/// ones added by HookOnInternal.
		/// </summary>
		private void UnhookFromInternal()
		{
			Internal.AdresseLigne1Changed -= new EventHandler(Internal_AdresseLigne1Changed);
			Internal.AdresseLigne2Changed -= new EventHandler(Internal_AdresseLigne2Changed);
			Internal.VilleChanged -= new EventHandler(Internal_VilleChanged);
			Internal.RegionChanged -= new EventHandler(Internal_RegionChanged);
			Internal.PaysChanged -= new EventHandler(Internal_PaysChanged);
			Internal.CodePostalChanged -= new EventHandler(Internal_CodePostalChanged);
		}

		private void Internal_AdresseLigne1Changed(object sender, EventArgs e)
		{
			AdresseLigne1Changed.Raise(this);
		}

		private void Internal_AdresseLigne2Changed(object sender, EventArgs e)
		{
			AdresseLigne2Changed.Raise(this);
		}

		private void Internal_VilleChanged(object sender, EventArgs e)
		{
			VilleChanged.Raise(this);
		}

		private void Internal_RegionChanged(object sender, EventArgs e)
		{
			RegionChanged.Raise(this);
		}

		private void Internal_PaysChanged(object sender, EventArgs e)
		{
            // Examples: "Canada" becomes CANADA and selects AdresseCA. "États-Unis" selects
            // AdresseUS. Any other text, such as "USA", selects AdresseAutre.
            string _provenance = Internal.Pays.ToUpper();
            if (_provenance == "CANADA")
            {
                this.ChangeTypeTo<AdresseCA>();
            }
            else if (_provenance == "ÉTATS-UNIS")
            {
                this.ChangeTypeTo<AdresseUS>();
            }
            else
            {
                this.ChangeTypeTo<AdresseAutre>();
            }
            // This is raised after the switch, so listeners already see the new AdresseType.
            PaysChanged.Raise(this);
		}

		private void Internal_CodePostalChanged(object sender, EventArgs e)
		{
			CodePostalChanged.Raise(this);
		}

        #endregion
        #region serialization + load
        /// <summary>
        /// Permet la sauvegarde de l'instance.
        /// </summary>
        /// <param name="infos">Les informations d'instance à identifier</param>
        /// <remarks>Les informations identifiée représente un COPIE des valeurs et ne sont pas reliées à l'instance</remarks>
        [ObjectSaver]
        private void save(InstanceInformations infos)
        {
            // AdresseType is not stored. On load it comes back from Pays.
            infos["AdresseLigne1"] = this.AdresseLigne1;
            infos["AdresseLigne2"] = this.AdresseLigne2;
            infos["Ville"] = this.Ville;
            infos["Region"] = this.Region;
            infos["Pays"] = this.Pays;
            infos["CodePostal"] = this.CodePostal;
        }


        /// <summary>
        /// Permet le chargement de l'instance.
        /// </summary>
        /// <param name="infos">Les informations d'instance à identifier</param>
        /// <remarks>Les informations identifiée représente un COPIE des valeurs et ne sont pas reliées à l'instance</remarks>
        [ObjectLoader]
        private void load(InstanceInformations infos)
        {
            // Loading starts from AdresseAutre, whose Region and CodePostal accept any text.
            Internal = new AdresseAutre();
            HookOnInternal();
            this.ChangeTypeTo<AdresseAutre>();

            // Pays goes first so the subtype matching the country is in place before Region and
            // CodePostal. For example, "Canada" switches to AdresseCA, whose Region setter uses
            // Enum.Parse and needs a Provinces_Canadienne name such as QUEBEC.
            this.Pays = infos.Get<string>("Pays");
            this.AdresseLigne1 = infos.Get<string>("AdresseLigne1");
            this.AdresseLigne2 = infos.Get<string>("AdresseLigne2");
            this.Ville = infos.Get<string>("Ville");
            this.Region = infos.Get<string>("Region");
            this.CodePostal = infos.Get<string>("CodePostal");
        }
        #endregion
    }
}
