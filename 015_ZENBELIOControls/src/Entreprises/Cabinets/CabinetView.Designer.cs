using ZENBELIO.Controls.Coordonnees;
namespace ZENBELIO.Controls.Entreprises.Cabinets
{
    partial class CabinetView
    {
        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Composant Concepteur

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabControl1 = new DevComponents.DotNetBar.TabControl();
            this._FournisseursControlPanel = new DevComponents.DotNetBar.TabControlPanel();
            this._FournisseursView = new ZENBELIO.Controls.Entreprises.Cabinets.FournisseursView();
            this._FournisseursTabItem = new DevComponents.DotNetBar.TabItem(this.components);
            this._CabinetTabPanel = new DevComponents.DotNetBar.TabControlPanel();
            this._InfosContactPanel = new DevComponents.DotNetBar.ExpandablePanel();
            this._Adresse = new ZENBELIO.Controls.Coordonnees.AdresseView();
            this._InformationsContact = new ZENBELIO.Controls.Coordonnees.InformationsContactView();
            this._InfosGeneralesPanel = new DevComponents.DotNetBar.ExpandablePanel();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this._RaisonSociale = new ZENBELIO.Controls.Common.TextControl();
            this.tabItem1 = new DevComponents.DotNetBar.TabItem(this.components);
            this._InstitutionControlPanel = new DevComponents.DotNetBar.TabControlPanel();
            this._InstitutionsView = new ZENBELIO.Controls.Entreprises.Cabinets.InstitutionsView();
            this._InstitutionTabItem = new DevComponents.DotNetBar.TabItem(this.components);
            this._ComptablesTabPanel = new DevComponents.DotNetBar.TabControlPanel();
            this._ComptablesView = new ZENBELIO.Controls.Entreprises.Cabinets.ComptablesView();
            this.tabItem2 = new DevComponents.DotNetBar.TabItem(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.tabControl1)).BeginInit();
            this.tabControl1.SuspendLayout();
            this._FournisseursControlPanel.SuspendLayout();
            this._CabinetTabPanel.SuspendLayout();
            this._InfosContactPanel.SuspendLayout();
            this._InfosGeneralesPanel.SuspendLayout();
            this._InstitutionControlPanel.SuspendLayout();
            this._ComptablesTabPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.CanReorderTabs = false;
            this.tabControl1.Controls.Add(this._CabinetTabPanel);
            this.tabControl1.Controls.Add(this._FournisseursControlPanel);
            this.tabControl1.Controls.Add(this._InstitutionControlPanel);
            this.tabControl1.Controls.Add(this._ComptablesTabPanel);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedTabFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.tabControl1.SelectedTabIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(703, 661);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.TabLayoutType = DevComponents.DotNetBar.eTabLayoutType.FixedWithNavigationBox;
            this.tabControl1.Tabs.Add(this.tabItem1);
            this.tabControl1.Tabs.Add(this.tabItem2);
            this.tabControl1.Tabs.Add(this._InstitutionTabItem);
            this.tabControl1.Tabs.Add(this._FournisseursTabItem);
            this.tabControl1.Text = "tabControl1";
            // 
            // _FournisseursControlPanel
            // 
            this._FournisseursControlPanel.Controls.Add(this._FournisseursView);
            this._FournisseursControlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._FournisseursControlPanel.Location = new System.Drawing.Point(0, 26);
            this._FournisseursControlPanel.Name = "_FournisseursControlPanel";
            this._FournisseursControlPanel.Padding = new System.Windows.Forms.Padding(1);
            this._FournisseursControlPanel.Size = new System.Drawing.Size(703, 635);
            this._FournisseursControlPanel.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(142)))), ((int)(((byte)(179)))), ((int)(((byte)(231)))));
            this._FournisseursControlPanel.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(237)))), ((int)(((byte)(254)))));
            this._FournisseursControlPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this._FournisseursControlPanel.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(97)))), ((int)(((byte)(156)))));
            this._FournisseursControlPanel.Style.BorderSide = ((DevComponents.DotNetBar.eBorderSide)(((DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right) 
            | DevComponents.DotNetBar.eBorderSide.Bottom)));
            this._FournisseursControlPanel.Style.GradientAngle = 90;
            this._FournisseursControlPanel.TabIndex = 4;
            this._FournisseursControlPanel.TabItem = this._FournisseursTabItem;
            // 
            // _FournisseursView
            // 
            this._FournisseursView.BackColor = System.Drawing.Color.Transparent;
            this._FournisseursView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._FournisseursView.Fournisseurs = null;
            this._FournisseursView.Location = new System.Drawing.Point(1, 1);
            this._FournisseursView.Name = "_FournisseursView";
            this._FournisseursView.Size = new System.Drawing.Size(701, 633);
            this._FournisseursView.TabIndex = 0;
            // 
            // _FournisseursTabItem
            // 
            this._FournisseursTabItem.AttachedControl = this._FournisseursControlPanel;
            this._FournisseursTabItem.Name = "_FournisseursTabItem";
            this._FournisseursTabItem.Text = "Fournisseurs";
            // 
            // _CabinetTabPanel
            // 
            this._CabinetTabPanel.Controls.Add(this._InfosContactPanel);
            this._CabinetTabPanel.Controls.Add(this._InfosGeneralesPanel);
            this._CabinetTabPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._CabinetTabPanel.Location = new System.Drawing.Point(0, 26);
            this._CabinetTabPanel.Name = "_CabinetTabPanel";
            this._CabinetTabPanel.Padding = new System.Windows.Forms.Padding(1);
            this._CabinetTabPanel.Size = new System.Drawing.Size(703, 635);
            this._CabinetTabPanel.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(142)))), ((int)(((byte)(179)))), ((int)(((byte)(231)))));
            this._CabinetTabPanel.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(237)))), ((int)(((byte)(254)))));
            this._CabinetTabPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this._CabinetTabPanel.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(97)))), ((int)(((byte)(156)))));
            this._CabinetTabPanel.Style.BorderSide = ((DevComponents.DotNetBar.eBorderSide)(((DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right) 
            | DevComponents.DotNetBar.eBorderSide.Bottom)));
            this._CabinetTabPanel.Style.GradientAngle = 90;
            this._CabinetTabPanel.TabIndex = 1;
            this._CabinetTabPanel.TabItem = this.tabItem1;
            // 
            // _InfosContactPanel
            // 
            this._InfosContactPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this._InfosContactPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            this._InfosContactPanel.Controls.Add(this._Adresse);
            this._InfosContactPanel.Controls.Add(this._InformationsContact);
            this._InfosContactPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._InfosContactPanel.ExpandOnTitleClick = true;
            this._InfosContactPanel.Location = new System.Drawing.Point(1, 53);
            this._InfosContactPanel.Name = "_InfosContactPanel";
            this._InfosContactPanel.Size = new System.Drawing.Size(701, 289);
            // 
            // 
            // 
            this._InfosContactPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
            this._InfosContactPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this._InfosContactPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this._InfosContactPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this._InfosContactPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this._InfosContactPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this._InfosContactPanel.Style.GradientAngle = 90;
            this._InfosContactPanel.TabIndex = 3;
            this._InfosContactPanel.TitleHeight = 22;
            this._InfosContactPanel.TitleStyle.Alignment = System.Drawing.StringAlignment.Center;
            this._InfosContactPanel.TitleStyle.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this._InfosContactPanel.TitleStyle.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this._InfosContactPanel.TitleStyle.Border = DevComponents.DotNetBar.eBorderType.RaisedInner;
            this._InfosContactPanel.TitleStyle.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this._InfosContactPanel.TitleStyle.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this._InfosContactPanel.TitleStyle.GradientAngle = 90;
            this._InfosContactPanel.TitleText = "Informations de contact";
            // 
            // _Adresse
            // 
            this._Adresse.Adresse = null;
            this._Adresse.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._Adresse.BackColor = System.Drawing.Color.Transparent;
            this._Adresse.Location = new System.Drawing.Point(7, 28);
            this._Adresse.MaximumSize = new System.Drawing.Size(800, 155);
            this._Adresse.MinimumSize = new System.Drawing.Size(280, 155);
            this._Adresse.Name = "_Adresse";
            this._Adresse.Size = new System.Drawing.Size(682, 155);
            this._Adresse.TabIndex = 1;
            // 
            // _InformationsContact
            // 
            // 
            // 
            // 
            this._InformationsContact.BackColor = System.Drawing.Color.Transparent;
            this._InformationsContact.InformationsContact = null;
            this._InformationsContact.Location = new System.Drawing.Point(7, 182);
            this._InformationsContact.Name = "_InformationsContact";
            this._InformationsContact.Size = new System.Drawing.Size(682, 104);
            this._InformationsContact.TabIndex = 2;
            // 
            // _InfosGeneralesPanel
            // 
            this._InfosGeneralesPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this._InfosGeneralesPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            this._InfosGeneralesPanel.Controls.Add(this.labelX2);
            this._InfosGeneralesPanel.Controls.Add(this._RaisonSociale);
            this._InfosGeneralesPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._InfosGeneralesPanel.ExpandOnTitleClick = true;
            this._InfosGeneralesPanel.Location = new System.Drawing.Point(1, 1);
            this._InfosGeneralesPanel.Name = "_InfosGeneralesPanel";
            this._InfosGeneralesPanel.Size = new System.Drawing.Size(701, 52);
            // 
            // 
            // 
            this._InfosGeneralesPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
            this._InfosGeneralesPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this._InfosGeneralesPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this._InfosGeneralesPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this._InfosGeneralesPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this._InfosGeneralesPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this._InfosGeneralesPanel.Style.GradientAngle = 90;
            this._InfosGeneralesPanel.TabIndex = 2;
            this._InfosGeneralesPanel.TitleHeight = 22;
            this._InfosGeneralesPanel.TitleStyle.Alignment = System.Drawing.StringAlignment.Center;
            this._InfosGeneralesPanel.TitleStyle.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this._InfosGeneralesPanel.TitleStyle.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this._InfosGeneralesPanel.TitleStyle.Border = DevComponents.DotNetBar.eBorderType.RaisedInner;
            this._InfosGeneralesPanel.TitleStyle.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this._InfosGeneralesPanel.TitleStyle.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this._InfosGeneralesPanel.TitleStyle.GradientAngle = 90;
            this._InfosGeneralesPanel.TitleText = "Informations générales";
            // 
            // labelX2
            // 
            this.labelX2.AutoSize = true;
            this.labelX2.Location = new System.Drawing.Point(7, 28);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(74, 15);
            this.labelX2.TabIndex = 12;
            this.labelX2.Text = "Raison sociale";
            // 
            // _RaisonSociale
            // 
            this._RaisonSociale.AcceptsTab = false;
            this._RaisonSociale.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this._RaisonSociale.Location = new System.Drawing.Point(94, 27);
            this._RaisonSociale.MaximumSize = new System.Drawing.Size(2000, 20);
            this._RaisonSociale.MinimumSize = new System.Drawing.Size(80, 20);
            this._RaisonSociale.Multiline = false;
            this._RaisonSociale.Name = "_RaisonSociale";
            this._RaisonSociale.ReadOnly = false;
            this._RaisonSociale.Size = new System.Drawing.Size(595, 20);
            this._RaisonSociale.TabIndex = 0;
            this._RaisonSociale.WatermarkText = "";
            // 
            // tabItem1
            // 
            this.tabItem1.AttachedControl = this._CabinetTabPanel;
            this.tabItem1.Name = "tabItem1";
            this.tabItem1.Text = "Cabinet";
            // 
            // _InstitutionControlPanel
            // 
            this._InstitutionControlPanel.Controls.Add(this._InstitutionsView);
            this._InstitutionControlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._InstitutionControlPanel.Location = new System.Drawing.Point(0, 26);
            this._InstitutionControlPanel.Name = "_InstitutionControlPanel";
            this._InstitutionControlPanel.Padding = new System.Windows.Forms.Padding(1);
            this._InstitutionControlPanel.Size = new System.Drawing.Size(703, 635);
            this._InstitutionControlPanel.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(142)))), ((int)(((byte)(179)))), ((int)(((byte)(231)))));
            this._InstitutionControlPanel.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(237)))), ((int)(((byte)(254)))));
            this._InstitutionControlPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this._InstitutionControlPanel.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(97)))), ((int)(((byte)(156)))));
            this._InstitutionControlPanel.Style.BorderSide = ((DevComponents.DotNetBar.eBorderSide)(((DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right) 
            | DevComponents.DotNetBar.eBorderSide.Bottom)));
            this._InstitutionControlPanel.Style.GradientAngle = 90;
            this._InstitutionControlPanel.TabIndex = 3;
            this._InstitutionControlPanel.TabItem = this._InstitutionTabItem;
            // 
            // _InstitutionsView
            // 
            this._InstitutionsView.BackColor = System.Drawing.Color.Transparent;
            this._InstitutionsView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._InstitutionsView.AutoScroll = true;
            this._InstitutionsView.Institutions = null;
            this._InstitutionsView.Location = new System.Drawing.Point(1, 1);
            this._InstitutionsView.Name = "_InstitutionsView";
            this._InstitutionsView.TabIndex = 0;
            // 
            // _InstitutionTabItem
            // 
            this._InstitutionTabItem.AttachedControl = this._InstitutionControlPanel;
            this._InstitutionTabItem.Name = "_InstitutionTabItem";
            this._InstitutionTabItem.Text = "Institutions financières";
            // 
            // _ComptablesTabPanel
            // 
            this._ComptablesTabPanel.Controls.Add(this._ComptablesView);
            this._ComptablesTabPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ComptablesTabPanel.Location = new System.Drawing.Point(0, 26);
            this._ComptablesTabPanel.Name = "_ComptablesTabPanel";
            this._ComptablesTabPanel.Padding = new System.Windows.Forms.Padding(1);
            this._ComptablesTabPanel.Size = new System.Drawing.Size(703, 635);
            this._ComptablesTabPanel.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(142)))), ((int)(((byte)(179)))), ((int)(((byte)(231)))));
            this._ComptablesTabPanel.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(237)))), ((int)(((byte)(254)))));
            this._ComptablesTabPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this._ComptablesTabPanel.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(97)))), ((int)(((byte)(156)))));
            this._ComptablesTabPanel.Style.BorderSide = ((DevComponents.DotNetBar.eBorderSide)(((DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right) 
            | DevComponents.DotNetBar.eBorderSide.Bottom)));
            this._ComptablesTabPanel.Style.GradientAngle = 90;
            this._ComptablesTabPanel.TabIndex = 2;
            this._ComptablesTabPanel.TabItem = this.tabItem2;
            // 
            // _ComptablesView
            // 
            this._ComptablesView.BackColor = System.Drawing.Color.Transparent;
            this._ComptablesView.Comptables = null;
            this._ComptablesView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ComptablesView.Location = new System.Drawing.Point(1, 1);
            this._ComptablesView.Name = "_ComptablesView";
            this._ComptablesView.Size = new System.Drawing.Size(701, 633);
            this._ComptablesView.TabIndex = 0;
            // 
            // tabItem2
            // 
            this.tabItem2.AttachedControl = this._ComptablesTabPanel;
            this.tabItem2.Name = "tabItem2";
            this.tabItem2.Text = "Comptables";
            // 
            // CabinetView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "CabinetView";
            this.Size = new System.Drawing.Size(703, 661);
            ((System.ComponentModel.ISupportInitialize)(this.tabControl1)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this._FournisseursControlPanel.ResumeLayout(false);
            this._CabinetTabPanel.ResumeLayout(false);
            this._InfosContactPanel.ResumeLayout(false);
            this._InfosGeneralesPanel.ResumeLayout(false);
            this._InfosGeneralesPanel.PerformLayout();
            this._InstitutionControlPanel.ResumeLayout(false);
            this._ComptablesTabPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion

        private DevComponents.DotNetBar.TabControl tabControl1;
        private DevComponents.DotNetBar.TabControlPanel _CabinetTabPanel;
        private DevComponents.DotNetBar.TabItem tabItem1;
        private DevComponents.DotNetBar.TabControlPanel _ComptablesTabPanel;
        private DevComponents.DotNetBar.TabItem tabItem2;
        private DevComponents.DotNetBar.ExpandablePanel _InfosContactPanel;
        private InformationsContactView _InformationsContact;
        private DevComponents.DotNetBar.ExpandablePanel _InfosGeneralesPanel;
        private DevComponents.DotNetBar.LabelX labelX2;
        private ZENBELIO.Controls.Common.TextControl _RaisonSociale;
        private AdresseView _Adresse;
        private ZENBELIO.Controls.Entreprises.Cabinets.ComptablesView _ComptablesView;
        private DevComponents.DotNetBar.TabControlPanel _InstitutionControlPanel;
        private DevComponents.DotNetBar.TabItem _InstitutionTabItem;
        private ZENBELIO.Controls.Entreprises.Cabinets.InstitutionsView _InstitutionsView;
        private DevComponents.DotNetBar.TabControlPanel _FournisseursControlPanel;
        private DevComponents.DotNetBar.TabItem _FournisseursTabItem;
        private ZENBELIO.Controls.Entreprises.Cabinets.FournisseursView _FournisseursView;
    }
}
