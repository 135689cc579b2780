namespace ZENBELIO.Controls.Entreprises.Clients
{
	partial class IdentificationClientView2
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IdentificationClientView2));
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.panelMenu = new DevComponents.DotNetBar.PanelEx();
			this.flowLayoutPanelMenu = new System.Windows.Forms.FlowLayoutPanel();
			this.buttonXIdentification = new DevComponents.DotNetBar.ButtonX();
			this.buttonXEntreprise = new DevComponents.DotNetBar.ButtonX();
			this.buttonXMandat = new DevComponents.DotNetBar.ButtonX();
			this.buttonXPrintOptions = new DevComponents.DotNetBar.ButtonX();
			this.buttonXProprietaire = new DevComponents.DotNetBar.ButtonX();
			this.buttonXComptesBancaires = new DevComponents.DotNetBar.ButtonX();
			this.buttonXMainDoeuvre = new DevComponents.DotNetBar.ButtonX();
			this.buttonXFiscal = new DevComponents.DotNetBar.ButtonX();
			this.buttonXPartiePersonnelle = new DevComponents.DotNetBar.ButtonX();
			this.buttonXAgricole = new DevComponents.DotNetBar.ButtonX();
			this.panelContent = new DevComponents.DotNetBar.PanelEx();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.panelMenu.SuspendLayout();
			this.flowLayoutPanelMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer
			// 
			this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer.IsSplitterFixed = true;
			this.splitContainer.Location = new System.Drawing.Point(0, 0);
			this.splitContainer.Name = "splitContainer";
			this.splitContainer.Panel1.Controls.Add(this.panelMenu);
			this.splitContainer.Panel2.Controls.Add(this.panelContent);
			this.splitContainer.Size = new System.Drawing.Size(811, 434);
			this.splitContainer.SplitterDistance = 175;
			this.splitContainer.TabIndex = 0;
			// 
			// panelMenu
			// 
			this.panelMenu.CanvasColor = System.Drawing.SystemColors.Control;
			this.panelMenu.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.panelMenu.Controls.Add(this.flowLayoutPanelMenu);
			this.panelMenu.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMenu.Location = new System.Drawing.Point(0, 0);
			this.panelMenu.Name = "panelMenu";
			this.panelMenu.Size = new System.Drawing.Size(175, 434);
			this.panelMenu.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.panelMenu.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.panelMenu.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.panelMenu.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.panelMenu.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.panelMenu.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			this.panelMenu.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.panelMenu.Style.GradientAngle = 90;
			this.panelMenu.TabIndex = 0;
			// 
			// flowLayoutPanelMenu
			// 
			this.flowLayoutPanelMenu.Controls.Add(this.buttonXIdentification);
			this.flowLayoutPanelMenu.Controls.Add(this.buttonXEntreprise);
			this.flowLayoutPanelMenu.Controls.Add(this.buttonXMandat);
			this.flowLayoutPanelMenu.Controls.Add(this.buttonXPrintOptions);
			this.flowLayoutPanelMenu.Controls.Add(this.buttonXProprietaire);
			this.flowLayoutPanelMenu.Controls.Add(this.buttonXComptesBancaires);
			this.flowLayoutPanelMenu.Controls.Add(this.buttonXMainDoeuvre);
			this.flowLayoutPanelMenu.Controls.Add(this.buttonXFiscal);
			this.flowLayoutPanelMenu.Controls.Add(this.buttonXPartiePersonnelle);
			this.flowLayoutPanelMenu.Controls.Add(this.buttonXAgricole);
			this.flowLayoutPanelMenu.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flowLayoutPanelMenu.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flowLayoutPanelMenu.Location = new System.Drawing.Point(0, 0);
			this.flowLayoutPanelMenu.Margin = new System.Windows.Forms.Padding(0);
			this.flowLayoutPanelMenu.Name = "flowLayoutPanelMenu";
			this.flowLayoutPanelMenu.Size = new System.Drawing.Size(175, 434);
			this.flowLayoutPanelMenu.TabIndex = 0;
			// 
			// buttonXIdentification
			// 
			this.buttonXIdentification.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonXIdentification.Checked = true;
			this.buttonXIdentification.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonXIdentification.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonXIdentification.Image = ((System.Drawing.Image)(resources.GetObject("buttonXIdentification.Image")));
			this.buttonXIdentification.Location = new System.Drawing.Point(0, 0);
			this.buttonXIdentification.Margin = new System.Windows.Forms.Padding(0);
			this.buttonXIdentification.Name = "buttonXIdentification";
			this.buttonXIdentification.Size = new System.Drawing.Size(131, 35);
			this.buttonXIdentification.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.buttonXIdentification.TabIndex = 9;
			this.buttonXIdentification.Text = "Identification";
			this.buttonXIdentification.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
			this.buttonXIdentification.Click += new System.EventHandler(this.ButtonXIdentificationClick);
			// 
			// buttonXEntreprise
			// 
			this.buttonXEntreprise.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonXEntreprise.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonXEntreprise.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonXEntreprise.Image = ((System.Drawing.Image)(resources.GetObject("buttonXEntreprise.Image")));
			this.buttonXEntreprise.Location = new System.Drawing.Point(0, 35);
			this.buttonXEntreprise.Margin = new System.Windows.Forms.Padding(0);
			this.buttonXEntreprise.Name = "buttonXEntreprise";
			this.buttonXEntreprise.Size = new System.Drawing.Size(131, 35);
			this.buttonXEntreprise.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.buttonXEntreprise.TabIndex = 10;
			this.buttonXEntreprise.Text = "Entreprise";
			this.buttonXEntreprise.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
			this.buttonXEntreprise.Click += new System.EventHandler(this.ButtonXEntrepriseClick);
			// 
			// buttonXMandat
			// 
			this.buttonXMandat.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonXMandat.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonXMandat.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonXMandat.Image = ((System.Drawing.Image)(resources.GetObject("buttonXMandat.Image")));
			this.buttonXMandat.Location = new System.Drawing.Point(0, 70);
			this.buttonXMandat.Margin = new System.Windows.Forms.Padding(0);
			this.buttonXMandat.Name = "buttonXMandat";
			this.buttonXMandat.Size = new System.Drawing.Size(131, 35);
			this.buttonXMandat.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.buttonXMandat.TabIndex = 11;
			this.buttonXMandat.Text = "Mandat";
			this.buttonXMandat.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
			this.buttonXMandat.Click += new System.EventHandler(this.ButtonXMandatClick);
			// 
			// buttonXPrintOptions
			// 
			this.buttonXPrintOptions.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonXPrintOptions.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonXPrintOptions.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonXPrintOptions.Image = ((System.Drawing.Image)(resources.GetObject("buttonXPrintOptions.Image")));
			this.buttonXPrintOptions.Location = new System.Drawing.Point(0, 105);
			this.buttonXPrintOptions.Margin = new System.Windows.Forms.Padding(0);
			this.buttonXPrintOptions.Name = "buttonXPrintOptions";
			this.buttonXPrintOptions.Size = new System.Drawing.Size(131, 35);
			this.buttonXPrintOptions.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.buttonXPrintOptions.TabIndex = 12;
			this.buttonXPrintOptions.Text = "Options d'impression";
			this.buttonXPrintOptions.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
			this.buttonXPrintOptions.Click += new System.EventHandler(this.buttonXPrintOptions_Click);
			// 
			// buttonXProprietaire
			// 
			this.buttonXProprietaire.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonXProprietaire.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonXProprietaire.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonXProprietaire.Image = ((System.Drawing.Image)(resources.GetObject("buttonXProprietaire.Image")));
			this.buttonXProprietaire.Location = new System.Drawing.Point(0, 140);
			this.buttonXProprietaire.Margin = new System.Windows.Forms.Padding(0);
			this.buttonXProprietaire.Name = "buttonXProprietaire";
			this.buttonXProprietaire.Size = new System.Drawing.Size(131, 35);
			this.buttonXProprietaire.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.buttonXProprietaire.TabIndex = 13;
			this.buttonXProprietaire.Text = "Propriétaire";
			this.buttonXProprietaire.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
			this.buttonXProprietaire.Click += new System.EventHandler(this.ButtonXProprietaireClick);
			// 
			// buttonXComptesBancaires
			// 
			this.buttonXComptesBancaires.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonXComptesBancaires.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonXComptesBancaires.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonXComptesBancaires.Image = ((System.Drawing.Image)(resources.GetObject("buttonXComptesBancaires.Image")));
			this.buttonXComptesBancaires.Location = new System.Drawing.Point(0, 175);
			this.buttonXComptesBancaires.Margin = new System.Windows.Forms.Padding(0);
			this.buttonXComptesBancaires.Name = "buttonXComptesBancaires";
			this.buttonXComptesBancaires.Size = new System.Drawing.Size(131, 35);
			this.buttonXComptesBancaires.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.buttonXComptesBancaires.TabIndex = 14;
			this.buttonXComptesBancaires.Text = "Comptes bancaires";
			this.buttonXComptesBancaires.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
			this.buttonXComptesBancaires.Click += new System.EventHandler(this.ButtonXComptesBancairesClick);
			// 
			// buttonXMainDoeuvre
			// 
			this.buttonXMainDoeuvre.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonXMainDoeuvre.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonXMainDoeuvre.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonXMainDoeuvre.Image = ((System.Drawing.Image)(resources.GetObject("buttonXMainDoeuvre.Image")));
			this.buttonXMainDoeuvre.Location = new System.Drawing.Point(0, 210);
			this.buttonXMainDoeuvre.Margin = new System.Windows.Forms.Padding(0);
			this.buttonXMainDoeuvre.Name = "buttonXMainDoeuvre";
			this.buttonXMainDoeuvre.Size = new System.Drawing.Size(131, 35);
			this.buttonXMainDoeuvre.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.buttonXMainDoeuvre.TabIndex = 15;
			this.buttonXMainDoeuvre.Text = "Main d'oeuvre";
			this.buttonXMainDoeuvre.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
			this.buttonXMainDoeuvre.Click += new System.EventHandler(this.ButtonXMainDoeuvreClick);
			// 
			// buttonXFiscal
			// 
			this.buttonXFiscal.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonXFiscal.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonXFiscal.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonXFiscal.Image = ((System.Drawing.Image)(resources.GetObject("buttonXFiscal.Image")));
			this.buttonXFiscal.Location = new System.Drawing.Point(0, 245);
			this.buttonXFiscal.Margin = new System.Windows.Forms.Padding(0);
			this.buttonXFiscal.Name = "buttonXFiscal";
			this.buttonXFiscal.Size = new System.Drawing.Size(131, 35);
			this.buttonXFiscal.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.buttonXFiscal.TabIndex = 16;
			this.buttonXFiscal.Text = "Fiscal";
			this.buttonXFiscal.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
			this.buttonXFiscal.Click += new System.EventHandler(this.ButtonXFiscalClick);
			// 
			// buttonXPartiePersonnelle
			// 
			this.buttonXPartiePersonnelle.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonXPartiePersonnelle.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonXPartiePersonnelle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonXPartiePersonnelle.Image = ((System.Drawing.Image)(resources.GetObject("buttonXPartiePersonnelle.Image")));
			this.buttonXPartiePersonnelle.Location = new System.Drawing.Point(0, 280);
			this.buttonXPartiePersonnelle.Margin = new System.Windows.Forms.Padding(0);
			this.buttonXPartiePersonnelle.Name = "buttonXPartiePersonnelle";
			this.buttonXPartiePersonnelle.Size = new System.Drawing.Size(131, 35);
			this.buttonXPartiePersonnelle.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.buttonXPartiePersonnelle.TabIndex = 17;
			this.buttonXPartiePersonnelle.Text = "Partie personnelle";
			this.buttonXPartiePersonnelle.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
			this.buttonXPartiePersonnelle.Click += new System.EventHandler(this.buttonXPartiePersonnelle_Click);
			// 
			// buttonXAgricole
			// 
			this.buttonXAgricole.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonXAgricole.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonXAgricole.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonXAgricole.Image = ((System.Drawing.Image)(resources.GetObject("buttonXAgricole.Image")));
			this.buttonXAgricole.Location = new System.Drawing.Point(0, 315);
			this.buttonXAgricole.Margin = new System.Windows.Forms.Padding(0);
			this.buttonXAgricole.Name = "buttonXAgricole";
			this.buttonXAgricole.Size = new System.Drawing.Size(131, 35);
			this.buttonXAgricole.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.buttonXAgricole.TabIndex = 18;
			this.buttonXAgricole.Text = "Agricole";
			this.buttonXAgricole.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
			this.buttonXAgricole.Click += new System.EventHandler(this.ButtonXAgricoleClick);
			// 
			// panelContent
			// 
			this.panelContent.CanvasColor = System.Drawing.SystemColors.Control;
			this.panelContent.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelContent.Location = new System.Drawing.Point(0, 0);
			this.panelContent.Name = "panelContent";
			this.panelContent.Size = new System.Drawing.Size(632, 434);
			this.panelContent.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.panelContent.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.panelContent.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.panelContent.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.panelContent.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.panelContent.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
			this.panelContent.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.panelContent.Style.GradientAngle = 90;
			this.panelContent.TabIndex = 0;
			// 
			// IdentificationClientView2
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainer);
			this.Name = "IdentificationClientView2";
			this.Size = new System.Drawing.Size(811, 434);
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.ResumeLayout(false);
			this.panelMenu.ResumeLayout(false);
			this.flowLayoutPanelMenu.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.SplitContainer splitContainer;
		private DevComponents.DotNetBar.PanelEx panelMenu;
		private DevComponents.DotNetBar.PanelEx panelContent;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelMenu;
		private DevComponents.DotNetBar.ButtonX buttonXIdentification;
		private DevComponents.DotNetBar.ButtonX buttonXEntreprise;
		private DevComponents.DotNetBar.ButtonX buttonXMandat;
		private DevComponents.DotNetBar.ButtonX buttonXProprietaire;
		private DevComponents.DotNetBar.ButtonX buttonXComptesBancaires;
		private DevComponents.DotNetBar.ButtonX buttonXMainDoeuvre;
		private DevComponents.DotNetBar.ButtonX buttonXFiscal;
		private DevComponents.DotNetBar.ButtonX buttonXPartiePersonnelle;
		private DevComponents.DotNetBar.ButtonX buttonXAgricole;
		private DevComponents.DotNetBar.ButtonX buttonXPrintOptions;
	}
}
