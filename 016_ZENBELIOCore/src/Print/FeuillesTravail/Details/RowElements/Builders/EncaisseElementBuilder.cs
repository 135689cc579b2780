/*
 * Builds the printable rows for the cash ("Encaisse") section of a worksheet. GetEncaisseLists
 * picks the lines that match a selection string in a chiffrier and wraps each sub-line's details
 * in an EncaisseDetailList. FillHeaderRow, the per-list ListToContent and the totals ListToContent
 * then turn those lists into header, detail and total rows. All three row builders use the same
 * five-column order: a label, then debit, credit, deposits in circulation and cheques in
 * circulation. Changing one of them means changing the others to match.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Commons.Print.Elements;
using ZENBELIO.Core.Print.FeuillesTravail.Details.DetailLists;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Core.Print.FeuillesTravail.Details.RowElements.Builders
{
    public class EncaisseElementBuilder : DetailBuilder
    {
        public override string Title => "Encaisse";

        public IEnumerable<EncaisseDetailList> GetEncaisseLists(IChiffrier chiffrier, string selection)
        {
            var listelignes = new ListeLignes(selection);
            var lignes = listelignes.GetMatchingLignes(chiffrier);
            var detaillists = new List<EncaisseDetailList>();
            foreach (var ligne in lignes)
            {
                foreach (var sousligne in ligne.SousLignes)
                {
                    // Sub-lines without details are skipped, so no list, and later no row set, is
                    // made for them. Count() walks the whole sequence just to test for emptiness.
                    if (sousligne.Details.Count() == 0)
                    {
                        continue;
                    }
                        
                    // Cast throws InvalidCastException as soon as an element is not a
                    // DetailDefault, so every detail of a kept sub-line must be one.
                    var detaillist = new EncaisseDetailList(sousligne, sousligne.Details.Cast<DetailDefault>());
                    detaillists.Add(detaillist);
                }
            }
            return detaillists;
        }

        protected override void FillHeaderRow(DataRowElement headerRow, IEntrepriseClient entreprise)
        {
            // The blank first cell sits above the description column of the detail rows, so the
            // amount headers line up with their amounts.
            headerRow.Add(new DataCellElement());
            headerRow.Add(new DataCellElement("Débit", Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
            headerRow.Add(new DataCellElement("Crédit", Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
            headerRow.Add(new DataCellElement("Dépôts en circulation", Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
            headerRow.Add(new DataCellElement("Chèques en circulation", Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
        }

        public DataRowElement ListToContent(IEnumerable<EncaisseDetailList> list)
        {
            var allRow = new DataRowElement { CellSpacing = CellSpacing, RowSpacing = RowSpacing };
            allRow.Add(new DataCellElement());
            // Each total folds the lists from Montant.Zero, so an empty collection prints zeros.
            // For example, list debits of 100 and 50 give 150.
            allRow.Add(new DataCellElement(MontantToString(list.Aggregate(Montant.Zero, (a, b) => a + b.Debit)), Font8Bold, WidthMontant, StringAlignment.Far, TotalBorders));
            allRow.Add(new DataCellElement(MontantToString(list.Aggregate(Montant.Zero, (a, b) => a + b.Credit)), Font8Bold, WidthMontant, StringAlignment.Far, TotalBorders));
            allRow.Add(new DataCellElement(MontantToString(list.Aggregate(Montant.Zero, (a, b) => a + b.DepotsCirculation)), Font8Bold, WidthMontant, StringAlignment.Far, TotalBorders));
            allRow.Add(new DataCellElement(MontantToString(list.Aggregate(Montant.Zero, (a, b) => a + b.ChequesCirculation)), Font8Bold, WidthMontant, StringAlignment.Far, TotalBorders));            
            return allRow;
        }

        public IEnumerable<DataRowElement> ListToContent(EncaisseDetailList list)
        {
            var detailRows = new List<DataRowElement>();
            foreach (var detail in list.Details)
            {
                var detailRow = new DataRowElement { CellSpacing = CellSpacing, RowSpacing = RowSpacing };
                // When a detail has a null or empty description, the sub-line's Libelle is used
                // instead. A null width is passed here, unlike the fixed amount columns.
                detailRow.Add(new DataCellElement(string.IsNullOrEmpty(detail.Description) ? list.Sousligne.Libelle : detail.Description, Font8, null, StringAlignment.Near, ElementBorders.DefaultSingleThinAllSides));
                detailRow.Add(new DataCellElement(MontantToString(detail.Debit), Font8, WidthMontant, StringAlignment.Far, ElementBorders.DefaultSingleThinAllSides));
                detailRow.Add(new DataCellElement(MontantToString(detail.Credit), Font8, WidthMontant, StringAlignment.Far, ElementBorders.DefaultSingleThinAllSides));
                // Only DetailCirculation details carry deposit and cheque amounts. Other details
                // show Montant.Zero in these two columns.
                detailRow.Add(new DataCellElement(MontantToString(detail is DetailCirculation ? ((DetailCirculation)detail).Depots : Montant.Zero), Font8, WidthMontant, StringAlignment.Far, ElementBorders.DefaultSingleThinAllSides));
                detailRow.Add(new DataCellElement(MontantToString(detail is DetailCirculation ? ((DetailCirculation)detail).Cheques : Montant.Zero), Font8, WidthMontant, StringAlignment.Far, ElementBorders.DefaultSingleThinAllSides));
                detailRows.Add(detailRow);
            }
            return detailRows;
        }
    }
}
