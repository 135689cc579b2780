/*
 * Edits a client's productive units as a header strip over a scrolling list of UPClientView rows,
 * ending with one row bound to null. ShowData rebuilds the rows both when the collection is
 * assigned and when it raises its added or removed events. Each row forwards creation and deletion
 * to the collection, and that in turn triggers the rebuild. All rows share one selection dialog
 * and the chiffrier manager, and PlaceHeaders lines the titles up with the first row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Agricole.UnitesProductives;

namespace ZENBELIO.Controls.Agricole.UnitesProductives
{
    /// <summary>
    /// The client's productive units: a header, one UPClientView row per unit and a last empty row
    /// whose double-click picks a new unit from the reference list.
    /// </summary>
    public class UPClientsView : UserControl
    {
        /// <summary>
        /// One dialog instance is created with the control and handed to every row, so the
        /// reference list set through UnitesProductives is filled once.
        /// </summary>
        private readonly UPSelectDialog selectDialog = new UPSelectDialog();
        private UniteProductiveClientCollection unitesProductivesClient;
        private IChiffrierManager chiffrierManager;
        private FlowLayoutPanel _Rows;
        private Panel _Header;

        public UPClientsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The reference units offered when a new row is filled.
        /// </summary>
        public IEnumerable<UniteProductive> UnitesProductives
        {
            get { return selectDialog.UnitesProductives; }
            set { selectDialog.UnitesProductives = value; }
        }

        public IChiffrierManager ChiffrierManager
        {
            get { return chiffrierManager; }
            set
            {
                chiffrierManager = value;
                foreach (var view in _Rows.Controls.OfType<UPClientView>()) view.ChiffrierManager = value;
            }
        }

        /// <summary>
        /// The rows follow the collection: they are rebuilt on assignment and whenever a unit is
        /// added or removed.
        /// </summary>
        public UniteProductiveClientCollection UnitesProductivesClient
        {
            get { return unitesProductivesClient; }
            set
            {
                if (unitesProductivesClient != null)
                {
                    unitesProductivesClient.UniteProductiveAdded -= UnitesProductivesClientChanged;
                    unitesProductivesClient.UniteProductiveRemoved -= UnitesProductivesClientChanged;
                }
                unitesProductivesClient = value;
                if (unitesProductivesClient != null)
                {
                    unitesProductivesClient.UniteProductiveAdded += UnitesProductivesClientChanged;
                    unitesProductivesClient.UniteProductiveRemoved += UnitesProductivesClientChanged;
                }
                ShowData();
            }
        }

        private void UnitesProductivesClientChanged(object sender, UniteProductiveClientEventArgs e)
        {
            ShowData();
        }

        private void ShowData()
        {
            // If the event is raised on another thread, the rebuild is marshalled onto the thread
            // that owns the control before any control is touched.
            if (InvokeRequired)
            {
                Invoke(new Action(ShowData));
                return;
            }
            _Rows.SuspendLayout();
            // Rows are disposed before Clear, since Clear only takes them out of the panel.
            foreach (Control control in _Rows.Controls) control.Dispose();
            _Rows.Controls.Clear();
            if (unitesProductivesClient != null)
            {
                foreach (var up in unitesProductivesClient)
                {
                    AddRow(up);
                }
                // The trailing null row exists only when a collection is set; with none, the panel
                // stays empty and no header placement happens.
                AddRow(null);
            }
            _Rows.ResumeLayout();
            if (_Rows.Controls.Count > 0) PlaceHeaders((UPClientView)_Rows.Controls[0]);
        }

        private void AddRow(UniteProductiveClient up)
        {
            var view = new UPClientView { ChiffrierManager = chiffrierManager, SelectDialog = selectDialog, UPClient = up };
            // These lambdas only change the collection; its added or removed event then calls
            // ShowData, which replaces this row with fresh ones.
            view.UPCreated += (sender, e) => unitesProductivesClient.Add(e.UP);
            view.UPDelete += (sender, e) => unitesProductivesClient.Remove(e.UP);
            _Rows.Controls.Add(view);
        }

        private void AddHeader(string text)
        {
            _Header.Controls.Add(new LabelX { Text = text, Height = 20 });
        }

        /// <summary>
        /// The headings take, in order, the widths of the first row's boxes, which the row docks side by
        /// side from its left edge, so each heading stands over its box wherever the row's layout puts it.
        /// </summary>
        private void PlaceHeaders(UPClientView row)
        {
            var widths = new[] { row.AgriWidth, row.TedfWidth, row.DescriptionWidth, row.CourantWidth, row.PrecedentWidth, row.RendementWidth, row.PrixWidth, row.RevenuWidth };
            // The start is the row's left edge plus its display-rectangle offset, e.g. a row at x
            // 3 with a 2 px offset puts the first heading at 5; each width is then added in turn.
            var left = row.Left + row.DisplayRectangle.Left;
            for (int i = 0; i < widths.Length; i++)
            {
                // Header controls are indexed by position, so the eight AddHeader calls must stay
                // in the same order as these eight widths.
                _Header.Controls[i].SetBounds(left, 0, widths[i], 20);
                left += widths[i];
            }
        }

        private void InitializeComponent()
        {
            this._Header = new System.Windows.Forms.Panel();
            this._Rows = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // _Header: column titles over the UPClientView fields
            // 
            this._Header.Dock = System.Windows.Forms.DockStyle.Top;
            this._Header.Name = "_Header";
            this._Header.Size = new System.Drawing.Size(691, 20);
            AddHeader("Agri");
            AddHeader("TEDF");
            AddHeader("Description");
            AddHeader("Courant");
            AddHeader("Précédent");
            AddHeader("Rendement");
            AddHeader("Prix unitaire");
            AddHeader("Revenu");
            // 
            // _Rows
            // 
            this._Rows.AutoScroll = true;
            this._Rows.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Rows.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this._Rows.Name = "_Rows";
            this._Rows.WrapContents = false;
            // 
            // UPClientsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._Rows);
            this.Controls.Add(this._Header);
            this.Name = "UPClientsView";
            this.Size = new System.Drawing.Size(691, 179);
            this.ResumeLayout(false);
        }
    }
}
