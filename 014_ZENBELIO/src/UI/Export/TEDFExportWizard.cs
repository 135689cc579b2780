/*
 * Runs a multi-page Windows Forms wizard that collects export options and then runs the export
 * through the export manager. The pages are panels stacked in one container, and only one is
 * visible at a time. Two linked lists of panels set the order that Next and Previous walk, and the
 * DataType flags chosen on the first page decide whether those lists are chained together or
 * skipped. Diagnostics run once at construction, and their errors are listed on both validation
 * pages. On Next from the end page, control values are copied into the shared parameters object
 * and the client, the export runs with a retry prompt on I/O errors, and a summary page lets the
 * user open or copy the produced file paths.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using ZENBELIO.Controls.Common;
using ZENBELIO.Core.Diagnostics;
using ZENBELIO.Core.ImportExport.Export.TEDF;
using ZENBELIO.Data.Agricole;
using ZENBELIO.Data.Controllers.Common;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Export.TEDF.Wizard;
using ZENBELIO.Managers;

namespace ZENBELIO.UI.Export
{
    /// <summary>
    /// Wizard to launch a Revenusdepenses / Stocks export operation.
    /// </summary>
    public class TEDFExportWizard : Form
    {
        /// <summary>
        /// Possible routes (sequences) of panels (stages) for the form. Routes determine the order in which various panels are displayed to the user.
        /// </summary>
        private readonly LinkedList<Panel> tedfRoute = new LinkedList<Panel>();

        /// <summary>
        /// Agricultural pages in order. When the A flag is set, MoveStage jumps from the end of
        /// tedfRoute to this list's first node. When the E flag is set, it jumps from this list's
        /// first node back to tedfRoute's last.
        /// </summary>
        private readonly LinkedList<Panel> agriRoute = new LinkedList<Panel>();

        /// <summary>
        /// Client for which definition must be documented.
        /// </summary>
        private readonly IEntrepriseClient client;

        /// <summary>
        /// Agricultural information of the client.
        /// </summary>
        private readonly RenseignementsAgri renseignementsAgri;

        /// <summary>
        /// Root directory of the current client year containing fiscal information.
        /// </summary>
        private readonly string clientYearDataDir;

        /// <summary>
        /// Current year of the client's files.
        /// </summary>
        private readonly string currentYear;

        /// <summary>
        /// Following year of the client's files.
        /// </summary>
        private readonly string nextYear;

        /// <summary>
        /// Export parameters.
        /// </summary>
        private readonly TEDFExportParams parameters;

        /// <summary>
        /// Supplies the parameters, runs the export, and afterwards exposes the PDF and XML paths
        /// read by the final page buttons.
        /// </summary>
        private readonly ExportManager exportManager;

        private readonly DiagnosticManager diagnosticManager;

        /// <summary>
        /// Provides the equations printing action used on the final page.
        /// </summary>
        private readonly IGEFActionManager actionManager;

        /// <summary>
        /// Panel on screen now. ShowPanel hides it before showing another page. It starts null, so
        /// the first ShowPanel call hides nothing.
        /// </summary>
        private Panel currentPanel;

        /// <summary>
        /// Route node of the visible page, or null while a page outside both routes is showing
        /// (start, end). MoveStage branches on this null to decide whether to walk a route or to
        /// enter or leave one.
        /// </summary>
        private LinkedListNode<Panel> currentStage;

        private IContainer components;
        /// <summary>
        /// The controls below are created and placed by InitializeComponent. The _Stage_ panels and
        /// panelStageFinal are the wizard pages, and each fills the same container, panel3.
        /// </summary>
        private Button _Cancel;
        private Button _Next;
        private Button _Previous;
        private FlowLayoutPanel flowLayoutPanel1;
        private Panel _Stage_Start;
        private Panel panel1;
        private RadioButton _Generate_E;
        private RadioButton _Generate_EA;
        private RadioButton _Generate_A;
        private Label label1;
        private Label label2;
        private Panel panel2;
        private RadioButton _Generate_N;
        private RadioButton _Generate_M;
        private Label label3;
        private Panel _Stage_TEDF_2;
        private Label label6;
        private Panel _Stage_TEDF_1;
        private ListBox _ValidationsTEDF;
        private Label label5;
        private Label label4;
        private PathControl _PDFPath;
        private Label label7;
        private Label label9;
        private Label label10;
        private Label label11;
        private Panel _Stage_AGRI_1;
        private Label label13;
        private Label label14;
        private Label label15;
        private Panel _Stage_AGRI_Supp_1;
        private Label labelQuestion1;
        private Label label19;
        private TextBox _CodeAuth;
        private Label label16;
        private TextBox _NoFADQ;
        private TabControl _Catastrophes;
        private TabPage tabPage1;
        private TableLayoutPanel tableLayoutPanel1;
        private TextBox _UPProductions;
        private Label label12;
        private CheckedListBox _CausesUP;
        private TabPage tabPage2;
        private TextBox _UPExplications;
        private Label label17;
        private CheckedListBox _RevDepCauses;
        private TableLayoutPanel tableLayoutPanel2;
        private TextBox _RevDepExplications;
        private TextBox _RevDepProductions;
        private Label label20;
        private Label label21;
        private Panel _Stage_AGRI_Supp_2;
        private Label label27;
        private Panel panel8;
        private RadioButton radioButton2;
        private RadioButton _CatastropheOui;
        private Panel _Stage_AGRI_Supp_3;
        private Label labelQuestion4;
        private Label label31;
        private Panel panel10;
        private Panel panel11;
        private Label label25;
        private VenteHorsQuebecItem venteHorsQuebecItem1;
        private Label label28;
        private Panel _Stage_AGRI_Supp_4;
        private Label labelQuestion5;
        private Label label34;
        private Panel panel9;
        private CheckBox _Avoine;
        private CheckBox _Soya;
        private CheckBox _Orge;
        private CheckBox _Mais;
        private CheckBox _BlePanifiable;
        private CheckBox _Ble;
        private Panel _Stage_AGRI_2;
        private ListBox _ValidationsAGRI;
        private Label label29;
        private Label label32;
        private Label label35;
        private Panel _Stage_End;
        private Label label37;
        private Label label36;
        private Label label38;
        private CheckBox _OpenFADQ;
        private PathControl _XMLPath;
        private Panel panel3;
        private TableLayoutPanel tableLayoutPanel3;
        private CheckBox _ShowEQs;
        private TableLayoutPanel tableLayoutPanel4;
        private CheckBox _ShowStocks;
        private CheckBox _ShowRevDep;
        private Button buttonTerminer;
        private Panel panelStageFinal;
        private Panel panelEquations;
        private Label label41;
        private Button buttonConsulterEquations;
        private Panel panelFichierXml;
        private Label label42;
        private Button buttonConsulterFichierXml;
        private Button buttonCopierFichierXml;
        private Panel panelDalteRio;
        private Label label40;
        private Button buttonConsulterDalteRio;
        private Button buttonCopierDalteRio;
        private Label label8;
        private Label label39;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private Panel panelQuestion3_Modif;
        private Panel panel6;
        private RadioButton radioButton7;
        private RadioButton _CessationOui;
        private DateControl _DateFin;
        private Label label23;
        private Label labelQuestion3_Modif;
        private Panel panelQuestion2_Modif;
        private Panel panel5;
        private CheckBox checkBoxNextYear_Modif;
        private CheckBox checkBoxCurrentYear_Modif;
        private Label label24;
        private Panel panel7;
        private RadioButton radioButton5;
        private RadioButton _ModifOui;
        private Label labelQuestion2_Modif;

        /// <summary>
        /// Initializes a new instance of the <see cref="TEDFExportWizard"/> class.
        /// </summary>
        /// <remarks>Visual constructor only. Main constructor is <see cref="TEDFExportWizard(ExportManager, DiagnosticManager, IGEFActionManager)"/>.</remarks>
        internal TEDFExportWizard()
        {
            // Must run first, because the handler hookups and route building below read control
            // fields that stay null until this call.
            InitializeComponent();

            // These handlers keep the productions and explanations boxes enabled only while at
            // least one cause in the matching list is checked.
            _CausesUP.ItemCheck += CausesUpItemCheck;
            _RevDepCauses.ItemCheck += RevDepCausesItemCheck;

            InitializeRoutes();
        }

        /// <summary>
        /// Main constructor. It chains to the parameterless one so that controls and routes exist
        /// before data is loaded into them.
        /// </summary>
        public TEDFExportWizard(ExportManager exportManager, DiagnosticManager diagnosticManager, IGEFActionManager actionManager)
            : this()
        {
            this.exportManager = exportManager;
            this.diagnosticManager = diagnosticManager;

            // User choices are written straight into this object, which Execute later passes back
            // to ExportTEDF.
            parameters = exportManager.GetParams();
            this.actionManager = actionManager;

            client = parameters.Client;
            renseignementsAgri = parameters.RenseignementsAgri;
            clientYearDataDir = parameters.ClientYearDataDir;
            currentYear = parameters.CurrentYear;
            nextYear = parameters.NextYear;

            // ShowData reads the fields assigned just above, so it must follow them.
            ShowData();
            // _Stage_Start is the only page the designer leaves visible, and currentPanel is still
            // null here, so this call only records it as current.
            ShowPanel(_Stage_Start);
        }

        /// <summary>
        /// ItemCheck fires before the state changes, so the loop uses e.NewValue for the toggled
        /// item and the stored state for the others. Example: only item 2 is checked and the user
        /// unchecks it. Item 2 reads Unchecked from NewValue, no other item is checked, so the loop
        /// ends and both boxes are disabled and cleared.
        /// </summary>
        private void RevDepCausesItemCheck(object sender, ItemCheckEventArgs e)
        {
            for (int i = 0; i < _RevDepCauses.Items.Count; i++)
                if (i == e.Index ? e.NewValue == CheckState.Checked : _RevDepCauses.GetItemChecked(i))
                {
                    _RevDepProductions.Enabled = true;
                    _RevDepExplications.Enabled = true;
                    return;
                }

            // No cause remains checked, so the text is cleared as well as disabled.
            _RevDepProductions.Enabled = false;
            _RevDepProductions.Text = string.Empty;
            _RevDepExplications.Enabled = false;
            _RevDepExplications.Text = string.Empty;
        }

        /// <summary>
        /// Same rule as RevDepCausesItemCheck, applied to the productive-unit causes and their two
        /// text boxes.
        /// </summary>
        private void CausesUpItemCheck(object sender, ItemCheckEventArgs e)
        {
            for (int i = 0; i < _CausesUP.Items.Count; i++)
                if (i == e.Index ? e.NewValue == CheckState.Checked : _CausesUP.GetItemChecked(i))
                {
                    _UPProductions.Enabled = true;
                    _UPExplications.Enabled = true;
                    return;
                }

            _UPProductions.Enabled = false;
            _UPProductions.Text = string.Empty;
            _UPExplications.Enabled = false;
            _UPExplications.Text = string.Empty;
        }

        /// <summary>
        /// AddFirst prepends, so adding the second page before the first gives TEDF_1 then TEDF_2,
        /// and AGRI_1 then AGRI_2.
        /// </summary>
        private void InitializeRoutes()
        {
            tedfRoute.AddFirst(_Stage_TEDF_2);
            tedfRoute.AddFirst(_Stage_TEDF_1);

            agriRoute.AddFirst(_Stage_AGRI_2);
            agriRoute.AddFirst(_Stage_AGRI_1);
        }

        /// <summary>
        /// Loads controls from the parameters and client, resets the question answers, then lists
        /// diagnostic errors on both validation pages.
        /// </summary>
        private void ShowData()
        {
            if (parameters == null)
                return;

            // Both path controls start at the "FADQ" subfolder of the client year directory.
            var fadq = Path.Combine(clientYearDataDir, "FADQ");
            _XMLPath.Path = fadq;
            _PDFPath.Path = fadq;

            // Retification TEDF Questions

            _ModifOui.Checked = false;
            checkBoxCurrentYear_Modif.Checked = false;
            checkBoxNextYear_Modif.Checked = false;

            _CessationOui.Checked = false;

            // TEDF Declaration

            _NoFADQ.Text = client.NumerosAgricoles.FADQ;
            _CodeAuth.Text = client.NumerosAgricoles.CodeAuth;

            // AGR Supp questions

            _CatastropheOui.Checked = false;

            // Indexes 0-3 here and 0-2 below match the four and three items the designer adds to
            // these lists.
            _CausesUP.SetItemChecked(0, false);
            _CausesUP.SetItemChecked(1, false);
            _CausesUP.SetItemChecked(2, false);
            _CausesUP.SetItemChecked(3, false);
            _UPProductions.Text = "";
            _UPExplications.Text = "";

            _RevDepCauses.SetItemChecked(0, false);
            _RevDepCauses.SetItemChecked(1, false);
            _RevDepCauses.SetItemChecked(2, false);
            // These texts are assigned after the causes are unchecked, so the stored productions
            // and explanations stay in the boxes.
            _RevDepProductions.Text = renseignementsAgri.Catastrophe.RevenusDepenses.Productions;
            _RevDepExplications.Text = renseignementsAgri.Catastrophe.RevenusDepenses.Explications;

            _Avoine.Checked = false;
            _Ble.Checked = false;
            _BlePanifiable.Checked = false;
            _Mais.Checked = false;
            _Orge.Checked = false;
            _Soya.Checked = false;

            // Diagnostics run only here, once per wizard, so the lists do not refresh as the user
            // moves between pages.
            List<DiagnosticResult> validations = new List<DiagnosticResult>();
            validations.AddRange(diagnosticManager.RunDiagnostics());

                // Only Error results are listed. When there are none, each list gets a single
                // message instead.
                if (validations.Where(r => r.Result == Result.Error).Count() == 0)
                {
                    _ValidationsAGRI.Items.Add("Aucun problème détecté.");
                    _ValidationsTEDF.Items.Add("Aucun problème détecté.");
                }

                foreach (var validation in validations.Where(r => r.Result == Result.Error))
                {
                    _ValidationsAGRI.Items.Add(validation.Description);
                    _ValidationsTEDF.Items.Add(validation.Description);
                }
        }

        /// <summary>
        /// Copies page values into the parameters and the client's agricultural numbers. Execute
        /// calls it once, before any export attempt.
        /// </summary>
        private void SaveData()
        {
            // Save FADQ number.

            parameters.PathPDF = _PDFPath.Path;
            parameters.PathXML = _XMLPath.Path;

            parameters.ShowEqs = _ShowEQs.Checked;
            parameters.ShowEqs = _ShowStocks.Checked;
            parameters.ShowCompilRevDep = _ShowRevDep.Checked;
            parameters.ShowWebSite = _OpenFADQ.Checked;

            // The numbers typed on the first agricultural page are stored back on the client.
            client.NumerosAgricoles.FADQ = _NoFADQ.Text;
            client.NumerosAgricoles.CodeAuth = _CodeAuth.Text;
        }

        /// <summary>
        /// Shows a panel without disturbing the stages routes.
        /// </summary>
        private void ShowPanel(Panel panel)
        {
            // Null only on the very first call.
            if (currentPanel != null)
                currentPanel.Visible = false;

            panel.Visible = true;

            currentPanel = panel;
        }

        /// <summary>
        /// Shows a stage and sets it as the current stage.
        /// </summary>
        private void ShowStage(LinkedListNode<Panel> stage)
        {
            // Calls ShowPanel first, so currentPanel and currentStage name the same page
            // afterwards.
            ShowPanel(stage.Value);
            currentStage = stage;
        }

        /// <summary>
        /// Shows the next/previous panel and sets it as the current stage.
        /// </summary>
        private void MoveStage(bool forward)
        {
            // Example with both E and A set: Next goes Start, TEDF_1, TEDF_2, AGRI_1, AGRI_2, End,
            // and Next on End runs Execute. Previous walks the same chain backward from End.
            // Previous on the start page matches no branch and does nothing.
            if (currentStage != null)
            {
                if (forward)
                {
                    // The following panel is the end of the current route.

                    if (currentStage.Next == null)
                    {
                        // If we have a TEDF route but need to add a agri route.

                        if (currentStage.Value == _Stage_TEDF_2 && (parameters.DataType & TEDFDataType.A) == TEDFDataType.A)
                        {
                            // Leaving the TEDF route forward continues at the first AGRI page when
                            // the A flag is set.
                            ShowStage(agriRoute.First);
                            return;
                        }

                        // End the routes.

                        ShowPanel(_Stage_End);
                        // Clearing currentStage marks that a page outside the routes is showing.
                        currentStage = null;
                        return;
                    }

                    ShowStage(currentStage.Next);
                }
                else
                {
                    // The previous panel is the end of the current route.

                    if (currentStage.Previous == null)
                    {
                        // If we have a agri route but need to add a TEDF route.

                        if (currentStage.Value == _Stage_AGRI_1 && (parameters.DataType & TEDFDataType.E) == TEDFDataType.E)
                        {
                            // Mirror of the forward jump: going back from AGRI_1 returns to the
                            // last TEDF page when E is set.
                            ShowStage(tedfRoute.Last);
                            return;
                        }

                        // Going back from the first page of the first route returns to the start
                        // page.
                        ShowPanel(_Stage_Start);
                        currentStage = null;
                        return;
                    }

                    ShowStage(currentStage.Previous);
                }
            }
            else
            {
                // End existing routes.

                // The start panel is visible and we're going forward.
                if (currentPanel == _Stage_Start && forward)
                {
                    // The E flag decides which route opens. With only A set, the TEDF pages are
                    // skipped entirely.
                    if ((parameters.DataType & TEDFDataType.E) == TEDFDataType.E)
                        ShowStage(tedfRoute.First);
                    else
                        ShowStage(agriRoute.First);
                    return;
                }

                // The end panel is visible and we're going backward.
                if (currentPanel == _Stage_End && !forward)
                {
                    // Going back from End enters the last route walked: AGRI when A is set,
                    // otherwise TEDF.
                    if ((parameters.DataType & TEDFDataType.A) == TEDFDataType.A)
                        ShowStage(agriRoute.Last);
                    else
                        ShowStage(tedfRoute.Last);
                    return;
                }

                // The end panel is visible and we're going forward.
                if (currentPanel == _Stage_End && forward)
                {
                    // Next on the end page is the only path that runs the export.
                    Execute();
                }
            }
        }

        private void Execute()
        {
            // Runs once before the loop, so every retry uses the same parameters.
            SaveData();

            bool completed = false;
            // Only IOException is retried. Choosing Cancel returns with the wizard still on the
            // end page, so the user can change paths and press Next again. Any other exception
            // leaves this method.
            while (!completed)
            {
                try
                {
                    exportManager.ExportTEDF(parameters);
                    completed = true;
                }
                catch (IOException ex)
                {
                    if (MessageBox.Show(this, ex.Message, "ZENBELIO", MessageBoxButtons.RetryCancel) == DialogResult.Cancel)
                        return;
                }
            }

            // After success the final page replaces the end page. The navigation buttons are
            // hidden below, leaving Terminer as the way out.
            ShowPanel(panelStageFinal);

            // The PDF row is shown only when the E flag is part of DataType.
            panelDalteRio.Visible = (parameters.DataType & TEDFDataType.E) == TEDFDataType.E;

            buttonTerminer.Visible = true;

            _Cancel.Visible = false;
            _Next.Visible = false;
            _Previous.Visible = false;

            // ShowWebSite comes from the _OpenFADQ check box via SaveData. Process.Start opens the
            // address with the default handler.
            if (parameters.ShowWebSite)
            {
                Process.Start("https://partenaire.fadq.qc.ca/");
            }
        }

        private void NextClick(object sender, EventArgs e)
        {
            MoveStage(true);
        }

        private void PreviousClick(object sender, EventArgs e)
        {
            MoveStage(false);
        }

        /// <summary>
        /// Each selection handler acts only on the button becoming checked, since CheckedChanged
        /// also fires on the one being unchecked. The designer sets the default checked buttons
        /// before attaching these handlers, so DataType and DeclarationType keep their GetParams
        /// values until the user changes a selection.
        /// </summary>
        private void GenerateECheckedChanged(object sender, EventArgs e)
        {
            if (_Generate_E.Checked)
                parameters.DataType = TEDFDataType.E;
        }

        private void GenerateACheckedChanged(object sender, EventArgs e)
        {
            if (_Generate_A.Checked)
                parameters.DataType = TEDFDataType.A;
        }

        private void GenerateEaCheckedChanged(object sender, EventArgs e)
        {
            if (_Generate_EA.Checked)
                parameters.DataType = TEDFDataType.AE;
        }

        private void GenerateNCheckedChanged(object sender, EventArgs e)
        {
            if (_Generate_N.Checked)
                parameters.DeclarationType = TEDFDeclarationType.Nouveau;
        }

        private void GenerateMCheckedChanged(object sender, EventArgs e)
        {
            if (_Generate_M.Checked)
                parameters.DeclarationType = TEDFDeclarationType.Modification;
        }

        /// <summary>
        /// Enables both cause tabs only while Oui is selected.
        /// </summary>
        private void CatastropheOuiCheckedChanged(object sender, EventArgs e)
        {
            _Catastrophes.Enabled = _CatastropheOui.Checked;
        }

        /// <summary>
        /// Attached to both the Oui and Non buttons, so the year boxes follow either change.
        /// </summary>
        private void ModifOuiCheckedChanged(object sender, EventArgs e)
        {
            checkBoxCurrentYear_Modif.Enabled = _ModifOui.Checked;
            checkBoxNextYear_Modif.Enabled = _ModifOui.Checked;
        }

        /// <summary>
        /// Attached to both buttons of the cessation question. The end date is editable only while
        /// Oui is selected.
        /// </summary>
        private void CessationOuiCheckedChanged(object sender, EventArgs e)
        {
            _DateFin.Enabled = _CessationOui.Checked;
        }

        /// <summary>
        /// PdfFilePath and XmlFilePath are read from the export manager. These buttons sit on the
        /// final page, which is shown only after ExportTEDF succeeded.
        /// </summary>
        private void buttonConsulterDalteRio_Click(object sender, EventArgs e)
        {
            Process.Start(exportManager.PdfFilePath);
        }

        private void buttonCopierDalteRio_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(exportManager.PdfFilePath);
        }

        private void buttonConsulterFichierXml_Click(object sender, EventArgs e)
        {
            Process.Start(exportManager.XmlFilePath);
        }

        private void buttonCopierFichierXml_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(exportManager.XmlFilePath);
        }

        private void buttonConsulterEquations_Click(object sender, EventArgs e)
        {
            // PrintEquationsTEDF returns an action, which is run immediately.
            actionManager.PrintEquationsTEDF().Execute();
        }

        private void buttonTerminer_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            // components is disposed only on explicit disposal, not when called from a finalizer.
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Event handlers are attached after the initial Checked values are set,
        /// so those defaults fire none of the handlers. Every page except _Stage_Start starts
        /// hidden.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(TEDFExportWizard));
            _Cancel = new Button();
            _Next = new Button();
            _Previous = new Button();
            flowLayoutPanel1 = new FlowLayoutPanel();
            buttonTerminer = new Button();
            _Stage_Start = new Panel();
            panel2 = new Panel();
            _Generate_N = new RadioButton();
            _Generate_M = new RadioButton();
            label3 = new Label();
            panel1 = new Panel();
            _Generate_E = new RadioButton();
            _Generate_EA = new RadioButton();
            _Generate_A = new RadioButton();
            label1 = new Label();
            label2 = new Label();
            label11 = new Label();
            _Stage_AGRI_Supp_3 = new Panel();
            panel10 = new Panel();
            venteHorsQuebecItem1 = new VenteHorsQuebecItem();
            panel11 = new Panel();
            label28 = new Label();
            label25 = new Label();
            labelQuestion4 = new Label();
            label31 = new Label();
            _Stage_AGRI_Supp_2 = new Panel();
            panelQuestion3_Modif = new Panel();
            panel6 = new Panel();
            radioButton7 = new RadioButton();
            _CessationOui = new RadioButton();
            _DateFin = new DateControl();
            label23 = new Label();
            labelQuestion3_Modif = new Label();
            panelQuestion2_Modif = new Panel();
            panel5 = new Panel();
            checkBoxNextYear_Modif = new CheckBox();
            checkBoxCurrentYear_Modif = new CheckBox();
            label24 = new Label();
            panel7 = new Panel();
            radioButton5 = new RadioButton();
            _ModifOui = new RadioButton();
            labelQuestion2_Modif = new Label();
            label27 = new Label();
            _Stage_TEDF_1 = new Panel();
            _ValidationsTEDF = new ListBox();
            label5 = new Label();
            label4 = new Label();
            label10 = new Label();
            tableLayoutPanel3 = new TableLayoutPanel();
            _ShowEQs = new CheckBox();
            _Stage_TEDF_2 = new Panel();
            _PDFPath = new PathControl();
            label6 = new Label();
            label7 = new Label();
            label9 = new Label();
            _Stage_AGRI_1 = new Panel();
            _CodeAuth = new TextBox();
            label16 = new Label();
            _NoFADQ = new TextBox();
            label13 = new Label();
            label14 = new Label();
            label15 = new Label();
            _Stage_AGRI_Supp_1 = new Panel();
            panel8 = new Panel();
            radioButton2 = new RadioButton();
            _CatastropheOui = new RadioButton();
            _Catastrophes = new TabControl();
            tabPage1 = new TabPage();
            _CausesUP = new CheckedListBox();
            tableLayoutPanel1 = new TableLayoutPanel();
            _UPExplications = new TextBox();
            _UPProductions = new TextBox();
            label12 = new Label();
            label17 = new Label();
            tabPage2 = new TabPage();
            _RevDepCauses = new CheckedListBox();
            tableLayoutPanel2 = new TableLayoutPanel();
            _RevDepExplications = new TextBox();
            _RevDepProductions = new TextBox();
            label20 = new Label();
            label21 = new Label();
            labelQuestion1 = new Label();
            label19 = new Label();
            _Stage_AGRI_Supp_4 = new Panel();
            panel9 = new Panel();
            _Soya = new CheckBox();
            _Orge = new CheckBox();
            _Mais = new CheckBox();
            _BlePanifiable = new CheckBox();
            _Ble = new CheckBox();
            _Avoine = new CheckBox();
            labelQuestion5 = new Label();
            label34 = new Label();
            _Stage_AGRI_2 = new Panel();
            _ValidationsAGRI = new ListBox();
            label29 = new Label();
            label32 = new Label();
            label35 = new Label();
            tableLayoutPanel4 = new TableLayoutPanel();
            _ShowStocks = new CheckBox();
            _ShowRevDep = new CheckBox();
            _Stage_End = new Panel();
            _OpenFADQ = new CheckBox();
            _XMLPath = new PathControl();
            label38 = new Label();
            label37 = new Label();
            label36 = new Label();
            panel3 = new Panel();
            panelStageFinal = new Panel();
            panelEquations = new Panel();
            label41 = new Label();
            buttonConsulterEquations = new Button();
            panelFichierXml = new Panel();
            label42 = new Label();
            buttonConsulterFichierXml = new Button();
            buttonCopierFichierXml = new Button();
            panelDalteRio = new Panel();
            label40 = new Label();
            buttonConsulterDalteRio = new Button();
            buttonCopierDalteRio = new Button();
            label8 = new Label();
            label39 = new Label();
            panelEx1 = new DevComponents.DotNetBar.PanelEx();
            flowLayoutPanel1.SuspendLayout();
            _Stage_Start.SuspendLayout();
            panel2.SuspendLayout();
            panel1.SuspendLayout();
            _Stage_AGRI_Supp_3.SuspendLayout();
            panel10.SuspendLayout();
            panel11.SuspendLayout();
            _Stage_AGRI_Supp_2.SuspendLayout();
            panelQuestion3_Modif.SuspendLayout();
            panel6.SuspendLayout();
            panelQuestion2_Modif.SuspendLayout();
            panel5.SuspendLayout();
            panel7.SuspendLayout();
            _Stage_TEDF_1.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            _Stage_TEDF_2.SuspendLayout();
            _Stage_AGRI_1.SuspendLayout();
            _Stage_AGRI_Supp_1.SuspendLayout();
            panel8.SuspendLayout();
            _Catastrophes.SuspendLayout();
            tabPage1.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            tabPage2.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            _Stage_AGRI_Supp_4.SuspendLayout();
            panel9.SuspendLayout();
            _Stage_AGRI_2.SuspendLayout();
            tableLayoutPanel4.SuspendLayout();
            _Stage_End.SuspendLayout();
            panel3.SuspendLayout();
            panelStageFinal.SuspendLayout();
            panelEquations.SuspendLayout();
            panelFichierXml.SuspendLayout();
            panelDalteRio.SuspendLayout();
            panelEx1.SuspendLayout();
            SuspendLayout();

            // _Cancel
            _Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _Cancel.DialogResult = DialogResult.Cancel;
            _Cancel.Location = new Point(398, 3);
            _Cancel.Name = "_Cancel";
            _Cancel.Size = new Size(75, 23);
            _Cancel.TabIndex = 0;
            _Cancel.Text = "Annuler";
            _Cancel.UseVisualStyleBackColor = true;

            // _Next
            _Next.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _Next.Location = new Point(317, 3);
            _Next.Name = "_Next";
            _Next.Size = new Size(75, 23);
            _Next.TabIndex = 1;
            _Next.Text = "Suivant";
            _Next.UseVisualStyleBackColor = true;
            _Next.Click += NextClick;

            // _Previous
            _Previous.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _Previous.Location = new Point(236, 3);
            _Previous.Name = "_Previous";
            _Previous.Size = new Size(75, 23);
            _Previous.TabIndex = 2;
            _Previous.Text = "Précédent";
            _Previous.UseVisualStyleBackColor = true;
            _Previous.Click += PreviousClick;

            // flowLayoutPanel1
            flowLayoutPanel1.Controls.Add(buttonTerminer);
            flowLayoutPanel1.Controls.Add(_Cancel);
            flowLayoutPanel1.Controls.Add(_Next);
            flowLayoutPanel1.Controls.Add(_Previous);
            flowLayoutPanel1.Dock = DockStyle.Bottom;
            flowLayoutPanel1.FlowDirection = FlowDirection.RightToLeft;
            flowLayoutPanel1.Location = new Point(0, 283);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new Size(557, 28);
            flowLayoutPanel1.TabIndex = 3;

            // buttonTerminer
            buttonTerminer.Location = new Point(479, 3);
            buttonTerminer.Name = "buttonTerminer";
            buttonTerminer.Size = new Size(75, 23);
            buttonTerminer.TabIndex = 3;
            buttonTerminer.Text = "Terminer";
            buttonTerminer.UseVisualStyleBackColor = true;
            buttonTerminer.Visible = false;
            buttonTerminer.Click += buttonTerminer_Click;

            // _Stage_Start
            _Stage_Start.Controls.Add(panel2);
            _Stage_Start.Controls.Add(label3);
            _Stage_Start.Controls.Add(panel1);
            _Stage_Start.Controls.Add(label1);
            _Stage_Start.Controls.Add(label2);
            _Stage_Start.Controls.Add(label11);
            _Stage_Start.Dock = DockStyle.Fill;
            _Stage_Start.Location = new Point(0, 0);
            _Stage_Start.Name = "_Stage_Start";
            _Stage_Start.Padding = new Padding(5);
            _Stage_Start.Size = new Size(557, 283);
            _Stage_Start.TabIndex = 4;

            // panel2
            panel2.Controls.Add(_Generate_N);
            panel2.Controls.Add(_Generate_M);
            panel2.Dock = DockStyle.Top;
            panel2.Location = new Point(5, 211);
            panel2.Name = "panel2";
            panel2.Padding = new Padding(10, 0, 0, 0);
            panel2.Size = new Size(547, 47);
            panel2.TabIndex = 7;

            // _Generate_N
            _Generate_N.AutoSize = true;
            _Generate_N.Location = new Point(13, 24);
            _Generate_N.Name = "_Generate_N";
            _Generate_N.Size = new Size(122, 17);
            _Generate_N.TabIndex = 1;
            _Generate_N.Text = "Nouvelle déclaration";
            _Generate_N.UseVisualStyleBackColor = true;
            _Generate_N.CheckedChanged += GenerateNCheckedChanged;

            // _Generate_M
            _Generate_M.AutoSize = true;
            _Generate_M.Checked = true;
            _Generate_M.Location = new Point(13, 6);
            _Generate_M.Name = "_Generate_M";
            _Generate_M.Size = new Size(152, 17);
            _Generate_M.TabIndex = 2;
            _Generate_M.TabStop = true;
            _Generate_M.Text = "Modification de déclaration";
            _Generate_M.UseVisualStyleBackColor = true;
            _Generate_M.CheckedChanged += GenerateMCheckedChanged;

            // label3
            label3.AutoSize = true;
            label3.Dock = DockStyle.Top;
            label3.Location = new Point(5, 188);
            label3.Name = "label3";
            label3.Padding = new Padding(0, 10, 0, 0);
            label3.Size = new Size(171, 23);
            label3.TabIndex = 6;
            label3.Text = "Veuillez choisir le type déclaration :";

            // panel1
            panel1.Controls.Add(_Generate_E);
            panel1.Controls.Add(_Generate_EA);
            panel1.Controls.Add(_Generate_A);
            panel1.Dock = DockStyle.Top;
            panel1.Location = new Point(5, 117);
            panel1.Name = "panel1";
            panel1.Padding = new Padding(10, 0, 0, 0);
            panel1.Size = new Size(547, 71);
            panel1.TabIndex = 4;

            // _Generate_E
            _Generate_E.AutoSize = true;
            _Generate_E.Checked = true;
            _Generate_E.Location = new Point(13, 3);
            _Generate_E.Name = "_Generate_E";
            _Generate_E.Size = new Size(97, 17);
            _Generate_E.TabIndex = 1;
            _Generate_E.TabStop = true;
            _Generate_E.Text = "États financiers";
            _Generate_E.UseVisualStyleBackColor = true;
            _Generate_E.CheckedChanged += GenerateECheckedChanged;

            // _Generate_EA
            _Generate_EA.AutoSize = true;
            _Generate_EA.Location = new Point(13, 49);
            _Generate_EA.Name = "_Generate_EA";
            _Generate_EA.Size = new Size(270, 17);
            _Generate_EA.TabIndex = 3;
            _Generate_EA.Text = "États financiers et Agri-stabilité / Agri-Investissement";
            _Generate_EA.UseVisualStyleBackColor = true;
            _Generate_EA.CheckedChanged += GenerateEaCheckedChanged;

            // _Generate_A
            _Generate_A.AutoSize = true;
            _Generate_A.Location = new Point(13, 26);
            _Generate_A.Name = "_Generate_A";
            _Generate_A.Size = new Size(182, 17);
            _Generate_A.TabIndex = 2;
            _Generate_A.Text = "Agri-stabilité / Agri-investissement";
            _Generate_A.UseVisualStyleBackColor = true;
            _Generate_A.CheckedChanged += GenerateACheckedChanged;

            // label1
            label1.AutoSize = true;
            label1.Dock = DockStyle.Top;
            label1.Location = new Point(5, 94);
            label1.Name = "label1";
            label1.Padding = new Padding(0, 10, 0, 0);
            label1.Size = new Size(232, 23);
            label1.TabIndex = 0;
            label1.Text = "Veuillez choisir le contenu de votre déclaration :";

            // label2
            label2.Dock = DockStyle.Top;
            label2.Location = new Point(5, 40);
            label2.Name = "label2";
            label2.Size = new Size(547, 54);
            label2.TabIndex = 5;
            label2.Text = resources.GetString("label2.Text");

            // label11
            label11.AutoSize = true;
            label11.Dock = DockStyle.Top;
            label11.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label11.Location = new Point(5, 5);
            label11.Name = "label11";
            label11.Padding = new Padding(0, 5, 0, 10);
            label11.Size = new Size(93, 35);
            label11.TabIndex = 13;
            label11.Text = "Bienvenue";

            // _Stage_AGRI_Supp_3
            _Stage_AGRI_Supp_3.Controls.Add(panel10);
            _Stage_AGRI_Supp_3.Controls.Add(panel11);
            _Stage_AGRI_Supp_3.Controls.Add(labelQuestion4);
            _Stage_AGRI_Supp_3.Controls.Add(label31);
            _Stage_AGRI_Supp_3.Dock = DockStyle.Fill;
            _Stage_AGRI_Supp_3.Location = new Point(0, 0);
            _Stage_AGRI_Supp_3.Name = "_Stage_AGRI_Supp_3";
            _Stage_AGRI_Supp_3.Padding = new Padding(5);
            _Stage_AGRI_Supp_3.Size = new Size(557, 283);
            _Stage_AGRI_Supp_3.TabIndex = 15;
            _Stage_AGRI_Supp_3.Visible = false;

            // panel10
            panel10.Controls.Add(venteHorsQuebecItem1);
            panel10.Dock = DockStyle.Fill;
            panel10.Location = new Point(5, 107);
            panel10.Name = "panel10";
            panel10.Padding = new Padding(5);
            panel10.Size = new Size(547, 171);
            panel10.TabIndex = 12;

            // venteHorsQuebecItem1
            venteHorsQuebecItem1.Dock = DockStyle.Top;
            venteHorsQuebecItem1.Item = null;
            venteHorsQuebecItem1.Location = new Point(5, 5);
            venteHorsQuebecItem1.Name = "venteHorsQuebecItem1";
            venteHorsQuebecItem1.Size = new Size(537, 23);
            venteHorsQuebecItem1.TabIndex = 0;

            // panel11
            panel11.Controls.Add(label28);
            panel11.Controls.Add(label25);
            panel11.Dock = DockStyle.Top;
            panel11.Location = new Point(5, 91);
            panel11.Name = "panel11";
            panel11.Size = new Size(547, 16);
            panel11.TabIndex = 13;

            // label28
            label28.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            label28.AutoSize = true;
            label28.Location = new Point(423, 0);
            label28.Name = "label28";
            label28.Size = new Size(46, 13);
            label28.TabIndex = 1;
            label28.Text = "Montant";

            // label25
            label25.AutoSize = true;
            label25.Location = new Point(34, 0);
            label25.Name = "label25";
            label25.Size = new Size(49, 13);
            label25.TabIndex = 0;
            label25.Text = "Province";

            // labelQuestion4
            labelQuestion4.Dock = DockStyle.Top;
            labelQuestion4.Location = new Point(5, 40);
            labelQuestion4.Name = "labelQuestion4";
            labelQuestion4.Padding = new Padding(0, 0, 0, 10);
            labelQuestion4.Size = new Size(547, 51);
            labelQuestion4.TabIndex = 9;
            labelQuestion4.Text = resources.GetString("labelQuestion4.Text");

            // label31
            label31.AutoSize = true;
            label31.Dock = DockStyle.Top;
            label31.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label31.Location = new Point(5, 5);
            label31.Name = "label31";
            label31.Padding = new Padding(0, 5, 0, 10);
            label31.Size = new Size(281, 35);
            label31.TabIndex = 11;
            label31.Text = "Renseignements supplémentaires";

            // _Stage_AGRI_Supp_2
            _Stage_AGRI_Supp_2.Controls.Add(panelQuestion3_Modif);
            _Stage_AGRI_Supp_2.Controls.Add(panelQuestion2_Modif);
            _Stage_AGRI_Supp_2.Controls.Add(label27);
            _Stage_AGRI_Supp_2.Dock = DockStyle.Fill;
            _Stage_AGRI_Supp_2.Location = new Point(0, 0);
            _Stage_AGRI_Supp_2.Name = "_Stage_AGRI_Supp_2";
            _Stage_AGRI_Supp_2.Padding = new Padding(5);
            _Stage_AGRI_Supp_2.Size = new Size(557, 283);
            _Stage_AGRI_Supp_2.TabIndex = 14;
            _Stage_AGRI_Supp_2.Visible = false;

            // panelQuestion3_Modif
            panelQuestion3_Modif.Controls.Add(panel6);
            panelQuestion3_Modif.Controls.Add(_DateFin);
            panelQuestion3_Modif.Controls.Add(label23);
            panelQuestion3_Modif.Controls.Add(labelQuestion3_Modif);
            panelQuestion3_Modif.Dock = DockStyle.Top;
            panelQuestion3_Modif.Location = new Point(5, 111);
            panelQuestion3_Modif.Name = "panelQuestion3_Modif";
            panelQuestion3_Modif.Size = new Size(547, 87);
            panelQuestion3_Modif.TabIndex = 25;

            // panel6
            panel6.Controls.Add(radioButton7);
            panel6.Controls.Add(_CessationOui);
            panel6.Location = new Point(266, 26);
            panel6.Name = "panel6";
            panel6.Size = new Size(124, 16);
            panel6.TabIndex = 26;

            // radioButton7
            radioButton7.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            radioButton7.AutoSize = true;
            radioButton7.BackColor = Color.Transparent;
            radioButton7.Checked = true;
            radioButton7.Location = new Point(76, 0);
            radioButton7.Name = "radioButton7";
            radioButton7.Size = new Size(45, 17);
            radioButton7.TabIndex = 16;
            radioButton7.TabStop = true;
            radioButton7.Text = "Non";
            radioButton7.UseVisualStyleBackColor = false;
            radioButton7.CheckedChanged += CessationOuiCheckedChanged;

            // _CessationOui
            _CessationOui.AutoSize = true;
            _CessationOui.BackColor = Color.Transparent;
            _CessationOui.Location = new Point(0, 0);
            _CessationOui.Name = "_CessationOui";
            _CessationOui.Size = new Size(41, 17);
            _CessationOui.TabIndex = 15;
            _CessationOui.Text = "Oui";
            _CessationOui.UseVisualStyleBackColor = false;
            _CessationOui.CheckedChanged += CessationOuiCheckedChanged;

            // _DateFin
            _DateFin.Date = new DateTime(0);
            _DateFin.Enabled = false;
            _DateFin.Location = new Point(281, 45);
            _DateFin.Margin = new Padding(0);
            _DateFin.MaximumSize = new Size(2000, 20);
            _DateFin.MinimumSize = new Size(80, 20);
            _DateFin.Name = "_DateFin";
            _DateFin.ReadOnly = false;
            _DateFin.Size = new Size(84, 20);
            _DateFin.TabIndex = 24;

            // label23
            label23.AutoSize = true;
            label23.Dock = DockStyle.Top;
            label23.Location = new Point(0, 49);
            label23.Name = "label23";
            label23.Size = new Size(275, 13);
            label23.TabIndex = 25;
            label23.Text = "Veuillez indiquer la date de fin de vos activités agricoles :";

            // labelQuestion3_Modif
            labelQuestion3_Modif.Dock = DockStyle.Top;
            labelQuestion3_Modif.Location = new Point(0, 0);
            labelQuestion3_Modif.Name = "labelQuestion3_Modif";
            labelQuestion3_Modif.Padding = new Padding(0, 10, 0, 0);
            labelQuestion3_Modif.Size = new Size(547, 49);
            labelQuestion3_Modif.TabIndex = 23;
            labelQuestion3_Modif.Text = "3. Est-ce que vous avez cessez toutes vos activités agricoles au cours de l'exercice financier se terminant en {0} ?";

            // panelQuestion2_Modif
            panelQuestion2_Modif.Controls.Add(panel5);
            panelQuestion2_Modif.Controls.Add(label24);
            panelQuestion2_Modif.Controls.Add(panel7);
            panelQuestion2_Modif.Controls.Add(labelQuestion2_Modif);
            panelQuestion2_Modif.Dock = DockStyle.Top;
            panelQuestion2_Modif.Location = new Point(5, 40);
            panelQuestion2_Modif.Name = "panelQuestion2_Modif";
            panelQuestion2_Modif.Size = new Size(547, 71);
            panelQuestion2_Modif.TabIndex = 24;

            // panel5
            panel5.Controls.Add(checkBoxNextYear_Modif);
            panel5.Controls.Add(checkBoxCurrentYear_Modif);
            panel5.Location = new Point(394, 35);
            panel5.Name = "panel5";
            panel5.Size = new Size(127, 21);
            panel5.TabIndex = 27;

            // checkBoxNextYear_Modif
            checkBoxNextYear_Modif.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            checkBoxNextYear_Modif.AutoSize = true;
            checkBoxNextYear_Modif.Enabled = false;
            checkBoxNextYear_Modif.Location = new Point(12, 3);
            checkBoxNextYear_Modif.Name = "checkBoxNextYear_Modif";
            checkBoxNextYear_Modif.Size = new Size(50, 17);
            checkBoxNextYear_Modif.TabIndex = 1;
            checkBoxNextYear_Modif.Text = "2010";
            checkBoxNextYear_Modif.UseVisualStyleBackColor = true;

            // checkBoxCurrentYear_Modif
            checkBoxCurrentYear_Modif.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            checkBoxCurrentYear_Modif.AutoSize = true;
            checkBoxCurrentYear_Modif.Enabled = false;
            checkBoxCurrentYear_Modif.Location = new Point(68, 3);
            checkBoxCurrentYear_Modif.Name = "checkBoxCurrentYear_Modif";
            checkBoxCurrentYear_Modif.Size = new Size(50, 17);
            checkBoxCurrentYear_Modif.TabIndex = 0;
            checkBoxCurrentYear_Modif.Text = "2009";
            checkBoxCurrentYear_Modif.UseVisualStyleBackColor = true;

            // label24
            label24.AutoSize = true;
            label24.Dock = DockStyle.Top;
            label24.Location = new Point(0, 38);
            label24.Name = "label24";
            label24.Size = new Size(393, 13);
            label24.TabIndex = 26;
            label24.Text = "Veuillez indiquer la ou les années où il y a eu des modifications de statut juridique :";

            // panel7
            panel7.Controls.Add(radioButton5);
            panel7.Controls.Add(_ModifOui);
            panel7.Location = new Point(266, 12);
            panel7.Name = "panel7";
            panel7.Size = new Size(124, 16);
            panel7.TabIndex = 25;

            // radioButton5
            radioButton5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            radioButton5.AutoSize = true;
            radioButton5.BackColor = Color.Transparent;
            radioButton5.Checked = true;
            radioButton5.Location = new Point(76, 0);
            radioButton5.Name = "radioButton5";
            radioButton5.Size = new Size(45, 17);
            radioButton5.TabIndex = 16;
            radioButton5.TabStop = true;
            radioButton5.Text = "Non";
            radioButton5.UseVisualStyleBackColor = false;
            radioButton5.CheckedChanged += ModifOuiCheckedChanged;

            // _ModifOui
            _ModifOui.AutoSize = true;
            _ModifOui.BackColor = Color.Transparent;
            _ModifOui.Location = new Point(0, 0);
            _ModifOui.Name = "_ModifOui";
            _ModifOui.Size = new Size(41, 17);
            _ModifOui.TabIndex = 15;
            _ModifOui.Text = "Oui";
            _ModifOui.UseVisualStyleBackColor = false;
            _ModifOui.CheckedChanged += ModifOuiCheckedChanged;

            // labelQuestion2_Modif
            labelQuestion2_Modif.Dock = DockStyle.Top;
            labelQuestion2_Modif.Location = new Point(0, 0);
            labelQuestion2_Modif.Name = "labelQuestion2_Modif";
            labelQuestion2_Modif.Padding = new Padding(0, 0, 0, 10);
            labelQuestion2_Modif.Size = new Size(547, 38);
            labelQuestion2_Modif.TabIndex = 24;
            labelQuestion2_Modif.Text = "2. Est-ce que votre entreprise a modifié son statut juridique au cours des exercices financiers se terminant en {0} ou en {1} ?";

            // label27
            label27.AutoSize = true;
            label27.Dock = DockStyle.Top;
            label27.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label27.Location = new Point(5, 5);
            label27.Name = "label27";
            label27.Padding = new Padding(0, 5, 0, 10);
            label27.Size = new Size(281, 35);
            label27.TabIndex = 11;
            label27.Text = "Renseignements supplémentaires";

            // _Stage_TEDF_1
            _Stage_TEDF_1.Controls.Add(_ValidationsTEDF);
            _Stage_TEDF_1.Controls.Add(label5);
            _Stage_TEDF_1.Controls.Add(label4);
            _Stage_TEDF_1.Controls.Add(label10);
            _Stage_TEDF_1.Controls.Add(tableLayoutPanel3);
            _Stage_TEDF_1.Dock = DockStyle.Fill;
            _Stage_TEDF_1.Location = new Point(0, 0);
            _Stage_TEDF_1.Name = "_Stage_TEDF_1";
            _Stage_TEDF_1.Padding = new Padding(5);
            _Stage_TEDF_1.Size = new Size(557, 283);
            _Stage_TEDF_1.TabIndex = 6;
            _Stage_TEDF_1.Visible = false;

            // _ValidationsTEDF
            _ValidationsTEDF.Dock = DockStyle.Fill;
            _ValidationsTEDF.FormattingEnabled = true;
            _ValidationsTEDF.Location = new Point(5, 89);
            _ValidationsTEDF.Name = "_ValidationsTEDF";
            _ValidationsTEDF.Size = new Size(547, 133);
            _ValidationsTEDF.TabIndex = 7;

            // label5
            label5.Dock = DockStyle.Bottom;
            label5.Location = new Point(5, 222);
            label5.Name = "label5";
            label5.Size = new Size(547, 33);
            label5.TabIndex = 8;
            label5.Text = "Vous pouvez visualiser les équations de balancement du TEDF et/ou imprimer ce document à vos fins personnelles si vous le désirer.";

            // label4
            label4.Dock = DockStyle.Top;
            label4.Location = new Point(5, 40);
            label4.Name = "label4";
            label4.Padding = new Padding(0, 0, 0, 10);
            label4.Size = new Size(547, 49);
            label4.TabIndex = 6;
            label4.Text = resources.GetString("label4.Text");

            // label10
            label10.AutoSize = true;
            label10.Dock = DockStyle.Top;
            label10.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label10.Location = new Point(5, 5);
            label10.Name = "label10";
            label10.Padding = new Padding(0, 5, 0, 10);
            label10.Size = new Size(149, 35);
            label10.TabIndex = 12;
            label10.Text = "Validations TEDF";

            // tableLayoutPanel3
            tableLayoutPanel3.ColumnCount = 2;
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 212F));
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 335F));
            tableLayoutPanel3.Controls.Add(_ShowEQs, 1, 0);
            tableLayoutPanel3.Dock = DockStyle.Bottom;
            tableLayoutPanel3.Location = new Point(5, 255);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            tableLayoutPanel3.RowCount = 1;
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel3.Size = new Size(547, 23);
            tableLayoutPanel3.TabIndex = 14;

            // _ShowEQs
            _ShowEQs.AutoSize = true;
            _ShowEQs.Location = new Point(215, 3);
            _ShowEQs.Name = "_ShowEQs";
            _ShowEQs.Size = new Size(214, 17);
            _ShowEQs.TabIndex = 0;
            _ShowEQs.Text = "Visualiser les équations de balancement";
            _ShowEQs.UseVisualStyleBackColor = true;
            _ShowEQs.Visible = false;

            // _Stage_TEDF_2
            _Stage_TEDF_2.Controls.Add(_PDFPath);
            _Stage_TEDF_2.Controls.Add(label6);
            _Stage_TEDF_2.Controls.Add(label7);
            _Stage_TEDF_2.Controls.Add(label9);
            _Stage_TEDF_2.Dock = DockStyle.Fill;
            _Stage_TEDF_2.Location = new Point(0, 0);
            _Stage_TEDF_2.Name = "_Stage_TEDF_2";
            _Stage_TEDF_2.Padding = new Padding(5);
            _Stage_TEDF_2.Size = new Size(557, 283);
            _Stage_TEDF_2.TabIndex = 0;
            _Stage_TEDF_2.Visible = false;

            // _PDFPath
            _PDFPath.Dock = DockStyle.Fill;
            _PDFPath.Filters = null;
            _PDFPath.Location = new Point(5, 98);
            _PDFPath.MaximumSize = new Size(2000, 20);
            _PDFPath.MinimumSize = new Size(30, 20);
            _PDFPath.Name = "_PDFPath";
            _PDFPath.Path = "";
            _PDFPath.PathType = PathType.Folder;
            _PDFPath.SaveFile = false;
            _PDFPath.Size = new Size(547, 20);
            _PDFPath.TabIndex = 8;

            // label6
            label6.Dock = DockStyle.Top;
            label6.Location = new Point(5, 70);
            label6.Name = "label6";
            label6.Padding = new Padding(0, 10, 0, 0);
            label6.Size = new Size(547, 28);
            label6.TabIndex = 7;
            label6.Text = "Veuillez spécifier ci-dessous le dossier dans lequel ZENBELIO devra enregistrer le fichier PDF.";

            // label7
            label7.Dock = DockStyle.Top;
            label7.Location = new Point(5, 40);
            label7.Name = "label7";
            label7.Size = new Size(547, 30);
            label7.TabIndex = 9;
            label7.Text = "La déclaration TEDF requiert une version électronique de l'état financier de votre client. ZENBELIO génère pour vous un fichier PDF de l'impression pour les institutions financières.";

            // label9
            label9.AutoSize = true;
            label9.Dock = DockStyle.Top;
            label9.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label9.Location = new Point(5, 5);
            label9.Name = "label9";
            label9.Padding = new Padding(0, 5, 0, 10);
            label9.Size = new Size(135, 35);
            label9.TabIndex = 11;
            label9.Text = "États financiers";

            // _Stage_AGRI_1
            _Stage_AGRI_1.Controls.Add(_CodeAuth);
            _Stage_AGRI_1.Controls.Add(label16);
            _Stage_AGRI_1.Controls.Add(_NoFADQ);
            _Stage_AGRI_1.Controls.Add(label13);
            _Stage_AGRI_1.Controls.Add(label14);
            _Stage_AGRI_1.Controls.Add(label15);
            _Stage_AGRI_1.Dock = DockStyle.Fill;
            _Stage_AGRI_1.Location = new Point(0, 0);
            _Stage_AGRI_1.Name = "_Stage_AGRI_1";
            _Stage_AGRI_1.Padding = new Padding(5);
            _Stage_AGRI_1.Size = new Size(557, 283);
            _Stage_AGRI_1.TabIndex = 12;
            _Stage_AGRI_1.Visible = false;

            // _CodeAuth
            _CodeAuth.Dock = DockStyle.Top;
            _CodeAuth.Location = new Point(5, 158);
            _CodeAuth.Name = "_CodeAuth";
            _CodeAuth.Size = new Size(547, 20);
            _CodeAuth.TabIndex = 14;
            _CodeAuth.Text = "prep";

            // label16
            label16.Dock = DockStyle.Top;
            label16.Location = new Point(5, 130);
            label16.Name = "label16";
            label16.Padding = new Padding(0, 10, 0, 0);
            label16.Size = new Size(547, 28);
            label16.TabIndex = 13;
            label16.Text = "Veuillez spécifier le code d'authentification (débute habituellement par «prep»)";

            // _NoFADQ
            _NoFADQ.Dock = DockStyle.Top;
            _NoFADQ.Location = new Point(5, 110);
            _NoFADQ.Name = "_NoFADQ";
            _NoFADQ.Size = new Size(547, 20);
            _NoFADQ.TabIndex = 12;

            // label13
            label13.Dock = DockStyle.Top;
            label13.Location = new Point(5, 82);
            label13.Name = "label13";
            label13.Padding = new Padding(0, 10, 0, 0);
            label13.Size = new Size(547, 28);
            label13.TabIndex = 7;
            label13.Text = "Veuillez spécifier le numéro de client";

            // label14
            label14.Dock = DockStyle.Top;
            label14.Location = new Point(5, 40);
            label14.Name = "label14";
            label14.Size = new Size(547, 42);
            label14.TabIndex = 9;
            label14.Text = resources.GetString("label14.Text");

            // label15
            label15.AutoSize = true;
            label15.Dock = DockStyle.Top;
            label15.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label15.Location = new Point(5, 5);
            label15.Name = "label15";
            label15.Padding = new Padding(0, 5, 0, 10);
            label15.Size = new Size(281, 35);
            label15.TabIndex = 11;
            label15.Text = "Renseignements supplémentaires";

            // _Stage_AGRI_Supp_1
            _Stage_AGRI_Supp_1.Controls.Add(panel8);
            _Stage_AGRI_Supp_1.Controls.Add(_Catastrophes);
            _Stage_AGRI_Supp_1.Controls.Add(labelQuestion1);
            _Stage_AGRI_Supp_1.Controls.Add(label19);
            _Stage_AGRI_Supp_1.Dock = DockStyle.Fill;
            _Stage_AGRI_Supp_1.Location = new Point(0, 0);
            _Stage_AGRI_Supp_1.Name = "_Stage_AGRI_Supp_1";
            _Stage_AGRI_Supp_1.Padding = new Padding(5);
            _Stage_AGRI_Supp_1.Size = new Size(557, 283);
            _Stage_AGRI_Supp_1.TabIndex = 13;
            _Stage_AGRI_Supp_1.Visible = false;

            // panel8
            panel8.Controls.Add(radioButton2);
            panel8.Controls.Add(_CatastropheOui);
            panel8.Location = new Point(315, 53);
            panel8.Name = "panel8";
            panel8.Size = new Size(124, 16);
            panel8.TabIndex = 24;

            // radioButton2
            radioButton2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            radioButton2.AutoSize = true;
            radioButton2.BackColor = Color.Transparent;
            radioButton2.Checked = true;
            radioButton2.Location = new Point(76, 0);
            radioButton2.Name = "radioButton2";
            radioButton2.Size = new Size(45, 17);
            radioButton2.TabIndex = 16;
            radioButton2.TabStop = true;
            radioButton2.Text = "Non";
            radioButton2.UseVisualStyleBackColor = false;

            // _CatastropheOui
            _CatastropheOui.AutoSize = true;
            _CatastropheOui.BackColor = Color.Transparent;
            _CatastropheOui.Location = new Point(0, 0);
            _CatastropheOui.Name = "_CatastropheOui";
            _CatastropheOui.Size = new Size(41, 17);
            _CatastropheOui.TabIndex = 15;
            _CatastropheOui.Text = "Oui";
            _CatastropheOui.UseVisualStyleBackColor = false;
            _CatastropheOui.CheckedChanged += CatastropheOuiCheckedChanged;

            // _Catastrophes
            _Catastrophes.Controls.Add(tabPage1);
            _Catastrophes.Controls.Add(tabPage2);
            _Catastrophes.Dock = DockStyle.Fill;
            _Catastrophes.Enabled = false;
            _Catastrophes.Location = new Point(5, 80);
            _Catastrophes.Name = "_Catastrophes";
            _Catastrophes.SelectedIndex = 0;
            _Catastrophes.Size = new Size(547, 198);
            _Catastrophes.TabIndex = 14;

            // tabPage1
            tabPage1.Controls.Add(_CausesUP);
            tabPage1.Controls.Add(tableLayoutPanel1);
            tabPage1.Location = new Point(4, 22);
            tabPage1.Name = "tabPage1";
            tabPage1.Padding = new Padding(3);
            tabPage1.Size = new Size(539, 172);
            tabPage1.TabIndex = 0;
            tabPage1.Text = "Unités productives";
            tabPage1.UseVisualStyleBackColor = true;

            // _CausesUP
            _CausesUP.CheckOnClick = true;
            _CausesUP.Dock = DockStyle.Fill;
            _CausesUP.FormattingEnabled = true;
            _CausesUP.Items.AddRange(new object[]
            {
                "Impossibilité d'ensmencer pour cause climatique",
                "Incendie",
                "Diminution importante de votre production, incluant, ou non, un arrêt prolongé de celle-ci, à cause d'une maladie de votre cheptel",
                "Mortalité importante (animale ou végétale)"
            });
            _CausesUP.Location = new Point(3, 3);
            _CausesUP.Name = "_CausesUP";
            _CausesUP.Size = new Size(533, 64);
            _CausesUP.TabIndex = 0;

            // tableLayoutPanel1
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 16.62651F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 83.3735F));
            tableLayoutPanel1.Controls.Add(_UPExplications, 1, 1);
            tableLayoutPanel1.Controls.Add(_UPProductions, 1, 0);
            tableLayoutPanel1.Controls.Add(label12, 0, 0);
            tableLayoutPanel1.Controls.Add(label17, 0, 1);
            tableLayoutPanel1.Dock = DockStyle.Bottom;
            tableLayoutPanel1.Location = new Point(3, 67);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.Size = new Size(533, 102);
            tableLayoutPanel1.TabIndex = 2;

            // _UPExplications
            _UPExplications.Dock = DockStyle.Fill;
            _UPExplications.Enabled = false;
            _UPExplications.Location = new Point(91, 54);
            _UPExplications.Multiline = true;
            _UPExplications.Name = "_UPExplications";
            _UPExplications.Size = new Size(439, 45);
            _UPExplications.TabIndex = 4;

            // _UPProductions
            _UPProductions.Dock = DockStyle.Fill;
            _UPProductions.Enabled = false;
            _UPProductions.Location = new Point(91, 3);
            _UPProductions.Multiline = true;
            _UPProductions.Name = "_UPProductions";
            _UPProductions.Size = new Size(439, 45);
            _UPProductions.TabIndex = 2;

            // label12
            label12.AutoSize = true;
            label12.Location = new Point(3, 0);
            label12.Name = "label12";
            label12.Padding = new Padding(0, 4, 0, 0);
            label12.Size = new Size(63, 17);
            label12.TabIndex = 0;
            label12.Text = "Productions";

            // label17
            label17.AutoSize = true;
            label17.Location = new Point(3, 51);
            label17.Name = "label17";
            label17.Padding = new Padding(0, 4, 0, 0);
            label17.Size = new Size(63, 17);
            label17.TabIndex = 3;
            label17.Text = "Explications";

            // tabPage2
            tabPage2.Controls.Add(_RevDepCauses);
            tabPage2.Controls.Add(tableLayoutPanel2);
            tabPage2.Location = new Point(4, 22);
            tabPage2.Name = "tabPage2";
            tabPage2.Padding = new Padding(3);
            tabPage2.Size = new Size(539, 172);
            tabPage2.TabIndex = 1;
            tabPage2.Text = "Revenus et/ou dépenses";
            tabPage2.UseVisualStyleBackColor = true;

            // _RevDepCauses
            _RevDepCauses.Dock = DockStyle.Fill;
            _RevDepCauses.FormattingEnabled = true;
            _RevDepCauses.Items.AddRange(new object[]
            {
                "Baisse importante des prix des denrées produites",
                "Baisse importante des rendements",
                "Hausse importante des coûts de production"
            });
            _RevDepCauses.Location = new Point(3, 3);
            _RevDepCauses.Name = "_RevDepCauses";
            _RevDepCauses.Size = new Size(533, 64);
            _RevDepCauses.TabIndex = 3;

            // tableLayoutPanel2
            tableLayoutPanel2.ColumnCount = 2;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 16.86747F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 83.13253F));
            tableLayoutPanel2.Controls.Add(_RevDepExplications, 1, 1);
            tableLayoutPanel2.Controls.Add(_RevDepProductions, 1, 0);
            tableLayoutPanel2.Controls.Add(label20, 0, 0);
            tableLayoutPanel2.Controls.Add(label21, 0, 1);
            tableLayoutPanel2.Dock = DockStyle.Bottom;
            tableLayoutPanel2.Location = new Point(3, 67);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 2;
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel2.Size = new Size(533, 102);
            tableLayoutPanel2.TabIndex = 4;

            // _RevDepExplications
            _RevDepExplications.Dock = DockStyle.Fill;
            _RevDepExplications.Enabled = false;
            _RevDepExplications.Location = new Point(92, 54);
            _RevDepExplications.Multiline = true;
            _RevDepExplications.Name = "_RevDepExplications";
            _RevDepExplications.Size = new Size(438, 45);
            _RevDepExplications.TabIndex = 4;

            // _RevDepProductions
            _RevDepProductions.Dock = DockStyle.Fill;
            _RevDepProductions.Enabled = false;
            _RevDepProductions.Location = new Point(92, 3);
            _RevDepProductions.Multiline = true;
            _RevDepProductions.Name = "_RevDepProductions";
            _RevDepProductions.Size = new Size(438, 45);
            _RevDepProductions.TabIndex = 2;

            // label20
            label20.AutoSize = true;
            label20.Location = new Point(3, 0);
            label20.Name = "label20";
            label20.Padding = new Padding(0, 4, 0, 0);
            label20.Size = new Size(63, 17);
            label20.TabIndex = 0;
            label20.Text = "Productions";

            // label21
            label21.AutoSize = true;
            label21.Location = new Point(3, 51);
            label21.Name = "label21";
            label21.Padding = new Padding(0, 4, 0, 0);
            label21.Size = new Size(63, 17);
            label21.TabIndex = 3;
            label21.Text = "Explications";

            // labelQuestion1
            labelQuestion1.Dock = DockStyle.Top;
            labelQuestion1.Location = new Point(5, 40);
            labelQuestion1.Name = "labelQuestion1";
            labelQuestion1.Padding = new Padding(0, 0, 0, 10);
            labelQuestion1.Size = new Size(547, 40);
            labelQuestion1.TabIndex = 9;
            labelQuestion1.Text = "1. Au cours de votre exercice financier se terminant en {0}, votre entreprise a-t-elle été touchée par un événement catastrophique ?";

            // label19
            label19.AutoSize = true;
            label19.Dock = DockStyle.Top;
            label19.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label19.Location = new Point(5, 5);
            label19.Name = "label19";
            label19.Padding = new Padding(0, 5, 0, 10);
            label19.Size = new Size(281, 35);
            label19.TabIndex = 11;
            label19.Text = "Renseignements supplémentaires";

            // _Stage_AGRI_Supp_4
            _Stage_AGRI_Supp_4.Controls.Add(panel9);
            _Stage_AGRI_Supp_4.Controls.Add(labelQuestion5);
            _Stage_AGRI_Supp_4.Controls.Add(label34);
            _Stage_AGRI_Supp_4.Dock = DockStyle.Fill;
            _Stage_AGRI_Supp_4.Location = new Point(0, 0);
            _Stage_AGRI_Supp_4.Name = "_Stage_AGRI_Supp_4";
            _Stage_AGRI_Supp_4.Padding = new Padding(5);
            _Stage_AGRI_Supp_4.Size = new Size(557, 283);
            _Stage_AGRI_Supp_4.TabIndex = 16;
            _Stage_AGRI_Supp_4.Visible = false;

            // panel9
            panel9.Controls.Add(_Soya);
            panel9.Controls.Add(_Orge);
            panel9.Controls.Add(_Mais);
            panel9.Controls.Add(_BlePanifiable);
            panel9.Controls.Add(_Ble);
            panel9.Controls.Add(_Avoine);
            panel9.Dock = DockStyle.Fill;
            panel9.Location = new Point(5, 91);
            panel9.Name = "panel9";
            panel9.Size = new Size(547, 187);
            panel9.TabIndex = 12;

            // _Soya
            _Soya.AutoSize = true;
            _Soya.Location = new Point(310, 26);
            _Soya.Name = "_Soya";
            _Soya.Size = new Size(83, 17);
            _Soya.TabIndex = 5;
            _Soya.Text = "Soya (1141)";
            _Soya.UseVisualStyleBackColor = true;

            // _Orge
            _Orge.AutoSize = true;
            _Orge.Location = new Point(167, 26);
            _Orge.Name = "_Orge";
            _Orge.Size = new Size(82, 17);
            _Orge.TabIndex = 4;
            _Orge.Text = "Orge (1115)";
            _Orge.UseVisualStyleBackColor = true;

            // _Mais
            _Mais.AutoSize = true;
            _Mais.Location = new Point(3, 26);
            _Mais.Name = "_Mais";
            _Mais.Size = new Size(83, 17);
            _Mais.TabIndex = 3;
            _Mais.Text = "Maïs (1114)";
            _Mais.UseVisualStyleBackColor = true;

            // _BlePanifiable
            _BlePanifiable.AutoSize = true;
            _BlePanifiable.Location = new Point(310, 3);
            _BlePanifiable.Name = "_BlePanifiable";
            _BlePanifiable.Size = new Size(122, 17);
            _BlePanifiable.TabIndex = 2;
            _BlePanifiable.Text = "Blé panifiable (1113)";
            _BlePanifiable.UseVisualStyleBackColor = true;

            // _Ble
            _Ble.AutoSize = true;
            _Ble.Location = new Point(167, 3);
            _Ble.Name = "_Ble";
            _Ble.Size = new Size(74, 17);
            _Ble.TabIndex = 1;
            _Ble.Text = "Blé (1112)";
            _Ble.UseVisualStyleBackColor = true;

            // _Avoine
            _Avoine.AutoSize = true;
            _Avoine.Location = new Point(4, 3);
            _Avoine.Name = "_Avoine";
            _Avoine.Size = new Size(92, 17);
            _Avoine.TabIndex = 0;
            _Avoine.Text = "Avoine (1111)";
            _Avoine.UseVisualStyleBackColor = true;

            // labelQuestion5
            labelQuestion5.Dock = DockStyle.Top;
            labelQuestion5.Location = new Point(5, 40);
            labelQuestion5.Name = "labelQuestion5";
            labelQuestion5.Padding = new Padding(0, 0, 0, 10);
            labelQuestion5.Size = new Size(547, 51);
            labelQuestion5.TabIndex = 9;
            labelQuestion5.Text = resources.GetString("labelQuestion5.Text");

            // label34
            label34.AutoSize = true;
            label34.Dock = DockStyle.Top;
            label34.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label34.Location = new Point(5, 5);
            label34.Name = "label34";
            label34.Padding = new Padding(0, 5, 0, 10);
            label34.Size = new Size(281, 35);
            label34.TabIndex = 11;
            label34.Text = "Renseignements supplémentaires";

            // _Stage_AGRI_2
            _Stage_AGRI_2.Controls.Add(_ValidationsAGRI);
            _Stage_AGRI_2.Controls.Add(label29);
            _Stage_AGRI_2.Controls.Add(label32);
            _Stage_AGRI_2.Controls.Add(label35);
            _Stage_AGRI_2.Controls.Add(tableLayoutPanel4);
            _Stage_AGRI_2.Dock = DockStyle.Fill;
            _Stage_AGRI_2.Location = new Point(0, 0);
            _Stage_AGRI_2.Name = "_Stage_AGRI_2";
            _Stage_AGRI_2.Padding = new Padding(5);
            _Stage_AGRI_2.Size = new Size(557, 283);
            _Stage_AGRI_2.TabIndex = 0;
            _Stage_AGRI_2.Visible = false;

            // _ValidationsAGRI
            _ValidationsAGRI.Dock = DockStyle.Fill;
            _ValidationsAGRI.FormattingEnabled = true;
            _ValidationsAGRI.Location = new Point(5, 89);
            _ValidationsAGRI.Name = "_ValidationsAGRI";
            _ValidationsAGRI.Size = new Size(547, 112);
            _ValidationsAGRI.TabIndex = 14;

            // label29
            label29.Dock = DockStyle.Bottom;
            label29.Location = new Point(5, 201);
            label29.Name = "label29";
            label29.Size = new Size(547, 33);
            label29.TabIndex = 15;
            label29.Text = "Vous pouvez visualiser les compilations des montants pour les stocks et les revenus et dépenses et imprimer ces documents à vos fins personnelles si vous le désirer.";

            // label32
            label32.Dock = DockStyle.Top;
            label32.Location = new Point(5, 40);
            label32.Name = "label32";
            label32.Padding = new Padding(0, 0, 0, 10);
            label32.Size = new Size(547, 49);
            label32.TabIndex = 13;
            label32.Text = resources.GetString("label32.Text");

            // label35
            label35.AutoSize = true;
            label35.Dock = DockStyle.Top;
            label35.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label35.Location = new Point(5, 5);
            label35.Name = "label35";
            label35.Padding = new Padding(0, 5, 0, 10);
            label35.Size = new Size(378, 35);
            label35.TabIndex = 17;
            label35.Text = "Validations Agri-stabilité / Agri-Investissement";

            // tableLayoutPanel4
            tableLayoutPanel4.ColumnCount = 2;
            tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 239F));
            tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 308F));
            tableLayoutPanel4.Controls.Add(_ShowStocks, 1, 0);
            tableLayoutPanel4.Controls.Add(_ShowRevDep, 1, 1);
            tableLayoutPanel4.Dock = DockStyle.Bottom;
            tableLayoutPanel4.Location = new Point(5, 234);
            tableLayoutPanel4.Name = "tableLayoutPanel4";
            tableLayoutPanel4.RowCount = 2;
            tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
            tableLayoutPanel4.Size = new Size(547, 44);
            tableLayoutPanel4.TabIndex = 19;

            // _ShowStocks
            _ShowStocks.AutoSize = true;
            _ShowStocks.Location = new Point(242, 3);
            _ShowStocks.Name = "_ShowStocks";
            _ShowStocks.Size = new Size(120, 15);
            _ShowStocks.TabIndex = 0;
            _ShowStocks.Text = "Visualiser les stocks";
            _ShowStocks.UseVisualStyleBackColor = true;
            _ShowStocks.Visible = false;

            // _ShowRevDep
            _ShowRevDep.AutoSize = true;
            _ShowRevDep.Location = new Point(242, 24);
            _ShowRevDep.Name = "_ShowRevDep";
            _ShowRevDep.Size = new Size(188, 17);
            _ShowRevDep.TabIndex = 1;
            _ShowRevDep.Text = "Visualiser les revenus et dépenses";
            _ShowRevDep.UseVisualStyleBackColor = true;
            _ShowRevDep.Visible = false;

            // _Stage_End
            _Stage_End.Controls.Add(_OpenFADQ);
            _Stage_End.Controls.Add(_XMLPath);
            _Stage_End.Controls.Add(label38);
            _Stage_End.Controls.Add(label37);
            _Stage_End.Controls.Add(label36);
            _Stage_End.Dock = DockStyle.Fill;
            _Stage_End.Location = new Point(0, 0);
            _Stage_End.Name = "_Stage_End";
            _Stage_End.Padding = new Padding(5);
            _Stage_End.Size = new Size(557, 283);
            _Stage_End.TabIndex = 0;
            _Stage_End.Visible = false;

            // _OpenFADQ
            _OpenFADQ.AutoSize = true;
            _OpenFADQ.Checked = true;
            _OpenFADQ.CheckState = CheckState.Checked;
            _OpenFADQ.Dock = DockStyle.Bottom;
            _OpenFADQ.Location = new Point(5, 241);
            _OpenFADQ.Name = "_OpenFADQ";
            _OpenFADQ.Padding = new Padding(10, 20, 0, 0);
            _OpenFADQ.Size = new Size(547, 37);
            _OpenFADQ.TabIndex = 22;
            _OpenFADQ.Text = "Atteindre le site de la Financière Agricole du Québec";
            _OpenFADQ.UseVisualStyleBackColor = true;

            // _XMLPath
            _XMLPath.Dock = DockStyle.Top;
            _XMLPath.Filters = null;
            _XMLPath.Location = new Point(5, 133);
            _XMLPath.MaximumSize = new Size(2000, 20);
            _XMLPath.MinimumSize = new Size(30, 20);
            _XMLPath.Name = "_XMLPath";
            _XMLPath.Path = "";
            _XMLPath.PathType = PathType.File;
            _XMLPath.SaveFile = false;
            _XMLPath.Size = new Size(547, 20);
            _XMLPath.TabIndex = 23;

            // label38
            label38.Dock = DockStyle.Top;
            label38.Location = new Point(5, 105);
            label38.Name = "label38";
            label38.Padding = new Padding(0, 10, 0, 0);
            label38.Size = new Size(547, 28);
            label38.TabIndex = 20;
            label38.Text = "Veuillez spécifier ci-dessous le dossier dans lequel ZENBELIO devra enregistrer le fichier XML.";

            // label37
            label37.Dock = DockStyle.Top;
            label37.Location = new Point(5, 40);
            label37.Name = "label37";
            label37.Size = new Size(547, 65);
            label37.TabIndex = 19;
            label37.Text = resources.GetString("label37.Text");

            // label36
            label36.AutoSize = true;
            label36.Dock = DockStyle.Top;
            label36.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label36.Location = new Point(5, 5);
            label36.Name = "label36";
            label36.Padding = new Padding(0, 5, 0, 10);
            label36.Size = new Size(101, 35);
            label36.TabIndex = 18;
            label36.Text = "Exportation";

            // panel3
            panel3.Controls.Add(_Stage_AGRI_Supp_2);
            panel3.Controls.Add(_Stage_Start);
            panel3.Controls.Add(_Stage_End);
            panel3.Controls.Add(_Stage_AGRI_Supp_4);
            panel3.Controls.Add(_Stage_AGRI_Supp_3);
            panel3.Controls.Add(_Stage_AGRI_Supp_1);
            panel3.Controls.Add(_Stage_AGRI_2);
            panel3.Controls.Add(_Stage_AGRI_1);
            panel3.Controls.Add(panelStageFinal);
            panel3.Controls.Add(_Stage_TEDF_1);
            panel3.Controls.Add(_Stage_TEDF_2);
            panel3.Dock = DockStyle.Fill;
            panel3.Location = new Point(0, 0);
            panel3.Name = "panel3";
            panel3.Size = new Size(557, 283);
            panel3.TabIndex = 17;

            // panelStageFinal
            panelStageFinal.Controls.Add(panelEquations);
            panelStageFinal.Controls.Add(panelFichierXml);
            panelStageFinal.Controls.Add(panelDalteRio);
            panelStageFinal.Controls.Add(label8);
            panelStageFinal.Controls.Add(label39);
            panelStageFinal.Dock = DockStyle.Fill;
            panelStageFinal.Location = new Point(0, 0);
            panelStageFinal.Name = "panelStageFinal";
            panelStageFinal.Size = new Size(557, 283);
            panelStageFinal.TabIndex = 19;
            panelStageFinal.Visible = false;

            // panelEquations
            panelEquations.Controls.Add(label41);
            panelEquations.Controls.Add(buttonConsulterEquations);
            panelEquations.Dock = DockStyle.Top;
            panelEquations.Location = new Point(0, 154);
            panelEquations.Name = "panelEquations";
            panelEquations.Size = new Size(557, 42);
            panelEquations.TabIndex = 28;

            // label41
            label41.AutoSize = true;
            label41.Location = new Point(3, 12);
            label41.Name = "label41";
            label41.Size = new Size(54, 13);
            label41.TabIndex = 22;
            label41.Text = "Équations";

            // buttonConsulterEquations
            buttonConsulterEquations.Location = new Point(281, 9);
            buttonConsulterEquations.Name = "buttonConsulterEquations";
            buttonConsulterEquations.Size = new Size(75, 23);
            buttonConsulterEquations.TabIndex = 23;
            buttonConsulterEquations.Text = "Consulter";
            buttonConsulterEquations.UseVisualStyleBackColor = true;
            buttonConsulterEquations.Click += buttonConsulterEquations_Click;

            // panelFichierXml
            panelFichierXml.Controls.Add(label42);
            panelFichierXml.Controls.Add(buttonConsulterFichierXml);
            panelFichierXml.Controls.Add(buttonCopierFichierXml);
            panelFichierXml.Dock = DockStyle.Top;
            panelFichierXml.Location = new Point(0, 112);
            panelFichierXml.Name = "panelFichierXml";
            panelFichierXml.Size = new Size(557, 42);
            panelFichierXml.TabIndex = 27;

            // label42
            label42.AutoSize = true;
            label42.Location = new Point(3, 12);
            label42.Name = "label42";
            label42.Size = new Size(63, 13);
            label42.TabIndex = 22;
            label42.Text = "Fichier XML";

            // buttonConsulterFichierXml
            buttonConsulterFichierXml.Location = new Point(281, 7);
            buttonConsulterFichierXml.Name = "buttonConsulterFichierXml";
            buttonConsulterFichierXml.Size = new Size(75, 23);
            buttonConsulterFichierXml.TabIndex = 23;
            buttonConsulterFichierXml.Text = "Consulter";
            buttonConsulterFichierXml.UseVisualStyleBackColor = true;
            buttonConsulterFichierXml.Click += buttonConsulterFichierXml_Click;

            // buttonCopierFichierXml
            buttonCopierFichierXml.Location = new Point(363, 7);
            buttonCopierFichierXml.Name = "buttonCopierFichierXml";
            buttonCopierFichierXml.Size = new Size(75, 23);
            buttonCopierFichierXml.TabIndex = 24;
            buttonCopierFichierXml.Text = "Copier";
            buttonCopierFichierXml.UseVisualStyleBackColor = true;
            buttonCopierFichierXml.Click += buttonCopierFichierXml_Click;

            // panelDalteRio
            panelDalteRio.Controls.Add(label40);
            panelDalteRio.Controls.Add(buttonConsulterDalteRio);
            panelDalteRio.Controls.Add(buttonCopierDalteRio);
            panelDalteRio.Dock = DockStyle.Top;
            panelDalteRio.Location = new Point(0, 70);
            panelDalteRio.Name = "panelDalteRio";
            panelDalteRio.Size = new Size(557, 42);
            panelDalteRio.TabIndex = 26;

            // label40
            label40.AutoSize = true;
            label40.Location = new Point(3, 12);
            label40.Name = "label40";
            label40.Size = new Size(98, 13);
            label40.TabIndex = 22;
            label40.Text = "État financiers PDF";

            // buttonConsulterDalteRio
            buttonConsulterDalteRio.Location = new Point(281, 7);
            buttonConsulterDalteRio.Name = "buttonConsulterDalteRio";
            buttonConsulterDalteRio.Size = new Size(75, 23);
            buttonConsulterDalteRio.TabIndex = 23;
            buttonConsulterDalteRio.Text = "Consulter";
            buttonConsulterDalteRio.UseVisualStyleBackColor = true;
            buttonConsulterDalteRio.Click += buttonConsulterDalteRio_Click;

            // buttonCopierDalteRio
            buttonCopierDalteRio.Location = new Point(364, 7);
            buttonCopierDalteRio.Name = "buttonCopierDalteRio";
            buttonCopierDalteRio.Size = new Size(75, 23);
            buttonCopierDalteRio.TabIndex = 24;
            buttonCopierDalteRio.Text = "Copier";
            buttonCopierDalteRio.UseVisualStyleBackColor = true;
            buttonCopierDalteRio.Click += buttonCopierDalteRio_Click;

            // label8
            label8.Dock = DockStyle.Top;
            label8.Location = new Point(0, 35);
            label8.Name = "label8";
            label8.Size = new Size(557, 35);
            label8.TabIndex = 21;
            label8.Text = "Cette étape permet de consulter les données qui seront transmisent à la financière agricole du Québec.";
            label8.Visible = false;

            // label39
            label39.AutoSize = true;
            label39.Dock = DockStyle.Top;
            label39.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label39.Location = new Point(0, 0);
            label39.Name = "label39";
            label39.Padding = new Padding(0, 5, 0, 10);
            label39.Size = new Size(276, 35);
            label39.TabIndex = 20;
            label39.Text = "Résumé des données financières";

            // panelEx1
            panelEx1.CanvasColor = SystemColors.Control;
            panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            panelEx1.Controls.Add(panel3);
            panelEx1.Controls.Add(flowLayoutPanel1);
            panelEx1.Dock = DockStyle.Fill;
            panelEx1.Location = new Point(0, 0);
            panelEx1.Name = "panelEx1";
            panelEx1.Size = new Size(557, 311);
            panelEx1.Style.Alignment = StringAlignment.Center;
            panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            panelEx1.Style.GradientAngle = 90;
            panelEx1.TabIndex = 18;
            panelEx1.Text = "panelEx1";

            // TEDFExportWizard
            AcceptButton = buttonTerminer;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(557, 311);
            Controls.Add(panelEx1);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "TEDFExportWizard";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Financière Agricole du Québec";
            flowLayoutPanel1.ResumeLayout(false);
            _Stage_Start.ResumeLayout(false);
            _Stage_Start.PerformLayout();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            _Stage_AGRI_Supp_3.ResumeLayout(false);
            _Stage_AGRI_Supp_3.PerformLayout();
            panel10.ResumeLayout(false);
            panel11.ResumeLayout(false);
            panel11.PerformLayout();
            _Stage_AGRI_Supp_2.ResumeLayout(false);
            _Stage_AGRI_Supp_2.PerformLayout();
            panelQuestion3_Modif.ResumeLayout(false);
            panelQuestion3_Modif.PerformLayout();
            panel6.ResumeLayout(false);
            panel6.PerformLayout();
            panelQuestion2_Modif.ResumeLayout(false);
            panelQuestion2_Modif.PerformLayout();
            panel5.ResumeLayout(false);
            panel5.PerformLayout();
            panel7.ResumeLayout(false);
            panel7.PerformLayout();
            _Stage_TEDF_1.ResumeLayout(false);
            _Stage_TEDF_1.PerformLayout();
            tableLayoutPanel3.ResumeLayout(false);
            tableLayoutPanel3.PerformLayout();
            _Stage_TEDF_2.ResumeLayout(false);
            _Stage_TEDF_2.PerformLayout();
            _Stage_AGRI_1.ResumeLayout(false);
            _Stage_AGRI_1.PerformLayout();
            _Stage_AGRI_Supp_1.ResumeLayout(false);
            _Stage_AGRI_Supp_1.PerformLayout();
            panel8.ResumeLayout(false);
            panel8.PerformLayout();
            _Catastrophes.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            tabPage2.ResumeLayout(false);
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            _Stage_AGRI_Supp_4.ResumeLayout(false);
            _Stage_AGRI_Supp_4.PerformLayout();
            panel9.ResumeLayout(false);
            panel9.PerformLayout();
            _Stage_AGRI_2.ResumeLayout(false);
            _Stage_AGRI_2.PerformLayout();
            tableLayoutPanel4.ResumeLayout(false);
            tableLayoutPanel4.PerformLayout();
            _Stage_End.ResumeLayout(false);
            _Stage_End.PerformLayout();
            panel3.ResumeLayout(false);
            panelStageFinal.ResumeLayout(false);
            panelStageFinal.PerformLayout();
            panelEquations.ResumeLayout(false);
            panelEquations.PerformLayout();
            panelFichierXml.ResumeLayout(false);
            panelFichierXml.PerformLayout();
            panelDalteRio.ResumeLayout(false);
            panelDalteRio.PerformLayout();
            panelEx1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
