using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZENBELIO.Controls.Entreprises.Clients.Print
{
    partial class PrintOptionsView
    {
        private IContainer components = null;

        private TableLayoutPanel tableLayoutPanelContentGrid;
        private Common.UnderlinedLabel underlinedLabelTitle;
        private Common.UnderlinedLabel underlinedLabelTitreFiligrane;
        private Common.UnderlinedLabel underlinedLabelTitreEtats;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxXBilanOuverture;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxXImprimerRD;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxXImprimerBilan;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxXImprimerFlux;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxXAnnexeChiffreAffaire;
        private DevComponents.DotNetBar.Controls.CheckBoxX cbxAvisLecteurAgri;
        private DevComponents.DotNetBar.Controls.TextBoxX textBoxXFiligrane;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxXFiligranePageTitre;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxXFiligraneDalteRio;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxXImprimerBnr;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxXChiffreAffaireDansAnnexeChiffreAffaire;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxMentionNonAudite;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PrintOptionsView));
            this.tableLayoutPanelContentGrid = new TableLayoutPanel();
            this.checkBoxXImprimerRD = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxXChiffreAffaireDansAnnexeChiffreAffaire = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxXFiligranePageTitre = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxXFiligraneDalteRio = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.underlinedLabelTitreFiligrane = new Common.UnderlinedLabel();
            this.underlinedLabelTitreEtats = new Common.UnderlinedLabel();
            this.underlinedLabelTitle = new Common.UnderlinedLabel();
            this.checkBoxXBilanOuverture = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxXImprimerBilan = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxXImprimerFlux = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxXAnnexeChiffreAffaire = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxXImprimerBnr = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.cbxAvisLecteurAgri = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxMentionNonAudite = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.textBoxXFiligrane = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.tableLayoutPanelContentGrid.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelContentGrid
            // 
            this.tableLayoutPanelContentGrid.ColumnCount = 3;
            this.tableLayoutPanelContentGrid.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 400F));
            this.tableLayoutPanelContentGrid.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 400F));
            this.tableLayoutPanelContentGrid.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 14F));
            this.tableLayoutPanelContentGrid.Controls.Add(this.checkBoxXImprimerRD, 1, 7);
            this.tableLayoutPanelContentGrid.Controls.Add(this.checkBoxXChiffreAffaireDansAnnexeChiffreAffaire, 1, 6);
            this.tableLayoutPanelContentGrid.Controls.Add(this.checkBoxXFiligranePageTitre, 1, 5);
            this.tableLayoutPanelContentGrid.Controls.Add(this.checkBoxXFiligraneDalteRio, 1, 4);
            this.tableLayoutPanelContentGrid.Controls.Add(this.underlinedLabelTitreFiligrane, 1, 2);
            this.tableLayoutPanelContentGrid.Controls.Add(this.underlinedLabelTitreEtats, 0, 2);
            this.tableLayoutPanelContentGrid.Controls.Add(this.underlinedLabelTitle, 0, 0);
            this.tableLayoutPanelContentGrid.Controls.Add(this.checkBoxXBilanOuverture, 0, 3);
            this.tableLayoutPanelContentGrid.Controls.Add(this.checkBoxXImprimerBilan, 0, 4);
            this.tableLayoutPanelContentGrid.Controls.Add(this.checkBoxXImprimerFlux, 0, 5);
            this.tableLayoutPanelContentGrid.Controls.Add(this.checkBoxXAnnexeChiffreAffaire, 0, 6);
            this.tableLayoutPanelContentGrid.Controls.Add(this.checkBoxXImprimerBnr, 0, 7);
            this.tableLayoutPanelContentGrid.Controls.Add(this.cbxAvisLecteurAgri, 0, 8);
            this.tableLayoutPanelContentGrid.Controls.Add(this.checkBoxMentionNonAudite, 0, 9);
            this.tableLayoutPanelContentGrid.Controls.Add(this.textBoxXFiligrane, 1, 3);
            this.tableLayoutPanelContentGrid.Dock = DockStyle.Fill;
            this.tableLayoutPanelContentGrid.Location = new Point(0, 0);
            this.tableLayoutPanelContentGrid.Margin = new Padding(2, 2, 2, 2);
            this.tableLayoutPanelContentGrid.Name = "tableLayoutPanelContentGrid";
            this.tableLayoutPanelContentGrid.RowCount = 11;
            this.tableLayoutPanelContentGrid.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanelContentGrid.RowStyles.Add(new RowStyle(SizeType.Absolute, 11F));
            this.tableLayoutPanelContentGrid.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanelContentGrid.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanelContentGrid.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanelContentGrid.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanelContentGrid.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanelContentGrid.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanelContentGrid.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanelContentGrid.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanelContentGrid.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelContentGrid.Size = new Size(606, 329);
            this.tableLayoutPanelContentGrid.TabIndex = 0;
            // 
            // checkBoxXImprimerRD
            // 
            this.checkBoxXImprimerRD.BackgroundStyle.Class = "";
            this.checkBoxXImprimerRD.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxXImprimerRD.Dock = DockStyle.Fill;
            this.checkBoxXImprimerRD.Location = new Point(410, 193);
            this.checkBoxXImprimerRD.Margin = new Padding(10, 2, 2, 2);
            this.checkBoxXImprimerRD.Name = "checkBoxXImprimerRD";
            this.checkBoxXImprimerRD.Size = new Size(388, 26);
            this.checkBoxXImprimerRD.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkBoxXImprimerRD.TabIndex = 0;
            this.checkBoxXImprimerRD.Text = "Imprimer revenus et dépenses au bilan";
            // 
            // checkBoxXChiffreAffaireDansAnnexeChiffreAffaire
            // 
            this.checkBoxXChiffreAffaireDansAnnexeChiffreAffaire.BackgroundStyle.Class = "";
            this.checkBoxXChiffreAffaireDansAnnexeChiffreAffaire.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxXChiffreAffaireDansAnnexeChiffreAffaire.Dock = DockStyle.Fill;
            this.checkBoxXChiffreAffaireDansAnnexeChiffreAffaire.Location = new Point(410, 163);
            this.checkBoxXChiffreAffaireDansAnnexeChiffreAffaire.Margin = new Padding(10, 2, 2, 2);
            this.checkBoxXChiffreAffaireDansAnnexeChiffreAffaire.Name = "checkBoxXChiffreAffaireDansAnnexeChiffreAffaire";
            this.checkBoxXChiffreAffaireDansAnnexeChiffreAffaire.Size = new Size(388, 26);
            this.checkBoxXChiffreAffaireDansAnnexeChiffreAffaire.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkBoxXChiffreAffaireDansAnnexeChiffreAffaire.TabIndex = 10;
            this.checkBoxXChiffreAffaireDansAnnexeChiffreAffaire.Text = "Imprimer chiffre d'affaire dans l'annexe";
            // 
            // checkBoxXFiligranePageTitre
            // 
            this.checkBoxXFiligranePageTitre.BackgroundStyle.Class = "";
            this.checkBoxXFiligranePageTitre.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxXFiligranePageTitre.Dock = DockStyle.Fill;
            this.checkBoxXFiligranePageTitre.Location = new Point(410, 133);
            this.checkBoxXFiligranePageTitre.Margin = new Padding(10, 2, 2, 2);
            this.checkBoxXFiligranePageTitre.Name = "checkBoxXFiligranePageTitre";
            this.checkBoxXFiligranePageTitre.Size = new Size(388, 26);
            this.checkBoxXFiligranePageTitre.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkBoxXFiligranePageTitre.TabIndex = 9;
            this.checkBoxXFiligranePageTitre.Text = "Page titre";
            // 
            // checkBoxXFiligraneDalteRio
            // 
            this.checkBoxXFiligraneDalteRio.BackgroundStyle.Class = "";
            this.checkBoxXFiligraneDalteRio.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxXFiligraneDalteRio.Dock = DockStyle.Fill;
            this.checkBoxXFiligraneDalteRio.Location = new Point(410, 103);
            this.checkBoxXFiligraneDalteRio.Margin = new Padding(10, 2, 2, 2);
            this.checkBoxXFiligraneDalteRio.Name = "checkBoxXFiligraneDalteRio";
            this.checkBoxXFiligraneDalteRio.Size = new Size(388, 26);
            this.checkBoxXFiligraneDalteRio.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkBoxXFiligraneDalteRio.TabIndex = 8;
            this.checkBoxXFiligraneDalteRio.Text = "États financiers";
            // 
            // underlinedLabelTitreFiligrane
            // 
            this.underlinedLabelTitreFiligrane.BackgroundStyle.Class = "";
            this.underlinedLabelTitreFiligrane.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.underlinedLabelTitreFiligrane.Dock = DockStyle.Fill;
            this.underlinedLabelTitreFiligrane.Image = ((Image)(resources.GetObject("underlinedLabelTitreFiligrane.Image")));
            this.underlinedLabelTitreFiligrane.Location = new Point(402, 43);
            this.underlinedLabelTitreFiligrane.Margin = new Padding(2, 2, 2, 2);
            this.underlinedLabelTitreFiligrane.Name = "underlinedLabelTitreFiligrane";
            this.underlinedLabelTitreFiligrane.Size = new Size(396, 26);
            this.underlinedLabelTitreFiligrane.TabIndex = 2;
            this.underlinedLabelTitreFiligrane.Text = "Filigrane";
            // 
            // underlinedLabelTitreEtats
            // 
            this.underlinedLabelTitreEtats.BackgroundStyle.Class = "";
            this.underlinedLabelTitreEtats.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.underlinedLabelTitreEtats.Dock = DockStyle.Fill;
            this.underlinedLabelTitreEtats.Image = ((Image)(resources.GetObject("underlinedLabelTitreEtats.Image")));
            this.underlinedLabelTitreEtats.Location = new Point(2, 43);
            this.underlinedLabelTitreEtats.Margin = new Padding(2, 2, 2, 2);
            this.underlinedLabelTitreEtats.Name = "underlinedLabelTitreEtats";
            this.underlinedLabelTitreEtats.Size = new Size(396, 26);
            this.underlinedLabelTitreEtats.TabIndex = 1;
            this.underlinedLabelTitreEtats.Text = "Configuration des états";
            // 
            // underlinedLabelTitle
            // 
            this.underlinedLabelTitle.BackgroundStyle.Class = "";
            this.underlinedLabelTitle.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.tableLayoutPanelContentGrid.SetColumnSpan(this.underlinedLabelTitle, 2);
            this.underlinedLabelTitle.Dock = DockStyle.Fill;
            this.underlinedLabelTitle.Image = ((Image)(resources.GetObject("underlinedLabelTitle.Image")));
            this.underlinedLabelTitle.Location = new Point(2, 2);
            this.underlinedLabelTitle.Margin = new Padding(2, 2, 2, 2);
            this.underlinedLabelTitle.Name = "underlinedLabelTitle";
            this.underlinedLabelTitle.Size = new Size(796, 26);
            this.underlinedLabelTitle.TabIndex = 0;
            this.underlinedLabelTitle.Text = "Options d'impression";
            // 
            // checkBoxXBilanOuverture
            // 
            this.checkBoxXBilanOuverture.BackgroundStyle.Class = "";
            this.checkBoxXBilanOuverture.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxXBilanOuverture.Dock = DockStyle.Fill;
            this.checkBoxXBilanOuverture.Location = new Point(10, 73);
            this.checkBoxXBilanOuverture.Margin = new Padding(10, 2, 2, 2);
            this.checkBoxXBilanOuverture.Name = "checkBoxXBilanOuverture";
            this.checkBoxXBilanOuverture.Size = new Size(388, 26);
            this.checkBoxXBilanOuverture.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkBoxXBilanOuverture.TabIndex = 1;
            this.checkBoxXBilanOuverture.Text = "Bilan d'ouverture";
            // 
            // checkBoxXImprimerBilan
            // 
            this.checkBoxXImprimerBilan.BackgroundStyle.Class = "";
            this.checkBoxXImprimerBilan.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxXImprimerBilan.Dock = DockStyle.Fill;
            this.checkBoxXImprimerBilan.Location = new Point(10, 103);
            this.checkBoxXImprimerBilan.Margin = new Padding(10, 2, 2, 2);
            this.checkBoxXImprimerBilan.Name = "checkBoxXImprimerBilan";
            this.checkBoxXImprimerBilan.Size = new Size(388, 26);
            this.checkBoxXImprimerBilan.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkBoxXImprimerBilan.TabIndex = 2;
            this.checkBoxXImprimerBilan.Text = "Imprimer le bilan";
            // 
            // checkBoxXImprimerFlux
            // 
            this.checkBoxXImprimerFlux.BackgroundStyle.Class = "";
            this.checkBoxXImprimerFlux.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxXImprimerFlux.Dock = DockStyle.Fill;
            this.checkBoxXImprimerFlux.Location = new Point(10, 133);
            this.checkBoxXImprimerFlux.Margin = new Padding(10, 2, 2, 2);
            this.checkBoxXImprimerFlux.Name = "checkBoxXImprimerFlux";
            this.checkBoxXImprimerFlux.Size = new Size(388, 26);
            this.checkBoxXImprimerFlux.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkBoxXImprimerFlux.TabIndex = 3;
            this.checkBoxXImprimerFlux.Text = "Imprimer le flux de trésorerie";
            // 
            // checkBoxXAnnexeChiffreAffaire
            // 
            this.checkBoxXAnnexeChiffreAffaire.BackgroundStyle.Class = "";
            this.checkBoxXAnnexeChiffreAffaire.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxXAnnexeChiffreAffaire.Dock = DockStyle.Fill;
            this.checkBoxXAnnexeChiffreAffaire.Location = new Point(10, 163);
            this.checkBoxXAnnexeChiffreAffaire.Margin = new Padding(10, 2, 2, 2);
            this.checkBoxXAnnexeChiffreAffaire.Name = "checkBoxXAnnexeChiffreAffaire";
            this.checkBoxXAnnexeChiffreAffaire.Size = new Size(388, 26);
            this.checkBoxXAnnexeChiffreAffaire.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkBoxXAnnexeChiffreAffaire.TabIndex = 4;
            this.checkBoxXAnnexeChiffreAffaire.Text = "Imprimer annexe chiffre d'affaire";
            // 
            // checkBoxXImprimerBnr
            // 
            this.checkBoxXImprimerBnr.BackgroundStyle.Class = "";
            this.checkBoxXImprimerBnr.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxXImprimerBnr.Dock = DockStyle.Fill;
            this.checkBoxXImprimerBnr.Location = new Point(10, 193);
            this.checkBoxXImprimerBnr.Margin = new Padding(10, 2, 2, 2);
            this.checkBoxXImprimerBnr.Name = "checkBoxXImprimerBnr";
            this.checkBoxXImprimerBnr.Size = new Size(388, 26);
            this.checkBoxXImprimerBnr.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkBoxXImprimerBnr.TabIndex = 5;
            this.checkBoxXImprimerBnr.Text = "[Imprimer BNR]";
            // 
            // cbxAvisLecteurAgri
            // 
            this.cbxAvisLecteurAgri.BackgroundStyle.Class = "";
            this.cbxAvisLecteurAgri.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.cbxAvisLecteurAgri.Dock = DockStyle.Fill;
            this.cbxAvisLecteurAgri.Location = new Point(10, 223);
            this.cbxAvisLecteurAgri.Margin = new Padding(10, 2, 2, 2);
            this.cbxAvisLecteurAgri.Name = "cbxAvisLecteurAgri";
            this.cbxAvisLecteurAgri.Size = new Size(388, 26);
            this.cbxAvisLecteurAgri.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cbxAvisLecteurAgri.TabIndex = 4;
            this.cbxAvisLecteurAgri.Text = "Inclure la déclaration de données financières dans la lettre mission et le rapport";
            // 
            // checkBoxMentionNonAudite
            // 
            this.checkBoxMentionNonAudite.BackgroundStyle.Class = "";
            this.checkBoxMentionNonAudite.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxMentionNonAudite.Dock = DockStyle.Fill;
            this.checkBoxMentionNonAudite.Location = new Point(10, 253);
            this.checkBoxMentionNonAudite.Margin = new Padding(10, 2, 2, 2);
            this.checkBoxMentionNonAudite.Name = "cbxAvisLecteurAgri";
            this.checkBoxMentionNonAudite.Size = new Size(388, 26);
            this.checkBoxMentionNonAudite.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkBoxMentionNonAudite.TabIndex = 4;
            this.checkBoxMentionNonAudite.Text = "Inclure la mention non-audité dans l'entête";
            // 
            // textBoxXFiligrane
            // 
            this.textBoxXFiligrane.Border.Class = "TextBoxBorder";
            this.textBoxXFiligrane.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxXFiligrane.Dock = DockStyle.Fill;
            this.textBoxXFiligrane.Location = new Point(414, 73);
            this.textBoxXFiligrane.Margin = new Padding(14, 2, 2, 2);
            this.textBoxXFiligrane.Name = "textBoxXFiligrane";
            this.textBoxXFiligrane.Size = new Size(384, 20);
            this.textBoxXFiligrane.TabIndex = 7;
            // 
            // PrintOptionsView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanelContentGrid);
            this.Margin = new Padding(2, 2, 2, 2);
            this.Name = "PrintOptionsView";
            this.Size = new Size(606, 329);
            this.tableLayoutPanelContentGrid.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
