using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Coordonnees.Adresses
{
	/// <summary>
	/// Représente une adresse américaine.
	/// </summary>
	public class AdresseUS : TypedAdresseBase
	{
		private string _Region;
		private string _CodePostal;

		/// <summary>
		/// Obtient AdresseType.US
		/// </summary>
		public override AdresseType AdresseType
		{
			get { return AdresseType.US; }
		}

		/// <summary>
		/// Obtient ou définit l'État.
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
			return new AdresseUS(this);
		}

		/// <summary>
		/// Initialise une nouvelle instance de la classe <see cref="AdresseUS"/>.
		/// </summary>
		public AdresseUS()
		{
			// Both strings start empty. State and postal code are free text with no validation.
			_Region = _CodePostal = string.Empty;
		}

		/// <summary>
		/// Initialise une nouvelle instance de la classe <see cref="AdresseUS"/>.
		/// </summary>
		/// <param name="_tocopy">Objet source</param>
		public AdresseUS(AdresseUS _tocopy) : base(_tocopy)
		{
			// Copies the fields directly, so no events fire. The base constructor has already run
			// the setters.
			_Region = _tocopy._Region;
			_CodePostal = _tocopy._CodePostal;
		}
	}
}
