/*
 * Edits one adjusting entry and keeps it in step with the IEcriture it wraps. Header edits and
 * grid edits write straight into the entry, and the entry's events flow back: header or line
 * changes repaint, and added or removed lines rebuild the grid. Every grid cell reads and writes
 * through delegates into the entry, so a repaint is enough to show new values. The control never
 * looks up accounts itself: the available items, a selected item, showing a line and deletion all
 * go through events answered by the host. allowChanges is false while the header is being filled,
 * so that values coming from the entry are not written back into it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Commons;
using Commons.SourceGridExtensions.Cells.Controllers;
using Commons.SourceGridExtensions.Cells.Models;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using ZENBELIO.Controls.Chiffrier.Editors;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Data.Types;
using SourceGrid3;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Controllers;

namespace ZENBELIO.Controls.Chiffrier.Regularisations
{
    /// <summary>
    /// One adjusting entry: its number, type and description, then a grid with one row per entry
    /// line (line number, label, debit, credit), a blank row where typing a line number adds a
    /// line, and the totals. The host answers the requests: the lines that can be posted to, a
    /// line picked in a list, showing a line in the chiffrier, deleting the entry.
    /// </summary>
    public class EcritureControl : EcritureBaseControl
    {
        private const int NoLigneColumn = 0;
        private const int LibelleColumn = 1;
        private const int DebitColumn = 2;
        private const int CreditColumn = 3;
        private const int ColumnsCount = 4;

        private readonly IEcriture ecriture;
        private readonly MontantEditor montantEditor = new MontantEditor();
        private readonly ChiffrierItemEditor chiffrierItemEditor = new ChiffrierItemEditor();
        private bool allowChanges;

        public event EventHandler<RegularisableSelectionEventArgs> RegularisableSelectionRequested;
        public event EventHandler<AvailableRegularisablesEventArgs> AvailableRegularisablesRequested;
        public event EventHandler<RegularisableEventArgs> LigneDisplayRequested;
        public event EventHandler DeleteRequested;
        public event EventHandler HeightChanged;

        public EcritureControl(IEcriture ecriture)
        {
            this.ecriture = ecriture;
            InitializeComponent();

            foreach (EcritureType type in Enum.GetValues(typeof(EcritureType))) _Type.Items.Add(type);
            _Type.SelectedIndexChanged += (sender, e) =>
            {
                // SelectedItem is null when the list has no selection, and that case is ignored
                // rather than cast.
                if (allowChanges && _Type.SelectedItem != null) ecriture.EcritureType = (EcritureType)_Type.SelectedItem;
            };
            _Description.TextChanged += (sender, e) =>
            {
                if (allowChanges) ecriture.Description = _Description.Text;
            };
            _Delete.Click += (sender, e) => DeleteRequested.Raise(this, EventArgs.Empty);
            _Select.Click += (sender, e) =>
            {
                var args = new RegularisableSelectionEventArgs();
                RegularisableSelectionRequested.Raise(this, args);
                // A line is created only when a handler has put an item into the arguments; if it
                // leaves them unset, nothing changes.
                if (args.Regularisable != null) ecriture.Create(args.Regularisable);
            };

            // Value changes only repaint, because the cells read their values live; adds and
            // removes rebuild the grid, because the row count changes.
            ecriture.EcritureChanged += EcritureChanged;
            ecriture.LigneEcritureChanged += EcritureChanged;
            ecriture.LigneEcritureAdded += LignesChanged;
            ecriture.LigneEcritureRemoved += LignesChanged;

            ShowHeader();
            BuildGrid();
        }

        public IEcriture Ecriture
        {
            get { return ecriture; }
        }

        private void EcritureChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                // Entry events may be raised off the UI thread, so the work is marshalled onto the
                // control's thread before touching controls.
                Invoke(new MethodInvoker(() => EcritureChanged(sender, e)));
                return;
            }
            ShowHeader();
            _Grid.Invalidate();
        }

        private void LignesChanged(object sender, LigneEcritureEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => LignesChanged(sender, e)));
                return;
            }
            BuildGrid();
        }

        private void ShowHeader()
        {
            allowChanges = false;
            _No.Text = "Écriture " + ecriture.NoEcriture;
            _Type.SelectedItem = ecriture.EcritureType;
            // The text is replaced only when it differs, so a description echoed back while the
            // user types does not rewrite the box under the caret.
            if (_Description.Text != ecriture.Description) _Description.Text = ecriture.Description;
            allowChanges = true;
        }

        /// <summary>
        /// Header, one row per line, the blank row and the totals; the control's height follows the
        /// number of rows, and HeightChanged tells the list.
        /// </summary>
        private void BuildGrid()
        {
            var lignes = ecriture.LignesEcriture.ToList();
            // There is one row per line plus three more: the header, the blank row and the totals.
            // For example, 2 lines give 5 rows: the header at 0, lines at 1 and 2, the blank row
            // at 3 and the totals at 4.
            _Grid.Redim(lignes.Count + 3, ColumnsCount);

            _Grid[0, NoLigneColumn] = Header("No ligne");
            _Grid[0, LibelleColumn] = Header("Libellé");
            _Grid[0, DebitColumn] = Header("Débit");
            _Grid[0, CreditColumn] = Header("Crédit");

            var row = 1;
            foreach (var ligne in lignes)
            {
                // Each cell's delegates and handlers read and write their own line through this
                // per-iteration copy.
                var current = ligne;
                var noLigne = ReadOnlyCell(() => current.Regularisable == null ? string.Empty : current.Regularisable.RegulNoLigne);
                var display = new CustomEvents();
                display.DoubleClick += (sender, e) =>
                {
                    if (current.Regularisable != null) LigneDisplayRequested.Raise(this, new RegularisableEventArgs(current.Regularisable));
                };
                noLigne.AddController(display);
                // Pressing Delete on the number cell deletes that line; the grid is rebuilt when
                // the entry raises LigneEcritureRemoved.
                noLigne.AddController(new KeyDownController(Keys.Delete, () => current.Delete()));
                _Grid[row, NoLigneColumn] = noLigne;
                _Grid[row, LibelleColumn] = ReadOnlyCell(() => current.Regularisable == null ? string.Empty : current.Regularisable.RegulLibelle);
                _Grid[row, DebitColumn] = MontantCell(() => current.Debit, value => current.Debit = value);
                _Grid[row, CreditColumn] = MontantCell(() => current.Credit, value => current.Credit = value);
                row++;
            }

            // Typing a line number in the blank row adds a line posted to that item.
            var nouvelle = new SourceGrid3.Cells.Real.Cell { View = GridsStyle.OptionalRowView, Editor = chiffrierItemEditor };
            // The getter shows a fixed prompt; a typed value never becomes the cell's stored value
            // but goes to AddLigne through ValueChanged.
            var nouvelleModel = new DelegateModel<string>(() => "No ligne");
            nouvelleModel.ValueChanged += (sender, e) => AddLigne(e.Value);
            nouvelle.Model.ValueModel = nouvelleModel;
            var enter = new CustomEvents();
            // The editor's item list is fetched from the host each time the cell is entered, so it
            // reflects the lines available at that moment.
            enter.FocusEntered += (sender, e) => chiffrierItemEditor.ChiffrierItems = GetAvailableItems();
            nouvelle.AddController(enter);
            _Grid[row, NoLigneColumn] = nouvelle;
            for (var column = LibelleColumn; column < ColumnsCount; column++)
            {
                _Grid[row, column] = ReadOnlyCell(() => string.Empty);
            }
            row++;

            _Grid[row, NoLigneColumn] = ReadOnlyCell(() => string.Empty);
            // The label flags an unbalanced entry; the totals come from the entry, so they follow
            // every debit or credit edit on repaint.
            _Grid[row, LibelleColumn] = ReadOnlyCell(() => ecriture.IsBalanced ? "Total" : "Total (non balancé)");
            _Grid[row, DebitColumn] = TotalCell(() => ecriture.TotalDebit);
            _Grid[row, CreditColumn] = TotalCell(() => ecriture.TotalCredit);

            // The height is the sum of all row heights plus a 4-pixel margin, so every row shows
            // without a scrollbar; for example, 5 rows of 20 give 104. HeightChanged lets the host
            // lay the stacked entries out again.
            _Grid.Height = _Grid.Rows.OfType<RowInfo>().Sum(r => r.Height) + 4;
            ResizeColumns();
            HeightChanged.Raise(this, EventArgs.Empty);
        }

        private System.Collections.Generic.IEnumerable<IChiffrierItem> GetAvailableItems()
        {
            var args = new AvailableRegularisablesEventArgs();
            AvailableRegularisablesRequested.Raise(this, args);
            // Without an answer the list is empty, so AddLigne finds nothing and the editor offers
            // nothing.
            return args.Items ?? Enumerable.Empty<IChiffrierItem>();
        }

        /// <summary>
        /// The typed number is matched against the full sub-line number first, then the line
        /// number; a proxy item posts to the item it stands for.
        /// </summary>
        private void AddLigne(string noLigne)
        {
            if (string.IsNullOrEmpty(noLigne)) return;
            var items = GetAvailableItems().ToList();
            // If "12" is one item's full sub-line number and another item's line number, the
            // sub-line match wins.
            var item = items.FirstOrDefault(i => i.NoSousLigneComplet == noLigne) ?? items.FirstOrDefault(i => i.NoLigne == noLigne);
            var regularisable = item as IRegularisable ?? (item as IProxyRegularisable)?.RealTarget;
            // An unknown number, or an item that is neither regularisable nor a proxy, adds
            // nothing.
            if (regularisable != null) ecriture.Create(regularisable);
        }

        private static ICell Header(string text)
        {
            var cell = new SourceGrid3.Cells.Real.Cell(text) { View = GridsStyle.HeaderView };
            // The Unselectable controller keeps header cells out of selection.
            cell.AddController(Unselectable.Default);
            return cell;
        }

        private static ICell ReadOnlyCell(Func<string> get)
        {
            var cell = new SourceGrid3.Cells.Real.Cell { View = GridsStyle.RowView };
            cell.Model.ValueModel = new DelegateModel<string>(() => get());
            return cell;
        }

        private ICell MontantCell(Func<Montant> get, Action<Montant> set)
        {
            // All amount cells share one MontantEditor instance.
            var cell = new SourceGrid3.Cells.Real.Cell { View = GridsStyle.MontantRowView, Editor = montantEditor };
            cell.Model.ValueModel = new DelegateModel<Montant>(() => get(), value => set(value));
            return cell;
        }

        private static ICell TotalCell(Func<Montant> get)
        {
            var cell = new SourceGrid3.Cells.Real.Cell { View = GridsStyle.MontantRowView };
            cell.Model.ValueModel = new DelegateModel<Montant>(() => get());
            // Totals have no setter and cannot be selected, so they are display-only.
            cell.AddController(Unselectable.Default);
            return cell;
        }

        private void ResizeColumns()
        {
            // This returns early until BuildGrid has sized the grid to four columns.
            if (_Grid.Columns.Count != ColumnsCount) return;
            var available = _Grid.ClientSize.Width;
            // Fixed widths are taken off the client width and the description gets the rest, but
            // never less than 150. For example, with a width of 470 and amount columns of 100, the
            // description would get 60 and is raised to 150.
            available -= _Grid.Columns[NoLigneColumn].Width = 110;
            available -= _Grid.Columns[DebitColumn].Width = GridsStyle.MontantColumnWidth;
            available -= _Grid.Columns[CreditColumn].Width = GridsStyle.MontantColumnWidth;
            _Grid.Columns[LibelleColumn].Width = Math.Max(available, 150);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // OnResize can run before InitializeComponent has created the grid.
            if (_Grid != null) ResizeColumns();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The entry holds these handlers; removing them stops callbacks into a disposed
                // control.
                ecriture.EcritureChanged -= EcritureChanged;
                ecriture.LigneEcritureChanged -= EcritureChanged;
                ecriture.LigneEcritureAdded -= LignesChanged;
                ecriture.LigneEcritureRemoved -= LignesChanged;
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private Panel _Top;
        private LabelX _No;
        private ComboBoxEx _Type;
        private TextBoxX _Description;
        private ButtonX _Select;
        private ButtonX _Delete;
        private SourceGrid3.Grid _Grid;

        /// <summary>
        /// _Top is added after _Grid, so it docks first and sits above the grid. Inside _Top,
        /// _Description is added first, so it docks last and fills the space left between the
        /// number and type on the left and the buttons on the right.
        /// </summary>
        private void InitializeComponent()
        {
            this._Top = new System.Windows.Forms.Panel();
            this._No = new DevComponents.DotNetBar.LabelX();
            this._Type = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this._Description = new DevComponents.DotNetBar.Controls.TextBoxX();
            this._Select = new DevComponents.DotNetBar.ButtonX();
            this._Delete = new DevComponents.DotNetBar.ButtonX();
            this._Grid = new SourceGrid3.Grid();
            this.backgroundPanel.SuspendLayout();
            this._Top.SuspendLayout();
            this.SuspendLayout();
            // 
            // _Top
            // 
            this._Top.Controls.Add(this._Description);
            this._Top.Controls.Add(this._Select);
            this._Top.Controls.Add(this._Delete);
            this._Top.Controls.Add(this._Type);
            this._Top.Controls.Add(this._No);
            this._Top.Dock = System.Windows.Forms.DockStyle.Top;
            this._Top.Name = "_Top";
            this._Top.Size = new System.Drawing.Size(470, 24);
            // 
            // _No
            // 
            this._No.Dock = System.Windows.Forms.DockStyle.Left;
            this._No.Name = "_No";
            this._No.Size = new System.Drawing.Size(90, 24);
            // 
            // _Type
            // 
            this._Type.Dock = System.Windows.Forms.DockStyle.Left;
            this._Type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._Type.Name = "_Type";
            this._Type.Size = new System.Drawing.Size(120, 20);
            // 
            // _Description
            // 
            this._Description.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Description.Name = "_Description";
            this._Description.WatermarkText = "Description";
            // 
            // _Select
            // 
            this._Select.Dock = System.Windows.Forms.DockStyle.Right;
            this._Select.Name = "_Select";
            this._Select.Size = new System.Drawing.Size(90, 24);
            this._Select.Text = "Ajouter ligne...";
            // 
            // _Delete
            // 
            this._Delete.Dock = System.Windows.Forms.DockStyle.Right;
            this._Delete.Name = "_Delete";
            this._Delete.Size = new System.Drawing.Size(75, 24);
            this._Delete.Text = "Effacer";
            // 
            // _Grid
            // 
            this._Grid.Dock = System.Windows.Forms.DockStyle.Top;
            this._Grid.Name = "_Grid";
            this._Grid.Size = new System.Drawing.Size(470, 100);
            // 
            // backgroundPanel
            // 
            this.backgroundPanel.Controls.Add(this._Grid);
            this.backgroundPanel.Controls.Add(this._Top);
            // 
            // EcritureControl
            // 
            this.Name = "EcritureControl";
            this._Top.ResumeLayout(false);
            this.backgroundPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
