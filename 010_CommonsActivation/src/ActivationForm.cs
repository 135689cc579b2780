/*
 * Windows Forms dialog that implements IActivationView with DotNetBar controls and hands user
 * actions to an ActivationController. Its property setters keep the controls in step with the
 * activation state. The button label and read-only text boxes follow IsActivated, the button's
 * visibility follows ActivationRequired, and the window title follows Product. One status label
 * shows both errors in red and confirmations in green. The single action button either deactivates
 * after a yes/no confirmation or validates the key and then activates.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.Editors;

namespace Commons.Activation
{
	public class ActivationForm : Form, IActivationView
	{
		private readonly ActivationController activationController;

		private string productName;

		private bool isActivated;

		private bool activationRequired;

		private DateTime activationDate;
		private IContainer components;

		private LabelX labelX1;

		private LabelX labelX2;

		private PanelEx panelExMain;

		private ButtonX buttonActivateDeactivate;

		private ButtonX buttonClose;

		private DevComponents.DotNetBar.Controls.TextBoxX textBoxUsername;

		private LabelX labelError;

		private DevComponents.DotNetBar.Controls.TextBoxX textBoxActivationKey;

		private LabelX labelTéléphone;

		private LabelX labelCourriel;

		private LabelX labelX5;

		private LabelX labelX4;

		private LabelX labelX3;

		private LabelX labelDateActivation;

		private LabelX labelX6;

		public ActivationForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// this() runs InitializeComponent first, which the controller's constructor needs because
		/// it immediately sets view properties whose setters touch the controls.
		/// ButtonActivateClick needs the controller, and only this constructor creates it.
		/// </summary>
		public ActivationForm(IActivationManager activationManager)
			: this()
		{
			activationController = new ActivationController(activationManager, this);
		}

		public bool IsActivated
		{
			get
			{
				return isActivated;
			}
			set
			{
				isActivated = value;
				buttonActivateDeactivate.Text = (isActivated ? "Désactiver" : "Activer");
				textBoxActivationKey.ReadOnly = isActivated;
				textBoxUsername.ReadOnly = isActivated;
			}
		}

		public bool ActivationRequired
		{
			get
			{
				return activationRequired;
			}
			set
			{
				activationRequired = value;
				buttonActivateDeactivate.Visible = activationRequired;
			}
		}

		public string Product
		{
			get
			{
				return productName;
			}
			set
			{
				productName = value;
				// Replaces the placeholder title set in InitializeComponent.
				base.Text = $"Activation {productName}";
			}
		}

		public string UserName
		{
			get
			{
				return textBoxUsername.Text;
			}
			set
			{
				textBoxUsername.Text = value;
			}
		}

		public string ActivationKey
		{
			get
			{
				return textBoxActivationKey.Text;
			}
			set
			{
				textBoxActivationKey.Text = value;
			}
		}

		public DateTime ActivationDate
		{
			get
			{
				return this.activationDate;
			}
			set
			{
				this.activationDate = value;
				// DateTime.MinValue, the default left in ActivationInfo.Timestamp when none was
				// stored, is shown as "---" instead of a date.
				if (DateTime.MinValue != value)
				{
					this.labelDateActivation.Text = value.ToString("yyyy-MM-dd HH:mm");
				}
				else
				{
					this.labelDateActivation.Text = "---";
				}
			}
		}

		public void ReportError(string message)
		{
			labelError.Text = message;
			labelError.ForeColor = Color.Red;
			labelError.Visible = true;
		}

		public void ReportMessage(string message)
		{
			labelError.ForeColor = Color.Green;
			labelError.Text =message;
			labelError.Visible = true;
		}

		public void ClearError()
		{
			labelError.Visible = false;
			labelError.Text = string.Empty;
		}

		public void Clear()
		{
			ClearError();
			UserName = string.Empty;
			ActivationKey = string.Empty;
			labelDateActivation.Text = "---";
		}

		private void ButtonActivateClick(object sender, EventArgs e)
		{
			if (IsActivated)
			{
				if (MessageBox.Show(this, $"Êtes-vous sûr de vouloir désactiver cotre copie de {productName}?", productName, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
				{
					return;
				}
				// The return value is not needed here, because the controller reports success or
				// failure through the view.
				activationController.Deactivate();
				return;
			}
			// When the format check fails, the controller has already shown the error, so the key
			// text is only selected for the user to retype.
			if (!activationController.ValidateAndFormatActivationKey())
			{
				textBoxActivationKey.Focus();
				textBoxActivationKey.SelectAll();
			}
			else
			{
				activationController.Activate();
			}
		}

		private void labelCourriel_Click(object sender, EventArgs e)
		{
			Process.Start("mailto:assistance@logiciel-support.example");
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
			this.labelX1 = new LabelX();
			this.labelX2 = new LabelX();
			this.panelExMain = new PanelEx();
			this.labelTéléphone = new LabelX();
			this.labelCourriel = new LabelX();
			this.labelX5 = new LabelX();
			this.labelX4 = new LabelX();
			this.labelX3 = new LabelX();
			this.labelError = new LabelX();
			this.buttonActivateDeactivate = new ButtonX();
			this.buttonClose = new ButtonX();
			this.textBoxActivationKey = new DevComponents.DotNetBar.Controls.TextBoxX();
			this.textBoxUsername = new DevComponents.DotNetBar.Controls.TextBoxX();
			this.labelX6 = new LabelX();
			this.labelDateActivation = new LabelX();
			this.panelExMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelX1
			// 
			this.labelX1.BackgroundStyle.Class = "";
			this.labelX1.BackgroundStyle.CornerType = eCornerType.Square;
			this.labelX1.Location = new Point(12, 12);
			this.labelX1.Name = "labelX1";
			this.labelX1.Size = new Size(91, 23);
			this.labelX1.TabIndex = 0;
			this.labelX1.Text = "Nom d'utilisateur:";
			// 
			// labelX2
			// 
			this.labelX2.BackgroundStyle.Class = "";
			this.labelX2.BackgroundStyle.CornerType = eCornerType.Square;
			this.labelX2.Location = new Point(12, 46);
			this.labelX2.Name = "labelX2";
			this.labelX2.Size = new Size(91, 23);
			this.labelX2.TabIndex = 1;
			this.labelX2.Text = "Clé d'activation:";
			// 
			// panelExMain
			// 
			this.panelExMain.CanvasColor = SystemColors.Control;
			this.panelExMain.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
			this.panelExMain.Controls.Add(this.labelDateActivation);
			this.panelExMain.Controls.Add(this.labelX6);
			this.panelExMain.Controls.Add(this.labelTéléphone);
			this.panelExMain.Controls.Add(this.labelCourriel);
			this.panelExMain.Controls.Add(this.labelX5);
			this.panelExMain.Controls.Add(this.labelX4);
			this.panelExMain.Controls.Add(this.labelX3);
			this.panelExMain.Controls.Add(this.labelError);
			this.panelExMain.Controls.Add(this.buttonActivateDeactivate);
			this.panelExMain.Controls.Add(this.buttonClose);
			this.panelExMain.Controls.Add(this.textBoxActivationKey);
			this.panelExMain.Controls.Add(this.textBoxUsername);
			this.panelExMain.Controls.Add(this.labelX1);
			this.panelExMain.Controls.Add(this.labelX2);
			this.panelExMain.Dock = DockStyle.Fill;
			this.panelExMain.Location = new Point(0, 0);
			this.panelExMain.Name = "panelExMain";
			this.panelExMain.Size = new Size(386, 233);
			this.panelExMain.Style.Alignment = StringAlignment.Center;
			this.panelExMain.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
			this.panelExMain.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
			this.panelExMain.Style.Border = eBorderType.SingleLine;
			this.panelExMain.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
			this.panelExMain.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
			this.panelExMain.Style.GradientAngle = 90;
			this.panelExMain.TabIndex = 2;
			// 
			// labelTéléphone
			// 
			this.labelTéléphone.AutoSize = true;
			this.labelTéléphone.BackgroundStyle.Class = "";
			this.labelTéléphone.BackgroundStyle.CornerType = eCornerType.Square;
			this.labelTéléphone.Location = new Point(76, 184);
			this.labelTéléphone.Name = "labelTéléphone";
			this.labelTéléphone.Size = new Size(71, 15);
			this.labelTéléphone.TabIndex = 12;
			this.labelTéléphone.Text = "555-555-0100";
			// 
			// labelCourriel
			// 
			this.labelCourriel.AutoSize = true;
			this.labelCourriel.BackgroundStyle.Class = "";
			this.labelCourriel.BackgroundStyle.CornerType = eCornerType.Square;
			this.labelCourriel.Cursor = Cursors.Hand;
			this.labelCourriel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Underline, GraphicsUnit.Point, ((byte)(0)));
			this.labelCourriel.Location = new Point(76, 163);
			this.labelCourriel.Name = "labelCourriel";
			this.labelCourriel.Size = new Size(151, 15);
			this.labelCourriel.TabIndex = 11;
			this.labelCourriel.Text = "assistance@logiciel-support.example";
			this.labelCourriel.Click += new EventHandler(this.labelCourriel_Click);
			// 
			// labelX5
			// 
			this.labelX5.AutoSize = true;
			this.labelX5.BackgroundStyle.Class = "";
			this.labelX5.BackgroundStyle.CornerType = eCornerType.Square;
			this.labelX5.Location = new Point(12, 184);
			this.labelX5.Name = "labelX5";
			this.labelX5.Size = new Size(58, 15);
			this.labelX5.TabIndex = 10;
			this.labelX5.Text = "Téléphone:";
			// 
			// labelX4
			// 
			this.labelX4.AutoSize = true;
			this.labelX4.BackgroundStyle.Class = "";
			this.labelX4.BackgroundStyle.CornerType = eCornerType.Square;
			this.labelX4.Location = new Point(12, 163);
			this.labelX4.Name = "labelX4";
			this.labelX4.Size = new Size(44, 15);
			this.labelX4.TabIndex = 9;
			this.labelX4.Text = "Courriel:";
			// 
			// labelX3
			// 
			this.labelX3.AutoSize = true;
			this.labelX3.BackgroundStyle.Class = "";
			this.labelX3.BackgroundStyle.CornerType = eCornerType.Square;
			this.labelX3.Location = new Point(12, 142);
			this.labelX3.Name = "labelX3";
			this.labelX3.Size = new Size(103, 15);
			this.labelX3.TabIndex = 8;
			this.labelX3.Text = "En cas de problème:";
			// 
			// labelError
			// 
			this.labelError.AutoSize = true;
			this.labelError.BackgroundStyle.Class = "";
			this.labelError.BackgroundStyle.CornerType = eCornerType.Square;
			this.labelError.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.labelError.Location = new Point(12, 105);
			this.labelError.Name = "labelError";
			this.labelError.Size = new Size(35, 15);
			this.labelError.TabIndex = 7;
			this.labelError.Text = "[Error]";
			this.labelError.Visible = false;
			// 
			// buttonActivateDeactivate
			// 
			this.buttonActivateDeactivate.AccessibleRole = AccessibleRole.PushButton;
			this.buttonActivateDeactivate.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonActivateDeactivate.ColorTable = eButtonColor.OrangeWithBackground;
			this.buttonActivateDeactivate.Location = new Point(227, 207);
			this.buttonActivateDeactivate.Name = "buttonActivateDeactivate";
			this.buttonActivateDeactivate.Size = new Size(75, 23);
			this.buttonActivateDeactivate.Style = eDotNetBarStyle.StyleManagerControlled;
			this.buttonActivateDeactivate.TabIndex = 5;
			this.buttonActivateDeactivate.Text = "Activer";
			this.buttonActivateDeactivate.Click += new EventHandler(this.ButtonActivateClick);
			// 
			// buttonClose
			// 
			this.buttonClose.AccessibleRole = AccessibleRole.PushButton;
			this.buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonClose.ColorTable = eButtonColor.OrangeWithBackground;
			this.buttonClose.DialogResult = DialogResult.Cancel;
			this.buttonClose.Location = new Point(308, 207);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new Size(75, 23);
			this.buttonClose.Style = eDotNetBarStyle.StyleManagerControlled;
			this.buttonClose.TabIndex = 4;
			this.buttonClose.Text = "Fermer";
			// 
			// textBoxActivationKey
			// 
			this.textBoxActivationKey.Border.Class = "TextBoxBorder";
			this.textBoxActivationKey.Border.CornerType = eCornerType.Square;
			this.textBoxActivationKey.Location = new Point(109, 49);
			this.textBoxActivationKey.Name = "textBoxActivationKey";
			this.textBoxActivationKey.Size = new Size(265, 20);
			this.textBoxActivationKey.TabIndex = 3;
			this.textBoxActivationKey.WatermarkText = "XXXX-XXXX-XXXX-XXXX";
			// 
			// textBoxUsername
			// 
			this.textBoxUsername.Border.Class = "TextBoxBorder";
			this.textBoxUsername.Border.CornerType = eCornerType.Square;
			this.textBoxUsername.Location = new Point(109, 15);
			this.textBoxUsername.Name = "textBoxUsername";
			this.textBoxUsername.Size = new Size(265, 20);
			this.textBoxUsername.TabIndex = 2;
			// 
			// labelX6
			// 
			this.labelX6.BackgroundStyle.Class = "";
			this.labelX6.BackgroundStyle.CornerType = eCornerType.Square;
			this.labelX6.Location = new Point(12, 75);
			this.labelX6.Name = "labelX6";
			this.labelX6.Size = new Size(91, 23);
			this.labelX6.TabIndex = 13;
			this.labelX6.Text = "Date d'activation:";
			// 
			// labelDateActivation
			// 
			this.labelDateActivation.BackgroundStyle.Class = "";
			this.labelDateActivation.BackgroundStyle.CornerType = eCornerType.Square;
			this.labelDateActivation.Location = new Point(109, 75);
			this.labelDateActivation.Name = "labelDateActivation";
			this.labelDateActivation.Size = new Size(265, 23);
			this.labelDateActivation.TabIndex = 14;
			this.labelDateActivation.Text = "---";
			// 
			// ActivationForm
			// 
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.CancelButton = this.buttonClose;
			this.ClientSize = new Size(386, 233);
			this.Controls.Add(this.panelExMain);
			this.Name = "ActivationForm";
			this.ShowIcon = false;
			this.Text = "Activation {0}";
			this.panelExMain.ResumeLayout(false);
			this.panelExMain.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
