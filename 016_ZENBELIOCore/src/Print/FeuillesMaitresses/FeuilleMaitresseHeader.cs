/*
 * Prints a master sheet's heading: the client's company name with its file ID in a large font, the
 * end date of its current period beneath it, then a horizontal rule across the full width. The
 * height is the two font heights plus a gap above the rule and another gap kept in the height
 * total. It is stored in a static field shared by all instances. The static constructor sets it
 * without a dpi, and each GetHeight call recomputes it, using the printer's dpi when a printer
 * exists.
 */
using System;
using System.Drawing;
using Commons.Print.Elements;
using Commons.Print.PrintEngines;

using Commons.Print.Printers;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Documents.Etats.Styles;

namespace ZENBELIO.Core.Print.FeuillesMaitresses
{
  internal class FeuilleMaitresseHeader : PrintableElementBase
  {
    static FeuilleMaitresseHeader()
    {
      FeuilleMaitresseHeader.NomEntrepriseFont = new Font(Style.Default.Font.FontFamily, 16);
      FeuilleMaitresseHeader.ExerciceTermineFont = new Font(Style.Default.Font.FontFamily, 12);
      FeuilleMaitresseHeader.Height = (Int32)(FeuilleMaitresseHeader.NomEntrepriseFont.GetHeight() + FeuilleMaitresseHeader.ExerciceTermineFont.GetHeight() + FeuilleMaitresseHeader.LineSpacing + FeuilleMaitresseHeader.HeaderSpacing);
    }

    public FeuilleMaitresseHeader(IEntrepriseClient entrepriseClient)
    {
      // A null client is rejected here because Print reads its name, ID and current period without
      // checks.
      if (entrepriseClient == null)
        throw new ArgumentNullException("entrepriseClient");

      _entrepriseClient = entrepriseClient;
    }

    private static readonly Font NomEntrepriseFont;
    private static readonly Font ExerciceTermineFont;
    private readonly IEntrepriseClient _entrepriseClient;

    /// <summary>
    /// This field is not readonly because GetHeight overwrites it, and the last computed value
    /// applies to every instance.
    /// </summary>
    private static Int32 Height;
    private const Int32 LineSpacing = 10;
    private const Int32 HeaderSpacing = 30;

    public override Int32 GetWidth(IPrintContext context)
    {
      return context.Width;
    }

    public override Int32 GetHeight(IPrintContext context)
    {
      // Font height depends on resolution, so with a printer the heights are taken at its dpi.
      // Otherwise the parameterless GetHeight is used, as in the static constructor.
      if (context.Printer != null)
        FeuilleMaitresseHeader.Height = (Int32)(FeuilleMaitresseHeader.NomEntrepriseFont.GetHeight(context.Printer.Dpi) + FeuilleMaitresseHeader.ExerciceTermineFont.GetHeight(context.Printer.Dpi) + FeuilleMaitresseHeader.LineSpacing + FeuilleMaitresseHeader.HeaderSpacing);
      else
        FeuilleMaitresseHeader.Height = (Int32)(FeuilleMaitresseHeader.NomEntrepriseFont.GetHeight() + FeuilleMaitresseHeader.ExerciceTermineFont.GetHeight() + FeuilleMaitresseHeader.LineSpacing + FeuilleMaitresseHeader.HeaderSpacing);

      return FeuilleMaitresseHeader.Height;
    }

    public override void Print(IPrintContext context, IPrinter printer)
    {
      var cursor = 0;
      var width = this.GetWidth(context);

      // Each text box is exactly one font height tall at the printer's dpi.
      var boundaries = new Rectangle(0, 0, width, (Int32)FeuilleMaitresseHeader.NomEntrepriseFont.GetHeight(printer.Dpi));
      printer.DrawString(FeuilleMaitresseHeader.NomEntrepriseFont, boundaries, Brushes.Black, String.Format("{0} ({1})", _entrepriseClient.RaisonSociale, _entrepriseClient.IDDossier));

      // This advance uses the printer's dpi, like the box above, so the second line starts below
      // the first box.
      cursor += (Int32)FeuilleMaitresseHeader.NomEntrepriseFont.GetHeight(printer.Dpi);

      boundaries = new Rectangle(0, cursor, width, (Int32)FeuilleMaitresseHeader.ExerciceTermineFont.GetHeight(printer.Dpi));
      printer.DrawString(FeuilleMaitresseHeader.ExerciceTermineFont, boundaries, Brushes.Black, String.Format("Exercice terminé le {0}", _entrepriseClient.Periodes.Courant.Fin.ToShortDateString()));

      cursor += (Int32)FeuilleMaitresseHeader.ExerciceTermineFont.GetHeight(printer.Dpi);

      // The cursor moves down LineSpacing (10) before the rule. HeaderSpacing (30) is counted in
      // GetHeight but not used here, so it remains as blank space below the rule.
      cursor += FeuilleMaitresseHeader.LineSpacing;

      printer.DrawLine(Pens.Black, new Point(0, cursor), new Point(width, cursor));
    }

    public override IElement[] Split(IPrintContext context, Int32 maximumHeight, Int32 pageHeight)
    {
      return null;
    }
  }
}
