/*
 * Shows the start dialog, where the user picks a client folder to open, opens a recent client or a
 * file from anywhere, creates a new client, or quits the application. Every opening path builds an
 * OpenAction, answers its "FileName" input request with a path, and closes the page once the
 * action reports success. The window position comes from the last closed instance, or else from
 * the configured screen, or else from the designer's CenterScreen. The "do not show again"
 * checkbox writes the ShowStartPage option back to the configuration and saves it on every change.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using ZENBELIO.Actions;
using ZENBELIO.Core.Config;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Dao;
using ZENBELIO.Managers;
using Commons.FormManagement;
using Commons.FormManagement.Action;
using ZENBELIO.Properties;
using ZENBELIO.Tools.Converter;
using Commons.Utils;
using ZENBELIO.Controls;

namespace ZENBELIO.UI
{
    public class StartPage : DialogWindowBaseForm
    {
        /// <summary>
        /// Services kept so that each click can build a fresh OpenAction, NewAction or
        /// ShowRecentClients entry with the same dependencies.
        /// </summary>
        private readonly IGEFConfigManager configManager;
        private readonly ConvertManager convertManager;
        private readonly IActiveYearProvider activeYearProvider;
        private readonly IClientManager clientManager;
        /// <summary>
        /// Built in the constructor from the same managers; it supplies the combo box's folder list
        /// and turns a folder name into a file path for OpenClientFile.
        /// </summary>
        private readonly WorkingFolder workingFolder;
        private readonly IRecentClientManager recentClientManager;
        private readonly IFormManager formManager;
        private readonly IGEFActionManager actionManager;
        private readonly ZENBELIO.Core.Managers.IApplicationStateChanger applicationStateChanger;
        private const string ConfigFileName = "\\StartPageConfig.xml";
        /// <summary>
        /// Static, so shared by every StartPage in the process; StartPageFormClosing writes them,
        /// and the constructor reuses them only when both are non-zero, so a saved X or Y of
        /// exactly 0 counts as no saved position.
        /// </summary>
        private static int xCoordinate;
        private static int yCoordinate;

        public StartPage(IGEFConfigManager configManager, ConvertManager convertManager, IActiveYearProvider activeYearProvider, IClientManager clientManager, IFormManager formManager, IGEFActionManager actionManager, IRecentClientManager recentClientManager, ZENBELIO.Core.Managers.IApplicationStateChanger applicationStateChanger)
        {
            // Making the main form the owner keeps this dialog above it and ties the dialog's
            // lifetime to it.
            Owner = formManager.MainForm;
            InitializeComponent();

            // The position comes from the first rule that applies: the location saved by the last
            // closed instance, then the centre of the configured screen, then the designer's
            // CenterScreen.
            if (xCoordinate != 0 && yCoordinate != 0)
            {
                this.StartPosition = FormStartPosition.Manual;
                this.Location = new Point(xCoordinate, yCoordinate);
            }
            else if (configManager.Config.InterfaceOptionsConfig.ScreenId != 0 &&
                     configManager.Config.InterfaceOptionsConfig.ScreenId <= Screen.AllScreens.Length)
            {
                Screen screen = Screen.AllScreens[configManager.Config.InterfaceOptionsConfig.ScreenId - 1];
                this.StartPosition = FormStartPosition.Manual;
                // Centres the form in the screen's working area; for a working area with Left 1920
                // and Width 1920 and a form 458 wide, Left = 1920 + 960 - 229 = 2651.
                this.Left = screen.WorkingArea.Left + screen.WorkingArea.Width / 2 - this.Width / 2;
                this.Top = screen.WorkingArea.Top + screen.WorkingArea.Height / 2 - this.Height / 2;
            }

            this.Shown += StartPageShown;

            AddFormMoveToControl(pictureBoxLogo);

            // The positioning above reads the configManager parameter because the fields are not
            // assigned until here.
            this.configManager = configManager;
            this.actionManager = actionManager;
            this.recentClientManager = recentClientManager;
            this.formManager = formManager;
            this.convertManager = convertManager;
            this.activeYearProvider = activeYearProvider;
            this.clientManager = clientManager;
            this.applicationStateChanger = applicationStateChanger;

            // Must come after the field assignments, because it is given this.configManager,
            // this.activeYearProvider and this.clientManager.
            workingFolder = new WorkingFolder(this.configManager, convertManager, this.activeYearProvider, this.clientManager);

            comboBoxExNomDossierClient.WatermarkText = "Choisir le nom du dossier";
            comboBoxExNomDossierClient.WatermarkBehavior = eWatermarkBehavior.HideOnFocus;
            // Items are displayed through DisplayMember "Text", set in InitializeComponent.
            this.comboBoxExNomDossierClient.DataSource = workingFolder.GetFullClientList();

            // Each action is wired to both its link label and its icon, so either one runs the
            // same handler.
            this.linkLabelClonerClient.LinkClicked += this.CloneClient;
            this.pictureBoxClonerClient.Click += this.CloneClient;

            this.linkLabelGestionClients.LinkClicked += this.ClientManagement;
            this.pictureBoxGestionClients.Click += this.ClientManagement;

            this.linkLabelNouveauClient.LinkClicked += this.NewClient;
            this.pictureBoxIconeNouveauClient.Click += this.NewClient;

            this.linkLabelRenommerClient.LinkClicked += this.RenameClient;
            this.pictureBoxRenommerClient.Click += this.RenameClient;

            this.linkLabelQuitter.LinkClicked += this.CloseForm;
            this.pictureBoxQuitter.Click += this.CloseForm;

            // Replaces the designer placeholder "Version {0}" with the running version.
            labelVersion.Text = $@"Version {UpdateTools.getVersion()}";
            // Only direct children of the panel get the Escape/F12 handler, and this includes the
            // combo box. Controls nested inside them, such as the recent-client entries added to
            // the flow panel in FormLoad, do not get it.
            foreach (Control control in this.panelExBaseForm.Controls)
            {
                control.KeyDown += this.CloseFormWithKey;
            }
        }

        /// <summary>
        /// Ouvre le fichier client sélectionné.
        /// </summary>
        public void OpenClientFile()
        {
            // The folder name is whatever the combo box shows, whether typed or picked from the
            // list.
            string noDossier = comboBoxExNomDossierClient.Text;

            if (string.IsNullOrEmpty(noDossier))
            {
                // Protection buggée sur le click
                return;
            }

            // Exact, case-sensitive comparison with the folder of the client that is already open,
            // so reopening it is refused with a message.
            if (recentClientManager.Current != null && recentClientManager.Current.FolderName == noDossier)
            {
                MessageBox.Show("Le dossier du client que vous tentez d'ouvrir est déjà ouvert.", "ZENBELIO",
                    MessageBoxButtons.OK);
                return;
            }

            // A name that cannot be mapped to a path in the default folder stops here, before any
            // OpenAction is built.
            if (string.IsNullOrEmpty(workingFolder.MapClientFileNameToFilePath(noDossier)))
            {
                MessageBox.Show("Le dossier du client n'existe pas dans le répertoire par défaut.", "ZENBELIO",
                    MessageBoxButtons.OK);
                return;
            }

            // OpenAction requests its file through UserInputRequired; only the "FileName" request
            // is answered, by mapping the same folder name again.
            OpenAction openAction = new OpenAction(clientManager, this.configManager, convertManager, this.formManager, this.actionManager, activeYearProvider, this.applicationStateChanger);
            openAction.UserInputRequired += delegate (object sender, UserInputRequiredEventArgs e)
                {
                    if (e.InputId == "FileName")
                    {
                        e.InputValue = workingFolder.MapClientFileNameToFilePath(noDossier);
                    }
                };
            // On failure the page stays open, so the user can choose another client.
            openAction.ActionCompleted += delegate(object sender, ActionCompletedEventArgs e)
                                              {
                                                  if (e.IsSuccessful)
                                                  {
                                                      this.Close();
                                                  }
                                              };
            openAction.Execute();
        }

        public void NewClient(object sender, EventArgs e)
        {
            // Dims the page while the new-client action runs; the page itself is passed to
            // NewAction as its last argument.
            this.Opacity = 0.4;
            NewAction newAction = new NewAction(clientManager, this.actionManager, this.configManager, this.formManager, this);
            newAction.ActionCompleted += delegate(object sender1, ActionCompletedEventArgs e1)
                                             {
                                                 if (e1.IsSuccessful)
                                                 {
                                                     this.Close();
                                                 }
                                             };
            newAction.Execute();
        }

        public void CloneClient(object sender, EventArgs e)
        {
        }

        public void ClientManagement(object sender, EventArgs e)
        {
        }

        public void RenameClient(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Unlike Close, this ends the whole application: ExitThread stops this thread's message
        /// loop, then Environment.Exit ends the process with the current exit code.
        /// </summary>
        public void CloseForm(object sender, EventArgs e)
        {
            System.Windows.Forms.Application.ExitThread();
            Environment.Exit(Environment.ExitCode);
        }

        private void FormLoad(object sender, EventArgs e)
        {
            // Centres the logo horizontally; with a form 458 wide and a logo 302 wide, Left = (458
            // - 302) / 2 = 78.
            this.pictureBoxLogo.Left = (this.Width - this.pictureBoxLogo.Width) / 2;
            // These handlers emulate the watermark by swapping the text itself (see
            // ComboBoxGotFocus and ComboBoxLostFocus).
            this.comboBoxExNomDossierClient.LostFocus += this.ComboBoxLostFocus;
            this.comboBoxExNomDossierClient.GotFocus += this.ComboBoxGotFocus;
            // Adds one entry per recent client to the top-down flow panel, in the order the
            // manager lists them.
            foreach (RecentClient recentClient in recentClientManager.RecentClients)
            {
                ShowRecentClients showRecentClients = new ShowRecentClients(recentClient, configManager, convertManager, this.activeYearProvider, this.clientManager, this.formManager, this.actionManager, this.recentClientManager);
                showRecentClients.OpenClientRequested += delegate (object sender1, EventArgs e1)
                                                             {
                                                                 // Opening a recent client uses the entry's stored
                                                                 // FilePath directly, without the already-open and
                                                                 // path checks done in OpenClientFile.
                                                                 OpenAction openAction = new OpenAction(clientManager, this.configManager, convertManager, this.formManager, this.actionManager, activeYearProvider, this.applicationStateChanger);
                                                                 openAction.UserInputRequired += delegate (object sender2, UserInputRequiredEventArgs eventArgs)
                                                                 {
                                                                     if (eventArgs.InputId == "FileName")
                                                                     {
                                                                         eventArgs.InputValue = showRecentClients.RecentClient.FilePath;
                                                                     }
                                                                 };
                                                                 openAction.ActionCompleted += delegate (object sender3, ActionCompletedEventArgs eventArgs)
                                                                 {
                                                                     if (eventArgs.IsSuccessful)
                                                                     {
                                                                         this.Close();
                                                                     }
                                                                 };
                                                                 openAction.Execute();
                                                             };
                // The flow panel does not wrap, so the entries form a single column.
                flowLayoutPanelHistoriqueClients.Controls.Add(showRecentClients);
            }
            this.pictureBoxIconeOuvrirClient.Cursor = Cursors.Hand;
            this.pictureBoxOuvrirClientAutreEmplacement.Cursor = Cursors.Hand;
            this.pictureBoxRenommerClient.Cursor = Cursors.Hand;
            this.pictureBoxIconeNouveauClient.Cursor = Cursors.Hand;
            this.pictureBoxGestionClients.Cursor = Cursors.Hand;
            this.pictureBoxClonerClient.Cursor = Cursors.Hand;
            this.pictureBoxQuitter.Cursor = Cursors.Hand;
            // Setting Checked here raises CheckedChanged, which InitializeComponent wired,
            // whenever the value differs from the designer default; the handler then writes the
            // same option back and saves the configuration.
            this.checkBoxNePlusAfficher.Checked = !configManager.Config.InterfaceOptionsConfig.ShowStartPage;
        }

        private void ComboBoxGotFocus(object sender, EventArgs e)
        {
            // Clears the text only when it equals the watermark, so real input is kept when focus
            // returns.
            if (comboBoxExNomDossierClient.Text == comboBoxExNomDossierClient.WatermarkText)
            {
                comboBoxExNomDossierClient.Text = string.Empty;
                comboBoxExNomDossierClient.ForeColor = Color.Black;
            }
        }

        private void ComboBoxLostFocus(object sender, EventArgs e)
        {
            // An empty box gets the watermark text back, drawn in grey to tell it apart from
            // input.
            if (string.IsNullOrEmpty(comboBoxExNomDossierClient.Text))
            {
                comboBoxExNomDossierClient.Text = comboBoxExNomDossierClient.WatermarkText;
                comboBoxExNomDossierClient.ForeColor = Color.LightSlateGray;
            }
        }

        /// <summary>
        /// Click handler for the base form's close icon; it closes only this page.
        /// </summary>
        private void PictureBoxExitStartPage(object sender, EventArgs e)
        {
            Close();
        }

        private void StartPageShown(object sender, EventArgs e)
        {
            /*
             * Empêche le texte associé au control de recherche de dossier client
             * d'être sélectionné lors de l'ouverture de la fenêtre.
             */
            this.comboBoxExNomDossierClient.Text = string.Empty;
            // Gives the combo box keyboard focus, so Enter (ComboBoxExNomDossierClientKeyDown)
            // opens the typed folder at once.
            this.comboBoxExNomDossierClient.Focus();
        }

        private void EffacerTout(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Clears the manager's recent list and removes the displayed entries; the two are
            // emptied together so the view matches the list.
            recentClientManager.RecentClients.Clear();
            flowLayoutPanelHistoriqueClients.Controls.Clear();
        }

        private void PictureBoxIconeOuvrirClientClick(object sender, EventArgs e)
        {
            OpenClientFile();
        }

        private void ComboBoxExNomDossierClientKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                OpenClientFile();
            }
        }

        private void StartPageFormClosing(object sender, FormClosingEventArgs e)
        {
            // Saved for the next StartPage created in this process (see the constructor).
            xCoordinate = this.Location.X;
            yCoordinate = this.Location.Y;
        }

        private void CheckBoxNePlusAfficherCheckedChanged(object sender, EventArgs e)
        {
            // The checkbox means "do not show", so its value is inverted before storing it, then
            // the configuration is saved at once.
            configManager.Config.InterfaceOptionsConfig.ShowStartPage = !this.checkBoxNePlusAfficher.Checked;
            configManager.Save();
        }

        private void CloseFormWithKey(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // Escape and F12 both close only this page; they do not exit the application.
                case Keys.Escape:
                    Close();
                    break;
                case Keys.F12:
                    Close();
                    break;
            }
        }

        /// <summary>
        /// Opens a client file from any location by answering the "FileName" request through a file
        /// dialog instead of the folder list.
        /// </summary>
        private void OpenFromOtherLocation(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OpenAction openAction = new OpenAction(clientManager, configManager, convertManager, formManager, actionManager, activeYearProvider, this.applicationStateChanger);
            openAction.UserInputRequired += delegate(object s, UserInputRequiredEventArgs eventArgs)
                                                {
                                                    using (OpenFileDialog dialog = new OpenFileDialog())
                                                    {
                                                        // The extension appears both in the label and in the
                                                        // pattern; for an extension E the dialog offers one
                                                        // filter that matches *E.
                                                        dialog.Filter = string.Format("Fichiers client ZENBELIO (*{0}) | *{1}", clientManager.FileExtension, clientManager.FileExtension);
                                                        dialog.Multiselect = false;
                                                        dialog.InitialDirectory = configManager.Config.AppPaths[AppPaths.Clients];

                                                        // If the user cancels, InputValue is left unchanged.
                                                        if (dialog.ShowDialog() != DialogResult.Cancel)
                                                        {
                                                            eventArgs.InputValue = dialog.FileName;
                                                        }
                                                    }
                                                };
            openAction.ActionCompleted += delegate (object s, ActionCompletedEventArgs eventArgs)
                                                                    {
                                                                        if (eventArgs.IsSuccessful)
                                                                        {
                                                                            this.Close();
                                                                        }
                                                                    };
            openAction.Execute();
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Controls created and laid out in InitializeComponent; the constructor and FormLoad
        /// attach most of their behaviour.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxNePlusAfficher;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelHistoriqueClients;
        private System.Windows.Forms.LinkLabel linkLabelNouveauClient;
        private System.Windows.Forms.LinkLabel linkLabelGestionClients;
        private System.Windows.Forms.Label labelDerniersClients;
        private System.Windows.Forms.PictureBox pictureBoxIconeOuvrirClient;
        private System.Windows.Forms.PictureBox pictureBoxIconeNouveauClient;
        private System.Windows.Forms.PictureBox pictureBoxGestionClients;
        private System.Windows.Forms.PictureBox pictureBoxClonerClient;
        private System.Windows.Forms.LinkLabel linkLabelClonerClient;
        private System.Windows.Forms.Label labelLigneVerticale;
        private System.Windows.Forms.Label labelLigneHorizontale;
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.PictureBox pictureBoxLogo;
        private System.Windows.Forms.PictureBox pictureBoxOuvrirClientAutreEmplacement;
        private System.Windows.Forms.LinkLabel linkLabelQuitter;
        private System.Windows.Forms.PictureBox pictureBoxQuitter;
        private System.Windows.Forms.PictureBox pictureBoxRenommerClient;
        private System.Windows.Forms.LinkLabel linkLabelRenommerClient;
        private System.Windows.Forms.Label labelAutresActions;
        private System.Windows.Forms.Label labelLigneHorizontale2;
        private System.Windows.Forms.LinkLabel linkLabelOuvrirClientAutreEmplacement;
        private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxExNomDossierClient;
        private System.Windows.Forms.LinkLabel linkLabelEffaceTout;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the components container only on an explicit Dispose call, then lets the
            // base form release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and positions the controls on the base form's panel and sets their styles. It
        /// wires the Load, FormClosing, checkbox, combo Enter key, "other location" and "clear all"
        /// links, the open icon and the base close icon; the constructor must call it before using
        /// any control.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkBoxNePlusAfficher = new System.Windows.Forms.CheckBox();
            this.flowLayoutPanelHistoriqueClients = new System.Windows.Forms.FlowLayoutPanel();
            this.linkLabelNouveauClient = new System.Windows.Forms.LinkLabel();
            this.linkLabelGestionClients = new System.Windows.Forms.LinkLabel();
            this.labelDerniersClients = new System.Windows.Forms.Label();
            this.pictureBoxIconeOuvrirClient = new System.Windows.Forms.PictureBox();
            this.pictureBoxIconeNouveauClient = new System.Windows.Forms.PictureBox();
            this.pictureBoxGestionClients = new System.Windows.Forms.PictureBox();
            this.pictureBoxClonerClient = new System.Windows.Forms.PictureBox();
            this.linkLabelClonerClient = new System.Windows.Forms.LinkLabel();
            this.labelLigneVerticale = new System.Windows.Forms.Label();
            this.labelLigneHorizontale = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
            this.pictureBoxOuvrirClientAutreEmplacement = new System.Windows.Forms.PictureBox();
            this.linkLabelQuitter = new System.Windows.Forms.LinkLabel();
            this.pictureBoxQuitter = new System.Windows.Forms.PictureBox();
            this.pictureBoxRenommerClient = new System.Windows.Forms.PictureBox();
            this.linkLabelRenommerClient = new System.Windows.Forms.LinkLabel();
            this.labelAutresActions = new System.Windows.Forms.Label();
            this.labelLigneHorizontale2 = new System.Windows.Forms.Label();
            this.linkLabelOuvrirClientAutreEmplacement = new System.Windows.Forms.LinkLabel();
            this.comboBoxExNomDossierClient = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.linkLabelEffaceTout = new System.Windows.Forms.LinkLabel();
            this.panelExBaseForm.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxQuitterBaseForm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIconeOuvrirClient)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIconeNouveauClient)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxGestionClients)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxClonerClient)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOuvrirClientAutreEmplacement)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxQuitter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRenommerClient)).BeginInit();
            this.SuspendLayout();
            // 
            // panelExBaseForm
            // 
            this.panelExBaseForm.Controls.Add(this.linkLabelEffaceTout);
            this.panelExBaseForm.Controls.Add(this.comboBoxExNomDossierClient);
            this.panelExBaseForm.Controls.Add(this.linkLabelOuvrirClientAutreEmplacement);
            this.panelExBaseForm.Controls.Add(this.labelLigneHorizontale2);
            this.panelExBaseForm.Controls.Add(this.labelAutresActions);
            this.panelExBaseForm.Controls.Add(this.linkLabelRenommerClient);
            this.panelExBaseForm.Controls.Add(this.pictureBoxRenommerClient);
            this.panelExBaseForm.Controls.Add(this.pictureBoxQuitter);
            this.panelExBaseForm.Controls.Add(this.linkLabelQuitter);
            this.panelExBaseForm.Controls.Add(this.pictureBoxOuvrirClientAutreEmplacement);
            this.panelExBaseForm.Controls.Add(this.labelLigneHorizontale);
            this.panelExBaseForm.Controls.Add(this.pictureBoxLogo);
            this.panelExBaseForm.Controls.Add(this.labelVersion);
            this.panelExBaseForm.Controls.Add(this.labelLigneVerticale);
            this.panelExBaseForm.Controls.Add(this.linkLabelClonerClient);
            this.panelExBaseForm.Controls.Add(this.pictureBoxClonerClient);
            this.panelExBaseForm.Controls.Add(this.pictureBoxGestionClients);
            this.panelExBaseForm.Controls.Add(this.pictureBoxIconeNouveauClient);
            this.panelExBaseForm.Controls.Add(this.pictureBoxIconeOuvrirClient);
            this.panelExBaseForm.Controls.Add(this.labelDerniersClients);
            this.panelExBaseForm.Controls.Add(this.linkLabelGestionClients);
            this.panelExBaseForm.Controls.Add(this.linkLabelNouveauClient);
            this.panelExBaseForm.Controls.Add(this.flowLayoutPanelHistoriqueClients);
            this.panelExBaseForm.Controls.Add(this.checkBoxNePlusAfficher);
            this.panelExBaseForm.Margin = new System.Windows.Forms.Padding(3);
            this.panelExBaseForm.Size = new System.Drawing.Size(458, 391);
            // 
            // 
            // 
            this.panelExBaseForm.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelExBaseForm.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelExBaseForm.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelExBaseForm.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelExBaseForm.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelExBaseForm.Style.CornerDiameter = 12;
            this.panelExBaseForm.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelExBaseForm.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelExBaseForm.Style.GradientAngle = 90;
            this.panelExBaseForm.Controls.SetChildIndex(this.pictureBoxQuitterBaseForm, 0);
            this.panelExBaseForm.Controls.SetChildIndex(this.checkBoxNePlusAfficher, 0);
            this.panelExBaseForm.Controls.SetChildIndex(this.flowLayoutPanelHistoriqueClients, 0);
            this.panelExBaseForm.Controls.SetChildIndex(this.linkLabelNouveauClient, 0);
            this.panelExBaseForm.Controls.SetChildIndex(this.linkLabelGestionClients, 0);
            this.panelExBaseForm.Controls.SetChildIndex(this.labelDerniersClients, 0);
            this.panelExBaseForm.Controls.SetChildIndex(this.pictureBoxIconeOuvrirClient, 0);
            this.panelExBaseForm.Controls.SetChildIndex(this.pictureBoxIconeNouveauClient, 0);
            this.panelExBaseForm.Controls.SetChildIndex(this.pictureBoxGestionClients, 0);
            this.panelExBaseForm.Controls.SetChildIndex(this.pictureBoxClonerClient, 0);
            this.panelExBaseForm.Controls.SetChildIndex(this.linkLabelClonerClient, 0);
            this.panelExBaseForm.Controls.SetChildIndex(this.labelLigneVerticale, 0);
            this.panelExBaseForm.Controls.SetChildIndex(this.labelVersion, 0);
            this.panelExBaseForm.Controls.SetChildIndex(this.pictureBoxLogo, 0);
            this.panelExBaseForm.Controls.SetChildIndex(this.labelLigneHorizontale, 0);
            this.panelExBaseForm.Controls.SetChildIndex(this.pictureBoxOuvrirClientAutreEmplacement, 0);
            this.panelExBaseForm.Controls.SetChildIndex(this.linkLabelQuitter, 0);
            this.panelExBaseForm.Controls.SetChildIndex(this.pictureBoxQuitter, 0);
            this.panelExBaseForm.Controls.SetChildIndex(this.pictureBoxRenommerClient, 0);
            this.panelExBaseForm.Controls.SetChildIndex(this.linkLabelRenommerClient, 0);
            this.panelExBaseForm.Controls.SetChildIndex(this.labelAutresActions, 0);
            this.panelExBaseForm.Controls.SetChildIndex(this.labelLigneHorizontale2, 0);
            this.panelExBaseForm.Controls.SetChildIndex(this.linkLabelOuvrirClientAutreEmplacement, 0);
            this.panelExBaseForm.Controls.SetChildIndex(this.comboBoxExNomDossierClient, 0);
            this.panelExBaseForm.Controls.SetChildIndex(this.linkLabelEffaceTout, 0);
            // 
            // pictureBoxQuitterBaseForm
            // 
            this.pictureBoxQuitterBaseForm.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBoxQuitterBaseForm.Image = global::ZENBELIO.Properties.Resources.crossLighterBlue;
            this.pictureBoxQuitterBaseForm.Location = new System.Drawing.Point(437, 3);
            this.pictureBoxQuitterBaseForm.Margin = new System.Windows.Forms.Padding(3);
            this.pictureBoxQuitterBaseForm.TabIndex = 30;
            this.pictureBoxQuitterBaseForm.Click += new System.EventHandler(this.PictureBoxExitStartPage);
            // 
            // checkBoxNePlusAfficher
            // 
            this.checkBoxNePlusAfficher.AutoSize = true;
            this.checkBoxNePlusAfficher.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBoxNePlusAfficher.Location = new System.Drawing.Point(5, 373);
            this.checkBoxNePlusAfficher.Name = "checkBoxNePlusAfficher";
            this.checkBoxNePlusAfficher.Size = new System.Drawing.Size(289, 17);
            this.checkBoxNePlusAfficher.TabIndex = 12;
            this.checkBoxNePlusAfficher.Text = "Ne plus afficher la page d\'accueil au démarrage de ZENBELIO";
            this.checkBoxNePlusAfficher.UseVisualStyleBackColor = true;
            this.checkBoxNePlusAfficher.CheckedChanged += new System.EventHandler(this.CheckBoxNePlusAfficherCheckedChanged);
            // 
            // flowLayoutPanelHistoriqueClients
            // 
            this.flowLayoutPanelHistoriqueClients.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelHistoriqueClients.Location = new System.Drawing.Point(178, 172);
            this.flowLayoutPanelHistoriqueClients.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanelHistoriqueClients.Name = "flowLayoutPanelHistoriqueClients";
            this.flowLayoutPanelHistoriqueClients.Size = new System.Drawing.Size(277, 194);
            this.flowLayoutPanelHistoriqueClients.TabIndex = 15;
            this.flowLayoutPanelHistoriqueClients.WrapContents = false;
            // 
            // linkLabelNouveauClient
            // 
            this.linkLabelNouveauClient.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelNouveauClient.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkLabelNouveauClient.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.linkLabelNouveauClient.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(71)))), ((int)(((byte)(127)))));
            this.linkLabelNouveauClient.Location = new System.Drawing.Point(27, 205);
            this.linkLabelNouveauClient.Name = "linkLabelNouveauClient";
            this.linkLabelNouveauClient.Size = new System.Drawing.Size(97, 19);
            this.linkLabelNouveauClient.TabIndex = 0;
            this.linkLabelNouveauClient.TabStop = true;
            this.linkLabelNouveauClient.Text = "Créer un client";
            this.linkLabelNouveauClient.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // linkLabelGestionClients
            // 
            this.linkLabelGestionClients.DisabledLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.linkLabelGestionClients.Enabled = false;
            this.linkLabelGestionClients.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelGestionClients.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkLabelGestionClients.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.linkLabelGestionClients.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(71)))), ((int)(((byte)(127)))));
            this.linkLabelGestionClients.Location = new System.Drawing.Point(27, 295);
            this.linkLabelGestionClients.Name = "linkLabelGestionClients";
            this.linkLabelGestionClients.Size = new System.Drawing.Size(135, 19);
            this.linkLabelGestionClients.TabIndex = 2;
            this.linkLabelGestionClients.TabStop = true;
            this.linkLabelGestionClients.Text = "Gestion des clients";
            this.linkLabelGestionClients.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelDerniersClients
            // 
            this.labelDerniersClients.AutoSize = true;
            this.labelDerniersClients.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDerniersClients.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(71)))), ((int)(((byte)(127)))));
            this.labelDerniersClients.Location = new System.Drawing.Point(157, 152);
            this.labelDerniersClients.Name = "labelDerniersClients";
            this.labelDerniersClients.Size = new System.Drawing.Size(98, 13);
            this.labelDerniersClients.TabIndex = 19;
            this.labelDerniersClients.Text = "Derniers clients:";
            // 
            // pictureBoxIconeOuvrirClient
            // 
            this.pictureBoxIconeOuvrirClient.Image = global::ZENBELIO.Properties.Resources.user_go;
            this.pictureBoxIconeOuvrirClient.Location = new System.Drawing.Point(346, 120);
            this.pictureBoxIconeOuvrirClient.Name = "pictureBoxIconeOuvrirClient";
            this.pictureBoxIconeOuvrirClient.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxIconeOuvrirClient.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxIconeOuvrirClient.TabIndex = 21;
            this.pictureBoxIconeOuvrirClient.TabStop = false;
            this.pictureBoxIconeOuvrirClient.Click += new System.EventHandler(this.PictureBoxIconeOuvrirClientClick);
            // 
            // pictureBoxIconeNouveauClient
            // 
            this.pictureBoxIconeNouveauClient.Image = global::ZENBELIO.Properties.Resources.user_add;
            this.pictureBoxIconeNouveauClient.Location = new System.Drawing.Point(5, 207);
            this.pictureBoxIconeNouveauClient.Name = "pictureBoxIconeNouveauClient";
            this.pictureBoxIconeNouveauClient.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxIconeNouveauClient.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxIconeNouveauClient.TabIndex = 22;
            this.pictureBoxIconeNouveauClient.TabStop = false;
            // 
            // pictureBoxGestionClients
            // 
            this.pictureBoxGestionClients.Image = global::ZENBELIO.Properties.Resources.system_users;
            this.pictureBoxGestionClients.Location = new System.Drawing.Point(5, 297);
            this.pictureBoxGestionClients.Name = "pictureBoxGestionClients";
            this.pictureBoxGestionClients.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxGestionClients.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxGestionClients.TabIndex = 23;
            this.pictureBoxGestionClients.TabStop = false;
            // 
            // pictureBoxClonerClient
            // 
            this.pictureBoxClonerClient.Image = global::ZENBELIO.Properties.Resources.folder_user;
            this.pictureBoxClonerClient.Location = new System.Drawing.Point(5, 237);
            this.pictureBoxClonerClient.Name = "pictureBoxClonerClient";
            this.pictureBoxClonerClient.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxClonerClient.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxClonerClient.TabIndex = 24;
            this.pictureBoxClonerClient.TabStop = false;
            // 
            // linkLabelClonerClient
            // 
            this.linkLabelClonerClient.DisabledLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.linkLabelClonerClient.Enabled = false;
            this.linkLabelClonerClient.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelClonerClient.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkLabelClonerClient.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.linkLabelClonerClient.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(71)))), ((int)(((byte)(127)))));
            this.linkLabelClonerClient.Location = new System.Drawing.Point(27, 235);
            this.linkLabelClonerClient.Name = "linkLabelClonerClient";
            this.linkLabelClonerClient.Size = new System.Drawing.Size(149, 19);
            this.linkLabelClonerClient.TabIndex = 25;
            this.linkLabelClonerClient.TabStop = true;
            this.linkLabelClonerClient.Text = "Créer un client modèle";
            this.linkLabelClonerClient.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelLigneVerticale
            // 
            this.labelLigneVerticale.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(71)))), ((int)(((byte)(127)))));
            this.labelLigneVerticale.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(71)))), ((int)(((byte)(127)))));
            this.labelLigneVerticale.Location = new System.Drawing.Point(175, 169);
            this.labelLigneVerticale.Name = "labelLigneVerticale";
            this.labelLigneVerticale.Size = new System.Drawing.Size(1, 200);
            this.labelLigneVerticale.TabIndex = 27;
            // 
            // labelLigneHorizontale
            // 
            this.labelLigneHorizontale.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(71)))), ((int)(((byte)(127)))));
            this.labelLigneHorizontale.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(71)))), ((int)(((byte)(127)))));
            this.labelLigneHorizontale.Location = new System.Drawing.Point(5, 369);
            this.labelLigneHorizontale.Name = "labelLigneHorizontale";
            this.labelLigneHorizontale.Size = new System.Drawing.Size(445, 1);
            this.labelLigneHorizontale.TabIndex = 28;
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelVersion.Location = new System.Drawing.Point(374, 373);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(61, 13);
            this.labelVersion.TabIndex = 13;
            this.labelVersion.Text = "Version {0}";
            // 
            // pictureBoxLogo
            // 
            this.pictureBoxLogo.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pictureBoxLogo.Image = global::ZENBELIO.Properties.Resources.logo_long300;
            this.pictureBoxLogo.Location = new System.Drawing.Point(79, 5);
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            this.pictureBoxLogo.Size = new System.Drawing.Size(302, 92);
            this.pictureBoxLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBoxLogo.TabIndex = 17;
            this.pictureBoxLogo.TabStop = false;
            // 
            // pictureBoxOuvrirClientAutreEmplacement
            // 
            this.pictureBoxOuvrirClientAutreEmplacement.Image = global::ZENBELIO.Properties.Resources.folder_search;
            this.pictureBoxOuvrirClientAutreEmplacement.Location = new System.Drawing.Point(5, 177);
            this.pictureBoxOuvrirClientAutreEmplacement.Name = "pictureBoxOuvrirClientAutreEmplacement";
            this.pictureBoxOuvrirClientAutreEmplacement.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxOuvrirClientAutreEmplacement.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxOuvrirClientAutreEmplacement.TabIndex = 32;
            this.pictureBoxOuvrirClientAutreEmplacement.TabStop = false;
            // 
            // linkLabelQuitter
            // 
            this.linkLabelQuitter.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelQuitter.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkLabelQuitter.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.linkLabelQuitter.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(71)))), ((int)(((byte)(127)))));
            this.linkLabelQuitter.Location = new System.Drawing.Point(27, 346);
            this.linkLabelQuitter.Name = "linkLabelQuitter";
            this.linkLabelQuitter.Size = new System.Drawing.Size(57, 19);
            this.linkLabelQuitter.TabIndex = 33;
            this.linkLabelQuitter.TabStop = true;
            this.linkLabelQuitter.Text = "Quitter";
            this.linkLabelQuitter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBoxQuitter
            // 
            this.pictureBoxQuitter.Image = global::ZENBELIO.Properties.Resources.icon_doorout;
            this.pictureBoxQuitter.Location = new System.Drawing.Point(5, 349);
            this.pictureBoxQuitter.Name = "pictureBoxQuitter";
            this.pictureBoxQuitter.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxQuitter.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxQuitter.TabIndex = 34;
            this.pictureBoxQuitter.TabStop = false;
            // 
            // pictureBoxRenommerClient
            // 
            this.pictureBoxRenommerClient.Image = global::ZENBELIO.Properties.Resources.folder_rename;
            this.pictureBoxRenommerClient.Location = new System.Drawing.Point(5, 267);
            this.pictureBoxRenommerClient.Name = "pictureBoxRenommerClient";
            this.pictureBoxRenommerClient.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxRenommerClient.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxRenommerClient.TabIndex = 35;
            this.pictureBoxRenommerClient.TabStop = false;
            // 
            // linkLabelRenommerClient
            // 
            this.linkLabelRenommerClient.DisabledLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.linkLabelRenommerClient.Enabled = false;
            this.linkLabelRenommerClient.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelRenommerClient.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkLabelRenommerClient.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.linkLabelRenommerClient.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(71)))), ((int)(((byte)(127)))));
            this.linkLabelRenommerClient.Location = new System.Drawing.Point(27, 265);
            this.linkLabelRenommerClient.Name = "linkLabelRenommerClient";
            this.linkLabelRenommerClient.Size = new System.Drawing.Size(133, 19);
            this.linkLabelRenommerClient.TabIndex = 36;
            this.linkLabelRenommerClient.TabStop = true;
            this.linkLabelRenommerClient.Text = "Renommer un client";
            this.linkLabelRenommerClient.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelAutresActions
            // 
            this.labelAutresActions.AutoSize = true;
            this.labelAutresActions.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelAutresActions.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(71)))), ((int)(((byte)(127)))));
            this.labelAutresActions.Location = new System.Drawing.Point(2, 152);
            this.labelAutresActions.Name = "labelAutresActions";
            this.labelAutresActions.Size = new System.Drawing.Size(92, 13);
            this.labelAutresActions.TabIndex = 37;
            this.labelAutresActions.Text = "Autres actions:";
            // 
            // labelLigneHorizontale2
            // 
            this.labelLigneHorizontale2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(71)))), ((int)(((byte)(127)))));
            this.labelLigneHorizontale2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(71)))), ((int)(((byte)(127)))));
            this.labelLigneHorizontale2.Location = new System.Drawing.Point(5, 168);
            this.labelLigneHorizontale2.Name = "labelLigneHorizontale2";
            this.labelLigneHorizontale2.Size = new System.Drawing.Size(445, 1);
            this.labelLigneHorizontale2.TabIndex = 38;
            // 
            // linkLabelOuvrirClientAutreEmplacement
            // 
            this.linkLabelOuvrirClientAutreEmplacement.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelOuvrirClientAutreEmplacement.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkLabelOuvrirClientAutreEmplacement.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.linkLabelOuvrirClientAutreEmplacement.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(71)))), ((int)(((byte)(127)))));
            this.linkLabelOuvrirClientAutreEmplacement.Location = new System.Drawing.Point(27, 175);
            this.linkLabelOuvrirClientAutreEmplacement.Name = "linkLabelOuvrirClientAutreEmplacement";
            this.linkLabelOuvrirClientAutreEmplacement.Size = new System.Drawing.Size(115, 19);
            this.linkLabelOuvrirClientAutreEmplacement.TabIndex = 39;
            this.linkLabelOuvrirClientAutreEmplacement.TabStop = true;
            this.linkLabelOuvrirClientAutreEmplacement.Text = "Ouvrir un client...";
            this.linkLabelOuvrirClientAutreEmplacement.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkLabelOuvrirClientAutreEmplacement.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OpenFromOtherLocation);
            // 
            // comboBoxExNomDossierClient
            // 
            this.comboBoxExNomDossierClient.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.comboBoxExNomDossierClient.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBoxExNomDossierClient.DisplayMember = "Text";
            this.comboBoxExNomDossierClient.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxExNomDossierClient.FormattingEnabled = true;
            this.comboBoxExNomDossierClient.ItemHeight = 15;
            this.comboBoxExNomDossierClient.Location = new System.Drawing.Point(116, 118);
            this.comboBoxExNomDossierClient.Name = "comboBoxExNomDossierClient";
            this.comboBoxExNomDossierClient.Size = new System.Drawing.Size(224, 21);
            this.comboBoxExNomDossierClient.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.comboBoxExNomDossierClient.TabIndex = 40;
            this.comboBoxExNomDossierClient.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBoxExNomDossierClientKeyDown);
            // 
            // linkLabelEffaceTout
            // 
            this.linkLabelEffaceTout.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelEffaceTout.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkLabelEffaceTout.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.linkLabelEffaceTout.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(71)))), ((int)(((byte)(127)))));
            this.linkLabelEffaceTout.Location = new System.Drawing.Point(388, 152);
            this.linkLabelEffaceTout.Name = "linkLabelEffaceTout";
            this.linkLabelEffaceTout.Size = new System.Drawing.Size(71, 16);
            this.linkLabelEffaceTout.TabIndex = 41;
            this.linkLabelEffaceTout.TabStop = true;
            this.linkLabelEffaceTout.Text = "Effacer tout";
            this.linkLabelEffaceTout.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkLabelEffaceTout.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.EffacerTout);
            // 
            // StartPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.ClientSize = new System.Drawing.Size(458, 391);
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(3);
            this.Name = "StartPage";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ZENBELIO - Page d\'accueil";
            this.TransparencyKey = System.Drawing.SystemColors.Control;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.StartPageFormClosing);
            this.Load += new System.EventHandler(this.FormLoad);
            this.panelExBaseForm.ResumeLayout(false);
            this.panelExBaseForm.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxQuitterBaseForm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIconeOuvrirClient)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIconeNouveauClient)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxGestionClients)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxClonerClient)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOuvrirClientAutreEmplacement)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxQuitter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRenommerClient)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
