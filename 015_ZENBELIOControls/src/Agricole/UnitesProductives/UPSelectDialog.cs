/*
 * Lists reference productive units in a three-column details view and returns the chosen one.
 * Assigning UnitesProductives refills the list and stores each unit in its item's Tag. SelectedUP
 * reads that Tag back from the single selected item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using ZENBELIO.Data.Agricole.UnitesProductives;

namespace ZENBELIO.Controls.Agricole.UnitesProductives
{
    /// <summary>
    /// Picks one productive unit from the reference list; SelectedUP is the chosen unit once the
    /// dialog closes with OK, null otherwise.
    /// </summary>
    public class UPSelectDialog : Form
    {
        private IEnumerable<UniteProductive> unitesProductives;
        private ListView _List;
        private ButtonX _OK;
        private ButtonX _Cancel;
        private FlowLayoutPanel _Buttons;

        public UPSelectDialog()
        {
            InitializeComponent();
        }

        public IEnumerable<UniteProductive> UnitesProductives
        {
            get { return unitesProductives; }
            set
            {
                unitesProductives = value;
                _List.Items.Clear();
                if (unitesProductives == null) return;
                foreach (var up in unitesProductives)
                {
                    // The Tag holds the unit itself, which SelectedUP casts back, so the displayed
                    // text never has to be matched to find the unit.
                    _List.Items.Add(new ListViewItem(new[] { up.TEDF, up.Decription, up.Categorie }) { Tag = up });
                }
            }
        }

        public UniteProductive SelectedUP
        {
            get { return _List.SelectedItems.Count == 0 ? null : (UniteProductive)_List.SelectedItems[0].Tag; }
        }

        /// <summary>
        /// A double-click closes with OK only when an item is selected, so that path never returns
        /// OK with SelectedUP null.
        /// </summary>
        private void InitializeComponent()
        {
            this._List = new System.Windows.Forms.ListView();
            this._Buttons = new System.Windows.Forms.FlowLayoutPanel();
            this._OK = new DevComponents.DotNetBar.ButtonX();
            this._Cancel = new DevComponents.DotNetBar.ButtonX();
            this._Buttons.SuspendLayout();
            this.SuspendLayout();
            // 
            // _List
            // 
            this._List.Columns.Add("TEDF", 60);
            this._List.Columns.Add("Description", 300);
            this._List.Columns.Add("Catégorie", 120);
            this._List.Dock = System.Windows.Forms.DockStyle.Fill;
            this._List.FullRowSelect = true;
            this._List.HideSelection = false;
            this._List.MultiSelect = false;
            this._List.Name = "_List";
            this._List.View = System.Windows.Forms.View.Details;
            this._List.DoubleClick += (sender, e) => { if (SelectedUP != null) DialogResult = DialogResult.OK; };
            // 
            // _Buttons
            // 
            this._Buttons.AutoSize = true;
            this._Buttons.Controls.Add(this._Cancel);
            this._Buttons.Controls.Add(this._OK);
            this._Buttons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._Buttons.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this._Buttons.Name = "_Buttons";
            // 
            // _OK
            // 
            this._OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._OK.Name = "_OK";
            this._OK.Size = new System.Drawing.Size(75, 23);
            this._OK.Text = "OK";
            // 
            // _Cancel
            // 
            this._Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._Cancel.Name = "_Cancel";
            this._Cancel.Size = new System.Drawing.Size(75, 23);
            this._Cancel.Text = "Annuler";
            // 
            // UPSelectDialog
            // 
            this.AcceptButton = this._OK;
            this.CancelButton = this._Cancel;
            this.ClientSize = new System.Drawing.Size(500, 400);
            this.Controls.Add(this._List);
            this.Controls.Add(this._Buttons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "UPSelectDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Unités productives";
            this._Buttons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
