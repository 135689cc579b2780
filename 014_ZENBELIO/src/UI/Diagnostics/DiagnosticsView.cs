/*
 * Runs the diagnostics supplied by the DiagnosticManager whenever the control is entered and lists
 * them in a grid of icon, description and group, filtered by three toggle buttons. RefreshResults
 * drives the flow: Run rebuilds _Items and _CurrentDiagnosticList, ShowFilteredResults rebuilds
 * the rows from them, and the button captions receive per-kind counts. Toggling a button only
 * re-filters the cached list without re-running diagnostics. Each row keeps its DiagnosticResult
 * in Tag so a double-click can navigate to its Source.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Commons.FormManagement;
using ZENBELIO.Core.Diagnostics;
using ZENBELIO.Managers;
using ZENBELIO.Core.Managers;
using ZENBELIO;
using ZENBELIO.Properties;

namespace ZENBELIO.UI.Diagnostics
{
    public class DiagnosticsView : UserControl {
		private readonly IApplicationStateChanger applicationStateChanger;
		private readonly FormManager _FormManager;
		private readonly DiagnosticManager _DiagnosticManager;
		/// <summary>
		/// Starts empty so a filter applied before the first run shows no rows instead of failing
		/// on null.
		/// </summary>
		private IEnumerable<DiagnosticResult> _CurrentDiagnosticList = Enumerable.Empty<DiagnosticResult>();
		/// <summary>
		/// Holds image, description, group and the result itself for each result, in that order;
		/// ShowResults reads the values back by key.
		/// </summary>
		private Dictionary<DiagnosticResult, object[]> _Items;

		/// <summary>
		/// Retourne l'image spécifique à la valeur de l'enum Result
		/// </summary>
		private static Image GetImage(DiagnosticResult result){
			// Any Result value other than these three throws, which aborts the whole refresh.
			switch (result.Result){
				case Result.Error:
					return Resources.CriticalError;
				case Result.Warning:
					return Resources.Warning1;
				case Result.Success:
					return Resources.Validate;
				default:
					throw new ArgumentOutOfRangeException("aucune image n'est spécifiée pour cette valeur");
			}
		}

		public DiagnosticsView(DiagnosticManager diagnosticManager, FormManager formManager, IApplicationStateChanger applicationStateChanger) {
			if ((_FormManager = formManager) == null){
				throw new ArgumentNullException("formManager");
			}
			if ((_DiagnosticManager = diagnosticManager) == null){
				throw new ArgumentNullException("diagnosticManager");
			}
			_Items = new Dictionary<DiagnosticResult, object[]>();
			// Must run before the DoubleClick subscription below, since it creates _ResultList.
			InitializeComponent();
			this.applicationStateChanger = applicationStateChanger;
			ImageList imageList;

			imageList = new ImageList();
			imageList.Images.Add(Resources.CriticalError);
			imageList.Images.Add(Resources.Warning1);
			imageList.Images.Add(Resources.Validate);

			_ResultList.DoubleClick += _ResultList_DoubleClick;
			this.Resize += DiagnosticsViewResize;
		}

		private void DiagnosticsViewResize(object sender, EventArgs e) {
			AutoSize();
		}

		private void AutoSize() {
			int TotalWidth;

			// The icon column keeps its width and the rest is split 85/15; for a client width of
			// 754 and an icon width of 20, 734 remains, giving 623 and 110 after truncation.
			TotalWidth = _ResultList.ClientSize.Width - _ResultList.Columns[0].Width;
			_ResultList.Columns[1].Width = (int)((0.85) * TotalWidth);
			_ResultList.Columns[2].Width = (int)((0.15) * TotalWidth);
		}


		#region Chargement des données
		private void Reset() {
			_ResultList.Rows.Clear();
		}

		private void Run() {
			_Items.Clear();
			_CurrentDiagnosticList = _DiagnosticManager.RunDiagnostics();
			foreach (DiagnosticResult result in _CurrentDiagnosticList) {
				object[] item;
				item = new object[] { DiagnosticsView.GetImage(result), result.Description, result.Group, result };
				// Add throws if the diagnostics yield the same result twice under its equality.
				_Items.Add(result, item);
			}
		}

		private void RefreshResults() {
			// No diagnostics are run while the client's views are closing.
			if(this.applicationStateChanger.CurrentState == ApplicationState.NoClientOpened || this.applicationStateChanger.CurrentState == ApplicationState.Opening) {
				return;
			}
			this.Reset();
			this.Run();
			this.ShowFilteredResults();
			// Counts cover the whole list, so a category whose button is unchecked still shows its
			// total.
			this.buttonItemError.Text = String.Format("{0} Erreur(s)", _CurrentDiagnosticList.Count(r => r.Result == Result.Error));
			this.buttonItemWarning.Text = String.Format("{0} Avertissement(s)", _CurrentDiagnosticList.Count(r => r.Result == Result.Warning));
			this.buttonItemSuccessful.Text = String.Format("{0} Réussi(s)", _CurrentDiagnosticList.Count(r => r.Result == Result.Success));
		}

		/// <summary>
		/// Rows are appended as errors, then warnings, then successes, whatever the button order;
		/// with no button checked the grid stays empty.
		/// </summary>
		private void ShowFilteredResults() {
			Reset();
			if (this.buttonItemError.Checked) {
				ShowResults(Result.Error);
			}
			if (this.buttonItemWarning.Checked) {
				ShowResults(Result.Warning);
			}
			if (this.buttonItemSuccessful.Checked) {
				ShowResults(Result.Success);
			}
			AutoSize();
		}

		private void ShowResults(Result _Filter) {
			DataGridViewRow row;
			DataGridViewCell cell;

			//on filtre sur le résultat puis on trie sur le groupe
			foreach (DiagnosticResult result in _CurrentDiagnosticList.Where(r => r.Result == _Filter).OrderBy(r => r.Group)) {
				object[] item;
				// Every result in the current list has an entry, because Run fills both from the
				// same enumeration.
				item = _Items[result];
				row = new DataGridViewRow();
				// The DiagnosticResult itself, read back by the double-click handler.
				row.Tag = item[3];

				cell = new DataGridViewImageCell();
				cell.Value = item[0];
				((DataGridViewImageCell)cell).ValueIsIcon = false;
				row.Cells.Add(cell);

				cell = new DataGridViewTextBoxCell();
				cell.Value = item[1];
				cell.Style = new DataGridViewCellStyle();
				// Together with AutoSizeRowsMode.AllCells, this lets long descriptions grow the
				// row height.
				cell.Style.WrapMode = DataGridViewTriState.True;
				row.Cells.Add(cell);

				cell = new DataGridViewTextBoxCell();
				cell.Value = item[2];
				row.Cells.Add(cell);

				_ResultList.Rows.Add(row);
			}
		}
		#endregion
		/// <summary>
		/// Diagnostics are re-run on every entry, so the grid reflects the data current at that
		/// moment.
		/// </summary>
		protected override void OnEnter(EventArgs e) {
			base.OnEnter(e);
			RefreshResults();
		}
		private void _ResultList_DoubleClick(object sender, EventArgs e) {
			// MultiSelect is off and selection is by full row, so at most one row can be selected
			// here.
			if (_ResultList.SelectedRows.Count == 0) {
				return;
			}
			DiagnosticResult result;
			result = (DiagnosticResult)_ResultList.SelectedRows[0].Tag;
			if (result == null) {
				return;
			}
			_FormManager.Navigate(result.Source);
		}

		private void buttonItemSuccessful_Click(object sender, EventArgs e) {
			// The Checked state is toggled by hand and only the cached results are re-filtered.
			buttonItemSuccessful.Checked = !buttonItemSuccessful.Checked;
			ShowFilteredResults();
		}

		private void buttonItemError_Click(object sender, EventArgs e) {
			buttonItemError.Checked = !buttonItemError.Checked;
			ShowFilteredResults();
		}

		private void buttonItemWarning_Click(object sender, EventArgs e) {
			buttonItemWarning.Checked = !buttonItemWarning.Checked;
			ShowFilteredResults();
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region Designer

		private IContainer components = null;
		private Label label1;
		private TableLayoutPanel tableLayoutPanel1;
		private Bar bar1;
		private ButtonItem buttonItemSuccessful;
		private ButtonItem buttonItemError;
		private ButtonItem buttonItemWarning;
		private DataGridView _ResultList;
		private DataGridViewImageColumn IconColumn;
		private DataGridViewTextBoxColumn DescriptionColumn;
		private DataGridViewTextBoxColumn SourceColumn;
		
		/// <summary>
		/// Errors and warnings start checked and successes unchecked, so success rows are hidden at
		/// first; captions and column widths set here are replaced by RefreshResults and AutoSize.
		/// </summary>
		private void InitializeComponent() {
			this.label1 = new System.Windows.Forms.Label();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.bar1 = new DevComponents.DotNetBar.Bar();
			this.buttonItemSuccessful = new DevComponents.DotNetBar.ButtonItem();
			this.buttonItemError = new DevComponents.DotNetBar.ButtonItem();
			this.buttonItemWarning = new DevComponents.DotNetBar.ButtonItem();
			this._ResultList = new System.Windows.Forms.DataGridView();
			this.IconColumn = new System.Windows.Forms.DataGridViewImageColumn();
			this.DescriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.SourceColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			var miniToolStrip = new ToolStrip();
			this.tableLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.bar1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._ResultList)).BeginInit();
			this.SuspendLayout();
			// 
			// miniToolStrip
			// 
			miniToolStrip.AutoSize = false;
			miniToolStrip.BackColor = Color.FromArgb(220, 235, 255);
			miniToolStrip.CanOverflow = false;
			miniToolStrip.Dock = DockStyle.None;
			miniToolStrip.GripStyle = ToolStripGripStyle.Hidden;
			miniToolStrip.Location = new System.Drawing.Point(332, 3);
			miniToolStrip.Name = "miniToolStrip";
			miniToolStrip.Padding = new Padding(1);
			miniToolStrip.Size = new System.Drawing.Size(760, 25);
			miniToolStrip.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label1.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(3, 326);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(754, 16);
			this.label1.TabIndex = 2;
			this.label1.Text = "Vous pouvez atteindre la source du diagnostic en effectuant un double-clic sur un" +
    " item de la grille.";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.BackColor = Color.FromArgb(220, 235, 255);
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.label1, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.bar1, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this._ResultList, 0, 1);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 3;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.Size = new System.Drawing.Size(760, 342);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// bar1
			// 
			this.bar1.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
			this.bar1.AntiAlias = true;
			this.bar1.CanDockTab = false;
			this.bar1.CanReorderTabs = false;
			this.bar1.CanUndock = false;
			this.bar1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bar1.DockSide = DevComponents.DotNetBar.eDockSide.Document;
			this.bar1.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bar1.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemSuccessful,
            this.buttonItemError,
            this.buttonItemWarning});
			this.bar1.ItemSpacing = 2;
			this.bar1.Location = new System.Drawing.Point(3, 3);
			this.bar1.Name = "bar1";
			this.bar1.Size = new System.Drawing.Size(754, 25);
			this.bar1.Stretch = true;
			this.bar1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.bar1.TabIndex = 3;
			this.bar1.TabStop = false;
			this.bar1.Text = "bar1";
			// 
			// buttonItemSuccessful
			// 
			this.buttonItemSuccessful.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItemSuccessful.Image = global::ZENBELIO.Properties.Resources.Validate;
			this.buttonItemSuccessful.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonItemSuccessful.Name = "buttonItemSuccessful";
			this.buttonItemSuccessful.Text = "0 Réussi(s)";
			this.buttonItemSuccessful.Click += new System.EventHandler(this.buttonItemSuccessful_Click);
			// 
			// buttonItemError
			// 
			this.buttonItemError.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItemError.Checked = true;
			this.buttonItemError.Image = global::ZENBELIO.Properties.Resources.CriticalError;
			this.buttonItemError.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonItemError.Name = "buttonItemError";
			this.buttonItemError.Text = "0 Réussi(s)";
			this.buttonItemError.Click += new System.EventHandler(this.buttonItemError_Click);
			// 
			// buttonItemWarning
			// 
			this.buttonItemWarning.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
			this.buttonItemWarning.Checked = true;
			this.buttonItemWarning.Image = global::ZENBELIO.Properties.Resources.Warning1;
			this.buttonItemWarning.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonItemWarning.Name = "buttonItemWarning";
			this.buttonItemWarning.Text = "0 Réussi(s)";
			this.buttonItemWarning.Click += new System.EventHandler(this.buttonItemWarning_Click);
			// 
			// _ResultList
			// 
			this._ResultList.AllowUserToAddRows = false;
			this._ResultList.AllowUserToDeleteRows = false;
			this._ResultList.AllowUserToResizeColumns = false;
			this._ResultList.AllowUserToResizeRows = false;
			this._ResultList.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
			this._ResultList.BackgroundColor = System.Drawing.Color.FromArgb(220, 235, 255);
			this._ResultList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this._ResultList.ColumnHeadersVisible = false;
			this._ResultList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.IconColumn,
            this.DescriptionColumn,
            this.SourceColumn});
			this._ResultList.Dock = System.Windows.Forms.DockStyle.Fill;
			this._ResultList.GridColor = System.Drawing.SystemColors.ControlLight;
			this._ResultList.Location = new System.Drawing.Point(3, 34);
			this._ResultList.MultiSelect = false;
			this._ResultList.Name = "_ResultList";
			this._ResultList.ReadOnly = true;
			this._ResultList.RowHeadersVisible = false;
			this._ResultList.RowsDefaultCellStyle = new DataGridViewCellStyle() { BackColor = Color.FromArgb(220, 235, 255), Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))) };
			this._ResultList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this._ResultList.Size = new System.Drawing.Size(754, 289);
			this._ResultList.TabIndex = 4;
			// 
			// IconColumn
			// 
			this.IconColumn.HeaderText = "Icon";
			this.IconColumn.Name = "IconColumn";
			this.IconColumn.ReadOnly = true;
			this.IconColumn.Width = 20;
			// 
			// DescriptionColumn
			// 
			this.DescriptionColumn.HeaderText = "Description";
			this.DescriptionColumn.Name = "DescriptionColumn";
			this.DescriptionColumn.ReadOnly = true;
			this.DescriptionColumn.Width = 5;
			// 
			// SourceColumn
			// 
			this.SourceColumn.HeaderText = "Source";
			this.SourceColumn.Name = "SourceColumn";
			this.SourceColumn.ReadOnly = true;
			this.SourceColumn.Width = 50;
			// 
			// DiagnosticsView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "DiagnosticsView";
			this.Size = new System.Drawing.Size(760, 342);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.bar1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._ResultList)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
