/*
 * Draws the top block of the worksheet: a company title line, then a grey two-row table header
 * over the description columns and over each visible amount group, then up to four rows of
 * per-group totals under the Débit and Crédit subheadings. GetHeight and Print both start from the
 * measured height of the company text and share the cached row height from GetRowHeight. The
 * reported height is therefore the company height plus six rows (two header rows and four total
 * rows) plus 3. The totals come from six total objects built once from the chiffrier in the
 * constructor. Hidden amount groups take no space: the heading pass and the totals pass each
 * advance by 153 only for visible groups, which keeps the two passes in step.
 */
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Totaux;
using ZENBELIO.Data.Entreprises.Clients;
using System;
using System.Drawing;
using System.Linq;

namespace ZENBELIO.Core.Print.FeuillesTravail.Chiffrier
{
    public class HeaderElement : ElementBase
    {
        /// <summary>
        /// A 14-point bold face in BaseFont's family, used only for the company title text.
        /// </summary>
        private readonly Font _fontEntreprise;
        private readonly Font _fontBold;
        /// <summary>
        /// This is BaseFont itself, not a new Font; PrintIfNotZero draws the amounts in it.
        /// </summary>
        private readonly Font _fontMontant;
        private readonly IEntrepriseClient _entrepriseClient;
        private readonly VisibilityOptions _visibilityOptions;
        /// <summary>
        /// Each of the six group totals is computed from the same chiffrier. Print reads them in
        /// the order Bilan, Opération, Balance de vérification, Régularisation, Courant,
        /// Comparatif.
        /// </summary>
        private readonly BilanTotal _bilanTotal;
        private readonly OPTotal _opTotal;
        private readonly BVTotal _bvTotal;
        private readonly RegulTotal _regulTotal;
        private readonly CourantTotal _courantTotal;
        private readonly ComparatifTotal _comparatifTotal;
        /// <summary>
        /// The multi-line labels use \r\n so they fill the two-row header cell. GetRowHeight skips
        /// any label containing \r\n when it sizes a single row.
        /// </summary>
        private static readonly string[] LabelsDescription = new[] { "Code\r\nG-L", "No\r\nLigne", "No\r\nIGRF", "No\r\nTEDF", "Description" };
        /// <summary>
        /// Index i heads the amount group whose visibility comes from Columns[6 + 3 * i]; for
        /// example, index 2 maps to Columns[12].
        /// </summary>
        private static readonly string[] LabelsMontant = new[] { "Bilan", "Opération", "Balance de vérification", "Régularisation", "Courant", "Bilan Comparatif" };
        private static readonly string[] LabelsMontantTypes = new[] { "Débit", "Crédit" };

        /// <summary>
        /// Only the top and bottom padding feed the row height. Left and right are taken off each
        /// description column's width before currentX advances.
        /// </summary>
        private int _paddingLeft = 1;
        private int _paddingRight = 1;
        private int _paddingTop = 1;
        private int _paddingBottom = 1;
        /// <summary>
        /// Int32.MinValue marks the height as not yet measured. GetRowHeight fills it on the first
        /// call and reuses it afterwards, so later contexts with another width or printer get the
        /// first value.
        /// </summary>
        private int _rowHeight = Int32.MinValue;

        public HeaderElement(IEntrepriseClient entrepriseClient, IChiffrier chiffrier, VisibilityOptions visibilityOptions) : base(visibilityOptions)
        {
            // Only entrepriseClient is checked; chiffrier goes straight to the total constructors.
            if (entrepriseClient == null)
            {
                throw new ArgumentNullException("entrepriseClient");
            }

            _fontEntreprise = new Font(BaseFont.FontFamily, 14, FontStyle.Bold);
            _fontBold = new Font(BaseFont, FontStyle.Bold);
            _fontMontant = BaseFont;
            _entrepriseClient = entrepriseClient;
            _visibilityOptions = visibilityOptions;

            _comparatifTotal = new ComparatifTotal(chiffrier);
            _courantTotal = new CourantTotal(chiffrier);
            _regulTotal = new RegulTotal(chiffrier);
            _bvTotal = new BVTotal(chiffrier);
            _opTotal = new OPTotal(chiffrier);
            _bilanTotal = new BilanTotal(chiffrier);
        }

        private string EntrepriseText
        {
            // Produces the form "RaisonSociale (IDDossier) - end of the current period", with the
            // date formatted by ToLongDateStringOrdinal.
            get { return string.Format("{0} ({1}) - {2}", _entrepriseClient.RaisonSociale, _entrepriseClient.IDDossier, ToLongDateStringOrdinal(_entrepriseClient.Periodes.Courant.Fin)); }
        }

        public override int GetHeight(Commons.Print.PrintEngines.IPrintContext context)
        {
            // The text is measured wrapped to the full context width, which is the same rectangle
            // Print draws it into.
            var entrepriseHeaderHeight = MeasureStringHeight(EntrepriseText, _fontEntreprise, context.Width, context.Printer);
            var tableHeaderHeight = GetRowHeight(context);

            // The six rows are the two-row table header plus the four total rows, row1 to row4,
            // drawn in Print.
            return entrepriseHeaderHeight + tableHeaderHeight * 6 + 3;
        }

        public override void Print(Commons.Print.PrintEngines.IPrintContext context, Commons.Print.Printers.IPrinter printer)
        {
            var entrepriseHeaderHeight = MeasureStringHeight(EntrepriseText, _fontEntreprise, context.Width, context.Printer);
            var currentY = entrepriseHeaderHeight;
            // Every column flagged IsDynamicWidth takes this width instead of its own Width.
            var dynamicColumnWidth = GetDynamicColumnWidth(context);
            var rowHeight = GetRowHeight(context);
            var doubleRowHeight = rowHeight * 2;

            // The title is drawn at the origin, and the table starts directly below it at
            // currentY.
            printer.DrawString(_fontEntreprise, new Rectangle(0, 0, context.Width, entrepriseHeaderHeight), Brushes.Black, EntrepriseText);
            var currentX = 0;

            // Headers
            for (var i = 0; i < LabelsDescription.Length; i++)
            {
                // Columns[0] to Columns[4] line up with LabelsDescription by index. Hidden columns
                // are skipped and add nothing to currentX.
                if (!Columns[i].IsVisible(_visibilityOptions))
                {
                    continue;
                }

                var colWidth = Columns[i].IsDynamicWidth ? dynamicColumnWidth : Columns[i].Width;

                // The cell spans both header rows, matching the amount groups, which use one row
                // for the group name and one for Débit/Crédit.
                var labelRect = new Rectangle(currentX, currentY, colWidth, doubleRowHeight);
                printer.FillRectangle(Brushes.LightGray, labelRect);
                printer.DrawRectangle(Pens.Black, labelRect);

                colWidth -= _paddingLeft + _paddingRight;
                printer.DrawString(_fontBold, labelRect, Brushes.Black, LabelsDescription[i], StringAlignment.Center, StringAlignment.Center);

                currentX += colWidth;
            }

            // This takes six columns, one past the five labelled ones, so Columns[5] counts too
            // when it is visible. Full widths are summed: if only columns 0, 1 and 4 are visible
            // with widths 70, 48 and 200, headerWidth is 318.
            var headerWidth = Columns.Take(LabelsDescription.Length + 1).Sum(c => c.IsVisible(_visibilityOptions) ? c.IsDynamicWidth ? dynamicColumnWidth : c.Width : 0);
            var montantX = headerWidth;
            for (var i = 0; i < LabelsMontant.Length; i++)
            {
                // Group i is shown when Columns[6 + 3 * i] is visible, so i = 0 to 5 checks
                // columns 6, 9, 12, 15, 18 and 21.
                if (Columns[6 + 3 * i].IsVisible(_visibilityOptions))
                {
                    var text = LabelsMontant[i];
                    // The group title is 150 wide on the first header row. Débit and Crédit sit
                    // under it on the second row, each MontantWidth wide.
                    var labelRect = new Rectangle(montantX, currentY, 150, rowHeight);
                    var debitLabelRect = new Rectangle(montantX, currentY + rowHeight, MontantWidth, rowHeight);
                    var creditLabelRect = new Rectangle(montantX + MontantWidth, currentY + rowHeight, MontantWidth, rowHeight);
                    printer.FillRectangle(Brushes.LightGray, labelRect);
                    printer.FillRectangle(Brushes.LightGray, debitLabelRect);
                    printer.FillRectangle(Brushes.LightGray, creditLabelRect);
                    printer.DrawRectangle(Pens.Black, labelRect);
                    printer.DrawRectangle(Pens.Black, debitLabelRect);
                    printer.DrawRectangle(Pens.Black, creditLabelRect);

                    printer.DrawString(_fontBold, labelRect, Brushes.Black, text, StringAlignment.Center, StringAlignment.Center);
                    printer.DrawString(_fontBold, debitLabelRect, Brushes.Black, LabelsMontantTypes[0], StringAlignment.Center, StringAlignment.Center);
                    printer.DrawString(_fontBold, creditLabelRect, Brushes.Black, LabelsMontantTypes[1], StringAlignment.Center, StringAlignment.Center);

                    // The 3-unit gap after each 150-wide group gives a stride of 153, the same
                    // step the totals section below uses.
                    montantX += 150 + 3;
                }
            }

            // The totals restart at headerWidth and step through the same visible groups, so each
            // total column lines up under its heading.
            var totalX = headerWidth;
            // row1 is the first row below the two header rows; row1 to row4 are the four rows
            // counted in GetHeight.
            var row1 = currentY + doubleRowHeight;
            var row2 = row1 + rowHeight;
            var row3 = row2 + rowHeight;
            var row4 = row3 + rowHeight;

            // Bilan, like Régularisation, fills only row1.
            if (Columns[6].IsVisible(_visibilityOptions))
            {
                // Bilan
                PrintIfNotZero(printer, _bilanTotal.TotalDebit, new Rectangle(totalX, row1, MontantWidth, rowHeight));
                PrintIfNotZero(printer, _bilanTotal.TotalCredit, new Rectangle(totalX + MontantWidth, row1, MontantWidth, rowHeight));
                totalX += 153;
            }
            if (Columns[9].IsVisible(_visibilityOptions))
            {
                // Op
                PrintIfNotZero(printer, _opTotal.TotalSansPrelevementsDebit, new Rectangle(totalX, row1, 74, rowHeight));
                PrintIfNotZero(printer, _opTotal.PrelevementsDebit, new Rectangle(totalX, row2, MontantWidth, rowHeight));
                PrintIfNotZero(printer, _opTotal.TotalDebit, new Rectangle(totalX, row3, MontantWidth, rowHeight));
                PrintIfNotZero(printer, _opTotal.TotalDebitDiff, new Rectangle(totalX, row4, MontantWidth, rowHeight));
                PrintIfNotZero(printer, _opTotal.TotalSansPrelevementsCredit, new Rectangle(totalX + MontantWidth, row1, MontantWidth, rowHeight));
                PrintIfNotZero(printer, _opTotal.PrelevementsCredit, new Rectangle(totalX + MontantWidth, row2, MontantWidth, rowHeight));
                PrintIfNotZero(printer, _opTotal.TotalCredit, new Rectangle(totalX + MontantWidth, row3, MontantWidth, rowHeight));
                PrintIfNotZero(printer, _opTotal.TotalCreditDiff, new Rectangle(totalX + MontantWidth, row4, MontantWidth, rowHeight));
                totalX += 153;
            }
            if (Columns[12].IsVisible(_visibilityOptions))
            {
                // Balance de vérification
                PrintIfNotZero(printer, _bvTotal.TotalSansPrelevementsDebit, new Rectangle(totalX, row1, MontantWidth, rowHeight));
                PrintIfNotZero(printer, _bvTotal.PrelevementsDebit, new Rectangle(totalX, row2, MontantWidth, rowHeight));
                PrintIfNotZero(printer, _bvTotal.TotalDebit, new Rectangle(totalX, row3, MontantWidth, rowHeight));
                PrintIfNotZero(printer, _bvTotal.TotalDebitDiff, new Rectangle(totalX, row4, MontantWidth, rowHeight));
                PrintIfNotZero(printer, _bvTotal.TotalSansPrelevementsCredit, new Rectangle(totalX + MontantWidth, row1, MontantWidth, rowHeight));
                PrintIfNotZero(printer, _bvTotal.PrelevementsCredit, new Rectangle(totalX + MontantWidth, row2, MontantWidth, rowHeight));
                PrintIfNotZero(printer, _bvTotal.TotalCredit, new Rectangle(totalX + MontantWidth, row3, MontantWidth, rowHeight));
                PrintIfNotZero(printer, _bvTotal.TotalCreditDiff, new Rectangle(totalX + MontantWidth, row4, MontantWidth, rowHeight));
                totalX += 153;
            }
            if (Columns[15].IsVisible(_visibilityOptions))
            {
                // Régul
                PrintIfNotZero(printer, _regulTotal.TotalDebit, new Rectangle(totalX, row1, MontantWidth, rowHeight));
                PrintIfNotZero(printer, _regulTotal.TotalCredit, new Rectangle(totalX + MontantWidth, row1, MontantWidth, rowHeight));
                totalX += 153;
            }
            if (Columns[18].IsVisible(_visibilityOptions))
            {
                // Courant
                PrintIfNotZero(printer, _courantTotal.BilanDebit, new Rectangle(totalX, row1, MontantWidth, rowHeight));
                PrintIfNotZero(printer, _courantTotal.BilanDebitDiff, new Rectangle(totalX, row2, MontantWidth, rowHeight));
                PrintIfNotZero(printer, _courantTotal.ResultatDebit, new Rectangle(totalX, row4, MontantWidth, rowHeight));
                PrintIfNotZero(printer, _courantTotal.BilanCredit, new Rectangle(totalX + MontantWidth, row1, MontantWidth, rowHeight));
                PrintIfNotZero(printer, _courantTotal.BilanCreditDiff, new Rectangle(totalX + MontantWidth, row2, MontantWidth, rowHeight));
                PrintIfNotZero(printer, _courantTotal.ResultatCredit, new Rectangle(totalX + MontantWidth, row4, MontantWidth, rowHeight));

                var resultatRect = new Rectangle(totalX, row3, 150, rowHeight);
                printer.FillRectangle(Brushes.LightGray, resultatRect);
                printer.DrawRectangle(Pens.Black, resultatRect);
                printer.DrawString(_fontBold, resultatRect, Brushes.Black, "Résultat", StringAlignment.Center, StringAlignment.Center);
            
                totalX += 153;
            }
            // Comparatif is the last group, so totalX is not advanced after it.
            if (Columns[21].IsVisible(_visibilityOptions))
            {
                // Comparatif
                PrintIfNotZero(printer, _comparatifTotal.BilanDebit, new Rectangle(totalX, row1, MontantWidth, rowHeight));
                PrintIfNotZero(printer, _comparatifTotal.BilanDebitDiff, new Rectangle(totalX, row2, MontantWidth, rowHeight));
                PrintIfNotZero(printer, _comparatifTotal.ResultatDebit, new Rectangle(totalX, row4, MontantWidth, rowHeight));
                PrintIfNotZero(printer, _comparatifTotal.BilanCredit, new Rectangle(totalX + MontantWidth, row1, MontantWidth, rowHeight));
                PrintIfNotZero(printer, _comparatifTotal.BilanCreditDiff, new Rectangle(totalX + MontantWidth, row2, MontantWidth, rowHeight));
                PrintIfNotZero(printer, _comparatifTotal.ResultatCredit, new Rectangle(totalX + MontantWidth, row4, MontantWidth, rowHeight));

                var resultatRect = new Rectangle(totalX, row3, 150, rowHeight);
                printer.FillRectangle(Brushes.LightGray, resultatRect);
                printer.DrawRectangle(Pens.Black, resultatRect);
                printer.DrawString(_fontBold, resultatRect, Brushes.Black, "Résultat Comparatif", StringAlignment.Center, StringAlignment.Center);
            }
        }

        /// <summary>
        /// A zero amount draws nothing, not even the cell border, so empty total cells stay blank.
        /// </summary>
        private void PrintIfNotZero(Commons.Print.Printers.IPrinter printer, Data.Types.Montant montant, Rectangle rectangle)
        {
            if (montant == Data.Types.Montant.Zero)
            {
                return;
            }

            printer.DrawRectangle(Pens.Black, rectangle);
            // The text rectangle is narrowed by 1 so the right-aligned (Far) text does not sit on
            // the border just drawn.
            rectangle.Width -= 1;
            printer.DrawString(_fontMontant, rectangle, Brushes.Black, montant.ToString(), StringAlignment.Far, StringAlignment.Center);
        }

        /// <summary>
        /// The row height is the tallest single-line label across the three label arrays in bold,
        /// plus top and bottom padding (2 in all). Any measured height beats Int32.MinValue, so the
        /// first label always sets a value.
        /// </summary>
        private int GetRowHeight(Commons.Print.PrintEngines.IPrintContext context)
        {
            if (_rowHeight == Int32.MinValue)
            {
                // Labels containing \r\n are skipped because they are drawn in a double-height
                // cell. From LabelsDescription, only "Description" is measured.
                foreach (var l in LabelsMontant.Where(l => !l.Contains("\r\n")))
                {
                    var h = MeasureStringHeight(l, _fontBold, context.Width, context.Printer) + _paddingTop + _paddingBottom;
                    if (h > _rowHeight)
                    {
                        _rowHeight = h;
                    }
                }
                foreach (var l in LabelsDescription.Where(l => !l.Contains("\r\n")))
                {
                    var h = MeasureStringHeight(l, _fontBold, context.Width, context.Printer) + _paddingTop + _paddingBottom;
                    if (h > _rowHeight)
                    {
                        _rowHeight = h;
                    }
                }
                foreach (var l in LabelsMontantTypes.Where(l => !l.Contains("\r\n")))
                {
                    var h = MeasureStringHeight(l, _fontBold, context.Width, context.Printer) + _paddingTop + _paddingBottom;
                    if (h > _rowHeight)
                    {
                        _rowHeight = h;
                    }
                }
            }

            return _rowHeight;
        }
    }
}
