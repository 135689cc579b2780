/*
 * Hosts the agricultural page of a client file: two number fields, links to two template files,
 * and views of surfaces, quotas and productive units. The write-only properties pass collections
 * and a manager straight to the child views. Assigning EntrepriseClientController gives the
 * controller the FADQ and NIM text controls. The links open a per-client copy of a template and
 * create that copy from the common folder the first time. The two paths are only read when a link
 * is clicked.
 */
using System;
using System.Windows.Forms;
using ZENBELIO.Data.Controllers.Entreprises.Clients;
using ZENBELIO.Data.Controllers.Common;
using DevComponents.DotNetBar;
using ZENBELIO.Data.Agricole.Contingents;
using ZENBELIO.Data.Agricole.Superficies;
using System.Collections.Generic;
using ZENBELIO.Data.Agricole.UnitesProductives;
using ZENBELIO.Core.Managers;
using System.IO;

namespace ZENBELIO.Controls.Entreprises.Clients
{
    public class UserControlAgricole : UserControl
    {
        #region Fields

        private string commonDataPath;
        private string clientPath;
        private EntrepriseClientController entrepriseClientController;

        #endregion Fields

        #region Properties

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // This extended style makes Windows paint the control and all its children in one
                // buffered pass, which reduces flicker while the nested tables resize or scroll.
                cp.ExStyle |= 0x02000000;    // WS_EX_COMPOSITED
                return cp;
            }
        }

        /// <summary>
        /// This setter and the others below keep nothing here; they assign straight to the child
        /// view, so reading the data back goes through those views.
        /// </summary>
        public ZENBELIO.Data.Agricole.Contingents.ContingentCollection Contingents
        {
            set { this.contingentsView1.Contingents = value; }
        }

        public ZENBELIO.Data.Agricole.Superficies.SuperficieCollection Superficies
        {
            set { this.superficiesView1.Superficies = value; }
        }

        public ZENBELIO.Data.Agricole.UnitesProductives.UniteProductiveClientCollection UPClient
        {
            set { this.upClientsView1.UnitesProductivesClient = value; }
        }
        public IEnumerable<ZENBELIO.Data.Agricole.UnitesProductives.UniteProductive> UPs
        {
            set { this.upClientsView1.UnitesProductives = value; }
        }

        public IChiffrierManager ChiffrierManager
        {
            set { this.upClientsView1.ChiffrierManager = value; }
        }

        /// <summary>
        /// Stored only, and read at click time by FileAgriOuverture. It must be set before either
        /// link is used.
        /// </summary>
        public string CommonDataPath
        {
            set { this.commonDataPath = value; }
        }

        public string ClientPath
        {
            set { this.clientPath = value; }
        }

        public EntrepriseClientController EntrepriseClientController
        {
            get { return this.entrepriseClientController; }
            // The setter calls Initialize, so the value must not be null. Each assignment hands
            // the text controls to the new controller.
            set
            {
                this.entrepriseClientController = value;
                this.Initialize();
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The controller receives the text controls themselves, not their text, so reading and
        /// writing the two numbers go through this control's inputs.
        /// </summary>
        private void Initialize()
        {
            this.entrepriseClientController.NoDossierFADQCtrl = this._NoDossierFADQ;
            this.entrepriseClientController.NIMCtrl = this._NIM;
        }
        #endregion Methods

        #region Constructors

        public UserControlAgricole()
        {
            InitializeComponent();

            // Rows 2 and 3 hold the "files to fill" heading and the two links. Both rows have
            // absolute sizes, so a height of 0 hides that section outside the domain this check
            // tests.
            if (!Commons.SecurityUtils.IsDomainRenteza)
            {
                tlpMain.RowStyles[2].Height = 0;
                tlpMain.RowStyles[3].Height = 0;
            }
        }

        private void linklblFormulaire_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            FileAgriOuverture("Formulaire agri.pdf");
        }

        private void linklblQuestionnaire_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            FileAgriOuverture("Questionnaire agri.xlsx");
        }


        /// <summary>
        /// The client copy always wins, and an existing client file is never replaced. The template
        /// is only copied when the client has no copy yet, so later edits stay per client.
        /// </summary>
        private void FileAgriOuverture(string document)
        {
            // The interpolated string yields two backslashes between folder and name. For example,
            // folder C:\Modeles and "Formulaire agri.pdf" give C:\Modeles\\Formulaire agri.pdf.
            FileInfo defaultFile = new FileInfo($"{this.commonDataPath}\\\\{document}");
            FileInfo currentFile = new FileInfo($"{this.clientPath}\\\\{document}");
            try
            {
                if (currentFile.Exists)
                {
                    System.Diagnostics.Process.Start(currentFile.FullName);
                }
                else if (defaultFile.Exists)
                {
                    // File.Copy without the overwrite flag throws if the target appears in the
                    // meantime, or if the client folder is missing; either case is handled by the
                    // catch below.
                    File.Copy(defaultFile.FullName, currentFile.FullName);
                    // Process.Start opens the copy with whatever program the shell associates with
                    // its extension.
                    System.Diagnostics.Process.Start(currentFile.FullName);
                }
                else
                {
                    // When neither file exists, only this message is shown and nothing is created
                    // or opened.
                    MessageBox.Show($"Le modèle du fichier ( {defaultFile.Name} ) n'existe plus dans le dossier par défaut ( {defaultFile.DirectoryName} ).", "ZENBELIO", MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                // Failures from the copy or the launch end here. The message names the template
                // file and folder, followed by the exception text, and the method returns.
                MessageBox.Show($"La tentative d'ouverture ou de création du fichier \"{defaultFile.Name}\" dans le dossier \"{defaultFile.DirectoryName}\" a rencontrée une erreur.{Environment.NewLine}{Environment.NewLine}{Environment.NewLine}{ex.Message}", "ZENBELIO", MessageBoxButtons.OK);
                //en cas d'erreur on abandonne pour ne pas bloquer le reste du programme
            }
        }
        #endregion Constructors

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }
        #endregion Dispose
        #region UI Elements
        /// <summary>
        /// These two inputs are the ones Initialize passes to the controller.
        /// </summary>
        private ZENBELIO.Controls.Common.TextControl _NoDossierFADQ;
        private ZENBELIO.Controls.Common.TextControl _NIM;
        private ZENBELIO.Controls.Agricole.Superficies.SuperficiesView superficiesView1;
        private ZENBELIO.Controls.Agricole.Contingents.ContingentsView contingentsView1;
        private ZENBELIO.Controls.Agricole.UnitesProductives.UPClientsView upClientsView1;
        private System.Windows.Forms.Panel panel1;
        private Common.UnderlinedLabel ulabelUP;
        private Common.UnderlinedLabel ulabelContigents;
        private Common.UnderlinedLabel ulabelSuperficies;
        private Common.UnderlinedLabel ulabelNoAgri;
        private Common.UnderlinedLabel ulabelFichiers;
        private DevComponents.DotNetBar.LabelX labelFadq;
        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private DevComponents.DotNetBar.LabelX labelNim;
        private LinkLabel linklblFormulaire;
        private LinkLabel linklblQuestionnaire;
        #endregion UI Elements
        #region Designer
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.ulabelNoAgri = new ZENBELIO.Controls.Common.UnderlinedLabel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.labelFadq = new DevComponents.DotNetBar.LabelX();
            this._NoDossierFADQ = new ZENBELIO.Controls.Common.TextControl();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.labelNim = new DevComponents.DotNetBar.LabelX();
            this._NIM = new ZENBELIO.Controls.Common.TextControl();
            this.ulabelFichiers = new ZENBELIO.Controls.Common.UnderlinedLabel();
            this.ulabelSuperficies = new ZENBELIO.Controls.Common.UnderlinedLabel();
            this.ulabelContigents = new ZENBELIO.Controls.Common.UnderlinedLabel();
            this.superficiesView1 = new ZENBELIO.Controls.Agricole.Superficies.SuperficiesView();
            this.contingentsView1 = new ZENBELIO.Controls.Agricole.Contingents.ContingentsView();
            this.ulabelUP = new ZENBELIO.Controls.Common.UnderlinedLabel();
            this.upClientsView1 = new ZENBELIO.Controls.Agricole.UnitesProductives.UPClientsView();
            this.linklblFormulaire = new System.Windows.Forms.LinkLabel();
            this.linklblQuestionnaire = new System.Windows.Forms.LinkLabel();
            this.panel1.SuspendLayout();
            this.tlpMain.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.tlpMain);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1203, 782);
            this.panel1.TabIndex = 0;
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 2;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpMain.Controls.Add(this.ulabelNoAgri, 0, 0);
            this.tlpMain.Controls.Add(this.tableLayoutPanel2, 0, 1);
            this.tlpMain.Controls.Add(this.tableLayoutPanel3, 1, 1);
            this.tlpMain.Controls.Add(this.ulabelFichiers, 0, 2);
            this.tlpMain.Controls.Add(this.ulabelSuperficies, 0, 4);
            this.tlpMain.Controls.Add(this.ulabelContigents, 1, 4);
            this.tlpMain.Controls.Add(this.superficiesView1, 0, 5);
            this.tlpMain.Controls.Add(this.contingentsView1, 1, 5);
            this.tlpMain.Controls.Add(this.ulabelUP, 0, 6);
            this.tlpMain.Controls.Add(this.upClientsView1, 0, 7);
            this.tlpMain.Controls.Add(this.linklblFormulaire, 0, 3);
            this.tlpMain.Controls.Add(this.linklblQuestionnaire, 1, 3);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(0, 0);
            this.tlpMain.Margin = new System.Windows.Forms.Padding(4);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 9;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 45F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 54F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 45F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 45F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 45F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 249F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 45F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tlpMain.Size = new System.Drawing.Size(1203, 782);
            this.tlpMain.TabIndex = 54;
            // 
            // ulabelNoAgri
            // 
            this.ulabelNoAgri.BackgroundStyle.Class = "";
            this.ulabelNoAgri.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.tlpMain.SetColumnSpan(this.ulabelNoAgri, 2);
            this.ulabelNoAgri.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ulabelNoAgri.Location = new System.Drawing.Point(4, 4);
            this.ulabelNoAgri.Margin = new System.Windows.Forms.Padding(4);
            this.ulabelNoAgri.Name = "ulabelNoAgri";
            this.ulabelNoAgri.Size = new System.Drawing.Size(1195, 37);
            this.ulabelNoAgri.TabIndex = 48;
            this.ulabelNoAgri.Text = "Numéros agricoles";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 75F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.labelFadq, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this._NoDossierFADQ, 1, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(4, 49);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(4);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(593, 46);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // labelFadq
            // 
            this.labelFadq.BackgroundStyle.Class = "";
            this.labelFadq.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelFadq.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelFadq.Location = new System.Drawing.Point(4, 4);
            this.labelFadq.Margin = new System.Windows.Forms.Padding(4);
            this.labelFadq.Name = "labelFadq";
            this.labelFadq.Size = new System.Drawing.Size(67, 38);
            this.labelFadq.TabIndex = 52;
            this.labelFadq.Text = "FADQ";
            // 
            // _NoDossierFADQ
            // 
            this._NoDossierFADQ.AcceptsTab = false;
            this._NoDossierFADQ.Dock = System.Windows.Forms.DockStyle.Fill;
            this._NoDossierFADQ.Location = new System.Drawing.Point(81, 6);
            this._NoDossierFADQ.Margin = new System.Windows.Forms.Padding(6);
            this._NoDossierFADQ.MaximumSize = new System.Drawing.Size(2000, 20);
            this._NoDossierFADQ.MinimumSize = new System.Drawing.Size(120, 30);
            this._NoDossierFADQ.Multiline = false;
            this._NoDossierFADQ.Name = "_NoDossierFADQ";
            this._NoDossierFADQ.ReadOnly = false;
            this._NoDossierFADQ.Size = new System.Drawing.Size(506, 30);
            this._NoDossierFADQ.TabIndex = 45;
            this._NoDossierFADQ.WatermarkText = "";
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Controls.Add(this.labelNim, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this._NIM, 1, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(605, 50);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(4);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(594, 45);
            this.tableLayoutPanel3.TabIndex = 1;
            // 
            // labelNim
            // 
            this.labelNim.BackgroundStyle.Class = "";
            this.labelNim.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelNim.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelNim.Location = new System.Drawing.Point(4, 4);
            this.labelNim.Margin = new System.Windows.Forms.Padding(4);
            this.labelNim.Name = "labelNim";
            this.labelNim.Size = new System.Drawing.Size(112, 37);
            this.labelNim.TabIndex = 53;
            this.labelNim.Text = "NIM";
            // 
            // _NIM
            // 
            this._NIM.AcceptsTab = false;
            this._NIM.Dock = System.Windows.Forms.DockStyle.Fill;
            this._NIM.Location = new System.Drawing.Point(126, 6);
            this._NIM.Margin = new System.Windows.Forms.Padding(6);
            this._NIM.MaximumSize = new System.Drawing.Size(2000, 20);
            this._NIM.MinimumSize = new System.Drawing.Size(120, 30);
            this._NIM.Multiline = false;
            this._NIM.Name = "_NIM";
            this._NIM.ReadOnly = false;
            this._NIM.Size = new System.Drawing.Size(462, 30);
            this._NIM.TabIndex = 44;
            this._NIM.WatermarkText = "";
            // 
            // ulabelFichiers
            // 
            this.ulabelFichiers.BackgroundStyle.Class = "";
            this.ulabelFichiers.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.tlpMain.SetColumnSpan(this.ulabelFichiers, 2);
            this.ulabelFichiers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ulabelFichiers.Location = new System.Drawing.Point(4, 103);
            this.ulabelFichiers.Margin = new System.Windows.Forms.Padding(4);
            this.ulabelFichiers.Name = "ulabelFichiers";
            this.ulabelFichiers.Size = new System.Drawing.Size(1195, 37);
            this.ulabelFichiers.TabIndex = 48;
            this.ulabelFichiers.Text = "Fichiers à remplir";
            // 
            // ulabelSuperficies
            // 
            this.ulabelSuperficies.BackgroundStyle.Class = "";
            this.ulabelSuperficies.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ulabelSuperficies.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ulabelSuperficies.Location = new System.Drawing.Point(4, 193);
            this.ulabelSuperficies.Margin = new System.Windows.Forms.Padding(4);
            this.ulabelSuperficies.Name = "underlinedLabelSuperficies";
            this.ulabelSuperficies.Size = new System.Drawing.Size(593, 37);
            this.ulabelSuperficies.TabIndex = 49;
            this.ulabelSuperficies.Text = "Superficies";
            // 
            // ulabelContigents
            // 
            this.ulabelContigents.BackgroundStyle.Class = "";
            this.ulabelContigents.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ulabelContigents.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ulabelContigents.Location = new System.Drawing.Point(605, 193);
            this.ulabelContigents.Margin = new System.Windows.Forms.Padding(4);
            this.ulabelContigents.Name = "ulabelContigents";
            this.ulabelContigents.Size = new System.Drawing.Size(594, 37);
            this.ulabelContigents.TabIndex = 50;
            this.ulabelContigents.Text = "Contingents";
            // 
            // superficiesView1
            // 
            this.superficiesView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.superficiesView1.Location = new System.Drawing.Point(6, 240);
            this.superficiesView1.Margin = new System.Windows.Forms.Padding(6);
            this.superficiesView1.Name = "superficiesView1";
            this.superficiesView1.Padding = new System.Windows.Forms.Padding(8, 0, 8, 8);
            this.superficiesView1.Size = new System.Drawing.Size(589, 237);
            this.superficiesView1.Superficies = null;
            this.superficiesView1.TabIndex = 43;
            // 
            // contingentsView1
            // 
            this.contingentsView1.Contingents = null;
            this.contingentsView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contingentsView1.Location = new System.Drawing.Point(607, 240);
            this.contingentsView1.Margin = new System.Windows.Forms.Padding(6);
            this.contingentsView1.Name = "contingentsView1";
            this.contingentsView1.Padding = new System.Windows.Forms.Padding(8, 0, 8, 8);
            this.contingentsView1.Size = new System.Drawing.Size(590, 237);
            this.contingentsView1.TabIndex = 42;
            // 
            // ulabelUP
            // 
            this.ulabelUP.BackgroundStyle.Class = "";
            this.ulabelUP.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.tlpMain.SetColumnSpan(this.ulabelUP, 2);
            this.ulabelUP.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ulabelUP.Location = new System.Drawing.Point(4, 487);
            this.ulabelUP.Margin = new System.Windows.Forms.Padding(4);
            this.ulabelUP.Name = "ulabelUP";
            this.ulabelUP.Size = new System.Drawing.Size(1195, 37);
            this.ulabelUP.TabIndex = 51;
            this.ulabelUP.Text = "Unités productives";
            // 
            // upClientsView1
            // 
            this.upClientsView1.ChiffrierManager = null;
            this.tlpMain.SetColumnSpan(this.upClientsView1, 2);
            this.upClientsView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.upClientsView1.Location = new System.Drawing.Point(6, 534);
            this.upClientsView1.Margin = new System.Windows.Forms.Padding(6);
            this.upClientsView1.Name = "upClientsView1";
            this.upClientsView1.Padding = new System.Windows.Forms.Padding(8, 0, 8, 8);
            this.upClientsView1.Size = new System.Drawing.Size(1191, 212);
            this.upClientsView1.TabIndex = 41;
            this.upClientsView1.UnitesProductives = null;
            this.upClientsView1.UnitesProductivesClient = null;
            // 
            // linklblFormulaire
            // 
            this.linklblFormulaire.AutoSize = true;
            this.linklblFormulaire.Dock = System.Windows.Forms.DockStyle.Fill;
            this.linklblFormulaire.LinkColor = System.Drawing.Color.Navy;
            this.linklblFormulaire.Location = new System.Drawing.Point(5, 149);
            this.linklblFormulaire.Margin = new System.Windows.Forms.Padding(5);
            this.linklblFormulaire.Name = "linklblFormulaire";
            this.linklblFormulaire.Padding = new System.Windows.Forms.Padding(5);
            this.linklblFormulaire.Size = new System.Drawing.Size(591, 35);
            this.linklblFormulaire.TabIndex = 52;
            this.linklblFormulaire.TabStop = true;
            this.linklblFormulaire.Text = "Formulaire Agri";
            this.linklblFormulaire.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linklblFormulaire.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linklblFormulaire_LinkClicked);
            // 
            // linklblQuestionnaire
            // 
            this.linklblQuestionnaire.AutoSize = true;
            this.linklblQuestionnaire.Dock = System.Windows.Forms.DockStyle.Fill;
            this.linklblQuestionnaire.LinkColor = System.Drawing.Color.Navy;
            this.linklblQuestionnaire.Location = new System.Drawing.Point(606, 149);
            this.linklblQuestionnaire.Margin = new System.Windows.Forms.Padding(5);
            this.linklblQuestionnaire.Name = "linklblQuestionnaire";
            this.linklblQuestionnaire.Padding = new System.Windows.Forms.Padding(5);
            this.linklblQuestionnaire.Size = new System.Drawing.Size(592, 35);
            this.linklblQuestionnaire.TabIndex = 53;
            this.linklblQuestionnaire.TabStop = true;
            this.linklblQuestionnaire.Text = "Questionnaire Agri";
            this.linklblQuestionnaire.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linklblQuestionnaire.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linklblQuestionnaire_LinkClicked);
            // 
            // UserControlAgricole
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(144F, 144F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSize = true;
            this.Controls.Add(this.panel1);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "UserControlAgricole";
            this.Size = new System.Drawing.Size(1203, 782);
            this.panel1.ResumeLayout(false);
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
