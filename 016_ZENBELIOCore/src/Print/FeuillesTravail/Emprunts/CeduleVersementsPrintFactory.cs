/*
 * Builds a printable repayment schedule for a loan. The page header holds the company block, the
 * loan terms and the column titles, and the footer holds the date and page line. Below come a
 * numbered row per payment grouped by fiscal period with subtotals, then a grand total.
 * BuildDocument(Emprunt) wraps the work in a print task whose delegate calls the Document overload
 * with the company taken from the client manager. That overload fills the page properties and
 * calls d.PageBreak before the first row. It then adds row 0, a group for payments before the
 * current period, one unbreakable group per later period, and the totals. Every table row and the
 * column-title row share the same static fonts and width constants, so amounts line up.
 */
namespace ZENBELIO.Core.Print.FeuillesTravail.Emprunts
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Linq;

    using ZENBELIO.Core.Config;
    using ZENBELIO.Core.Managers;
    using ZENBELIO.Core.Print.Documents.Etats;
    using ZENBELIO.Core.Print.FeuillesTravail.Details;
    using ZENBELIO.Core.Properties;
    using ZENBELIO.Data.Chiffrier;
    using ZENBELIO.Data.Chiffrier.Details;
    using ZENBELIO.Data.Entreprises.Clients;

    using Commons.Print;
    using Commons.Print.Documents;
    using Commons.Print.Elements;

    using IPrintTask = Commons.Print.IPrintTask;

    public class CeduleVersementsPrintFactory : ZENBELIODocumentFactory
    {
        /// <summary>
        /// The fonts are static and shared by every instance. Table and header rows use 9-point
        /// faces, and the two loan description lines use 12 points.
        /// </summary>
        private static readonly Font VersementFont = new Font(ZENBELIO.Documents.Etats.Styles.Style.Default.Font.FontFamily, 9);

        private static readonly Font VersementFontBold = new Font(VersementFont, FontStyle.Bold);

        private static readonly Font HeaderFont = new Font(ZENBELIO.Documents.Etats.Styles.Style.Default.Font.FontFamily, 9);

        private static readonly Font HeaderFontBold = new Font(VersementFont, FontStyle.Bold);

        private static readonly Font DescriptionEmpruntFont = new Font(ZENBELIO.Documents.Etats.Styles.Style.Default.Font.FontFamily, 12);

        /// <summary>
        /// The two border sets differ only in their second side: none for subtotals, a double line
        /// for the grand total.
        /// </summary>
        private static readonly ElementBorders SubTotalBorders =
            new ElementBorders(BorderSide.SingleNormal, BorderSide.None, BorderSide.None, BorderSide.None);

        private static readonly ElementBorders GrandTotalBorders =
            new ElementBorders(BorderSide.SingleNormal, BorderSide.DoubleNormal, BorderSide.None, BorderSide.None);

        /// <summary>
        /// Column widths are fractions of the row width. Each table row uses one Id, one Date and
        /// four Montant columns, so 0.05 + 0.20 + 4 × 0.16 = 0.89 in all.
        /// </summary>
        private const float WidthColumnId = 0.05f;

        private const float WidthColumnDate = 0.20f;

        private const float WidthColumnMontant = 0.16f;

        /// <summary>
        /// Each terms line in the header holds two caption/value pairs plus a trailing padding
        /// column: 2 × (0.15 + 0.20) + 0.24999996 ≈ 0.95.
        /// </summary>
        private const float WidthHeaderFieldCaption = 0.15f;

        private const float WidthHeaderFieldValue = 0.20f;

        private const float WidthHeaderLinePadding = 0.24999996f;

        private readonly IEntrepriseClientManager entrepriseClientManager;

        public CeduleVersementsPrintFactory(IEntrepriseClientManager entrepriseClientManager, IGEFConfigManager configManager)
            : base(configManager)
        {
            // Rejects a null manager at construction, because the print task's delegate reads
            // EntrepriseClient from it later.
            if (entrepriseClientManager == null) { throw new ArgumentNullException("entrepriseClientManager"); }
            this.entrepriseClientManager = entrepriseClientManager;
        }

        public IPrintTask BuildDocument(Emprunt emprunt)
        {
            // The lambda reads EntrepriseClient only when the task invokes it, so the company used
            // is the one current at that moment, not at this call.
            return CreateTask(
                Resources.CeduleVersementsPrintTaskName,
                (d) => BuildDocument(d, this.entrepriseClientManager.EntrepriseClient, emprunt));
        }

        /// <summary>
        /// Requires emprunt.Versements to be non-empty: both the maturity value and the loop
        /// condition call Last(), which throws InvalidOperationException on an empty sequence.
        /// </summary>
        public void BuildDocument(Document d, IEntrepriseClient entreprise, Emprunt emprunt)
        {
            // Margins of 100 on every side. The header and footer lists filled below belong to
            // these properties, which are handed to d.PageBreak once complete.
            var pageProps = new PageProperties
            {
                Margins = new Margins(100, 100, 100, 100)
            };

            // Company block without a cabinet logo and with FeuilleDeTravail off, carrying the
            // schedule description.
            var header = new DetailHeader(entreprise)
            {
                FeuilleDeTravail = false,
                Description = Resources.CeduleVersementsDescription,
                CabinetLogo = null
            };
            pageProps.Header.Add(header);

            pageProps.Header.Add(
                new ColumnsElement(
                    new ColumnsElement.Column(0.75f, new TextElement(Resources.CeduleVersementInfosPret, DescriptionEmpruntFont))));
            pageProps.Header.Add(new EtatSeparator(false) { Spacing = 3 });
            // First terms line: borrowed capital in the culture's currency format and the duration
            // caption. Captions are bold and left-aligned; values are regular and right-aligned.
            pageProps.Header.Add(
                new ColumnsElement(
                    new ColumnsElement.Column(
                        WidthHeaderFieldCaption,
                        new TextElement(Resources.CeduleVersementCapitalEmprunte, HeaderFontBold)
                        {
                            HorizontalAlignement = StringAlignment.Near,
                            VerticalAlignement = StringAlignment.Center
                        }),
                    new ColumnsElement.Column(
                        WidthHeaderFieldValue,
                        new TextElement(emprunt.CapitalEmprunte.ToString("C"), HeaderFont)
                        {
                            HorizontalAlignement = StringAlignment.Far,
                            VerticalAlignement = StringAlignment.Near
                        }),
                    new ColumnsElement.Column(
                        WidthHeaderFieldCaption,
                         new TextElement(
                            Resources.CeduleVersementDuree,
                            HeaderFontBold)
                        {
                            HorizontalAlignement = StringAlignment.Near,
                            VerticalAlignement = StringAlignment.Center
                        }),
                    new ColumnsElement.Column(
                        WidthHeaderFieldValue,
                        new TextElement(emprunt.DureeCaption, HeaderFont)
                        {
                            HorizontalAlignement = StringAlignment.Far,
                            VerticalAlignement = StringAlignment.Near
                        }),
                    new ColumnsElement.Column(WidthHeaderLinePadding, null)));
            // Second terms line: the rate as a percentage with three decimals, so 0.0525 shows as
            // 5.250 % (symbol placement follows the culture), and the payment amount.
            pageProps.Header.Add(
                new ColumnsElement(
                    new ColumnsElement.Column(
                        WidthHeaderFieldCaption,
                        new TextElement(Resources.CeduleVersementTaux, HeaderFontBold)
                        {
                            HorizontalAlignement = StringAlignment.Near,
                            VerticalAlignement = StringAlignment.Center
                        }),
                    new ColumnsElement.Column(
                        WidthHeaderFieldValue,
                        new TextElement(emprunt.Taux.ToString("P3"), HeaderFont)
                        {
                            HorizontalAlignement = StringAlignment.Far,
                            VerticalAlignement = StringAlignment.Near
                        }),
                    new ColumnsElement.Column(
                        WidthHeaderFieldCaption,
                        new TextElement(
                            Resources.CeduleVersementMontantVersement,
                            HeaderFontBold)
                        {
                            HorizontalAlignement = StringAlignment.Near,
                            VerticalAlignement = StringAlignment.Center
                        }),
                    new ColumnsElement.Column(
                        WidthHeaderFieldValue,
                        new TextElement(emprunt.Versement.ToString("C"), HeaderFont)
                        {
                            HorizontalAlignement = StringAlignment.Far,
                            VerticalAlignement = StringAlignment.Near
                        }),
                    new ColumnsElement.Column(WidthHeaderLinePadding, null)));
            // Third terms line: the loan date and the maturity. The maturity is the date of the
            // last payment in Versements order, not necessarily the latest date.
            pageProps.Header.Add(
                new ColumnsElement(
                    new ColumnsElement.Column(
                        WidthHeaderFieldCaption,
                        new TextElement(
                            Resources.CeduleVersementDateEmprunt,
                            HeaderFontBold)
                        {
                            HorizontalAlignement = StringAlignment.Near,
                            VerticalAlignement = StringAlignment.Center
                        }),
                    new ColumnsElement.Column(
                        WidthHeaderFieldValue,
                        new TextElement(emprunt.DateEmprunt.ToShortDateString(), HeaderFont)
                        {
                            HorizontalAlignement = StringAlignment.Far,
                            VerticalAlignement = StringAlignment.Near
                        }),
                    new ColumnsElement.Column(
                        WidthHeaderFieldCaption,
                        new TextElement(
                            Resources.CeduleVersementEcheance,
                            HeaderFontBold)
                        {
                            HorizontalAlignement = StringAlignment.Near,
                            VerticalAlignement = StringAlignment.Center
                        }),
                    new ColumnsElement.Column(
                        WidthHeaderFieldValue,
                        new TextElement(emprunt.Versements.Last().Date.ToShortDateString(), HeaderFont)
                        {
                            HorizontalAlignement = StringAlignment.Far,
                            VerticalAlignement = StringAlignment.Near
                        }),
                    new ColumnsElement.Column(WidthHeaderLinePadding, null)));

            // A 10-unit gap separates the terms block from the loan description line.
            pageProps.Header.Add(new EmptyRowElement(10));
            pageProps.Header.Add(
                new ColumnsElement(
                    new ColumnsElement.Column(
                        0.99f,
                        new TextElement(emprunt.Description, DescriptionEmpruntFont))));
            pageProps.Header.Add(new EtatSeparator(false) { Spacing = 3 });
            // The column titles use the same widths as the data rows, so amounts sit under their
            // titles. The "#" column heads the running payment number.
            pageProps.Header.Add(
                new ColumnsElement(
                    new ColumnsElement.Column(
                        WidthColumnId,
                        new TextElement("#", VersementFontBold) { HorizontalAlignement = StringAlignment.Near, VerticalAlignement = StringAlignment.Center }),
                    new ColumnsElement.Column(
                        WidthColumnDate,
                        new TextElement(Resources.CeduleVersementHeaderDate, VersementFontBold)
                        {
                            HorizontalAlignement = StringAlignment.Near,
                            VerticalAlignement = StringAlignment.Center
                        }),
                    new ColumnsElement.Column(
                        WidthColumnMontant,
                        new TextElement(Resources.CeduleVersementHeaderVersement, VersementFontBold)
                        {
                            HorizontalAlignement = StringAlignment.Far,
                            VerticalAlignement = StringAlignment.Center
                        }),
                        new ColumnsElement.Column(
                        WidthColumnMontant,
                        new TextElement(Resources.CeduleVersementHeaderInteret, VersementFontBold)
                        {
                            HorizontalAlignement = StringAlignment.Far,
                            VerticalAlignement = StringAlignment.Center
                        }),
                    new ColumnsElement.Column(
                        WidthColumnMontant,
                        new TextElement(Resources.CeduleVersementHeaderCapital, VersementFontBold)
                        {
                            HorizontalAlignement = StringAlignment.Far,
                            VerticalAlignement = StringAlignment.Center
                        }),
                    new ColumnsElement.Column(
                        WidthColumnMontant,
                        new TextElement(Resources.CeduleVersementHeaderSolde, VersementFontBold)
                        {
                            HorizontalAlignement = StringAlignment.Far,
                            VerticalAlignement = StringAlignment.Center
                        })));
            pageProps.Header.Add(new EtatSeparator(false) { Spacing = 3 });

            // The footer is a 5-unit spacer followed by the date and page line.
            pageProps.Footer.Add(new IElement[] { new EmptyRowElement(5), new DetailFooter() });

            // Called after every header and footer element has been added and before the first row
            // is added to d.
            d.PageBreak(pageProps);

            // Copies the payments into a list; the filters below read this list rather than
            // emprunt.Versements.
            var versements = new List<Versement>(emprunt.Versements);

            // Row 0 stands for the loan itself. Real payments are numbered from 1, and the counter
            // keeps running across all groups.
            PrintVersementZero(d, emprunt);

            // This query is deferred, so Count, the foreach, First and the Sums in PrintSubTotal
            // each re-filter the list. Payments dated strictly before the current period's start
            // form one group. For example, a first payment in year Y1 and a period starting in
            // year Y2 give the label "Y1-Y2", or just "Y2" when the years match.
            var versementsAnnee = versements.Where(versement => versement.Date < entreprise.Periodes.Courant.Debut);
            int numeroVersement = 1;
            if (versementsAnnee.Count() > 0)
            {
                foreach (var versement in versementsAnnee)
                {
                    PrintVersement(d, numeroVersement++, versement);
                }

                // First() throws on an empty sequence; the Count check above ensures there is at
                // least one payment.
                PrintSubTotal(d, versementsAnnee, versementsAnnee.First().Date.Year, entreprise.Periodes.Courant.Debut.Year);
            }

            // The walk starts at the current fiscal period and moves forward one period per pass.
            var exerciceDebut = entreprise.Periodes.Courant.Debut;
            var exerciceFin = entreprise.Periodes.Courant.Fin;
            // True when the current period is not exactly one year long, tested as start plus one
            // year equal to the day after the end. A period running from the first of a month to
            // the last day of the previous month a year later gives false; a shortened or
            // lengthened period gives true.
            var periodesAvantNouveauFinancement = exerciceDebut.AddYears(1) != (exerciceFin.AddDays(1));

            // Compares years only: the loop runs while the last payment's year is at least the
            // period's start year. The start advances every pass, so the loop ends. A period
            // starting in that year is still visited when the payment falls before its start; it
            // simply finds nothing.
            while (versements.Last().Date.Year >= exerciceDebut.Year)
            {
                var exercice = new Periode(exerciceDebut, exerciceFin);
                // Both bounds are inclusive. The closure captures the exercice declared in this
                // pass, so each pass filters with its own dates.
                var versementsExercice = versements.Where((versement) => versement.Date >= exercice.Debut && versement.Date <= exercice.Fin);

                // A period with no payments adds nothing, not even a subtotal row.
                if (versementsExercice.Count() > 0)
                {
                    // One period's payment rows and its subtotal go into a single unbreakable
                    // section, and Open and Close must stay paired. The minimum-height argument
                    // depends only on the payment frequency. An unsupported frequency throws here,
                    // after earlier rows have already been added to d.
                    d.OpenUnbreakableSection(true, GetMinimumHeight(emprunt), 1.1f);
                    foreach (var versement in versementsExercice)
                    {
                        PrintVersement(d, numeroVersement++, versement);
                    }
                    // Labelled with the period's start and end years, shown as a single year when
                    // they are equal.
                    PrintSubTotal(d, versementsExercice, exerciceDebut.Year, exerciceFin.Year);
                    d.CloseUnbreakableSection();
                }

                // Only the first pass can take this branch, because it clears the flag. It moves
                // to the next one-year period exactly as the code after it does.
                if (periodesAvantNouveauFinancement)
                {
                    exerciceDebut = exerciceFin.AddDays(1);
                    exerciceFin = exerciceDebut.AddYears(1).AddDays(-1);
                    periodesAvantNouveauFinancement = false;
                    continue;
                }

                // From here on, each period starts the day after the previous one ends and lasts
                // one full year. A period with no payments prints nothing but still advances.
                exerciceDebut = exerciceFin.AddDays(1);
                exerciceFin = exerciceDebut.AddYears(1).AddDays(-1);
            }

            // The grand total uses the loan's own totals rather than sums of the printed rows.
            // Each is rounded to 2 decimals with midpoint-to-even, so 0.125 gives 0.12 and 0.375
            // gives 0.38.
            PrintGrandTotal(d, emprunt.TotalVersements, emprunt.TotalInterets, emprunt.TotalCapital);
        }

        /// <summary>
        /// Opening row numbered 0: the loan date, dashes in the payment, interest and capital
        /// columns, and the borrowed capital as the starting balance. That balance is rounded
        /// half-to-even to 2 decimals before currency formatting.
        /// </summary>
        private static void PrintVersementZero(Document d, Emprunt emprunt)
        {
            d.Add(
                new ColumnsElement(
                        new ColumnsElement.Column(
                            WidthColumnId,
                            new TextElement("0", VersementFont) { HorizontalAlignement = StringAlignment.Near, VerticalAlignement = StringAlignment.Center }),
                        new ColumnsElement.Column(
                            WidthColumnDate,
                            new TextElement(emprunt.DateEmprunt.ToShortDateString(), VersementFont) { HorizontalAlignement = StringAlignment.Near, VerticalAlignement = StringAlignment.Center }),
                        new ColumnsElement.Column(
                            WidthColumnMontant,
                            new TextElement("---", VersementFont) { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Center }),
                            new ColumnsElement.Column(
                            WidthColumnMontant,
                            new TextElement("---", VersementFont) { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Center }),
                        new ColumnsElement.Column(
                            WidthColumnMontant,
                            new TextElement("---", VersementFont) { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Center }),
                        new ColumnsElement.Column(
                            WidthColumnMontant,
                            new TextElement(Math.Round(emprunt.CapitalEmprunte, 2, MidpointRounding.ToEven).ToString("C"), VersementFont)
                            {
                                HorizontalAlignement = StringAlignment.Far,
                                VerticalAlignement = StringAlignment.Center
                            })));
        }

        /// <summary>
        /// One row per payment: number, date, amount, interest, capital and remaining balance. The
        /// four amounts use the culture's currency format, which rounds to that culture's currency
        /// decimals.
        /// </summary>
        private static void PrintVersement(Document d, int noVersement, Versement versement)
        {
            d.Add(
                new ColumnsElement(
                        new ColumnsElement.Column(
                            WidthColumnId,
                            new TextElement(noVersement.ToString(), VersementFont) { HorizontalAlignement = StringAlignment.Near, VerticalAlignement = StringAlignment.Center }),
                        new ColumnsElement.Column(
                            WidthColumnDate,
                            new TextElement(versement.Date.ToShortDateString(), VersementFont) { HorizontalAlignement = StringAlignment.Near, VerticalAlignement = StringAlignment.Center }),
                        new ColumnsElement.Column(
                            WidthColumnMontant,
                            new TextElement(versement.Montant.ToString("C"), VersementFont) { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Center }),
                        new ColumnsElement.Column(
                            WidthColumnMontant,
                            new TextElement(versement.Interet.ToString("C"), VersementFont) { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Center }),
                        new ColumnsElement.Column(
                            WidthColumnMontant,
                            new TextElement(versement.Capital.ToString("C"), VersementFont) { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Center }),
                        new ColumnsElement.Column(
                            WidthColumnMontant,
                            new TextElement(versement.Solde.ToString("C"), VersementFont)
                            {
                                HorizontalAlignement = StringAlignment.Far,
                                VerticalAlignement = StringAlignment.Center
                            })));
        }

        /// <summary>
        /// Subtotal row framed by spacers of 2 above and 10 below. The label sits right-aligned in
        /// the date column, and the payment, interest and capital columns hold sums over versements
        /// with subtotal borders. The Id and balance columns stay empty. Callers pass deferred
        /// queries, so each Sum re-enumerates its source.
        /// </summary>
        private static void PrintSubTotal(Document d, IEnumerable<Versement> versements, int startYear, int endYear)
        {
            d.Add(new EmptyRowElement(2));
            d.Add(
                new ColumnsElement(
                        new ColumnsElement.Column(
                            WidthColumnId,
                            null),
                        new ColumnsElement.Column(
                            WidthColumnDate,
                            new TextElement(
                                string.Format(
                                    Resources.CeduleVersementTotalAnnuel,
                                    startYear == endYear ? startYear.ToString() : string.Format("{0}-{1}", startYear, endYear))
                                    , VersementFontBold)
                                { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Center }),
                        new ColumnsElement.Column(
                            WidthColumnMontant,
                            new TextElement(versements.Sum(versement => versement.Montant).ToString("C"), VersementFontBold)
                            {
                                HorizontalAlignement = StringAlignment.Far,
                                VerticalAlignement = StringAlignment.Center,
                                Borders = SubTotalBorders
                            }),
                        new ColumnsElement.Column(
                            WidthColumnMontant,
                            new TextElement(versements.Sum(versement => versement.Interet).ToString("C"), VersementFontBold)
                            {
                                HorizontalAlignement = StringAlignment.Far,
                                VerticalAlignement = StringAlignment.Center,
                                Borders = SubTotalBorders
                            }),
                        new ColumnsElement.Column(
                            WidthColumnMontant,
                            new TextElement(versements.Sum(versement => versement.Capital).ToString("C"), VersementFontBold)
                            {
                                HorizontalAlignement = StringAlignment.Far,
                                VerticalAlignement = StringAlignment.Center,
                                Borders = SubTotalBorders
                            }),
                        new ColumnsElement.Column(
                            WidthColumnMontant,
                            null)));
            d.Add(new EmptyRowElement(10));
        }

        /// <summary>
        /// Same layout as the subtotal row but with grand-total borders and no trailing spacer. The
        /// values arrive already summed and are only rounded here.
        /// </summary>
        private static void PrintGrandTotal(Document d, double versements, double interets, double capital)
        {
            d.Add(new EmptyRowElement(2));
            d.Add(
                new ColumnsElement(
                        new ColumnsElement.Column(
                            WidthColumnId,
                            null),
                        new ColumnsElement.Column(
                            WidthColumnDate,
                            new TextElement(Resources.CeduleVersementGrandTotal, VersementFontBold)
                            { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Center }),
                        new ColumnsElement.Column(
                            WidthColumnMontant,
                            new TextElement(Math.Round(versements, 2, MidpointRounding.ToEven).ToString("C"), VersementFontBold)
                            {
                                HorizontalAlignement = StringAlignment.Far,
                                VerticalAlignement = StringAlignment.Center,
                                Borders = GrandTotalBorders
                            }),
                        new ColumnsElement.Column(
                            WidthColumnMontant,
                            new TextElement(Math.Round(interets, 2, MidpointRounding.ToEven).ToString("C"), VersementFontBold)
                            {
                                HorizontalAlignement = StringAlignment.Far,
                                VerticalAlignement = StringAlignment.Center,
                                Borders = GrandTotalBorders
                            }),
                        new ColumnsElement.Column(
                            WidthColumnMontant,
                            new TextElement(Math.Round(capital, 2, MidpointRounding.ToEven).ToString("C"), VersementFontBold)
                            {
                                HorizontalAlignement = StringAlignment.Far,
                                VerticalAlignement = StringAlignment.Center,
                                Borders = GrandTotalBorders
                            }),
                        new ColumnsElement.Column(
                            WidthColumnMontant,
                            null)));
        }

        /// <summary>
        /// Maps the loan's payment frequency to the minimum-height argument of each period's
        /// unbreakable section. Frequencies listed together share a value, and any other value
        /// throws NotSupportedException.
        /// </summary>
        private static float GetMinimumHeight(Emprunt emprunt)
        {
            switch (emprunt.Frequence)
            {
                case Frequence.Mensuel:
                    return 0.02f;
                case Frequence.Bimensuel:
                case Frequence.DeuxSemaines:
                    return 0.04125f;
                case Frequence.Trimestriel:
                case Frequence.QuatreMois:
                    return 0.085f;
                case Frequence.Semestriel:
                    return 0.175f;
                case Frequence.Annuel:
                    return 0.35f;
                default:
                    throw new NotSupportedException();
            }
        }
    }
}
