/*
 * Groups the fixed-asset details of the lines that a selection matches in a chiffrier, then lays
 * them out as printable table rows. GetImmoLists builds one ImmoDetailList per sous-ligne that has
 * details. GetHeader, ListToContentUseDetail, both ListToContentUseTotal overloads and ListToVNC
 * turn those lists into DataRowElement rows. The eleven value columns appear in the same order
 * everywhere: four cost columns, four amortization columns, then VNC, disposition and gain or
 * loss. A change to one builder's column order must be made in all of them, or the cells will sit
 * under the wrong headings. Fonts, widths and spacing come from the DetailBuilder base; this class
 * holds no state of its own.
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
    public class ImmoElementBuilder : DetailBuilder
    {
        /// <summary>
        /// Collects one ImmoDetailList for each sous-ligne that holds at least one detail, in the
        /// order of the matching lines. The result is empty when nothing matches or no sous-ligne
        /// has details.
        /// </summary>
        public IEnumerable<ImmoDetailList> GetImmoLists(IChiffrier chiffrier, string selection)
        {
            IEnumerable<ILigne> lignes = new ListeLignes(selection).GetMatchingLignes(chiffrier);
            List<ImmoDetailList> list = new List<ImmoDetailList>();

            foreach (ILigne ligne in lignes)
            {
                // When AllowDynamic is set, a line can contribute several lists, one for each
                // eligible sous-ligne. Otherwise only its first sous-ligne is read, and any later
                // ones are ignored.
                if (ligne.AllowDynamic)
                {
                    foreach (ISousLigne sl in ligne.SousLignes)
                    {
                        // SousLigneAcImmo sous-lignes are skipped here. Their details never reach
                        // the Cast below and never appear in the printed section.
                        if (!(sl is SousLigneAcImmo))
                        {
                            // Cast is deferred, so a detail that is not a DetailImmobilisation
                            // throws InvalidCastException at Count() rather than here. The lazy
                            // query is also what ImmoDetailList receives, so each later
                            // enumeration casts sl.Details again.
                            IEnumerable<DetailImmobilisation> details = sl.Details.Cast<DetailImmobilisation>();
                            // Sous-lignes without details are dropped, so no empty subtotal row is
                            // ever printed for them.
                            if (details.Count() != 0)
                            {
                                ImmoDetailList immoList = new ImmoDetailList(sl, details);
                                list.Add(immoList);
                            }
                        }
                    }
                }
                else
                {
                    // FirstOrDefault returns null for a line with no sous-lignes, and the null
                    // check then skips that line entirely.
                    ISousLigne sl = ligne.SousLignes.FirstOrDefault();
                    if (sl != null)
                    {
                        IEnumerable<DetailImmobilisation> details = sl.Details.Cast<DetailImmobilisation>();
                        if (details.Count() != 0)
                        {
                            ImmoDetailList immoList = new ImmoDetailList(sl, details);
                            list.Add(immoList);
                        }
                    }
                }
            }

            return list;
        }

        public override string Title => "Détails des immobilisations";

        /// <summary>
        /// Builds a two-row heading. The top row groups the columns under "Coût" and
        /// "Amortissement", and the bottom row names each of the eleven value columns that the
        /// content rows fill. Both rows start with an empty cell that sits above the label column.
        /// </summary>
        public IEnumerable<DataRowElement> GetHeader(IEntrepriseClient entreprise)
        {
            List<DataRowElement> list = new List<DataRowElement>();

            var topRow = new DataRowElement { CellSpacing = CellSpacing, RowSpacing = RowSpacing };
            topRow.Add(new DataCellElement());
            // Each group cell is WidthText plus three cell spacings wide, so that it spans the
            // four amount columns of its group beneath it.
            topRow.Add(new DataCellElement("Coût", Font8Bold, WidthText + CellSpacing * 3, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
            topRow.Add(new DataCellElement("Amortissement", Font8Bold, WidthText + CellSpacing * 3, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
            // This borderless, textless cell only reserves space above the last three columns,
            // which get no group title.
            topRow.Add(new DataCellElement("", Font8Bold, 225 + CellSpacing * 2, StringAlignment.Center, ElementBorders.DefaultNoneAllSides));
            list.Add(topRow);

            var bottomRow = new DataRowElement { CellSpacing = CellSpacing, RowSpacing = RowSpacing };
            bottomRow.Add(new DataCellElement());

            // The embedded \r\n puts the date on a second line of the cell. ToShortDateString
            // follows the current culture, so the printed date format depends on the machine.
            bottomRow.Add(new DataCellElement($"Coût au \r\n{entreprise.Periodes.Courant.Debut.ToShortDateString()}", Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
            bottomRow.Add(new DataCellElement("Acquisition", Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
            bottomRow.Add(new DataCellElement("Disposition", Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
            bottomRow.Add(new DataCellElement($"Coût au \r\n{entreprise.Periodes.Courant.Fin.ToShortDateString()}", Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));

            // The opening and closing balances use the same start and end dates of the current
            // period as the cost columns.
            bottomRow.Add(new DataCellElement($"Solde au \r\n{entreprise.Periodes.Courant.Debut.ToShortDateString()}", Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
            bottomRow.Add(new DataCellElement("Dépense", Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
            bottomRow.Add(new DataCellElement("Disposition", Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
            bottomRow.Add(new DataCellElement($"Solde au \r\n{entreprise.Periodes.Courant.Fin.ToShortDateString()}", Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));

            bottomRow.Add(new DataCellElement("VNC", Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
            bottomRow.Add(new DataCellElement("Disposition", Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
            bottomRow.Add(new DataCellElement("Perte (gain)", Font8Bold, WidthMontant, StringAlignment.Center, ElementBorders.DefaultSingleThinAllSides));
            list.Add(bottomRow);

            return list;
        }

        protected override void FillHeaderRow(DataRowElement headerRow, IEntrepriseClient entreprise)
        {
        }

        /// <summary>
        /// Builds the grand-total row across all lists. Each of the eleven columns sums one
        /// property with Aggregate seeded from Montant.Zero, so an empty input prints zero in every
        /// column. The input is enumerated once per column, eleven times in all, so a lazy query
        /// passed here is re-evaluated for each column.
        /// </summary>
        public DataRowElement ListToContentUseTotal(IEnumerable<ImmoDetailList> list)
        {
            DataRowElement listRow = new DataRowElement { CellSpacing = CellSpacing, RowSpacing = RowSpacing };

            // The label cell is left empty; only the amount cells carry TotalBorders.
            listRow.Add(new DataCellElement());
            listRow.Add(new DataCellElement(MontantToString(list.Aggregate(Montant.Zero, (Montant a, ImmoDetailList b) => a + b.CoutAnP)), Font8Bold, WidthMontant, StringAlignment.Far, TotalBorders));
            listRow.Add(new DataCellElement(MontantToString(list.Aggregate(Montant.Zero, (Montant a, ImmoDetailList b) => a + b.CoutAcquisition)), Font8Bold, WidthMontant, StringAlignment.Far, TotalBorders));
            listRow.Add(new DataCellElement(MontantToString(list.Aggregate(Montant.Zero, (Montant a, ImmoDetailList b) => a + b.CoutDisposition)), Font8Bold, WidthMontant, StringAlignment.Far, TotalBorders));
            listRow.Add(new DataCellElement(MontantToString(list.Aggregate(Montant.Zero, (Montant a, ImmoDetailList b) => a + b.CoutAnC)), Font8Bold, WidthMontant, StringAlignment.Far, TotalBorders));

            listRow.Add(new DataCellElement(MontantToString(list.Aggregate(Montant.Zero, (Montant a, ImmoDetailList b) => a + b.AmmSoldeAnP)), Font8Bold, WidthMontant, StringAlignment.Far, TotalBorders));
            listRow.Add(new DataCellElement(MontantToString(list.Aggregate(Montant.Zero, (Montant a, ImmoDetailList b) => a + b.AmmDepense)), Font8Bold, WidthMontant, StringAlignment.Far, TotalBorders));
            listRow.Add(new DataCellElement(MontantToString(list.Aggregate(Montant.Zero, (Montant a, ImmoDetailList b) => a + b.AmmDisposition)), Font8Bold, WidthMontant, StringAlignment.Far, TotalBorders));
            listRow.Add(new DataCellElement(MontantToString(list.Aggregate(Montant.Zero, (Montant a, ImmoDetailList b) => a + b.AmmSoldeAnC)), Font8Bold, WidthMontant, StringAlignment.Far, TotalBorders));

            // This total VNC column is computed per list as closing cost minus closing
            // amortization, rather than summed from a stored value. For example, lists with
            // 1000−400 and 500−100 give 600 + 400 = 1000.
            listRow.Add(new DataCellElement(MontantToString(list.Aggregate(Montant.Zero, (Montant a, ImmoDetailList b) => a + (b.CoutAnC - b.AmmSoldeAnC))), Font8Bold, WidthMontant, StringAlignment.Far, TotalBorders));
            listRow.Add(new DataCellElement(MontantToString(list.Aggregate(Montant.Zero, (Montant a, ImmoDetailList b) => a + b.Disposition)), Font8Bold, WidthMontant, StringAlignment.Far, TotalBorders));
            listRow.Add(new DataCellElement(MontantToString(list.Aggregate(Montant.Zero, (Montant a, ImmoDetailList b) => a + b.PerteGain)), Font8Bold, WidthMontant, StringAlignment.Far, TotalBorders));

            return listRow;
        }

        /// <summary>
        /// Builds the subtotal row for one list. Its label is the sous-ligne's Libelle followed by
        /// the rate in parentheses, for example "Matériel (20)". The bold flag only switches
        /// between Font8Bold and Font8; the borders are always single thin lines.
        /// </summary>
        public DataRowElement ListToContentUseTotal(ImmoDetailList list, bool bold)
        {
            Font f = bold ? Font8Bold : Font8;

            DataRowElement listRow = new DataRowElement { CellSpacing = CellSpacing, RowSpacing = RowSpacing };

            // The label cell is given a null width, unlike the amount cells, which all use
            // WidthMontant.
            listRow.Add(new DataCellElement($"{list.Sousligne.Libelle} ({list.Taux})", f, null, StringAlignment.Near, ElementBorders.DefaultSingleThinAllSides));
            listRow.Add(new DataCellElement(MontantToString(list.CoutAnP), f, WidthMontant, StringAlignment.Far, ElementBorders.DefaultSingleThinAllSides));
            listRow.Add(new DataCellElement(MontantToString(list.CoutAcquisition), f, WidthMontant, StringAlignment.Far, ElementBorders.DefaultSingleThinAllSides));
            listRow.Add(new DataCellElement(MontantToString(list.CoutDisposition), f, WidthMontant, StringAlignment.Far, ElementBorders.DefaultSingleThinAllSides));
            listRow.Add(new DataCellElement(MontantToString(list.CoutAnC), f, WidthMontant, StringAlignment.Far, ElementBorders.DefaultSingleThinAllSides));

            listRow.Add(new DataCellElement(MontantToString(list.AmmSoldeAnP), f, WidthMontant, StringAlignment.Far, ElementBorders.DefaultSingleThinAllSides));
            listRow.Add(new DataCellElement(MontantToString(list.AmmDepense), f, WidthMontant, StringAlignment.Far, ElementBorders.DefaultSingleThinAllSides));
            listRow.Add(new DataCellElement(MontantToString(list.AmmDisposition), f, WidthMontant, StringAlignment.Far, ElementBorders.DefaultSingleThinAllSides));
            listRow.Add(new DataCellElement(MontantToString(list.AmmSoldeAnC), f, WidthMontant, StringAlignment.Far, ElementBorders.DefaultSingleThinAllSides));

            // Unlike the grand-total row, this row reads VNC from the list itself instead of
            // subtracting the closing amortization from the closing cost.
            listRow.Add(new DataCellElement(MontantToString(list.VNC), f, WidthMontant, StringAlignment.Far, ElementBorders.DefaultSingleThinAllSides));
            listRow.Add(new DataCellElement(MontantToString(list.Disposition), f, WidthMontant, StringAlignment.Far, ElementBorders.DefaultSingleThinAllSides));
            listRow.Add(new DataCellElement(MontantToString(list.PerteGain), f, WidthMontant, StringAlignment.Far, ElementBorders.DefaultSingleThinAllSides));

            return listRow;
        }

        /// <summary>
        /// Emits one plain-font row per detail, in the detail order of the list, with its
        /// Description as the label. A list without details yields no rows.
        /// </summary>
        public IEnumerable<DataRowElement> ListToContentUseDetail(ImmoDetailList list)
        {
            List<DataRowElement> listRows = new List<DataRowElement>();

            foreach (DetailImmobilisation item in list.Details)
            {
                DataRowElement listRow = new DataRowElement { CellSpacing = CellSpacing, RowSpacing = RowSpacing };

                listRow.Add(new DataCellElement(item.Description, Font8, null, StringAlignment.Near, ElementBorders.DefaultSingleThinAllSides));
                listRow.Add(new DataCellElement(MontantToString(item.CoutAnP), Font8, WidthMontant, StringAlignment.Far, ElementBorders.DefaultSingleThinAllSides));
                listRow.Add(new DataCellElement(MontantToString(item.CoutAcquisition), Font8, WidthMontant, StringAlignment.Far, ElementBorders.DefaultSingleThinAllSides));
                listRow.Add(new DataCellElement(MontantToString(item.CoutDisposition), Font8, WidthMontant, StringAlignment.Far, ElementBorders.DefaultSingleThinAllSides));
                listRow.Add(new DataCellElement(MontantToString(item.CoutAnC), Font8, WidthMontant, StringAlignment.Far, ElementBorders.DefaultSingleThinAllSides));

                listRow.Add(new DataCellElement(MontantToString(item.AmmSoldeAnP), Font8, WidthMontant, StringAlignment.Far, ElementBorders.DefaultSingleThinAllSides));
                listRow.Add(new DataCellElement(MontantToString(item.AmmDepense), Font8, WidthMontant, StringAlignment.Far, ElementBorders.DefaultSingleThinAllSides));
                listRow.Add(new DataCellElement(MontantToString(item.AmmDisposition), Font8, WidthMontant, StringAlignment.Far, ElementBorders.DefaultSingleThinAllSides));
                listRow.Add(new DataCellElement(MontantToString(item.AmmSoldeAnC), Font8, WidthMontant, StringAlignment.Far, ElementBorders.DefaultSingleThinAllSides));

                // The VNC cell is derived per detail as closing cost minus closing amortization.
                // For example, CoutAnC 800 and AmmSoldeAnC 300 print 500.
                listRow.Add(new DataCellElement(MontantToString(item.CoutAnC - item.AmmSoldeAnC), Font8, WidthMontant, StringAlignment.Far, ElementBorders.DefaultSingleThinAllSides));
                listRow.Add(new DataCellElement(MontantToString(item.Disposition), Font8, WidthMontant, StringAlignment.Far, ElementBorders.DefaultSingleThinAllSides));
                listRow.Add(new DataCellElement(MontantToString(item.PerteGain), Font8, WidthMontant, StringAlignment.Far, ElementBorders.DefaultSingleThinAllSides));

                listRows.Add(listRow);
            }

            return listRows;
        }

        /// <summary>
        /// Builds a six-row reconciliation of net book value over all lists: a title row, then
        /// label and amount pairs. The left side rebuilds the closing value from its parts; the
        /// right side shows the closing balance, the closing value and the difference between them.
        /// Each amount is a sum over every list, with Montant.Zero as the starting value.
        /// </summary>
        public IEnumerable<DataRowElement> ListToVNC(IEnumerable<ImmoDetailList> lists)
        {
            // The opening, disposition and closing figures are each netted as cost minus the
            // matching amortization. Acquisitions and amortization expense are kept gross.
            Montant coutAnP = lists.Aggregate(Montant.Zero, (Montant a, ImmoDetailList b) => a + b.CoutAnP) - lists.Aggregate(Montant.Zero, (Montant a, ImmoDetailList b) => a + b.AmmSoldeAnP);
            Montant coutAcquisition = lists.Aggregate(Montant.Zero, (Montant a, ImmoDetailList b) => a + b.CoutAcquisition);
            Montant coutDisposition = lists.Aggregate(Montant.Zero, (Montant a, ImmoDetailList b) => a + b.CoutDisposition) - lists.Aggregate(Montant.Zero, (Montant a, ImmoDetailList b) => a + b.AmmDisposition);
            Montant amm = lists.Aggregate(Montant.Zero, (Montant a, ImmoDetailList b) => a + b.AmmDepense);
            Montant coutAnC = lists.Aggregate(Montant.Zero, (Montant a, ImmoDetailList b) => a + b.CoutAnC) - lists.Aggregate(Montant.Zero, (Montant a, ImmoDetailList b) => a + b.AmmSoldeAnC);

            DataRowElement txtRow = new DataRowElement { CellSpacing = CellSpacing, RowSpacing = RowSpacing };
            txtRow.Add(new DataCellElement("Boucle à l'EFT", Font8Bold, 150, StringAlignment.Near, ElementBorders.DefaultNoneAllSides));

            DataRowElement firstRow = new DataRowElement { CellSpacing = CellSpacing, RowSpacing = RowSpacing };
            firstRow.Add(new DataCellElement("VNC au début", Font8, 150, StringAlignment.Near, ElementBorders.DefaultNoneAllSides));
            firstRow.Add(new DataCellElement(MontantToString(coutAnP), Font8, WidthMontant, StringAlignment.Far, ElementBorders.DefaultNoneAllSides));
            firstRow.Add(new DataCellElement("Solde au bilan", Font8, 150, StringAlignment.Near, ElementBorders.DefaultNoneAllSides));
            firstRow.Add(new DataCellElement(MontantToString(coutAnC), Font8, WidthMontant, StringAlignment.Far, ElementBorders.DefaultNoneAllSides));
            firstRow.Add(new DataCellElement(string.Empty, Font8, 150, StringAlignment.Near, ElementBorders.DefaultNoneAllSides));

            DataRowElement secondRow = new DataRowElement { CellSpacing = CellSpacing, RowSpacing = RowSpacing };
            secondRow.Add(new DataCellElement("Acquisition", Font8, 150, StringAlignment.Near, ElementBorders.DefaultNoneAllSides));
            secondRow.Add(new DataCellElement(MontantToString(coutAcquisition), Font8, WidthMontant, StringAlignment.Far, ElementBorders.DefaultNoneAllSides));
            secondRow.Add(new DataCellElement("VNC à la fin", Font8, 150, StringAlignment.Near, ElementBorders.DefaultNoneAllSides));
            secondRow.Add(new DataCellElement(MontantToString(coutAnC), Font8, WidthMontant, StringAlignment.Far, ElementBorders.DefaultNoneAllSides));
            secondRow.Add(new DataCellElement(string.Empty, Font8, 150, StringAlignment.Near, ElementBorders.DefaultNoneAllSides));

            DataRowElement thirdRow = new DataRowElement { CellSpacing = CellSpacing, RowSpacing = RowSpacing };
            thirdRow.Add(new DataCellElement("Amortissement", Font8, 150, StringAlignment.Near, ElementBorders.DefaultNoneAllSides));
            thirdRow.Add(new DataCellElement(MontantToString(amm), Font8, WidthMontant, StringAlignment.Far, ElementBorders.DefaultNoneAllSides));
            thirdRow.Add(new DataCellElement("Différence", Font8, 150, StringAlignment.Near, ElementBorders.DefaultNoneAllSides));
            // The difference is the closing balance minus the rebuilt value. Take an opening of
            // 1000−400=600, acquisitions of 200, expense of 100, disposals of 150−50=100 and a
            // closing of 1050−450=600. The rebuilt value is 600+200−100−100=600, so the difference
            // is 0. This cell is formatted with ToString instead of MontantToString.
            thirdRow.Add(new DataCellElement((coutAnC - (coutAnP + coutAcquisition - amm - coutDisposition)).ToString(), Font8, WidthMontant, StringAlignment.Far, TotalBorders));
            thirdRow.Add(new DataCellElement(string.Empty, Font8, 150, StringAlignment.Near, ElementBorders.DefaultNoneAllSides));

            DataRowElement fourthRow = new DataRowElement { CellSpacing = CellSpacing, RowSpacing = RowSpacing };
            // The fourth and fifth rows fill only the left side, so they carry fewer cells than
            // the rows above them.
            fourthRow.Add(new DataCellElement("Disposition", Font8, 150, StringAlignment.Near, ElementBorders.DefaultNoneAllSides));
            fourthRow.Add(new DataCellElement(MontantToString(coutDisposition), Font8, WidthMontant, StringAlignment.Far, ElementBorders.DefaultNoneAllSides));
            fourthRow.Add(new DataCellElement(string.Empty, Font8, 150, StringAlignment.Near, ElementBorders.DefaultNoneAllSides));

            DataRowElement fifthRow = new DataRowElement { CellSpacing = CellSpacing, RowSpacing = RowSpacing };
            fifthRow.Add(new DataCellElement("VNC à la fin", Font8, 150, StringAlignment.Near, ElementBorders.DefaultNoneAllSides));
            // This is the rebuilt closing value, which the "Différence" cell above compares with
            // the closing balance shown on the right.
            fifthRow.Add(new DataCellElement(MontantToString(coutAnP + coutAcquisition - amm - coutDisposition), Font8, WidthMontant, StringAlignment.Far, TotalBorders));
            fifthRow.Add(new DataCellElement(string.Empty, Font8, 150, StringAlignment.Near, ElementBorders.DefaultNoneAllSides));

            // Rows are returned in their print order, from the title down to the rebuilt closing
            // value.
            return new DataRowElement[] { txtRow, firstRow, secondRow, thirdRow, fourthRow, fifthRow };
        }
    }
}
