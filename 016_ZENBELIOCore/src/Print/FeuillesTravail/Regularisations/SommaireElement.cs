/*
 * Renders one summary row of a regularisation worksheet: a line number with its index plus one, a
 * GL code, a wrapping label, and right-aligned debit and credit amounts, underlined by a rule
 * across the page width. An instance is built from either an IRegularisable or an ILigneEcriture,
 * and whichever source field is set decides where the label and codes come from, with the line
 * checked first. Merge and MergeSommaire fold further lines into the stored amounts, netting them
 * so at most one side stays nonzero. GetHeight and Print both size the label column as the width
 * left after the four fixed-width columns.
 */
using System;
using System.Drawing;
using ZENBELIO.Data;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Core.Print.FeuillesTravail.Regularisations
{
	public class SommaireElement : Commons.Print.Elements.PrintableElementBase
	{
        const int LineSpacing = 4;
		public const int _X_NO_LIGNE_ECRITURE = 0;
		public const int _WIDTH_NO_LIGNE = 70;

		public const int _X_GL_LIGNE_ECRITURE = 70;
		public const int _WIDTH_GL = 55;

		public const int _X_LIB_LIGNE_ECRITURE = 125;

		/// <summary>
		/// The four fixed widths (70 + 55 + 85 + 85 = 295) are subtracted from the context width to
		/// give the label column.
		/// </summary>
		public const int _WIDTH_DEBIT = 85;
		public const int _WIDTH_CREDIT = 85;
		/// <summary>
		/// Each constructor sets only one of these two sources, and GetHeight and Print test _ligne
		/// before _ligneRegul.
		/// </summary>
		readonly ILigneEcriture _ligne;
		readonly IRegularisable _ligneRegul;

		private Montant _Debit;
		private Montant _Credit;

		readonly Brush _Brush;

		readonly Font _DataFont;

		public Montant Debit
		{
			get { return _Debit; }
		}
		
		public Montant Credit
		{
			get { return _Credit; }
		}

		/// <summary>
		/// When RegulZero is true the row shows zero amounts; otherwise it takes the
		/// regularisation's summary debit and credit.
		/// </summary>
		public SommaireElement(IRegularisable _regul, bool RegulZero)
			: base()
		{
			_ligneRegul = _regul;
			if (RegulZero)
			{
				_Debit = Montant.Zero;
				_Credit = Montant.Zero;
			}
			else
			{
				_Debit = _regul.RegulResumeDebit;
				_Credit = _regul.RegulResumeCredit;
			}
			_Brush = Brushes.Black;

			_DataFont = new Font(FontFamily.GenericSansSerif, 8);
		}

		/// <summary>
		/// Starts with zero amounts, which later Merge or MergeSommaire calls build on.
		/// </summary>
		public SommaireElement(IRegularisable _regul)
			: base()
		{
			if (_regul == null)
				throw new ArgumentNullException("_Ecriture");
			_ligneRegul = _regul;
			_Debit = Montant.Zero;
			_Credit = Montant.Zero;
			_Brush = Brushes.Black;

			_DataFont = new Font(FontFamily.GenericSansSerif, 8);
		}

		public SommaireElement(ILigneEcriture _ligne)
			: base()
		{
			if (_ligne == null)
				throw new ArgumentNullException("_Ecriture");
            this._ligne = _ligne;
			if (_Credit != Montant.Zero || _Debit != Montant.Zero)
			{
				MergeSommaire(_ligne);
			}
			else
			{
				_Debit = _ligne.Debit;
				_Credit = _ligne.Credit;
			}
			_Brush = Brushes.Black;

			_DataFont = new Font(FontFamily.GenericSansSerif, 8);
		}

		/// <summary>
		/// Adds the line's amounts to the running totals, then keeps only the net on the larger
		/// side: debit 100 + 30 = 130 against credit 0 + 50 = 50 leaves debit 80 and credit 0,
		/// while equal totals leave zero on both sides.
		/// </summary>
		internal void Merge(ILigneEcriture _ligne)
		{
            Montant La_Debit = _Debit + _ligne.Debit;
            Montant La_Credit = _Credit + _ligne.Credit;
            _Debit = (La_Debit > La_Credit) ? (La_Debit - La_Credit) : Montant.Zero;
            _Credit = (La_Credit > La_Debit) ? (La_Credit - La_Debit) : Montant.Zero;

		}
		
		/// <summary>
		/// Applies the same netting as Merge, here to the row's own totals.
		/// </summary>
		internal void MergeSommaire(ILigneEcriture _ecriture)
		{
			Montant La_Debit = _Debit + _ecriture.Debit;
            Montant La_Credit = _Credit + _ecriture.Credit;
            _Debit = (La_Debit > La_Credit) ? (La_Debit - La_Credit) : Montant.Zero;
            _Credit = (La_Credit > La_Debit) ? (La_Credit - La_Debit) : Montant.Zero; 
		}

        public override int GetWidth(Commons.Print.PrintEngines.IPrintContext context)
		{
			return context.Width;
		}

        public override int GetHeight(Commons.Print.PrintEngines.IPrintContext context)
		{
			// For example, a context width of 500 leaves 500 − 295 = 205 for the label.
			int LiWidth = context.Width - _WIDTH_NO_LIGNE - _WIDTH_GL - _WIDTH_DEBIT - _WIDTH_CREDIT;
			// The height is the wrapped label plus LineSpacing; with neither source set, the fixed
			// text is measured instead.
			if (_ligne != null)
				return MeasureStringHeight(_ligne.Regularisable.Libelle, _DataFont, LiWidth, context.Printer) + LineSpacing;
			else if (_ligneRegul != null)
				return MeasureStringHeight(_ligneRegul.Libelle, _DataFont, LiWidth, context.Printer) + LineSpacing;
			else
				return MeasureStringHeight("Solde au début", _DataFont, LiWidth, context.Printer) + LineSpacing;
		}

        public override void Print(Commons.Print.PrintEngines.IPrintContext context, Commons.Print.Printers.IPrinter printer)
		{
			string lsLabel = "";
		    string sNocompte = "";
		    int lIndex = 0;
		    string sCodeGl = "";

			int LiWidth = context.Width - _WIDTH_NO_LIGNE - _WIDTH_GL - _WIDTH_DEBIT - _WIDTH_CREDIT;

			// With neither source set, the number, GL code and label print as empty strings and
			// the index as 0.
			if (_ligne != null)
			{
				lsLabel = _ligne.Regularisable.RegulLibelle;
			    sNocompte = _ligne.Regularisable.RegulNoLigne;
			    lIndex = _ligne.Regularisable.RegulIndex;
				sCodeGl = _ligne.Regularisable.RegulCodeGL;
			}
			else if (_ligneRegul != null)
			{
				lsLabel = _ligneRegul.Libelle;
                sNocompte = _ligneRegul.NoLigne;
                lIndex = _ligneRegul.RegulIndex;
                sCodeGl = _ligneRegul.RegulCodeGL;
			}
			
			// Every cell uses this label height, so all five columns share one row.
			int h = MeasureStringHeight(lsLabel, _DataFont, LiWidth, context.Printer) + 1;
			
		    Rectangle lLineRect = new Rectangle(0, 0, _WIDTH_NO_LIGNE, h);
            // The index is printed plus one, so an index of 0 shows as the account number followed
            // by "- 1".
            printer.DrawString(_DataFont, lLineRect, Brushes.Black, sNocompte + " - " + (lIndex + 1).ToString());
		    // Each cell starts at the previous cell's Right edge, so the columns run left to right
		    // without gaps.
		    Rectangle lGlRect = new Rectangle(lLineRect.Right, 0, _WIDTH_GL, h);
            printer.DrawString(_DataFont, lGlRect, Brushes.Black, sCodeGl);
            Rectangle lLibRect = new Rectangle(lGlRect.Right, 0, LiWidth, h);
            printer.DrawString(_DataFont, lLibRect, Brushes.Black, lsLabel);
            Rectangle lDebRect = new Rectangle(lLibRect.Right, 0, _WIDTH_DEBIT, h);
            // Amounts are right-aligned (Far) and top-aligned (Near) within their columns.
            printer.DrawString(_DataFont, lDebRect, Brushes.Black, _Debit.ToString(), StringAlignment.Far, StringAlignment.Near);
            Rectangle lCredRect = new Rectangle(lDebRect.Right, 0, _WIDTH_CREDIT, h);
            printer.DrawString(_DataFont, lCredRect, Brushes.Black, _Credit.ToString(), StringAlignment.Far, StringAlignment.Near);

            // The rule is drawn 2 units below the cells and spans the full context width.
            Draw1PxLine(printer, 0, h + 2, context.Width, Pens.Black);
		}

        void Draw1PxLine(Commons.Print.Printers.IPrinter _Printer, int _X, int _Y, int _Width, Pen _Pen)
        {
            _Printer.DrawLine(_Pen, new Point(_X, _Y), new Point(_X + _Width, _Y));
        }

        /// <summary>
        /// Returns null instead of split pieces, whatever height is offered.
        /// </summary>
        public override Commons.Print.Elements.IElement[] Split(Commons.Print.PrintEngines.IPrintContext context, int maximumHeight, int pageHeight)
        {
            return null;
        }

    }
}
