using DevComponents.DotNetBar;
namespace ZENBELIO.Controls.Entreprises.InstitutionsFinancieres
{
    partial class InstitutionFinanciereView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this._InfosContactPanel = new DevComponents.DotNetBar.ExpandablePanel();
            this._InfosGeneralesPanel = new DevComponents.DotNetBar.ExpandablePanel();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this._Adresse = new ZENBELIO.Controls.Coordonnees.AdresseView();
            this._InformationsContact = new ZENBELIO.Controls.Coordonnees.InformationsContactView();
            this._RaisonSociale = new ZENBELIO.Controls.Common.TextControl();
            this._ConseillersView = new ZENBELIO.Controls.Entreprises.InstitutionsFinancieres.ConseillersView();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this._InfosContactPanel.SuspendLayout();
            this._InfosGeneralesPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoScroll = true;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._ConseillersView, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 343F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 414F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(540, 761);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this._InfosContactPanel);
            this.panel2.Controls.Add(this._InfosGeneralesPanel);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(3, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(534, 337);
            this.panel2.TabIndex = 1;
            // 
            // _InfosContactPanel
            // 
            this._InfosContactPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this._InfosContactPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Windows7;
            this._InfosContactPanel.Controls.Add(this._Adresse);
            this._InfosContactPanel.Controls.Add(this._InformationsContact);
            this._InfosContactPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._InfosContactPanel.ExpandOnTitleClick = true;
            this._InfosContactPanel.Location = new System.Drawing.Point(0, 54);
            this._InfosContactPanel.Name = "_InfosContactPanel";
            this._InfosContactPanel.Size = new System.Drawing.Size(534, 288);
            this._InfosContactPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
            this._InfosContactPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this._InfosContactPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this._InfosContactPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this._InfosContactPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this._InfosContactPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this._InfosContactPanel.Style.GradientAngle = 90;
            this._InfosContactPanel.TabIndex = 5;
            this._InfosContactPanel.TitleHeight = 22;
            this._InfosContactPanel.TitleStyle.Alignment = System.Drawing.StringAlignment.Center;
            this._InfosContactPanel.TitleStyle.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this._InfosContactPanel.TitleStyle.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this._InfosContactPanel.TitleStyle.Border = DevComponents.DotNetBar.eBorderType.RaisedInner;
            this._InfosContactPanel.TitleStyle.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this._InfosContactPanel.TitleStyle.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this._InfosContactPanel.TitleStyle.GradientAngle = 90;
            this._InfosContactPanel.TitleText = "Informations de contact";
            // 
            // _InfosGeneralesPanel
            // 
            this._InfosGeneralesPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this._InfosGeneralesPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Windows7;
            this._InfosGeneralesPanel.Controls.Add(this.labelX2);
            this._InfosGeneralesPanel.Controls.Add(this._RaisonSociale);
            this._InfosGeneralesPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._InfosGeneralesPanel.ExpandOnTitleClick = true;
            this._InfosGeneralesPanel.Location = new System.Drawing.Point(0, 0);
            this._InfosGeneralesPanel.Name = "_InfosGeneralesPanel";
            this._InfosGeneralesPanel.Size = new System.Drawing.Size(534, 54);
            this._InfosGeneralesPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
            this._InfosGeneralesPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this._InfosGeneralesPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this._InfosGeneralesPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this._InfosGeneralesPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this._InfosGeneralesPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this._InfosGeneralesPanel.Style.GradientAngle = 90;
            this._InfosGeneralesPanel.TabIndex = 4;
            this._InfosGeneralesPanel.TitleHeight = 22;
            this._InfosGeneralesPanel.TitleStyle.Alignment = System.Drawing.StringAlignment.Center;
            this._InfosGeneralesPanel.TitleStyle.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this._InfosGeneralesPanel.TitleStyle.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this._InfosGeneralesPanel.TitleStyle.Border = DevComponents.DotNetBar.eBorderType.RaisedInner;
            this._InfosGeneralesPanel.TitleStyle.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this._InfosGeneralesPanel.TitleStyle.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this._InfosGeneralesPanel.TitleStyle.GradientAngle = 90;
            this._InfosGeneralesPanel.TitleText = "Informations générales";
            // 
            // labelX2
            // 
            this.labelX2.AutoSize = true;
            // 
            // 
            // 
            this.labelX2.BackgroundStyle.Class = "";
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX2.Location = new System.Drawing.Point(7, 28);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(74, 15);
            this.labelX2.TabIndex = 12;
            this.labelX2.Text = "Raison sociale";
            // 
            // _Adresse
            // 
            this._Adresse.Adresse = null;
            this._Adresse.BackColor = System.Drawing.Color.Transparent;
            this._Adresse.Location = new System.Drawing.Point(7, 28);
            this._Adresse.Margin = new System.Windows.Forms.Padding(4);
            this._Adresse.MaximumSize = new System.Drawing.Size(800, 155);
            this._Adresse.MinimumSize = new System.Drawing.Size(280, 155);
            this._Adresse.Name = "_Adresse";
            this._Adresse.Size = new System.Drawing.Size(458, 155);
            this._Adresse.TabIndex = 1;
            // 
            // _InformationsContact
            // 
            this._InformationsContact.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._InformationsContact.BackColor = System.Drawing.Color.Transparent;
            this._InformationsContact.InformationsContact = null;
            this._InformationsContact.Location = new System.Drawing.Point(7, 182);
            this._InformationsContact.Margin = new System.Windows.Forms.Padding(4);
            this._InformationsContact.Name = "_InformationsContact";
            this._InformationsContact.Size = new System.Drawing.Size(515, 104);
            this._InformationsContact.TabIndex = 2;
            // 
            // _RaisonSociale
            // 
            this._RaisonSociale.AcceptsTab = false;
            this._RaisonSociale.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._RaisonSociale.Location = new System.Drawing.Point(94, 27);
            this._RaisonSociale.Margin = new System.Windows.Forms.Padding(4);
            this._RaisonSociale.MaximumSize = new System.Drawing.Size(2000, 20);
            this._RaisonSociale.MinimumSize = new System.Drawing.Size(80, 20);
            this._RaisonSociale.Multiline = false;
            this._RaisonSociale.Name = "_RaisonSociale";
            this._RaisonSociale.ReadOnly = false;
            this._RaisonSociale.Size = new System.Drawing.Size(428, 20);
            this._RaisonSociale.TabIndex = 0;
            this._RaisonSociale.WatermarkText = "";
            // 
            // _ConseillersView
            // 
            this._ConseillersView.Conseillers = null;
            this._ConseillersView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ConseillersView.Location = new System.Drawing.Point(4, 347);
            this._ConseillersView.Margin = new System.Windows.Forms.Padding(4);
            this._ConseillersView.Name = "_ConseillersView";
            this._ConseillersView.Size = new System.Drawing.Size(532, 410);
            this._ConseillersView.TabIndex = 2;
            // 
            // InstitutionFinanciereView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScrollMargin = new System.Drawing.Size(15, 0);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "InstitutionFinanciereView";
            this.Size = new System.Drawing.Size(540, 761);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this._InfosContactPanel.ResumeLayout(false);
            this._InfosGeneralesPanel.ResumeLayout(false);
            this._InfosGeneralesPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        private ExpandablePanel _InfosContactPanel;
        private Coordonnees.AdresseView _Adresse;
        private Coordonnees.InformationsContactView _InformationsContact;

        private ExpandablePanel _InfosGeneralesPanel;
        private LabelX labelX2;
        private Common.TextControl _RaisonSociale;
        private System.Windows.Forms.Panel panel2;
        private ConseillersView _ConseillersView;
    }
}
