/*
 * Shows the sections, lines, sub-lines and details of the assigned chiffrier as a flat indented
 * grid, so the user can pick one regularisable item. Setting Chiffrier clears the filter box and
 * rebuilds every row. The row builders share one row index, passed by ref. Focusing or clicking an
 * item row sets SelectedRegularisable and raises SelectionChanged. A double-click, or Return in
 * the filter box, raises SelectionCompleted.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Commons;
using Commons.SourceGridExtensions.Cells.Controllers;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Regularisations;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Controllers;
using SourceGrid3.Cells.Real;

namespace ZENBELIO.Controls.Chiffrier.Regularisations {
	public partial class IRegularisableSelectionList : UserControl {
		/// <summary>
		/// Column 0 holds the expand image, then there is one indentation column per level; an
		/// item's text starts at its level's column and spans to the last column.
		/// </summary>
		private const int EXPAND_COLUMN = 0;
		private const int SECTION_COLUMN = 1;
		private const int LIGNE_COLUMN = 2;
		private const int SOUSLIGNE_COLUMN = 3;
		private const int DETAIL_COLUMN = 4;
		private const int COLUMNS_COUNT = 5;
		private const int HEADER_ROWS_COUNT = 0;

		private const int MINIMUM_COLUMN_WIDTH = 20;
		private const int MINIMUM_CONTENT_COLUMN_WIDTH = 200;

		private IChiffrier chiffrier;

		public event EventHandler SelectionChanged;
		public event EventHandler SelectionCompleted;
		private readonly Object eventLock = new Object();

		public IRegularisableSelectionList() {
			InitializeComponent();
			initializeGrid();
			this.txtNoLigne.ButtonCustomClick += (sender, e) => txtNoLigne.Clear();
			// Selects the first row whose last cell starts with the typed text and that accepts
			// focus at column 0, so rows that refuse focus are skipped; focus then returns to the
			// box so typing can go on.
			this.txtNoLigne.TextChanged += (sender, e) => {
				this.grid1.Selection.Clear();
				if (string.IsNullOrEmpty(this.txtNoLigne.Text))
					return;
				for (int ri = 0; ri < this.grid1.Rows.Count; ri++) {
					var cell = this.grid1.GetCellsAtRow(ri).LastOrDefault() as SourceGrid3.Cells.ICell;
					if (cell != null
						&& cell.DisplayText != null
						&& cell.DisplayText.StartsWith(this.txtNoLigne.Text)
						&& this.grid1.Selection.Focus(new SourceGrid3.Position(ri, 0))) {
						this.grid1.Selection.SelectRow(ri, true);
						this.grid1.Selection.FocusRow(ri);
						this.txtNoLigne.Focus();
						return;
					}
				}
			};
			this.txtNoLigne.KeyDown += (object sender, KeyEventArgs e) => {
				if (e.KeyCode == Keys.Return)
					fireSelectionCompleted();
			};
			// Selecting all the text lets the first keystroke replace a previous filter.
			Load += (_, __) => this.txtNoLigne.SelectAll();
		}

		public IRegularisable SelectedRegularisable {
			get;
			private set;
		}
		public IChiffrier Chiffrier {
			get {
				return this.chiffrier;
			}
			// Clearing the filter first clears the grid selection through TextChanged; the rows
			// are then rebuilt for the new value.
			set {
				this.chiffrier = value;
				this.updateControls();
				this.updateGrid();
			}
		}

		#region UserControl Interface
		void updateControls() {
			this.txtNoLigne.Clear();
		}
		#endregion

		#region Grid
		protected override void OnResize(EventArgs e) {
			base.OnResize(e);
			adjustColumnsWidth();
		}
		/// <summary>
		/// Returns until the grid has five columns, because OnResize can run before initializeGrid.
		/// With a 500-pixel client width and no vertical scrollbar, the detail column gets max(200,
		/// 500 - 80) = 420 and the others stay at 20.
		/// </summary>
		void adjustColumnsWidth() {
			if (this.grid1.Columns.Count != COLUMNS_COUNT)
				return;
			for (int i = 0; i < COLUMNS_COUNT; i++)
				this.grid1.Columns[i].Width = MINIMUM_COLUMN_WIDTH;
			this.grid1.Columns[DETAIL_COLUMN].Width = System.Math.Max(MINIMUM_CONTENT_COLUMN_WIDTH, this.grid1.ClientSize.Width - 4*MINIMUM_COLUMN_WIDTH) - (this.grid1.VScrollBarVisible ? SystemInformation.VerticalScrollBarWidth : 0);
		}

		void initializeGrid() {
			GridsStyle.SetupFullRowSelectionWithFocus(this.grid1);
			this.grid1.Redim(HEADER_ROWS_COUNT, COLUMNS_COUNT);
			adjustColumnsWidth();
			this.grid1.Controller.AddController(UnfocussableHiddenController.Default);
		}

		void updateGrid() {
			// Resets the selection without raising SelectionChanged.
			SelectedRegularisable = null;
			this.grid1.Rows.Clear();
			if (this.chiffrier == null)
				return;
			// Inserts all rows at once. Each section gets 1 title row; each line gets 1 header row
			// only when it has several sub-lines; each sub-line gets 1 row plus one per detail. A
			// section with one line of two sub-lines holding 3 details each gives 1 + 1 + 4 + 4 =
			// 10.
			int rowsCount = this.chiffrier.Sections.Sum(s => 1
				+ s.Sum(l => (l.Count() > 1 ? 1 : 0)
					+ l.Sum(sl => 1 + sl.Count())));
			int index = HEADER_ROWS_COUNT;
			this.grid1.Rows.InsertRange(index, rowsCount);
			// Each builder fills the row at index and advances it, so sections must be built in
			// this order.
			foreach (ISection section in this.chiffrier.Sections)
				createSectionRow(section, ref index);
		}
		void createSectionRow(ISection section, ref int index) {
			var configSection = new ObjectConfigurator<ICell>(cell => {
				cell.View = GridsStyle.SectionRowView;
				cell.AddController(Unselectable.Default);
			});
			configSection
				.Configure(this.grid1[index, EXPAND_COLUMN] = new Image());
			configSection.Configure(this.grid1[index, SECTION_COLUMN] = new Cell(section.Titre)
			, new Action<ICell>(cell => {
				cell.ColumnSpan = COLUMNS_COUNT - SECTION_COLUMN;
			}));
			index++;
			foreach (ILigne ligne in section)
				createLigneRow(ligne, ref index);
		}
		void createLigneRow(ILigne ligne, ref int index) {
			// The header's label starts at column 2 and spans the remaining 3 columns.
			if (ligne.Count() > 1) {
				var configLigne = new ObjectConfigurator<ICell>(cell => {
					cell.View = GridsStyle.LigneRowView;
					cell.AddController(Unselectable.Default);
				});
				configLigne
					.Configure(this.grid1[index, EXPAND_COLUMN] = new Cell());
				configLigne.Configure(this.grid1[index, SECTION_COLUMN] = new Cell()
				, new Action<ICell>(cell => {
					cell.ColumnSpan = LIGNE_COLUMN - SECTION_COLUMN;
				}));
				configLigne.Configure(this.grid1[index, LIGNE_COLUMN] = new Cell((string.Format("{0} - {1}", ligne.NoLigne, ligne.Libelle)))
				, new Action<ICell>(cell => {
					cell.ColumnSpan =3;
				}));
				index++;
			}
			foreach (ISousLigne sousligne in ligne)
				createSousLigneRow(sousligne, ref index);
		}
		void createSousLigneRow(ISousLigne sousligne, ref int index) {
			// A sub-line that is not regularisable is skipped together with its details.
			if (!(sousligne is IRegularisable))
				return;
			createIRegularisableCells((IRegularisable)sousligne, SOUSLIGNE_COLUMN, index);
			index++;
			foreach (IDetail detail in sousligne)
				createDetailRow(detail, ref index);
		}
		void createDetailRow(IDetail detail, ref int index) {
			createIRegularisableCells(detail, DETAIL_COLUMN, index);
			index++;
		}
		void createIRegularisableCells(IRegularisable regularisable
			, int startCell
			, int index) {
			// Each item row gets its own controller that captures its item, so any of its cells
			// selects that item.
			var buttonController = new CustomEvents();
			buttonController.FocusEntered += (sender, e) => { selectRegularisable(regularisable); };
			buttonController.Click += (sender, e) => { selectRegularisable(regularisable); };
			buttonController.DoubleClick += (sender, e) => {
				selectRegularisable(regularisable);
				OnSelectionCompleted();
			};
			var cellConfigurator = new ObjectConfigurator<ICell>(cell => {
				cell.View = GridsStyle.RowView;
				cell.AddController(buttonController);
			});
			cellConfigurator
				.Configure(this.grid1[index, 0] = new Cell());
			// A blank spanning cell indents the text. For a detail (startCell 4), the blank spans
			// 3 columns and the text spans 1; for a sub-line (startCell 3), each spans 2.
			if (startCell > 1) {
				cellConfigurator.Configure(this.grid1[index, 1] = new Cell(), new Action<ICell>(cell => {
					cell.ColumnSpan = startCell - 1;
					})
				);
			}
			cellConfigurator.Configure(this.grid1[index, startCell] = new Cell(string.Format("{0} - {1}", regularisable.RegulNoLigne, regularisable.RegulLibelle))
			, new Action<ICell>(cell => {
				cell.ColumnSpan = COLUMNS_COUNT - startCell;
			}));
		}
		#endregion

		#region Event Fire
		void selectRegularisable(IRegularisable regularisable) {
			SelectedRegularisable = regularisable;
			fireSelectionChanged();
		}
		protected virtual void OnSelectionCompleted() {
			fireSelectionCompleted();
		}
		/// <summary>
		/// The handler is copied under the lock and called outside it, so the null check and the
		/// call see the same delegate.
		/// </summary>
		void fireSelectionChanged() {
			if (SelectionChanged != null) {
				EventHandler eventHandler;
				lock (eventLock) eventHandler = SelectionChanged;
				if (eventHandler != null)
					eventHandler(this, EventArgs.Empty);
			}
		}
		void fireSelectionCompleted() {
			if (SelectionCompleted != null) {
				EventHandler eventHandler;
				lock (eventLock) eventHandler = SelectionCompleted;
				if (eventHandler != null)
					eventHandler(this, EventArgs.Empty);
			}
		}
		#endregion
	}
}
