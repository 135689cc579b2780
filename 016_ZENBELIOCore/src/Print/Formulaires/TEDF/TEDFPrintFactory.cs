/*
 * Builds three printable reports from the current client enterprise and its worksheet. The first
 * is a page of TEDF result and balance equations. The second is a two-pass stock compilation:
 * eligible, then non-eligible, quantities and values for two periods. The third lists current
 * debits and credits grouped by TEDF code and Agri code. Each public Print method returns a
 * PrintTask whose delegate, once invoked with a Document, reads the managers' current
 * EntrepriseClient and Chiffrier and passes them to a private Build method, which fills a page
 * style, calls PageBreak and then appends rows of ColumnsElement sized by the width constants.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using Commons;
using Commons.Print;
using Commons.Print.Documents;
using Commons.Print.Elements;
using ZENBELIO.Core.ImportExport.Export.TEDF;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Print.Documents.Etats;
using ZENBELIO.Core.Print.FeuillesTravail.Details;
using ZENBELIO.Core.Providers;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;

#endregion

namespace ZENBELIO.Core.Print.Formulaires.TEDF
{
    /// <summary>
    /// Its state is the two managers it receives; every report object is created inside the Build
    /// methods, and none of them writes to the fields, so one instance can serve repeated prints.
    /// </summary>
    public class TEDFPrintFactory
    {
        /// <summary>
        /// Source of EntrepriseClient, read again each time a print delegate runs rather than once
        /// at construction.
        /// </summary>
        private readonly IEntrepriseClientManager _ClientManager;
        /// <summary>
        /// Source of the Chiffrier whose lines, sub-lines and details feed all three reports.
        /// </summary>
        private readonly IChiffrierManager _ChiffrierManager;

        /// <summary>
        /// Width of each amount column on the equations page; three of these plus
        /// _WIDTH_DESCRIPTION add up to about 1.0 (0.15 × 3 + 0.55).
        /// </summary>
        private const float _WIDTH_MONTANT = 0.15f;

        /// <summary>
        /// Label column of the equations page, sized so that a row of four columns totals about
        /// 1.0.
        /// </summary>
        private const float _WIDTH_DESCRIPTION = 0.54999995f;

        /// <summary>
        /// Value and total columns of the stock compilation, two per period; one quantity column
        /// plus two of these gives 0.10 + 0.118 × 2 = 0.336, the width of each year caption in the
        /// header.
        /// </summary>
        private const float _WIDTH_MONTANT_COMPILE_STOCKS = 0.118f;

        /// <summary>
        /// Quantity column of the stock compilation, once per period.
        /// </summary>
        private const float _WIDTH_QT_COMPILE_STOCKS = 0.10f;

        /// <summary>
        /// Sub-line label column of the stock compilation; 0.328 + 2 × 0.336 = 1.0 across a full
        /// row.
        /// </summary>
        private const float _WIDTH_DESCRIPTION_COMPILE_STOCKS = 0.328f;

        /// <summary>
        /// Width of the "TEDF" and "AGRI" captions in each group heading of the amounts
        /// compilation; paired with 0.50 and 0.30 value columns, the heading totals 1.0.
        /// </summary>
        private const float _WIDTH_TEDF_COMPILE_MONTANTS = 0.10f;

        /// <summary>
        /// Column that holds the sub-line's NoLigne in the amounts compilation.
        /// </summary>
        private const float _WIDTH_NOLIGNE_COMPILE_MONTANTS = 0.08f;

        /// <summary>
        /// Appears twice in each amounts row: as an empty leading column and as the column that
        /// carries "Somme" on the group total row.
        /// </summary>
        private const float _WIDTH_PCSRA_COMPILE_MONTANTS = 0.10f;

        /// <summary>
        /// Debit column of the amounts compilation, shared by the header caption, each sub-line row
        /// and the group sum, so the three line up.
        /// </summary>
        private const float _WIDTH_DEBIT_COMPILE_MONTANTS = 0.128f;

        /// <summary>
        /// Credit column, used in the same three places as the debit width.
        /// </summary>
        private const float _WIDTH_CREDIT_COMPILE_MONTANTS = 0.128f;

        /// <summary>
        /// Label column of the amounts compilation, the widest cell in those rows.
        /// </summary>
        private const float _WIDTH_LIB_COMPILE_MONTANTS = 0.45400006f;

        /// <summary>
        /// Height of each EmptyRowElement between equation rows; it is an instance field, but no
        /// code in this class assigns it after initialisation.
        /// </summary>
        private int _HEIGHT_SPACING = 15;

        /// <summary>
        /// Both managers are required; a null argument throws ArgumentNullException naming that
        /// parameter, so the Build methods do not check them again.
        /// </summary>
        public TEDFPrintFactory(IEntrepriseClientManager _ClientManager, IChiffrierManager _ChiffrierManager)
        {
            this._ClientManager = _ClientManager ?? throw new ArgumentNullException(nameof(_ClientManager));

            this._ChiffrierManager = _ChiffrierManager ?? throw new ArgumentNullException(nameof(_ChiffrierManager));
        }

        /// <summary>
        /// Returns a task titled "Équations TEDF"; nothing is laid out until the task invokes the
        /// delegate with its Document.
        /// </summary>
        public IPrintTask PrintEquations()
        {
            // The lambda reads EntrepriseClient and Chiffrier when it runs, not when
            // PrintEquations is called, so changes made in between are what gets printed.
            return new PrintTask("Équations TEDF", d => BuildEquations(d, _ClientManager.EntrepriseClient, _ChiffrierManager.Chiffrier));
        }

        /// <summary>
        /// Lays out one page: a results block of five component amounts ending in the net profit, a
        /// balance block of assets, liabilities, capital and profit, then a TEDFValuesElement. The
        /// figures come from the three calculator objects created at the top; this method only
        /// places their ToString output in a four-column grid.
        /// </summary>
        private void BuildEquations(Document d, IEntrepriseClient _Entreprise, IChiffrier _Chiffrier)
        {
            // Get Values
            TEDFValues _Values = new TEDFValues(_Chiffrier, _Entreprise, TEDFDataType.AE);
            // Results side of the equations, built from both the enterprise and the worksheet; its
            // Benefice and BeneficeCTB appear side by side on the net-profit row.
            TEDFEquationResultats _EquationResultats = new TEDFEquationResultats(_Entreprise, _Chiffrier);
            // Balance side, built from the worksheet alone; it also supplies a Benefice and
            // BeneficeCTB pair for the last balance row.
            TEDFEquationBilan _EquationBilan = new TEDFEquationBilan(_Chiffrier);

            // Fonts
            var title1Font = new Font(FontFamily.GenericSansSerif, 14, FontStyle.Bold);
            var title2Font   = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold);
            var pdfBodyFont  = new Font(FontFamily.GenericSansSerif, 10);
            var pdfSmallFont = new Font(FontFamily.GenericSansSerif, 8);
            var pdfMiniFont  = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold);

            // Border
            var borders = ElementBorders.DefaultSingleNormalAllSides;

            // Margins of 100 on every side; the two compilations use 45.
            var pageStyle = new PageProperties
            {
                Margins = new Margins(100, 100, 100, 100)
            };
            // Page header: the report title followed by IDDossier and RaisonSociale joined by " -
            // ".
            pageStyle.Header.Add(new TextElement("Équations TEDF 1 et 2 - Résultats", title1Font) { HorizontalAlignement = StringAlignment.Near });
            pageStyle.Header.Add(new TextElement(_Entreprise.IDDossier + " - " + _Entreprise.RaisonSociale, title2Font) { HorizontalAlignement = StringAlignment.Near });
            // Content rows are added only after this call, once the header entries are already in
            // the style.
            d.PageBreak(pageStyle);

            d.Add(new EtatSeparator(false) { Spacing = 10 });

            // Four-column grid used by every row below: section caption, label, amount, second
            // amount. The first row carries the "Résultats" caption and fills the fourth column
            // with an empty-string text.
            d.Add(new ColumnsElement(new ColumnsElement.Column[]
            {
                new ColumnsElement.Column(_WIDTH_MONTANT
                    , new TextElement("  Résultats", pdfMiniFont) { HorizontalAlignement = StringAlignment.Near, VerticalAlignement = StringAlignment.Far }),
                new ColumnsElement.Column(_WIDTH_DESCRIPTION
                    , new TextElement("Revenus", pdfBodyFont) { HorizontalAlignement = StringAlignment.Near, VerticalAlignement = StringAlignment.Far }),
                new ColumnsElement.Column(_WIDTH_MONTANT
                    , new TextElement(_EquationResultats.Revenus.ToString(), pdfBodyFont) { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Far }),
                new ColumnsElement.Column(_WIDTH_MONTANT
                    , new TextElement(string.Empty, pdfBodyFont))
            }));

            // Component rows leave the caption and second-amount columns null; the sign is only
            // part of the label, and the value shown is whatever Depenses.ToString returns.
            d.Add(new ColumnsElement(new ColumnsElement.Column[]
            {
                new ColumnsElement.Column(_WIDTH_MONTANT, null),
                new ColumnsElement.Column(_WIDTH_DESCRIPTION
                    , new JustifiedTextElement("- Dépenses", pdfBodyFont) { HorizontalAlignement = StringAlignment.Near, VerticalAlignement = StringAlignment.Near }),
                new ColumnsElement.Column(_WIDTH_MONTANT
                    , new TextElement(_EquationResultats.Depenses.ToString(), pdfBodyFont) { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Far }),
                new ColumnsElement.Column(_WIDTH_MONTANT, null)
            }));

            // Stock variation is labelled with "+", while the other components carry "-"; the code
            // adds nothing itself, it only prints each calculated amount.
            d.Add(new ColumnsElement(new ColumnsElement.Column[]
            {
                new ColumnsElement.Column(_WIDTH_MONTANT, null),
                new ColumnsElement.Column(_WIDTH_DESCRIPTION
                    , new TextElement("+ Variation des stocks", pdfBodyFont) { HorizontalAlignement = StringAlignment.Near, VerticalAlignement = StringAlignment.Far }),
                new ColumnsElement.Column(_WIDTH_MONTANT
                    , new TextElement(_EquationResultats.Variations_stocks.ToString(), pdfBodyFont) { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Far }),
                new ColumnsElement.Column(_WIDTH_MONTANT, null)
            }));

            d.Add(new ColumnsElement(new ColumnsElement.Column[]
            {
                new ColumnsElement.Column(_WIDTH_MONTANT, null),
                new ColumnsElement.Column(_WIDTH_DESCRIPTION
                    , new TextElement("- Autres", pdfBodyFont) { HorizontalAlignement = StringAlignment.Near, VerticalAlignement = StringAlignment.Far }),
                new ColumnsElement.Column(_WIDTH_MONTANT
                    , new TextElement(_EquationResultats.Autres.ToString(), pdfBodyFont) { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Far }),
                new ColumnsElement.Column(_WIDTH_MONTANT, null)
            }));

            d.Add(new ColumnsElement(new ColumnsElement.Column[]
            {
                new ColumnsElement.Column(_WIDTH_MONTANT, null),
                new ColumnsElement.Column(_WIDTH_DESCRIPTION
                    , new JustifiedTextElement("- Animaux", pdfBodyFont) { HorizontalAlignement = StringAlignment.Near, VerticalAlignement = StringAlignment.Far }),
                new ColumnsElement.Column(_WIDTH_MONTANT
                    , new TextElement(_EquationResultats.Animaux.ToString(), pdfBodyFont) { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Far }),
                new ColumnsElement.Column(_WIDTH_MONTANT, null)
            }));

            // A blank row of _HEIGHT_SPACING separates the components from their result.
            d.Add(new EmptyRowElement(_HEIGHT_SPACING));

            // Net-profit row prints Benefice in the amount column and BeneficeCTB in the last
            // column, both in the bold 10-point font.
            d.Add(new ColumnsElement(new ColumnsElement.Column[]
            {
                new ColumnsElement.Column(_WIDTH_MONTANT, null),
                new ColumnsElement.Column(_WIDTH_DESCRIPTION
                    , new TextElement("Bénéfice net", pdfBodyFont) { HorizontalAlignement = StringAlignment.Near }),
                new ColumnsElement.Column(_WIDTH_MONTANT
                    , new TextElement(_EquationResultats.Benefice.ToString(), pdfMiniFont) { HorizontalAlignement = StringAlignment.Far }),
                new ColumnsElement.Column(_WIDTH_MONTANT
                    , new TextElement(_EquationResultats.BeneficeCTB.ToString(), pdfMiniFont) { HorizontalAlignement = StringAlignment.Far })
            }));

            // Separator between the results block and the balance block.
            d.Add(new EtatSeparator(false) { Spacing = 10 });

            // The balance block opens with the "Bilan" caption beside Actif, in the same position
            // as "Résultats" above.
            d.Add(new ColumnsElement(new ColumnsElement.Column[]
            {
                new ColumnsElement.Column(_WIDTH_MONTANT
                    , new TextElement("Bilan", pdfMiniFont) { HorizontalAlignement = StringAlignment.Near }),
                new ColumnsElement.Column(_WIDTH_DESCRIPTION
                    , new TextElement("Actif", pdfBodyFont) { HorizontalAlignement = StringAlignment.Near }),
                new ColumnsElement.Column(_WIDTH_MONTANT
                    , new TextElement(_EquationBilan.Actif.ToString(), pdfBodyFont) { HorizontalAlignement = StringAlignment.Far }),
                new ColumnsElement.Column(_WIDTH_MONTANT, null)
            }));

            d.Add(new EmptyRowElement(_HEIGHT_SPACING));

            d.Add(new ColumnsElement(new ColumnsElement.Column[]
            {
                new ColumnsElement.Column(_WIDTH_MONTANT, null),
                new ColumnsElement.Column(_WIDTH_DESCRIPTION
                    , new TextElement("Passif", pdfBodyFont) { HorizontalAlignement = StringAlignment.Near }),
                new ColumnsElement.Column(_WIDTH_MONTANT
                    , new TextElement(_EquationBilan.Passif.ToString(), pdfBodyFont) { HorizontalAlignement = StringAlignment.Far }),
                new ColumnsElement.Column(_WIDTH_MONTANT, null)
            }));

            d.Add(new EmptyRowElement(_HEIGHT_SPACING));

            d.Add(new ColumnsElement(new ColumnsElement.Column[]
            {
                new ColumnsElement.Column(_WIDTH_MONTANT, null),
                new ColumnsElement.Column(_WIDTH_DESCRIPTION
                    , new JustifiedTextElement("Capitaux", pdfBodyFont) { HorizontalAlignement = StringAlignment.Near }),
                new ColumnsElement.Column(_WIDTH_MONTANT
                    , new TextElement(_EquationBilan.Capitaux.ToString(), pdfBodyFont) { HorizontalAlignement = StringAlignment.Far }),
                new ColumnsElement.Column(_WIDTH_MONTANT, null)
            }));


            d.Add(new EmptyRowElement(_HEIGHT_SPACING));

            // Balance-side profit pair, placed in the same two columns as the net-profit row of
            // the results block.
            d.Add(new ColumnsElement(new ColumnsElement.Column[]
            {
                new ColumnsElement.Column(_WIDTH_MONTANT, null),
                new ColumnsElement.Column(_WIDTH_DESCRIPTION
                    , new TextElement("Benefice", pdfBodyFont) { HorizontalAlignement = StringAlignment.Near }),
                new ColumnsElement.Column(_WIDTH_MONTANT
                    , new TextElement(_EquationBilan.Benefice.ToString(), pdfMiniFont) { HorizontalAlignement = StringAlignment.Far }),
                new ColumnsElement.Column(_WIDTH_MONTANT
                    , new TextElement(_EquationBilan.BeneficeCTB.ToString(), pdfMiniFont) { HorizontalAlignement = StringAlignment.Far })
            }));

            d.Add(new EtatSeparator(false) { Spacing = 10 });

            // The TEDFValuesElement built from the AE values closes the page, after the last
            // separator; its inner layout is its own.
            d.Add(new TEDFValuesElement(_Values, pdfBodyFont));

        }

        /// <summary>
        /// Returns the "Compilation Stocks" task; enterprise and worksheet are fetched when the
        /// delegate runs.
        /// </summary>
        public IPrintTask PrintCompileStocks()
        {
            return new PrintTask("Compilation Stocks", d => BuildCompileStocks(d, _ClientManager.EntrepriseClient, _ChiffrierManager.Chiffrier));
        }

        /// <summary>
        /// Prints the stock lines matched by one selector twice: first the eligible share of each
        /// sub-line, then, after a page break, the non-eligible share, each pass with category
        /// totals and a grand total. Every row shows the previous period (quantity, unit value,
        /// total) on the left and the current period on the right, under the two year captions of
        /// the header. Sub-lines that carry DetailStockAgricole use its eligible or non-eligible
        /// fields; other sub-lines fall back to DetailStock quantities and their own amounts.
        /// </summary>
        private void BuildCompileStocks(Document d, IEntrepriseClient _Entreprise, IChiffrier _Chiffrier)
        {
            // Fonts
            var title1Font = new Font(FontFamily.GenericSansSerif, 14, FontStyle.Bold);
            var title2Font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold);
            var pdfBodyFont = new Font(FontFamily.GenericSansSerif, 10);
            var pdfSmallFont = new Font(FontFamily.GenericSansSerif, 8);
            var pdfMiniFont = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold);

            // Border
            var borders = ElementBorders.DefaultSingleNormalAllSides;
            var bottomBorder = new ElementBorders(BorderSide.None, BorderSide.SingleNormal, BorderSide.None, BorderSide.None);

            // Narrower 45 margins leave room for the seven columns of the compilation.
            var pageStyle = new PageProperties
            {
                Margins = new Margins(45, 45, 45, 45)
            };
            pageStyle.Header.Add(new TextElement("Rapport Agri-stabilité / Agri-investissement - Stocks", title1Font) { HorizontalAlignement = StringAlignment.Near });
            pageStyle.Header.Add(new TextElement(_Entreprise.IDDossier + " - " + _Entreprise.RaisonSociale, title2Font) { HorizontalAlignement = StringAlignment.Near });
            // End date of the current period, formatted with the current culture's short date
            // pattern.
            pageStyle.Header.Add(new TextElement("Excercice terminé le " + _Entreprise.Periodes.Courant.Fin.ToShortDateString(), title2Font) { HorizontalAlignement = StringAlignment.Near });
            pageStyle.Header.Add(new EtatSeparator(false) { Spacing = 10 });

            // Year captions: Fin.Year - 1 heads the left block and Fin.Year the right, each 0.336
            // wide after the 0.328 label gap. For example, a period ending in 2023 prints 2022
            // then 2023.
            pageStyle.Header.Add(new ColumnsElement(new ColumnsElement.Column[]
            {
                new ColumnsElement.Column(_WIDTH_DESCRIPTION_COMPILE_STOCKS, null),
                new ColumnsElement.Column(0.336f, new TextElement((_Entreprise.Periodes.Courant.Fin.Year - 1).ToString(), pdfBodyFont) { HorizontalAlignement = StringAlignment.Center, VerticalAlignement = StringAlignment.Center }),
                new ColumnsElement.Column(0.336f, new TextElement(_Entreprise.Periodes.Courant.Fin.Year.ToString(), pdfBodyFont) { HorizontalAlignement = StringAlignment.Center, VerticalAlignement = StringAlignment.Center })
            }));

            // Column titles repeat Quantité, Valeur and Total for each period, in the same widths
            // as the data rows, so each title sits over its values.
            pageStyle.Header.Add(new ColumnsElement(new ColumnsElement.Column[]
            {
                new ColumnsElement.Column(_WIDTH_DESCRIPTION_COMPILE_STOCKS, null),
                new ColumnsElement.Column(_WIDTH_QT_COMPILE_STOCKS, new TextElement("Quantité", pdfBodyFont) { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Far }),
                new ColumnsElement.Column(_WIDTH_MONTANT_COMPILE_STOCKS, new TextElement("Valeur", pdfBodyFont) { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Far }),
                new ColumnsElement.Column(_WIDTH_MONTANT_COMPILE_STOCKS, new TextElement("Total", pdfBodyFont) { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Far }),
                new ColumnsElement.Column(_WIDTH_QT_COMPILE_STOCKS, new TextElement("Quantité", pdfBodyFont) { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Far }),
                new ColumnsElement.Column(_WIDTH_MONTANT_COMPILE_STOCKS, new TextElement("Valeur", pdfBodyFont) { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Far }),
                new ColumnsElement.Column(_WIDTH_MONTANT_COMPILE_STOCKS, new TextElement("Total", pdfBodyFont) { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Far })
            }));
            pageStyle.Header.Add(new EtatSeparator(false) { Spacing = 10 });

            // Footer: a thin separator followed by a DetailFooter.
            pageStyle.Footer.Add(new EtatSeparator(false) { Spacing = 3 });
            pageStyle.Footer.Add(new DetailFooter());

            // Header and footer are complete before the first PageBreak, and the same style object
            // is passed again to the second PageBreak below.
            d.PageBreak(pageStyle);

            // Lines matching the selector; each one with a non-zero current or comparative amount
            // becomes a category.
            var ligne140000150200Information = new ListeLignes("s140000, 150200").GetMatchingLignes(_Chiffrier);

            // Grand totals of the eligible pass: _TT2016 gathers current-period amounts, printed
            // in the right-hand Total column, and _TT2017 gathers comparative amounts, printed on
            // the left.
            Montant _TT2016 = 0.0f, _TT2017 = 0.0f;
            // A line whose Courant and Comparatif are both zero produces no heading, no rows and
            // no category total.
            foreach (var ligne in ligne140000150200Information.Where(l => l.Courant != Montant.Zero || l.Comparatif != Montant.Zero))
            {
                // Blank text lines give vertical space around the heading, which is the line's
                // label followed by " - admissibles".
                d.Add(new TextElement(" ", pdfMiniFont) { HorizontalAlignement = StringAlignment.Near, VerticalAlignement = StringAlignment.Far });
                d.Add(new TextElement(ligne.Libelle + " - admissibles", title2Font) { HorizontalAlignement = StringAlignment.Near, VerticalAlignement = StringAlignment.Far });
                d.Add(new TextElement(" ", pdfMiniFont) { HorizontalAlignement = StringAlignment.Near, VerticalAlignement = StringAlignment.Far });
                // Per-category sums, with the same period convention as the grand totals: 2016 for
                // current, 2017 for comparative.
                Montant _Somme2016 = 0.0f, _Somme2017 = 0.0f;
                // Sub-lines with both amounts zero are skipped, so they add nothing to the sums
                // either.
                foreach (var sl in ligne.Where(l => l.Courant != Montant.Zero || l.Comparatif != Montant.Zero))
                {
                    // QT stock courant + aggrégat valeur de stock
                    double QtStockCourant = 0.0f, QtStockPrec = 0.0f;
                    Montant StockCourantAggr = 0.0f, StockPrecAggr = 0.0f;
                    // A sub-line with any DetailStockAgricole takes the eligible fields; if it
                    // also has DetailStock entries, only the agricultural ones are counted.
                    if (sl.Details.OfType<DetailStockAgricole>().Count() > 0)
                    {
                        var stockAgri = sl.Details.OfType<DetailStockAgricole>();
                        // Eligible quantities are summed over all agricultural details: QtAdmC for
                        // the current period, QtAdmP for the previous one.
                        QtStockCourant = stockAgri.Aggregate(0.0, (a, b) => a + b.QtAdmC); // Qt Stock Admissible
                        QtStockPrec = stockAgri.Aggregate(0.0, (a, b) => a + b.QtAdmP);

                        // Eligible values are summed the same way from AdmC and AdmP, starting at
                        // Montant.Zero; the sub-line's own Courant and Comparatif are not used on
                        // this branch.
                        StockCourantAggr = stockAgri.Aggregate(Montant.Zero, (a, b) => a + b.AdmC); // montant admissible
                        StockPrecAggr = stockAgri.Aggregate(Montant.Zero, (a, b) => a + b.AdmP);
                    }
                    else
                    {
                        // Without agricultural details, quantities come from DetailStock entries
                        // (0.0 when there are none, since Aggregate returns its seed) and values
                        // from the sub-line's own Courant and Comparatif.
                        var normalStock = sl.Details.OfType<DetailStock>();
                        QtStockCourant = normalStock.Aggregate(0.0, (a, b) => a + b.QuantiteCourant);
                        QtStockPrec = normalStock.Aggregate(0.0, (a, b) => a + b.QuantitePrecedent);
                        StockCourantAggr = sl.Courant;
                        StockPrecAggr = sl.Comparatif;
                    }

                    // The current-period value goes into _Somme2016 and the previous one into
                    // _Somme2017.
                    _Somme2016 += StockCourantAggr;
                    _Somme2017 += StockPrecAggr;

                    // Unit value is value ÷ quantity, rounded to four decimals, or 0 when the
                    // quantity is 0 so no division by zero happens. Example: 12 500 over 250 units
                    // gives 50, which C0 prints as a whole currency amount in the current culture.
                    var _QtStock2016 = QtStockCourant == 0 ? 0 : Math.Round(StockCourantAggr.Value / QtStockCourant, 4);
                    var _QtStock2017 = QtStockPrec == 0 ? 0 : Math.Round(StockPrecAggr.Value / QtStockPrec, 4);

                    // Row order: previous quantity, unit value and total, then the same three for
                    // the current period. The label is passed through StringUtils.Truncate with
                    // 38, and quantities print with N0, without decimals.
                    d.Add(new ColumnsElement(new ColumnsElement.Column[]
                    {
                        new ColumnsElement.Column(_WIDTH_DESCRIPTION_COMPILE_STOCKS, new TextElement(StringUtils.Truncate(sl.Libelle, 38), pdfBodyFont) { HorizontalAlignement = StringAlignment.Near }),
                        new ColumnsElement.Column(_WIDTH_QT_COMPILE_STOCKS, new TextElement(QtStockPrec.ToString("N0"), pdfBodyFont) { HorizontalAlignement = StringAlignment.Far }),
                        new ColumnsElement.Column(_WIDTH_MONTANT_COMPILE_STOCKS, new TextElement(_QtStock2017.ToString("C0"), pdfBodyFont) { HorizontalAlignement = StringAlignment.Far }),
                        new ColumnsElement.Column(_WIDTH_MONTANT_COMPILE_STOCKS, new TextElement(StockPrecAggr.ToString("{0:#,###;(#,###);0} $"), pdfBodyFont) { HorizontalAlignement = StringAlignment.Far }),
                        new ColumnsElement.Column(_WIDTH_QT_COMPILE_STOCKS, new TextElement(QtStockCourant.ToString("N0"), pdfBodyFont) { HorizontalAlignement = StringAlignment.Far }),
						new ColumnsElement.Column(_WIDTH_MONTANT_COMPILE_STOCKS, new TextElement(_QtStock2016.ToString("C0"), pdfBodyFont) { HorizontalAlignement = StringAlignment.Far }),
						new ColumnsElement.Column(_WIDTH_MONTANT_COMPILE_STOCKS, new TextElement(StockCourantAggr.ToString("{0:#,###;(#,###);0} $"), pdfBodyFont) { HorizontalAlignement = StringAlignment.Far }),
                    }));
                    // A thin separator follows every sub-line row.
                    d.Add(new EtatSeparator(false) { Spacing = 3 });
                }
                // Category sums are added to the grand totals before the category total row is
                // printed.
                _TT2016 += _Somme2016;
                _TT2017 += _Somme2017;
                // The category total row puts _Somme2017 under the previous Total column and
                // _Somme2016 under the current one; the quantity and unit columns stay null.
                d.Add(new ColumnsElement(new ColumnsElement.Column[]
                {
                        new ColumnsElement.Column(_WIDTH_DESCRIPTION_COMPILE_STOCKS, new TextElement("Total de la catégorie :", pdfMiniFont) { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Center }),
                        new ColumnsElement.Column(_WIDTH_QT_COMPILE_STOCKS, null),
                        new ColumnsElement.Column(_WIDTH_MONTANT_COMPILE_STOCKS, null),
                        new ColumnsElement.Column(_WIDTH_MONTANT_COMPILE_STOCKS, new TextElement(_Somme2017.ToString("N0"), pdfMiniFont) { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Far }),
                        new ColumnsElement.Column(_WIDTH_QT_COMPILE_STOCKS, null),
                        new ColumnsElement.Column(_WIDTH_MONTANT_COMPILE_STOCKS, null),
                        new ColumnsElement.Column(_WIDTH_MONTANT_COMPILE_STOCKS, new TextElement(_Somme2016.ToString("N0"), pdfMiniFont) { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Far })
                }));
                d.Add(new EtatSeparator(false) { Spacing = 3 });
            }

            // Two blank lines set the grand total apart from the last category.
            d.Add(new TextElement(" ", pdfMiniFont) { HorizontalAlignement = StringAlignment.Near, VerticalAlignement = StringAlignment.Far });
            d.Add(new TextElement(" ", pdfMiniFont) { HorizontalAlignement = StringAlignment.Near, VerticalAlignement = StringAlignment.Far });
            // Grand total of the eligible pass, placed in the same Total columns as the category
            // totals.
            d.Add(new ColumnsElement(new ColumnsElement.Column[]
            {
                        new ColumnsElement.Column(_WIDTH_DESCRIPTION_COMPILE_STOCKS, new TextElement("Total :", pdfMiniFont) { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Center }),
                        new ColumnsElement.Column(_WIDTH_QT_COMPILE_STOCKS, null),
                        new ColumnsElement.Column(_WIDTH_MONTANT_COMPILE_STOCKS, null),
                        new ColumnsElement.Column(_WIDTH_MONTANT_COMPILE_STOCKS, new TextElement(_TT2017.ToString("N0"), pdfMiniFont) { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Far }),
                        new ColumnsElement.Column(_WIDTH_QT_COMPILE_STOCKS, null),
                        new ColumnsElement.Column(_WIDTH_MONTANT_COMPILE_STOCKS, null),
                        new ColumnsElement.Column(_WIDTH_MONTANT_COMPILE_STOCKS, new TextElement(_TT2016.ToString("N0"), pdfMiniFont) { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Far })
            }));
            d.Add(new EtatSeparator(false) { Spacing = 3 });

            // The non-eligible pass starts on a new page with the same page style object.
            d.PageBreak(pageStyle);

            // The same selector is run again; the category and sub-line filters mirror the first
            // pass.
            var ligne1400001502002Information = new ListeLignes("s140000, 150200").GetMatchingLignes(_Chiffrier);
            // Grand totals are reset so the second pass starts from zero instead of adding to the
            // eligible totals.
            _TT2016 = 0.0f;
            _TT2017 = 0.0f;
            foreach (var ligne in ligne1400001502002Information.Where(l => l.Courant != Montant.Zero || l.Comparatif != Montant.Zero))
            {
                d.Add(new TextElement(" ", pdfMiniFont) { HorizontalAlignement = StringAlignment.Near, VerticalAlignement = StringAlignment.Far });
                // Heading for this pass: the line's label followed by " - non admissibles".
                d.Add(new TextElement(ligne.Libelle + " - non admissibles", title2Font) { HorizontalAlignement = StringAlignment.Near, VerticalAlignement = StringAlignment.Far });
                d.Add(new TextElement(" ", pdfMiniFont) { HorizontalAlignement = StringAlignment.Near, VerticalAlignement = StringAlignment.Far });
                Montant _Somme2016 = 0.0f, _Somme2017 = 0.0f;
                foreach (var sl in ligne.Where(l => l.Courant != Montant.Zero || l.Comparatif != Montant.Zero))
                {
                    // QT stock courant
                    double QtStockCourant = 0.0f, QtStockPrec = 0.0f;
                    Montant StockCourantAggr = 0.0f, StockPrecAggr = 0.0f;
                    // Same branch test as the eligible pass: any DetailStockAgricole selects the
                    // agricultural fields.
                    if (sl.Details.OfType<DetailStockAgricole>().Count() > 0)
                    {
                        var stockAgri = sl.Details.OfType<DetailStockAgricole>();
                        // Non-eligible quantity is the full quantity minus the eligible one,
                        // detail by detail. Example: QuantiteCourant 100 with QtAdmC 80
                        // contributes 20.
                        QtStockCourant = stockAgri.Aggregate(0.0, (a, b) => a + (b.QuantiteCourant - b.QtAdmC)); // Qt Stock non admissible
                        QtStockPrec = stockAgri.Aggregate(0.0, (a, b) => a + (b.QuantitePrecedent - b.QtAdmP));

                        // Non-eligible values are read directly from NAdmC and NAdmP rather than
                        // derived by subtraction.
                        StockCourantAggr = stockAgri.Aggregate(Montant.Zero, (a, b) => a + b.NAdmC); // montant non admissible
                        StockPrecAggr = stockAgri.Aggregate(Montant.Zero, (a, b) => a + b.NAdmP);
                    }
                    else
                    {
                        // This fallback matches the eligible pass exactly, so a sub-line without
                        // agricultural details prints its full quantities and values in both
                        // passes.
                        var normalStock = sl.Details.OfType<DetailStock>();
                        QtStockCourant = normalStock.Aggregate(0.0, (a, b) => a + b.QuantiteCourant);
                        QtStockPrec = normalStock.Aggregate(0.0, (a, b) => a + b.QuantitePrecedent);
                        StockCourantAggr = sl.Courant;
                        StockPrecAggr = sl.Comparatif;
                    }

                    _Somme2016 += StockCourantAggr;
                    _Somme2017 += StockPrecAggr;

                    var _QtStock2016 = QtStockCourant == 0 ? 0 : Math.Round(StockCourantAggr.Value / QtStockCourant, 4);
                    var _QtStock2017 = QtStockPrec == 0 ? 0 : Math.Round(StockPrecAggr.Value / QtStockPrec, 4);

                    // Same seven-column layout as the eligible rows; here the two Total cells are
                    // formatted with N0.
                    d.Add(new ColumnsElement(new ColumnsElement.Column[]
                    {
                        new ColumnsElement.Column(_WIDTH_DESCRIPTION_COMPILE_STOCKS, new TextElement(StringUtils.Truncate(sl.Libelle, 38), pdfBodyFont) { HorizontalAlignement = StringAlignment.Near }),
                        new ColumnsElement.Column(_WIDTH_QT_COMPILE_STOCKS, new TextElement(QtStockPrec.ToString("N0"), pdfBodyFont) { HorizontalAlignement = StringAlignment.Far }),
                        new ColumnsElement.Column(_WIDTH_MONTANT_COMPILE_STOCKS, new TextElement(_QtStock2017.ToString("C0"), pdfBodyFont) { HorizontalAlignement = StringAlignment.Far }),
                        new ColumnsElement.Column(_WIDTH_MONTANT_COMPILE_STOCKS, new TextElement(StockPrecAggr.ToString("N0"), pdfBodyFont) { HorizontalAlignement = StringAlignment.Far }),
                        new ColumnsElement.Column(_WIDTH_QT_COMPILE_STOCKS, new TextElement(QtStockCourant.ToString("N0"), pdfBodyFont) { HorizontalAlignement = StringAlignment.Far }),
						new ColumnsElement.Column(_WIDTH_MONTANT_COMPILE_STOCKS, new TextElement(_QtStock2016.ToString("C0"), pdfBodyFont) { HorizontalAlignement = StringAlignment.Far }),
						new ColumnsElement.Column(_WIDTH_MONTANT_COMPILE_STOCKS, new TextElement(StockCourantAggr.ToString("N0"), pdfBodyFont) { HorizontalAlignement = StringAlignment.Far }),
                    }));
                    d.Add(new EtatSeparator(false) { Spacing = 3 });
                }

                // Category sums roll into the reset grand totals.
                _TT2016 += _Somme2016;
                _TT2017 += _Somme2017;
                // Category total row of the non-eligible pass, same placement as in the first
                // pass.
                d.Add(new ColumnsElement(new ColumnsElement.Column[]
                {
                        new ColumnsElement.Column(_WIDTH_DESCRIPTION_COMPILE_STOCKS, new TextElement("Total de la catégorie :", pdfMiniFont) { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Center }),
                        new ColumnsElement.Column(_WIDTH_QT_COMPILE_STOCKS, null),
                        new ColumnsElement.Column(_WIDTH_MONTANT_COMPILE_STOCKS, null),
                        new ColumnsElement.Column(_WIDTH_MONTANT_COMPILE_STOCKS, new TextElement(_Somme2017.ToString("N0"), pdfMiniFont) { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Far }),
                        new ColumnsElement.Column(_WIDTH_QT_COMPILE_STOCKS, null),
                        new ColumnsElement.Column(_WIDTH_MONTANT_COMPILE_STOCKS, null),
                        new ColumnsElement.Column(_WIDTH_MONTANT_COMPILE_STOCKS, new TextElement(_Somme2016.ToString("N0"), pdfMiniFont) { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Far })
                }));
                d.Add(new EtatSeparator(false) { Spacing = 3 });
            }
            d.Add(new TextElement(" ", pdfMiniFont) { HorizontalAlignement = StringAlignment.Near, VerticalAlignement = StringAlignment.Far });
            d.Add(new TextElement(" ", pdfMiniFont) { HorizontalAlignement = StringAlignment.Near, VerticalAlignement = StringAlignment.Far });
            // Grand total of the non-eligible pass.
            d.Add(new ColumnsElement(new ColumnsElement.Column[]
            {
                        new ColumnsElement.Column(_WIDTH_DESCRIPTION_COMPILE_STOCKS, new TextElement("Total :", pdfMiniFont) { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Center }),
                        new ColumnsElement.Column(_WIDTH_QT_COMPILE_STOCKS, null),
                        new ColumnsElement.Column(_WIDTH_MONTANT_COMPILE_STOCKS, null),
                        new ColumnsElement.Column(_WIDTH_MONTANT_COMPILE_STOCKS, new TextElement(_TT2017.ToString("N0"), pdfMiniFont) { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Far }),
                        new ColumnsElement.Column(_WIDTH_QT_COMPILE_STOCKS, null),
                        new ColumnsElement.Column(_WIDTH_MONTANT_COMPILE_STOCKS, null),
                        new ColumnsElement.Column(_WIDTH_MONTANT_COMPILE_STOCKS, new TextElement(_TT2016.ToString("N0"), pdfMiniFont) { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Far })
            }));
            d.Add(new EtatSeparator(false) { Spacing = 3 });
        }

        /// <summary>
        /// Returns the "Compilation revenus dépenses" task; as with the other reports, the data is
        /// read when the delegate runs.
        /// </summary>
        public IPrintTask PrintCompileMontant()
        {
            return new PrintTask("Compilation revenus dépenses", d => BuildCompileMontant(d, _ClientManager.EntrepriseClient, _ChiffrierManager.Chiffrier));
        }

        /// <summary>
        /// Groups every sub-line with a non-zero current debit or credit under a key built from the
        /// First value of its CodeTEDF and its Agri code. It then prints one unbreakable block per
        /// key: a TEDF/AGRI heading, one row per sub-line with number, label, debit and credit, and
        /// a row with the debit and credit sums. Grouping finishes before any layout starts.
        /// </summary>
        private void BuildCompileMontant(Document d, IEntrepriseClient _Entreprise, IChiffrier _Chiffrier)
        {
            // SortedDictionary orders keys by the default string comparer, so blocks follow key
            // order rather than worksheet order; "10-0" comes before "9-0".
            var groupes = new SortedDictionary<string, List<ISousLigne>>();
            // Assigned on every path through the branches below, so no Agri code carries over from
            // one sub-line to the next.
            var _PCSRA = "";
            // All sub-lines of all lines, in worksheet order; that order is kept inside each
            // group's list.
            foreach (var sl in _Chiffrier.Lignes.SelectMany(l => l.SousLignes))
            {
                // Sub-lines with zero current debit and zero current credit are left out;
                // comparative amounts are not checked.
                if (sl.CourantDebit == Montant.Zero && sl.CourantCredit == Montant.Zero)
                {
                    continue;
                }

                // Converted with the CodeTEDF cast from the sub-line's own code; replaced below by
                // the line's code when the sub-line has none.
                var _TEDF = (CodeTEDF)sl.NoTEDF;
                // Agri code precedence: the model's Agri when there is a model and its Agri is not
                // empty, otherwise the parent line's Agri.
                if (sl.Model != null)
                {
                    if (sl.Model.Agri != string.Empty)
                    {
                        _PCSRA = sl.Model.Agri;
                    }
                    else
                    {
                        _PCSRA = sl.Ligne.Agri;
                    }
                }
                else
                {
                    _PCSRA = sl.Ligne.Agri;
                }

                // An empty code becomes "0", so sub-lines with no Agri code share one "…-0" group
                // for their TEDF code.
                if (_PCSRA == string.Empty)
                {
                    _PCSRA = "0";
                }

                // A null or empty NoTEDF on the sub-line falls back to the parent line's NoTEDF.
                if (string.IsNullOrEmpty(sl.NoTEDF))
                {
                    _TEDF = (CodeTEDF)sl.Ligne.NoTEDF;
                }

                // The key is First + "-" + Agri code; for example, a First of 123 with an empty
                // Agri code gives "123-0". The list is created the first time a key appears.
                if (!groupes.ContainsKey(_TEDF.First + "-" + _PCSRA))
                {
                    groupes.Add(_TEDF.First + "-" + _PCSRA, new List<ISousLigne>());
                }

                groupes[_TEDF.First + "-" + _PCSRA].Add(sl);
            }

            // Fonts
            var title1Font = new Font(FontFamily.GenericSansSerif, 14, FontStyle.Bold);
            var title2Font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold);
            var pdfBodyFont = new Font(FontFamily.GenericSansSerif, 10);
            var pdfSmallFont = new Font(FontFamily.GenericSansSerif, 8);
            var pdfMiniFont = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold);

            // Border
            var borders = ElementBorders.DefaultSingleNormalAllSides;
            var bottomBorder = new ElementBorders(BorderSide.None, BorderSide.SingleNormal, BorderSide.None, BorderSide.None);

            // Same 45 margins as the stock compilation.
            var pageStyle = new PageProperties
            {
                Margins = new Margins(45, 45, 45, 45)
            };
            pageStyle.Header.Add(new TextElement("Rapport Agri-stabilité / Agri-investissement - Montants", title1Font) { HorizontalAlignement = StringAlignment.Near });
            pageStyle.Header.Add(new TextElement(_Entreprise.IDDossier + " - " + _Entreprise.RaisonSociale, title2Font) { HorizontalAlignement = StringAlignment.Near });
            // End date of the current period in the short date pattern, as in the stock report
            // header.
            pageStyle.Header.Add(new TextElement("Excercice terminé le " + _Entreprise.Periodes.Courant.Fin.ToShortDateString(), title2Font) { HorizontalAlignement = StringAlignment.Near });
            pageStyle.Header.Add(new EtatSeparator(false) { Spacing = 10 });

            // Column titles: Ligne and Libelle sit over the number and label cells, the two
            // PCSRA-width columns stay empty, and Débit and Crédit are centred over their amount
            // columns.
            pageStyle.Header.Add(new ColumnsElement(new ColumnsElement.Column[]
            {
                new ColumnsElement.Column(_WIDTH_PCSRA_COMPILE_MONTANTS, null),
                new ColumnsElement.Column(_WIDTH_NOLIGNE_COMPILE_MONTANTS, new TextElement("Ligne", pdfMiniFont) { HorizontalAlignement = StringAlignment.Near, VerticalAlignement = StringAlignment.Far }),
                new ColumnsElement.Column(_WIDTH_LIB_COMPILE_MONTANTS, new TextElement("Libelle", pdfMiniFont) { HorizontalAlignement = StringAlignment.Near, VerticalAlignement = StringAlignment.Far }),
                new ColumnsElement.Column(_WIDTH_PCSRA_COMPILE_MONTANTS, null),
                new ColumnsElement.Column(_WIDTH_DEBIT_COMPILE_MONTANTS, new TextElement("Débit", pdfMiniFont)
                {
                    HorizontalAlignement = StringAlignment.Center,
                    VerticalAlignement = StringAlignment.Far
                }),
                new ColumnsElement.Column(_WIDTH_CREDIT_COMPILE_MONTANTS, new TextElement("Crédit", pdfMiniFont)
                {
                    HorizontalAlignement = StringAlignment.Center,
                    VerticalAlignement = StringAlignment.Far
                }),
            }));

            // Footer: a thin separator followed by a DetailFooter.
            pageStyle.Footer.Add(new EtatSeparator(false) { Spacing = 3 });
            pageStyle.Footer.Add(new DetailFooter());

            // One page break starts the report; every group is added after it, one after another.
            d.PageBreak(pageStyle);

            // Keys come out in the sorted order of the dictionary.
            foreach (var cle in groupes.Keys)
            {
                // Each group is opened here and closed at the end of the loop body; the two calls
                // must stay paired for every key.
                d.OpenUnbreakableSection(false, 0.33f, 1.1f);
                d.Add(new EtatSeparator(false) { Spacing = 5 });
                // Splits the key back into its TEDF part and its Agri part; only elements 0 and 1
                // are printed, so a '-' inside either code would shift or cut the printed values.
                var _Values = cle.Split('-');
                // Group heading: "TEDF" with the code, then "AGRI" with the Agri code, in widths
                // 0.10, 0.50, 0.10 and 0.30.
                d.Add(new ColumnsElement(new ColumnsElement.Column[]
                {
                    new ColumnsElement.Column(_WIDTH_TEDF_COMPILE_MONTANTS, new TextElement("TEDF", pdfMiniFont)
                    {
                        HorizontalAlignement = StringAlignment.Near, VerticalAlignement = StringAlignment.Far
                    }),
                    new ColumnsElement.Column(0.50f, new TextElement(_Values[0], pdfMiniFont)
                    {
                        HorizontalAlignement = StringAlignment.Near, VerticalAlignement = StringAlignment.Far
                    }),
                    new ColumnsElement.Column(_WIDTH_TEDF_COMPILE_MONTANTS, new TextElement("AGRI", pdfMiniFont)
                        {
                            HorizontalAlignement = StringAlignment.Near, VerticalAlignement = StringAlignment.Far
                        }),
                    new ColumnsElement.Column(0.30f, new TextElement(_Values[1], pdfMiniFont)
                    {
                        HorizontalAlignement = StringAlignment.Near, VerticalAlignement = StringAlignment.Far
                    })
                }));


                // One row per sub-line in the order it was grouped; amounts are printed with
                // Montant's parameterless ToString.
                foreach (var sousLigne in groupes[cle])
                {
                    d.Add(new ColumnsElement(new ColumnsElement.Column[]
                    {
                        new ColumnsElement.Column(_WIDTH_PCSRA_COMPILE_MONTANTS, null),
                        new ColumnsElement.Column(_WIDTH_NOLIGNE_COMPILE_MONTANTS,
                            new TextElement(sousLigne.NoLigne, pdfBodyFont)
                            {
                                HorizontalAlignement = StringAlignment.Near,
                                VerticalAlignement = StringAlignment.Far
                            }),
                        new ColumnsElement.Column(_WIDTH_LIB_COMPILE_MONTANTS,
                            new TextElement(sousLigne.Libelle, pdfBodyFont)
                            {
                                HorizontalAlignement = StringAlignment.Near,
                                VerticalAlignement = StringAlignment.Far
                            }),
                        new ColumnsElement.Column(_WIDTH_PCSRA_COMPILE_MONTANTS, null),
                        new ColumnsElement.Column(_WIDTH_DEBIT_COMPILE_MONTANTS,
                            new TextElement(sousLigne.CourantDebit.ToString(), pdfBodyFont)
                            {
                                HorizontalAlignement = StringAlignment.Far,
                                VerticalAlignement = StringAlignment.Far
                            }),
                        new ColumnsElement.Column(_WIDTH_CREDIT_COMPILE_MONTANTS,
                            new TextElement(sousLigne.CourantCredit.ToString(), pdfBodyFont)
                            {
                                HorizontalAlignement = StringAlignment.Far,
                                VerticalAlignement = StringAlignment.Far
                            })
                    }));
                }

                // Sum row: "Somme" sits in the second PCSRA-width column, and the debit and credit
                // totals are summed from Montant.Zero over the same list as the rows above, so
                // they match what was printed.
                d.Add(new ColumnsElement(new ColumnsElement.Column[]
                {
                    new ColumnsElement.Column(_WIDTH_PCSRA_COMPILE_MONTANTS, null),
                    new ColumnsElement.Column(_WIDTH_NOLIGNE_COMPILE_MONTANTS, null),
                    new ColumnsElement.Column(_WIDTH_LIB_COMPILE_MONTANTS, null),
                    new ColumnsElement.Column(_WIDTH_PCSRA_COMPILE_MONTANTS,
                        new TextElement("Somme", pdfMiniFont)
                        {
                            HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Far
                        }),
                    new ColumnsElement.Column(_WIDTH_DEBIT_COMPILE_MONTANTS,
                        new TextElement(groupes[cle].Aggregate(Montant.Zero, (a, b) => a + b.CourantDebit).ToString(),
                            pdfMiniFont)
                        {
                            HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Far
                        }),
                    new ColumnsElement.Column(_WIDTH_CREDIT_COMPILE_MONTANTS,
                        new TextElement(groupes[cle].Aggregate(Montant.Zero, (a, b) => a + b.CourantCredit).ToString(),
                            pdfMiniFont)
                        {
                            HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Far
                        })
                }));
                // Closes the section opened at the top of this iteration.
                d.CloseUnbreakableSection();
            }
        }
    }
}
