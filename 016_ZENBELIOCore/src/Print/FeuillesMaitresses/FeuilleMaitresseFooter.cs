/*
 * Draws a master sheet's footer in a strip as wide as the print context and 60 units high. The
 * print date goes at the bottom left. When a sheet is given, its section goes at the bottom right,
 * with two framed signature boxes to the left of that text. Print builds every rectangle from
 * GetWidth and GetHeight, so the fixed box height sets the strip height.
 */
using System;
using System.Drawing;
using Commons.Print.Elements;
using Commons.Print.PrintEngines;

using Commons.Print.Printers;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.FeuillesMaitresses;

namespace ZENBELIO.Core.Print.FeuillesMaitresses
{
  internal class FeuilleMaitresseFooter : PrintableElementBase
  {
    static FeuilleMaitresseFooter()
    {
      TextFont = new Font(FontFamily.GenericSansSerif, 8f);
    }

    public FeuilleMaitresseFooter(FeuilleMaitresse feuilleMaitresse)
    {
      _feuilleMaitresse = feuilleMaitresse;
    }

    private static readonly Font TextFont;
    /// <summary>
    /// GetHeight returns this same value, so the signature boxes fill the footer from top to
    /// bottom.
    /// </summary>
    private const Int32 BoxHeight = 60;
    private const Int32 BoxWidth = 150;
    private const Int32 BoxSpacing = 15;

    private readonly FeuilleMaitresse _feuilleMaitresse;


    public override Int32 GetWidth(IPrintContext context)
    {
      return context.Width;
    }

    public override Int32 GetHeight(IPrintContext context)
    {
      return FeuilleMaitresseFooter.BoxHeight;
    }

    public override void Print(IPrintContext context, IPrinter printer)
    {
      var boundaries = new Rectangle(
        0,
        0,
        this.GetWidth(context),
        this.GetHeight(context)
        );

      printer.DrawString(FeuilleMaitresseFooter.TextFont, boundaries, Brushes.Black, String.Format("Imprimé le {0}", DateTime.Now.ToShortDateString()), StringAlignment.Near, StringAlignment.Far);
      // With no sheet, only the date is printed, because the section text and the signature values
      // come from the sheet.
      if (_feuilleMaitresse != null)
      {
        printer.DrawString(FeuilleMaitresseFooter.TextFont, boundaries, Brushes.Black, _feuilleMaitresse.Section, StringAlignment.Far, StringAlignment.Far);

        String[] signatureDonnes = new String[2] { "Révisé par:", "Préparé par:" };
        String[] signatureValeurs = new String[2] { _feuilleMaitresse.RevisePar, _feuilleMaitresse.PreparePar };

        // Boxes are laid out leftward from where the section text starts. With a width of 700 and
        // section text 100 wide, initialWidth is 600. Box 0 (Révisé par) then spans 435 to 585 and
        // box 1 (Préparé par) spans 270 to 420, leaving a 15-unit gap before the text and between
        // the boxes.
        var initialWidth = this.GetWidth(context) - MeasureStringWidth(_feuilleMaitresse.Section, FeuilleMaitresseFooter.TextFont, context.Printer);
        for (int i = 0; i < 2; ++i)
        {
          var signatureContour = new Rectangle(
                            initialWidth - (i + 1) * (BoxWidth + BoxSpacing), 0,
                            FeuilleMaitresseFooter.BoxWidth,
                            FeuilleMaitresseFooter.BoxHeight
                            );

          printer.DrawRectangle(Pens.Black, signatureContour);
          printer.DrawString(FeuilleMaitresseFooter.TextFont, signatureContour, Brushes.Black, signatureDonnes[i], StringAlignment.Near, StringAlignment.Near);
          // The label sits at the top of each box and the person's value at its vertical middle.
          printer.DrawString(FeuilleMaitresseFooter.TextFont, signatureContour, Brushes.Black, signatureValeurs[i], StringAlignment.Near, StringAlignment.Center);
        }

      }
    }

    /// <summary>
    /// Returns null instead of split pieces for the footer.
    /// </summary>
    public override IElement[] Split(IPrintContext context, Int32 maximumHeight, Int32 pageHeight)
    {
      return null;
    }
  }
}
