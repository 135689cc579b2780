/*
 * Builds the placements table. GetPlacementLists gathers one PlacementDetailList per sub-line that
 * has details, taken from the lines matching a selection. FillHeaderRow lays out the captions, and
 * the two ListToContent overloads produce one row per detail and a single totals row across all
 * lists. All three row kinds hold eight cells in the same order: a description column, then seven
 * amount columns. Adding or moving a column therefore means changing all three together.
 */
using Commons.Print.Elements;
using ZENBELIO.Core.Print.FeuillesTravail.Details.DetailLists;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace ZENBELIO.Core.Print.FeuillesTravail.Details.RowElements.Builders {

    public class PlacementElementBuilder : DetailBuilder {

        public override string Title {
            get { return "Placements"; }
        }

        public IEnumerable<PlacementDetailList> GetPlacementLists(IChiffrier chiffrier, string selection) {
            var detailPlacements = new List<PlacementDetailList>();

            var lines = new ListeLignes(selection).GetMatchingLignes(chiffrier);
            foreach (var line in lines)
                foreach (var subline in line.SousLignes)
                    if (subline.Details.Count() != 0) {
                        // Cast is deferred, so a detail that is not a DetailPlacement throws
                        // InvalidCastException only later, when totals or rows enumerate the list,
                        // not here.
                        var list = new PlacementDetailList(subline, subline.Details.Cast<DetailPlacement>());
                        detailPlacements.Add(list);
                    }

            return detailPlacements;
        }

        protected override void FillHeaderRow(DataRowElement headerRow, IEntrepriseClient entreprise) {
            // The first cell stays empty so that it sits above the description column, which has
            // no caption.
            headerRow.Add(new DataCellElement());
            // The first and fifth captions put the current period's start and end dates on a
            // second line, formatted with ToShortDateString.
            headerRow.Add(new DataCellElement(string.Format("Coût au \r\n{0}", entreprise.Periodes.Courant.Debut.ToShortDateString()), Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
            headerRow.Add(new DataCellElement("Acquisition", Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
            headerRow.Add(new DataCellElement("Disposition", Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
            headerRow.Add(new DataCellElement(string.Format("Coût au \r\n{0}", entreprise.Periodes.Courant.Fin.ToShortDateString()), Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
            headerRow.Add(new DataCellElement("Court terme", Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
            headerRow.Add(new DataCellElement("Disposition", Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
            headerRow.Add(new DataCellElement("Perte (gain)", Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
        }

        /// <summary>
        /// Produces the totals row across every list. Each amount column sums the same total over
        /// all lists; for example, two lists whose CoutAnP totals are 100 and 250 give 350. The
        /// first cell stays empty under the description column, and zero sums print blank through
        /// MontantToString.
        /// </summary>
        public DataRowElement ListToContent(IEnumerable<PlacementDetailList> list) {
            var row = new DataRowElement { CellSpacing = CellSpacing, RowSpacing = RowSpacing };
            row.Add(new DataCellElement());
            row.Add(new DataCellElement(MontantToString(list.Aggregate(Montant.Zero, (a,b) => a + b.CoutAnP)), Font8Bold, WidthMontant, StringAlignment.Far, TotalBorders));
            row.Add(new DataCellElement(MontantToString(list.Aggregate(Montant.Zero, (a, b) => a + b.CoutAcquisition)), Font8Bold, WidthMontant, StringAlignment.Far, TotalBorders));
            row.Add(new DataCellElement(MontantToString(list.Aggregate(Montant.Zero, (a, b) => a + b.CoutDisposition)), Font8Bold, WidthMontant, StringAlignment.Far, TotalBorders));
            row.Add(new DataCellElement(MontantToString(list.Aggregate(Montant.Zero, (a, b) => a + b.CoutAnC)), Font8Bold, WidthMontant, StringAlignment.Far, TotalBorders));
            row.Add(new DataCellElement(MontantToString(list.Aggregate(Montant.Zero, (a, b) => a + b.CourtTerme)), Font8Bold, WidthMontant, StringAlignment.Far, TotalBorders));
            row.Add(new DataCellElement(MontantToString(list.Aggregate(Montant.Zero, (a, b) => a + b.Disposition)), Font8Bold, WidthMontant, StringAlignment.Far, TotalBorders));
            row.Add(new DataCellElement(MontantToString(list.Aggregate(Montant.Zero, (a, b) => a + b.PerteGain)), Font8Bold, WidthMontant, StringAlignment.Far, TotalBorders));
            return row;
        }

        /// <summary>
        /// Produces one bordered row per detail, in the order Details yields them; an empty list
        /// gives no rows.
        /// </summary>
        public IEnumerable<DataRowElement> ListToContent(PlacementDetailList list) {
            var content = new List<DataRowElement>();

            foreach (var detail in list.Details) {
                var row = new DataRowElement { CellSpacing = CellSpacing, RowSpacing = RowSpacing };
                // The description falls back to the sub-line's Libelle when the detail's own
                // description is null or empty. This cell gets no fixed width, unlike the amount
                // cells at WidthMontant.
                row.Add(new DataCellElement(string.IsNullOrEmpty(detail.Description) ? list.Sousligne.Libelle : detail.Description, Font8, null, StringAlignment.Near, ElementBorders.DefaultSingleThinAllSides));
                row.Add(new DataCellElement(MontantToString(detail.CoutAnP), Font8, WidthMontant, StringAlignment.Far, ElementBorders.DefaultSingleThinAllSides));
                row.Add(new DataCellElement(MontantToString(detail.CoutAcquisition), Font8, WidthMontant, StringAlignment.Far, ElementBorders.DefaultSingleThinAllSides));
                row.Add(new DataCellElement(MontantToString(detail.CoutDisposition), Font8, WidthMontant, StringAlignment.Far, ElementBorders.DefaultSingleThinAllSides));
                row.Add(new DataCellElement(MontantToString(detail.CoutAnC), Font8, WidthMontant, StringAlignment.Far, ElementBorders.DefaultSingleThinAllSides));
                // Only DetailPlacementAvecCourtTerme details carry a CourtTerme; others use
                // Montant.Zero, which MontantToString renders as a blank cell.
                row.Add(new DataCellElement(MontantToString(detail is DetailPlacementAvecCourtTerme ? ((DetailPlacementAvecCourtTerme)detail).CourtTerme : Montant.Zero), Font8, WidthMontant, StringAlignment.Far, ElementBorders.DefaultSingleThinAllSides));
                row.Add(new DataCellElement(MontantToString(detail.Disposition), Font8, WidthMontant, StringAlignment.Far, ElementBorders.DefaultSingleThinAllSides));
                row.Add(new DataCellElement(MontantToString(detail.PerteGain), Font8, WidthMontant, StringAlignment.Far, ElementBorders.DefaultSingleThinAllSides));
                content.Add(row);
            }

            return content;
        }

    }

}
