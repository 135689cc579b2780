/*
 * Shows and edits one mandate and its print options in a WinForms user control. Two controllers
 * share the work: MandatController takes the report-type, accounting and financial-statement
 * controls, and OptionsImpressionController takes the print-option check boxes and mention text.
 * The constructor creates both controllers and subscribes to ModelChanged before building the
 * controls. Only after InitializeComponent has created the controls does it pass them to the
 * controllers and set their captions. Whenever a non-null mandate is assigned, the handler points
 * the print-options controller at that mandate's MandatOptionsImpression, so callers only ever set
 * Mandat.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;

using ZENBELIO.Data.Entreprises;

using Commons.Controls;
using ZENBELIO.Controls.Common;
using ZENBELIO.Data.Controllers.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data;
using ZENBELIO.Data.Controllers.Entreprises;
using ZENBELIO.Data.Entreprises.Clients.Mandats;

namespace ZENBELIO.Controls.Entreprises.Clients.Mandat
{
    public class MandatView : System.Windows.Forms.UserControl    
    {
        /// <summary>
        /// Created once in the constructor and never replaced; both the MandatController and Mandat
        /// properties read through this instance.
        /// </summary>
        private readonly MandatController mandatController;
        /// <summary>
        /// Not exposed outside the view; its Model is set only by MandatControllerModelChanged,
        /// from the current mandate's MandatOptionsImpression.
        /// </summary>
        private readonly OptionsImpressionController optionsImpressionController;

        /// <summary>
        /// Dispose only disposes this container when it is non-null; InitializeComponent never
        /// assigns it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel4;
        private ZENBELIO.Controls.Common.RadioButtonControl _Comptable;
        private ZENBELIO.Controls.Common.RadioButtonControl _Fiscal;
        private ZENBELIO.Controls.Common.CheckBoxControl _FabicationTransformation;
        private ZENBELIO.Controls.Common.CheckBoxControl _CMV;
        private DevComponents.DotNetBar.LabelX labelX33;
        private DevComponents.DotNetBar.LabelX labelX32;
        private System.Windows.Forms.Panel panel2;
        private ZENBELIO.Controls.Common.RadioButtonControl _BalanceVerification;
        private ZENBELIO.Controls.Common.RadioButtonControl _Operation;
        private DevComponents.DotNetBar.LabelX labelX56;
        private ZENBELIO.Controls.Entreprises.Clients.Mandats.TypeRapportControl _TypeRapport;
        private System.Windows.Forms.Panel panel1;
        private ZENBELIO.Controls.Common.RadioButtonControl _Exercice;
        private ZENBELIO.Controls.Common.RadioButtonControl _Caisse;
        private System.Windows.Forms.Panel panel3;
        private ZENBELIO.Controls.Common.RadioButtonControl _Unique;
        private ZENBELIO.Controls.Common.RadioButtonControl _Multiple;
        private DevComponents.DotNetBar.LabelX labelX1;
        private ZENBELIO.Controls.Common.CheckBoxControl _MentionDalteRio;
        private ZENBELIO.Controls.Common.TextControl _MentionText;
        private ZENBELIO.Controls.Common.CheckBoxControl _MentionPageTitre;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private ZENBELIO.Controls.Common.UnderlinedLabel underlinedLabel1;
        private DevComponents.DotNetBar.LabelX labelX2;
        private DevComponents.DotNetBar.LabelX labelX3;
        private ZENBELIO.Controls.Common.UnderlinedLabel underlinedLabel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private ZENBELIO.Controls.Common.CheckBoxControl _BilanOverture;
        private ZENBELIO.Controls.Common.CheckBoxControl _ImprimerCedules;
        private ZENBELIO.Controls.Common.CheckBoxControl _ImprimerBilan;
        private ZENBELIO.Controls.Common.CheckBoxControl _ImprimerFlux;
        private ZENBELIO.Controls.Common.UnderlinedLabel underlinedLabel2;
        private ZENBELIO.Controls.Common.UnderlinedLabel underlinedLabel4;
        private ZENBELIO.Controls.Chiffrier.Regularisations.RegulAutoSettingListView regulAutoSettingListView1;
        private DevComponents.DotNetBar.LabelX labelX4;
        private System.Windows.Forms.Panel panel5;
        private ZENBELIO.Controls.Common.RadioButtonControl _EtatsNonConsolides;
        private ZENBELIO.Controls.Common.RadioButtonControl _EtatsConsolides;
        private ZENBELIO.Controls.Common.RadioButtonControl _EtatsStandards;
        private ZENBELIO.Controls.Common.RadioButtonControl _Cumules;

        public MandatController MandatController
        {
            get { return mandatController; }
        }

        /// <summary>
        /// Reads and writes go straight to the controller's Model, so this view keeps no copy of
        /// the mandate.
        /// </summary>
        public ZENBELIO.Data.Entreprises.Clients.Mandats.Mandat Mandat
        {
            get { return mandatController.Model; }
            set { mandatController.Model = value; }
        }

        public MandatView()
        {
            mandatController = new MandatController();
            // Subscribing before any Model assignment ensures that no mandate change can be missed
            // by the print-options controller.
            mandatController.ModelChanged += new EventHandler(MandatControllerModelChanged);

            optionsImpressionController = new OptionsImpressionController();

            // Every control field is null until this call, so each controller assignment and
            // caption below must come after it.
            InitializeComponent();
            
            // Assign controllers
            mandatController.TypeRapportCtrl = _TypeRapport;
            mandatController.CaisseCtrl = _Caisse;    
            mandatController.ExerciceCtrl = _Exercice;
            mandatController.BalanceVerificationCtrl = _BalanceVerification;
            mandatController.OperationCtrl = _Operation;
            mandatController.ComptableCtrl = _Comptable;
            mandatController.FiscalCtrl = _Fiscal;
            mandatController.FabricationTransformationCtrl = _FabicationTransformation;
            mandatController.CmvCtrl = _CMV;
            mandatController.ComptableUniqueCtrl = _Unique;
            mandatController.ComptableMultipleCtrl = _Multiple;
            mandatController.EtatsStandardCtrl = _EtatsStandards;
            mandatController.EtatsConsolidesCtrl = _EtatsConsolides;
            mandatController.EtatsNonConsolidesCtrl = _EtatsNonConsolides;
            mandatController.EtatsCumulesCtrl = _Cumules;

            // These seven controls go to the print-options controller, not to MandatController,
            // because the handler retargets that controller to the mandate's
            // MandatOptionsImpression.
            optionsImpressionController.BilanOuvertureCtrl = _BilanOverture;             
            optionsImpressionController.CeduleFiscaleProvEqualsFedCtrl = _ImprimerCedules;
            optionsImpressionController.ImprimerBilanCtrl = _ImprimerBilan;
            optionsImpressionController.ImprimerFluxCtrl = _ImprimerFlux;
            optionsImpressionController.MentionDalteRioCtrl = _MentionDalteRio;
            optionsImpressionController.MentionPageTitreCtrl = _MentionPageTitre;
            optionsImpressionController.MentionTextCtrl = _MentionText;

            // These captions replace the "checkBoxX1" placeholder text that InitializeComponent
            // gives the check boxes; they only take effect because they run after it.
            _MentionPageTitre.Text = "Page titre";
            _MentionDalteRio.Text = "États financiers";

            _BilanOverture.Text = "Bilan d'ouverture";
            _ImprimerBilan.Text = "Bilan";
            _ImprimerFlux.Text = "Flux";
            _ImprimerCedules.Text = "Cédules fiscales";

            
            _Exercice.Text = "Exercice";
            _Caisse.Text = "Caisse";
            _Operation.Text = "Opération";
            _BalanceVerification.Text = "Balance de vérification";
            _Comptable.Text = "Comptable";
            _Fiscal.Text = "Fiscal";
            _FabicationTransformation.Text = "Fabrication / Transformation";
            _CMV.Text = "Entreprise avec CMV";
            _Unique.Text = "Singulier (je)";
            _Multiple.Text = "Pluriel (nous)";
            _EtatsStandards.Text = "Standard";
            _EtatsConsolides.Text = "Consolidés";
            _EtatsNonConsolides.Text = "Non consolidés";
            _Cumules.Text = "Cumulés";
        }

        /// <summary>
        /// When the new model is null, the print-options controller is left pointing at the
        /// previous mandate's options rather than being cleared.
        /// </summary>
        private void MandatControllerModelChanged(object sender, EventArgs e)
        {
            if (this.mandatController.Model != null)
            {
                this.optionsImpressionController.Model = this.mandatController.Model.MandatOptionsImpression;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // When called from a finalizer, disposing is false and only the base cleanup runs.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds two tables docked to the top: a header with the report-type selector, then the
        /// grid of accounting choices, the États and Mention columns, and the automatic-entries
        /// list. tableLayoutPanel2 is added before tableLayoutPanel1, and WinForms docks the
        /// last-added control first, so the header ends up on top; swapping the Add calls would
        /// swap the two tables. The Checked values give the defaults: Exercice, Balance de
        /// vérification, Comptable, Singulier, Standard, Bilan, Flux and Cédules start checked.
        /// Each Suspend/ResumeLayout pair defers layout until every property is set.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MandatView));
            this.panel4 = new System.Windows.Forms.Panel();
            this._Comptable = new ZENBELIO.Controls.Common.RadioButtonControl();
            this._Fiscal = new ZENBELIO.Controls.Common.RadioButtonControl();
            this.labelX33 = new DevComponents.DotNetBar.LabelX();
            this.labelX32 = new DevComponents.DotNetBar.LabelX();
            this.panel2 = new System.Windows.Forms.Panel();
            this._BalanceVerification = new ZENBELIO.Controls.Common.RadioButtonControl();
            this._Operation = new ZENBELIO.Controls.Common.RadioButtonControl();
            this.labelX56 = new DevComponents.DotNetBar.LabelX();
            this.panel1 = new System.Windows.Forms.Panel();
            this._Exercice = new ZENBELIO.Controls.Common.RadioButtonControl();
            this._Caisse = new ZENBELIO.Controls.Common.RadioButtonControl();
            this.panel3 = new System.Windows.Forms.Panel();
            this._Unique = new ZENBELIO.Controls.Common.RadioButtonControl();
            this._Multiple = new ZENBELIO.Controls.Common.RadioButtonControl();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this._MentionText = new ZENBELIO.Controls.Common.TextControl();
            this._MentionPageTitre = new ZENBELIO.Controls.Common.CheckBoxControl();
            this._MentionDalteRio = new ZENBELIO.Controls.Common.CheckBoxControl();
            this.underlinedLabel3 = new ZENBELIO.Controls.Common.UnderlinedLabel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._TypeRapport = new ZENBELIO.Controls.Entreprises.Clients.Mandats.TypeRapportControl();
            this.underlinedLabel1 = new ZENBELIO.Controls.Common.UnderlinedLabel();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.regulAutoSettingListView1 = new ZENBELIO.Controls.Chiffrier.Regularisations.RegulAutoSettingListView();
            this.underlinedLabel4 = new ZENBELIO.Controls.Common.UnderlinedLabel();
            this._CMV = new ZENBELIO.Controls.Common.CheckBoxControl();
            this._FabicationTransformation = new ZENBELIO.Controls.Common.CheckBoxControl();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.panel5 = new System.Windows.Forms.Panel();
            this._Cumules = new ZENBELIO.Controls.Common.RadioButtonControl();
            this._EtatsNonConsolides = new ZENBELIO.Controls.Common.RadioButtonControl();
            this._EtatsConsolides = new ZENBELIO.Controls.Common.RadioButtonControl();
            this._EtatsStandards = new ZENBELIO.Controls.Common.RadioButtonControl();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this._BilanOverture = new ZENBELIO.Controls.Common.CheckBoxControl();
            this._ImprimerCedules = new ZENBELIO.Controls.Common.CheckBoxControl();
            this._ImprimerBilan = new ZENBELIO.Controls.Common.CheckBoxControl();
            this._ImprimerFlux = new ZENBELIO.Controls.Common.CheckBoxControl();
            this.underlinedLabel2 = new ZENBELIO.Controls.Common.UnderlinedLabel();
            this.panel4.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel5.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel4
            // 
            this.panel4.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.panel4.Controls.Add(this._Comptable);
            this.panel4.Controls.Add(this._Fiscal);
            this.panel4.Location = new System.Drawing.Point(144, 69);
            this.panel4.Margin = new System.Windows.Forms.Padding(0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(215, 23);
            this.panel4.TabIndex = 7;
            // 
            // _Comptable
            // 
            this._Comptable.AutoSize = true;
            this._Comptable.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._Comptable.Checked = true;
            this._Comptable.Location = new System.Drawing.Point(0, 3);
            this._Comptable.Margin = new System.Windows.Forms.Padding(4);
            this._Comptable.MaximumSize = new System.Drawing.Size(2000, 20);
            this._Comptable.MinimumSize = new System.Drawing.Size(80, 20);
            this._Comptable.Name = "_Comptable";
            this._Comptable.Size = new System.Drawing.Size(84, 20);
            this._Comptable.TabIndex = 8;
            // 
            // _Fiscal
            // 
            this._Fiscal.AutoSize = true;
            this._Fiscal.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._Fiscal.Checked = false;
            this._Fiscal.Location = new System.Drawing.Point(136, 3);
            this._Fiscal.Margin = new System.Windows.Forms.Padding(4);
            this._Fiscal.MaximumSize = new System.Drawing.Size(2000, 20);
            this._Fiscal.MinimumSize = new System.Drawing.Size(80, 20);
            this._Fiscal.Name = "_Fiscal";
            this._Fiscal.Size = new System.Drawing.Size(84, 20);
            this._Fiscal.TabIndex = 9;
            // 
            // labelX33
            // 
            this.labelX33.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelX33.AutoSize = true;
            this.labelX33.BackgroundStyle.Class = "";
            this.labelX33.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX33.Location = new System.Drawing.Point(20, 123);
            this.labelX33.Margin = new System.Windows.Forms.Padding(20, 5, 3, 3);
            this.labelX33.Name = "labelX33";
            this.labelX33.Size = new System.Drawing.Size(34, 15);
            this.labelX33.TabIndex = 100;
            this.labelX33.Text = "Autres";
            // 
            // labelX32
            // 
            this.labelX32.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelX32.AutoSize = true;
            this.labelX32.BackgroundStyle.Class = "";
            this.labelX32.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX32.Location = new System.Drawing.Point(20, 50);
            this.labelX32.Margin = new System.Windows.Forms.Padding(20, 4, 3, 3);
            this.labelX32.Name = "labelX32";
            this.labelX32.Size = new System.Drawing.Size(104, 15);
            this.labelX32.TabIndex = 99;
            this.labelX32.Text = "Type de comptabilité";
            // 
            // panel2
            // 
            this.panel2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.panel2.Controls.Add(this._BalanceVerification);
            this.panel2.Controls.Add(this._Operation);
            this.panel2.Location = new System.Drawing.Point(144, 46);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(215, 23);
            this.panel2.TabIndex = 4;
            // 
            // _BalanceVerification
            // 
            this._BalanceVerification.AutoSize = true;
            this._BalanceVerification.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._BalanceVerification.Checked = true;
            this._BalanceVerification.Location = new System.Drawing.Point(0, 3);
            this._BalanceVerification.Margin = new System.Windows.Forms.Padding(4);
            this._BalanceVerification.MaximumSize = new System.Drawing.Size(2000, 20);
            this._BalanceVerification.MinimumSize = new System.Drawing.Size(80, 20);
            this._BalanceVerification.Name = "_BalanceVerification";
            this._BalanceVerification.Size = new System.Drawing.Size(84, 20);
            this._BalanceVerification.TabIndex = 5;
            // 
            // _Operation
            // 
            this._Operation.AutoSize = true;
            this._Operation.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._Operation.Checked = false;
            this._Operation.Location = new System.Drawing.Point(136, 3);
            this._Operation.Margin = new System.Windows.Forms.Padding(4);
            this._Operation.MaximumSize = new System.Drawing.Size(2000, 20);
            this._Operation.MinimumSize = new System.Drawing.Size(80, 20);
            this._Operation.Name = "_Operation";
            this._Operation.Size = new System.Drawing.Size(84, 20);
            this._Operation.TabIndex = 6;
            // 
            // labelX56
            // 
            this.labelX56.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelX56.AutoSize = true;
            this.labelX56.BackgroundStyle.Class = "";
            this.labelX56.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX56.Location = new System.Drawing.Point(20, 73);
            this.labelX56.Margin = new System.Windows.Forms.Padding(20, 4, 3, 3);
            this.labelX56.Name = "labelX56";
            this.labelX56.Size = new System.Drawing.Size(114, 15);
            this.labelX56.TabIndex = 103;
            this.labelX56.Text = "Amortissement cumulé";
            // 
            // panel1
            // 
            this.panel1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.panel1.Controls.Add(this._Exercice);
            this.panel1.Controls.Add(this._Caisse);
            this.panel1.Location = new System.Drawing.Point(144, 23);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(215, 23);
            this.panel1.TabIndex = 1;
            // 
            // _Exercice
            // 
            this._Exercice.AutoSize = true;
            this._Exercice.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._Exercice.Checked = true;
            this._Exercice.Location = new System.Drawing.Point(0, 3);
            this._Exercice.Margin = new System.Windows.Forms.Padding(4);
            this._Exercice.MaximumSize = new System.Drawing.Size(2000, 20);
            this._Exercice.MinimumSize = new System.Drawing.Size(80, 20);
            this._Exercice.Name = "_Exercice";
            this._Exercice.Size = new System.Drawing.Size(84, 20);
            this._Exercice.TabIndex = 2;
            // 
            // _Caisse
            // 
            this._Caisse.AutoSize = true;
            this._Caisse.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._Caisse.Checked = false;
            this._Caisse.Location = new System.Drawing.Point(136, 3);
            this._Caisse.Margin = new System.Windows.Forms.Padding(4);
            this._Caisse.MaximumSize = new System.Drawing.Size(2000, 20);
            this._Caisse.MinimumSize = new System.Drawing.Size(80, 20);
            this._Caisse.Name = "_Caisse";
            this._Caisse.Size = new System.Drawing.Size(84, 20);
            this._Caisse.TabIndex = 3;
            // 
            // panel3
            // 
            this.panel3.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.panel3.Controls.Add(this._Unique);
            this.panel3.Controls.Add(this._Multiple);
            this.panel3.Location = new System.Drawing.Point(144, 0);
            this.panel3.Margin = new System.Windows.Forms.Padding(0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(221, 23);
            this.panel3.TabIndex = 10;
            // 
            // _Unique
            // 
            this._Unique.AutoSize = true;
            this._Unique.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._Unique.Checked = true;
            this._Unique.Location = new System.Drawing.Point(0, 3);
            this._Unique.Margin = new System.Windows.Forms.Padding(4);
            this._Unique.MaximumSize = new System.Drawing.Size(2000, 20);
            this._Unique.MinimumSize = new System.Drawing.Size(80, 20);
            this._Unique.Name = "_Unique";
            this._Unique.Size = new System.Drawing.Size(84, 20);
            this._Unique.TabIndex = 8;
            // 
            // _Multiple
            // 
            this._Multiple.AutoSize = true;
            this._Multiple.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._Multiple.Checked = false;
            this._Multiple.Location = new System.Drawing.Point(136, 3);
            this._Multiple.Margin = new System.Windows.Forms.Padding(4);
            this._Multiple.MaximumSize = new System.Drawing.Size(2000, 20);
            this._Multiple.MinimumSize = new System.Drawing.Size(80, 20);
            this._Multiple.Name = "_Multiple";
            this._Multiple.Size = new System.Drawing.Size(84, 20);
            this._Multiple.TabIndex = 9;
            // 
            // labelX1
            // 
            this.labelX1.AutoSize = true;
            this.labelX1.BackgroundStyle.Class = "";
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX1.Location = new System.Drawing.Point(20, 4);
            this.labelX1.Margin = new System.Windows.Forms.Padding(20, 4, 3, 3);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(72, 15);
            this.labelX1.TabIndex = 111;
            this.labelX1.Text = "Dénominateur";
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.ColumnCount = 1;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.Controls.Add(this._MentionText, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this._MentionPageTitre, 0, 3);
            this.tableLayoutPanel4.Controls.Add(this._MentionDalteRio, 0, 2);
            this.tableLayoutPanel4.Controls.Add(this.underlinedLabel3, 0, 0);
            this.tableLayoutPanel4.Location = new System.Drawing.Point(146, 162);
            this.tableLayoutPanel4.Margin = new System.Windows.Forms.Padding(2);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 5;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 16F));
            this.tableLayoutPanel4.Size = new System.Drawing.Size(120, 125);
            this.tableLayoutPanel4.TabIndex = 22;
            // 
            // _MentionText
            // 
            this._MentionText.AcceptsTab = false;
            this._MentionText.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this._MentionText.Location = new System.Drawing.Point(3, 28);
            this._MentionText.MaximumSize = new System.Drawing.Size(2000, 20);
            this._MentionText.MinimumSize = new System.Drawing.Size(30, 20);
            this._MentionText.Multiline = false;
            this._MentionText.Name = "_MentionText";
            this._MentionText.ReadOnly = false;
            this._MentionText.Size = new System.Drawing.Size(115, 20);
            this._MentionText.TabIndex = 19;
            this._MentionText.WatermarkText = "Texte";
            // 
            // _MentionPageTitre
            // 
            this._MentionPageTitre.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._MentionPageTitre.AutoSize = true;
            this._MentionPageTitre.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._MentionPageTitre.Checked = false;
            this._MentionPageTitre.Location = new System.Drawing.Point(3, 75);
            this._MentionPageTitre.MaximumSize = new System.Drawing.Size(2000, 20);
            this._MentionPageTitre.MinimumSize = new System.Drawing.Size(73, 14);
            this._MentionPageTitre.Name = "_MentionPageTitre";
            this._MentionPageTitre.Size = new System.Drawing.Size(84, 15);
            this._MentionPageTitre.TabIndex = 21;
            this._MentionPageTitre.Text = "checkBoxX1";
            // 
            // _MentionDalteRio
            // 
            this._MentionDalteRio.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._MentionDalteRio.AutoSize = true;
            this._MentionDalteRio.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._MentionDalteRio.Checked = false;
            this._MentionDalteRio.Location = new System.Drawing.Point(3, 54);
            this._MentionDalteRio.MaximumSize = new System.Drawing.Size(2000, 20);
            this._MentionDalteRio.MinimumSize = new System.Drawing.Size(73, 14);
            this._MentionDalteRio.Name = "_MentionDalteRio";
            this._MentionDalteRio.Size = new System.Drawing.Size(84, 15);
            this._MentionDalteRio.TabIndex = 20;
            this._MentionDalteRio.Text = "checkBoxX1";
            // 
            // underlinedLabel3
            // 
            this.underlinedLabel3.BackgroundStyle.Class = "";
            this.underlinedLabel3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.underlinedLabel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.underlinedLabel3.Location = new System.Drawing.Point(3, 3);
            this.underlinedLabel3.Name = "underlinedLabel3";
            this.underlinedLabel3.Size = new System.Drawing.Size(115, 19);
            this.underlinedLabel3.TabIndex = 22;
            this.underlinedLabel3.Text = "Mention";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 144F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 213F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 69F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 191F));
            this.tableLayoutPanel1.Controls.Add(this._TypeRapport, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.underlinedLabel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelX2, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(617, 53);
            this.tableLayoutPanel1.TabIndex = 111;
            // 
            // _TypeRapport
            // 
            this._TypeRapport.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tableLayoutPanel1.SetColumnSpan(this._TypeRapport, 2);
            this._TypeRapport.Location = new System.Drawing.Point(144, 29);
            this._TypeRapport.Margin = new System.Windows.Forms.Padding(0);
            this._TypeRapport.MaximumSize = new System.Drawing.Size(2000, 20);
            this._TypeRapport.MinimumSize = new System.Drawing.Size(80, 20);
            this._TypeRapport.Name = "_TypeRapport";
            this._TypeRapport.Size = new System.Drawing.Size(282, 20);
            this._TypeRapport.TabIndex = 0;
            this._TypeRapport.TypeRapport = ZENBELIO.Data.Entreprises.Clients.Mandats.TypeRapport.Avis_Au_Lecteur;
            this._TypeRapport.TypeRapportProvider = null;
            // 
            // underlinedLabel1
            // 
            this.underlinedLabel1.BackgroundStyle.Class = "";
            this.underlinedLabel1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.tableLayoutPanel1.SetColumnSpan(this.underlinedLabel1, 4);
            this.underlinedLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.underlinedLabel1.Image = (System.Drawing.Image)resources.GetObject("underlinedLabel1.Image");
            this.underlinedLabel1.Location = new System.Drawing.Point(3, 3);
            this.underlinedLabel1.Name = "underlinedLabel1";
            this.underlinedLabel1.Size = new System.Drawing.Size(611, 19);
            this.underlinedLabel1.TabIndex = 112;
            this.underlinedLabel1.Text = "Informations sur la mandat";
            // 
            // labelX2
            // 
            this.labelX2.AutoSize = true;
            this.labelX2.BackgroundStyle.Class = "";
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX2.Location = new System.Drawing.Point(20, 30);
            this.labelX2.Margin = new System.Windows.Forms.Padding(20, 5, 3, 3);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(80, 15);
            this.labelX2.TabIndex = 113;
            this.labelX2.Text = "Type de rapport";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 4;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 144F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 221F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 124F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 128F));
            this.tableLayoutPanel2.Controls.Add(this.regulAutoSettingListView1, 0, 9);
            this.tableLayoutPanel2.Controls.Add(this.underlinedLabel4, 0, 8);
            this.tableLayoutPanel2.Controls.Add(this.panel1, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.panel3, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.labelX1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.panel2, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.labelX32, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this._CMV, 1, 6);
            this.tableLayoutPanel2.Controls.Add(this._FabicationTransformation, 1, 5);
            this.tableLayoutPanel2.Controls.Add(this.panel4, 1, 3);
            this.tableLayoutPanel2.Controls.Add(this.labelX56, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.labelX33, 0, 5);
            this.tableLayoutPanel2.Controls.Add(this.labelX3, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.labelX4, 0, 4);
            this.tableLayoutPanel2.Controls.Add(this.panel5, 1, 4);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel3, 0, 7);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel4, 1, 7);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 53);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 10;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.Size = new System.Drawing.Size(617, 378);
            this.tableLayoutPanel2.TabIndex = 111;
            // 
            // regulAutoSettingListView1
            // 
            this.tableLayoutPanel2.SetColumnSpan(this.regulAutoSettingListView1, 4);
            this.regulAutoSettingListView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.regulAutoSettingListView1.Location = new System.Drawing.Point(4, 318);
            this.regulAutoSettingListView1.Margin = new System.Windows.Forms.Padding(4);
            this.regulAutoSettingListView1.Name = "regulAutoSettingListView1";
            this.regulAutoSettingListView1.Size = new System.Drawing.Size(609, 58);
            this.regulAutoSettingListView1.TabIndex = 114;
            // 
            // underlinedLabel4
            // 
            this.underlinedLabel4.BackgroundStyle.Class = "";
            this.underlinedLabel4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.tableLayoutPanel2.SetColumnSpan(this.underlinedLabel4, 4);
            this.underlinedLabel4.Image = (System.Drawing.Image)resources.GetObject("underlinedLabel4.Image");
            this.underlinedLabel4.Location = new System.Drawing.Point(3, 292);
            this.underlinedLabel4.Name = "underlinedLabel4";
            this.underlinedLabel4.Size = new System.Drawing.Size(611, 14);
            this.underlinedLabel4.TabIndex = 113;
            this.underlinedLabel4.Text = "Écritures automatiques";
            // 
            // _CMV
            // 
            this._CMV.AutoSize = true;
            this._CMV.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._CMV.Checked = false;
            this._CMV.Location = new System.Drawing.Point(144, 143);
            this._CMV.Margin = new System.Windows.Forms.Padding(0, 2, 2, 2);
            this._CMV.MaximumSize = new System.Drawing.Size(2000, 20);
            this._CMV.MinimumSize = new System.Drawing.Size(73, 14);
            this._CMV.Name = "_CMV";
            this._CMV.Size = new System.Drawing.Size(84, 15);
            this._CMV.TabIndex = 11;
            this._CMV.Text = "checkBoxX1";
            // 
            // _FabicationTransformation
            // 
            this._FabicationTransformation.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._FabicationTransformation.AutoSize = true;
            this._FabicationTransformation.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._FabicationTransformation.Checked = false;
            this._FabicationTransformation.Location = new System.Drawing.Point(144, 122);
            this._FabicationTransformation.Margin = new System.Windows.Forms.Padding(0, 2, 2, 2);
            this._FabicationTransformation.MaximumSize = new System.Drawing.Size(2000, 20);
            this._FabicationTransformation.MinimumSize = new System.Drawing.Size(73, 14);
            this._FabicationTransformation.Name = "_FabicationTransformation";
            this._FabicationTransformation.Size = new System.Drawing.Size(84, 15);
            this._FabicationTransformation.TabIndex = 10;
            this._FabicationTransformation.Text = "checkBoxX1";
            // 
            // labelX3
            // 
            this.labelX3.AutoSize = true;
            this.labelX3.BackgroundStyle.Class = "";
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX3.Location = new System.Drawing.Point(20, 27);
            this.labelX3.Margin = new System.Windows.Forms.Padding(20, 4, 3, 3);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(122, 15);
            this.labelX3.TabIndex = 115;
            this.labelX3.Text = "Méthode de comptabilité";
            // 
            // labelX4
            // 
            this.labelX4.AutoSize = true;
            this.labelX4.BackgroundStyle.Class = "";
            this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX4.Location = new System.Drawing.Point(20, 96);
            this.labelX4.Margin = new System.Windows.Forms.Padding(20, 4, 3, 3);
            this.labelX4.Name = "labelX4";
            this.labelX4.Size = new System.Drawing.Size(112, 15);
            this.labelX4.TabIndex = 116;
            this.labelX4.Text = "Type d'états financiers";
            // 
            // panel5
            // 
            this.panel5.AutoSize = true;
            this.tableLayoutPanel2.SetColumnSpan(this.panel5, 3);
            this.panel5.Controls.Add(this._Cumules);
            this.panel5.Controls.Add(this._EtatsNonConsolides);
            this.panel5.Controls.Add(this._EtatsConsolides);
            this.panel5.Controls.Add(this._EtatsStandards);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel5.Location = new System.Drawing.Point(144, 92);
            this.panel5.Margin = new System.Windows.Forms.Padding(0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(473, 26);
            this.panel5.TabIndex = 117;
            // 
            // _Cumules
            // 
            this._Cumules.AutoSize = true;
            this._Cumules.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._Cumules.Checked = false;
            this._Cumules.Location = new System.Drawing.Point(385, 3);
            this._Cumules.MaximumSize = new System.Drawing.Size(2000, 20);
            this._Cumules.MinimumSize = new System.Drawing.Size(80, 20);
            this._Cumules.Name = "_Cumules";
            this._Cumules.Size = new System.Drawing.Size(84, 20);
            this._Cumules.TabIndex = 3;
            // 
            // _EtatsNonConsolides
            // 
            this._EtatsNonConsolides.AutoSize = true;
            this._EtatsNonConsolides.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._EtatsNonConsolides.Checked = false;
            this._EtatsNonConsolides.Location = new System.Drawing.Point(259, 3);
            this._EtatsNonConsolides.MaximumSize = new System.Drawing.Size(2000, 20);
            this._EtatsNonConsolides.MinimumSize = new System.Drawing.Size(80, 20);
            this._EtatsNonConsolides.Name = "_EtatsNonConsolides";
            this._EtatsNonConsolides.Size = new System.Drawing.Size(84, 20);
            this._EtatsNonConsolides.TabIndex = 2;
            // 
            // _EtatsConsolides
            // 
            this._EtatsConsolides.AutoSize = true;
            this._EtatsConsolides.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._EtatsConsolides.Checked = false;
            this._EtatsConsolides.Location = new System.Drawing.Point(137, 3);
            this._EtatsConsolides.MaximumSize = new System.Drawing.Size(2000, 20);
            this._EtatsConsolides.MinimumSize = new System.Drawing.Size(80, 20);
            this._EtatsConsolides.Name = "_EtatsConsolides";
            this._EtatsConsolides.Size = new System.Drawing.Size(84, 20);
            this._EtatsConsolides.TabIndex = 1;
            // 
            // _EtatsStandards
            // 
            this._EtatsStandards.AutoSize = true;
            this._EtatsStandards.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._EtatsStandards.Checked = true;
            this._EtatsStandards.Location = new System.Drawing.Point(-1, 3);
            this._EtatsStandards.MaximumSize = new System.Drawing.Size(2000, 20);
            this._EtatsStandards.MinimumSize = new System.Drawing.Size(80, 20);
            this._EtatsStandards.Name = "_EtatsStandards";
            this._EtatsStandards.Size = new System.Drawing.Size(84, 20);
            this._EtatsStandards.TabIndex = 0;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 1;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel3.Controls.Add(this._BilanOverture, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this._ImprimerCedules, 0, 4);
            this.tableLayoutPanel3.Controls.Add(this._ImprimerBilan, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this._ImprimerFlux, 0, 3);
            this.tableLayoutPanel3.Controls.Add(this.underlinedLabel2, 0, 0);
            this.tableLayoutPanel3.Location = new System.Drawing.Point(2, 162);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(2);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 6;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 16F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(120, 125);
            this.tableLayoutPanel3.TabIndex = 20;
            // 
            // _BilanOverture
            // 
            this._BilanOverture.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._BilanOverture.AutoSize = true;
            this._BilanOverture.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._BilanOverture.Checked = false;
            this._BilanOverture.Location = new System.Drawing.Point(3, 28);
            this._BilanOverture.MaximumSize = new System.Drawing.Size(2000, 20);
            this._BilanOverture.MinimumSize = new System.Drawing.Size(73, 14);
            this._BilanOverture.Name = "_BilanOverture";
            this._BilanOverture.Size = new System.Drawing.Size(114, 15);
            this._BilanOverture.TabIndex = 16;
            this._BilanOverture.Text = "checkBoxX1";
            // 
            // _ImprimerCedules
            // 
            this._ImprimerCedules.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._ImprimerCedules.AutoSize = true;
            this._ImprimerCedules.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._ImprimerCedules.Checked = true;
            this._ImprimerCedules.Location = new System.Drawing.Point(3, 91);
            this._ImprimerCedules.MaximumSize = new System.Drawing.Size(2000, 20);
            this._ImprimerCedules.MinimumSize = new System.Drawing.Size(73, 14);
            this._ImprimerCedules.Name = "_ImprimerCedules";
            this._ImprimerCedules.Size = new System.Drawing.Size(114, 15);
            this._ImprimerCedules.TabIndex = 19;
            this._ImprimerCedules.Text = "checkBoxX1";
            // 
            // _ImprimerBilan
            // 
            this._ImprimerBilan.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._ImprimerBilan.AutoSize = true;
            this._ImprimerBilan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._ImprimerBilan.Checked = true;
            this._ImprimerBilan.Location = new System.Drawing.Point(3, 49);
            this._ImprimerBilan.MaximumSize = new System.Drawing.Size(2000, 20);
            this._ImprimerBilan.MinimumSize = new System.Drawing.Size(73, 14);
            this._ImprimerBilan.Name = "_ImprimerBilan";
            this._ImprimerBilan.Size = new System.Drawing.Size(114, 15);
            this._ImprimerBilan.TabIndex = 17;
            this._ImprimerBilan.Text = "checkBoxX1";
            // 
            // _ImprimerFlux
            // 
            this._ImprimerFlux.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._ImprimerFlux.AutoSize = true;
            this._ImprimerFlux.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._ImprimerFlux.Checked = true;
            this._ImprimerFlux.Location = new System.Drawing.Point(3, 70);
            this._ImprimerFlux.MaximumSize = new System.Drawing.Size(2000, 20);
            this._ImprimerFlux.MinimumSize = new System.Drawing.Size(73, 14);
            this._ImprimerFlux.Name = "_ImprimerFlux";
            this._ImprimerFlux.Size = new System.Drawing.Size(114, 15);
            this._ImprimerFlux.TabIndex = 18;
            this._ImprimerFlux.Text = "checkBoxX1";
            // 
            // underlinedLabel2
            // 
            this.underlinedLabel2.BackgroundStyle.Class = "";
            this.underlinedLabel2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.underlinedLabel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.underlinedLabel2.Location = new System.Drawing.Point(3, 3);
            this.underlinedLabel2.Name = "underlinedLabel2";
            this.underlinedLabel2.Size = new System.Drawing.Size(114, 19);
            this.underlinedLabel2.TabIndex = 20;
            this.underlinedLabel2.Text = "États";
            // 
            // MandatView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanel2);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "MandatView";
            this.Size = new System.Drawing.Size(617, 433);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
