/*
 * Builds print tasks that list a worksheet's entries (écritures) by type, list their reversals, or
 * summarise their lines per account. Each public method creates a fresh private wrapper holding
 * the two managers and a type filter, then passes one of the wrapper's build methods to CreateTask
 * with a title. Each build method creates a page whose header totals are computed from the same
 * entries, opens a table-of-contents entry, adds elements, then closes that entry. Entries are
 * read from the chiffrier manager when a build method runs, not when the task is created. Listing
 * builds write a print number onto every entry they output.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using Commons.Print;
using Commons.Print.Documents;
using Commons.Print.Elements;

namespace ZENBELIO.Core.Print.FeuillesTravail.Regularisations
{
    /// <summary>
    /// The constructor rejects null managers. Every task gets its own wrapper, so the filters of
    /// different tasks are never shared.
    /// </summary>
    public class RegulPrintFactory : ZENBELIODocumentFactory, IRegulPrintFactory
    {
        /// <summary>
        /// Holds the managers and the type filter for one task. Its build methods read
        /// chiffrierManager.Chiffrier.Ecritures each time they run, so they print the data as it is
        /// at build time.
        /// </summary>
        private class RegulPrintFactoryWrapper
        {
            /// <summary>
            /// Entry types to include. It is never null after construction. An empty list matches
            /// no entry, so only headers and footers are printed.
            /// </summary>
            private readonly List<EcritureType> filter;
            private readonly Managers.IEntrepriseClientManager entrepriseClientManager;
            private readonly Managers.IChiffrierManager chiffrierManager;

            public RegulPrintFactoryWrapper(Managers.IEntrepriseClientManager entrepriseClientManager, Managers.IChiffrierManager chiffrierManager)
                : this(entrepriseClientManager, chiffrierManager, null)
            {
            }

            public RegulPrintFactoryWrapper(Managers.IEntrepriseClientManager entrepriseClientManager, Managers.IChiffrierManager chiffrierManager, List<EcritureType> filter)
            {

                this.entrepriseClientManager = entrepriseClientManager;
                this.chiffrierManager = chiffrierManager;

                // A null filter expands to every EcritureType value, so a wrapper built with the
                // two-argument constructor includes all entries. A non-null list is kept by
                // reference, so later changes by the caller affect what is printed.
                if (filter == null)
                {
                    this.filter = new List<EcritureType>();

                    foreach (var e in Enum.GetValues(typeof(EcritureType)))
                        this.filter.Add((EcritureType)e);
                }
                else
                {
                    this.filter = filter;
                }
            }

            public void BuildDocumentSommaire(Document document)
            {
                // Passing forSommaire=true makes the header use Summarize with the same filter as
                // the body. The summary is therefore computed twice, once for the header totals
                // and once for the rows.
                document.CreatePage(GetPageProperties(entrepriseClientManager.EntrepriseClient, chiffrierManager.Chiffrier.Ecritures, filter, true, false, false));

                document.OpenTableOfContentEntry("Sommaire des écritures");

                // Additionne les regul pou le merge
                var list = Summarize(chiffrierManager.Chiffrier.Ecritures, filter);

                // Keys are sorted with the default string comparer. The anchor row, keyed by a
                // bare line number, sorts among the "line-index-code" keys by string order.
                foreach (var item in list.Keys.OrderBy(n => n))
                {
                    document.Add(list[item]);
                }

                document.CloseTableOfContentEntry();
            }

            public void BuildDocumentSommaireRegularisation(Document document)
            {
                // This summary is always limited to Regularisation and Ajustement, whatever filter the wrapper
                // was built with.
                List<EcritureType> filterRegul = new List<EcritureType>();
                filterRegul.Add(EcritureType.Ajustement);
                filterRegul.Add(EcritureType.Regularisation);

                // sommaireRegul=true routes the header through SummarizeFiltre and marks it as a
                // SommaireRegul header, so the header totals match the rows added below.
                document.CreatePage(GetPageProperties(entrepriseClientManager.EntrepriseClient, chiffrierManager.Chiffrier.Ecritures, filterRegul, true, true, false));

                document.OpenTableOfContentEntry("Sommaire des régularisation");

                // Additionne les regul pou le merge
                var list = SummarizeFiltre(chiffrierManager.Chiffrier.Ecritures, filterRegul);

                foreach (var item in list.Keys.OrderBy(n => n))
                {
                    document.Add(list[item]);
                }

                document.CloseTableOfContentEntry();
            }

            /// <summary>
            /// Entries are numbered from 1 in their order within Ecritures. Entries that are IsZero
            /// or whose type is not in the filter are skipped and don't use a number. For example,
            /// entries A (zero), B and C become B=1 and C=2. The number is stored on the entry
            /// itself, so each build renumbers it.
            /// </summary>
            public void BuildDocumentRegul(Document document)
            {
                int counter = 1;

                document.CreatePage(GetPageProperties(entrepriseClientManager.EntrepriseClient, chiffrierManager.Chiffrier.Ecritures, filter, false, false, false));

                document.OpenTableOfContentEntry("Écritures");

                foreach (var e in chiffrierManager.Chiffrier.Ecritures.Where(e => { return !e.IsZero && filter.Any(et => et == e.EcritureType); }))
                {
                    e.noEcriturePrint = counter++;
                    document.Add(new EcritureElement(e));
                }

                document.CloseTableOfContentEntry();
            }

            public void BuildDocumentEcrituresComptables(Document document)
            {
                int counter = 1;

                // Uses the same selection and numbering as BuildDocumentRegul. Only the
                // table-of-contents title differs.
                document.CreatePage(GetPageProperties(entrepriseClientManager.EntrepriseClient, chiffrierManager.Chiffrier.Ecritures, filter, false, false, false));

                document.OpenTableOfContentEntry("Écritures Comptables");

                foreach (var e in chiffrierManager.Chiffrier.Ecritures.Where(e => { return !e.IsZero && filter.Any(et => et == e.EcritureType); }))
                {
                    e.noEcriturePrint = counter++;
                    document.Add(new EcritureElement(e));
                }

                document.CloseTableOfContentEntry();
            }

            public void BuildDocumentEcrituresReclassement(Document document)
            {
                int counter = 1;

                // Same selection and numbering as BuildDocumentRegul, under a reclassement title.
                document.CreatePage(GetPageProperties(entrepriseClientManager.EntrepriseClient, chiffrierManager.Chiffrier.Ecritures, filter, false, false, false));

                document.OpenTableOfContentEntry("Écritures de reclassement");

                foreach (var e in chiffrierManager.Chiffrier.Ecritures.Where(e => { return !e.IsZero && filter.Any(et => et == e.EcritureType); }))
                {
                    e.noEcriturePrint = counter++;
                    document.Add(new EcritureElement(e));
                }

                document.CloseTableOfContentEntry();
            }

            /// <summary>
            /// The printed entries ignore the filter: every non-zero entry with IsReverse set is
            /// printed. The filter still reaches GetPageProperties, where it only decides the entry
            /// type shown in the header.
            /// </summary>
            public void BuildDocumentRegulRenversement(Document document)
            {
                int counter = 1;

                // ecritureRenversement=true makes GetHeader total only the IsReverse entries.
                document.CreatePage(GetPageProperties(entrepriseClientManager.EntrepriseClient, chiffrierManager.Chiffrier.Ecritures, filter, false,
                false, true));

                document.OpenTableOfContentEntry("Écritures");

                foreach (var e in chiffrierManager.Chiffrier.Ecritures.Where(e => { return !e.IsZero && e.IsReverse; }))
                {
                    e.noEcriturePrint = counter++;
                    // The element shows the result of EcritureRenversee, not the stored entry. The
                    // cast throws InvalidCastException for any entry that is not an Ecriture.
                    document.Add(new EcritureElement(((Ecriture)e).EcritureRenversee()));
                    ((Ecriture)e).EcritureRenversee();
                }

                document.CloseTableOfContentEntry();
            }

            /// <summary>
            /// forSommaire chooses between the summary header and the listing header. sommaireRegul
            /// only matters for summaries, and ecritureRenversement only matters for listings.
            /// Every page is portrait and uses the shared Margins.
            /// </summary>
            private static PageProperties GetPageProperties(IEntrepriseClient entreprise, Ecritures ecritures, List<EcritureType> filter, bool forSommaire, bool sommaireRegul, bool ecritureRenversement)
            {
                var page = new PageProperties();

                if (forSommaire)
                {
                    //Additionne les regul pour le merge
                    page.Header.Add(GetHeaderSommaire(entreprise, ecritures, filter, sommaireRegul));
                }
                else
                {
                    page.Header.Add(GetHeader(entreprise, ecritures, filter, ecritureRenversement));
                }

                page.Footer.Add(GetFooter());

                page.Layout = PageLayout.Portrait;
                page.Margins = Margins;

                return page;
            }

            private static IEnumerable<IElement> GetHeader(
                IEntrepriseClient entreprise, Ecritures ecritures, List<EcritureType> filter, bool ecritureRenversement)
            {
                // With the default all-types filter the type passed is null. A type is shown only
                // when the filter holds exactly one type. Unlike the printed body, these totals do
                // not skip IsZero entries.
                if (ecritureRenversement)
                {

                    return new List<IElement>()
                {
                    new RegulHeader(
                        entreprise,
                        filter.Count == 1 ? (EcritureType?)filter.First() : null,
                        ecritures.Where(e => e.IsReverse).Select(e => e.TotalDebit).Aggregate(Montant.Zero, Montant.Aggregate),
                        ecritures.Where(e => e.IsReverse).Select(e => e.TotalCredit).Aggregate(Montant.Zero, Montant.Aggregate),
                        HeaderSommaireEnum.NotSommaire,
                        ecritureRenversement)
                };
                }

                // Header type: a single-type filter gives that type. A filter of exactly
                // Regularisation and Ajustement gives Regularisation. Anything else gives null.
                // For example, [Ajustement] gives Ajustement, and [Ajustement, Regularisation]
                // gives Regularisation. The totals include IsZero entries whose type is in the
                // filter.
                return new List<IElement>()
                {
                    new RegulHeader(
                        entreprise,
                        filter.Count == 1 ? (EcritureType?)filter.First() :
                        (filter.Contains(EcritureType.Regularisation) && filter.Contains(EcritureType.Ajustement) && filter.Count == 2) ? (EcritureType?)EcritureType.Regularisation : null,
                        ecritures.Where(e => filter.Any(et => et == e.EcritureType)).Select(e => e.TotalDebit).Aggregate(Montant.Zero, Montant.Aggregate),
                        ecritures.Where(e => filter.Any(et => et == e.EcritureType)).Select(e => e.TotalCredit).Aggregate(Montant.Zero, Montant.Aggregate),
                        HeaderSommaireEnum.NotSommaire,
                        ecritureRenversement)
                };
            }

            /// <summary>
            /// The summary header carries no entry type. Its debit and credit are the sums over
            /// every summary row, including the anchor row.
            /// </summary>
            private static IEnumerable<IElement> GetHeaderSommaire(
                IEntrepriseClient entreprise, Ecritures ecritures, List<EcritureType> filter, bool sommaireRegul)
            {
                if (sommaireRegul)
                {
                    var newList = SummarizeFiltre(ecritures, filter);

                    // Sums Debit over the rows; the next line sums Credit the same way.
                    var tot = newList.Values.Aggregate(Montant.Zero, (a, b) => a + b.Debit);
                    var tot2 = newList.Values.Aggregate(Montant.Zero, (a, b) => a + b.Credit);

                    return new List<IElement>()
                    {
                        new RegulHeader(
                            entreprise,
                            null,
                            tot,
                            tot2,
                            HeaderSommaireEnum.SommaireRegul,
                            false
                        )
                    };
                }
                else
                {
                    var newList = Summarize(ecritures, filter);

                    var tot = newList.Values.Aggregate(Montant.Zero, (a, b) => a + b.Debit);
                    var tot2 = newList.Values.Aggregate(Montant.Zero, (a, b) => a + b.Credit);

                    return new List<IElement>()
                    {
                        new RegulHeader(
                            entreprise,
                            null,
                            tot,
                            tot2,
                            HeaderSommaireEnum.Sommaire,
                            false
                        )
                    };
                }
            }

            /// <summary>
            /// System.Drawing.Printing.Margins takes left, right, top and bottom in hundredths of
            /// an inch. Here that gives one inch on three sides and 1.2 inches at the bottom.
            /// </summary>
            private static readonly System.Drawing.Printing.Margins Margins = new System.Drawing.Printing.Margins(100, 100, 100, 120);

            private static IEnumerable<IElement> GetFooter()
            {
                return new List<IElement>()
                {
                    new RegulFooter()
                };
            }

            /// <summary>
            /// Meta-section titles whose lines are folded into the single anchor row instead of
            /// getting their own row. Contains compares exactly, so case and accents must match the
            /// section titles.
            /// </summary>
            private static readonly string[] MetaSectionToGroup = new[] {
            "REVENUS", "DÉPENSES", "REVENUS DE LOCATION" , "AUTRES PRODUITS", "GAINS OU PERTES SUR CESSION D'ACTIFS",
            "IMPÔTS SUR LE BÉNÉFICE", "QUOTE-PART DU BÉNÉFICE NET D'UNE SOCIÉTÉ SATELLITE", "ÉLÉMENTS EXTRAORDINAIRES"};



            /// <summary>
            /// Returns summary rows keyed by account. The anchor row is keyed by its bare line
            /// number, and the other rows are keyed by "NoLigne-index-code".
            /// </summary>
            private static Dictionary<string, SommaireElement> Summarize(Ecritures ecritures, List<EcritureType> filter)
            {
                var chiffrier = ecritures.Chiffrier;

                var sommaire = new Dictionary<string, SommaireElement>();

                ILigne l;

                // Picks the anchor line by trying 301000, 310500, 330500 and 338100 in that order.
                // The first one present is used.
                chiffrier.Lignes.TryGetValue("301000", out l);

                if (l == null)
                {
                    chiffrier.Lignes.TryGetValue("310500", out l);
                }

                if (l == null)
                {
                    chiffrier.Lignes.TryGetValue("330500", out l);
                }

                if (l == null)
                {
                    chiffrier.Lignes.TryGetValue("338100", out l);
                }

                // Requires that one of the four lines exists and has at least one sous-ligne;
                // otherwise this throws. The cast gives null when that sous-ligne is not
                // IRegularisable.
                var sl = l.SousLignes.First() as IRegularisable;

                var sommaireElementJC = new SommaireElement(sl);

                if (sl != null)
                {
                    // The anchor row is stored only when the sous-ligne is IRegularisable. Its key
                    // has no index or GL-code suffix.
                    sommaire.Add(sl.NoLigne, sommaireElementJC);
                }

                // groupe pour la section REVENU et DÉPENSE, les avantages imposables et les avantages non imposables et les salaires 
                foreach (var le in ecritures.Where(e => !e.IsZero && filter.Any(et => et == e.EcritureType))
                    .SelectMany(e => e.LignesEcriture).Where(le => !le.IsEmpty).ToList())
                {
                    if (le.IsEmpty && le.Debit == Montant.Zero && le.Credit == Montant.Zero)
                        continue;

                    // A line is folded into the anchor row if its section's meta-section title is
                    // in MetaSectionToGroup, or if its section model is 330000, 310000 or 300000.
                    // Every other line gets a row of its own.
                    if (MetaSectionToGroup.Contains(le.Regularisable.RegulSection.MetaSection.Titre)
                        || le.Regularisable.RegulSection.Model.ModelID == "330000"
                        || le.Regularisable.RegulSection.Model.ModelID == "310000"
                        || le.Regularisable.RegulSection.Model.ModelID == "300000")
                    {
                        sommaireElementJC.Merge(le);
                    }
                    else
                    {
                        // RegulIndex is shown one-based. For example, NoLigne "120000", RegulIndex
                        // 0 and RegulCodeGL "1010" give the key "120000-1-1010".
                        var key = le.Regularisable.NoLigne + "-" + (le.Regularisable.RegulIndex + 1) + "-" + le.Regularisable.RegulCodeGL;

                        // The first line seen for a key creates its row, and later lines with the
                        // same key are merged into it.
                        if (sommaire.ContainsKey(key))
                        {
                            sommaire[key].MergeSommaire(le);
                        }
                        else
                        {
                            sommaire.Add(key, new SommaireElement(le));
                        }
                    }
                }

                return sommaire;
            }

            /// <summary>
            /// Mirrors Summarize but builds SommaireElementRegul rows. Lines folded into the anchor
            /// row use MergeSommaire here, where Summarize uses Merge. Any difference in totals
            /// between the two summaries comes from those element classes.
            /// </summary>
            private static Dictionary<string, SommaireElementRegul> SummarizeFiltre(Ecritures ecritures, List<EcritureType> filter)
            {
                var chiffrier = ecritures.Chiffrier;

                var sommaire = new Dictionary<string, SommaireElementRegul>();

                ILigne l;

                chiffrier.Lignes.TryGetValue("301000", out l);

                if (l == null)
                {
                    chiffrier.Lignes.TryGetValue("310500", out l);
                }

                if (l == null)
                {
                    chiffrier.Lignes.TryGetValue("330500", out l);
                }

                if (l == null)
                {
                    chiffrier.Lignes.TryGetValue("338100", out l);
                }

                var sl = l.SousLignes.First() as IRegularisable;

                var SommaireElementJC = new SommaireElementRegul(sl);

                if (sl != null)
                {
                    sommaire.Add(sl.NoLigne, SommaireElementJC);
                }

                // groupe pour la section REVENU et DÉPENSE, les avantages imposables et les avantages non imposables et les salaires
                foreach (var le in ecritures.Where(e => !e.IsZero && filter.Any(et => et == e.EcritureType))
                    .SelectMany(e => e.LignesEcriture).Where(le => !le.IsEmpty).ToList())
                {
                    if (le.IsEmpty && le.Credit == Montant.Zero && le.Debit == Montant.Zero)
                        continue;

                    if (MetaSectionToGroup.Contains(le.Regularisable.RegulSection.MetaSection.Titre)
                        || le.Regularisable.RegulSection.Model.ModelID == "330000"
                        || le.Regularisable.RegulSection.Model.ModelID == "310000"
                        || le.Regularisable.RegulSection.Model.ModelID == "300000")
                    {
                        SommaireElementJC.MergeSommaire(le);
                    }
                    else
                    {
                        // Uses the same key format as Summarize, so a key means the same account
                        // in both summaries.
                        var key = le.Regularisable.NoLigne + "-" + (le.Regularisable.RegulIndex + 1) + "-" + le.Regularisable.RegulCodeGL;

                        if (sommaire.ContainsKey(key))
                        {
                            sommaire[key].MergeSommaire(le);
                        }
                        else
                        {
                            sommaire.Add(key, new SommaireElementRegul(le));
                        }
                    }
                }

                return sommaire;
            }

        }


        private readonly Managers.IChiffrierManager chiffrierManager;
        private readonly Managers.IEntrepriseClientManager entrepriseClientManager;

        /// <summary>
        /// configManager goes to the base class unchecked. Only the two managers are null-checked
        /// here.
        /// </summary>
        public RegulPrintFactory(Managers.IChiffrierManager chiffrierManager, Managers.IEntrepriseClientManager entrepriseClientManager, Config.IGEFConfigManager configManager)
            : base(configManager)
        {
            if (chiffrierManager == null)
                throw new ArgumentNullException(nameof(chiffrierManager));
            if (entrepriseClientManager == null)
                throw new ArgumentNullException(nameof(entrepriseClientManager));

            this.chiffrierManager = chiffrierManager;
            this.entrepriseClientManager = entrepriseClientManager;
        }

        /// <summary>
        /// Lists the filtered entries under the régularisation title. With a null filter it lists
        /// every type.
        /// </summary>
        public IPrintTask BuildDocumentRegul(List<EcritureType> filter)
        {
            var wrapper = new RegulPrintFactoryWrapper(entrepriseClientManager, chiffrierManager, filter);
            return CreateTask("Écritures de régularisation", wrapper.BuildDocumentRegul);
        }

        /// <summary>
        /// Same listing as BuildDocumentRegul(filter), with reclassement titles on the task and the
        /// table of contents.
        /// </summary>
        public IPrintTask BuildDocumentReclassement(List<EcritureType> filter)
        {
            var wrapper = new RegulPrintFactoryWrapper(entrepriseClientManager, chiffrierManager, filter);
            return CreateTask("Écritures de reclassement", wrapper.BuildDocumentEcrituresReclassement);
        }

        /// <summary>
        /// The parameterless overload prints every entry type under the "Écritures comptables"
        /// titles, not under the régularisation title used by the filtered overload.
        /// </summary>
        public IPrintTask BuildDocumentRegul()
        {
            var wrapper = new RegulPrintFactoryWrapper(entrepriseClientManager, chiffrierManager);
            return CreateTask("Écritures comptables", wrapper.BuildDocumentEcrituresComptables);
        }

        /// <summary>
        /// Uses the all-types filter. As a result the reversal header never shows a single entry
        /// type, unless EcritureType has exactly one value.
        /// </summary>
        public IPrintTask BuildDocumentRegulRenversement()
        {
            var wrapper = new RegulPrintFactoryWrapper(entrepriseClientManager, chiffrierManager);
            return CreateTask("Écritures de renversement", wrapper.BuildDocumentRegulRenversement);
        }

        /// <summary>
        /// Summarises only lines from entries whose type is in the filter. A null filter behaves
        /// like the parameterless overload.
        /// </summary>
        public IPrintTask BuildDocumentSommaire(List<EcritureType> filter)
        {
            var wrapper = new RegulPrintFactoryWrapper(entrepriseClientManager, chiffrierManager, filter);
            return CreateTask("Sommaire des écritures", wrapper.BuildDocumentSommaire);
        }

        /// <summary>
        /// Summarises the lines of every entry type.
        /// </summary>
        public IPrintTask BuildDocumentSommaire()
        {
            var wrapper = new RegulPrintFactoryWrapper(entrepriseClientManager, chiffrierManager);
            return CreateTask("Sommaire des écritures", wrapper.BuildDocumentSommaire);
        }

        /// <summary>
        /// The wrapper's filter is unused here. BuildDocumentSommaireRegularisation always limits
        /// itself to Regularisation and Ajustement.
        /// </summary>
        public IPrintTask BuildDocumentSommaireRegularisation()
        {
            var wrapper = new RegulPrintFactoryWrapper(entrepriseClientManager, chiffrierManager);
            return CreateTask("Sommaire des régularisations", wrapper.BuildDocumentSommaireRegularisation);
        }
    }
}
