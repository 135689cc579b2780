using System;
using System.Drawing;
using Commons.Print.Elements;
using Commons;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;

namespace ZENBELIO.Core.Print
{
	/// <summary>
	/// Class to represent the date of the print and the page number of the print.
	/// </summary>
	public class DateImpressionFooterElement : PrintableElementBase
	{
		private readonly Font _font;

		/// <summary>
		/// Initializes a new instance of the <see cref="DateImpressionFooterElement" /> class.
		/// </summary>
		public DateImpressionFooterElement()
		{
			_font = new Font(FontFamily.GenericSansSerif,8);
		}

		public override int GetWidth(IPrintContext context)
		{
			return context.Width;
		}

		public override int GetHeight(IPrintContext context)
		{
			// Height is that of one line of text in the footer font; "-" is only a sample string
			// for measuring a single line at the full context width.
			return MeasureStringHeight("-", _font, context.Width, context.Printer);
		}

		public override void Print(IPrintContext context, IPrinter printer)
		{
			int height = this.GetHeight(context);
			var rect = new Rectangle(0, 0, context.Width, height);
            // DateTime.Now is read twice, so the date and the time can straddle midnight and
            // disagree; both strings share one rectangle, this one default-aligned.
            printer.DrawString(_font, rect, Brushes.Black, String.Format("Imprimé le {0} à {1}", String.Format(new LongDateStringFormatter(), "{0:LDO}", DateTime.Now), DateTime.Now.ToString("HH:mm")));
            // CurrentPageNumber is zero-based, so 1 is added: the first page reads "Page 1 sur N".
            printer.DrawString(_font, rect, Brushes.Black, String.Format("Page {0} sur {1}", context.CurrentPageNumber + 1, context.TotalPages), StringAlignment.Far, StringAlignment.Center);
		}

		public override IElement[] Split(IPrintContext context, int maximumHeight, int pageHeight)
		{
			// Returns null rather than pieces: the footer is a single line and is never split
			// across pages.
			return null;
		}
	}
}
