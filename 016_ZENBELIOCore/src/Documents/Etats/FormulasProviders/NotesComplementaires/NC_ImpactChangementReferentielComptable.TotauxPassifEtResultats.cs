/*
 * Builds the formulas behind a note that sets balance-sheet liabilities and equity, and the income
 * statement, as first reported beside their restatement under the NCECF. Each formula is a lambda
 * that does its work only when the report evaluates it. Title formulas uppercase a section or
 * account label taken from Chiffrier. "Total" formulas take a comparative amount from Chiffrier
 * through Comparatif2. The "Totaux" and "Comparatif" formulas read the "Initial" and "Variation"
 * cells of one row of this same note's Etat grid and add them, and several of them depend on the
 * enterprise's EntiteJuridique.
 */
using Commons;
using ZENBELIO.Data;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public partial class NC_ImpactChangementReferentielComptable
    {
    /// <summary>
    /// Restated current liabilities: adds the "Initial" and "Variation" cells of the "Passif CT"
    /// row under "Main.Bilan.Passif". For example, 1 000 initial and -150 variation gives 850. The
    /// cells are looked up each time the formula runs, so the result always follows the grid's
    /// current values.
    /// </summary>
    AppliedValueFormula<Montant> detteTotale => () =>
				{
					ICell dettelt = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Passif CT", "Initial");
				ICell varDDettelt = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Passif CT", "Variation");
					return dettelt.GetValue<Montant>() + varDDettelt.GetValue<Montant>();
				};

			/// <summary>
			/// Uppercased section label for ObligationLocAcq, used as the heading of the
			/// lease-obligation row.
			/// </summary>
			AppliedValueFormula<string> obligationTitreU => () => Chiffrier.LibelleSection(ObligationLocAcq).ToUpper();
			/// <summary>
			/// Restated lease obligations, made the same way: Initial plus Variation of the
			/// "Obligations location acquisition" row.
			/// </summary>
			AppliedValueFormula<Montant> obligationTotale => () =>
				{
					ICell obligt = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Obligations location acquisition", "Initial");
				ICell varOblit = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Obligations location acquisition", "Variation");
					return obligt.GetValue<Montant>() + varOblit.GetValue<Montant>();
				};

			/// <summary>
			/// Restated long-term debt: Initial plus Variation of the "Dette LT" row.
			/// </summary>
			AppliedValueFormula<Montant> detteltTotale => () =>
				{
					ICell dettelt = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Dette LT", "Initial");
				ICell varDelt = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Dette LT", "Variation");
					return dettelt.GetValue<Montant>() + varDelt.GetValue<Montant>();
				};


			/// <summary>
			/// Heading for section "s283000", taken from the chiffrier label and uppercased so it
			/// matches the other captions.
			/// </summary>
			AppliedValueFormula<string> actionsTitreU => () => Chiffrier.LibelleSection("s283000").ToUpper();

			/// <summary>
			/// Restated "Actions categorie" row: Initial plus Variation.
			/// </summary>
			AppliedValueFormula<Montant> actionsTotaux => () =>
				{
					ICell actInital = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Actions categorie", "Initial");
				ICell varAct = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Actions categorie", "Variation");
					return actInital.GetValue<Montant>() + varAct.GetValue<Montant>();
				};

			/// <summary>
			/// Heading for section "s285000".
			/// </summary>
			AppliedValueFormula<string> reportTitleU => () => Chiffrier.LibelleSection("s285000").ToUpper();

			/// <summary>
			/// Restated deferred-grant row ("Subvention reportee"): Initial plus Variation.
			/// </summary>
			AppliedValueFormula<Montant> reportTotal => () =>
				{
					ICell reportSubv = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Subvention reportee", "Initial");
				ICell varReportSubv = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Subvention reportee", "Variation");
					return reportSubv.GetValue<Montant>() + varReportSubv.GetValue<Montant>();
				};

			/// <summary>
			/// Heading for section "s288000".
			/// </summary>
			AppliedValueFormula<string> provisionTitreU => () => Chiffrier.LibelleSection("s288000").ToUpper();

			/// <summary>
			/// Restated warranty-provision row: Initial plus Variation of "Provisions pour
			/// garanties".
			/// </summary>
			AppliedValueFormula<Montant> provisionTotal => () =>
				{
					ICell provisionGarant = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Provisions pour garanties", "Initial");
				ICell varprovisionGarant = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Provisions pour garanties", "Variation");
					return provisionGarant.GetValue<Montant>() + varprovisionGarant.GetValue<Montant>();
				};

			/// <summary>
			/// Heading for section "s288900"; unlike the other title members, its name has no "U"
			/// suffix.
			/// </summary>
			AppliedValueFormula<string> passifUmoyenTitre => () => Chiffrier.LibelleSection("s288900").ToUpper();

			/// <summary>
			/// Restated "Passif prestation" row: Initial plus Variation.
			/// </summary>
			AppliedValueFormula<Montant> passifUmoyenTotal => () =>
				{
					ICell passifUmoyenInital = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Passif prestation", "Initial");
				ICell varPassifUmoyen = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Passif prestation", "Variation");
					return passifUmoyenInital.GetValue<Montant>() + varPassifUmoyen.GetValue<Montant>();
				};

			/// <summary>
			/// Heading for section "s289100".
			/// </summary>
			AppliedValueFormula<string> impotsFutursPasifLTTitreU => () => Chiffrier.LibelleSection("s289100").ToUpper();

			/// <summary>
			/// Comparative long-term future income tax amount, used only for
			/// Societe_Capital_Action. Every other legal form gets Montant.Zero, so the row is
			/// empty for them.
			/// </summary>
			AppliedValueFormula<Montant> impotsFutursPasifLTTotal => () =>
				{
					return Entreprise.EntiteJuridique == EntiteJuridique.Societe_Capital_Action ? Chiffrier.Comparatif2(ImpotsFutursPassifLt) : Montant.Zero;
				};

			/// <summary>
			/// Restated "Impots futurs passif LT" row. It reads the grid cells and does not check
			/// the legal form, unlike the Total just above it.
			/// </summary>
			AppliedValueFormula<Montant> impotsFutursPasifLTTotaux => () =>
				{
					ICell impotsPasifLT = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Impots futurs passif LT", "Initial");
				ICell varImpotsPassifLT = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Impots futurs passif LT", "Variation");
					return impotsPasifLT.GetValue<Montant>() + varImpotsPassifLT.GetValue<Montant>();
				};

			/// <summary>
			/// Equity caption for entities that are not share-capital companies, which return an
			/// empty string because their equity appears through the section4–section6 rows. The
			/// first legal form that matches picks the wording, and a form not listed gives an
			/// empty wording. " NÉGATIFS" is then added when the Initial "Capitaux propres autres"
			/// cell is below zero. For example, Fiducie with -500 gives "CAPITAL DES FIDUCIAIRES
			/// NÉGATIFS". The cell is read only after the early return.
			/// </summary>
			AppliedValueFormula<string> section3 => () =>
				{
					if (Entreprise.EntiteJuridique == EntiteJuridique.Societe_Capital_Action)
					{
						return string.Empty;
					}
					ICell capitalProprietaireInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan", "Capitaux propres autres", "Initial");
					return $"{(Entreprise.EntiteJuridique == EntiteJuridique.Co_Exploitation ? "CAPITAL DES COPROPRIÉTAIRES" : Entreprise.EntiteJuridique == EntiteJuridique.Fiducie ? "CAPITAL DES FIDUCIAIRES" :  Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? "ACTIFS NETS" : Entreprise.EntiteJuridique == EntiteJuridique.Particulier_En_Affaires ? "CAPITAL DU PROPRIÉTAIRE" : (Entreprise.EntiteJuridique == EntiteJuridique.Societe_Nom_Collectif) || (Entreprise.EntiteJuridique == EntiteJuridique.Societe_Commandite) ? "CAPITAL DES ASSOCIÉS" : Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? "CAPITAL DES COPROPRIÉTAIRES" : Entreprise.EntiteJuridique == EntiteJuridique.Succession ? "CAPITAL DES HÉRITIERS" : string.Empty)}{(capitalProprietaireInitial.GetValue<Montant>() < Montant.Zero ? " NÉGATIFS" : string.Empty)}";
				};

			/// <summary>
			/// Comparative equity amount for entities that are not share-capital companies.
			/// Share-capital companies get zero, Particulier_En_Affaires reads section "s300000",
			/// and every other form reads "s310000".
			/// </summary>
			AppliedValueFormula<Montant> section3bTotal => () =>
				{
					return Entreprise.EntiteJuridique == EntiteJuridique.Societe_Capital_Action ? Montant.Zero : Entreprise.EntiteJuridique == EntiteJuridique.Particulier_En_Affaires ? Chiffrier.Comparatif2("s300000") : Chiffrier.Comparatif2("s310000");
				};

			/// <summary>
			/// Restated "Capitaux propres autres" row. It sits under "Main.Bilan" rather than
			/// "Main.Bilan.Passif" or "Main.Bilan.Capitaux propres", so the cell path must be kept
			/// exactly as written.
			/// </summary>
			AppliedValueFormula<Montant> section3Totaux => () =>
				{
					ICell capitalProprietaireInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan", "Capitaux propres autres", "Initial");
				ICell varCapitalProprietaire = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan", "Capitaux propres autres", "Variation");
					return capitalProprietaireInitial.GetValue<Montant>() + varCapitalProprietaire.GetValue<Montant>();
				};

			/// <summary>
			/// Heading for the share-capital section, named by CapitalActionsSection.
			/// </summary>
			AppliedValueFormula<string> section4 => () => Chiffrier.LibelleSection(CapitalActionsSection).ToUpper();

			/// <summary>
			/// Comparative share capital, used only for Societe_Capital_Action; other forms get
			/// zero. This mirrors section3bTotal, which zeroes the opposite case.
			/// </summary>
			AppliedValueFormula<Montant> section4Total => () => Entreprise.EntiteJuridique == EntiteJuridique.Societe_Capital_Action ?
					Chiffrier.Comparatif2(CapitalActionsSection) :
					Montant.Zero;

			/// <summary>
			/// Restated "Capital-actions" row under "Main.Bilan.Capitaux propres": Initial plus
			/// Variation.
			/// </summary>
			AppliedValueFormula<Montant> section4Totaux => () =>
				{
					ICell capitalActionsInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Capitaux propres", "Capital-actions", "Initial");
				ICell varCapitalActions = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Capitaux propres", "Capital-actions", "Variation");
					return capitalActionsInitial.GetValue<Montant>() + varCapitalActions.GetValue<Montant>();
				};

			/// <summary>
			/// Heading for the retained-earnings section, named by BeneficeNonRepartisSection.
			/// </summary>
			AppliedValueFormula<string> section5Titre => () => Chiffrier.LibelleSection(BeneficeNonRepartisSection).ToUpper();

			/// <summary>
			/// Restated "Benefices non repartis" row: Initial plus Variation. It applies no
			/// legal-form test.
			/// </summary>
			AppliedValueFormula<Montant> section5Totaux => () =>
				{
					ICell benenficeNonRepartiInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Capitaux propres", "Benefices non repartis", "Initial");
				ICell varBenenficeNonRepartiInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Capitaux propres", "Benefices non repartis", "Variation");
					return benenficeNonRepartiInitial.GetValue<Montant>() + varBenenficeNonRepartiInitial.GetValue<Montant>();
				};

			/// <summary>
			/// Heading for SurplusApport. It uses Chiffrier.Libelle rather than LibelleSection, so
			/// it takes the label of an individual item instead of a section.
			/// </summary>
			AppliedValueFormula<string> section6Titre => () => Chiffrier.Libelle(SurplusApport).ToUpper();

			/// <summary>
			/// Comparative contributed surplus for share-capital companies only; other forms get
			/// zero.
			/// </summary>
			AppliedValueFormula<Montant> section6Total => () => Entreprise.EntiteJuridique == EntiteJuridique.Societe_Capital_Action ?
					Chiffrier.Comparatif2(SurplusApport) :
					Montant.Zero;

			/// <summary>
			/// Restated "Surplus apport" row: Initial plus Variation.
			/// </summary>
			AppliedValueFormula<Montant> section6Totaux => () =>
				{
					ICell surplusApportInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Capitaux propres", "Surplus apport", "Initial");
				ICell varSurplusApport = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Capitaux propres", "Surplus apport", "Variation");
					return surplusApportInitial.GetValue<Montant>() + varSurplusApport.GetValue<Montant>();
				};

			/// <summary>
			/// Caption for the income statement as first reported. The date is the day before
			/// DebutPeriodePrecedenteDate, formatted through LongDateStringFormatter with the "LDO"
			/// format. For example, if the previous period starts on 1 January, the caption ends
			/// with 31 December of the year before.
			/// </summary>
			AppliedValueFormula<string> etatResultRapPrecedent => () =>
						string.Format("État des résultats de l'exercice terminé le {0} selon les états financiers établis antérieurement", string.Format(new LongDateStringFormatter(), "{0:LDO}", Annees.DebutPeriodePrecedenteDate().AddDays(-1)));

			/// <summary>
			/// Same caption and same date as etatResultRapPrecedent, worded for the NCECF
			/// restatement.
			/// </summary>
			AppliedValueFormula<string> etatResultNcecf => () =>
						string.Format("État des résultats de l'exercice terminé le {0} selon les NCECF", string.Format(new LongDateStringFormatter(), "{0:LDO}", Annees.DebutPeriodePrecedenteDate().AddDays(-1)));

			/// <summary>
			/// Comparative revenue: the agricultural and the enterprise sales sections added
			/// together.
			/// </summary>
			AppliedValueFormula<Montant> produitTotal => () => Chiffrier.Comparatif2(ChiffreAffaireAgricole)
										+ Chiffrier.Comparatif2(ChiffreAffaireEntreprise);

			/// <summary>
			/// Restated "Chiffre affaires" row under "Main.Resultats": Initial plus Variation.
			/// </summary>
			AppliedValueFormula<Montant> chiffreAffaireComparatif => () =>
							{
								ICell ca = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Chiffre affaires", "Initial");
				ICell varCa = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Chiffre affaires", "Variation");
								return ca.GetValue<Montant>() + varCa.GetValue<Montant>();
							};

			/// <summary>
			/// Adds eight comparative amounts from the chiffrier, and every term is added with none
			/// subtracted, so the grouping into intermediate locals does not change the result. It
			/// equals ProduitsFinisFin + ProduitsFinisDebut + ProduitsEnCoursDebut +
			/// ProduitsEnCoursFin + FraisGenerauxFabrication + the three cost-of-sales amounts. For
			/// example, if each is 1, the result is 8.
			/// </summary>
			AppliedValueFormula<Montant> chiffreAffaireTotal => () =>
				{
					Montant inventInitAgricol = Chiffrier.Comparatif2(ProduitsFinisFin);
				Montant coutMVEntrep = Chiffrier.Comparatif2(CoutMarchandisesVenduesEntreprise);
				Montant coutMVAgricol = Chiffrier.Comparatif2(CoutProduitsVendusAgricole);
				Montant coutPVEntrep = Chiffrier.Comparatif2(CoutProduitsVendusEntreprise);
				Montant encoursINitial = Chiffrier.Comparatif2(ProduitsEnCoursDebut);
				Montant encoursfin = Chiffrier.Comparatif2(ProduitsEnCoursFin);
				Montant invenInitEntreprise = Chiffrier.Comparatif2(FraisGenerauxFabrication);
				Montant inventFinEntreprise = Chiffrier.Comparatif2(ProduitsFinisDebut);

					Montant invenEntreprise = encoursINitial + invenInitEntreprise +
										   coutMVEntrep + coutMVAgricol + coutPVEntrep;
				Montant invenFinEntreprise = encoursfin + invenEntreprise;
				Montant coutMTVInit = inventFinEntreprise + invenFinEntreprise;
					return inventInitAgricol + coutMTVInit;
				};


			/// <summary>
			/// Restated cost-of-goods-sold row: Initial plus Variation of "Cout des marchandises
			/// vendues".
			/// </summary>
			AppliedValueFormula<Montant> cmvComparatif => () =>
						{
							ICell cmv = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Cout des marchandises vendues", "Initial");
				ICell varCmv = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Cout des marchandises vendues", "Variation");
							return cmv.GetValue<Montant>() + varCmv.GetValue<Montant>();
						};

			/// <summary>
			/// Chooses the gross-margin caption from the Initial "Benefice brut" cell. A negative
			/// value gives "PERTE BRUTE", while zero or positive gives "BÉNÉFICE BRUT".
			/// </summary>
			AppliedValueFormula<string> benfUtiliteBrute => () =>
					{
						ICell beneficeBrut = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice brut", "Initial");
					return beneficeBrut.GetValue<Montant>() < Montant.Zero ? "PERTE BRUTE" : "BÉNÉFICE BRUT";
					};

			/// <summary>
			/// Initial gross margin, worked out as the Initial revenue cell minus the Initial
			/// cost-of-goods-sold cell. For example, 10 000 − 6 500 gives 3 500.
			/// </summary>
			AppliedValueFormula<Montant> challreAffaireMoinsCMV => () =>
					{
						ICell ca = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Chiffre affaires", "Initial");
				ICell cmv = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Cout des marchandises vendues", "Initial");
						return ca.GetValue<Montant>() - cmv.GetValue<Montant>();
					};

			/// <summary>
			/// The same subtraction on the Variation column, giving the restatement's effect on
			/// gross margin.
			/// </summary>
			AppliedValueFormula<Montant> challreAffaireMoinsCMVVariation => () =>
						{
							ICell ca = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Chiffre affaires", "Variation");
				ICell cmv = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Cout des marchandises vendues", "Variation");
							return ca.GetValue<Montant>() - cmv.GetValue<Montant>();
						};
			/// <summary>
			/// Restated "Benefice brut" row: Initial plus Variation.
			/// </summary>
			AppliedValueFormula<Montant> beneficBrutComparatif => () =>
						{
							ICell benUtilBrute = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice brut", "Initial");
				ICell varBeneUtilBrutInit = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice brut", "Variation");
							return benUtilBrute.GetValue<Montant>() + varBeneUtilBrutInit.GetValue<Montant>();
						};


			/// <summary>
			/// Comparative operating expenses. The array overload of Comparatif2 covers ten
			/// financing-cost, dividend, debt and interest sections in one call. Administrative,
			/// selling, fixed and variable expenses are then added to that figure.
			/// </summary>
			AppliedValueFormula<Montant> fraisExploitationTotal => () =>
					{
						Montant inetretsDeteEntreInit = Chiffrier.Comparatif2(new[] { SectionFraisFinanciersEntreprise, SectionFraisFinanciersAgricole, DividentesEntreprise, DividentesAgricole, DetteLongTermeAgricoleCourantPrecedent, DetteLongTermeEntrepriseCourantPrecedent, InteretsEntrepriseCourantPrecedent, InteretsAgricoleCourantPrecedent, InteretLocationAcquisitionEntreprise, InteretLocationAcquisitionAgricole });
				Montant frasisAdministratif = Chiffrier.Comparatif2(FraisAdministratifs);
						Montant fraisVent = Chiffrier.Comparatif2(FraisVente);
						Montant fraisFixes = Chiffrier.Comparatif2(FraisFixes);
						Montant fraisVariables = Chiffrier.Comparatif2(FraisVariables);
						return inetretsDeteEntreInit + frasisAdministratif + fraisVent + fraisFixes + fraisVariables;
					};

			/// <summary>
			/// Restated "Frais exploitation" row: Initial plus Variation.
			/// </summary>
			AppliedValueFormula<Montant> fraisExploitationComparatif => () =>
						{
							ICell fraisEx = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Frais exploitation", "Initial");
				ICell varFraisEx = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Frais exploitation", "Variation");
							return fraisEx.GetValue<Montant>() + varFraisEx.GetValue<Montant>();
						};


			/// <summary>
			/// Operating-result caption, chosen from the Initial "Benefice exploitation" cell. A
			/// negative value gives the loss wording, and zero gives the profit wording.
			/// </summary>
			AppliedValueFormula<string> benefUtiliteExploiTitre => () =>
						{
							ICell benExploitInit = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice exploitation", "Initial");
				return benExploitInit.GetValue<Montant>() < Montant.Zero ? "PERTE D'EXPLOITATION" : "BÉNÉFICE D'EXPLOITATION";
						};

			/// <summary>
			/// Initial operating result: the Initial gross profit minus the Initial operating
			/// expenses.
			/// </summary>
			AppliedValueFormula<Montant> benefUtiliteExploiMinusFraisVenteAdmin => () =>
						{
							ICell beneficeBrut = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice brut", "Initial");
				ICell fEx = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Frais exploitation", "Initial");
							return beneficeBrut.GetValue<Montant>() - fEx.GetValue<Montant>();
						};

			/// <summary>
			/// The same difference on the Variation column.
			/// </summary>
			AppliedValueFormula<Montant> benefUtiliteExploiMinusFraisVenteAdminVariation => () =>
						{
							ICell beneficeBrut = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice brut", "Variation");
				ICell fEx = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Frais exploitation", "Variation");
							return beneficeBrut.GetValue<Montant>() - fEx.GetValue<Montant>();
						};

			/// <summary>
			/// Restated "Benefice exploitation" row: Initial plus Variation.
			/// </summary>
			AppliedValueFormula<Montant> benefUtiliteExploitComparatif => () =>
						{
							ICell beneExpl = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice exploitation", "Initial");
				ICell varBeneExpl = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice exploitation", "Variation");
							return beneExpl.GetValue<Montant>() + varBeneExpl.GetValue<Montant>();
						};

			/// <summary>
			/// Flattens the sub-lines of every chiffrier line under Gains, so each sub-line can
			/// drive one repeated gain or loss row.
			/// </summary>
			IEnumerable<ISousLigne> gainPerteSousLigne => Chiffrier.GetLignes(new[] { Gains }).SelectMany(l => l.SousLignes);
			/// <summary>
			/// Subscribes h to the Gains handler's LignesChanged event, so the repeated rows can be
			/// rebuilt when gain lines change.
			/// </summary>
			void handlerGainsEtPertesChanged(EventHandler h) => Chiffrier.Handler(Gains).LignesChanged += h;
			/// <summary>
			/// Removes h again. To detach it, callers must pass the same delegate they gave to the
			/// subscribe method.
			/// </summary>
			void rhandlerGainsEtPertesChanged(EventHandler h) => Chiffrier.Handler(Gains).LignesChanged -= h;

			/// <summary>
			/// Builds the title formula for one gain or loss sub-line. TitreGainPerte runs once
			/// when the item formula is built, and the delegate it returns is called on each
			/// evaluation, so the label text is read at that time and uppercased.
			/// </summary>
			ItemValueFormula<AppliedValueFormula<string>, ISousLigne> titreFormula => sl =>
			{
				var libelle = TitreGainPerte(sl);
				return new AppliedValueFormula<string>(() => libelle().ToUpper());
			};

			/// <summary>
			/// Builds the restated amount for one gain or loss sub-line. Both cells are located
			/// once, using the sub-line as an extra key, and their values are added on every
			/// evaluation.
			/// </summary>
			ItemValueFormula<AppliedValueFormula<Montant>, ISousLigne> rectificationGainPerteFormula => sl =>
				{
					ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Gains", sl, "Initial");
					ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Gains", sl, "Variation");
					return new AppliedValueFormula<Montant>(() => initial.GetValue<Montant>() + variation.GetValue<Montant>());
				};


			/// <summary>
			/// Heading for PerteValeurAcquisition, from the item label rather than a section label.
			/// </summary>
			AppliedValueFormula<string> perteValeurUtiliteComparatifTitre => () => Chiffrier.Libelle(PerteValeurAcquisition).ToUpper();

			/// <summary>
			/// Comparative amount of PerteValeurAcquisition taken straight from the chiffrier, with
			/// no legal-form condition.
			/// </summary>
			AppliedValueFormula<Montant> perteValeurUtiliteComparatif => () => Chiffrier.Comparatif2(PerteValeurAcquisition);

			/// <summary>
			/// Restated "Perte valeur ecarts acquisition" row: Initial plus Variation. The name
			/// differs from the chiffrier formula above by a single letter.
			/// </summary>
			AppliedValueFormula<Montant> perteValeurUtilitComparatif => () =>
				{
					ICell pertevaleur = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Perte valeur ecarts acquisition", "Initial");
				ICell varPertevaleur = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Perte valeur ecarts acquisition", "Variation");
					return pertevaleur.GetValue<Montant>() + varPertevaleur.GetValue<Montant>();
				};

			/// <summary>
			/// Comparative other income: the agricultural and the enterprise other-income sections
			/// added together.
			/// </summary>
			AppliedValueFormula<Montant> autreProduitsTotal => () => Chiffrier.Comparatif2(SectionAutresProduitsAgricole) +
												Chiffrier.Comparatif2(SectionAutresProduitsEntreprise);

			/// <summary>
			/// Restated "Autres produits" row: Initial plus Variation.
			/// </summary>
			AppliedValueFormula<Montant> autreProduitsComparatif => () =>
						{
							ICell autreProduit = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Autres produits", "Initial");
				ICell varAutreProduits = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Autres produits", "Variation");
							return autreProduit.GetValue<Montant>() + varAutreProduits.GetValue<Montant>();
						};

			/// <summary>
			/// Comparative rental result: rental income minus rental charges. For example, 5 000 −
			/// 3 200 gives 1 800.
			/// </summary>
			AppliedValueFormula<Montant> resultatLocationTotal => () => Chiffrier.Comparatif2(ProduitsLocation) - Chiffrier.Comparatif2(ChargesLocation);

			/// <summary>
			/// Restated "Resultats location" row: Initial plus Variation.
			/// </summary>
			AppliedValueFormula<Montant> resultatLocationComparatif => () =>
				{
					ICell locationIni = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Resultats location", "Initial");
				ICell varLocationIni = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Resultats location", "Variation");
					return locationIni.GetValue<Montant>() + varLocationIni.GetValue<Montant>();
				};

			/// <summary>
			/// Pre-tax caption, chosen from the Initial "Benefice avant impots" cell. Below zero
			/// gives the loss wording, and otherwise the profit wording.
			/// </summary>
			AppliedValueFormula<string> beneficeAvantImpotBesoin => () =>
					{
						ICell beneficeBrut = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice avant impots", "Initial");
					return beneficeBrut.GetValue<Montant>() < Montant.Zero ? "PERTE AVANT IMPÔTS SUR LES BÉNÉFICES" : "BÉNÉFICE AVANT IMPÔTS SUR LES BÉNÉFICES";
					};

			/// <summary>
			/// Initial pre-tax result. It adds the Initial cells for operating result, impairment,
			/// other income and rental result. The impairment cell is added as stored, so its sign
			/// in the grid sets its effect. The "Gains" cell is fetched without a sub-line and read
			/// with Montant.Aggregate, unlike the single-valued cells around it.
			/// </summary>
			AppliedValueFormula<Montant> beneficeAvantImpotTotal => () =>
						{
							ICell autreProduit = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Autres produits", "Initial");
				ICell resultatLocation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Resultats location", "Initial");
				ICell perteValeurUtilitComparatif = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Perte valeur ecarts acquisition", "Initial");
				ICell beneExpl = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice exploitation", "Initial");
				ICell gain = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Gains", "Initial");
							return beneExpl.GetValue<Montant>() + perteValeurUtilitComparatif.GetValue<Montant>() +
									autreProduit.GetValue<Montant>() + resultatLocation.GetValue<Montant>() + gain.GetValue<Montant>(Montant.Aggregate);
						};
    }
}
