/*
 * Prints the report heading: the company name, a dated title, two rows of column titles, and a
 * totals row with double-underlined debit and credit amounts. The title's wording depends on the
 * summary option, the reversal flag and the entry type. Column positions come from
 * EcritureElement's constants, or from SommaireElement's in summary modes, so the titles line up
 * with the rows printed below them. GetHeight adds up the same rows Print draws plus fixed
 * spacing, and Split returns null.
 */
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using Commons.Print.Elements;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;
using System;
using System.Drawing;
using System.Drawing.Printing;
using ZENBELIO.Documents.Etats.Styles;

namespace ZENBELIO.Core.Print.FeuillesTravail.Regularisations
{
    public class RegulHeader : PrintableElementBase
    {
        /// <summary>
        /// Each format string takes the formatted end date of the current period; the specific one
        /// also takes a French qualifier such as "de reclassement".
        /// </summary>
        private const string _DOCUMENT_DESCRIPTION = "Écritures comptables au {0}";
        private const string DocumentDescriptionSpecific = "Écritures {0} au {1}";
        private const string _DOCUMENT_DESCRIPTION_SOMMAIRE = "Sommaire des écritures au {0}";
        private const string _DOCUMENT_DESCRIPTION_SOMMAIRE_REGUL = "Sommaire des régularisations au {0}";
        private const string _HEADER_CODES = "Codes";
        private const string _HEADER_CODE_ZENBELIO = "ZENBELIO";
        private const string _HEADER_CODE_GL = "G-L";
        private const string _HEADER_DESCRIPTION = "Description";
        private const string _HEADER_DEBIT = "Débit";
        private const string _HEADER_CREDIT = "Crédit";
        private const string _HEADER_TOTAL = "Total : ";


        private readonly Font _EntrepriseFont;
        private readonly Font _DescriptionFont;
        private readonly Font _DataHeaderFont;

        /// <summary>
        /// When set, the title names reversal entries, unless an entry type handled in Print's
        /// switch replaces it.
        /// </summary>
        private readonly bool b_IsEcritureRenversement;

        private readonly IEntrepriseClient _Entreprise;
        /// <summary>
        /// Nullable; null, or a type not handled in Print's switch, keeps the title chosen earlier.
        /// </summary>
        private readonly EcritureType? ecritureType;
        private Montant _TotalDebit;
        private Montant _TotalCredit;
        /// <summary>
        /// True for every option other than NotSommaire; when true, the SommaireElement column
        /// offsets are used.
        /// </summary>
        private bool _Sommaire;
        private HeaderSommaireEnum _SommaireOption;

        /// <summary>
        /// Stores totals and options as given. Only entreprise is checked for null, since its name
        /// and current period are read when printing.
        /// </summary>
        public RegulHeader(IEntrepriseClient entreprise, EcritureType? ecritureType, Montant totalDebit, Montant totalCredit, HeaderSommaireEnum sommaireOption, bool ecritureRenversement)
        {
            if (entreprise == null)
            {
                throw new ArgumentNullException("entreprise");
            }

            b_IsEcritureRenversement = ecritureRenversement;

            _Entreprise = entreprise;
            this.ecritureType = ecritureType;
            _Sommaire = sommaireOption != HeaderSommaireEnum.NotSommaire;
            _SommaireOption = sommaireOption;
            _TotalDebit = totalDebit;
            _TotalCredit = totalCredit;

            // Three sizes, all from the default style's family: 18 bold for the company name, 14
            // for the title, and 10 bold for column titles and totals.
            _EntrepriseFont = new Font(Style.Default.Font.FontFamily, 18, FontStyle.Bold);
            _DescriptionFont = new Font(Style.Default.Font.FontFamily, 14);
            _DataHeaderFont = new Font(Style.Default.Font.FontFamily, 10, FontStyle.Bold);
        }

        public override int GetWidth(IPrintContext context)
        {
            return context.Width;
        }

        /// <summary>
        /// Five measured rows (name, title, codes, column titles, total) plus 25. The 25 covers the
        /// 2 added after the rule, the 3 taken by the double underlines and the trailing gap of 20.
        /// The title row is measured from the plain template, not the final title text.
        /// </summary>
        public override int GetHeight(IPrintContext context)
        {
            return
                MeasureStringHeight(_Entreprise.RaisonSociale, _EntrepriseFont, context.Printer) +
                MeasureStringHeight(_DOCUMENT_DESCRIPTION, _DescriptionFont, context.Printer) +
                MeasureStringHeight(_HEADER_CODES, _DataHeaderFont, context.Printer) +
                MeasureStringHeight(_HEADER_CODE_ZENBELIO, _DataHeaderFont, context.Printer) +
                MeasureStringHeight(_HEADER_TOTAL, _DataHeaderFont, context.Printer) +
                25;
        }

        /// <summary>
        /// Rows are stacked from y=0, each one advancing yOffset by its measured height.
        /// </summary>
        public override void Print(IPrintContext context, IPrinter printer)
        {
            int yOffset = 0;
            Rectangle entrepriseRect = new Rectangle(0, yOffset, context.Width, MeasureStringHeight(_Entreprise.RaisonSociale, _EntrepriseFont, context.Printer));
            printer.DrawString(_EntrepriseFont, entrepriseRect, Brushes.Black, _Entreprise.RaisonSociale, StringAlignment.Center, StringAlignment.Near);
            yOffset += entrepriseRect.Height;

            // Sommaire and SommaireRegul each pick their own wording; any other option, including
            // NotSommaire, falls back to the plain entries title.
            var DOCUMENT_DESCRIPTION = _SommaireOption == HeaderSommaireEnum.Sommaire ? _DOCUMENT_DESCRIPTION_SOMMAIRE : (_SommaireOption == HeaderSommaireEnum.SommaireRegul ? _DOCUMENT_DESCRIPTION_SOMMAIRE_REGUL : _DOCUMENT_DESCRIPTION);

            string description = string.Format(DOCUMENT_DESCRIPTION, ToLongDateStringOrdinal(_Entreprise.Periodes.Courant.Fin));
            // Reversal overrides the summary wording. It is itself replaced by the switch below
            // when ecritureType matches one of its four cases.
            if (b_IsEcritureRenversement)
            {
                description = String.Format(DocumentDescriptionSpecific, "de renversement", ToLongDateStringOrdinal(_Entreprise.Periodes.Courant.Fin));
            }
            switch (ecritureType)
            {
                case EcritureType.Ajustement:
                    description = String.Format(DocumentDescriptionSpecific, "d'ajustement", ToLongDateStringOrdinal(_Entreprise.Periodes.Courant.Fin));
                    break;
                case EcritureType.Non_Conformite:
                    description = String.Format(DocumentDescriptionSpecific, "de non-conformité", ToLongDateStringOrdinal(_Entreprise.Periodes.Courant.Fin));
                    break;
                case EcritureType.Regularisation:
                    description = String.Format(DocumentDescriptionSpecific, "de régularisation", ToLongDateStringOrdinal(_Entreprise.Periodes.Courant.Fin));
                    break;
                case EcritureType.Reclassement:
                    description = String.Format(DocumentDescriptionSpecific, "de reclassement", ToLongDateStringOrdinal(_Entreprise.Periodes.Courant.Fin));
                    break;
            }

            Rectangle dateRect = new Rectangle(0, yOffset, context.Width, MeasureStringHeight(description, _DescriptionFont, context.Printer));
            printer.DrawString(_DescriptionFont, dateRect, Brushes.Black, description, StringAlignment.Center, StringAlignment.Near);
            yOffset += dateRect.Height;



            // The entry columns: line codes at 60, G-L codes at 115, labels at 170.
            const int col1 = EcritureElement._X_NO_LIGNE_ECRITURE;
            const int col2 = EcritureElement._X_GL_LIGNE_ECRITURE;
            const int col3 = EcritureElement._X_LIB_LIGNE_ECRITURE;

            // headerCol1 is 110, so "Codes" spans both 55-wide code columns, from 60 to 170
            // outside summary mode.
            const int headerCol1 = 110;
            const int headerCol2 = 55;
            const int headerCol3 = 55;
            const int headerCol4 = 400;
            const int headerCol5 = EcritureElement._WIDTH_DEBIT;
            const int headerCol6 = EcritureElement._WIDTH_CREDIT;

            // In summary modes the code titles shift to 0, 70 and 125, which moves them off the
            // entry column offsets. "Codes" spans both code columns above the ZENBELIO and G-L titles.
            Rectangle headerColONE = new Rectangle(_Sommaire ? SommaireElement._X_NO_LIGNE_ECRITURE : col1, yOffset, headerCol1, MeasureStringHeight(_HEADER_CODES, _DataHeaderFont, context.Printer));
            printer.DrawString(_DataHeaderFont, headerColONE, Brushes.Black, _HEADER_CODES, StringAlignment.Center, StringAlignment.Near);
            yOffset += headerColONE.Height;


            // The ZENBELIO and G-L titles are centered over 55-wide boxes, matching the line-code
            // and G-L cells of each entry row.
            Rectangle headerColONETWO = new Rectangle(_Sommaire ? SommaireElement._X_NO_LIGNE_ECRITURE : col1, yOffset, headerCol2, MeasureStringHeight(_HEADER_CODE_ZENBELIO, _DataHeaderFont, context.Printer));
            printer.DrawString(_DataHeaderFont, headerColONETWO, Brushes.Black, _HEADER_CODE_ZENBELIO, StringAlignment.Center, StringAlignment.Near);

            Rectangle headerColTWO = new Rectangle(_Sommaire ? SommaireElement._X_GL_LIGNE_ECRITURE : col2, yOffset, headerCol3, MeasureStringHeight(_HEADER_CODE_GL, _DataHeaderFont, context.Printer));
            printer.DrawString(_DataHeaderFont, headerColTWO, Brushes.Black, _HEADER_CODE_GL, StringAlignment.Center, StringAlignment.Near);

            Rectangle headerColThree = new Rectangle(_Sommaire ? SommaireElement._X_LIB_LIGNE_ECRITURE : col3, yOffset, context.Width - headerCol5 - headerCol6, MeasureStringHeight(_HEADER_DESCRIPTION, _DataHeaderFont, context.Printer));
            printer.DrawString(_DataHeaderFont, headerColThree, Brushes.Black, _HEADER_DESCRIPTION);
            // The debit and credit titles are placed from the right edge using the widths
            // EcritureElement uses, so they sit over its amount columns: at a width of 800, at 630
            // and 715.
            Rectangle headerColFOUR = new Rectangle(context.Width - headerCol5 - headerCol6, yOffset, headerCol5, MeasureStringHeight(_HEADER_DEBIT, _DataHeaderFont, context.Printer));
            printer.DrawString(_DataHeaderFont, headerColFOUR, Brushes.Black, _HEADER_DEBIT, StringAlignment.Center, StringAlignment.Near);

            Rectangle headerColFIVE = new Rectangle(context.Width - headerCol6, yOffset, headerCol6, MeasureStringHeight(_HEADER_CREDIT, _DataHeaderFont, context.Printer));
            printer.DrawString(_DataHeaderFont, headerColFIVE, Brushes.Black, _HEADER_CREDIT, StringAlignment.Center, StringAlignment.Near);

            // ZENBELIO, G-L, Description, Débit and Crédit share one row, so the offset advances only
            // once for all of them.
            yOffset += headerColTWO.Height;

            // Full-width rule under the column titles; the 2 units added after it keep the totals
            // row clear of the line.
            Draw1PxLine(printer, 0, yOffset, context.Width, Pens.Black);
            yOffset += 2;

            //TOTAL DE L'ENTETE
            Rectangle headerTotalRect = new Rectangle(0, yOffset, context.Width - EcritureElement._WIDTH_DEBIT - EcritureElement._WIDTH_CREDIT, MeasureStringHeight(_HEADER_TOTAL, _DataHeaderFont, context.Printer));
            // The "Total : " label is right-aligned so that it ends where the debit column starts.
            printer.DrawString(_DataHeaderFont, headerTotalRect, Brushes.Black, _HEADER_TOTAL, StringAlignment.Far, StringAlignment.Near);

            Rectangle headerTotalDebitRect = new Rectangle(context.Width - headerCol5 - headerCol6, yOffset, EcritureElement._WIDTH_DEBIT, MeasureStringHeight(_HEADER_DEBIT, _DataHeaderFont, context.Printer));
            // Totals are right-aligned, like the amounts in the entry rows.
            printer.DrawString(_DataHeaderFont, headerTotalDebitRect, Brushes.Black, _TotalDebit.ToString(), StringAlignment.Far, StringAlignment.Near);

            Rectangle headerTotalCreditRect = new Rectangle(context.Width - headerCol6, yOffset, EcritureElement._WIDTH_CREDIT, MeasureStringHeight(_HEADER_CREDIT, _DataHeaderFont, context.Printer));
            printer.DrawString(_DataHeaderFont, headerTotalCreditRect, Brushes.Black, _TotalCredit.ToString(), StringAlignment.Far, StringAlignment.Near);

            // Two rules two units apart under each total form a double underline.
            Draw1PxLine(printer, headerTotalDebitRect.X, headerTotalDebitRect.Bottom + 1, headerTotalDebitRect.Width, Pens.Black);
            Draw1PxLine(printer, headerTotalDebitRect.X, headerTotalDebitRect.Bottom + 3, headerTotalDebitRect.Width, Pens.Black);

            Draw1PxLine(printer, headerTotalCreditRect.X, headerTotalCreditRect.Bottom + 1, headerTotalCreditRect.Width, Pens.Black);
            Draw1PxLine(printer, headerTotalCreditRect.X, headerTotalCreditRect.Bottom + 3, headerTotalCreditRect.Width, Pens.Black);
            yOffset += headerTotalCreditRect.Height + 20;
        }

        /// <summary>
        /// Draws a horizontal line from x to x plus width at height y.
        /// </summary>
        private void Draw1PxLine(IPrinter _Printer, int _X, int _Y, int _Width, Pen _Pen)
        {
            _Printer.DrawLine(_Pen, new Point(_X, _Y), new Point(_X + _Width, _Y));
        }

        /// <summary>
        /// Returns null instead of pieces.
        /// </summary>
        public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
        {
            return null;
        }
    }
}
