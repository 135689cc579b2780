/*
 * Lets the user choose a client file to open, either by typing or picking a name in the combo box
 * or by browsing with a standard file dialog. The combo box is filled from the working folder's
 * full client list. The chosen path ends up in FileName and the dialog closes with
 * DialogResult.OK. For the combo box path, ValidateChildren raises Validating, which rejects text
 * whose mapped path is not an existing file. Only when that passes does Validated store the mapped
 * path in FileName, before the Open button sets OK.
 */
using System;
using ZENBELIO.Tools.Converter;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using ZENBELIO.Core.Config;
using ZENBELIO.Core.Managers;
using Commons.FormManagement;
using ZENBELIO.Managers;
using ZENBELIO.Properties;

namespace ZENBELIO.UI.Files
{
	public class ZenbelioOpenDialog : DialogWindowBaseForm
	{
		private readonly IGEFConfigManager configManager;

		private readonly ConvertManager convertManager;

		private readonly IActiveYearProvider activeYearProvider;

		private readonly IClientManager clientManager;

		private readonly WorkingFolder workingFolder;

		private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxExNomDossier;

		private System.Windows.Forms.Label label1;

		private DevComponents.DotNetBar.ButtonX buttonOpenOtherLocation;

		private DevComponents.DotNetBar.ButtonX buttonOuvrir;

		private System.ComponentModel.IContainer components;

		public ZenbelioOpenDialog()
		{
			InitializeComponent();
			AddFormMoveToControl(label1);
		}

		/// <summary>
		/// The working folder must exist before binding, since its client list is the data source;
		/// clearing Text afterwards keeps a bound item from showing as already chosen.
		/// </summary>
		public ZenbelioOpenDialog(IGEFConfigManager configManager, ConvertManager convertManager, IActiveYearProvider activeYearProvider, IClientManager clientManager, IGEFActionManager actionManager, IFormManager formManager)
			: this()
		{
			this.configManager = configManager;
			this.convertManager = convertManager;
			this.activeYearProvider = activeYearProvider;
			this.clientManager = clientManager;
			workingFolder = new WorkingFolder(configManager, convertManager, activeYearProvider, clientManager);
			comboBoxExNomDossier.DataSource = workingFolder.GetFullClientList();
			comboBoxExNomDossier.Text = string.Empty;
		}

		public string FileName { get; private set; }

		private void OpenOtherLocation(object sender, EventArgs e)
		{
			using OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Filter = $"Fichiers client ZENBELIO (*{clientManager.FileExtension}) | *{clientManager.FileExtension}";
			openFileDialog.Multiselect = false;
			openFileDialog.InitialDirectory = configManager.Config.AppPaths[AppPaths.Clients];
			// Any result but Cancel counts as a choice; setting DialogResult on the modal form
			// closes it without going through combo box validation.
			if (openFileDialog.ShowDialog() != DialogResult.Cancel)
			{
				FileName = openFileDialog.FileName;
				base.DialogResult = DialogResult.OK;
			}
		}

		private void NoDossierValidating(object sender, CancelEventArgs e)
		{
			// Empty text passes here, so the Open button's own empty check is what blocks it; a
			// non-empty name fails only when its mapped path is not an existing file.
			if (!string.IsNullOrEmpty(comboBoxExNomDossier.Text) && !File.Exists(SelectedFileName))
			{
				e.Cancel = true;
			}
		}

		private void NoDossierValidated(object sender, EventArgs e)
		{
			FileName = SelectedFileName;
		}

		private void NoDossierKeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
			// Return goes through the button rather than setting the result directly, so the same
			// checks run.
			case Keys.Return:
				buttonOuvrir.PerformClick();
				break;
			case Keys.Escape:
				Close();
				break;
			}
		}

		/// <summary>
		/// Recomputed from the current combo text on each read, so Validating and Validated map the
		/// same text.
		/// </summary>
		private string SelectedFileName => workingFolder.MapClientFileNameToFilePath(comboBoxExNomDossier.Text);

		private void BtnOuvrirClick(object sender, EventArgs e)
		{
			// The empty check runs first, so ValidateChildren is skipped for empty text; either
			// failure shows the same message and leaves the dialog open.
			if (!string.IsNullOrEmpty(comboBoxExNomDossier.Text) && base.ValidateChildren())
			{
				base.DialogResult = DialogResult.OK;
			}
			else
			{
				MessageBox.Show("Le dossier du client n'existe pas dans le répertoire par défaut.", "ZENBELIO", MessageBoxButtons.OK);
			}
		}

		private void ZenbelioOpenDialogShown(object sender, EventArgs e)
		{
			comboBoxExNomDossier.Focus();
		}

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
			this.label1 = new System.Windows.Forms.Label();
			this.comboBoxExNomDossier = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			this.buttonOuvrir = new DevComponents.DotNetBar.ButtonX();
			this.buttonOpenOtherLocation = new DevComponents.DotNetBar.ButtonX();
			this.panelExBaseForm.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.pictureBoxQuitterBaseForm).BeginInit();
			base.SuspendLayout();
			this.panelExBaseForm.Controls.Add(this.buttonOpenOtherLocation);
			this.panelExBaseForm.Controls.Add(this.buttonOuvrir);
			this.panelExBaseForm.Controls.Add(this.comboBoxExNomDossier);
			this.panelExBaseForm.Controls.Add(this.label1);
			this.panelExBaseForm.Location = new System.Drawing.Point(0, 4);
			this.panelExBaseForm.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.panelExBaseForm.Size = new System.Drawing.Size(608, 110);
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
			this.panelExBaseForm.Controls.SetChildIndex(this.label1, 0);
			this.panelExBaseForm.Controls.SetChildIndex(this.comboBoxExNomDossier, 0);
			this.panelExBaseForm.Controls.SetChildIndex(this.buttonOuvrir, 0);
			this.panelExBaseForm.Controls.SetChildIndex(this.buttonOpenOtherLocation, 0);
			this.pictureBoxQuitterBaseForm.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pictureBoxQuitterBaseForm.Location = new System.Drawing.Point(574, 8);
			this.pictureBoxQuitterBaseForm.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(15, 20);
			this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(192, 21);
			this.label1.TabIndex = 34;
			this.label1.Text = "Nom du dossier à ouvrir:";
			this.comboBoxExNomDossier.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
			this.comboBoxExNomDossier.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			this.comboBoxExNomDossier.DisplayMember = "Text";
			this.comboBoxExNomDossier.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.comboBoxExNomDossier.FormattingEnabled = true;
			this.comboBoxExNomDossier.ItemHeight = 21;
			this.comboBoxExNomDossier.Location = new System.Drawing.Point(210, 16);
			this.comboBoxExNomDossier.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.comboBoxExNomDossier.Name = "comboBoxExNomDossier";
			this.comboBoxExNomDossier.Size = new System.Drawing.Size(286, 27);
			this.comboBoxExNomDossier.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.comboBoxExNomDossier.TabIndex = 35;
			this.comboBoxExNomDossier.KeyDown += new System.Windows.Forms.KeyEventHandler(NoDossierKeyDown);
			this.comboBoxExNomDossier.Validating += new System.ComponentModel.CancelEventHandler(NoDossierValidating);
			this.comboBoxExNomDossier.Validated += new System.EventHandler(NoDossierValidated);
			this.buttonOuvrir.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonOuvrir.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonOuvrir.Image = global::ZENBELIO.Properties.Resources.Open;
			this.buttonOuvrir.Location = new System.Drawing.Point(442, 58);
			this.buttonOuvrir.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.buttonOuvrir.Name = "buttonOuvrir";
			this.buttonOuvrir.Size = new System.Drawing.Size(112, 34);
			this.buttonOuvrir.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.buttonOuvrir.TabIndex = 37;
			this.buttonOuvrir.Text = "Ouvrir";
			this.buttonOuvrir.Click += new System.EventHandler(BtnOuvrirClick);
			this.buttonOpenOtherLocation.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonOpenOtherLocation.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonOpenOtherLocation.Image = global::ZENBELIO.Properties.Resources.folder_search;
			this.buttonOpenOtherLocation.Location = new System.Drawing.Point(507, 16);
			this.buttonOpenOtherLocation.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.buttonOpenOtherLocation.Name = "buttonOpenOtherLocation";
			this.buttonOpenOtherLocation.Size = new System.Drawing.Size(48, 27);
			this.buttonOpenOtherLocation.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.buttonOpenOtherLocation.TabIndex = 38;
			this.buttonOpenOtherLocation.Click += new System.EventHandler(OpenOtherLocation);
			base.AutoScaleDimensions = new System.Drawing.SizeF(144f, 144f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			base.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
			this.BackColor = System.Drawing.Color.Lime;
			base.ClientSize = new System.Drawing.Size(608, 114);
			base.ControlBox = false;
			this.Font = new System.Drawing.Font("Tahoma", 8.25f);
			base.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "ZenbelioOpenDialog";
			base.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			base.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			base.Shown += new System.EventHandler(ZenbelioOpenDialogShown);
			this.panelExBaseForm.ResumeLayout(false);
			this.panelExBaseForm.PerformLayout();
			((System.ComponentModel.ISupportInitialize)this.pictureBoxQuitterBaseForm).EndInit();
			base.ResumeLayout(false);
		}
	}
}
