/*
 * Lays out a client's business section in a four-column grid and connects it to a shared
 * EntrepriseClientController. Setting the controller hands the simple editors to it and subscribes
 * to its ModelChanged. The nested periods and number views are not given to the controller;
 * instead, each time that event fires, they receive the matching sub-objects of the current model.
 * SetYear goes to the periods view and does not involve the controller.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using ZENBELIO.Controls.Common;
using ZENBELIO.Data.Controllers.Entreprises.Clients;

namespace ZENBELIO.Controls.Entreprises.Clients
{
    /// <summary>
    /// Client section for the business itself: creation date, legal form, nature and description of
    /// the activities, jurisdiction, fiscal periods, signature dates, and federal and provincial
    /// numbers.
    /// </summary>
    public class UserControlEntreprise : UserControl
    {
        private EntrepriseClientController entrepriseClientController;

        /// <summary>
        /// WS_EX_COMPOSITED makes Windows paint this window and all its child windows with double
        /// buffering, which reduces flicker when the many nested controls redraw.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000;  // Turn on WS_EX_COMPOSITED
                return cp;
            }
        }

        public EntrepriseClientController EntrepriseClientController
        {
            get { return entrepriseClientController; }
            // The value must not be null: Initialize hands it this section's controls at once.
            set
            {
                entrepriseClientController = value;
                Initialize();
            }
        }

        public UserControlEntreprise()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The year is passed to the fiscal periods view.
        /// </summary>
        public void SetYear(int year)
        {
            // Only the periods view receives the year.
            _Periodes.SetYear(year);
        }

        /// <summary>
        /// Only the leaf editors go to the controller. _Periodes, _NumerosFederaux and
        /// _NumerosProvinciaux are fed from the ModelChanged handler below instead.
        /// </summary>
        private void Initialize()
        {
            entrepriseClientController.DateCreationCtrl = _DateCreation;
            entrepriseClientController.EntiteJuridiqueCtrl = _EntiteJuridique;
            entrepriseClientController.NatureActivitesCtrl = _NatureActivites;
            entrepriseClientController.JuridictionCtrl = _Juridiction;
            entrepriseClientController.ResumeExploitationCtrl = _ResumeExploitation;
            entrepriseClientController.SignatureDalteRioCtrl = _DateSignatureDalteRio;
            entrepriseClientController.SignatureResolutionsAnnuellesCtrl = _DateSignatureResolutions;
            entrepriseClientController.SignatureDateReelleProductionCtrl = _DateReelleProdution;
            entrepriseClientController.ModelChanged += EntrepriseClientControllerModelChanged;
        }

        /// <summary>
        /// The periods and number views follow the client; with no client they are emptied.
        /// </summary>
        private void EntrepriseClientControllerModelChanged(object sender, EventArgs e)
        {
            // If the event arrives on a thread other than the one that created this control, the
            // handler re-runs itself on the UI thread, because the child views are WinForms
            // controls.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => EntrepriseClientControllerModelChanged(sender, e)));
                return;
            }
            // HasModel is checked before Model is read. With no client, model is null here and all
            // three nested views are cleared.
            var model = entrepriseClientController.HasModel ? entrepriseClientController.Model : null;
            _Periodes.Periodes = model == null ? null : model.Periodes;
            _NumerosFederaux.NumerosFederaux = model == null ? null : model.NumerosFederaux;
            _NumerosProvinciaux.NumerosProvinciaux = model == null ? null : model.NumerosProvinciaux;
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private TableLayoutPanel tableLayoutPanel1;
        private DateControl _DateCreation;
        private EntiteJuridiqueControl _EntiteJuridique;
        private NatureActivitesControl _NatureActivites;
        private JuridictionControl _Juridiction;
        private TextControl _ResumeExploitation;
        private PeriodesView _Periodes;
        private DateControl _DateSignatureDalteRio;
        private DateControl _DateSignatureResolutions;
        private DateControl _DateReelleProdution;
        private NumerosFederauxView _NumerosFederaux;
        private NumerosProvinciauxView _NumerosProvinciaux;

        /// <summary>
        /// Adds an underlined heading at the given cell spanning span columns. For example,
        /// Signatures sits at column 2, row 4, and spans columns 2 and 3.
        /// </summary>
        private void AddTitle(string text, int column, int row, int span)
        {
            var title = new UnderlinedLabel { Dock = DockStyle.Fill, Text = text };
            this.tableLayoutPanel1.Controls.Add(title, column, row);
            this.tableLayoutPanel1.SetColumnSpan(title, span);
        }

        /// <summary>
        /// Puts the caption at column and the editor at column + 1, so a field placed at column 2
        /// fills columns 2 and 3. The editor starts at 184 wide, is limited to 80 to 2000 wide, and
        /// is fixed at 20 high.
        /// </summary>
        private void AddField(string text, Control control, int column, int row)
        {
            this.tableLayoutPanel1.Controls.Add(new LabelX { AutoSize = true, Dock = DockStyle.Fill, Margin = new Padding(20, 5, 3, 3), Text = text }, column, row);
            control.Anchor = AnchorStyles.Left;
            control.MaximumSize = new System.Drawing.Size(2000, 20);
            control.MinimumSize = new System.Drawing.Size(80, 20);
            control.Size = new System.Drawing.Size(184, 20);
            this.tableLayoutPanel1.Controls.Add(control, column + 1, row);
        }

        /// <summary>
        /// Column widths 131, 188, 185 and 197 total 701 of the 703 width. The periods view spans
        /// rows 4 to 7 in the left pair while the signature dates fill rows 5 to 7 on the right.
        /// Row 8 holds the federal and provincial number views side by side.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._DateCreation = new ZENBELIO.Controls.Common.DateControl();
            this._EntiteJuridique = new ZENBELIO.Controls.Entreprises.Clients.EntiteJuridiqueControl();
            this._NatureActivites = new ZENBELIO.Controls.Entreprises.Clients.NatureActivitesControl();
            this._Juridiction = new ZENBELIO.Controls.Entreprises.Clients.JuridictionControl();
            this._ResumeExploitation = new ZENBELIO.Controls.Common.TextControl();
            this._Periodes = new ZENBELIO.Controls.Entreprises.Clients.PeriodesView();
            this._DateSignatureDalteRio = new ZENBELIO.Controls.Common.DateControl();
            this._DateSignatureResolutions = new ZENBELIO.Controls.Common.DateControl();
            this._DateReelleProdution = new ZENBELIO.Controls.Common.DateControl();
            this._NumerosFederaux = new ZENBELIO.Controls.Entreprises.Clients.NumerosFederauxView();
            this._NumerosProvinciaux = new ZENBELIO.Controls.Entreprises.Clients.NumerosProvinciauxView();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoScroll = true;
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 131F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 188F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 185F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 197F));
            AddTitle("Informations générales", 0, 0, 4);
            AddField("Date de création", this._DateCreation, 0, 1);
            AddField("Juridiction", this._Juridiction, 2, 1);
            AddField("Entité juridique", this._EntiteJuridique, 0, 2);
            AddField("Nature des activités", this._NatureActivites, 0, 3);
            this.tableLayoutPanel1.Controls.Add(new LabelX { AutoSize = true, Dock = DockStyle.Fill, Text = "Description des activités de l'entreprise (NC)" }, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this._ResumeExploitation, 2, 3);
            this.tableLayoutPanel1.SetColumnSpan(this._ResumeExploitation, 2);
            this.tableLayoutPanel1.Controls.Add(this._Periodes, 0, 4);
            this.tableLayoutPanel1.SetColumnSpan(this._Periodes, 2);
            this.tableLayoutPanel1.SetRowSpan(this._Periodes, 4);
            AddTitle("Signatures", 2, 4, 2);
            AddField("États financiers", this._DateSignatureDalteRio, 2, 5);
            AddField("Résolutions annuelles", this._DateSignatureResolutions, 2, 6);
            AddField("Date réelle de production", this._DateReelleProdution, 2, 7);
            this.tableLayoutPanel1.Controls.Add(this._NumerosFederaux, 0, 8);
            this.tableLayoutPanel1.SetColumnSpan(this._NumerosFederaux, 2);
            this.tableLayoutPanel1.Controls.Add(this._NumerosProvinciaux, 2, 8);
            this.tableLayoutPanel1.SetColumnSpan(this._NumerosProvinciaux, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 9;
            // 
            // _ResumeExploitation
            // 
            this._ResumeExploitation.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._ResumeExploitation.MaximumSize = new System.Drawing.Size(2000, 2000);
            this._ResumeExploitation.MinimumSize = new System.Drawing.Size(80, 20);
            this._ResumeExploitation.Multiline = true;
            this._ResumeExploitation.Name = "_ResumeExploitation";
            this._ResumeExploitation.Size = new System.Drawing.Size(298, 46);
            this._ResumeExploitation.WatermarkText = "L'entreprise exploite...";
            // 
            // _Periodes
            // 
            this._Periodes.BackColor = System.Drawing.Color.Transparent;
            this._Periodes.Margin = new System.Windows.Forms.Padding(0);
            this._Periodes.Name = "_Periodes";
            this._Periodes.Size = new System.Drawing.Size(319, 118);
            // 
            // _NumerosFederaux
            // 
            this._NumerosFederaux.Margin = new System.Windows.Forms.Padding(0);
            this._NumerosFederaux.Name = "_NumerosFederaux";
            this._NumerosFederaux.Size = new System.Drawing.Size(319, 202);
            // 
            // _NumerosProvinciaux
            // 
            this._NumerosProvinciaux.BackColor = System.Drawing.Color.Transparent;
            this._NumerosProvinciaux.Margin = new System.Windows.Forms.Padding(0);
            this._NumerosProvinciaux.Name = "_NumerosProvinciaux";
            this._NumerosProvinciaux.Size = new System.Drawing.Size(378, 210);
            // 
            // UserControlEntreprise
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "UserControlEntreprise";
            this.Size = new System.Drawing.Size(703, 570);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
