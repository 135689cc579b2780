namespace ZENBELIO.Config.UI {
    partial class ZENBELIOConfigAffichageView {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent() {
            this.labelXTailleTexte = new DevComponents.DotNetBar.LabelX();
            this.comboBoxFontSize = new System.Windows.Forms.ComboBox();
            this.labelXEcranDefautCaption = new DevComponents.DotNetBar.LabelX();
            this.comboBoxDefaultScreen = new System.Windows.Forms.ComboBox();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.comboBoxTailleEcran = new System.Windows.Forms.ComboBox();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.SuspendLayout();
            // 
            // labelXTailleTexte
            // 
            this.labelXTailleTexte.AutoSize = true;
            // 
            // 
            // 
            this.labelXTailleTexte.BackgroundStyle.Class = "";
            this.labelXTailleTexte.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelXTailleTexte.Location = new System.Drawing.Point(2, 7);
            this.labelXTailleTexte.Margin = new System.Windows.Forms.Padding(2);
            this.labelXTailleTexte.Name = "labelXTailleTexte";
            this.labelXTailleTexte.Size = new System.Drawing.Size(128, 15);
            this.labelXTailleTexte.TabIndex = 0;
            this.labelXTailleTexte.Text = "Taille du texte au chiffrier:";
            // 
            // comboBoxFontSize
            // 
            this.comboBoxFontSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFontSize.FormattingEnabled = true;
            this.comboBoxFontSize.Items.AddRange(new object[] {
            "Normal",
            "Grande",
            "Très grande"});
            this.comboBoxFontSize.Location = new System.Drawing.Point(143, 5);
            this.comboBoxFontSize.Margin = new System.Windows.Forms.Padding(2);
            this.comboBoxFontSize.Name = "comboBoxFontSize";
            this.comboBoxFontSize.Size = new System.Drawing.Size(100, 21);
            this.comboBoxFontSize.TabIndex = 1;
            // 
            // labelXEcranDefautCaption
            // 
            this.labelXEcranDefautCaption.AutoSize = true;
            // 
            // 
            // 
            this.labelXEcranDefautCaption.BackgroundStyle.Class = "";
            this.labelXEcranDefautCaption.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelXEcranDefautCaption.Location = new System.Drawing.Point(2, 34);
            this.labelXEcranDefautCaption.Margin = new System.Windows.Forms.Padding(2);
            this.labelXEcranDefautCaption.Name = "labelXEcranDefautCaption";
            this.labelXEcranDefautCaption.Size = new System.Drawing.Size(87, 15);
            this.labelXEcranDefautCaption.TabIndex = 2;
            this.labelXEcranDefautCaption.Text = "Écran par défaut:";
            // 
            // comboBoxDefaultScreen
            // 
            this.comboBoxDefaultScreen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDefaultScreen.FormattingEnabled = true;
            this.comboBoxDefaultScreen.Location = new System.Drawing.Point(143, 32);
            this.comboBoxDefaultScreen.Margin = new System.Windows.Forms.Padding(2);
            this.comboBoxDefaultScreen.Name = "comboBoxDefaultScreen";
            this.comboBoxDefaultScreen.Size = new System.Drawing.Size(100, 21);
            this.comboBoxDefaultScreen.TabIndex = 3;
            // 
            // labelX1
            // 
            this.labelX1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX1.BackgroundStyle.Class = "";
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Image = global::ZENBELIO.Properties.Resources.Warning;
            this.labelX1.Location = new System.Drawing.Point(0, 278);
            this.labelX1.Margin = new System.Windows.Forms.Padding(2);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(486, 19);
            this.labelX1.TabIndex = 4;
            this.labelX1.Text = "Vos changements seront pris en compte au prochain démarrage de ZENBELIO.";
            this.labelX1.Visible = false;
            // 
            // comboBoxTailleEcran
            // 
            this.comboBoxTailleEcran.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTailleEcran.FormattingEnabled = true;
            this.comboBoxTailleEcran.Items.AddRange(new object[] {
            "100%",
            "125%",
            "150%",
            "Automatique"});
            this.comboBoxTailleEcran.Location = new System.Drawing.Point(143, 59);
            this.comboBoxTailleEcran.Margin = new System.Windows.Forms.Padding(2);
            this.comboBoxTailleEcran.Name = "comboBoxTailleEcran";
            this.comboBoxTailleEcran.Size = new System.Drawing.Size(100, 21);
            this.comboBoxTailleEcran.TabIndex = 6;
            // 
            // labelX2
            // 
            this.labelX2.AutoSize = true;
            // 
            // 
            // 
            this.labelX2.BackgroundStyle.Class = "";
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX2.Location = new System.Drawing.Point(2, 61);
            this.labelX2.Margin = new System.Windows.Forms.Padding(2);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(82, 15);
            this.labelX2.TabIndex = 5;
            this.labelX2.Text = "Taille de l\'écran:";
            // 
            // ZENBELIOConfigAffichageView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBoxTailleEcran);
            this.Controls.Add(this.labelX2);
            this.Controls.Add(this.labelX1);
            this.Controls.Add(this.comboBoxDefaultScreen);
            this.Controls.Add(this.labelXEcranDefautCaption);
            this.Controls.Add(this.comboBoxFontSize);
            this.Controls.Add(this.labelXTailleTexte);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "ZENBELIOConfigAffichageView";
            this.Size = new System.Drawing.Size(486, 297);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevComponents.DotNetBar.LabelX labelXTailleTexte;
        private System.Windows.Forms.ComboBox comboBoxFontSize;
        private DevComponents.DotNetBar.LabelX labelXEcranDefautCaption;
        private System.Windows.Forms.ComboBox comboBoxDefaultScreen;
        private DevComponents.DotNetBar.LabelX labelX1;
        private System.Windows.Forms.ComboBox comboBoxTailleEcran;
        private DevComponents.DotNetBar.LabelX labelX2;

    }
}
