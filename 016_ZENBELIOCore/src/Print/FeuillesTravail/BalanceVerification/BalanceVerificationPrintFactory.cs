/*
 * Builds the printable summary of a trial balance import: a title header, a column heading row
 * carrying the import's debit and credit totals, then one row per imported item. Each row shows
 * the item's code, description, amounts and the worksheet line it is mapped to. The public
 * BuildDocument wraps the Document overload in a print task for the current client. That overload
 * fills the page properties, breaks to a page with them, and calls PrintRow for each item.
 * Headings and rows share the same five width fractions, so their columns line up.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Commons.Print;
using Commons.Print.Documents;
using ZENBELIO.Core.Config;
using ZENBELIO.Core.ImportExport.Import.TrialBalance;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Print.FeuillesTravail.Details;
using ZENBELIO.Core.Properties;
using ZENBELIO.Core.Providers;
using ZENBELIO.Data;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats.Styles;
using Commons.Print.Elements;

namespace ZENBELIO.Core.Print.FeuillesTravail.BalanceVerification
{
  public class BalanceVerificationPrintFactory : ZENBELIODocumentFactory
  {
    private static readonly Font RowFont = new Font(Style.Default.Font.FontFamily, 9);
    private static readonly Font RowFontBold = new Font(RowFont, FontStyle.Bold);
    private static readonly Font HeaderFont = new Font(Style.Default.Font.FontFamily, 9);
    private static readonly Font HeaderFontBold = new Font(RowFont, FontStyle.Bold);
    private static readonly Font DescriptionEmpruntFont = new Font(Style.Default.Font.FontFamily, 12);
    /// <summary>
    /// The column width fractions add up to 1.0 (0.1 + 0.3 + 0.1 + 0.1 + 0.4), so the five columns
    /// span the full row. The heading row and PrintRow use the same constants.
    /// </summary>
    private const float WidthColumnCodeGL=0.1f;
    private const float WidthColumnDescription=.3f;
    private const float WidthColumnDebit=0.1f;
    private const float WidthHeaderCredit=0.1f;
    private const float WidthHeaderDestination=.4f;

    private readonly IEntrepriseClientManager entrepriseClientManager;
    private readonly IChiffrierManager chiffrierManager;

    public BalanceVerificationPrintFactory(IEntrepriseClientManager entrepriseClientManager, IGEFConfigManager configManager, IChiffrierManager chiffrierManager)
      : base(configManager)
    {
      // Both managers are checked here because BuildDocument reads the current client from one and
      // the worksheet lines from the other.
      if (entrepriseClientManager == null)
        throw new ArgumentNullException("entrepriseClientManager");

      if (chiffrierManager == null)
        throw new ArgumentNullException("chiffrierManager");

      this.entrepriseClientManager = entrepriseClientManager;
      this.chiffrierManager = chiffrierManager;
    }

    public IPrintTask BuildDocument(ImportTask importTask,int id )
    {
      // The client is read from the manager only when the lambda is invoked with a Document, not
      // when this method runs.
      return CreateTask(Resources.BalanceVerificationTaskName, d=> BuildDocument(d,entrepriseClientManager.EntrepriseClient,importTask,id));
    }
    public void BuildDocument(Document d, ZENBELIO.Data.Entreprises.Clients.IEntrepriseClient entreprise,ImportTask importTask,int id)
    {
      #region header
      // Portrait pages with 50-unit margins on every side. The header elements are added to these
      // properties before PageBreak receives them.
      PageProperties pp = new PageProperties
      {
        Margins = new System.Drawing.Printing.Margins(50, 50, 50, 50),
        Layout = PageLayout.Portrait
      };

      // The title ends with the import ID, so an id of 12 gives "(BV-12)". FeuilleDeTravail is
      // false and no logo is set.
      DetailHeader header = new DetailHeader( entreprise){FeuilleDeTravail=false,Description="Sommaire d'importation de la balance de vérification" + " (" + "BV-"+ id.ToString() + ")", CabinetLogo=null};
      pp.Header.Add(header);


      

      // The Débit and Crédit headings show the import's totals on a second line, so the totals
      // appear in the heading rather than in a closing row.
      pp.Header.Add(new ColumnsElement(
                      new ColumnsElement.Column(WidthColumnCodeGL, new TextElement("Code GL", RowFontBold) { HorizontalAlignement = StringAlignment.Near, VerticalAlignement = StringAlignment.Center }),
                      new ColumnsElement.Column(WidthColumnDescription, new TextElement("Description", RowFontBold) { HorizontalAlignement = StringAlignment.Near, VerticalAlignement = StringAlignment.Center }),
                      new ColumnsElement.Column(WidthColumnDebit, new TextElement("Débit"+Environment.NewLine+importTask.TotalDebit.ToString(), RowFontBold) { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Center }),
                      new ColumnsElement.Column(WidthHeaderCredit, new TextElement("Crédit"+Environment.NewLine+importTask.TotalCredit.ToString(), RowFontBold) { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Center }),
                      new ColumnsElement.Column(WidthHeaderDestination, new TextElement("Destination", RowFontBold) { HorizontalAlignement = StringAlignment.Near, VerticalAlignement = StringAlignment.Center, Padding=new System.Drawing.Printing.Margins(10,0,0,0) })
      ));
      #endregion
      d.PageBreak(pp);


      foreach (var item in importTask.Items)
      {
        // Keeps the first mapping whose ImportItemID equals the item's ledger code.
        ItemMapping mapping = importTask.Mapping.FirstOrDefault(m => m.ImportItemID == item.LedgerBookCode);
        // Searches the sub-lines, optional lines and lines with sub-lines for the first item whose
        // full sub-line number equals the mapping's destination.
        IChiffrierItem destinationDescriptionEmprunt = chiffrierManager.Chiffrier.GetItems(ChiffrierItemFlags.SousLignes | ChiffrierItemFlags.LignesOptionelles | ChiffrierItemFlags.LignesAvecSousLignes, c => c.NoSousLigneComplet == mapping.Destination).FirstOrDefault();
        // The destination column shows "number - label" of the found line, or an empty string when
        // no line matched.
        PrintRow(d, item.LedgerBookCode, item.Description, item.Debit, item.Credit, destinationDescriptionEmprunt == null ? "" : destinationDescriptionEmprunt.NoSousLigneComplet+" - "+destinationDescriptionEmprunt.Libelle);
      }    
      
    }

    /// <summary>
    /// Adds one data row with the same widths and alignments as the heading row. Code and
    /// description are left-aligned and amounts right-aligned. The destination is left-aligned with
    /// the same 10-unit left padding as its heading.
    /// </summary>
    private void PrintRow(Document d, string codeGl, string Description, Montant debit, Montant credit, string Destination)
    {
      d.Add(new ColumnsElement(
          new ColumnsElement.Column(WidthColumnCodeGL, new TextElement(codeGl.ToString(), RowFont) { HorizontalAlignement = StringAlignment.Near, VerticalAlignement = StringAlignment.Center }),
          new ColumnsElement.Column(WidthColumnDescription, new TextElement(Description, RowFont) { HorizontalAlignement = StringAlignment.Near, VerticalAlignement = StringAlignment.Center }),
          new ColumnsElement.Column(WidthColumnDebit, new TextElement(debit.ToString(), RowFont) { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Center }),
          new ColumnsElement.Column(WidthHeaderCredit, new TextElement(credit.ToString(), RowFont) { HorizontalAlignement = StringAlignment.Far, VerticalAlignement = StringAlignment.Center }),
          new ColumnsElement.Column(WidthHeaderDestination, new TextElement(Destination, RowFont) { HorizontalAlignement = StringAlignment.Near, VerticalAlignement = StringAlignment.Center, Padding = new System.Drawing.Printing.Margins(10, 0, 0, 0) })
      ));
    }
  }
}
