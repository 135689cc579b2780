/*
 * Builds the catalogue of note documents for the financial statements as static Document
 * instances, each made from a key string and a display title. NotesComplementaires is the only one
 * given page settings here, taken from a private portrait PageSettings object with fixed margins.
 * Every NC_ entry is built with just a key and a title, and nothing else about its layout is set
 * in this class. Because these are static readonly fields, each is created once when the class is
 * first used, and every caller shares that same instance.
 */
using System.Drawing.Printing;
using ZENBELIO.Documents;

namespace ZENBELIO.Core.Documents.Etats
{
	/// <summary>
	/// Holds only static fields, so it cannot be instantiated and is reached only through its
	/// members' names.
	/// </summary>
	public static class NoteTypes
	{
		/// <summary>
		/// Margins are in hundredths of an inch, in the order left, right, top and bottom, so this
		/// gives 1 inch at the sides and bottom and 0.75 inch at the top. This field must stay
		/// declared above NotesComplementaires, because static initializers run in textual order
		/// and moving it below would leave it null when that document is built.
		/// </summary>
		private static readonly PageSettings DefaultPageSettings = new PageSettings()
																	   {
																		   Landscape = false,
																		   Margins = new Margins(100, 100, 75, 100),
																	   };
		/// <summary>
		/// Top-level notes document whose title is in mixed case, unlike the upper-case NC_
		/// headings below. It is the only entry here whose PageSettings is assigned.
		/// </summary>
		public static readonly Document NotesComplementaires = new Document("NotesComplementaires", "Notes complémentaires") {PageSettings = DefaultPageSettings};

		/// <summary>
		/// Each NC_ entry pairs a key, which mostly repeats the field name, with the upper-case
		/// French heading shown for that note. Look a document up by its key string exactly as
		/// written, since a few keys differ from their field names.
		/// </summary>
		public static readonly Document NC_Acquisition_Entreprise = new Document("NC_Acquisition_Entreprise", "ACQUISITION D'ENTREPRISE");
		public static readonly Document NC_Actifs_Financiers_Echeance = new Document("NC_Actifs_Financiers_Echeance", "ACTIFS FINANCIERS DÉTENUS JUSQU'À LEUR ÉCHÉANCE");
		public static readonly Document NC_Actifs_Financiers_Fins_Transaction = new Document("NC_Actifs_Financiers_Fins_Transaction", "ACTIFS FINANCIERS DÉTENUS À DES FINS DE TRANSACTION");
		public static readonly Document NC_Actifs_Financiers_Vente = new Document("NC_Actifs_Financiers_Vente", "ACTIFS FINANCIERS DISPONIBLES À LA VENTE");
		public static readonly Document NC_Actifs_Incorporels = new Document("NC_Actifs_Incorporels", "ACTIFS INCORPORELS");
		/// <summary>
		/// The title holds literal double quotes around XX, escaped in the C# string, so they show
		/// in the heading as written.
		/// </summary>
		public static readonly Document NC_Actions_Categorie = new Document("NC_Actions_Categorie", "ACTIONS DE CATÉGORIE \"XX\"");
		/// <summary>
		/// The three-column additional note comes in three copies with different keys and numbered
		/// titles, so each copy is a separate Document.
		/// </summary>
		public static readonly Document NC_Additionnelle_3Col = new Document("NC_Additionnelle_3Col", "NOTE ADDITIONNELLE (3 Col.)");
		/// <summary>
		/// This key and the next use a space before the digit, not the underscore found in the
		/// field name and in the 5Col_2 key, so lookups must match that exact spelling.
		/// </summary>
		public static readonly Document NC_Additionnelle_3Col_2 = new Document("NC_Additionnelle_3Col 2", "NOTE ADDITIONNELLE (3 Col.) (2)");
		public static readonly Document NC_Additionnelle_3Col_3 = new Document("NC_Additionnelle_3Col 3", "NOTE ADDITIONNELLE (3 Col.) (3)");
		/// <summary>
		/// The five-column variants are told apart here only by key and title: a plain one, a
		/// second copy, one with a total and a double note. Their column layouts are not set in
		/// this class.
		/// </summary>
		public static readonly Document NC_Additionnelle_5Col = new Document("NC_Additionnelle_5Col", "NOTE ADDITIONNELLE (5 Col.)");
		public static readonly Document NC_Additionnelle_5Col_2 = new Document("NC_Additionnelle_5Col_2", "NOTE ADDITIONNELLE (5 Col.) (2)");
		public static readonly Document NC_Additionnelle_5Col_Total = new Document("NC_Additionnelle_5Col_Total", "NOTE ADDITIONNELLE (5 Col. avec total)");
		public static readonly Document NC_Additionnelle_Double_5Col_Total = new Document("NC_Additionnelle_Double_5Col_Total", "NOTE ADDITIONNELLE (note double avec 5 Col)");
		public static readonly Document NC_Additionnelle_Texte = new Document("NC_Additionnelle_Texte", "NOTE ADDITIONNELLE (texte)");
		public static readonly Document NC_Aide_Gouvernementale = new Document("NC_Aide_Gouvernementale", "AIDE GOUVERNEMENTALE");
		public static readonly Document NC_Apports_Reportes = new Document("NC_Apports_Reportes", "APPORTS REPORTÉS");
		public static readonly Document NC_Autres_Element_Actif = new Document("NC_Autres_Element_Actif", "AUTRES ÉLÉMENTS D'ACTIF");
		public static readonly Document NC_Avances_Actionnaires = new Document("NC_Avances_Actionnaires", "AVANCES AUX ACTIONNAIRES");
		public static readonly Document NC_Benefices_Non_Repartis = new Document("NC_Benefices_Non_Repartis", "BÉNÉFICES NON RÉPARTIS");
		public static readonly Document NC_Biens_Loue_Contrats_Location_Acquisition = new Document("NC_Biens_Loue_Contrats_Location_Acquisition", "BIENS LOUÉS EN VERTU DE CONTRATS DE LOCATION-ACQUISITION");
		public static readonly Document NC_Capital_Actions = new Document("NC_Capital_Actions", "CAPITAL-ACTIONS");
		public static readonly Document NC_Changement_Denomination_Sociale = new Document("NC_Changement_Denomination_Sociale", "CHANGEMENT DE DÉNOMINATION SOCIALE");
		/// <summary>
		/// There are two prior-year figures notes, and the second one's title marks those figures
		/// as unverified.
		/// </summary>
		public static readonly Document NC_Chiffres_Exercice_Precedent = new Document("NC_Chiffres_Exercice_Precedent", "CHIFFRES DE L'EXERCICE PRÉCÉDENT");
		public static readonly Document NC_Chiffres_Exercice_Precedent_Non_Verifie = new Document("NC_Chiffres_Exercice_Precedent_Non_Verifie", "CHIFFRES DE L'EXERCICE PRÉCÉDENT NON VÉRIFIÉS");
		public static readonly Document NC_Commissions_Nettes = new Document("NC_Commissions_Nettes", "COMMISSIONS NETTES");
		public static readonly Document NC_Continuite_Exploitation = new Document("NC_Continuite_Exploitation", "CONTINUITÉ DE L'EXPLOITATION");
		public static readonly Document NC_Creances = new Document("NC_Creances", "CRÉANCES");
		public static readonly Document NC_Crediteurs = new Document("NC_Crediteurs", "CRÉDITEURS");
		public static readonly Document NC_Cumul_Autre_Element_Resultat_Etendu = new Document("NC_Cumul_Autre_Element_Resultat_Etendu", "CUMUL DES AUTRES ÉLÉMENTS DU RÉSULTAT ÉTENDU");
		public static readonly Document NC_Dependance_Economique = new Document("NC_Dependance_Economique", "DÉPENDANCE ÉCONOMIQUE");
		public static readonly Document NC_Dettes_Long_Terme = new Document("NC_Dettes_Long_Terme", "DETTE À LONG TERME");
		public static readonly Document NC_Ecart_Acquisition = new Document("NC_Ecart_Acquisition", "ÉCART D'ACQUISITION");
		public static readonly Document NC_Effet_A_Recevoir = new Document("NC_Effet_A_Recevoir", "EFFET À RECEVOIR");
		public static readonly Document NC_Elements_Extraordinaires = new Document("NC_Elements_Extraordinaires", "ÉLÉMENTS EXTRAORDINAIRES");
		public static readonly Document NC_Emprunt_Bancaire = new Document("NC_Emprunt_Bancaire", "EMPRUNT BANCAIRE");
		public static readonly Document NC_Engagements_Contractuels = new Document("NC_Engagements_Contractuels", "ENGAGEMENTS CONTRACTUELS");
		public static readonly Document NC_Evenements_Posterieurs_Bilan = new Document("NC_Evenements_Posterieurs_Bilan", "ÉVÉNEMENT POSTÉRIEUR À LA DATE DU BILAN");
		public static readonly Document NC_Eventualites = new Document("NC_Eventualites", "ÉVENTUALITÉS");
		public static readonly Document NC_Flux_Tresorie = new Document("NC_Flux_Tresorie", "FLUX DE TRÉSORERIE");
		public static readonly Document NC_FraisPayesAvance = new Document("NC_FraisPayesAvance", "FRAIS PAYÉS D'AVANCE");
		public static readonly Document NC_Immobilisations_Corporelles = new Document("NC_Immobilisations_Corporelles", "IMMOBILISATIONS CORPORELLES");
		public static readonly Document NC_Impot_Remboursable_Titre_Dividendes = new Document("NC_Impot_Remboursable_Titre_Dividendes", "IMPÔT REMBOURSABLE AU TITRE DE DIVIDENDES");
		public static readonly Document NC_Impots_Sur_Benefices = new Document("NC_Impots_Sur_Benefices", "IMPÔTS SUR LES BÉNÉFICES");
		/// <summary>
		/// The future-income-tax asset or liability note sits next to the income-tax note instead
		/// of in key order.
		/// </summary>
		public static readonly Document NC_Actif_Passif_Impots_Futurs = new Document("NC_Actif_Passif_Impots_Futurs", "ACTIF (PASSIF) D'IMPÔTS FUTURS");
		public static readonly Document NC_Instruments_Financiers = new Document("NC_Instruments_Financiers", "INSTRUMENTS FINANCIERS");
		public static readonly Document NC_Insuffisances_Tresorie_Equivalents = new Document("NC_Insuffisances_Tresorie_Equivalents", "INSUFFISANCES DE LA TRÉSORERIE ET ÉQUIVALENTS DE TRÉSORERIE");
		public static readonly Document NC_Materiel_Destine_Location = new Document("NC_Materiel_Destine_Location", "MATÉRIEL DESTINÉ À LA LOCATION");
		/// <summary>
		/// The key leaves out the underscore between Conventions and Comptables that the field name
		/// has, and the title says MÉTHODES rather than CONVENTIONS. A search by key must use
		/// NC_Modification_ConventionsComptables.
		/// </summary>
		public static readonly Document NC_Modification_Conventions_Comptables = new Document("NC_Modification_ConventionsComptables", "MODIFICATION DE MÉTHODES COMPTABLES");
		public static readonly Document NC_Modification_Future_Conventions_Comptables = new Document("NC_Modification_Future_Conventions_Comptables", "MODIFICATION FUTURE DE CONVENTIONS COMPTABLES");
		public static readonly Document NC_Obligations_Contrats_Location_Acquisition = new Document("NC_Obligations_Contrats_Location_Acquisition", "OBLIGATIONS DÉCOULANT DE CONTRATS DE LOCATION-ACQUISITION");
		public static readonly Document NC_Operations_Entre_Apparentes = new Document("NC_Operations_Entre_Apparentes", "OPÉRATIONS ENTRE APPARENTÉS");
		/// <summary>
		/// It has the same title as NC_Operations_Entre_Apparentes, so only the key tells the two
		/// documents apart.
		/// </summary>
		public static readonly Document NC_Operations_Entre_Apparentes_V2 = new Document("NC_Operations_Entre_Apparentes_V2", "OPÉRATIONS ENTRE APPARENTÉS");
		public static readonly Document NC_Operations_Non_Monetaires = new Document("NC_Operations_Non_Monetaires", "OPÉRATIONS NON MONÉTAIRES");
		public static readonly Document NC_Passif_Eventuel_Situation_Fiscale = new Document("NC_Passif_Eventuel_Situation_Fiscale", "PASSIF ÉVENTUEL ET SITUATION FISCALE");
		public static readonly Document NC_Passif_Titre_Prestation_Constituees = new Document("NC_Passif_Titre_Prestation_Constituees", "PASSIF AU TITRE DE PRESTATIONS CONSTITUÉES");
		/// <summary>
		/// The placement notes form a family covering general, subsidiary, joint-venture,
		/// significant-influence and temporary investments, each with its own key.
		/// </summary>
		public static readonly Document NC_Placements = new Document("NC_Placements", "PLACEMENTS");
		public static readonly Document NC_PlacementsFiliale = new Document("NC_PlacementsFiliale", "PLACEMENTS FILIALE");
		public static readonly Document NC_PlacementsCoEntreprise = new Document("NC_PlacementsCoEntreprise", "PLACEMENTS DANS UNE COENTREPRISE");
		public static readonly Document NC_PlacementsSousInfluence = new Document("NC_PlacementsSousInfluence", "PLACEMENTS DANS UNE SOCIÉTÉ SOUS INFLUENCE");
		public static readonly Document NC_Placements_Temporaires = new Document("NC_Placements_Temporaires", "PLACEMENTS TEMPORAIRES");
		/// <summary>
		/// The key says Conventions while the title says MÉTHODES COMPTABLES, the same pairing as
		/// the accounting-method change note.
		/// </summary>
		public static readonly Document NC_Principales_Conventions_Comptables = new Document("NC_Principales_Conventions_Comptables", "PRINCIPALES MÉTHODES COMPTABLES");
		public static readonly Document NC_Provisions_Garanties = new Document("NC_Provisions_Garanties", "PROVISIONS POUR GARANTIES");
		public static readonly Document NC_Redressement_Exercices_Anterieurs = new Document("NC_Redressement_Exercices_Anterieurs", "REDRESSEMENT SUR EXERCICES ANTÉRIEURS");
		public static readonly Document NC_Regles_Comptables = new Document("NC_Regles_Comptables", "RÈGLES COMPTABLES");
		public static readonly Document NC_Report_Pertes = new Document("NC_Report_Pertes", "REPORT DE PERTES");
		public static readonly Document NC_Revision_Estimations_Comptables = new Document("NC_Revision_Estimations_Comptables", "RÉVISION D'ESTIMATIONS COMPTABLES");
		public static readonly Document NC_Status_Constitutifs_Nature_Activites = new Document("NC_Status_Constitutifs_Nature_Activites", "STATUTS CONSTITUTIFS ET NATURE DES ACTIVITÉS");
		public static readonly Document NC_Stocks = new Document("NC_Stocks", "STOCKS");
		public static readonly Document NC_Subventions_Reportees = new Document("NC_Subventions_Reportees", "SUBVENTIONS REPORTÉES");
		public static readonly Document NC_Troupeau_Reproducteur = new Document("NC_Troupeau_Reproducteur", "TROUPEAU REPRODUCTEUR");
		public static readonly Document NC_Variation_Elements_Hors_Caisse_Fond_Roulement = new Document("NC_Variation_Elements_Hors_Caisse_Fond_Roulement", "VARIATION NETTE DES ÉLÉMENTS HORS CAISSE DU FONDS DE ROULEMENT");
		/// <summary>
		/// This last entry comes after the alphabetical run and is the note on the impact of
		/// changing the accounting framework.
		/// </summary>
		public static readonly Document NC_Impact_Changement_Referentiel_Comptable = new Document("NC_Impact_Changement_Referentiel_Comptable", "IMPACT DU CHANGEMENT DE RÉFÉRENTIEL COMPTABLE");
	}
}
