/*
 * Models a United States address on top of TypedAdresseBase. Region is a string view of the Etat
 * enum and CodePostal is a string view of ZipCode. Each pair of views shares one field, and both
 * setters of a pair raise the same base event, RegionChanged or CodePostalChanged.
 */
using System;
using Commons.Serialization;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Coordonnees.Adresses
{
	public class AdresseUS : TypedAdresseBase, IAdresseUS
	{
		private Etats_EtatsUnis _Etat;
		private ZENBELIO.Data.Types.ZipCode _ZipCode;

		#region TypedAdresse

		public override AdresseType AdresseType
		{
			get
			{
				return AdresseType.US;
			}
		}

		public override string Region
		{
			get
			{
				return _Etat.ToString();
			}
			set
			{
				// Enum.Parse is case-sensitive. It throws for text that is not a member name or
				// number of Etats_EtatsUnis. Like Etat, this setter raises RegionChanged.
				this._Etat = Commons.ObjectUtils.Cast<Etats_EtatsUnis>(Enum.Parse(typeof(Etats_EtatsUnis), value));
				OnRegionChanged();
			}
		}		


		public override string CodePostal
		{
			get
			{
				return (string)ZipCode;
			}
			set
			{
				ZipCode = (ZENBELIO.Data.Types.ZipCode)value;
				OnCodePostalChanged();
			}
		}

		#endregion


		public Etats_EtatsUnis Etat
		{
			get
			{
				return _Etat;
			}
			set
			{
				this._Etat = value;
				OnRegionChanged();
			}
		}

		public ZENBELIO.Data.Types.ZipCode ZipCode
		{
			get
			{
				return _ZipCode;
			}
			set
			{
				this._ZipCode = value;
				OnCodePostalChanged();
			}
		}


		public override object Clone()
		{
			return new AdresseUS(this);
		}


		public AdresseUS()
		{
			ZipCode = ZipCode.Empty;
			Etat = Etats_EtatsUnis.ALABAMA;
			Pays = "États-Unis";
		}

		/// <summary>
		/// Copies through the string properties, so Etat goes through ToString and then Enum.Parse,
		/// and each step raises its change event on the new object.
		/// </summary>
		public AdresseUS(AdresseUS _tocopy) : base(_tocopy)
		{
			this.Region = _tocopy.Region;
			this.CodePostal = _tocopy.CodePostal;
		}
	}
}
