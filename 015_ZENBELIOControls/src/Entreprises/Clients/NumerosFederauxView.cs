/*
 * Shows five federal identifiers of a client in a two-column grid of captions and editors under a
 * "Fédéral" heading. The constructor creates the controller, builds the controls, then hands each
 * editor to the controller, which binds it to the model. Reading or setting NumerosFederaux goes
 * straight through to the controller's Model, so the view keeps no copy of the numbers.
 */
using System.Windows.Forms;
using DevComponents.DotNetBar;
using ZENBELIO.Controls.Common;
using ZENBELIO.Data.Controllers.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients;

namespace ZENBELIO.Controls.Entreprises.Clients
{
    /// <summary>
    /// The federal numbers of the client (business number, GST, employer account, corporation
    /// number, registration date), bound through NumerosFederauxController like the provincial
    /// numbers are through theirs.
    /// </summary>
    public class NumerosFederauxView : UserControl
    {
        /// <summary>
        /// Created once per view and never replaced, so the editors stay wired to this one
        /// controller for the view's lifetime.
        /// </summary>
        private readonly NumerosFederauxController numerosFederauxController;
        public NumerosFederauxController NumerosFederauxController => numerosFederauxController;

        /// <summary>
        /// Null is passed on as is; UserControlEntreprise sets null here when it has no client.
        /// </summary>
        public NumerosFederaux NumerosFederaux
        {
            get => numerosFederauxController.Model;
            set => numerosFederauxController.Model = value;
        }

        public NumerosFederauxView()
        {
            numerosFederauxController = new NumerosFederauxController();
            InitializeComponent();

            // The editor fields exist only after InitializeComponent, so this wiring must follow
            // it or the controller would receive null controls.
            numerosFederauxController.NoEntrepriseCtrl = _NoEntreprise;
            numerosFederauxController.NoTpsCtrl = _NoTps;
            numerosFederauxController.NoCompteEmployeurCtrl = _NoCompteEmployeur;
            numerosFederauxController.NoIdentSocieteCtrl = _NoIdentSociete;
            numerosFederauxController.DateImmatriculationCtrl = _DateImmatriculation;
        }

        private TableLayoutPanel tableLayoutPanel1;
        private UnderlinedLabel underlinedLabel1;
        private TextControl _NoEntreprise;
        private TextControl _NoTps;
        private TextControl _NoCompteEmployeur;
        private TextControl _NoIdentSociete;
        private DateControl _DateImmatriculation;

        /// <summary>
        /// Puts the caption in column 0 and the editor in column 1 of the given row. The editor is
        /// fixed at 20 high, 80 to 2000 wide, and starts at 137; the caption's left margin of 20
        /// indents it under the heading.
        /// </summary>
        private void AddRow(string label, Control control, int row)
        {
            this.tableLayoutPanel1.Controls.Add(new LabelX
            {
                AutoSize = true,
                Dock = DockStyle.Fill,
                Margin = new Padding(20, 5, 3, 3),
                Text = label
            }, 0, row);
            control.Anchor = AnchorStyles.Left;
            control.MaximumSize = new System.Drawing.Size(2000, 20);
            control.MinimumSize = new System.Drawing.Size(80, 20);
            control.Size = new System.Drawing.Size(137, 20);
            this.tableLayoutPanel1.Controls.Add(control, 1, row);
        }

        /// <summary>
        /// Row 0 holds the heading across both columns (134 + 141 = 275, the view's width), and
        /// rows 1 to 5 hold the fields. Only row 0 gets a row style, 25 high.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.underlinedLabel1 = new ZENBELIO.Controls.Common.UnderlinedLabel();
            this._NoEntreprise = new ZENBELIO.Controls.Common.TextControl();
            this._NoTps = new ZENBELIO.Controls.Common.TextControl();
            this._NoCompteEmployeur = new ZENBELIO.Controls.Common.TextControl();
            this._NoIdentSociete = new ZENBELIO.Controls.Common.TextControl();
            this._DateImmatriculation = new ZENBELIO.Controls.Common.DateControl();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 134F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 141F));
            this.tableLayoutPanel1.Controls.Add(this.underlinedLabel1, 0, 0);
            this.tableLayoutPanel1.SetColumnSpan(this.underlinedLabel1, 2);
            AddRow("No. entreprise", this._NoEntreprise, 1);
            AddRow("No. TPS", this._NoTps, 2);
            AddRow("No. compte employeur", this._NoCompteEmployeur, 3);
            AddRow("No. identification société", this._NoIdentSociete, 4);
            AddRow("Date immatriculation", this._DateImmatriculation, 5);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            // 
            // underlinedLabel1
            // 
            this.underlinedLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.underlinedLabel1.Name = "underlinedLabel1";
            this.underlinedLabel1.Text = "Fédéral";
            // 
            // NumerosFederauxView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "NumerosFederauxView";
            this.Size = new System.Drawing.Size(275, 210);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
