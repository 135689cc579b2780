/*
 * Builds printable forms as PrintTask objects: three consent forms (to a bank, TEDF and FADQ) and
 * a form listing the suppliers who did work on a building. Each public method captures a little
 * data up front and returns a PrintTask whose delegate writes a page layout into the document it
 * is given. Most data is read inside that delegate from the manager's current EntrepriseClient and
 * from the firm (Cabinet) held by ICommonDataManager. So the output reflects the client loaded
 * when the delegate runs, not when the method was called. The layout is a sequence of document.Add
 * calls, and the order of the calls is the order of the rows on the page.
 */
using System;
using System.Drawing;
using System.Linq;
using Commons;
using Commons.Print;
using Commons.Print.Documents;
using Commons.Print.Elements;
using ZENBELIO.Core.Lettres;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Providers;
using ZENBELIO.Core.Properties;
using ZENBELIO.Core.Print.Formulaires.Elements;
using ZENBELIO.Data.Coordonnees.Adresses;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Entreprises.Clients.Proprietaires;
using ZENBELIO.Data.Fournisseurs;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Core.Print.Formulaires
{
	/// <summary>
	/// Holds two managers and no other state. Every PrintTask it returns reads the client and the
	/// firm through these two fields each time its delegate runs.
	/// </summary>
	public class FormulairesPrintFactory : IFormulairesPrintFactory
	{
		/// <summary>
		/// Supplies Cabinet.RaisonSociale, the firm name printed in each consent form except the
		/// suppliers form.
		/// </summary>
		private readonly ICommonDataManager _commonDataManager;

		/// <summary>
		/// Its EntrepriseClient is the single source for client identity, report type, periods,
		/// owners, addresses and suppliers on every form.
		/// </summary>
		private readonly IEntrepriseClientManager _entrepriseClientManager;

		/// <summary>
		/// Composite format string: {0} takes the signer's full name and {1} takes the firm name.
		/// PrintConsentementFadq fills both with string.Format.
		/// </summary>
		private const string Paragraphe1 =
				"Je, soussigné(e), {0} , en mon nom personnel ou à titre de qualité de répondant dûment autorisé de l'entreprise agricole " +
				"ci-dessus mentionnée autorise La Financière agricole du Québec à transmettre mes coordonnées et les renseignements identifiés à l'Annexe I à {1}";

		/// <summary>
		/// Closing sentence of the FADQ consent section, printed unchanged after Paragraphe1.
		/// </summary>
		private const string Paragraphe2 = "Ce consentement ne vaut que pour la communication des renseignements mentionnés précédemment.";

		/// <summary>
		/// Only entrepriseClientManager is rejected when null, with an ArgumentNullException.
		/// commonDataManager is stored as it is passed.
		/// </summary>
		public FormulairesPrintFactory(ICommonDataManager commonDataManager, IEntrepriseClientManager entrepriseClientManager)
		{
			if (entrepriseClientManager == null)
				throw new ArgumentNullException("entrepriseClientManager");

			_entrepriseClientManager = entrepriseClientManager;
			_commonDataManager = commonDataManager;
		}

		/// <summary>
		/// Returns a one-page bank consent: a title, then section 1 identifying the client with the
		/// account number and advisor, section 2 naming the firm and the institution, and section 3
		/// with the closing date of the current period and a signature block.
		/// </summary>
		public PrintTask PrintConsentementBancaire(CompteBancaire compte)
		{
			// These three values are read once, when the method is called, and the delegate
			// captures them. A missing institution or advisor becomes an empty string, so that
			// line prints blank rather than failing.
			var noCompte = compte.NoCompte;
			var institution = compte.Institution != null ? compte.Institution.RaisonSociale : string.Empty;
			var conseiller = compte.Conseiller != null ? compte.Conseiller.PrenomNom : string.Empty;

			// The task name joins the account number to the prefix. For example, account "12345"
			// gives the name "Consentement_12345".
			return new PrintTask("Consentement_" + noCompte, document =>
			                                       {
															// The bold font is built from standardFont, so it
															// keeps the 10-point sans-serif size and only adds
															// bold.
															var labelFont = new Font(FontFamily.GenericSansSerif, 16);
															var standardFont = new Font(FontFamily.GenericSansSerif, 10);
															var boldFont = new Font(standardFont, FontStyle.Bold);

															// The parameterless System.Drawing.Printing.Margins
															// constructor sets all four margins to 100
															// hundredths of an inch, which is one inch on each
															// side.
															document.PageBreak(new PageProperties {Margins = new System.Drawing.Printing.Margins()});
														// The title wording depends on Mandat.TypeRapport.
														// Mission_Examen_Informations_Financieres gives
														// "INFORMATIONS FINANCIÈRES" and every other report
														// type gives "ÉTATS FINANCIERS". The same test
														// chooses the wording of sections 2 and 3.
														document.Add(new TextElement("CONSENTEMENT POUR LA TRANSMISSION ÉLECTRONIQUE DES " + (_entrepriseClientManager.EntrepriseClient.Mandat.TypeRapport == TypeRapport.Mission_Examen_Informations_Financieres ? "INFORMATIONS FINANCIÈRES" : "ÉTATS FINANCIERS"), labelFont) { HorizontalAlignement = StringAlignment.Center, VerticalAlignement = StringAlignment.Center });
														document.Add(new EmptyRowElement(35));

														// The three boolean flags are (true, true, false)
														// here. PrintConsentementTEDF passes (false, true,
														// false) and PrintConsentementFadq passes (false,
														// false, true). The account number goes in the field
														// labelled "No de compte" and the advisor name
														// follows it.
														document.Add(new SectionElement(new[] { new IdentificationElement(true, true, false, _entrepriseClientManager.EntrepriseClient, "No de compte", noCompte, conseiller) }, "1", "Identification du client"));
														document.Add(new EmptyRowElement(30));

														// The firm name and the institution are placed on
														// centred bold lines between the plain sentences.
														// Each block is separated by a 15-unit empty row.
														document.Add(new SectionElement(new IElement[] {
															new TextElement("Le présent formulaire vise à obtenir un consentement autorisant la firme comptable", standardFont),
															new EmptyRowElement(15),
															new TextElement(_commonDataManager.Cabinet.RaisonSociale, boldFont) {HorizontalAlignement = StringAlignment.Center, VerticalAlignement = StringAlignment.Center},
															new EmptyRowElement(15),
															new TextElement("à transmettre, par voie électronique, à", standardFont),
															new EmptyRowElement(15),
															new TextElement(institution, boldFont) { HorizontalAlignement = StringAlignment.Center, VerticalAlignement = StringAlignment.Center},
															new EmptyRowElement(15),
															new TextElement($"les {(_entrepriseClientManager.EntrepriseClient.Mandat.TypeRapport == TypeRapport.Mission_Examen_Informations_Financieres ? "informations financières préparées" : "états financiers préparés" )} pour le compte de l'entreprise ci-haut mentionnée.", standardFont),
															new EmptyRowElement(15),
															new TextElement("Seul le personnel chargé de l'analyse et du suivi financier de l'entreprise aura accès aux documents faisant l'objet de ce consentement.", standardFont),
															new EmptyRowElement(15),
															new TextElement("Le consentement peut être annulé en tout temps au moyen d'un avis écrit et transmis à la firme comptable.", standardFont)
														}, "2", "Protection des renseignements personnels", 10));
														document.Add(new EmptyRowElement(30));

														// The end date of the current period is formatted
														// with LongDateStringFormatter through the custom
														// "LDO" format, then centred in bold. The section
														// title is an empty string.
														document.Add(new SectionElement(new IElement[] {
															new TextElement($"Les {(_entrepriseClientManager.EntrepriseClient.Mandat.TypeRapport == TypeRapport.Mission_Examen_Informations_Financieres ? "informations financières" : "états financiers")} de mon entreprise, se terminant le", standardFont),
															new EmptyRowElement(15),
															new TextElement(string.Format(new LongDateStringFormatter(), "{0:LDO}", _entrepriseClientManager.EntrepriseClient.Periodes.Courant.Fin), boldFont) { HorizontalAlignement = StringAlignment.Center, VerticalAlignement = StringAlignment.Center},
															new EmptyRowElement(15),
															new TextElement("peuvent être communiqués à", standardFont),
															new EmptyRowElement(15),
															new TextElement(institution, boldFont) { HorizontalAlignement = StringAlignment.Center, VerticalAlignement = StringAlignment.Center},
															new EmptyRowElement(15),
															new TextElement("pour permettre d'effectuer l'analyse et le suivi de la situation financière de mon entreprise.", standardFont),
															new EmptyRowElement(15),
															new SignatureElement()
														}, "3", "", 5));
							});
		}

		/// <summary>
		/// Same three-section layout as the bank consent, with an image from the FinanciereAgricole
		/// resource at the top. The identifier is the client's FADQ number instead of a bank
		/// account, and there is no advisor. The paragraphs are JustifiedTextElement with the names
		/// inlined, not centred on their own lines.
		/// </summary>
		public PrintTask PrintConsentementTEDF()
		{
			return new PrintTask("Consentement TEDF", document =>
			                                       {
													var labelFont = new Font(FontFamily.GenericSansSerif, 16);
													var standardFont = new Font(FontFamily.GenericSansSerif, 10);

													document.PageBreak(new PageProperties {Margins = new System.Drawing.Printing.Margins()});
														// The image resource comes before the title, so it
														// prints at the top of the page.
														document.Add(new ImageElement(Resources.FinanciereAgricole));
														document.Add(new TextElement("CONSENTEMENT POUR LA TRANSMISSION ÉLECTRONIQUE DES " + (_entrepriseClientManager.EntrepriseClient.Mandat.TypeRapport == TypeRapport.Mission_Examen_Informations_Financieres ? "INFORMATIONS FINANCIÈRES" : "ÉTATS FINANCIERS"), labelFont) { HorizontalAlignement = StringAlignment.Center, VerticalAlignement = StringAlignment.Center });
														document.Add(new EmptyRowElement(35));

														// The identifier field is labelled "No de dossier"
														// and takes NumerosAgricoles.FADQ. The advisor slot
														// is an empty string. The trailing arguments 0 and
														// false differ from those used for sections 2 and 3.
														document.Add(new SectionElement(new[] { new IdentificationElement(false, true, false, _entrepriseClientManager.EntrepriseClient, "No de dossier", _entrepriseClientManager.EntrepriseClient.NumerosAgricoles.FADQ, string.Empty) }, "1", "Identification du client", 0, false));
														document.Add(new EmptyRowElement(30));

														// Each sentence ends with a space, and the section
														// closes with an extra 15-unit empty row before the
														// 30-unit gap added after it.
														document.Add(new SectionElement(new IElement[] {
															new JustifiedTextElement($"Le présent formulaire vise à obtenir un consentement autorisant la firme comptable {_commonDataManager.Cabinet.RaisonSociale} à transmettre, par voie électronique, à la Financière agricole du Québec les {(_entrepriseClientManager.EntrepriseClient.Mandat.TypeRapport == TypeRapport.Mission_Examen_Informations_Financieres ? @"informations financières préparées" : @"états financiers préparés")} pour le compte de l'entreprise agricole ou forestière ci-haut mentionnée. ", standardFont),
														new EmptyRowElement(15),
														new JustifiedTextElement("Seul le personnel de La Financière agricole du Québec chargé de l'analyse et du suivi financier des entreprises agricoles ou forestières aura accès aux documents faisant l'objet de ce consentement. ", standardFont),
														new EmptyRowElement(15),
														new JustifiedTextElement("Le consentement peut être annulé en tout temps au moyen d'un avis écrit transmis à la firme comptable. ", standardFont),
														new EmptyRowElement(15)
														}, "2", "Protection des renseignements personnels", 10));
														document.Add(new EmptyRowElement(30));

														// The report wording, the formatted period end date
														// and the closing text are combined into one
														// justified sentence, followed by the signature
														// block.
														document.Add(new SectionElement(new IElement[] {
															new JustifiedTextElement($"Les {(_entrepriseClientManager.EntrepriseClient.Mandat.TypeRapport == TypeRapport.Mission_Examen_Informations_Financieres ? @"informations financières" : @"états financiers")} de mon entreprise agricole ou forestière, se terminant le {string.Format(new LongDateStringFormatter(), "{0:LDO}", _entrepriseClientManager.EntrepriseClient.Periodes.Courant.Fin)}, peuvent être communiqués à La Financière agricole du Québec pour lui permettre d'effectuer l'analyse et le suivi de la situation financière de l'entreprise.", standardFont),
															new EmptyRowElement(15),
															new SignatureElement()
														}, "3", "Consentement", 5));
							});
		}

		/// <summary>
		/// Returns a two-page form. Page one has a custom header, a box holding the FADQ number,
		/// the identification section, section 2 on information protection and section 3 with the
		/// consent paragraphs and a signature. Page two is a single image.
		/// </summary>
		public PrintTask PrintConsentementFadq()
		{
			return new PrintTask("Consentement FADQ", document =>
			                                       {
													var standardFont = new Font(FontFamily.GenericSansSerif, 10);
														// Margins are in hundredths of an inch: 1.35 inch on
														// the left and right, 0.2 inch at the top and 0.3
														// inch at the bottom.
														var pageProperties = new PageProperties
														{
															Margins = new System.Drawing.Printing.Margins(135, 135, 20, 30),
														};
														// The footer is attached to these page properties
														// before they are passed to PageBreak.
														pageProperties.Footer.Add(new FooterFadq());
														document.PageBreak(pageProperties);
														// The title is passed as three separate strings
														// rather than one wrapped line.
														document.Add(new HeaderFadq("CONSENTEMENT POUR LA TRANSMISSION DES", "RENSEIGNEMENTS PERSONNELS DÉTENUS", "PAR LA FINANCIÈRE AGRICOLE"));
														document.Add(new EmptyRowElement(30));
														// The client's FADQ number is passed to ReserveFadq,
														// and a 100-unit gap follows before the signer
														// lookup and section 1.
														document.Add(new ReserveFadq(_entrepriseClientManager.EntrepriseClient.NumerosAgricoles.FADQ));
														document.Add(new EmptyRowElement(100));

														// Takes the first owner that can sign for the
														// Mission letter type; with no owner that qualifies
														// the name is left blank.
														var signataire = _entrepriseClientManager.EntrepriseClient.Proprietaires.GetSignataires(LettreTypes.Mission).FirstOrDefault();

														// Identification du client

														document.Add(new SectionElement(new[] { new IdentificationElement(false, false, true, _entrepriseClientManager.EntrepriseClient, string.Empty, string.Empty, string.Empty) }, "1", "Identification du client", 0, false));
														// Section 1 passes empty strings for the label, the
														// identifier and the advisor. What it shows comes
														// from the client and the flags (false, false,
														// true).
														document.Add(new EmptyRowElement(40));

														// Protection des renseignements personnels

														document.Add(new SectionElement(new IElement[] {
															new JustifiedTextElement("Le présent formulaire vise à obtenir votre consentement autorisant La Financière agricole du Québec à transmettre vos coordonnées et les documents identifiés à l'Annexe I à la personne que vous identifierez.", standardFont, 1.1F),
															new EmptyRowElement(15),
															new JustifiedTextElement("Ce consentement peut être annulé en tout temps au moyen d'un avis écrit transmis à votre centre de services de La Financière agricole du Québec.", standardFont, 1.1F),
															new EmptyRowElement(10)
														}, "2", "Protection des renseignements personnels", 10));
														// The paragraphs here and in section 3 pass a third
														// argument of 1.1F, which the two other consent
														// forms do not pass.
														document.Add(new EmptyRowElement(40));

														// Consentement

														document.Add(new SectionElement(new IElement[] {
															new JustifiedTextElement($"{string.Format(Paragraphe1, signataire?.PrenomNom, _commonDataManager.Cabinet.RaisonSociale)}", standardFont, 1.1F),
															new EmptyRowElement(15),
															new JustifiedTextElement(Paragraphe2, standardFont, 1.1F),
															new EmptyRowElement(15),
															new SignatureElement(),
														}, "3", "Consentement", 10));

														// Ends page one explicitly, so the image added next
														// starts the second page.
														document.Add(new PageBreakElement());
														// The second page consists only of the
														// ConsentementFadq2 image resource.
														document.Add(new ImageElement(Resources.ConsentementFadq2));
							});
		}

		/// <summary>
		/// Builds the supplier form as four numbered sections: payer details with the tax year, the
		/// postal address of the building, one block per supplier with a running total, and a
		/// signature block. Values missing from the client print as a single space inside shaded
		/// bordered fields.
		/// </summary>
		public PrintTask PrintFournisseurs()
		{
			// ElementBorders takes four sides. The first is None and the other three are
			// SingleThin. This is the border used on every shaded input field.
			var fieldBorders = new ElementBorders(BorderSide.None, BorderSide.SingleThin, BorderSide.SingleThin, BorderSide.SingleThin);
			// Only the second side is drawn. These borders go on the blank cells placed over the
			// Signature and Date labels.
			var signatureBorders = new ElementBorders(BorderSide.None, BorderSide.SingleThin, BorderSide.None, BorderSide.None);
			// Light grey (240, 240, 240) fills every input field so they stand apart from the
			// label text.
			var backColor = Color.FromArgb(240, 240, 240);

			// The task name is the form code, and the same code is repeated in the page header
			// with HorizontalAlignement set to Far.
			return new PrintTask("TP-1086.R.23.12", document =>
			                                       {
													var titleFont = new Font(FontFamily.GenericSansSerif, 14, FontStyle.Bold);
														var subtitleFont = new Font(FontFamily.GenericSansSerif, 11, FontStyle.Bold);
														var noticeFont = new Font(FontFamily.GenericSansSerif, 8);
														var smallFont = new Font(FontFamily.GenericSansSerif, 8);
														var standardFont = new Font(FontFamily.GenericSansSerif, 10);

														// The client is read once per delegate run, and
														// every field below comes from this one reference.
														var entreprise = _entrepriseClientManager.EntrepriseClient;

														// Margins are 50 hundredths of an inch, half an
														// inch, on every side.
														var pageProperties = new PageProperties
														{
															Margins = new System.Drawing.Printing.Margins(50, 50, 50, 50),
														};
														// The header goes in the page properties, not in the
														// body, so it belongs to the page setup passed to
														// PageBreak.
														pageProperties.Header.Add(new TextElement("TP-1086.R.23.12 (2009-10)", smallFont) { HorizontalAlignement = StringAlignment.Far });
														document.PageBreak(pageProperties);
														document.Add(new ImageElement(Resources.RevenuQuebec));
														document.Add(new TextElement("Frais engagés pour réaliser" + Environment.NewLine + "des travaux sur un immeuble", titleFont)
														{
															HorizontalAlignement = StringAlignment.Center,
															VerticalAlignement = StringAlignment.Center
														});
														document.Add(new EmptyRowElement(15));
														// Two notice columns of 0.49 each leave 0.02 of the
														// width unused between them.
														document.Add(new ColumnsElement(new[]
														{
															new ColumnsElement.Column(printWidth:0.49F,
															                          element: new JustifiedTextElement("Ce formulaire s'adresse à toute personne ou à toute société de personnes qui, au cours d’une année d’imposition ou d’un exercice " +
														                                                            "financier, selon le cas, a engagé des frais pour faire réaliser des travaux de rénovation, d’amélioration, d’entretien ou de réparation " +
														                                                            "sur un édifice, une structure ou un terrain situés au Québec et utilisés dans le cadre de l’exploitation d’une entreprise ou en vue " +
														                                                            "d’en tirer un revenu, à titre de propriétaire, de locataire ou d’administrateur." + Environment.NewLine + Environment.NewLine +
														                                                            "Vous devez le joindre, selon le cas, à la déclaration de revenus que vous produisez pour l’année visée, ou à celle d’un membre désigné " +
														                                                            "de la société de personnes pour l’année d’imposition au cours de laquelle s’est terminé l’exercice financier de la société de personnes. " +
														                                                            "Si aucun membre de la société de personnes n’a été désigné pour produire le formulaire, chacun des membres est tenu de le faire.",
														                                                            noticeFont)),
															new ColumnsElement.Column(printWidth:0.49F,
															                          element: new JustifiedTextElement("Même si vous n’avez pas à remplir de déclaration de revenus pour l’année, vous devez produire le formulaire au plus tard le jour où vous " +
														                                                            "devriez produire une telle déclaration si vous aviez un impôt à payer." + Environment.NewLine + Environment.NewLine +
														                                                            "Veuillez fournir les renseignements demandés pour toute personne qui a effectué des travaux, sauf s’il s’agit d’un exploitant d’un " +
														                                                            "réseau de distribution de gaz, de télécommunications ou d’électricité, d’un organisme gouvernemental, d’un de vos employés ou " +
														                                                            "de vous-même." + Environment.NewLine + Environment.NewLine +
														                                                            "Si vous omettez de fournir les renseignements demandés, vous encourez une pénalité de 200 $ pour chaque personne pour laquelle des " +
														                                                            "renseignements n’auront pas été fournis. De même, toute personne qui omet de vous fournir des renseignements s'expose à une pénalité de " +
														                                                            "500 $.",
														                                                            noticeFont)),
														}));
														document.Add(new EmptyRowElement(10));
														document.Add(new JustifiedTextElement("1. La personne exonérée d’impôt en vertu de la Loi sur les impôts n’a pas à produire ce formulaire. Il en est de même pour la " +
														                                      "société dont l’actif (y compris celui de toute société à laquelle elle est associée) pour l’année d’imposition précédente est de " +
														                                      "25 millions $ ou plus.", noticeFont));
														document.Add(new EmptyRowElement(10));
														// An empty 0.75 column pushes the tax-year box to
														// the right. Inside the remaining 0.25, the label
														// takes 0.6 and the value takes 0.4. The value is
														// the year of the current period's end; a period
														// ending on 31 March of a given year prints that
														// year.
														document.Add(new ColumnsElement(new[]{
															new ColumnsElement.Column(0.75F, null),
															new ColumnsElement.Column(0.25F, new ColumnsElement(new[]
															{
																new ColumnsElement.Column(0.6F, new TextElement("Année d'imposition", smallFont)
																{
																	HorizontalAlignement = StringAlignment.Center
																}),
																new ColumnsElement.Column(0.4F, new TextElement(entreprise.Periodes.Courant.Fin.Year.ToString(), standardFont)
																{
																	Borders = fieldBorders,
																	BackColor = backColor,
																	HorizontalAlignement = StringAlignment.Center
																})
															}))
														}));
														document.Add(new EmptyRowElement(5));
														document.Add(new TextElement("1. Renseignements sur le payeur", subtitleFont)
														{
															HorizontalAlignement = StringAlignment.Near,
															VerticalAlignement = StringAlignment.Near
														});
														document.Add(new EmptyRowElement(5));
														// The "Nom" and "Période visée" labels are placed at
														// 0.67 and 0.32, over the value row that follows.
														document.Add(new ColumnsElement(new[]
														{
															new ColumnsElement.Column(0.67F, new TextElement("Nom", smallFont)),
															new ColumnsElement.Column(0.32F, new TextElement("Période visée", smallFont)),
														}));
														// The value row splits as 0.6 + 0.05 + 0.15 + 0.05 +
														// 0.15 = 1.0. The name is upper-cased. The
														// IsNullOrEmpty test also keeps ToUpper from running
														// on a null name, and a single space is printed
														// instead.
														document.Add(new ColumnsElement(new[]{
													new ColumnsElement.Column(0.6F, new TextElement(string.IsNullOrEmpty(entreprise.RaisonSociale) ? " " : entreprise.RaisonSociale.ToUpper(), standardFont)
													{
														Borders = fieldBorders,
														BackColor = backColor,
														HorizontalAlignement = StringAlignment.Center
													}),
													new ColumnsElement.Column(0.05F, new TextElement("du", smallFont)
													{
														HorizontalAlignement = StringAlignment.Center
													}),
													new ColumnsElement.Column(0.15F, new TextElement(entreprise.Periodes.Courant.Debut.ToString("yyyy-MM-dd"), standardFont)
													{
														Borders = fieldBorders,
														BackColor = backColor,
														HorizontalAlignement = StringAlignment.Center
													}),
													new ColumnsElement.Column(0.05F, new TextElement("au", smallFont)
													{
														HorizontalAlignement = StringAlignment.Center
													}),
													new ColumnsElement.Column(0.15F, new TextElement(entreprise.Periodes.Courant.Fin.ToString("yyyy-MM-dd"), standardFont)
													{
														Borders = fieldBorders,
														BackColor = backColor,
														HorizontalAlignement = StringAlignment.Center
													}),
												}));
														document.Add(new EmptyRowElement(5));
														document.Add(new ColumnsElement(new[]
														{
															new ColumnsElement.Column(0.65F, new TextElement("Cochez la case appropriée et inscrivez le numéro demandé", smallFont)),
															new ColumnsElement.Column(0.25F, new TextElement("Numéro d'identification", smallFont)),
															new ColumnsElement.Column(0.10F, new TextElement("Dossier", smallFont))
														}));

														// Each of the four identifier fields starts as a
														// single space. The switch below fills at most one
														// of them, chosen by the legal form. Any legal form
														// the switch does not list leaves all four as
														// spaces.
														var nas = " ";
														var nasPartenaire = " ";
														var providential = " ";
														var fiducie = " ";

														// The owners list is read once and shared by both
														// owner branches of the switch.
														var proprietaires = entreprise.Proprietaires.GetProprietaires();

														switch (entreprise.EntiteJuridique)
														{
															// A business run by one individual prints the first
															// owner's NAS in the "Propriétaire unique" field.
															// With no owners the field stays a space. Cast
															// throws on any owner that is not
															// IProprietaireUnique.
															case EntiteJuridique.Particulier_En_Affaires:
																var proprietaireUnique = proprietaires.Cast<IProprietaireUnique>().FirstOrDefault();
																if (proprietaireUnique != null)
																	nas = (string)proprietaireUnique.NAS;
																break;
															// These four legal forms all print the first
															// partner's SIN, left blank while no partner is
															// entered. Cast throws on any owner that is not
															// IAssocie.
															case EntiteJuridique.Societe_Nom_Collectif:
															case EntiteJuridique.Co_Exploitation:
															case EntiteJuridique.Societe_Participation:
															case EntiteJuridique.Societe_Commandite:
																var associe = proprietaires.Cast<IAssocie>().FirstOrDefault();
																if (associe != null)
																	nasPartenaire = (string)associe.NAS;
																break;
															// A share-capital company prints
															// NumerosProvinciaux.NoIdentSociete in the third
															// field of the right-hand column, beside the
															// "Société" checkbox.
															case EntiteJuridique.Societe_Capital_Action:
																providential = entreprise.NumerosProvinciaux.NoIdentSociete;
																break;
															// A trust prints the same NoIdentSociete number, but
															// in the fourth field, beside the "Fiducie"
															// checkbox.
															case EntiteJuridique.Fiducie:
																fiducie = entreprise.NumerosProvinciaux.NoIdentSociete;
																break;
														}
														document.Add(new EmptyRowElement(4));
														// Three columns are laid out. The left column has
														// two checkbox rows that carry the NAS fields. The
														// middle column has four checkbox rows. The right
														// column has four shaded fields, one facing each
														// middle row. Every checkbox state repeats the
														// legal-form test of the switch, so the box that is
														// checked matches the field that was filled.
														// "Société de personnes" and "Coopérative" are
														// always unchecked, and the first two right-hand
														// fields are always a single space.
														document.Add(new ColumnsElement(new[]
														{
															new ColumnsElement.Column(printWidth:0.37F, element: new ElementContainer()
																	.Add(new ColumnsElement(new[]
																	{
																		new ColumnsElement.Column(0.07F, new CheckboxElement { Checked = (entreprise.EntiteJuridique == EntiteJuridique.Particulier_En_Affaires)}),
																		new ColumnsElement.Column(0.93f, new ElementContainer()
																		.Add(new TextElement("Propriétaire unique", noticeFont))
																		.Add(new ColumnsElement(new[]
																		{
																			new ColumnsElement.Column(0.15F, new TextElement("NAS", noticeFont)),
																			new ColumnsElement.Column(0.85F, new TextElement(nas, standardFont)
																			{
																				Borders = fieldBorders,
																				BackColor = backColor,
																				HorizontalAlignement = StringAlignment.Center
																			}),
																		}
																		)))

																	}))
																	.Add(new EmptyRowElement(4))
																	.Add(new ColumnsElement(new[]
																	{
																		new ColumnsElement.Column(0.07F, new CheckboxElement { Checked = (entreprise.EntiteJuridique == EntiteJuridique.Co_Exploitation || entreprise.EntiteJuridique == EntiteJuridique.Societe_Nom_Collectif || entreprise.EntiteJuridique == EntiteJuridique.Societe_Commandite || entreprise.EntiteJuridique == EntiteJuridique.Societe_Participation) }),
																		new ColumnsElement.Column(0.93f, new ElementContainer()
																		.Add(new TextElement($"Copropriétaire ou société de personne{Environment.NewLine}(5 membres ou moins)", noticeFont))
																		.Add(new ColumnsElement(new[]
																		{
																			new ColumnsElement.Column(0.15F, new TextElement("NAS", noticeFont)),
																			new ColumnsElement.Column(0.85F, new TextElement(nasPartenaire, standardFont)
																			{
																				Borders = fieldBorders,
																				BackColor = backColor,
																				HorizontalAlignement = StringAlignment.Center
																			}),
																		}
																		)))
																	}))
																),
															new ColumnsElement.Column(printWidth:0.13F, element: null),
															new ColumnsElement.Column(printWidth:0.27F,element: new ElementContainer()
																	.Add(new EmptyRowElement(4))
																	.Add(new ColumnsElement(new[]
																	{
																		new ColumnsElement.Column(0.1F, new CheckboxElement { Checked = false }),
																		new ColumnsElement.Column(0.9F, new TextElement("Société de personnes", noticeFont))
																	}))
																	.Add(new EmptyRowElement(4))
																	.Add(new ColumnsElement(new[]
																	{
																		new ColumnsElement.Column(0.1F, new CheckboxElement { Checked = false }),
																		new ColumnsElement.Column(0.9F, new TextElement("Coopérative", noticeFont))
																	}))
																	.Add(new EmptyRowElement(4))
																	.Add(new ColumnsElement(new[]
																	{
																		new ColumnsElement.Column(0.1F, new CheckboxElement { Checked = entreprise.EntiteJuridique == EntiteJuridique.Societe_Capital_Action }),
																		new ColumnsElement.Column(0.9F, new TextElement("Société", noticeFont))
																	}))
																	.Add(new EmptyRowElement(4))
																	.Add(new ColumnsElement(new[]
																	{
																		new ColumnsElement.Column(0.1F, new CheckboxElement { Checked = entreprise.EntiteJuridique == EntiteJuridique.Fiducie }),
																		new ColumnsElement.Column(0.9F, new TextElement("Fiducie", noticeFont))
																	}))
																),
															new ColumnsElement.Column(printWidth:0.34F, element: new ElementContainer()
																	.Add(new EmptyRowElement(5))
																	.Add(new TextElement(" ", standardFont)
																	{
																		Borders = fieldBorders,
																		BackColor = backColor,
																		HorizontalAlignement = StringAlignment.Center
																	})
																	.Add(new EmptyRowElement(5))
																	.Add(new TextElement(" ", standardFont)
																	{
																		Borders = fieldBorders,
																		BackColor = backColor,
																		HorizontalAlignement = StringAlignment.Center
																	})
																	.Add(new EmptyRowElement(5))
																	.Add(new TextElement(providential, standardFont)
																	{
																		Borders = fieldBorders,
																		BackColor = backColor,
																		HorizontalAlignement = StringAlignment.Center
																	})
																	.Add(new EmptyRowElement(5))
																	.Add(new TextElement(fiducie, standardFont)
																	{
																		Borders = fieldBorders,
																		BackColor = backColor,
																		HorizontalAlignement = StringAlignment.Center
																	}))
														}));
														document.Add(new EmptyRowElement(20));
														document.Add(new TextElement("2. Adresse postale de l'immeuble", subtitleFont)
														{
															HorizontalAlignement = StringAlignment.Near,
															VerticalAlignement = StringAlignment.Near
														});
														document.Add(new EmptyRowElement(5));

														// The postal address of the building is taken from
														// the client's own contact address.
														var address = entreprise.InformationContact.Adresse;

														// Street number and street name stay a single space
														// when AdresseLigne1 is null or empty. City and
														// postal code fall back to a space in the same way.
														var streetNumber = " ";
														var streetName = " ";
														var city = string.IsNullOrEmpty(address.Ville) ? " " : address.Ville;
														var zipCode = string.IsNullOrEmpty(address.CodePostal) ? " " : address.CodePostal;

														if (!string.IsNullOrEmpty(address.AdresseLigne1))
														{
															// The result of StringUtils.GetDigits is used as the
															// street number.
															streetNumber = StringUtils.GetDigits(address.AdresseLigne1);
															// The number is removed from the line with Replace,
															// which removes every occurrence, and then each ", "
															// is removed. For example, if GetDigits returns
															// "123" for "123, rue Principale", the name becomes
															// "rue Principale". If it returns an empty string,
															// the whole line is kept and only ", " is removed.
															streetName = (streetNumber.Length > 0 ? address.AdresseLigne1.Replace(streetNumber, "") : address.AdresseLigne1).Replace(", ", "");
														}

														document.Add(new ColumnsElement(new[]
														{
															new ColumnsElement.Column(0.13F, new TextElement("Numéro", smallFont)),
															new ColumnsElement.Column(0.40F, new TextElement("Rue, case postale", smallFont)),
															new ColumnsElement.Column(0.35F, new TextElement("Ville, village ou municipalité", smallFont)),
															new ColumnsElement.Column(0.12F, new TextElement("Code postal", smallFont))
														}));

														document.Add(new ColumnsElement(new[]
														{
													new ColumnsElement.Column(0.13F, new TextElement(streetNumber, standardFont)
													{
														Borders = fieldBorders,
														BackColor = backColor,
														HorizontalAlignement = StringAlignment.Center
													}),
													new ColumnsElement.Column(0.40F, new TextElement(streetName, standardFont)
													{
														Borders = fieldBorders,
														BackColor = backColor,
														HorizontalAlignement = StringAlignment.Center
													}),
													new ColumnsElement.Column(0.35F, new TextElement(city, standardFont)
													{
														Borders = fieldBorders,
														BackColor = backColor,
														HorizontalAlignement = StringAlignment.Center
													}),
													new ColumnsElement.Column(0.12F, new TextElement(zipCode, standardFont)
													{
														Borders = fieldBorders,
														BackColor = backColor,
														HorizontalAlignement = StringAlignment.Center
													}),
												}));
														document.Add(new EmptyRowElement(20));
														document.Add(new TextElement("3. Renseignements sur la personne ou l'entreprise ayant réalisé les travaux", subtitleFont)
														{
															HorizontalAlignement = StringAlignment.Near,
															VerticalAlignement = StringAlignment.Near
														});
														document.Add(new EmptyRowElement(5));

														// ToList materializes the suppliers once, so the
														// per-supplier blocks and the total below work from
														// the same items.
														var fournisseurs = entreprise.FournisseursTravaux.ToList();

														// Each pass prints one supplier block: the name,
														// then the address with its postal code, then NAS,
														// TVQ and the amount.
														for (var i = 0; i < fournisseurs.Count; i++)
														{
															var fournisseur = fournisseurs[i];

															// Every supplier after the first is wrapped in an
															// OpenUnbreakableSection and CloseUnbreakableSection
															// pair. The first block follows the section title
															// directly. The open call and the matching close
															// below test the same condition, so calls stay
															// paired.
															if (i != 0)
																document.OpenUnbreakableSection(false, 1F,1F);

															document.Add(new TextElement("Nom", smallFont));
															document.Add(new TextElement(fournisseur.Fournisseur.NomFournisseur, standardFont)
															{
																Borders = fieldBorders,
																BackColor = backColor
															});
															document.Add(new EmptyRowElement(5));

															// The address line joins AdresseLigne1, Ville and
															// Region with ", ". A null part becomes empty text,
															// but its commas remain.
															var adresse = fournisseur.Fournisseur.InformationContact.Adresse;
															document.Add(new ColumnsElement(new[]
															{
																new ColumnsElement.Column(0.88F, new TextElement("Adresse postale", smallFont)),
																new ColumnsElement.Column(0.12F, new TextElement("Code postal", smallFont))
															}));
															document.Add(new ColumnsElement(new[]
															{
														new ColumnsElement.Column(0.88F,new TextElement($"{adresse.AdresseLigne1}, {adresse.Ville}, {adresse.Region}", standardFont)
														{
															Borders = fieldBorders,
															BackColor = backColor
														}),
														new ColumnsElement.Column(0.12F, new TextElement(adresse.CodePostal, standardFont)
														{
															Borders = fieldBorders,
															BackColor = backColor,
															HorizontalAlignement = StringAlignment.Center
														}),
													}));
															document.Add(new EmptyRowElement(5));

															// Only one of the two identifiers is filled for each
															// supplier, and the other stays a single space.
															var nasFournisseur = " ";
															var tvq = " ";

															// An Entreprise supplier is read as
															// EntrepriseFournisseur for its TVQ number. Any
															// other supplier type is read as PersonneFournisseur
															// for its NAS.
															if (fournisseur.Fournisseur.FournisseurType == FournisseurType.Entreprise)
																tvq = (fournisseur.Fournisseur as EntrepriseFournisseur).TVQ;
															else
																nasFournisseur = (string) (fournisseur.Fournisseur as PersonneFournisseur).NAS;

															// The label columns are 0.29, 0.40 and 0.30 and
															// match the value row below. The amount label is
															// right-aligned with Far.
															document.Add(new ColumnsElement(new[]
															{
																new ColumnsElement.Column(0.29F, new TextElement("Numéro d'assurance sociale (s'il y a lieu)", smallFont)),
																new ColumnsElement.Column(0.40F, new TextElement("Numéro d'identification au fichier de la TVQ (s'il y a lieu)", smallFont)
																{
																	HorizontalAlignement = StringAlignment.Center
																}),
																new ColumnsElement.Column(0.30F, new TextElement("Somme payée ou à payer pour les travaux", smallFont)
																{
																	HorizontalAlignement = StringAlignment.Far
																})
															}));
															// The amount is printed with Montant's own ToString,
															// without extra formatting.
															document.Add(new ColumnsElement(new[]
															{
														new ColumnsElement.Column(0.29F, new TextElement(nasFournisseur, standardFont)
														{
															Borders = fieldBorders,
															BackColor = backColor
														}),
														new ColumnsElement.Column(0.40F, new TextElement(tvq, standardFont)
														{
															Borders = fieldBorders,
															BackColor = backColor
														}),
														new ColumnsElement.Column(0.30F, new TextElement(fournisseur.Montant.ToString(), standardFont)
														{
															Borders = fieldBorders,
															BackColor = backColor
														}),
													}));

															// Closes the section opened for this supplier, under
															// the same i != 0 test.
															if (i != 0)
																document.CloseUnbreakableSection();
														}

														document.Add(new EmptyRowElement(20));
														// The total starts from Montant.Zero and adds each
														// supplier's Montant with +. With no suppliers, it
														// prints Montant.Zero. For amounts of 100 and 250,
														// it prints 350 in Montant's format.
														document.Add(new ColumnsElement(new[]
														{
															new ColumnsElement.Column(0.70f, new TextElement("Total des sommes payées ou à payer pour les travaux", smallFont)
															{
																HorizontalAlignement = StringAlignment.Far
															}),
															new ColumnsElement.Column(0.30f, new TextElement(fournisseurs.Aggregate(Montant.Zero, (a, b) => a + b.Montant).ToString(), standardFont)
															{
																Borders = fieldBorders,
																BackColor = backColor,
																HorizontalAlignement = StringAlignment.Center
															})
														}));
														document.Add(new EmptyRowElement(20));
														// The signature title, the declaration and both
														// signature rows are opened as one unbreakable
														// section, which is closed at the end of the
														// delegate.
														document.OpenUnbreakableSection(false, 1F,1F);
														document.Add(new TextElement("4. Signature", subtitleFont)
														{
															HorizontalAlignement = StringAlignment.Near,
															VerticalAlignement = StringAlignment.Near
														});
														document.Add(new EmptyRowElement(5));
														document.Add(new JustifiedTextElement("Je déclare que les renseignements fournis sur ce formulaire et dans les documents joints sont, à ma connaissance, exacts et complets", smallFont));
														document.Add(new EmptyRowElement(35));

														// Three blank cells with only one side drawn (0.5,
														// 0.2 and 0.25) form the lines written on above the
														// labels.
														document.Add(new ColumnsElement(new[]
														{
															new ColumnsElement.Column(0.5F, new TextElement(" ", standardFont)
															{
																Borders = signatureBorders
															}),
															new ColumnsElement.Column(0.2F, new TextElement(" ", standardFont)
															{
																Borders = signatureBorders
															}),
															new ColumnsElement.Column(0.25F, new TextElement(" ", standardFont)
															{
																Borders = signatureBorders
															}),
														}));
														// The labels use the same 0.5 and 0.2 widths, and
														// split the last 0.25 into "Ind. rég." at 0.10 and
														// "Téléphone" at 0.15. This makes both rows 0.95
														// wide.
														document.Add(new ColumnsElement(new[]
													{
														new ColumnsElement.Column(0.5F, new TextElement("Signature", smallFont)
														{
															HorizontalAlignement = StringAlignment.Center
														}),
														new ColumnsElement.Column(0.20F, new TextElement("Date", smallFont)
														{
															HorizontalAlignement = StringAlignment.Center
														}),
														new ColumnsElement.Column(0.10F, new TextElement("Ind. rég.", smallFont)
														{
															HorizontalAlignement = StringAlignment.Center
														}),
														new ColumnsElement.Column(0.15F, new TextElement("Téléphone", smallFont)
														{
															HorizontalAlignement = StringAlignment.Center
														})
													}));
														// Closes the signature section opened before "4.
														// Signature", and is the last call of the delegate.
														document.CloseUnbreakableSection();
							});
		}
	}
}
