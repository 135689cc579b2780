/*
 * Shows one recent client as a clickable card: the company name, or the folder name in
 * parentheses, above the last-modified time. Enter, leave and click handlers go on the panel and
 * each of its direct children, so the whole card highlights and responds. A click compares the
 * current client's mapped file path with this card's path and either warns that the folder is
 * already open or raises OpenClientRequested for the host to act on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Commons.FormManagement;
using DevComponents.DotNetBar;
using ZENBELIO.Core.Config;
using ZENBELIO.Core.Managers;
using ZENBELIO.Managers;
using ZENBELIO.Tools.Converter;

namespace ZENBELIO.UI
{
    public class ShowRecentClients : UserControl
    {
        private readonly IRecentClientManager recentClientManager;

        private RecentClient recentClient;

        private IContainer components;
        private PictureBox pictureBoxDossierClient;
        private Label labelDerniereModification2;
        private Label labelRaisonSociale;
        private PanelEx panelExAffichageClient;
        private Label labelDerniereModification;
        private Label labelLigneHorizontale;

        public ShowRecentClients(
            RecentClient recentClient,
            IGEFConfigManager configManager,
            ConvertManager convertManager,
            IActiveYearProvider activeYearProvider,
            IClientManager clientManager,
            IFormManager formManager,
            IGEFActionManager actionManager,
            IRecentClientManager recentClientManager)
        {
            this.recentClientManager = recentClientManager;
            // The WorkingFolder is built only to map the current client's folder name to a file
            // path when a click is checked.
            workingFolder = new WorkingFolder(configManager, convertManager, activeYearProvider, clientManager);
            InitializeComponent();
            // Assigned after InitializeComponent because the setter calls UpdateText, which writes
            // to the labels created there.
            RecentClient = recentClient;

            // on intègre des évènements sur les contrôles afin de rendre l'ensemble du panel interactif
            panelExAffichageClient.MouseEnter += OnMouseEnter;
            panelExAffichageClient.MouseLeave += OnMouseLeave;
            panelExAffichageClient.Cursor = Cursors.Hand;
            panelExAffichageClient.Click += OnClick;
            // on parcourt chaque enfant de panelExAffichageClient et on leur accorde les évènements du panel
            foreach (Control c in panelExAffichageClient.Controls)
            {
                c.MouseEnter += OnMouseEnter;
                c.MouseLeave += OnMouseLeave;
                c.Cursor = Cursors.Hand;
                c.Click += OnClick;
            }
        }


        public RecentClient RecentClient
        {
            get => recentClient;
            // Each assignment refreshes both labels, so replacing the client updates the card at
            // once.
            set
            {
                recentClient = value;
                UpdateText();
            }
        }

        private void OnMouseEnter(object sender, EventArgs e)
        {
            panelExAffichageClient.BackColor = Color.LightBlue;
        }

        private void OnMouseLeave(object sender, EventArgs e)
        {
            panelExAffichageClient.BackColor = Color.Transparent;
        }

        private void UpdateText()
        {
            // With an empty or null CorporateName the format gives only the folder in parentheses,
            // e.g. folder "123" shows "(123)"; otherwise the name is shown alone.
            var companyNameDisplay = string.IsNullOrEmpty(RecentClient.CorporateName)
                ? string.Format(DisplayFormatWithFolderNumber, RecentClient.CorporateName, RecentClient.FolderName)
                : RecentClient.CorporateName;

            labelRaisonSociale.Text = companyNameDisplay;
            // The timestamp uses a fixed year-month-day and 24-hour pattern, e.g. "2021-03-05
            // 14:07".
            labelDerniereModification2.Text = $"{RecentClient.LastModified:yyyy-MM-dd HH:mm}";
        }

        private void OnClick(object sender, EventArgs e)
        {
            // When no client is current the check is skipped; otherwise the paths are compared as
            // exact strings, so paths differing only in case are treated as different folders.
            if (recentClientManager.Current != null && workingFolder.MapClientFileNameToFilePath(recentClientManager.Current.FolderName) == recentClient.FilePath)
            {
                MessageBox.Show("Le dossier du client que vous tentez d'ouvrir est déjà ouvert.", "ZENBELIO", MessageBoxButtons.OK);
                return;
            }

            OnOpenClientRequested();
        }

        /// <summary>
        /// Raised with this control as sender, so the handler reads the chosen client from its
        /// RecentClient property.
        /// </summary>
        public event EventHandler OpenClientRequested;

        protected void OnOpenClientRequested()
        {
            OpenClientRequested?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Used to create ShowRecentClients text
        /// </summary>
        private const string DisplayFormatWithFolderNumber = "{0}({1})";

        /// <summary>
        /// Use to map path
        /// </summary>
        private readonly WorkingFolder workingFolder;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ShowRecentClients));
            labelDerniereModification2 = new Label();
            labelRaisonSociale = new Label();
            panelExAffichageClient = new PanelEx();
            labelLigneHorizontale = new Label();
            labelDerniereModification = new Label();
            pictureBoxDossierClient = new PictureBox();
            panelExAffichageClient.SuspendLayout();
            ((ISupportInitialize)pictureBoxDossierClient).BeginInit();
            SuspendLayout();
            // 
            // labelDerniereModification2
            // 
            labelDerniereModification2.AutoSize = true;
            labelDerniereModification2.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelDerniereModification2.Location = new Point(167, 25);
            labelDerniereModification2.Name = "labelDerniereModification2";
            labelDerniereModification2.Size = new Size(65, 13);
            labelDerniereModification2.TabIndex = 3;
            labelDerniereModification2.Text = "[29/142/10]";
            // 
            // labelRaisonSociale
            // 
            labelRaisonSociale.AutoSize = true;
            labelRaisonSociale.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelRaisonSociale.Location = new Point(58, 3);
            labelRaisonSociale.Name = "labelRaisonSociale";
            labelRaisonSociale.Size = new Size(50, 13);
            labelRaisonSociale.TabIndex = 2;
            labelRaisonSociale.Text = "{0} ({1})";
            // 
            // panelExAffichageClient
            // 
            panelExAffichageClient.CanvasColor = SystemColors.Control;
            panelExAffichageClient.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            panelExAffichageClient.Controls.Add(labelLigneHorizontale);
            panelExAffichageClient.Controls.Add(labelDerniereModification);
            panelExAffichageClient.Controls.Add(labelDerniereModification2);
            panelExAffichageClient.Controls.Add(pictureBoxDossierClient);
            panelExAffichageClient.Controls.Add(labelRaisonSociale);
            panelExAffichageClient.Location = new Point(3, 2);
            panelExAffichageClient.Name = "panelExAffichageClient";
            panelExAffichageClient.Size = new Size(286, 43);
            panelExAffichageClient.Style.Alignment = StringAlignment.Center;
            panelExAffichageClient.Style.BackColor1.Alpha = 0;
            panelExAffichageClient.Style.BackColor1.Color = Color.Transparent;
            panelExAffichageClient.Style.BackColor2.Alpha = 0;
            panelExAffichageClient.Style.BackColor2.Color = Color.Transparent;
            panelExAffichageClient.Style.Border = eBorderType.SingleLine;
            panelExAffichageClient.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            panelExAffichageClient.Style.CornerDiameter = 12;
            panelExAffichageClient.Style.CornerType = eCornerType.Rounded;
            panelExAffichageClient.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            panelExAffichageClient.Style.GradientAngle = 90;
            panelExAffichageClient.TabIndex = 4;
            // 
            // labelLigneHorizontale
            // 
            labelLigneHorizontale.BackColor = Color.Black;
            labelLigneHorizontale.ForeColor = Color.Black;
            labelLigneHorizontale.Location = new Point(55, 21);
            labelLigneHorizontale.Name = "labelLigneHorizontale";
            labelLigneHorizontale.Size = new Size(220, 1);
            labelLigneHorizontale.TabIndex = 29;
            // 
            // labelDerniereModification
            // 
            labelDerniereModification.AutoSize = true;
            labelDerniereModification.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            labelDerniereModification.Location = new Point(58, 25);
            labelDerniereModification.Name = "labelDerniereModification";
            labelDerniereModification.Size = new Size(112, 13);
            labelDerniereModification.TabIndex = 5;
            labelDerniereModification.Text = "Dernière modification:";
            // 
            // pictureBoxDossierClient
            // 
            pictureBoxDossierClient.Image = (Image)resources.GetObject("pictureBoxDossierClient.Image");
            pictureBoxDossierClient.Location = new Point(12, 6);
            pictureBoxDossierClient.Name = "pictureBoxDossierClient";
            pictureBoxDossierClient.Size = new Size(40, 35);
            pictureBoxDossierClient.TabIndex = 0;
            pictureBoxDossierClient.TabStop = false;
            // 
            // ShowRecentClients
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(panelExAffichageClient);
            Margin = new Padding(0);
            Name = "ShowRecentClients";
            Size = new Size(298, 49);
            panelExAffichageClient.ResumeLayout(false);
            panelExAffichageClient.PerformLayout();
            ((ISupportInitialize)pictureBoxDossierClient).EndInit();
            ResumeLayout(false);
        }
    }
}
