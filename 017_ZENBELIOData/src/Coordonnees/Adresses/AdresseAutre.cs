using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Coordonnees.Adresses
{
	/// <summary>
	/// Représente une adresse pour les autres pays.
	/// </summary>
	public class AdresseAutre : TypedAdresseBase, IAdresseAutre
	{
		private string _Region;
		private string _CodePostal;

		/// <summary>
		/// Retourne AdresseType.Autre
		/// </summary>
		public override AdresseType AdresseType
		{
			get { return AdresseType.Autre; }
		}

		/// <summary>
		/// Obtient ou définit la région.
		/// </summary>
		public override string Region
		{
			get
			{
				return _Region;
			}
			set
			{
				_Region = value;
				OnRegionChanged();
			}
		}

		/// <summary>
		/// Obtient ou définit le code postal.
		/// </summary>
		public override string CodePostal
		{
			get
			{
				return _CodePostal;
			}
			set
			{
				_CodePostal = value;
				OnCodePostalChanged();
			}
		}

		/// <summary>
		/// Crée et retourne une copie de cette instance
		/// </summary>
		/// <returns>Une copie de cette instance</returns>
		public override object Clone()
		{
			return new AdresseAutre(this);
		}

		/// <summary>
		/// Initialise une nouvelle instance de la classe <see cref="AdresseAutre"/>.
		/// </summary>
		public AdresseAutre()
		{
			// Both strings start empty, not null. Any text is accepted, with no validation.
			_Region = _CodePostal = string.Empty;
		}

		/// <summary>
		/// Initialise une nouvelle instance de la classe <see cref="AdresseAutre"/>.
		/// </summary>
        /// <param name="_tocopy">Objet source</param>
        public AdresseAutre(AdresseAutre _tocopy) : base(_tocopy)
		{
			// Copies the fields directly, so no events fire. The base copy constructor has already
			// set them through the properties.
			_Region = _tocopy._Region;
			_CodePostal = _tocopy._CodePostal;
		}
	}
}
