/*
 * Prints one summary row of an adjustments worksheet: a line number with a one-based index, a
 * ledger code, a wrapping label, and debit and credit amounts, followed by a horizontal rule. The
 * row is built either from an adjustable item, whose amounts start at zero, or from an entry line,
 * whose debit and credit are copied and can then be netted against further entry lines by the
 * merge methods. GetHeight and Print measure the label with the same font and column width, so the
 * height reserved for the row matches what is drawn. Split returns null.
 */
using System;
using System.Drawing;
using Commons.Print.Elements;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Core.Print.FeuillesTravail.Regularisations
{
    public class SommaireElementRegul : PrintableElementBase
    {
        /// <summary>
        /// Added to the measured label height in GetHeight; Print draws its rule at measured height
        /// plus 3, which falls inside this allowance.
        /// </summary>
        private const int LineSpacing = 4;
        /// <summary>
        /// Column layout, left to right: the number column starts at 0 and is 70 wide, the ledger
        /// code starts at 70 and is 55 wide, and the label starts at 125 (_X_LIB_LIGNE_ECRITURE).
        /// Debit and credit follow at 85 each. The label takes whatever width remains, so the five
        /// columns end exactly at the context width.
        /// </summary>
        public const int _X_NO_LIGNE_ECRITURE = 0;
        public const int _WIDTH_NO_LIGNE = 70;
        public const int _X_GL_LIGNE_ECRITURE = _X_NO_LIGNE_ECRITURE + _WIDTH_NO_LIGNE;
        public const int _WIDTH_GL = 55;
        public const int _X_LIB_LIGNE_ECRITURE = _X_GL_LIGNE_ECRITURE + _WIDTH_GL;
        public const int _WIDTH_DEBIT = 85;
        public const int _WIDTH_CREDIT = 85;

        /// <summary>
        /// Only one of _ligne and _ligneRegul is set, by whichever constructor ran; GetHeight and
        /// Print check _ligne first.
        /// </summary>
        private readonly ILigneEcriture _ligne;
        private readonly IRegularisable _ligneRegul;
        /// <summary>
        /// Net amounts shown in the debit and credit columns; after a merge at most one of them is
        /// non-zero.
        /// </summary>
        private Montant _Debit;
        private Montant _Credit;
        private readonly Brush _Brush;
        private readonly Font _DataFont;

        public Montant Debit
        {
            get { return _Debit; }
        }
        public Montant Credit
        {
            get { return _Credit; }
        }

        /// <summary>
        /// Builds a row for an adjustable item with zero debit and credit; its label, number, index
        /// and code are read from the item at print time.
        /// </summary>
        public SommaireElementRegul(IRegularisable regul)
        {
            if (regul == null)
            {
                throw new ArgumentNullException("_Ecriture");
            }

            _ligneRegul = regul;

            _Debit = Montant.Zero;
            _Credit = Montant.Zero;

            _Brush = Brushes.Black;
            _DataFont = new Font(FontFamily.GenericSansSerif, 8f);
        }

        /// <summary>
        /// Builds a row from an entry line; its label, number, index and code come from the line's
        /// Regularisable at print time.
        /// </summary>
        public SommaireElementRegul(ILigneEcriture _ligne)
        {
            if (_ligne == null)
            {
                throw new ArgumentNullException("_Ecriture");
            }

            this._ligne = _ligne;

            if (_Debit != Montant.Zero || _Credit != Montant.Zero)
            {
                MergeSommaire(_ligne);
            }
            else
            {
                _Debit = _ligne.Debit;
                _Credit = _ligne.Credit;
            }

            _Brush = Brushes.Black;
            _DataFont = new Font(FontFamily.GenericSansSerif, 8f);
        }

        /// <summary>
        /// Adds another line's debit and credit to the current totals and keeps only the net, on
        /// the larger side. For example, debit 100 and credit 20 merged with a line of debit 0 and
        /// credit 50 gives 100 against 70, so Debit becomes 30 and Credit 0; equal totals leave
        /// both at zero.
        /// </summary>
        internal void Merge(ILigneEcriture _ligne)
        {
            Montant debits = _Debit + _ligne.Debit;
            Montant credits = _Credit + _ligne.Credit;

            _Debit = (debits > credits) ? debits - credits : Montant.Zero;
            _Credit = (credits > debits) ? credits - debits : Montant.Zero;
        }

        /// <summary>
        /// Same netting as Merge: both sides are summed with the given line, then the difference is
        /// stored on the larger side and zero on the other.
        /// </summary>
        internal void MergeSommaire(ILigneEcriture _ecriture)
        {
            Montant _debit = _Debit + _ecriture.Debit;
            Montant _credit = _Credit + _ecriture.Credit;

            _Debit = (_debit > _credit) ? _debit - _credit : Montant.Zero;
            _Credit = (_credit > _debit) ? _credit - _debit : Montant.Zero;
        }

        public override int GetWidth(IPrintContext context)
        {
            return context.Width;
        }

        public override int GetHeight(IPrintContext context)
        {
            // The label column width is the context width less the 295 units taken by the other
            // four columns; for a width of 800 the label wraps within 505.
            int width = context.Width - _X_GL_LIGNE_ECRITURE - _WIDTH_GL - _WIDTH_CREDIT - _WIDTH_DEBIT;

            if (_ligne != null)
            {
                return (MeasureStringHeight(_ligne.Regularisable.RegulLibelle, _DataFont, width, context.Printer) + LineSpacing);
            }
            if (_ligneRegul != null)
            {
                return (MeasureStringHeight(_ligneRegul.RegulLibelle, _DataFont, width, context.Printer) + LineSpacing);
            }
            // Without a line or an adjustment, height is measured on this fixed text.
            return (MeasureStringHeight("Solde au début", _DataFont, width, context.Printer) + LineSpacing);
        }

        public override void Print(IPrintContext context, IPrinter printer)
        {
            // These default to empty, so a row with neither source still prints blank cells and
            // the index shows as 1.
            string libelle = "";
            string noLigne = "";
            int index = 0;
            string CodeGL = "";
            int width = context.Width - _X_GL_LIGNE_ECRITURE - _WIDTH_GL - _WIDTH_CREDIT - _WIDTH_DEBIT;
            if (_ligne != null)
            {
                libelle = _ligne.Regularisable.RegulLibelle;
                noLigne = _ligne.Regularisable.RegulNoLigne;
                index = _ligne.Regularisable.RegulIndex;
                CodeGL = _ligne.Regularisable.RegulCodeGL;
            }
            else if (_ligneRegul != null)
            {
                libelle = _ligneRegul.RegulLibelle;
                noLigne = _ligneRegul.NoLigne;
                index = _ligneRegul.RegulIndex;
                CodeGL = _ligneRegul.RegulCodeGL;
            }
            // Every cell uses the measured label height plus 1, so the number, code and amount
            // cells are as tall as the wrapped label.
            int height = MeasureStringHeight(libelle, _DataFont, width, context.Printer) + 1;

            var noLigneRectangle = new Rectangle(_X_NO_LIGNE_ECRITURE, 0, _WIDTH_NO_LIGNE, height);
            // The index is zero-based in the data and shown one-based: number 12 with index 0
            // prints as "12 - 1".
            printer.DrawString(_DataFont, noLigneRectangle, Brushes.Black, noLigne + " - " + (index + 1).ToString());

            // Each cell starts at the previous cell's Right edge, which reproduces the column
            // offsets given by the constants.
            var GLRectangle = new Rectangle(noLigneRectangle.Right, 0, _WIDTH_GL, height);
            printer.DrawString(_DataFont, GLRectangle, Brushes.Black, CodeGL);

            var libelleRectangle = new Rectangle(GLRectangle.Right, 0, width, height);
            printer.DrawString(_DataFont, libelleRectangle, Brushes.Black, libelle);

            var debitRectangle = new Rectangle(libelleRectangle.Right, 0, _WIDTH_DEBIT, height);
            // Amounts are right-aligned and top-aligned within their 85-unit columns.
            printer.DrawString(_DataFont, debitRectangle, Brushes.Black, _Debit.ToString(), StringAlignment.Far, StringAlignment.Near);

            var creditRectangle = new Rectangle(debitRectangle.Right, 0, _WIDTH_CREDIT, height);
            printer.DrawString(_DataFont, creditRectangle, Brushes.Black, _Credit.ToString(), StringAlignment.Far, StringAlignment.Near);

            // The rule runs across the full width at measured height plus 3, one unit above the
            // bottom of the height GetHeight reserves.
            DrawL(printer, 0, height + 2, context.Width, Pens.Black);
        }

        private void DrawL(IPrinter _Printer, int _X, int _Y, int _Width, Pen _Pen)
        {
            //horizontal
            _Printer.DrawLine(_Pen, new Point(_X, _Y), new Point(_X + _Width, _Y));
        }

        public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
        {
            return null;
        }
    }
}
