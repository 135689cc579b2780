/*
 * Turns short-term debt details from the chiffrier into printable rows. GetDetteCourtTermeLists
 * gathers one detail list per selected sous-ligne that has details. The single-list ListToContent
 * overload makes one row per detail, and the overload taking every list makes one totals row.
 * FillHeaderRow writes the column headings. The header, detail and totals rows all use the same
 * seven column widths in the same order, so adding or moving a column means changing all three
 * together.
 */
using Commons.Print.Elements;
using ZENBELIO.Core.Print.FeuillesTravail.Details.DetailLists;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Entreprises.Clients;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
namespace ZENBELIO.Core.Print.FeuillesTravail.Details.RowElements.Builders
{
   public class DetteCourtTermeElementBuilder : DetailBuilder
   {
      public override string Title => "Emprunts bancaires";

      /// <summary>
      /// The leading empty cell sits above the description column of the detail rows, so the six
      /// headings line up with the six value cells that follow it.
      /// </summary>
      protected override void FillHeaderRow(DataRowElement headerRow, IEntrepriseClient entreprise)
      {
         headerRow.Add(new DataCellElement());
         headerRow.Add(new DataCellElement("Débit", Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
         headerRow.Add(new DataCellElement("Crédit", Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
         headerRow.Add(new DataCellElement("Taux intérêt", Font8Bold, 75, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
         headerRow.Add(new DataCellElement("Montant autorisé", Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
         headerRow.Add(new DataCellElement("Date de renouvellement", Font8Bold, WidthDate, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
         headerRow.Add(new DataCellElement("Garantie", Font8Bold, WidthText, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
      }

      public IEnumerable<DetteCourtTermeDetailList> GetDetteCourtTermeLists(IChiffrier chiffrier, string selection)
      {
         // Only lignes matched by the selection string are visited, and no check is made on their
         // line type. Any sous-ligne with details is treated as short-term debt.
         IEnumerable<ILigne> lignes = new ListeLignes(selection).GetMatchingLignes(chiffrier);
         List<DetteCourtTermeDetailList> list = new List<DetteCourtTermeDetailList>();
         foreach (ILigne item in lignes)
         {
            foreach (ISousLigne sousLigne in item.SousLignes)
            {
               // Sous-lignes with no details are skipped, so no list in the result is ever empty.
               if (sousLigne.Details.Count() != 0)
               {
                  // Cast is lazy, so a detail that is not a DetailDetteCourtTerme throws
                  // InvalidCastException only when the list is later enumerated. The selection
                  // must therefore point only at lines that hold short-term debt details.
                  DetteCourtTermeDetailList detailList = new DetteCourtTermeDetailList(sousLigne, sousLigne.Details.Cast<DetailDetteCourtTerme>());
                  list.Add(detailList);
               }
            }
         }
         return list;
      }

      /// <summary>
      /// Builds the totals row by summing Debit, Credit and MontantAutorise over every list,
      /// starting from Montant.Zero. An empty input gives zero totals rather than an error. For
      /// example, lists with Debit 100 and 250 give 350 in the Débit cell. The rate cell is left
      /// blank but keeps the total border, while the date and guarantee cells have no border.
      /// </summary>
      public DataRowElement ListToContent(IEnumerable<DetteCourtTermeDetailList> list)
      {
         return new DataRowElement
         {
            CellSpacing = CellSpacing,
            RowSpacing = RowSpacing
         }.Adding(new DataCellElement()).Adding(new DataCellElement(MontantToString(list.Aggregate(ZENBELIO.Data.Types.Montant.Zero, (a, b) => a + b.Debit)), Font8, WidthMontant, StringAlignment.Far, TotalBorders)).Adding(new DataCellElement(MontantToString(list.Aggregate(ZENBELIO.Data.Types.Montant.Zero, (a, b) => a + b.Credit)), Font8, WidthMontant, StringAlignment.Far, TotalBorders)).Adding(new DataCellElement(string.Empty, Font8, 75, StringAlignment.Far, TotalBorders))
            .Adding(new DataCellElement(MontantToString(list.Aggregate(ZENBELIO.Data.Types.Montant.Zero, (a, b) => a + b.MontantAutorise)), Font8, WidthMontant, StringAlignment.Far, TotalBorders))
            .Adding(new DataCellElement(string.Empty, Font8, WidthDate, StringAlignment.Center, ElementBorders.DefaultNoneAllSides))
            .Adding(new DataCellElement(string.Empty, Font8, WidthText, StringAlignment.Near, ElementBorders.DefaultNoneAllSides));
      }

      /// <summary>
      /// Makes one row per detail, in the order the list enumerates them.
      /// </summary>
      public IEnumerable<DataRowElement> ListToContent(DetteCourtTermeDetailList list)
      {
         List<DataRowElement> detailRows = new List<DataRowElement>();
         foreach (DetailDetteCourtTerme detail in list.Details)
         {
            var item = new DataRowElement
            {
               CellSpacing = CellSpacing,
               RowSpacing = RowSpacing
            };
            // A detail with a null or empty description falls back to the libellé of its
            // sous-ligne, so every row has a label.
            item.Add(new DataCellElement(string.IsNullOrEmpty(detail.Description) ? list.Sousligne.Libelle : detail.Description, Font8));
            item.Add(new DataCellElement(MontantToString(detail.Debit), Font8, WidthMontant, StringAlignment.Far));
            item.Add(new DataCellElement(MontantToString(detail.Credit), Font8, WidthMontant, StringAlignment.Far));
            item.Add(new DataCellElement(detail.TauxInteret, Font8, 75, StringAlignment.Far));
            item.Add(new DataCellElement(MontantToString(detail.MontantAutorise), Font8, WidthMontant, StringAlignment.Far));
            // ToShortDateString formats the date using the current culture.
            item.Add(new DataCellElement(detail.DateRenouvellement.ToShortDateString(), Font8, WidthDate, StringAlignment.Center));
            item.Add(new DataCellElement(detail.Garantie, Font8, WidthText));
            detailRows.Add(item);
         }
         return detailRows;
      }
   }
}
