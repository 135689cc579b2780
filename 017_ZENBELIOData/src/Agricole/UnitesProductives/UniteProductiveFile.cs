using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using Commons;

namespace ZENBELIO.Data.Agricole.UnitesProductives
{
	/// <summary>
	/// Charge une liste d'unités productives à partir d'un fichier XML.
	/// Format attendu :
	/// <c>
	/// <UnitesProductives>
	///		<UniteProductive TEDF="..." Categorie="..." ID="..." Texte="..." Rendement="..." Prix="..."/>
	/// </UnitesProductives>
	/// </c>
	/// </summary>
	public class UniteProductiveFile
 	{

        /// <summary>
        /// Nom du root node dans le fichier xml.
        /// </summary>
		private const string _ROOT = "//UnitesProductives";

        /// <summary>
        /// Nom de l'élément représentant UniteProductive dans le fichier xml.
        /// </summary>
		private const string _MARKER_UP = "UniteProductive";
		
        /// <summary>
        /// ID dans le fichier xml.
        /// </summary>
        private const string _ATTRIBUTE_ID = "ID";

        /// <summary>
        /// TEDF dans le fichier xml.
        /// </summary>
        private const string _ATTRIBUTE_TEDF = "TEDF";

        /// <summary>
        /// Texte dans le fichier xml.
        /// </summary>
        private const string _ATTRIBUTE_TEXTE = "Texte";

        /// <summary>
        /// Catégorie dans le fichier xml.
        /// </summary>
        private const string _ATTRIBUTE_CATEGORIE = "Categorie";

        /// <summary>
        /// Rendement dans le fichier xml.
        /// </summary>
        private const string _ATTRIBUTE_RENDEMENT = "Rendement";

        /// <summary>
        /// Prix dans le fichier xml.
        /// </summary>
        private const string _ATTRIBUTE_PRIX = "Prix";

        /// <summary>
        /// Flux de charge du fichier UP.
        /// </summary>
        private Stream _stream;
		
        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="UniteProductiveFile"/>.
        /// </summary>
        /// <param name="stream">Flux de chargement du fichier UP</param>
        public UniteProductiveFile(Stream stream)
		{
			_stream = stream;
		}

        /// <summary>
        /// Retourne la liste des unités productives lues à partir du fichier xml
        /// </summary>
        /// <returns>La liste des unités productives</returns>
		public IEnumerable<UniteProductive> GetUnitesProductives()
		{
			// Clearing XmlResolver stops external entities and DTDs from being fetched while the
			// stream loads.
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(_stream);

			// The XPath // finds the first UnitesProductives element anywhere in the document. If
			// there is none, an empty sequence is returned and no error is raised.
			XmlNode node = doc.SelectSingleNode(_ROOT);

			if (node == null)
				return Enumerable.Empty<UniteProductive>();

			List<UniteProductive> items = new List<UniteProductive>();

			// Only direct UniteProductive children are read, in document order.
			foreach (XmlNode item in node.SelectNodes("./" + _MARKER_UP))
			{
				items.Add(GetUniteProductive(item));
			}

			return items;
		}

        /// <summary>
        /// Interprête un élément xml de type UniteProductive
        /// </summary>
        /// <param name="_Node">L'élément à interpréter</param>
        /// <returns>Une instance représentant UniteProductive</returns>
		private UniteProductive GetUniteProductive(XmlNode _Node)
		{
			// ID has no usable default: a missing ID gives "", and int.Parse then throws
			// FormatException, which aborts the whole load.
			return new UniteProductive(int.Parse(GetAttributeValue(_Node, _ATTRIBUTE_ID, ""))) 
				{ 
					// Missing attributes take defaults: TEDF "999999", empty texts, Rendement 1
					// and Prix 0. A unit without a price therefore gets an estimate of 0.
					TEDF = GetAttributeValue(_Node, _ATTRIBUTE_TEDF, "999999"),
					Decription = GetAttributeValue(_Node, _ATTRIBUTE_TEXTE, ""),
					Categorie = GetAttributeValue(_Node, _ATTRIBUTE_CATEGORIE, ""),
					Rendement = (float)Commons.StringUtils.ToDouble(GetAttributeValue(_Node, _ATTRIBUTE_RENDEMENT, "1")),
					PrixUnitaire = (Types.Montant)Commons.StringUtils.ToDouble(GetAttributeValue(_Node, _ATTRIBUTE_PRIX, "0")),
				};
		}

        /// <summary>
        /// Retourne la valeur d'un attribut d'un élément xml, avec une valeur par défaut si l'argument n'est pas trouvé
        /// </summary>
        /// <param name="_Node">Élément xml cible</param>
        /// <param name="_Name">Attribut</param>
        /// <param name="_Default">Valeur par défaut</param>
        /// <returns>La valeur de l'attribut</returns>
		private string GetAttributeValue(XmlNode _Node, string _Name, string _Default)
		{
			// Attributes is null for nodes that aren't elements. An attribute lookup returns null
			// when the attribute is missing. Both cases fall back to the default.
			if (_Node.Attributes == null || _Node.Attributes[_Name] == null)
				return _Default;

			return _Node.Attributes[_Name].Value;
		}
	}
}
