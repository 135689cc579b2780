/*
 * Assembles the printed packages of a client file as ordered composite print tasks. The packages
 * are the financial statements for the accountant or for financial institutions, federal and
 * provincial tax schedules, and simplified rental packages. Each Print method without the Pdf
 * suffix picks a PDF task or a regular task from the PdfPrintActivated setting, while methods
 * ending in Pdf always build the PDF task. Private Fill methods add the shared documents in order,
 * and the calling method appends its own schedules after them. Letters come from a
 * LettrePrintFactory and statements from an EtatPrintFactory, both built once in the constructor
 * and reused by every task.
 */
using System;
using System.Collections.Generic;
using Commons.Print;
using ZENBELIO.Core.Config;
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Core.Lettres;
using ZENBELIO.Core.Print;
using ZENBELIO.Core.Print.Documents.Etats;
using ZENBELIO.Core.Print.Documents.Lettres;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Lettres;

namespace ZENBELIO.Core.Managers
{
	public class CompositePrintManager : ICompositePrintManager
	{
		private readonly IGeneralPrintFactory generalPrintFactory;
		private readonly EtatPrintFactory etatFactory;
		private readonly LettrePrintFactory lettreFactory;
		private readonly IDocumentsOrderManager notesOrderManager;
		private readonly ISignatureProvider signatureProvider;
		private readonly IEntrepriseClientManager entrepriseClientManager;
		private readonly IGEFConfigManager configManager;

		public CompositePrintManager(
			IDocumentsProvider clientManager,
			IEtatsManager etatsManager,
			IObjectConvertionManager objectConvertionManager,
			IDocumentsOrderManager notesOrderManager,
			IGeneralPrintFactory generalPrintFactory,
			ISignatureProvider signatureProvider,
			ILettresManager lettresManager,
			IEntrepriseClientManager entrepriseClientManager, IGEFConfigManager configManager)
		{
			// Five of the arguments are checked here; the others are stored or passed to the
			// factories as given.
			if (objectConvertionManager == null)
				throw new ArgumentNullException("objectConvertionManager");
			if (notesOrderManager == null)
				throw new ArgumentNullException("notesOrderManager");
			if (generalPrintFactory == null)
				throw new ArgumentNullException("generalPrintFactory");
			if (clientManager == null)
				throw new ArgumentNullException("clientManager");
			if (signatureProvider == null)
				throw new ArgumentNullException("signatureProvider");
			this.notesOrderManager = notesOrderManager;
			this.entrepriseClientManager = entrepriseClientManager;
			this.configManager = configManager;
			this.generalPrintFactory = generalPrintFactory;
			this.signatureProvider = signatureProvider;
			etatFactory = new EtatPrintFactory(clientManager, etatsManager, objectConvertionManager, this.signatureProvider, entrepriseClientManager);
			lettreFactory = new LettrePrintFactory(lettresManager, signatureProvider, configManager);
		}

		public IPrintTask PrintComptable()
		{
		    // The title and document list are the same either way; only the PDF task also turns on
		    // the background image.
		    if (configManager.Config.Print.PdfPrintActivated)
                return FillPrint(new CompositePdfPrintTask("Impression comptable") { SupportDraftMode = true, UseBackgroundImage = true }, false);
		    return FillPrint(new CompositePrintTask("Impression comptable") { SupportDraftMode = true }, false);
		}

		/// <summary>
		/// Always PDF, whatever the setting; it matches the PDF branch of PrintComptable.
		/// </summary>
		public IPrintTask PrintComptablePdf()
		{
			return FillPrint(new CompositePdfPrintTask("Impression comptable") { SupportDraftMode = true, UseBackgroundImage = true }, false);
		}

	    public IPrintTask PrintInstitutionsFinancieres()
	    {
            if (configManager.Config.Print.PdfPrintActivated)
                return FillPrint(new CompositePdfPrintTask("Impression institutions financières") { SupportDraftMode = true, UseBackgroundImage = true }, true);
            return FillPrint(new CompositePrintTask("Impression institutions financières") { SupportDraftMode = true }, true);
	    }

	    public IPrintTask PrintInstitutionsFinancieresPdf()
	    {
            return FillPrint(new CompositePdfPrintTask("Impression institutions financières") { SupportDraftMode = true, UseBackgroundImage = true }, true);
	    }

		/// <summary>
		/// The flag adds DebiteursCrediteurs to the list handed to RenseignementsComplementaires;
		/// the client's activity type also shapes that list and picks the main result statement.
		/// </summary>
		private ICompositePrintTask FillPrint(ICompositePrintTask task, bool pourInstitutionFinanciere)
		{
			// Statements named in the supplementary information document. For example, a
			// non-rental client printed for financial institutions gets the seven listed here plus
			// ResultatsLocatifs and DebiteursCrediteurs, nine in all, while a rental client's
			// accountant print gets only these seven.
			List<ZENBELIO.Documents.Document> etats = new List<ZENBELIO.Documents.Document>
			{
				EtatTypes.ChiffreAffaire,
				EtatTypes.FraisVariables,
				EtatTypes.FraisFixes,
				EtatTypes.FraisDeVente,
				EtatTypes.FraisExploitation,
				EtatTypes.FraisAdministratifs,
				EtatTypes.FraisFinanciers
			};
			// A rental client gets ResultatsLocatifs as its main result statement below, so it is
			// listed here only for other activity types.
			if (entrepriseClientManager.EntrepriseClient.NatureActivites != NatureActivites.Location)
			{
				etats.Add(EtatTypes.ResultatsLocatifs);
			}
			if (pourInstitutionFinanciere)
			{
				etats.Add(EtatTypes.DebiteursCrediteurs);
			}
			// Add order is print order: title page, table of contents, six letters, the
			// financial-statements entry, the statements, the ordered notes, and the supplementary
			// information last. The examination report letter depends on the current period end: a
			// period ending before the cutoff date in the code uses RapportMissionExamen,
			// otherwise RapportMissionExamen2017.
			task
				.Add(generalPrintFactory.PageTitre)
				.Add(generalPrintFactory.TableDesMatieres)
				.Add(lettreFactory.BuildDocument(LettreTypes.AvisLecteur))
				.Add(lettreFactory.BuildDocument(LettreTypes.Compilation))
				.Add(lettreFactory.BuildDocument(entrepriseClientManager.PeriodeProvider.PeriodeCourante.Fin < new DateTime(2017, 12, 14)
					? LettreTypes.RapportMissionExamen
					: LettreTypes.RapportMissionExamen2017))
				.Add(lettreFactory.BuildDocument(LettreTypes.RapportMissionExamenInfosFinancieres))
				.Add(lettreFactory.BuildDocument(LettreTypes.RapportVerificateurCPA))
				.Add(lettreFactory.BuildDocument(LettreTypes.NotesDalteRio))
				.OpenTableOfContentEntry("ÉTATS FINANCIERS", true)
				.Add(entrepriseClientManager.EntrepriseClient.NatureActivites != NatureActivites.Location
					? etatFactory.BuildDocument(EtatTypes.Resultat)
					: etatFactory.BuildDocument(EtatTypes.ResultatsLocatifs))
				.Add(etatFactory.BuildDocument(EtatTypes.ResultatEtendu))
				.Add(etatFactory.BuildDocument(EtatTypes.CapitalAssocies))
				.Add(etatFactory.BuildDocument(EtatTypes.CapitalProprietaire))
				.Add(etatFactory.BuildDocument(EtatTypes.EvolutionActifsNets))
				.Add(etatFactory.BuildDocument(EtatTypes.BNR))
				.Add(etatFactory.BuildDocument(EtatTypes.Bilan))
				.Add(etatFactory.BuildDocument(EtatTypes.FluxTresorerie))
				.Add(etatFactory.BuildDocument(notesOrderManager.OrderedNotes))
				.Add(etatFactory.BuildDocument(EtatTypes.RenseignementsComplementaires, etats, PrintOptions.None));
			return task;
		}

		/// <summary>
		/// The nine shared schedules come first, then the two federal ones; unlike the accounting
		/// packages, this PDF task sets neither draft mode nor background image.
		/// </summary>
		public IPrintTask PrintFiscaleFederale()
		{
		    if (configManager.Config.Print.PdfPrintActivated)
                return FillPrintFiscal(new CompositePdfPrintTask("Impression fiscale fédérale"))
                .Add(etatFactory.BuildDocument(EtatTypes.Fisc_Cedule_Federale))
                .Add(etatFactory.BuildDocument(EtatTypes.Fisc_Cedule_Federale_Location));
            return FillPrintFiscal(new CompositePrintTask("Impression fiscale fédérale"))
				.Add(etatFactory.BuildDocument(EtatTypes.Fisc_Cedule_Federale))
				.Add(etatFactory.BuildDocument(EtatTypes.Fisc_Cedule_Federale_Location));

		}

	    /// <summary>
	    /// Same layout as the federal package, with the two provincial schedules appended instead.
	    /// </summary>
	    public IPrintTask PrintFiscaleProvinciale()
		{
            if (configManager.Config.Print.PdfPrintActivated)
                return FillPrintFiscal(new CompositePdfPrintTask("Impression fiscale provinciale"))
                .Add(etatFactory.BuildDocument(EtatTypes.Fisc_Cedule_Provinciale))
                .Add(etatFactory.BuildDocument(EtatTypes.Fisc_Cedule_Provinciale_Location));
		    return FillPrintFiscal(new CompositePrintTask("Impression fiscale provinciale"))
				.Add(etatFactory.BuildDocument(EtatTypes.Fisc_Cedule_Provinciale))
				.Add(etatFactory.BuildDocument(EtatTypes.Fisc_Cedule_Provinciale_Location));
		}

		/// <summary>
		/// Schedules shared by both tax packages, in print order; the caller appends its own after
		/// the last one.
		/// </summary>
		private ICompositePrintTask FillPrintFiscal(ICompositePrintTask task)
		{
			return task
				.Add(etatFactory.BuildDocument(EtatTypes.Fisc_Sommaire_Revenus))
				.Add(etatFactory.BuildDocument(EtatTypes.Fisc_Sommaire_Revenus_Location))
				.Add(etatFactory.BuildDocument(EtatTypes.Fisc_Etablissement_Revenu))
				.Add(etatFactory.BuildDocument(EtatTypes.Fisc_Gain_Capital))
                .Add(etatFactory.BuildDocument(EtatTypes.Fisc_Gain_Capital_Residence))
                .Add(etatFactory.BuildDocument(EtatTypes.Fisc_Disposition_BIA))
                .Add(etatFactory.BuildDocument(EtatTypes.Fisc_Disposition_Auto))
                .Add(etatFactory.BuildDocument(EtatTypes.Fisc_Recup_Amortissement))
                .Add(etatFactory.BuildDocument(EtatTypes.Fisc_Recup_Amortissement_Location));
		}

		/// <summary>
		/// Title page, table of contents, the two rental statements from FillLocationSimplifie,
		/// then the federal rental schedule.
		/// </summary>
		public IPrintTask PrintLocationSimplifieFederale()
		{
            if (configManager.Config.Print.PdfPrintActivated)
                return FillLocationSimplifie(new CompositePdfPrintTask("Impression location simplifiée fédérale"))
                .Add(etatFactory.BuildDocument(EtatTypes.Fisc_Cedule_Federale_Location));
		    return FillLocationSimplifie(new CompositePrintTask("Impression location simplifiée fédérale"))
				.Add(etatFactory.BuildDocument(EtatTypes.Fisc_Cedule_Federale_Location));
		}

	    /// <summary>
	    /// Same as the federal version with the provincial rental schedule as the last document.
	    /// </summary>
	    public IPrintTask PrintLocationSimplifieProvinciale()
		{
            if (configManager.Config.Print.PdfPrintActivated)
                return FillLocationSimplifie(new CompositePdfPrintTask("Impression location simplifiée provinciale"))
                .Add(etatFactory.BuildDocument(EtatTypes.Fisc_Cedule_Provinciale_Location));
		    return FillLocationSimplifie(new CompositePrintTask("Impression location simplifiée provinciale"))
				.Add(etatFactory.BuildDocument(EtatTypes.Fisc_Cedule_Provinciale_Location));
		}

		/// <summary>
		/// The client version appends both rental schedules, federal first, then provincial.
		/// </summary>
		public IPrintTask PrintLocationSimplifieClient()
		{
            if (configManager.Config.Print.PdfPrintActivated)
                return FillLocationSimplifie(new CompositePdfPrintTask("Impression location simplifiée client"))
                .Add(etatFactory.BuildDocument(EtatTypes.Fisc_Cedule_Federale_Location))
                .Add(etatFactory.BuildDocument(EtatTypes.Fisc_Cedule_Provinciale_Location));
		    return FillLocationSimplifie(new CompositePrintTask("Impression location simplifiée client"))
				.Add(etatFactory.BuildDocument(EtatTypes.Fisc_Cedule_Federale_Location))
				.Add(etatFactory.BuildDocument(EtatTypes.Fisc_Cedule_Provinciale_Location));
		}

		/// <summary>
		/// Unlike FillPrint, no letters are added, and the table-of-contents entry is opened with
		/// the title alone.
		/// </summary>
		private ICompositePrintTask FillLocationSimplifie(ICompositePrintTask task)
		{
			return task
				.Add(generalPrintFactory.PageTitre)
				.Add(generalPrintFactory.TableDesMatieres)
				.OpenTableOfContentEntry("ÉTATS FINANCIERS")
				.Add(etatFactory.BuildDocument(EtatTypes.ResultatsLocatifs))
				.Add(etatFactory.BuildDocument(EtatTypes.Fisc_Sommaire_Revenus_Location));
		}
	}
}
