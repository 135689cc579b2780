/*
 * Asks for a client file name to save under, for a rename, clone or conversion, and returns the
 * full path in FileName with DialogResult.OK. The typed name becomes a path in the configured
 * clients folder with the client file extension appended. The text box suggests the names of
 * client files already there. Saving validates the name, stores the built path and asks before
 * replacing an existing file. The browse item instead takes a path from a standard save dialog.
 * For conversions a checkbox is shown checked, and callers read it through
 * EffectuerConversionMemeAnnee after closing.
 */
using System;
using System.IO;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using ZENBELIO.Core.Config;
using ZENBELIO.Core.Managers;
using ZENBELIO.Properties;

namespace ZENBELIO.UI.Files
{
	public class ZenbelioSaveDialog : DialogWindowBaseForm
	{
		/// <summary>
		/// Only decides how the constructor sets up the options checkbox: CONVERT shows it already
		/// checked, the other two hide it.
		/// </summary>
		public enum SaveDialogType
		{
			RENAME,
			CLONE,
			CONVERT
		}

		private readonly IGEFConfigManager _configManager;

		private readonly IClientManager _clientManager;

		private readonly StartPage startPage;

		private DevComponents.DotNetBar.Controls.TextBoxX textBoxXNomDossier;

		private DevComponents.DotNetBar.ButtonX buttonEnregistrer;

		private DevComponents.DotNetBar.ButtonItem buttonItem1;

		private DevComponents.DotNetBar.LabelX labelXNomDossier;

		private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxConversionAnnee;

		private System.ComponentModel.IContainer components;

		public bool EffectuerConversionMemeAnnee => checkBoxConversionAnnee.Checked;

		public ZenbelioSaveDialog()
		{
			InitializeComponent();
			AddFormMoveToControl(labelXNomDossier);
		}

		/// <summary>
		/// Changes visibility only; the checkbox's Checked value stays as it was set.
		/// </summary>
		public bool ShowSaveOptions
		{
			get
			{
				return checkBoxConversionAnnee.Visible;
			}
			set
			{
				checkBoxConversionAnnee.Visible = value;
			}
		}

		public ZenbelioSaveDialog(IGEFConfigManager configManager, IClientManager clientManager, StartPage startPage, SaveDialogType sdtType)
			: this()
		{
			if (configManager == null)
			{
				throw new ArgumentNullException("configManager");
			}
			if (clientManager == null)
			{
				throw new ArgumentNullException("clientManager");
			}
			// Runs before the fields are assigned, which is fine because it only touches the
			// checkbox created by InitializeComponent in the chained constructor.
			switch (sdtType)
			{
			case SaveDialogType.CLONE:
				ShowSaveOptions = false;
				break;
			case SaveDialogType.CONVERT:
				ShowSaveOptions = true;
				checkBoxConversionAnnee.Checked = true;
				break;
			case SaveDialogType.RENAME:
				ShowSaveOptions = false;
				break;
			}
			_configManager = configManager;
			_clientManager = clientManager;
			this.startPage = startPage;
			AutoCompleteStringCollection autoCompleteStringCollection = new AutoCompleteStringCollection();
			// The clients folder must exist or Directory.GetFiles throws and the dialog cannot be
			// built; each matching file, such as ClientA plus the extension, is suggested as
			// ClientA, the form SelectedFileName later turns back into a path.
			autoCompleteStringCollection.AddRange((from f in Directory.GetFiles(_configManager.Config.AppPaths[AppPaths.Clients], $"*{_clientManager.FileExtension}")
				select Path.GetFileNameWithoutExtension(f)).ToArray());
			textBoxXNomDossier.AutoCompleteCustomSource = autoCompleteStringCollection;
		}

		public string FileName { get; private set; }

		private void OpenOtherLocation(object sender, EventArgs e)
		{
			using SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = $"Fichiers client ZENBELIO (*{_clientManager.FileExtension}) | *{_clientManager.FileExtension}";
			saveFileDialog.DefaultExt = _clientManager.FileExtension;
			saveFileDialog.AddExtension = true;
			saveFileDialog.InitialDirectory = _configManager.Config.AppPaths[AppPaths.Clients];
			// Prefills the typed name so browsing starts from it.
			saveFileDialog.FileName = textBoxXNomDossier.Text;
			if (saveFileDialog.ShowDialog() != DialogResult.Cancel)
			{
				FileName = saveFileDialog.FileName;
				base.DialogResult = DialogResult.OK;
			}
		}

		private void NoDossierValidating(object sender, CancelEventArgs e)
		{
			// Only emptiness is rejected; an existing file is handled later by the replace prompt
			// in the save button handler.
			if (string.IsNullOrEmpty(textBoxXNomDossier.Text))
			{
				e.Cancel = true;
			}
		}

		private void NoDossierValidated(object sender, EventArgs e)
		{
			FileName = SelectedFileName;
		}

		/// <summary>
		/// Return goes through the save button so validation and the replace check still run.
		/// </summary>
		private void NoDossierKeyUp(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
			case Keys.Return:
				buttonEnregistrer.PerformClick();
				break;
			case Keys.Escape:
				Close();
				break;
			}
		}

		/// <summary>
		/// Example: folder C:\Clients and text Test give C:\Clients\Test followed directly by
		/// FileExtension, with no separator added before it.
		/// </summary>
		private string SelectedFileName => $"{Path.Combine(_configManager.Config.AppPaths[AppPaths.Clients], textBoxXNomDossier.Text)}{_clientManager.FileExtension}";

		private void BtnOuvrirClick(object sender, EventArgs e)
		{
			// ValidateChildren runs first so Validated has stored FileName before OK is set; the
			// prompt appears only for an existing file, and answering No leaves the dialog open.
			if (base.ValidateChildren() && (!File.Exists(SelectedFileName) || OkToReplace()))
			{
				base.DialogResult = DialogResult.OK;
			}
		}

		private bool OkToReplace()
		{
			// The default button is No, so pressing Enter on the prompt keeps the existing file.
			return MessageBox.Show($"Le fichier {SelectedFileName} existe déjà, souhaitez-vous le remplacer?", "Enregistrer Sous", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
		}

		private void ZenbelioSaveDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			// On any close, including Cancel or Escape, a start page that was passed in and made
			// partly transparent is restored to full opacity.
			if (startPage != null && startPage.Opacity < 1.0)
			{
				startPage.Opacity = 1.0;
			}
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
			this.textBoxXNomDossier = new DevComponents.DotNetBar.Controls.TextBoxX();
			this.buttonEnregistrer = new DevComponents.DotNetBar.ButtonX();
			this.buttonItem1 = new DevComponents.DotNetBar.ButtonItem();
			this.checkBoxConversionAnnee = new DevComponents.DotNetBar.Controls.CheckBoxX();
			this.labelXNomDossier = new DevComponents.DotNetBar.LabelX();
			this.panelExBaseForm.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.pictureBoxQuitterBaseForm).BeginInit();
			base.SuspendLayout();
			this.panelExBaseForm.Controls.Add(this.labelXNomDossier);
			this.panelExBaseForm.Controls.Add(this.checkBoxConversionAnnee);
			this.panelExBaseForm.Controls.Add(this.buttonEnregistrer);
			this.panelExBaseForm.Controls.Add(this.textBoxXNomDossier);
			this.panelExBaseForm.Location = new System.Drawing.Point(0, 3);
			this.panelExBaseForm.Margin = new System.Windows.Forms.Padding(3);
			this.panelExBaseForm.Size = new System.Drawing.Size(401, 62);
			this.panelExBaseForm.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.panelExBaseForm.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.panelExBaseForm.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.panelExBaseForm.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.panelExBaseForm.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.panelExBaseForm.Style.CornerDiameter = 12;
			this.panelExBaseForm.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			this.panelExBaseForm.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.panelExBaseForm.Style.GradientAngle = 90;
			this.panelExBaseForm.Controls.SetChildIndex(this.textBoxXNomDossier, 0);
			this.panelExBaseForm.Controls.SetChildIndex(this.pictureBoxQuitterBaseForm, 0);
			this.panelExBaseForm.Controls.SetChildIndex(this.buttonEnregistrer, 0);
			this.panelExBaseForm.Controls.SetChildIndex(this.checkBoxConversionAnnee, 0);
			this.panelExBaseForm.Controls.SetChildIndex(this.labelXNomDossier, 0);
			this.pictureBoxQuitterBaseForm.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pictureBoxQuitterBaseForm.Location = new System.Drawing.Point(379, 5);
			this.pictureBoxQuitterBaseForm.Margin = new System.Windows.Forms.Padding(3);
			this.textBoxXNomDossier.Border.Class = "TextBoxBorder";
			this.textBoxXNomDossier.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.textBoxXNomDossier.Location = new System.Drawing.Point(168, 5);
			this.textBoxXNomDossier.Name = "textBoxXNomDossier";
			this.textBoxXNomDossier.Size = new System.Drawing.Size(204, 21);
			this.textBoxXNomDossier.TabIndex = 33;
			this.textBoxXNomDossier.KeyUp += new System.Windows.Forms.KeyEventHandler(NoDossierKeyUp);
			this.textBoxXNomDossier.Validating += new System.ComponentModel.CancelEventHandler(NoDossierValidating);
			this.textBoxXNomDossier.Validated += new System.EventHandler(NoDossierValidated);
			this.buttonEnregistrer.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonEnregistrer.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonEnregistrer.Image = global::ZENBELIO.Properties.Resources.Save;
			this.buttonEnregistrer.Location = new System.Drawing.Point(260, 32);
			this.buttonEnregistrer.Name = "buttonEnregistrer";
			this.buttonEnregistrer.Size = new System.Drawing.Size(112, 23);
			this.buttonEnregistrer.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.buttonEnregistrer.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[1] { this.buttonItem1 });
			this.buttonEnregistrer.TabIndex = 37;
			this.buttonEnregistrer.Text = "Enregistrer";
			this.buttonEnregistrer.Click += new System.EventHandler(BtnOuvrirClick);
			this.buttonItem1.GlobalItem = false;
			this.buttonItem1.Image = global::ZENBELIO.Properties.Resources.saveAs2;
			this.buttonItem1.Name = "buttonItem1";
			this.buttonItem1.Text = "Parcourir...";
			this.buttonItem1.Click += new System.EventHandler(OpenOtherLocation);
			this.checkBoxConversionAnnee.BackgroundStyle.Class = "";
			this.checkBoxConversionAnnee.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.checkBoxConversionAnnee.Location = new System.Drawing.Point(10, 32);
			this.checkBoxConversionAnnee.Name = "checkBoxConversionAnnee";
			this.checkBoxConversionAnnee.Size = new System.Drawing.Size(238, 23);
			this.checkBoxConversionAnnee.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.checkBoxConversionAnnee.TabIndex = 38;
			this.checkBoxConversionAnnee.Text = "Effectuer une conversion de même année";
			this.labelXNomDossier.AutoSize = true;
			this.labelXNomDossier.BackgroundStyle.Class = "";
			this.labelXNomDossier.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelXNomDossier.Location = new System.Drawing.Point(15, 5);
			this.labelXNomDossier.Name = "labelXNomDossier";
			this.labelXNomDossier.Size = new System.Drawing.Size(147, 16);
			this.labelXNomDossier.TabIndex = 39;
			this.labelXNomDossier.Text = "Nom du dossier à enregistrer:";
			base.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			base.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
			base.ClientSize = new System.Drawing.Size(401, 65);
			base.Margin = new System.Windows.Forms.Padding(3);
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "ZenbelioSaveDialog";
			base.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			base.Text = "Enregistrer un dossier";
			base.FormClosing += new System.Windows.Forms.FormClosingEventHandler(ZenbelioSaveDialog_FormClosing);
			this.panelExBaseForm.ResumeLayout(false);
			this.panelExBaseForm.PerformLayout();
			((System.ComponentModel.ISupportInitialize)this.pictureBoxQuitterBaseForm).EndInit();
			base.ResumeLayout(false);
		}
	}
}
