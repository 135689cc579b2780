/*
 * Shows a client's personal shares in a four-column grid with one fixed header row and one row per
 * share. Each row holds the share's description, an editable amount, an editable percentage and
 * the text of the chiffrier sub-lines the share is applied to. The constructor builds the
 * per-column cell setups and the header once. Assigning PartiePersonnelles, or the control
 * becoming visible with shares set, resizes the grid and recreates every share row. Cells are
 * bound to the share objects through lambdas, so the amount and percentage setters write into the
 * shares.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Commons.Objects;
using Commons.SourceGridExtensions;
using Commons.SourceGridExtensions.Cells.Controllers;
using Commons.SourceGridExtensions.Cells.Models;
using DevAge.Drawing;
using ZENBELIO.Controls.Chiffrier;
using ZENBELIO.Controls.Chiffrier.Editors;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Controllers.Entreprises.Clients;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Data.Types;
using SourceGrid3;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Controllers;
using Keys = System.Windows.Forms.Keys;

namespace ZENBELIO.Controls.Entreprises.Clients {
    /// <summary>
    /// Client section for the personal shares: one grid row per share with its amount, its
    /// percentage and the chiffrier sub-lines it is applied to. The grid is the one of the
    /// Partie Personnelle tab of IdentificationClientView.
    /// </summary>
    public class UserControlPartiePersonnelle : UserControl {
        /// <summary>
        /// Sub-lines per share type, read by the lines column whenever its text is built. It must
        /// hold an entry for the type of each shown share, or the dictionary indexer throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<PartieType, List<ISousLigne>> sousLignesAffectees;
        private IEnumerable<PartiePersonnelle> partiePersonnelles;

        /// <summary>
        /// Composited painting double-buffers the control together with its child windows, so the
        /// grid is drawn off-screen as a whole while rows are rebuilt.
        /// </summary>
        protected override CreateParams CreateParams {
            get {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000;  // Turn on WS_EX_COMPOSITED
                return cp;
            }
        }

        /// <summary>
        /// Kept for the common wiring of the sections; the grid reads the shares, not the client.
        /// </summary>
        public EntrepriseClientController EntrepriseClientController { get; set; }

        public Dictionary<PartieType, List<ISousLigne>> SousLignesAffectees {
            get => sousLignesAffectees;
            set => sousLignesAffectees = value;
        }

        public IEnumerable<PartiePersonnelle> PartiePersonnelles {
            get => partiePersonnelles;
            // Assigning rebuilds all rows immediately, so a non-null sequence is expected here; a
            // null value makes the Count call in the rebuild throw.
            set {
                partiePersonnelles = value;
                UpdatePartiesPersonnelles();
            }
        }

        /// <summary>
        /// Every amount cell shares this one editor instance, and every percentage cell shares the
        /// other.
        /// </summary>
        private readonly MontantEditor montantEditor = new MontantEditor();
        private readonly PourcentageEditor pourcentageEditor = new PourcentageEditor();

        /// <summary>
        /// Per-column cell setups built once in the constructor and applied to each new cell by
        /// CreateDetailRow. The second delegate of each carries the column's editor or its
        /// left-aligned row view.
        /// </summary>
        private readonly Initialize<ICell> montantCell;
        private readonly Initialize<ICell> pourcentageCell;
        private readonly Initialize<ICell> descriptionCell;
        private readonly Initialize<ICell> lignesAffectesCell;

        /// <summary>
        /// Column indexes in display order. ColumnCount must equal the number of columns, since it
        /// sizes the grid and fixes its columns.
        /// </summary>
        private const int DescriptionColumn = 0;
        private const int MontantColumn = 1;
        private const int PourcentageColumn = 2;
        private const int LignesAffectes = 3;
        private const int ColumnCount = 4;

        public UserControlPartiePersonnelle() {
            montantCell = new Initialize<ICell>(cell => {
                cell.View = GridsStyle.MontantRowView;
            }, cell => {
                cell.View = GridsStyle.MontantRowView;
                cell.Editor = montantEditor;
            });

            pourcentageCell = new Initialize<ICell>(cell => {
                cell.View = GridsStyle.MontantRowView;
            }, cell => {
                cell.View = GridsStyle.MontantRowView;
                cell.Editor = pourcentageEditor;
            });

            descriptionCell = new Initialize<ICell>(cell => {
                cell.View = GridsStyle.MontantRowView;
            }, cell => {
                cell.View = GridsStyle.RowView;
                cell.View.TextAlignment = ContentAlignment.MiddleLeft;
            });

            lignesAffectesCell = new Initialize<ICell>(cell => {
                cell.View = GridsStyle.MontantRowView;
            }, cell => {
                cell.View = GridsStyle.RowView;
                cell.View.TextAlignment = ContentAlignment.MiddleLeft;
            });

            InitializeComponent();

            // All four columns are fixed and row 0 is the only fixed row; until shares are
            // assigned, the grid holds the header row alone.
            listGridPartiesPersonnelles.FixedColumns = ColumnCount;
            listGridPartiesPersonnelles.FixedRows = 1;
            listGridPartiesPersonnelles.Redim(1, ColumnCount);
            InitializePartiesPersonnellesGrid();

        }

        /// <summary>
        /// The grid is rebuilt each time the section is shown, so it reflects the current shares.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e) {
            base.OnVisibleChanged(e);
            if (Visible && partiePersonnelles != null) UpdatePartiesPersonnelles();
        }

        /// <summary>
        /// Fills header row 0 with unselectable header cells, turns on whole-row selection and sets
        /// the column widths. It writes to row 0, so the grid must already be dimensioned to at
        /// least one row.
        /// </summary>
        private void InitializePartiesPersonnellesGrid() {
            var columnHeader = new Initialize<ICell>(cell => {
                cell.AddController(Unselectable.Default);
                cell.View = GridsStyle.HeaderView;
            });

            columnHeader.Get(listGridPartiesPersonnelles[0, DescriptionColumn] =
                    new SourceGrid3.Cells.Real.Cell("Description") as ICell);

            columnHeader.Get(listGridPartiesPersonnelles[0, MontantColumn] =
                    new SourceGrid3.Cells.Real.Cell("Montant") as ICell);

            columnHeader.Get(listGridPartiesPersonnelles[0, PourcentageColumn] =
                    new SourceGrid3.Cells.Real.Cell("Pourcentage") as ICell);

            columnHeader.Get(listGridPartiesPersonnelles[0, LignesAffectes] =
                    new SourceGrid3.Cells.Real.Cell("Lignes affectées") as ICell);

            listGridPartiesPersonnelles.Selection.SelectionMode = GridSelectionMode.Row;

            var color = listGridPartiesPersonnelles.Selection.BackColor;
            // Focused selection uses the selection colour with its alpha doubled and capped at
            // 255: an alpha of 60 becomes 120, and one of 200 becomes 255.
            listGridPartiesPersonnelles.Selection.FocusBackColor = System.Drawing.Color.FromArgb(Math.Min(color.A * 2, 255), color.R, color.G, color.B);

            listGridPartiesPersonnelles.Columns[DescriptionColumn].Width = 150;
            listGridPartiesPersonnelles.Columns[MontantColumn].Width = GridsStyle.MontantColumnWidth;
            listGridPartiesPersonnelles.Columns[PourcentageColumn].Width = GridsStyle.MontantColumnWidth;
            listGridPartiesPersonnelles.Columns[LignesAffectes].Width = 250;
            // The grid width equals the sum of the four column widths set just above, so changing
            // a column width means changing this sum as well.
            listGridPartiesPersonnelles.Width = 150 + GridsStyle.MontantColumnWidth * 2 + 250;
        }

        /// <summary>
        /// Maps a share type to its resource label; a type without a case falls back to the enum
        /// member name.
        /// </summary>
        private string GetDisplayString(PartieType partieType) {
            switch (partieType) {
                case PartieType.AssuranceGenerale:
                    return Properties.Resources.AssuranceGenerale;
                case PartieType.AssuranceVie:
                    return Properties.Resources.AssuranceVie;
                case PartieType.Automobile:
                    return Properties.Resources.Automobile;
                case PartieType.Camion:
                    return Properties.Resources.Camion;
                case PartieType.Consommation:
                    return Properties.Resources.Consommation;
                case PartieType.Electricite:
                    return Properties.Resources.Electricite;
                case PartieType.Interets:
                    return Properties.Resources.Interets;
                case PartieType.Taxes:
                    return Properties.Resources.Taxes;
                case PartieType.Telephone:
                    return Properties.Resources.Telephone;
                case PartieType.VehiculeMoteurLocation:
                    return Properties.Resources.VehiculeMoteurLocation;
                case PartieType.Immatriculations:
                    return Properties.Resources.Immatriculations;
                default:
                    return partieType.ToString();
            }
        }

        /// <summary>
        /// Builds the row for one share at the given index, which starts at 1 because row 0 is the
        /// header. Each cell's model gets lambdas over the share object itself rather than a copy
        /// of its values.
        /// </summary>
        protected void CreateDetailRow(PartiePersonnelle partiePersonnelle, int index) {
            descriptionCell.Get(listGridPartiesPersonnelles[index, DescriptionColumn] = new SourceGrid3.Cells.Real.Cell(),
                cell => {
                    // The two leading spaces indent the left-aligned text from the cell border.
                    cell.Model.ValueModel =
                        new DelegateModel<string>(() => "  " + GetDisplayString(partiePersonnelle.Type));
                });

            montantCell.Get(listGridPartiesPersonnelles[index, MontantColumn] = new SourceGrid3.Cells.Real.Cell(),
                cell => {
                    // Delete sets the share's amount to Montant.Zero rather than leaving the cell
                    // empty; the percentage cell does the same with Pourcentage.Zero.
                    cell.AddController(new KeyDownController(Keys.Delete,
                        () => partiePersonnelle.Montant = Montant.Zero));
                    cell.Model.ValueModel = new DelegateModel<Montant>(() => partiePersonnelle.Montant,
                        value => partiePersonnelle.Montant = value);
                });

            pourcentageCell.Get(listGridPartiesPersonnelles[index, PourcentageColumn] = new SourceGrid3.Cells.Real.Cell(),
                cell => {
                    cell.AddController(new KeyDownController(Keys.Delete,
                        () => partiePersonnelle.Pourcentage = Pourcentage.Zero));
                    cell.Model.ValueModel = new DelegateModel<Pourcentage>(() => partiePersonnelle.Pourcentage,
                        value => partiePersonnelle.Pourcentage = value);
                });

            lignesAffectesCell.Get(listGridPartiesPersonnelles[index, LignesAffectes] = new SourceGrid3.Cells.Real.Cell(),
                cell => {
                    cell.Model.ValueModel = new DelegateModel<string>(() => "  " + GetLignesAffecteesDisplayString(partiePersonnelle));
                });
        }

        /// <summary>
        /// Joins the sub-line numbers for the share's type. For other types, the last two numbers
        /// are joined by " et " and the rest by ", ": A, B, C gives "A, B et C", A, B gives "A et
        /// B", and a single A gives "A". For Automobile and Camion, every number is separated by ",
        /// ", and " et D.P.A. sur " plus the type label is appended.
        /// </summary>
        private string GetLignesAffecteesDisplayString(PartiePersonnelle partiePersonnelle) {
            var i = 0;
            var str = string.Empty;
            foreach (var sousLigne in sousLignesAffectees[partiePersonnelle.Type]) {
                str += sousLigne.NoLigne;
                i++;
                if (partiePersonnelle.Type == PartieType.Automobile ||
                    partiePersonnelle.Type == PartieType.Camion) {
                    if (i < sousLignesAffectees[partiePersonnelle.Type].Count) {
                        str += ", ";
                    }
                }
                else if (i < sousLignesAffectees[partiePersonnelle.Type].Count - 1) {
                    str += ", ";
                }
                else if (i >= 1 && i == sousLignesAffectees[partiePersonnelle.Type].Count - 1) {
                    str += " et ";
                }
            }

            if (partiePersonnelle.Type == PartieType.Automobile ||
                partiePersonnelle.Type == PartieType.Camion) {
                // With no sub-line for a vehicle type, the text is only this suffix and starts
                // with " et".
                str += " et D.P.A. sur " + GetDisplayString(partiePersonnelle.Type);
            }
            return str;
        }

        /// <summary>
        /// Resizes the grid to one header row plus one row per share, then recreates each share row
        /// from row 1. Three shares give 4 rows and a height of 4 times the header row height,
        /// which assumes every row has that height.
        /// </summary>
        private void UpdatePartiesPersonnelles() {
            int i = 1;
            var rows = PartiePersonnelles.Count() + 1;
            listGridPartiesPersonnelles.Redim(rows, ColumnCount);
            listGridPartiesPersonnelles.Height = listGridPartiesPersonnelles.Rows[0].Height*rows;

            foreach (var partiePersonnelle in PartiePersonnelles) {
                CreateDetailRow(partiePersonnelle, i++);
            }
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private System.Windows.Forms.Panel panel1;
        private Commons.SourceGridExtensions.ListGrid listGridPartiesPersonnelles;

        private void InitializeComponent() {
            this.panel1 = new System.Windows.Forms.Panel();
            this.listGridPartiesPersonnelles = new Commons.SourceGridExtensions.ListGrid();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.listGridPartiesPersonnelles);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(697, 564);
            this.panel1.TabIndex = 0;
            // 
            // listGridPartiesPersonnelles
            // 
            this.listGridPartiesPersonnelles.BackColor = System.Drawing.Color.White;
            this.listGridPartiesPersonnelles.GridToolTipActive = false;
            this.listGridPartiesPersonnelles.Location = new System.Drawing.Point(3, 3);
            this.listGridPartiesPersonnelles.Name = "listGridPartiesPersonnelles";
            this.listGridPartiesPersonnelles.Size = new System.Drawing.Size(354, 267);
            this.listGridPartiesPersonnelles.SpecialKeys =
                ((SourceGrid3.GridSpecialKeys)
                    (((((((SourceGrid3.GridSpecialKeys.Tab | SourceGrid3.GridSpecialKeys.ArrowDown)
                                                       | SourceGrid3.GridSpecialKeys.ArrowUp)
                                                      | SourceGrid3.GridSpecialKeys.ArrowRight)
                                                     | SourceGrid3.GridSpecialKeys.ArrowLeft)
                                                    | SourceGrid3.GridSpecialKeys.PageDown)
                                                   | SourceGrid3.GridSpecialKeys.PageUp)));
            this.listGridPartiesPersonnelles.StyleGrid = null;
            this.listGridPartiesPersonnelles.TabIndex = 0;
            // 
            // UserControlPartiePersonnelle
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.panel1);
            this.Name = "UserControlPartiePersonnelle";
            this.Size = new System.Drawing.Size(703, 570);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
