using System;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Coordonnees.Adresses
{
    /// <summary>
    /// Représente une adresse canadienne.
    /// </summary>
    public class AdresseCA : TypedAdresseBase, IAdresseCA
    {
        /// <summary>
        /// This class stores the province as an enum and the postal code as CodePostalCanadien. It
        /// doesn't use the string fields.
        /// </summary>
        private ZENBELIO.Data.Types.CodePostalCanadien _CodePostalCanadien;
        private Provinces_Canadienne _Province;

        /// <summary>
        /// Retourne AdresseType.CA
        /// </summary>
        public override AdresseType AdresseType
        {
            get { return AdresseType.CA; }
        }

        /// <summary>
        /// Obtient ou définit la Province.
        /// Convertie en enumeration en toute sécurité si déja string.
        /// </summary>
        public override string Region
        {
            // Returns the enum name, such as "QUEBEC", not display text.
            get
            {
                return _Province.ToString();
            }
            set
            {
                // Only exact member names parse, and matching is case-sensitive. Other text throws
                // ArgumentException, and null throws ArgumentNullException. This setter raises
                // RegionChanged.
                _Province = (Provinces_Canadienne)Enum.Parse(typeof(Provinces_Canadienne), value);
                OnRegionChanged();
            }
        }

        /// <summary>
        /// Obtient ou définit le code postal.
        /// Convertie en CodePostalCanadien en toute sécurité si déja string.
        /// </summary>
        public override string CodePostal
        {
            get
            {
                return (string)CodePostalCanadien;
            }
            set
            {
                // Any conversion error from the CodePostalCanadien cast propagates. Going through
                // the property also means CodePostalChanged fires twice.
                CodePostalCanadien = (CodePostalCanadien)value;
                OnCodePostalChanged();
            }
        }

        /// <summary>
        /// Obtient ou définit la province
        /// selon une valeur <see cref="Provinces_Canadienne"/>
        /// </summary>
        public Provinces_Canadienne Province
        {
            get
            {
                return _Province;
            }
            set
            {
                _Province = value;
                OnRegionChanged();
            }
        }

        /// <summary>
        /// Obtient ou définit le code postal selon la classe <see cref="CodePostalCanadien"/>
        /// </summary>
        public CodePostalCanadien CodePostalCanadien
        {
            get
            {
                return _CodePostalCanadien;
            }
            set
            {
                _CodePostalCanadien = value;
                OnCodePostalChanged();
            }
        }

        /// <summary>
        /// Crée et retourne une copie de cette instance
        /// </summary>
        /// <returns>Une copie de cette instance</returns>
        public override object Clone()
        {
            return new AdresseCA(this);
        }

        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="AdresseCA"/>.
        /// </summary>
        public AdresseCA()
        {
            // These setters fire events during construction, but no subscriber exists yet.
            CodePostalCanadien = CodePostalCanadien.Empty;
            Province = Provinces_Canadienne.QUEBEC;
            // Pays is set last; the base constructor has already set it to empty.
            Pays = "Canada";
        }

		/// <summary>
		/// Initialise une nouvelle instance de la classe <see cref="AdresseCA"/>.
		/// </summary>
        /// <param name="_tocopy">Objet source</param>
        public AdresseCA(AdresseCA _tocopy)
			: base(_tocopy)
        {
            // The base copy constructor has already set Region and CodePostal from the same
            // source, so they are assigned twice.
            Region = _tocopy.Region;
            CodePostal = _tocopy.CodePostal;
        }
    }
}
