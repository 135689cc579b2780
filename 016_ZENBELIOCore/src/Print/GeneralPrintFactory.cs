/*
 * Builds the opening pages of a client report into a Document: a title page and a
 * table-of-contents page. Both methods read the current client company from the enterprise client
 * manager and print settings from the configuration manager passed at construction. The
 * table-of-contents page also fetches the accountant signatory's signature for certain report
 * types. Each method starts with a portrait page break and then adds elements in the order they
 * print.
 */
using System;
using ZENBELIO.Core.Config;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Print.Documents.Lettres;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Documents.Signatures;
using Commons.Print.Documents;
using System.Drawing.Printing;
using Commons.Print.Elements;
using ZENBELIO.Core.Print.Elements;
using ZENBELIO.Documents.Lettres;
using ZENBELIO.Data.Entreprises.Clients.Mandats;

namespace ZENBELIO.Core.Print
{
	public class GeneralPrintFactory : IGeneralPrintFactory
	{
        private readonly ZENBELIOConfigManager config;
		private readonly IEntrepriseClientManager _entrepriseClientManager;
		private readonly ILettresManager _lettresManager;
		private readonly ISignatureProvider _signatureProvider;

        public GeneralPrintFactory(
            IEntrepriseClientManager entrepriseClientManager, 
            ZENBELIOConfigManager config, 
            ISignatureProvider signatureProvider, 
            ILettresManager lettresManager)
        {			
            // The config field is assigned inside the null check, so the same line both stores and
            // validates it.
            if ((this.config = config) == null)
                throw new ArgumentNullException("config");
            if (entrepriseClientManager == null)
                throw new ArgumentNullException("entrepriseClientManager");
			if (signatureProvider == null)
				throw new ArgumentNullException("signatureProvider");
			
			_entrepriseClientManager = entrepriseClientManager;
			_lettresManager = lettresManager;
			_signatureProvider = signatureProvider;
        }
		
		public void PageTitre(Document document)
		{
            // With PresentationAPCI the top margin shrinks to 25 while the other sides stay at
            // 100, for example Margins(100, 100, 25, 100).
            var margin = this.config.Config.Print.PresentationAPCI ? new Margins(100, 100, 25, 100) : new Margins(100, 100, 100, 100);
            
			document.PageBreak(new PageProperties { Layout = PageLayout.Portrait, Margins = margin }, false);
			// The title sits about 20% down the page, and the second argument is false when the
			// APCI presentation is active.
			document.Add(new VerticalAlignElement(new PageTitreElement(_entrepriseClientManager.EntrepriseClient, !this.config.Config.Print.PresentationAPCI), 0.2f));
		}

		public void TableDesMatieres(Document document)
		{
			// The report type is read before anything is added, and it decides below whether a
			// signature block follows the table of contents.
			var typeMandat = _entrepriseClientManager.EntrepriseClient.Mandat.TypeRapport;

			document.PageBreak(new PageProperties { Layout = PageLayout.Portrait, Margins = new Margins(100, 100, 100, 100) });
			document.Add(new PageTitreElement(_entrepriseClientManager.EntrepriseClient, false));
			document.Add(new EmptyRowElement(40));
			document.Add(new TOCTitreElement());
			document.Add(new EmptyRowElement(40));
			// The contents are taken from the document at the moment this method runs.
			document.Add(new TOCElement(document.GetTableOfContent()));
			
			// On imprime les signatures à la fin de pages titre pour les rapports
			if (typeMandat == TypeRapport.Notes_Etats_Financiers_APCI_AVEC_NOTE || typeMandat == TypeRapport.Notes_Etats_Financiers_APCI_STANDARD_AVEC_NOTE)
			{
                // Only the two APCI note report types get the accountant signatory's block here.
                var signature = _signatureProvider.GetSignature(TypeSignature.ComptableSignataire).GetSignature();
				document.Add(new SignatureBlockElement(signature, _entrepriseClientManager.EntrepriseClient.ComptableSignataire, _entrepriseClientManager.EntrepriseClient.SignatureDalteRio, true).GetBlockSignature());
			}
		}
	}
}
