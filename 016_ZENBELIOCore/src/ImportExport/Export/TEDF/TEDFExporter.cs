/*
 * Writes a TEDF declaration as hand-built XML text, with elements added in a fixed order and
 * indented with tabs. GetOutput first writes the prolog and the tedf root. It then writes an
 * identification part (software, optional preparer, send kind, operation) and a declaration part.
 * The declaration part holds the client's identity and period, an optional contact, one donnee
 * element per code computed by TEDFValues, and extra agricultural answers from RenseignementsAgri
 * when the content type includes A. The client, chiffrier and agricultural data come from the
 * constructor and are read by every section. The content and declaration types passed to Export
 * decide which elements and flag values appear.
 */
using System.IO;
using System.Security;
using System.Text;
using Commons;
using ZENBELIO.Data.Agricole;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Core.ImportExport.Export.TEDF
{
	public class TEDFExporter
	{
		/// <summary>
		/// OutputCodes passes the same format string to TEDFValues.GetValue as a literal instead of
		/// using this constant. Unlike the IGRF format, its zero section holds 0.
		/// </summary>
		public const string _MONTANT_FORMAT = "#;-#;0;";

		private IEntrepriseClient _Client;

		private RenseignementsAgri _RenseignementsAgri;

		private IChiffrier _Chiffrier;

		/// <summary>
		/// The arguments are stored as given, with no checks. Each one is dereferenced only while
		/// sections are being built, so a null argument shows up as an exception during Export.
		/// </summary>
		public TEDFExporter(IEntrepriseClient _Client, IChiffrier _Chiffrier, RenseignementsAgri _RenseignementsAgri)
		{
			this._Client = _Client;
			this._RenseignementsAgri = _RenseignementsAgri;
			this._Chiffrier = _Chiffrier;
		}

		/// <summary>
		/// Validate returns true, so the document is always built. File.WriteAllText then creates
		/// _OutputFile or overwrites it if it exists.
		/// </summary>
		public void Export(string _OutputFile, TEDFDataType _ContentType, TEDFDeclarationType _DeclarationType)
		{
			if (Validate())
			{
				string output = GetOutput(_ContentType, _DeclarationType);
				File.WriteAllText(_OutputFile, output);
			}
		}

		private bool Validate()
		{
			return true;
		}

		/// <summary>
		/// The helpers are called in document order. Each helper writes its own opening and closing
		/// tags, except that the partie-declaration wrapper is written here around the client,
		/// codes and supplementary sections.
		/// </summary>
		private string GetOutput(TEDFDataType _Content, TEDFDeclarationType _Declaration)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
			stringBuilder.AppendLine("<tedf>");
			OutputPreparateur(stringBuilder, _Content, _Declaration);
			stringBuilder.AppendLine("\t<partie-declaration>");
			OutputClient(stringBuilder, _Content);
			OutputCodes(stringBuilder, _Client, _Content);
			OutputInfoSupp(stringBuilder, _Content);
			stringBuilder.AppendLine("\t</partie-declaration>");
			stringBuilder.AppendLine("</tedf>");
			return stringBuilder.ToString();
		}

		private void OutputPreparateur(StringBuilder _Output, TEDFDataType _Content, TEDFDeclarationType _Declaration)
		{
			_Output.AppendLine("\t<partie-identification>");
			_Output.AppendLine("\t\t<progiciel>");
			_Output.AppendLine("\t\t\t<no-autorisation>50072</no-autorisation>");
			_Output.AppendLine("\t\t\t<version>1.0</version>");
			_Output.AppendLine("\t\t</progiciel>");
			// The preparer block appears only when a signing accountant is set. First and last
			// names are cut to 15 and 20 characters.
			if (_Client.ComptableSignataire != null)
			{
				_Output.AppendLine("\t\t<preparateur>");
				_Output.AppendLine("\t\t\t<nom-personne>");
				_Output.Append("\t\t\t\t<prenom>").Append(StringUtils.Truncate(_Client.ComptableSignataire.Prenom, 15)).AppendLine("</prenom>");
				_Output.Append("\t\t\t\t<nom-famille>").Append(StringUtils.Truncate(_Client.ComptableSignataire.Nom, 20)).AppendLine("</nom-famille>");
				_Output.AppendLine("\t\t\t</nom-personne>");
				// Phones are compared as strings against Telephone.Empty. When a phone is set, the
				// first three digits become the area code and the rest the local number, so digits
				// 8195550100 give 819 and 5550100. Substring(0, 3) throws when fewer than three
				// digits come back.
				if ((string)_Client.ComptableSignataire.InformationContact.Telephone != (string)Telephone.Empty)
				{
					_Output.AppendLine("\t\t\t<no-telephone-ca>");
					_Output.Append("\t\t\t\t<indicatif-regional-ca>").Append(_Client.ComptableSignataire.InformationContact.Telephone.GetDigits().Substring(0, 3))
						.AppendLine("</indicatif-regional-ca>");
					_Output.Append("\t\t\t\t<no-local-ca>").Append(_Client.ComptableSignataire.InformationContact.Telephone.GetDigits().Substring(3))
						.AppendLine("</no-local-ca>");
					_Output.AppendLine("\t\t\t</no-telephone-ca>");
				}
				_Output.AppendLine("\t\t</preparateur>");
			}
			// Content A gives 2, E gives 1 and AE gives 3; any other value leaves the element
			// empty. This test uses equality, while the other sections test the A bits.
			_Output.Append("\t\t<genre-envoi>").Append((_Content == TEDFDataType.A) ? "2" : ((_Content == TEDFDataType.E) ? "1" : ((_Content == TEDFDataType.AE) ? "3" : ""))).AppendLine("</genre-envoi>");
			// Any declaration type other than Nouveau is written as M.
			_Output.Append("\t\t<operation>").Append((_Declaration == TEDFDeclarationType.Nouveau) ? "N" : "M").AppendLine("</operation>");
			_Output.AppendLine("\t</partie-identification>");
		}

		private void OutputClient(StringBuilder _Output, TEDFDataType _Content)
		{
			_Output.AppendLine("\t\t<client-identification>");
			// Ampersands become "et" before the name is cut to 35 characters, so "A & B" becomes
			// "A et B".
			_Output.Append("\t\t\t<raison-sociale>").Append(StringUtils.Truncate(_Client.RaisonSociale.Replace("&", "et"), 35)).AppendLine("</raison-sociale>");
			_Output.Append("\t\t\t<no-client>").Append(StringUtils.Truncate(_Client.NumerosAgricoles.FADQ, 7)).AppendLine("</no-client>");
			// The authorization code is written whenever the content type's bits include all of
			// A's bits.
			if ((_Content & TEDFDataType.A) == TEDFDataType.A)
			{
				_Output.Append("\t\t\t<code-auth-pcsra>").Append(StringUtils.Truncate(_Client.NumerosAgricoles.CodeAuth, 10)).AppendLine("</code-auth-pcsra>");
			}
			_Output.AppendLine("\t\t</client-identification>");
			_Output.AppendLine("\t\t<contenu_periode-couverte>");
			// Period dates use the yyyy-MM-dd form here, while the cessation date further down
			// uses yyyyMMdd.
			_Output.Append("\t\t\t<date-debut>").Append(_Client.Periodes.Courant.Debut.ToString("yyyy-MM-dd")).AppendLine("</date-debut>");
			_Output.Append("\t\t\t<date-fin>").Append(_Client.Periodes.Courant.Fin.ToString("yyyy-MM-dd")).AppendLine("</date-fin>");
			_Output.AppendLine("\t\t</contenu_periode-couverte>");
			// The whole contact block is skipped when there is no contact, when the first or last
			// name is empty, or when neither an email nor a phone is set. A written contact
			// therefore always has both names and at least one way to reach the person.
			if (_Client.PersonneContact == null || string.IsNullOrEmpty(_Client.PersonneContact.Nom) || string.IsNullOrEmpty(_Client.PersonneContact.Prenom) || (!((string)_Client.PersonneContact.InformationContact.Email != (string)Email.Empty) && !((string)_Client.PersonneContact.InformationContact.Telephone != (string)Telephone.Empty)))
			{
				return;
			}
			_Output.AppendLine("\t\t<contact>");
			_Output.AppendLine("\t\t\t<nom-personne>");
			_Output.Append("\t\t\t\t<prenom>").Append(StringUtils.Truncate(_Client.PersonneContact.Prenom, 15)).AppendLine("</prenom>");
			_Output.Append("\t\t\t\t<nom-famille>").Append(StringUtils.Truncate(_Client.PersonneContact.Nom, 20)).AppendLine("</nom-famille>");
			_Output.AppendLine("\t\t\t</nom-personne>");
			if ((string)_Client.PersonneContact.InformationContact.Telephone != (string)Telephone.Empty)
			{
				_Output.AppendLine("\t\t\t<no-telephone-ca>");
				_Output.Append("\t\t\t\t<indicatif-regional-ca>").Append(_Client.PersonneContact.InformationContact.Telephone.GetDigits().Substring(0, 3))
					.AppendLine("</indicatif-regional-ca>");
				_Output.Append("\t\t\t\t<no-local-ca>").Append(_Client.PersonneContact.InformationContact.Telephone.GetDigits().Substring(3))
					.AppendLine("</no-local-ca>");
				// The extension is written only inside a phone block and is cut to 6 characters.
				if (!string.IsNullOrEmpty(_Client.PersonneContact.InformationContact.TelephonePoste))
				{
					_Output.Append("\t\t\t\t<no-poste>").Append(StringUtils.Truncate(_Client.PersonneContact.InformationContact.TelephonePoste, 6))
						.AppendLine("</no-poste>");
				}
				_Output.AppendLine("\t\t\t</no-telephone-ca>");
			}
			if ((string)_Client.PersonneContact.InformationContact.Email != (string)Email.Empty)
			{
				// The email's string form is cut to 80 characters.
				_Output.Append("\t\t\t<adresse-electronique>").Append(StringUtils.Truncate(_Client.PersonneContact.InformationContact.Email.ToString(), 80))
					.AppendLine("</adresse-electronique>");
			}
			_Output.AppendLine("\t\t</contact>");
		}

		private void OutputCodes(StringBuilder _Output, IEntrepriseClient _entreprise, TEDFDataType _Content)
		{
			// TEDFValues computes every amount when it is constructed. The static TEDFValues.Etat
			// must already be assigned, because that constructor reads it.
			TEDFValues tEDFValues = new TEDFValues(_Chiffrier, _entreprise, _Content);
			foreach (Data.Types.CodeTEDF codesTEDF in tEDFValues.CodesTEDF)
			{
				_Output.AppendLine("\t\t<donnee>");
				// Code returns the string form of the code unchanged.
				_Output.AppendLine("\t\t\t<code>" + Code((string)codesTEDF) + "</code>");
				_Output.AppendLine("\t\t\t<valeur>" + tEDFValues.GetValue(codesTEDF, "#;-#;0;") + "</valeur>");
				_Output.AppendLine("\t\t</donnee>");
			}
		}

		private string Code(string code)
		{
			return code;
		}

		private void OutputInfoSupp(StringBuilder _Output, TEDFDataType _Content)
		{
			// The whole supplementary section is skipped unless the content type's bits include
			// all of A's bits.
			if ((_Content & TEDFDataType.A) != TEDFDataType.A)
			{
				return;
			}
			_Output.AppendLine("\t\t<renseignement-supplementaire-pcsra>");
			_Output.AppendLine("\t\t\t<catastrophe>");
			_Output.Append("\t\t\t\t<reponse>").Append(_RenseignementsAgri.Catastrophe.Enabled ? "o" : "n").AppendLine("</reponse>");
			if (_RenseignementsAgri.Catastrophe.Enabled)
			{
				// This subsection is written only when at least one production cause flag is set.
				// Each set flag adds its own cause element, in the fixed order climate, fire,
				// disease, mortality.
				if (_RenseignementsAgri.Catastrophe.Production.Causes != 0)
				{
					_Output.AppendLine("\t\t\t\t<cat-unite-prod>");
					if ((_RenseignementsAgri.Catastrophe.Production.Causes & Data.Agricole.Production.Cause.Climat) == Data.Agricole.Production.Cause.Climat)
					{
						_Output.Append("\t\t\t\t\t<cause>").Append("CLI").AppendLine("</cause>");
					}
					if ((_RenseignementsAgri.Catastrophe.Production.Causes & Data.Agricole.Production.Cause.Incendie) == Data.Agricole.Production.Cause.Incendie)
					{
						_Output.Append("\t\t\t\t\t<cause>").Append("INC").AppendLine("</cause>");
					}
					if ((_RenseignementsAgri.Catastrophe.Production.Causes & Data.Agricole.Production.Cause.Maladie) == Data.Agricole.Production.Cause.Maladie)
					{
						_Output.Append("\t\t\t\t\t<cause>").Append("MAL").AppendLine("</cause>");
					}
					if ((_RenseignementsAgri.Catastrophe.Production.Causes & Data.Agricole.Production.Cause.Mortalité) == Data.Agricole.Production.Cause.Mortalité)
					{
						_Output.Append("\t\t\t\t\t<cause>").Append("MOR").AppendLine("</cause>");
					}
					// Text is cut to 200 or 100 characters and then escaped with
					// SecurityElement.Escape. Because escaping follows the cut, each escaped
					// character adds length; for example, 200 characters containing one & become
					// 204.
					_Output.Append("\t\t\t\t\t<explication>").Append(SecurityElement.Escape(StringUtils.Truncate(_RenseignementsAgri.Catastrophe.Production.Explications, 200))).AppendLine("</explication>");
					_Output.Append("\t\t\t\t\t<cat-production>").Append(SecurityElement.Escape(StringUtils.Truncate(_RenseignementsAgri.Catastrophe.Production.Productions, 100))).AppendLine("</cat-production>");
					_Output.AppendLine("\t\t\t\t</cat-unite-prod>");
				}
				// This follows the same pattern as the production subsection, with price, yield
				// and cost causes.
				if (_RenseignementsAgri.Catastrophe.RevenusDepenses.Causes != 0)
				{
					_Output.AppendLine("\t\t\t\t<cat-revenu-depense>");
					if ((_RenseignementsAgri.Catastrophe.RevenusDepenses.Causes & RevenusDepenses.Cause.Prix) == RevenusDepenses.Cause.Prix)
					{
						_Output.Append("\t\t\t\t\t<cause>").Append("PRI").AppendLine("</cause>");
					}
					if ((_RenseignementsAgri.Catastrophe.RevenusDepenses.Causes & RevenusDepenses.Cause.Rendements) == RevenusDepenses.Cause.Rendements)
					{
						_Output.Append("\t\t\t\t\t<cause>").Append("REN").AppendLine("</cause>");
					}
					if ((_RenseignementsAgri.Catastrophe.RevenusDepenses.Causes & RevenusDepenses.Cause.Couts) == RevenusDepenses.Cause.Couts)
					{
						_Output.Append("\t\t\t\t\t<cause>").Append("couts").AppendLine("</cause>");
					}
					_Output.Append("\t\t\t\t\t<explication>").Append(SecurityElement.Escape(StringUtils.Truncate(_RenseignementsAgri.Catastrophe.RevenusDepenses.Explications, 200))).AppendLine("</explication>");
					_Output.Append("\t\t\t\t\t<cat-production>").Append(SecurityElement.Escape(StringUtils.Truncate(_RenseignementsAgri.Catastrophe.RevenusDepenses.Productions, 100))).AppendLine("</cat-production>");
					_Output.AppendLine("\t\t\t\t</cat-revenu-depense>");
				}
			}
			_Output.AppendLine("\t\t\t</catastrophe>");
			_Output.AppendLine("\t\t\t<mod-statut-juridique>");
			// The answer is o when either year is flagged. Each flagged year then adds its own
			// annee element.
			_Output.Append("\t\t\t\t<reponse>").Append((_RenseignementsAgri.ModificationJuridique.AnneeCourante || _RenseignementsAgri.ModificationJuridique.AnneeSuivante) ? "o" : "n")
				.AppendLine("</reponse>");
			if (_RenseignementsAgri.ModificationJuridique.AnneeCourante || _RenseignementsAgri.ModificationJuridique.AnneeSuivante)
			{
				if (_RenseignementsAgri.ModificationJuridique.AnneeCourante)
				{
					// The years are those of the fiscal periods ending in the client's current
					// period's year and in the next one.
					_Output.Append("\t\t\t\t<annee>").Append(_Client.Periodes.Courant.Fin.Year).AppendLine("</annee>");
				}
				if (_RenseignementsAgri.ModificationJuridique.AnneeSuivante)
				{
					_Output.Append("\t\t\t\t<annee>").Append(_Client.Periodes.Courant.Fin.Year + 1).AppendLine("</annee>");
				}
			}
			_Output.AppendLine("\t\t\t</mod-statut-juridique>");
			_Output.AppendLine("\t\t\t<fin-activite>");
			_Output.Append("\t\t\t\t<reponse>").Append(_RenseignementsAgri.CessationActivites.Enabled ? "o" : "n").AppendLine("</reponse>");
			if (_RenseignementsAgri.CessationActivites.Enabled)
			{
				// Only an enabled cessation writes a date.
				_Output.Append("\t\t\t\t<date-fin>").Append(_RenseignementsAgri.CessationActivites.Date.ToString("yyyyMMdd")).AppendLine("</date-fin>");
			}
			_Output.AppendLine("\t\t\t</fin-activite>");
			// Each out-of-province sale adds its own element. Its amount is appended with its
			// default string form, not with the amount format.
			if (!_RenseignementsAgri.VentesHorsQuebec.IsEmpty)
			{
				foreach (VenteItem item in _RenseignementsAgri.VentesHorsQuebec)
				{
					_Output.AppendLine("\t\t\t<vente-hors-quebec>");
					_Output.Append("\t\t\t\t<province>").Append(item.Province).AppendLine("</province>");
					_Output.Append("\t\t\t\t<montant>").Append(item.Montant).AppendLine("</montant>");
					_Output.AppendLine("\t\t\t</vente-hors-quebec>");
				}
			}
			// Each selected grain flag adds its fixed code, in a set order. The block is omitted
			// when no flag is set.
			if (_RenseignementsAgri.ConsommationGrains != 0)
			{
				_Output.AppendLine("\t\t\t<grain-consomme>");
				if ((_RenseignementsAgri.ConsommationGrains & ConsommationGrains.Avoine) == ConsommationGrains.Avoine)
				{
					_Output.Append("\t\t\t\t<code>").Append("102090").AppendLine("</code>");
				}
				if ((_RenseignementsAgri.ConsommationGrains & ConsommationGrains.Orge) == ConsommationGrains.Orge)
				{
					_Output.Append("\t\t\t\t<code>").Append("102092").AppendLine("</code>");
				}
				if ((_RenseignementsAgri.ConsommationGrains & ConsommationGrains.Ble) == ConsommationGrains.Ble)
				{
					_Output.Append("\t\t\t\t<code>").Append("102093").AppendLine("</code>");
				}
				if ((_RenseignementsAgri.ConsommationGrains & ConsommationGrains.Feve_soja) == ConsommationGrains.Feve_soja)
				{
					_Output.Append("\t\t\t\t<code>").Append("102116").AppendLine("</code>");
				}
				if ((_RenseignementsAgri.ConsommationGrains & ConsommationGrains.Ble_panifiable) == ConsommationGrains.Ble_panifiable)
				{
					_Output.Append("\t\t\t\t<code>").Append("102119").AppendLine("</code>");
				}
				if ((_RenseignementsAgri.ConsommationGrains & ConsommationGrains.Mais) == ConsommationGrains.Mais)
				{
					_Output.Append("\t\t\t\t<code>").Append("102137").AppendLine("</code>");
				}
				_Output.AppendLine("\t\t\t</grain-consomme>");
			}
			_Output.AppendLine("\t\t</renseignement-supplementaire-pcsra>");
		}
	}
}
