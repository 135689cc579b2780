/*
 * Turns long-term debt details into printable rows and headings. GetDetteLists keeps only
 * sous-lignes that have details and whose parent line model is of type DetteLongTerme. The
 * single-list ListToContent overload makes one row per detail, and the overload taking every list
 * makes one bold totals row. The heading is built in both GetHeader and FillHeaderRow. Each row
 * has ten columns: a label, the opening balance, new loans, capital repaid, the closing balance,
 * then five yearly capital portions, so every builder must keep this order.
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
   public class DetteLongTermeElementBuilder : DetailBuilder
   {
      public override string Title => "Dettes à long terme";

      public IEnumerable<DetteLongTermeDetailList> GetDetteLists(IChiffrier chiffrier, string selection)
      {
         IEnumerable<ILigne> lignes = new ListeLignes(selection).GetMatchingLignes(chiffrier);
         List<DetteLongTermeDetailList> list = new List<DetteLongTermeDetailList>();
         foreach (ILigne item in lignes)
         {
            foreach (ISousLigne sousLigne in item.SousLignes)
            {
               // The line-type test keeps sous-lignes of other kinds out even when the selection
               // matches them, unlike the short-term builder. Empty sous-lignes are also skipped.
               if (sousLigne.Details.Count() != 0 && sousLigne.Ligne.Model.LigneType == LigneType.DetteLongTerme)
               {
                  // Cast is lazy, so any detail that is not a DetailDetteLongTerme fails with
                  // InvalidCastException only when the list is enumerated later.
                  DetteLongTermeDetailList detailList = new DetteLongTermeDetailList(sousLigne, sousLigne.Details.Cast<DetailDetteLongTerme>());
                  list.Add(detailList);
               }
            }
         }
         return list;
      }

      /// <summary>
      /// Returns a one-row list whose cells match FillHeaderRow cell for cell. If a heading
      /// changes, both methods need the same change, or this heading and the overridden one will
      /// disagree.
      /// </summary>
      public IEnumerable<DataRowElement> GetHeader(IEntrepriseClient entreprise)
      {
         List<DataRowElement> list = new List<DataRowElement>();
         DataRowElement header = new DataRowElement
         {
            CellSpacing = CellSpacing,
            RowSpacing = RowSpacing
         };
         header.Add(new DataCellElement());
         // The balance headings embed the start and end dates of the current period, and the CRLF
         // puts each date on its own line within the cell.
         header.Add(new DataCellElement($"Solde au \r\n{entreprise.Periodes.Courant.Debut.ToShortDateString()}", Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
         header.Add(new DataCellElement("Nouveaux emprunts", Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
         header.Add(new DataCellElement("Capital remboursé", Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
         header.Add(new DataCellElement($"Solde au \r\n{entreprise.Periodes.Courant.Fin.ToShortDateString()}", Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
         // The five yearly headings are the years after the current period ends. For a period
         // ending in year Y they read Y+1 through Y+5, matching CapitalPortionCT1 through
         // CapitalPortionCT5. AddYears clamps a 29 February date to the 28th, which never changes
         // the year shown.
         header.Add(new DataCellElement(entreprise.Periodes.Courant.Fin.AddYears(1).Year.ToString(), Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
         header.Add(new DataCellElement(entreprise.Periodes.Courant.Fin.AddYears(2).Year.ToString(), Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
         header.Add(new DataCellElement(entreprise.Periodes.Courant.Fin.AddYears(3).Year.ToString(), Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
         header.Add(new DataCellElement(entreprise.Periodes.Courant.Fin.AddYears(4).Year.ToString(), Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
         header.Add(new DataCellElement(entreprise.Periodes.Courant.Fin.AddYears(5).Year.ToString(), Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
         list.Add(header);
         return list;
      }

      /// <summary>
      /// Writes the same ten headings as GetHeader into a row supplied by the caller instead of a
      /// new one.
      /// </summary>
      protected override void FillHeaderRow(DataRowElement headerRow, IEntrepriseClient entreprise)
      {
         headerRow.Add(new DataCellElement());
         headerRow.Add(new DataCellElement($"Solde au \r\n{entreprise.Periodes.Courant.Debut.ToShortDateString()}", Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
         headerRow.Add(new DataCellElement("Nouveaux emprunts", Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
         headerRow.Add(new DataCellElement("Capital remboursé", Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
         headerRow.Add(new DataCellElement($"Solde au \r\n{entreprise.Periodes.Courant.Fin.ToShortDateString()}", Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
         headerRow.Add(new DataCellElement(entreprise.Periodes.Courant.Fin.AddYears(1).Year.ToString(), Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
         headerRow.Add(new DataCellElement(entreprise.Periodes.Courant.Fin.AddYears(2).Year.ToString(), Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
         headerRow.Add(new DataCellElement(entreprise.Periodes.Courant.Fin.AddYears(3).Year.ToString(), Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
         headerRow.Add(new DataCellElement(entreprise.Periodes.Courant.Fin.AddYears(4).Year.ToString(), Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
         headerRow.Add(new DataCellElement(entreprise.Periodes.Courant.Fin.AddYears(5).Year.ToString(), Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
      }

      /// <summary>
      /// Sums each of the nine amount columns over every list, starting from Montant.Zero, so an
      /// empty input gives a row of zeros. For example, SoldeAnC values of 1000 and 500 give 1500.
      /// Unlike the short-term totals, every amount cell is bold and every one carries
      /// TotalBorders.
      /// </summary>
      public DataRowElement ListToContent(IEnumerable<DetteLongTermeDetailList> list)
      {
         return new DataRowElement
         {
            CellSpacing = CellSpacing,
            RowSpacing = RowSpacing
         }.Adding(new DataCellElement()).Adding(new DataCellElement(MontantToString(list.Aggregate(ZENBELIO.Data.Types.Montant.Zero, (a, b) => a + b.SoldeAnP)), Font8Bold, WidthMontant, StringAlignment.Far, TotalBorders)).Adding(new DataCellElement(MontantToString(list.Aggregate(ZENBELIO.Data.Types.Montant.Zero, (a, b) => a + b.NewEmprunt)), Font8Bold, WidthMontant, StringAlignment.Far, TotalBorders)).Adding(new DataCellElement(MontantToString(list.Aggregate(ZENBELIO.Data.Types.Montant.Zero, (a, b) => a + b.CapitalRembourse)), Font8Bold, WidthMontant, StringAlignment.Far, TotalBorders))
            .Adding(new DataCellElement(MontantToString(list.Aggregate(ZENBELIO.Data.Types.Montant.Zero, (a, b) => a + b.SoldeAnC)), Font8Bold, WidthMontant, StringAlignment.Far, TotalBorders))
            .Adding(new DataCellElement(MontantToString(list.Aggregate(ZENBELIO.Data.Types.Montant.Zero, (a, b) => a + b.CapitalPortionCT1)), Font8Bold, WidthMontant, StringAlignment.Far, TotalBorders))
            .Adding(new DataCellElement(MontantToString(list.Aggregate(ZENBELIO.Data.Types.Montant.Zero, (a, b) => a + b.CapitalPortionCT2)), Font8Bold, WidthMontant, StringAlignment.Far, TotalBorders))
            .Adding(new DataCellElement(MontantToString(list.Aggregate(ZENBELIO.Data.Types.Montant.Zero, (a, b) => a + b.CapitalPortionCT3)), Font8Bold, WidthMontant, StringAlignment.Far, TotalBorders))
            .Adding(new DataCellElement(MontantToString(list.Aggregate(ZENBELIO.Data.Types.Montant.Zero, (a, b) => a + b.CapitalPortionCT4)), Font8Bold, WidthMontant, StringAlignment.Far, TotalBorders))
            .Adding(new DataCellElement(MontantToString(list.Aggregate(ZENBELIO.Data.Types.Montant.Zero, (a, b) => a + b.CapitalPortionCT5)), Font8Bold, WidthMontant, StringAlignment.Far, TotalBorders));
      }

      /// <summary>
      /// Makes one row per detail in enumeration order. The label is always the libellé of the
      /// sous-ligne, with no per-detail description, so several details under one sous-ligne print
      /// the same label.
      /// </summary>
      public IEnumerable<DataRowElement> ListToContent(DetteLongTermeDetailList list)
      {
         List<DataRowElement> detailRows = new List<DataRowElement>();
         foreach (DetailDetteLongTerme detail in list.Details)
         {
            // The cells must stay in the same order as the heading: balances and movements first,
            // then the five yearly capital portions, nearest year first.
            DataRowElement item = new DataRowElement
            {
               CellSpacing = CellSpacing,
               RowSpacing = RowSpacing
            }.Adding(new DataCellElement(list.Sousligne.Libelle, Font8)).Adding(new DataCellElement(MontantToString(detail.SoldeAnP), Font8, WidthMontant, StringAlignment.Far))
               .Adding(new DataCellElement(MontantToString(detail.NewEmprunt), Font8, WidthMontant, StringAlignment.Far))
               .Adding(new DataCellElement(MontantToString(detail.CapitalRembourse), Font8, WidthMontant, StringAlignment.Far))
               .Adding(new DataCellElement(MontantToString(detail.SoldeAnC), Font8, WidthMontant, StringAlignment.Far))
               .Adding(new DataCellElement(MontantToString(detail.CapitalPortionCT1), Font8, WidthMontant, StringAlignment.Far))
               .Adding(new DataCellElement(MontantToString(detail.CapitalPortionCT2), Font8, WidthMontant, StringAlignment.Far))
               .Adding(new DataCellElement(MontantToString(detail.CapitalPortionCT3), Font8, WidthMontant, StringAlignment.Far))
               .Adding(new DataCellElement(MontantToString(detail.CapitalPortionCT4), Font8, WidthMontant, StringAlignment.Far))
               .Adding(new DataCellElement(MontantToString(detail.CapitalPortionCT5), Font8, WidthMontant, StringAlignment.Far));
            detailRows.Add(item);
         }
         return detailRows;
      }
   }
}
