/*
 * Builds the print tasks for a chiffrier worksheet from the chiffrier and client that the two
 * injected managers currently hold. The landscape variants share one pattern: a page break with a
 * header and a print-date footer, a table-of-contents entry, then each non-empty section followed
 * by the non-empty sub-lines of all its lines. The notes variant differs from the normal one only
 * by setting PourNotes in the visibility options. The complete variant uses a portrait page
 * instead, lists every section with line and sub-line model numbers, and makes each section
 * heading page-repeat content. Every builder closes the table-of-contents entry it opened.
 */
using Commons.Print;
using Commons.Print.Documents;
using Commons.Print.Elements;
using ZENBELIO.Core.Config;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Entreprises.Clients;
using System;
using System.Drawing.Printing;
using System.Linq;

namespace ZENBELIO.Core.Print.FeuillesTravail.Chiffrier
{
    /// <summary>
    /// Holds the managers rather than their data, so each task reads the chiffrier and client
    /// inside its lambda and not when the task object is created.
    /// </summary>
    public class ChiffrierPrintFactory : ZENBELIODocumentFactory, IChiffrierPrintFactory
    {
        private readonly IChiffrierManager _chiffrierManager;
        private readonly IEntrepriseClientManager _entrepriseClientManager;

        /// <summary>
        /// Each manager is rejected with ArgumentNullException when null; configManager is handed
        /// to the base constructor.
        /// </summary>
        public ChiffrierPrintFactory(IChiffrierManager chiffrierManager, IEntrepriseClientManager entrepriseClientManager, IGEFConfigManager configManager) : base(configManager)
        {
            if (chiffrierManager == null)
            {
                throw new ArgumentNullException("chiffrierManager");
            }
            if (entrepriseClientManager == null)
            {
                throw new ArgumentNullException("entrepriseClientManager");
            }

            _chiffrierManager = chiffrierManager;
            _entrepriseClientManager = entrepriseClientManager;
        }

        public IPrintTask BuildDocumentNormal()
        {
            return CreateTask("Chiffrier", (document) =>
            {
                // Options merge the chiffrier's own display flags with the client's accounting
                // type; false leaves PourNotes off.
                var visibilityOptions = GetVisibilityOptions(_chiffrierManager.Chiffrier.VisibilityOptions, false);

                // The page break comes before any content, so the landscape layout, header and
                // footer from GetPageProperties govern the pages that follow.
                document.PageBreak(GetPageProperties(_entrepriseClientManager.EntrepriseClient, _chiffrierManager.Chiffrier, visibilityOptions));
                document.OpenTableOfContentEntry("Chiffrier");

                // A section reporting IsEmpty is skipped along with all of its sub-lines.
                foreach (var section in _chiffrierManager.Chiffrier.Sections.Where(s => !s.IsEmpty()))
                {
                    document.Add(new SectionElement(section, visibilityOptions));

                    // Sub-lines of all the section's lines are flattened in line order, and lines
                    // print no row of their own here. For example, lines holding sub-lines [a, b]
                    // and [c] yield the rows a, b, c, with any empty sub-line dropped.
                    foreach (var sousLigne in section.Lignes.SelectMany(l => l.SousLignes).Where(sl => !sl.IsEmpty()))
                    {
                        document.Add(new SousLigneElement(sousLigne, visibilityOptions));
                    }
                }

                document.CloseTableOfContentEntry();
            });
        }

        public IPrintTask BuildDocumentNormalWithDetails()
        {
            return CreateTask("Chiffrier", (document) =>
            {
                var visibilityOptions = GetVisibilityOptions(_chiffrierManager.Chiffrier.VisibilityOptions, false);

                document.PageBreak(GetPageProperties(_entrepriseClientManager.EntrepriseClient, _chiffrierManager.Chiffrier, visibilityOptions));
                document.OpenTableOfContentEntry("Chiffrier");

                foreach (var section in _chiffrierManager.Chiffrier.Sections.Where(s => !s.IsEmpty()))
                {
                    document.Add(new SectionElement(section, visibilityOptions));

                    foreach (var sousLigne in section.Lignes.SelectMany(l => l.SousLignes).Where(sl => !sl.IsEmpty()))
                    {
                        document.Add(new SousLigneElement(sousLigne, visibilityOptions));


                        var firstDetail = sousLigne.Details.FirstOrDefault();
                        if (firstDetail != null)
                        {
                            document.Add(GetDetailHeader(firstDetail));

                            foreach (var detail in sousLigne.Details)
                            {
                                document.Add(GetDetailElement(detail));
                            }
                        }
                    }
                }

                document.CloseTableOfContentEntry();
            });
        }

        private IElement GetDetailElement(ZENBELIO.Data.Chiffrier.Details.IDetail detail)
        {
            return null;
        }

        private IElement GetDetailHeader(ZENBELIO.Data.Chiffrier.Details.IDetail detail)
        {
            return null;
        }

        public IPrintTask BuildDocumentNormalWithNotes()
        {
            return CreateTask("Chiffrier", (document) =>
            {
                // Passing true sets PourNotes, so the section and sub-line elements get the notes
                // form of the options; the layout otherwise matches BuildDocumentNormal.
                var visibilityOptions = GetVisibilityOptions(_chiffrierManager.Chiffrier.VisibilityOptions, true);

                document.PageBreak(GetPageProperties(_entrepriseClientManager.EntrepriseClient, _chiffrierManager.Chiffrier, visibilityOptions));
                document.OpenTableOfContentEntry("Chiffrier");

                foreach (var section in _chiffrierManager.Chiffrier.Sections.Where(s => !s.IsEmpty()))
                {
                    document.Add(new SectionElement(section, visibilityOptions));

                    foreach (var sousLigne in section.Lignes.SelectMany(l => l.SousLignes).Where(sl => !sl.IsEmpty()))
                    {
                        document.Add(new SousLigneElement(sousLigne, visibilityOptions));
                    }
                }

                document.CloseTableOfContentEntry();
            });
        }

        public IPrintTask BuildDocumentComplet()
        {
            return CreateTask("Chiffrier", (document) =>
            {
                // Margins takes left, right, top and bottom, so this portrait page has 45-unit
                // side margins and 30-unit top and bottom margins, unlike the even 30 units of the
                // landscape variants.
                var pageProperties = new PageProperties
                {
                    Layout = PageLayout.Portrait,
                    Margins = new Margins(45, 45, 30, 30)
                };
                // The header depends on the nature of activities; HeaderCompletElement throws for
                // any value other than Agricole, Entreprise or Location.
                pageProperties.Header.Add(new HeaderCompletElement(_entrepriseClientManager.EntrepriseClient.NatureActivites));
                pageProperties.Footer.Add(GetFooter());

                // Computed once and passed to every row, so the TEDF column is laid out only for
                // agricultural clients.
                var isAgricole = _entrepriseClientManager.EntrepriseClient.NatureActivites == NatureActivites.Agricole;

                document.PageBreak(pageProperties);
                document.OpenTableOfContentEntry("Chiffrier complet");

                // Unlike the other builders, no section is filtered out for being empty.
                foreach (var section in _chiffrierManager.Chiffrier.Sections)
                {
                    // Only the section heading sits between Start and End, which makes it the
                    // repeat content for this section's rows. The clear after the rows keeps it
                    // out of the next section.
                    document.StartPageRepeatElements();
                    document.Add(new SectionCompletElement(section, isAgricole));
                    document.EndPageRepeatElements();

                    foreach (var ligne in section.Lignes)
                    {
                        // This is a deferred query, so it is enumerated once by the Take(1) test
                        // and again by the loop.
                        var sousLignes = ligne.SousLignes.Where(sl => sl.Model != null);

                        // Take(1).Count() > 0 checks whether any sub-line has a model. If one
                        // does, each modelled sub-line gives a row with the parent line's NoLigne
                        // and the sub-line's IGRF, TEDF and label, and sub-lines without a model
                        // are skipped. If none does, a single row comes from the line's own model.
                        if (sousLignes.Take(1).Count() > 0)
                        {
                            foreach (var sousLigne in sousLignes)
                            {
                                document.Add(new LigneModelCompletElement(sousLigne.Ligne.Model.NoLigne, sousLigne.Model.NoIGRF, sousLigne.Model.NoTEDF, sousLigne.Model.Libelle, isAgricole));
                            }
                        }
                        else
                        {
                            document.Add(new LigneModelCompletElement(ligne.Model.NoLigne, ligne.Model.NoIGRF, ligne.Model.NoTEDF, ligne.Model.Libelle, isAgricole));
                        }
                    }

                    document.ClearPageRepeatElements();
                }

                document.CloseTableOfContentEntry();
            });
        }

        /// <summary>
        /// Shared by the landscape builders: even 30-unit margins, the client and chiffrier header,
        /// and the print-date footer.
        /// </summary>
        private static PageProperties GetPageProperties(IEntrepriseClient entrepriseClient, IChiffrier chiffrier, ElementBase.VisibilityOptions visibilityOptions)
        {
            var pageProperties = new PageProperties
            {
                Layout = PageLayout.Landscape,
                Margins = new Margins(30, 30, 30, 30)
            };
            pageProperties.Header.Add(GetHeader(entrepriseClient, chiffrier, visibilityOptions));
            pageProperties.Footer.Add(GetFooter());

            return pageProperties;
        }

        private static System.Collections.Generic.IEnumerable<IElement> GetHeader(IEntrepriseClient iEntrepriseClient, IChiffrier iChiffrier, ElementBase.VisibilityOptions visibilityOptions)
        {
            return new[] { new HeaderElement(iEntrepriseClient, iChiffrier, visibilityOptions) };
        }

        private static System.Collections.Generic.IEnumerable<IElement> GetFooter()
        {
            return new[] { new DateImpressionFooterElement() };
        }

        /// <summary>
        /// The accounting type comes from the current client's mandate when this runs. The
        /// chiffrier's AfficherComparatif feeds AfficheComparatif.
        /// </summary>
        private ElementBase.VisibilityOptions GetVisibilityOptions(ChiffrierVisibilityOptions chiffrierVisibilityOptions, bool pourNotes)
        {
            return new ElementBase.VisibilityOptions
            {
                TypeComptabilite = _entrepriseClientManager.EntrepriseClient.Mandat.TypeComptabilite,
                AfficheCodeGL = chiffrierVisibilityOptions.AfficheCodeGL,
                AfficheComparatif = chiffrierVisibilityOptions.AfficherComparatif,
                AfficheIGRF = chiffrierVisibilityOptions.AfficheIGRF,
                AfficheTEDF = chiffrierVisibilityOptions.AfficheTEDF,
                PourNotes = pourNotes
            };
        }
    }
}
