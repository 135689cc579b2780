/*
 * Shows the suppliers in a single-selection list and returns the highlighted one. OnLoad fills the
 * list from the Fournisseurs collection, storing each supplier in its item's Tag, and
 * SelectedFournisseur reads it back from there.
 */
using System.Windows.Forms;
using DevComponents.DotNetBar;
using ZENBELIO.Data.Fournisseurs;

namespace ZENBELIO.Controls.Entreprises.Clients.Fournisseurs
{
    /// <summary>
    /// Picks one of the firm's suppliers; SelectedFournisseur is the chosen supplier once the dialog
    /// closes with OK, null when nothing is selected.
    /// </summary>
    public class FournisseurSelectDialog : Form
    {
        private FournisseurCollection fournisseurs;
        private ListView _List;
        private ButtonX _OK;
        private ButtonX _Cancel;
        private FlowLayoutPanel _Buttons;

        public FournisseurSelectDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The list is refilled from the collection each time the dialog is shown, so suppliers
        /// added to the firm since the assignment are offered too.
        /// </summary>
        public FournisseurCollection Fournisseurs
        {
            get { return fournisseurs; }
            set { fournisseurs = value; }
        }

        public IFournisseur SelectedFournisseur
        {
            // MultiSelect is off, so only the first selected item matters; its Tag holds the
            // supplier that OnLoad stored.
            get { return _List.SelectedItems.Count == 0 ? null : (IFournisseur)_List.SelectedItems[0].Tag; }
        }

        protected override void OnLoad(System.EventArgs e)
        {
            // The list is cleared first, so loading again does not duplicate rows; a null
            // collection leaves it empty.
            _List.Items.Clear();
            if (fournisseurs != null)
            {
                foreach (var fournisseur in fournisseurs)
                {
                    _List.Items.Add(new ListViewItem(fournisseur.NomFournisseur) { Tag = fournisseur });
                }
            }
            base.OnLoad(e);
        }

        /// <summary>
        /// A double-click closes with OK only when a row is selected. Right-to-left flow puts
        /// Cancel at the far right.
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
            this._List.Columns.Add("Fournisseur", 360);
            this._List.Dock = System.Windows.Forms.DockStyle.Fill;
            this._List.FullRowSelect = true;
            this._List.HideSelection = false;
            this._List.MultiSelect = false;
            this._List.Name = "_List";
            this._List.View = System.Windows.Forms.View.Details;
            this._List.DoubleClick += (sender, e) => { if (SelectedFournisseur != null) DialogResult = DialogResult.OK; };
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
            // FournisseurSelectDialog
            // 
            this.AcceptButton = this._OK;
            this.CancelButton = this._Cancel;
            this.ClientSize = new System.Drawing.Size(380, 320);
            this.Controls.Add(this._List);
            this.Controls.Add(this._Buttons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FournisseurSelectDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Fournisseurs";
            this._Buttons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
