using DevComponents.DotNetBar;
namespace ZENBELIO.Controls.Entreprises.Fournisseurs
{
    partial class EntrepriseFournisseurView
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
            this._InfosContactPanel = new DevComponents.DotNetBar.ExpandablePanel();
            this._Adresse = new ZENBELIO.Controls.Coordonnees.AdresseView();
            this._InformationsContact = new ZENBELIO.Controls.Coordonnees.InformationsContactView();
            this._InfosGeneralesPanel = new DevComponents.DotNetBar.ExpandablePanel();
            this._NoTvq = new ZENBELIO.Controls.Common.TextControl();
            this.labelNoTvq = new DevComponents.DotNetBar.LabelX();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this._RaisonSociale = new ZENBELIO.Controls.Common.TextControl();
            this._InfosContactPanel.SuspendLayout();
            this._InfosGeneralesPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _InfosContactPanel
            // 
            this._InfosContactPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this._InfosContactPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Windows7;
            this._InfosContactPanel.Controls.Add(this._Adresse);
            this._InfosContactPanel.Controls.Add(this._InformationsContact);
            this._InfosContactPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._InfosContactPanel.ExpandOnTitleClick = true;
            this._InfosContactPanel.Location = new System.Drawing.Point(0, 81);
            this._InfosContactPanel.Name = "_InfosContactPanel";
            this._InfosContactPanel.Size = new System.Drawing.Size(477, 289);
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
            // _Adresse
            // 
            this._Adresse.Adresse = null;
            this._Adresse.BackColor = System.Drawing.Color.Transparent;
            this._Adresse.Location = new System.Drawing.Point(7, 28);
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
            this._InformationsContact.Name = "_InformationsContact";
            this._InformationsContact.Size = new System.Drawing.Size(458, 104);
            this._InformationsContact.TabIndex = 2;
            // 
            // _InfosGeneralesPanel
            // 
            this._InfosGeneralesPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this._InfosGeneralesPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Windows7;
            this._InfosGeneralesPanel.Controls.Add(this._NoTvq);
            this._InfosGeneralesPanel.Controls.Add(this.labelNoTvq);
            this._InfosGeneralesPanel.Controls.Add(this.labelX2);
            this._InfosGeneralesPanel.Controls.Add(this._RaisonSociale);
            this._InfosGeneralesPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._InfosGeneralesPanel.ExpandOnTitleClick = true;
            this._InfosGeneralesPanel.Location = new System.Drawing.Point(0, 0);
            this._InfosGeneralesPanel.Name = "_InfosGeneralesPanel";
            this._InfosGeneralesPanel.Size = new System.Drawing.Size(477, 81);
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
            // _RaisonSociale
            // 
            this._RaisonSociale.AcceptsTab = false;
            this._RaisonSociale.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._RaisonSociale.Location = new System.Drawing.Point(94, 27);
            this._RaisonSociale.MaximumSize = new System.Drawing.Size(2000, 20);
            this._RaisonSociale.MinimumSize = new System.Drawing.Size(80, 20);
            this._RaisonSociale.Multiline = false;
            this._RaisonSociale.Name = "_RaisonSociale";
            this._RaisonSociale.ReadOnly = false;
            this._RaisonSociale.Size = new System.Drawing.Size(371, 20);
            this._RaisonSociale.TabIndex = 0;
            this._RaisonSociale.WatermarkText = "";
            // 
            // labelNoTvq
            // 
            // 
            // 
            // 
            this.labelNoTvq.BackgroundStyle.Class = "";
            this.labelNoTvq.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelNoTvq.Location = new System.Drawing.Point(7, 50);
            this.labelNoTvq.Name = "labelNoTvq";
            this.labelNoTvq.Size = new System.Drawing.Size(75, 23);
            this.labelNoTvq.TabIndex = 13;
            this.labelNoTvq.Text = "No. TVQ";
            // 
            // _NoTvq
            // 
            this._NoTvq.AcceptsTab = false;
            this._NoTvq.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._NoTvq.Location = new System.Drawing.Point(94, 53);
            this._NoTvq.MaximumSize = new System.Drawing.Size(2000, 20);
            this._NoTvq.MinimumSize = new System.Drawing.Size(80, 20);
            this._NoTvq.Multiline = false;
            this._NoTvq.Name = "_NoTvq";
            this._NoTvq.ReadOnly = false;
            this._NoTvq.Size = new System.Drawing.Size(218, 20);
            this._NoTvq.TabIndex = 14;
            this._NoTvq.WatermarkText = "";
            // 
            // EntrepriseFournisseurView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._InfosContactPanel);
            this.Controls.Add(this._InfosGeneralesPanel);
            this.Name = "EntrepriseFournisseurView";
            this.Size = new System.Drawing.Size(477, 375);
            this._InfosContactPanel.ResumeLayout(false);
            this._InfosGeneralesPanel.ResumeLayout(false);
            this._InfosGeneralesPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private ExpandablePanel _InfosContactPanel;
        private Coordonnees.AdresseView _Adresse;
        private Coordonnees.InformationsContactView _InformationsContact;

        private ExpandablePanel _InfosGeneralesPanel;
        private LabelX labelX2;
        private Common.TextControl _RaisonSociale;
        private Common.TextControl _NoTvq;
        private LabelX labelNoTvq;

    }
}
