/*
 * Lays out one accounting entry as a printable block: a grey band with the entry number and
 * description, then one row per non-empty line showing its line code, G-L code, label, debit and
 * credit, each row underlined. GetHeight predicts the block's height from the same kinds of text
 * measurement that Print uses. Split cuts the line list into a piece that fits the space left on a
 * page plus a piece holding the rest, rebuilding each as a new instance for the same entry. The
 * public column offsets and widths are also read by RegulHeader, so its column titles sit over
 * these columns.
 */
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats.Styles;
using System;
using Commons.Print.Elements;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Core.Print.FeuillesTravail.Regularisations
{
    public class EcritureElement : PrintableElementBase
    {
        /// <summary>
        /// Vertical gap added below every line row, both when measuring and when printing.
        /// </summary>
        private const int LineSpacing = 4;
        /// <summary>
        /// Extra space reserved below the whole block in the height estimate, separating
        /// consecutive entries.
        /// </summary>
        private const int RegulSpacing = 15;

        /// <summary>
        /// Left column, 60 wide, holding "No. n"; each later offset is the previous offset plus its
        /// width: 0+60=60, 60+55=115, 115+55=170.
        /// </summary>
        public const int _X_NO_REGUL = 0;
        public const int _WIDTH_NO_REGUL = 60;

        public const int _X_NO_LIGNE_ECRITURE = 60;
        public const int _WIDTH_NO_LIGNE = 55;

        public const int _X_GL_LIGNE_ECRITURE = 115;
        public const int _WIDTH_GL = 55;

        public const int _X_LIB_LIGNE_ECRITURE = 170;

        /// <summary>
        /// Debit and credit are placed from the right edge, not at fixed offsets. With a width of
        /// 800, debit starts at 630, credit at 715, and the label column gets 800-170-170=460.
        /// </summary>
        public const int _WIDTH_DEBIT = 85;
        public const int _WIDTH_CREDIT = 85;

        private readonly IEcriture _Ecriture;
        /// <summary>
        /// Built with a deferred Where, so the IsEmpty filter runs again each time the lines are
        /// enumerated.
        /// </summary>
        private readonly IEnumerable<ILigneEcriture> _LignesEcritures;
        private readonly System.Drawing.Brush _Brush;
        private readonly System.Drawing.Font _DesciptionFont;
        private readonly System.Drawing.Font _DataFont;

        /// <summary>
        /// Shows every non-empty line of the entry; the null check runs before LignesEcriture is
        /// read.
        /// </summary>
        public EcritureElement(IEcriture _Ecriture)
        {
            if (_Ecriture == null)
            {
                throw new ArgumentNullException("_Ecriture");
            }

            this._Ecriture = _Ecriture;
            this._LignesEcritures = _Ecriture.LignesEcriture.Where(le => !le.IsEmpty);
            this._Brush = System.Drawing.Brushes.Black;
            this._DataFont = new System.Drawing.Font(Style.Default.Font.FontFamily, 8);
            this._DesciptionFont = new System.Drawing.Font(Style.Default.Font.FontFamily, 12);
        }

        /// <summary>
        /// Shows only the non-empty lines of subList, which is how Split builds the pieces of one
        /// entry. A null subList makes Where throw ArgumentNullException.
        /// </summary>
        public EcritureElement(IEcriture _Ecriture, IEnumerable<ILigneEcriture> subList)
        {
            if (_Ecriture == null)
            {
                throw new ArgumentNullException("_Ecriture");
            }

            this._Ecriture = _Ecriture;
            this._LignesEcritures = subList.Where(le => !le.IsEmpty);
            this._Brush = System.Drawing.Brushes.Black;
            this._DataFont = new System.Drawing.Font(Style.Default.Font.FontFamily, 8);
            this._DesciptionFont = new System.Drawing.Font(Style.Default.Font.FontFamily, 12);
        }

        public override int GetWidth(IPrintContext context)
        {
            return context.Width;
        }

        public override int GetHeight(IPrintContext context)
        {
            int libelleWidth = context.Width - _X_LIB_LIGNE_ECRITURE - _WIDTH_DEBIT - _WIDTH_CREDIT;
            return
                _LignesEcritures.Aggregate(0, (a, b) => a + MeasureStringHeight(b.Regularisable.Libelle, _DataFont, libelleWidth, context.Printer) + LineSpacing) +
                1 +
                MeasureStringHeight(_Ecriture.Description, _DesciptionFont, context.Width - _X_NO_LIGNE_ECRITURE, context.Printer) +
                1 +
                RegulSpacing;
        }
        /// <summary>
        /// Same formula as the public GetHeight but over a caller-chosen line list, so Split can
        /// measure a candidate piece before building it.
        /// </summary>
        private int GetHeight(IPrintContext context, IEnumerable<ILigneEcriture> pLignesEcritures)
        {
            int libelleWidth = context.Width - _X_LIB_LIGNE_ECRITURE - _WIDTH_DEBIT - _WIDTH_CREDIT;
            return
                pLignesEcritures.Aggregate(0, (a, b) => a + MeasureStringHeight(b.Regularisable.Libelle, _DataFont, libelleWidth, context.Printer) + LineSpacing) +
                1 +
                MeasureStringHeight(_Ecriture.Description, _DesciptionFont, context.Width - _X_NO_LIGNE_ECRITURE, context.Printer) +
                1 +
                RegulSpacing;
        }

        /// <summary>
        /// Draws top-down from y=0: first the band, then each line row, with yOffset tracking the
        /// bottom of what has been drawn.
        /// </summary>
        public override void Print(IPrintContext context, IPrinter printer)
        {
            string numeroEcriture = string.Format("No. {0}", _Ecriture.noEcriturePrint);
            int noEntryHeight = MeasureStringHeight(_Ecriture.Description, _DesciptionFont, context.Width - _X_NO_LIGNE_ECRITURE, context.Printer);
            int numEntryHeight = MeasureStringHeight(numeroEcriture, _DesciptionFont, _X_NO_LIGNE_ECRITURE, context.Printer);
            // Band height is the taller of the number and the description so that neither is
            // clipped; both texts start at the band's top.
            System.Drawing.Rectangle noEntryRec = new System.Drawing.Rectangle(_X_NO_REGUL, 0, _X_NO_LIGNE_ECRITURE, Math.Max(noEntryHeight, numEntryHeight));
            printer.FillRectangle(System.Drawing.Brushes.LightGray, new System.Drawing.Rectangle(0, 0, context.Width, Math.Max(numEntryHeight, noEntryHeight)));
            printer.DrawString(_DesciptionFont, noEntryRec, System.Drawing.Brushes.Black, numeroEcriture);
            int wLibelle = context.Width - _X_LIB_LIGNE_ECRITURE - _WIDTH_DEBIT - _WIDTH_CREDIT;
            System.Drawing.Rectangle ecritEntryRectangle = new System.Drawing.Rectangle(_X_NO_LIGNE_ECRITURE, 0, context.Width - _X_NO_LIGNE_ECRITURE, noEntryHeight);
            printer.DrawString(_DesciptionFont, ecritEntryRectangle, System.Drawing.Brushes.Black, _Ecriture.Description);
            int yOffset = Math.Max(noEntryHeight, numEntryHeight);
            foreach (ILigneEcriture ligne in _LignesEcritures)
            {
                // The +1 gives each row's text box one unit more than the measured label height.
                int ligneHeight = MeasureStringHeight(ligne.Regularisable.Libelle, _DataFont, wLibelle, context.Printer) + 1;
                System.Drawing.Rectangle noLigneEntryRectangle = new System.Drawing.Rectangle(_X_NO_LIGNE_ECRITURE, yOffset, _WIDTH_NO_LIGNE, ligneHeight);
                printer.DrawString(_DataFont, noLigneEntryRectangle, System.Drawing.Brushes.Black, ligne.Regularisable.RegulNoLigne);
                System.Drawing.Rectangle glLigneEntryRectangle = new System.Drawing.Rectangle(_X_GL_LIGNE_ECRITURE, yOffset, _WIDTH_GL, ligneHeight);
                printer.DrawString(_DataFont, glLigneEntryRectangle, System.Drawing.Brushes.Black, ligne.Regularisable.RegulCodeGL);
                System.Drawing.Rectangle libelleLigneEntryRectangle = new System.Drawing.Rectangle(_X_LIB_LIGNE_ECRITURE, yOffset, wLibelle, ligneHeight);
                printer.DrawString(_DataFont, libelleLigneEntryRectangle, System.Drawing.Brushes.Black, ligne.Regularisable.RegulLibelle);
                System.Drawing.Rectangle dbLigneEntryRectangle = new System.Drawing.Rectangle(context.Width - _WIDTH_DEBIT - _WIDTH_CREDIT, yOffset, _WIDTH_DEBIT, ligneHeight);
                // Amounts are right-aligned (Far) within their columns, so the figures line up on
                // the right.
                printer.DrawString(_DataFont, dbLigneEntryRectangle, System.Drawing.Brushes.Black, ligne.Debit.ToString(), System.Drawing.StringAlignment.Far, System.Drawing.StringAlignment.Near);
                System.Drawing.Rectangle crLigneEntryRectangle = new System.Drawing.Rectangle(context.Width - _WIDTH_CREDIT, yOffset, _WIDTH_CREDIT, ligneHeight);
                printer.DrawString(_DataFont, crLigneEntryRectangle, System.Drawing.Brushes.Black, ligne.Credit.ToString(), System.Drawing.StringAlignment.Far, System.Drawing.StringAlignment.Near);


                // The rule starts at the line-code column and reaches the right edge, two units
                // below the row, inside the LineSpacing gap that follows.
                Draw1PxLine(printer, _X_NO_LIGNE_ECRITURE, yOffset + ligneHeight + 2, context.Width - _X_NO_LIGNE_ECRITURE, System.Drawing.Pens.Black);

                yOffset += ligneHeight + LineSpacing;
            }
        }

        private void Draw1PxLine(IPrinter printer, int x, int y, int width, System.Drawing.Pen pen)
        {
            printer.DrawLine(pen, new System.Drawing.Point(x, y), new System.Drawing.Point(x + width, y));
        }

        /// <summary>
        /// The description part (its height plus 1 plus RegulSpacing) is taken off maximumHeight up
        /// front. It is measured here at the label column width.
        /// </summary>
        public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
        {
            List<IElement> elements = new List<IElement>();

            int descriptionHeight = MeasureStringHeight(_Ecriture.Description, _DesciptionFont, context.Width - _X_LIB_LIGNE_ECRITURE - _WIDTH_DEBIT - _WIDTH_CREDIT, context.Printer) + 1 + RegulSpacing;
            int maxHeight = maximumHeight - descriptionHeight;

            List<ILigneEcriture> remainingRegulations = new List<ILigneEcriture>(_LignesEcritures);

            List<ILigneEcriture> regsToPrint = new List<ILigneEcriture>();
            List<ILigneEcriture> otherRegs = new List<ILigneEcriture>();

            // The test runs before each addition, so a line is added whenever the piece is still
            // shorter than maxHeight, and the last line added can carry it past that limit. If the
            // empty piece already reaches maxHeight, no line is taken.
            while (GetHeight(context, regsToPrint) < maxHeight && remainingRegulations.Count > 0)
            {
                ILigneEcriture regulToPrint = remainingRegulations[0];
                regsToPrint.Add(regulToPrint);
                remainingRegulations.Remove(regulToPrint);
            }

            // When nothing fit, no first piece is produced, and the whole entry moves into the
            // remaining piece.
            if (regsToPrint.Count > 0)
            {
                elements.Add(new EcritureElement(_Ecriture, regsToPrint));
            }

            regsToPrint = null;

            // Moves every leftover line, in order, into the second piece.
            while (remainingRegulations.Count > 0)
            {
                ILigneEcriture regulToPrint = remainingRegulations[0];
                otherRegs.Add(regulToPrint);
                remainingRegulations.Remove(regulToPrint);
            }

            // The second piece is always returned, even with no lines left; it then prints only
            // the band.
            elements.Add(new EcritureElement(_Ecriture, otherRegs));

            return elements.ToArray();
        }
    }

    /// <summary>
    /// Has no members beyond an empty parameterless constructor.
    /// </summary>
    class LigneEcritureElement
    {
        public LigneEcritureElement()
        {
        }
    }
}
