/*
 * Builds the printable detail sections of a worksheet (fixed assets, debts, placements and cash)
 * from the current chiffrier and client company. BuildDocument(type) wraps the work in a print
 * task named after the type, and the Document overload dispatches to one Build method per type.
 * Each Build method asks the matching element builder for lists for a selection expression. If
 * none are found, it returns without touching the document. Otherwise it starts a page with
 * GetPageProperties, opens a table-of-contents entry, adds per-list content followed by a
 * collection-level element, and closes the entry.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing.Printing;
using Commons.Print;
using Commons.Print.Documents;
using Commons.Print.Elements;
using ZENBELIO.Core.Config;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Print.FeuillesTravail.Details.DetailLists;
using ZENBELIO.Core.Print.FeuillesTravail.Details.RowElements.Builders;

namespace ZENBELIO.Core.Print.FeuillesTravail.Details
{
    public class DetailPrintFactory : ZENBELIODocumentFactory, IDetailPrintFactory
    {
        /// <summary>
        /// System.Drawing.Printing.Margins takes left, right, top and bottom in hundredths of an
        /// inch. Landscape pages therefore get 0.3 inch on three sides and 0.5 inch at the bottom.
        /// </summary>
        private static readonly Margins MarginsLandscape = new Margins(30, 30, 30, 50);
        /// <summary>
        /// Portrait pages, used only for Encaisse, get one inch on every side.
        /// </summary>
        private static readonly Margins MarginsPortrait = new Margins(100, 100, 100, 100);

        #region Expression des durées immobilisations

        /// <summary>
        /// These selection expressions are handed unchanged to the builders, which interpret them.
        /// The full immobilisation selection contains each of the three narrower immobilisation
        /// selections below. As a result, Immobilisations and Immobilisations_Details cover those
        /// categories and more.
        /// </summary>
        private const string AllImmoSelection = "s165000,s170000,s175000,s178400,s185000,s185720,s188000/188050,s840000";
        private const string AllImmoCorporelleSelection = "s175000";
        private const string AllImmoActifIncorporelSelection = "s185000";
        private const string AllImmoAutreElementSelection = "s188000/188050";

        #endregion

        #region Expression des durées dettes

        private const string AllDetteLongSelection = "s250000";
        private const string AllDetteCourtSelection = "s200000";

        #endregion

        #region Expression des placements

        private const string AllPlacementSelection = "s155000";

        #endregion

        #region Expression des encaisse

        private const string AllEncaisseSelection = "s100000";

        #endregion

        private readonly IChiffrierManager chiffrierManager;
        private readonly IEntrepriseClientManager entrepriseClientManager;

        /// <summary>
        /// There is one builder per category, created with the factory. Each is reused for both the
        /// page headers and the content of every document the factory builds; the immobilisation
        /// builder serves all five immobilisation types.
        /// </summary>
        private readonly ImmoElementBuilder immoElementBuilder = new ImmoElementBuilder();
        private readonly DetteLongTermeElementBuilder detteLongTermeElementBuilder = new DetteLongTermeElementBuilder();
        private readonly PlacementElementBuilder placementElementBuilder = new PlacementElementBuilder();
        private readonly EncaisseElementBuilder encaisseElementBuilder = new EncaisseElementBuilder();
        private readonly DetteCourtTermeElementBuilder detteCourtTermeElementBuilder = new DetteCourtTermeElementBuilder();

        /// <summary>
        /// Only the two managers are null-checked here; configManager is passed to the base class.
        /// </summary>
        public DetailPrintFactory(IChiffrierManager chiffrierManager, IEntrepriseClientManager entrepriseClientManager, IGEFConfigManager configManager)
            : base(configManager)
        {
            if (chiffrierManager == null)
                throw new ArgumentNullException("chiffrierManager");
            if (entrepriseClientManager == null)
                throw new ArgumentNullException("entrepriseClientManager");
            
            this.chiffrierManager = chiffrierManager;
            this.entrepriseClientManager = entrepriseClientManager;
        }

        /// <summary>
        /// The task's name is the enum name, for example "Dettes_LongTerme". The lambda defers the
        /// actual building to the Document overload, run by the task with its own Document.
        /// </summary>
        public IPrintTask BuildDocument(DetailPrintType detailPrintType)
        {
            return CreateTask(
                detailPrintType.ToString(),
                d => BuildDocument(d, detailPrintType)
            );
        }

        /// <summary>
        /// A value that matches no case leaves the document unchanged. A matched type also adds
        /// nothing when its category has no lists.
        /// </summary>
        public void BuildDocument(Document document, DetailPrintType detailPrintType)
        {
            switch (detailPrintType)
            {
                case DetailPrintType.Immobilisations:
                    BuildImmoDocument(document);
                    break;

                case DetailPrintType.Immobilisations_Details:
                    BuildImmoDetailDocument(document);
                    break;

                case DetailPrintType.Immobilisations_Corporelle:
                    BuildImmoCorporelleDocument(document);
                    break;

                case DetailPrintType.Immobilisations_Incorporel:
                    BuildImmoIncorporelDocument(document);
                    break;

                case DetailPrintType.Immobilisations_AutreElement:
                    BuildImmoAutreDocument(document);
                    break;

                case DetailPrintType.Dettes_LongTerme:
                    BuildDetteLongTermeDocument(document);
                    break;

                case DetailPrintType.Dettes_CourtTerme:
                    BuildDetteCourtTermeDocument(document);
                    break;

                case DetailPrintType.Placements:
                    BuildPlacementDocument(document);
                    break;

                case DetailPrintType.Encaisse:
                    BuildEncaisseDocument(document);
                    break;
            }
        }

        /// <summary>
        /// Called only after a Build method has found data, using the company that is current at
        /// that moment. Encaisse alone is laid out in portrait with one-inch margins; every other
        /// type is landscape with the narrow margins.
        /// </summary>
        PageProperties GetPageProperties(DetailPrintType detailPrintType, Data.Entreprises.Clients.IEntrepriseClient entreprise)
        {
            PageProperties pageProp = new PageProperties();
            pageProp.Header.Add(GetHeader(detailPrintType, entreprise));
            pageProp.Footer.Add(GetFooter());
            if (detailPrintType == DetailPrintType.Encaisse)
            {
                pageProp.Layout = PageLayout.Portrait;
                pageProp.Margins = MarginsPortrait;
            }
            else
            {
                pageProp.Layout = PageLayout.Landscape;
                pageProp.Margins = MarginsLandscape;
            }
            return pageProp;
        }

        /// <summary>
        /// The DetailHeader always comes first, followed by the category builder's headers for the
        /// same company. Description becomes the page title, and FeuilleDeTravail stays true, so it
        /// prints for example as "Feuille de travail - Encaisse". This title is set separately from
        /// the table-of-contents label in the Build methods and can differ from it: "Emprunts
        /// bancaires" on the page versus "Dettes à court terme" in the contents.
        /// </summary>
        private IEnumerable<IElement> GetHeader(DetailPrintType detailPrintType, Data.Entreprises.Clients.IEntrepriseClient entreprise)
        {
            var result = new List<IElement>();
            var detailHeader = new DetailHeader(entreprise);
            result.Add(detailHeader);

            switch (detailPrintType)
            {
                case DetailPrintType.Immobilisations:
                    detailHeader.Description = "Immobilisations";
                    result.AddRange(immoElementBuilder.GetHeader(entreprise).Cast<IElement>());
                    break;
                case DetailPrintType.Immobilisations_Details:
                    detailHeader.Description = "Détails des immobilisations";
                    result.AddRange(immoElementBuilder.GetHeader(entreprise).Cast<IElement>());
                    break;
                case DetailPrintType.Immobilisations_Corporelle:
                    detailHeader.Description = "Immobilisations corporelles";
                    result.AddRange(immoElementBuilder.GetHeader(entreprise).Cast<IElement>());
                    break;
                case DetailPrintType.Immobilisations_Incorporel:
                    detailHeader.Description = "Actifs incorporels";
                    result.AddRange(immoElementBuilder.GetHeader(entreprise).Cast<IElement>());
                    break;
                case DetailPrintType.Immobilisations_AutreElement:
                    detailHeader.Description = "Autres éléments d'actif";
                    result.AddRange(immoElementBuilder.GetHeader(entreprise).Cast<IElement>());
                    break;
                case DetailPrintType.Dettes_LongTerme:
                    detailHeader.Description = "Dettes";
                    result.AddRange(detteLongTermeElementBuilder.GetHeader(entreprise).Cast<IElement>());
                    break;
                case DetailPrintType.Dettes_CourtTerme:
                    detailHeader.Description = "Emprunts bancaires";
                    result.AddRange(detteCourtTermeElementBuilder.GetHeader(entreprise).Cast<IElement>());
                    break;
                case DetailPrintType.Placements:
                    detailHeader.Description = "Placements";
                    result.AddRange(placementElementBuilder.GetHeader(entreprise).Cast<IElement>());
                    break;
                case DetailPrintType.Encaisse:
                    detailHeader.Description = "Encaisse";
                    result.AddRange(encaisseElementBuilder.GetHeader(entreprise).Cast<IElement>());
                    break;
            }

            return result;
        }

        /// <summary>
        /// A 5-unit spacer separates the page body from DetailFooter, and a new list is built on
        /// each call.
        /// </summary>
        private static IEnumerable<IElement> GetFooter()
        {
            return new List<IElement>()
            {
                new EmptyRowElement(5),
                new DetailFooter()
            };
        }

        #region BuildDocument

        void BuildImmoDocument(Document document)
        {
            // Reads the chiffrier that is current when the section is built.
            var immos = immoElementBuilder.GetImmoLists(chiffrierManager.Chiffrier, AllImmoSelection);
            // With no lists, the method returns before the page break, so the section adds neither
            // a page nor a table-of-contents entry.
            if (immos.Count() == 0)
                return;
            // The page break carries this section's header, footer, layout and margins. It is
            // issued before the entry is opened, and the entry is closed after the last element,
            // so everything added in between belongs to that entry.
            document.PageBreak(GetPageProperties(DetailPrintType.Immobilisations, entrepriseClientManager.EntrepriseClient));
            document.OpenTableOfContentEntry("Immobilisations");
            // Each list contributes one summary element with the flag false. After a spacer, the
            // overload that takes the whole collection adds a single element for all lists
            // together.
            foreach (ImmoDetailList immo in immos)
                document.Add(immoElementBuilder.ListToContentUseTotal(immo, false));
            document.Add(new EmptyRowElement(5));
            document.Add(immoElementBuilder.ListToContentUseTotal(immos));
            document.CloseTableOfContentEntry();
        }

        void BuildImmoDetailDocument(Document document)
        {
            var immos = immoElementBuilder.GetImmoLists(chiffrierManager.Chiffrier, AllImmoSelection);
            if (immos.Count() == 0)
                return;
            document.PageBreak(GetPageProperties(DetailPrintType.Immobilisations_Details, entrepriseClientManager.EntrepriseClient));
            document.OpenTableOfContentEntry("Détails des immobilisations");
            // For each list this adds the summary with the flag set to true, a 5-unit spacer, the
            // list's detail rows, and a 15-unit spacer. No element for the whole collection
            // follows.
            foreach (ImmoDetailList immo in immos)
            {
                document.Add(immoElementBuilder.ListToContentUseTotal(immo, true));
                document.Add(new EmptyRowElement(5));
                document.AddRange(immoElementBuilder.ListToContentUseDetail(immo).Cast<IElement>());
                document.Add(new EmptyRowElement(15));
            }
            document.CloseTableOfContentEntry();
        }

        void BuildImmoCorporelleDocument(Document document)
        {
            var immos = immoElementBuilder.GetImmoLists(chiffrierManager.Chiffrier, AllImmoCorporelleSelection);
            if (immos.Count() == 0)
                return;
            document.PageBreak(GetPageProperties(DetailPrintType.Immobilisations_Corporelle, entrepriseClientManager.EntrepriseClient));
            document.OpenTableOfContentEntry("Immobilisations corporelles");
            foreach (ImmoDetailList immo in immos)
                document.Add(immoElementBuilder.ListToContentUseTotal(immo, false));
            document.Add(new EmptyRowElement(5));
            document.Add(immoElementBuilder.ListToContentUseTotal(immos));
            document.Add(new EmptyRowElement(20));
            // After the per-list and whole-collection elements and a 20-unit spacer, ListToVNC
            // adds more elements for the same lists. The incorporel and autre sections repeat this
            // sequence with their own selections.
            document.AddRange(immoElementBuilder.ListToVNC(immos).Cast<IElement>());
            document.CloseTableOfContentEntry();
        }

        void BuildImmoIncorporelDocument(Document document)
        {
            var immos = immoElementBuilder.GetImmoLists(chiffrierManager.Chiffrier, AllImmoActifIncorporelSelection);
            if (immos.Count() == 0)
                return;
            document.PageBreak(GetPageProperties(DetailPrintType.Immobilisations_Incorporel, entrepriseClientManager.EntrepriseClient));
            document.OpenTableOfContentEntry("Actifs incorporels");
            foreach (ImmoDetailList immo in immos)
                document.Add(immoElementBuilder.ListToContentUseTotal(immo, false));
            document.Add(new EmptyRowElement(5));
            document.Add(immoElementBuilder.ListToContentUseTotal(immos));
            document.Add(new EmptyRowElement(20));
            document.AddRange(immoElementBuilder.ListToVNC(immos).Cast<IElement>());
            document.CloseTableOfContentEntry();
        }

        void BuildImmoAutreDocument(Document document)
        {
            var immos = immoElementBuilder.GetImmoLists(chiffrierManager.Chiffrier, AllImmoAutreElementSelection);
            if (immos.Count() == 0)
                return;
            document.PageBreak(GetPageProperties(DetailPrintType.Immobilisations_AutreElement, entrepriseClientManager.EntrepriseClient));
            // The contents label "Immobilisations - Autres" differs from the page title "Autres
            // éléments d'actif" set in GetHeader.
            document.OpenTableOfContentEntry("Immobilisations - Autres");
            foreach (ImmoDetailList immo in immos)
                document.Add(immoElementBuilder.ListToContentUseTotal(immo, false));
            document.Add(new EmptyRowElement(5));
            document.Add(immoElementBuilder.ListToContentUseTotal(immos));
            document.Add(new EmptyRowElement(20));
            document.AddRange(immoElementBuilder.ListToVNC(immos).Cast<IElement>());
            document.CloseTableOfContentEntry();
        }

        void BuildEncaisseDocument(Document document)
        {
            // In this section and in the two debt and placement sections, ListToContent on a
            // single list yields several elements (AddRange). The overload on the whole collection
            // yields one element (Add).
            var immos = encaisseElementBuilder.GetEncaisseLists(chiffrierManager.Chiffrier, AllEncaisseSelection);
            if (immos.Count() == 0)
                return;
            // The only section printed in portrait, with one-inch margins.
            document.PageBreak(GetPageProperties(DetailPrintType.Encaisse, entrepriseClientManager.EntrepriseClient));
            document.OpenTableOfContentEntry("Encaisse");
            foreach (EncaisseDetailList immo in immos)
                document.AddRange(encaisseElementBuilder.ListToContent(immo).Cast<IElement>());
            document.Add(new EmptyRowElement(5));
            document.Add(encaisseElementBuilder.ListToContent(immos));
            document.CloseTableOfContentEntry();
        }

        void BuildDetteLongTermeDocument(Document document)
        {
            // Uses the long-term debt selection, and the page title set for this type is "Dettes".
            var immos = detteLongTermeElementBuilder.GetDetteLists(chiffrierManager.Chiffrier, AllDetteLongSelection);
            if (immos.Count() == 0)
                return;
            document.PageBreak(GetPageProperties(DetailPrintType.Dettes_LongTerme, entrepriseClientManager.EntrepriseClient));
            document.OpenTableOfContentEntry("Dettes à long terme");
            foreach (DetteLongTermeDetailList immo in immos)
                document.AddRange(detteLongTermeElementBuilder.ListToContent(immo).Cast<IElement>());
            document.Add(new EmptyRowElement(5));
            document.Add(detteLongTermeElementBuilder.ListToContent(immos));
            document.CloseTableOfContentEntry();
        }

        void BuildDetteCourtTermeDocument(Document document)
        {
            // Uses the short-term debt selection through its own builder, with the page title
            // "Emprunts bancaires".
            var immos = detteCourtTermeElementBuilder.GetDetteCourtTermeLists(chiffrierManager.Chiffrier, AllDetteCourtSelection);
            if (immos.Count() == 0)
                return;
            document.PageBreak(GetPageProperties(DetailPrintType.Dettes_CourtTerme, entrepriseClientManager.EntrepriseClient));
            document.OpenTableOfContentEntry("Dettes à court terme");
            foreach (DetteCourtTermeDetailList immo in immos)
                document.AddRange(detteCourtTermeElementBuilder.ListToContent(immo).Cast<IElement>());
            document.Add(new EmptyRowElement(5));
            document.Add(detteCourtTermeElementBuilder.ListToContent(immos));
            document.CloseTableOfContentEntry();
        }

        void BuildPlacementDocument(Document document)
        {
            var immos = placementElementBuilder.GetPlacementLists(chiffrierManager.Chiffrier, AllPlacementSelection);
            if (immos.Count() == 0)
                return;
            // Landscape page whose header shows the placement builder's column headers under the
            // title "Placements".
            document.PageBreak(GetPageProperties(DetailPrintType.Placements, entrepriseClientManager.EntrepriseClient));
            document.OpenTableOfContentEntry("Placements");
            foreach (PlacementDetailList immo in immos)
                document.AddRange(placementElementBuilder.ListToContent(immo).Cast<IElement>());
            document.Add(new EmptyRowElement(5));
            // After a 5-unit spacer, one element covering all placement lists closes the section
            // before its entry is closed.
            document.Add(placementElementBuilder.ListToContent(immos));
            document.CloseTableOfContentEntry();
        }

        #endregion
    }
}
