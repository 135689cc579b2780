/*
 * Base for builders that lay out a detail table on a print worksheet. A subclass supplies the
 * Title and the header cells. GetHeader creates the row with the subclass's spacing and calls
 * FillHeaderRow to populate it. Shared widths, fonts and borders keep every subclass's table
 * consistent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Commons.Print.Elements;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats.Styles;
using ZENBELIO.Data.Entreprises.Clients;

namespace ZENBELIO.Core.Print.FeuillesTravail.Details.RowElements.Builders {

    public abstract class DetailBuilder {

        protected const int WidthMontant = 75;
        protected const int WidthDate = 85;
        protected const int WidthText = 300;

        public abstract string Title { get; }
        protected abstract void FillHeaderRow(DataRowElement headerRow, IEntrepriseClient entreprise);

        protected virtual int RowSpacing { get { return 4; } }
        protected virtual int CellSpacing { get { return 3; } }

        /// <summary>
        /// Zero amounts print as an empty string, so cells with nothing to show stay blank instead
        /// of displaying a zero.
        /// </summary>
        protected virtual string MontantToString(Montant montant) {
            if (montant == Montant.Zero) { return string.Empty; }
            return montant.ToString();
        }

        protected static readonly Font Font8 = new Font(Style.Default.Font.FontFamily, 8);
        protected static readonly Font Font8Bold = new Font(Font8, FontStyle.Bold);
        /// <summary>
        /// Totals rows use a single thin line on one side and a double thin line on another, with
        /// no line on the remaining two sides.
        /// </summary>
        protected static readonly ElementBorders TotalBorders = new ElementBorders(
            new BorderSide() { BorderStyle = BorderStyle.Single, BorderWeight = BorderWeight.Thin },
            new BorderSide() { BorderStyle = BorderStyle.Double, BorderWeight = BorderWeight.Thin },
            BorderSide.None,
            BorderSide.None);

        public IEnumerable<DataRowElement> GetHeader(IEntrepriseClient entreprise) {
            var list = new List<DataRowElement>();
            var row = new DataRowElement { CellSpacing = CellSpacing, RowSpacing = RowSpacing };
            FillHeaderRow(row, entreprise);
            list.Add(row);
            return list;
        }

    }

}
