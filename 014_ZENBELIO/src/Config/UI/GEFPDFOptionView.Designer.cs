namespace ZENBELIO.Config.UI
{
    partial class GEFPDFOptionView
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
            this.checkBoxActiverImpressionPdf = new System.Windows.Forms.CheckBox();
            this.checkBoxAppendTimestamp = new System.Windows.Forms.CheckBox();
            this.checkBoxBackgroundImage = new System.Windows.Forms.CheckBox();
            this.checkBoxUseDifferentCoverImage = new System.Windows.Forms.CheckBox();
            this.checkBoxLettreBGImage = new System.Windows.Forms.CheckBox();
            this.textBoxLettreBGFileName = new ZENBELIO.Controls.Common.PathControl();
            this.textBoxPageCouverture = new ZENBELIO.Controls.Common.PathControl();
            this.textBoxBackgroundFileName = new ZENBELIO.Controls.Common.PathControl();
            this.SuspendLayout();
            // 
            // checkBoxActiverImpressionPdf
            // 
            this.checkBoxActiverImpressionPdf.AutoSize = true;
            this.checkBoxActiverImpressionPdf.Location = new System.Drawing.Point(2, 2);
            this.checkBoxActiverImpressionPdf.Margin = new System.Windows.Forms.Padding(2);
            this.checkBoxActiverImpressionPdf.Name = "checkBoxActiverImpressionPdf";
            this.checkBoxActiverImpressionPdf.Size = new System.Drawing.Size(190, 17);
            this.checkBoxActiverImpressionPdf.TabIndex = 0;
            this.checkBoxActiverImpressionPdf.Text = "Activer l'impression PDF par défaut";
            this.checkBoxActiverImpressionPdf.UseVisualStyleBackColor = true;
            // 
            // checkBoxAppendTimestamp
            // 
            this.checkBoxAppendTimestamp.AutoSize = true;
            this.checkBoxAppendTimestamp.Location = new System.Drawing.Point(2, 24);
            this.checkBoxAppendTimestamp.Margin = new System.Windows.Forms.Padding(2);
            this.checkBoxAppendTimestamp.Name = "checkBoxAppendTimestamp";
            this.checkBoxAppendTimestamp.Size = new System.Drawing.Size(355, 17);
            this.checkBoxAppendTimestamp.TabIndex = 1;
            this.checkBoxAppendTimestamp.Text = "Utiliser un identifiant temporel pour rendre les noms de fichiers uniques";
            this.checkBoxAppendTimestamp.UseVisualStyleBackColor = true;
            // 
            // checkBoxBackgroundImage
            // 
            this.checkBoxBackgroundImage.AutoSize = true;
            this.checkBoxBackgroundImage.Location = new System.Drawing.Point(2, 46);
            this.checkBoxBackgroundImage.Margin = new System.Windows.Forms.Padding(2);
            this.checkBoxBackgroundImage.Name = "checkBoxBackgroundImage";
            this.checkBoxBackgroundImage.Size = new System.Drawing.Size(290, 17);
            this.checkBoxBackgroundImage.TabIndex = 2;
            this.checkBoxBackgroundImage.Text = "Utiliser une image de fond lors de la génération des PDF";
            this.checkBoxBackgroundImage.UseVisualStyleBackColor = true;
            // 
            // checkBoxUseDifferentCoverImage
            // 
            this.checkBoxUseDifferentCoverImage.AutoSize = true;
            this.checkBoxUseDifferentCoverImage.Enabled = false;
            this.checkBoxUseDifferentCoverImage.Location = new System.Drawing.Point(2, 92);
            this.checkBoxUseDifferentCoverImage.Margin = new System.Windows.Forms.Padding(2);
            this.checkBoxUseDifferentCoverImage.Name = "checkBoxUseDifferentCoverImage";
            this.checkBoxUseDifferentCoverImage.Size = new System.Drawing.Size(272, 17);
            this.checkBoxUseDifferentCoverImage.TabIndex = 5;
            this.checkBoxUseDifferentCoverImage.Text = "Utiliser une image différente pour la page couverture";
            this.checkBoxUseDifferentCoverImage.UseVisualStyleBackColor = true;
            // 
            // checkBoxLettreBGImage
            // 
            this.checkBoxLettreBGImage.AutoSize = true;
            this.checkBoxLettreBGImage.Enabled = false;
            this.checkBoxLettreBGImage.Location = new System.Drawing.Point(2, 137);
            this.checkBoxLettreBGImage.Margin = new System.Windows.Forms.Padding(2);
            this.checkBoxLettreBGImage.Name = "checkBoxLettreBGImage";
            this.checkBoxLettreBGImage.Size = new System.Drawing.Size(227, 17);
            this.checkBoxLettreBGImage.TabIndex = 7;
            this.checkBoxLettreBGImage.Text = "Utiliser une image différente pour les lettres";
            this.checkBoxLettreBGImage.UseVisualStyleBackColor = true;
            // 
            // textBoxLettreBGFileName
            // 
            this.textBoxLettreBGFileName.Enabled = false;
            this.textBoxLettreBGFileName.Filters = null;
            this.textBoxLettreBGFileName.Location = new System.Drawing.Point(20, 158);
            this.textBoxLettreBGFileName.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxLettreBGFileName.MaximumSize = new System.Drawing.Size(2000, 20);
            this.textBoxLettreBGFileName.MinimumSize = new System.Drawing.Size(30, 20);
            this.textBoxLettreBGFileName.Name = "textBoxLettreBGFileName";
            this.textBoxLettreBGFileName.Path = "";
            this.textBoxLettreBGFileName.PathType = ZENBELIO.Data.Controllers.Common.PathType.File;
            this.textBoxLettreBGFileName.SaveFile = false;
            this.textBoxLettreBGFileName.Size = new System.Drawing.Size(325, 20);
            this.textBoxLettreBGFileName.TabIndex = 8;
            // 
            // textBoxPageCouverture
            // 
            this.textBoxPageCouverture.Enabled = false;
            this.textBoxPageCouverture.Filters = null;
            this.textBoxPageCouverture.Location = new System.Drawing.Point(20, 113);
            this.textBoxPageCouverture.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxPageCouverture.MaximumSize = new System.Drawing.Size(2000, 20);
            this.textBoxPageCouverture.MinimumSize = new System.Drawing.Size(30, 20);
            this.textBoxPageCouverture.Name = "textBoxPageCouverture";
            this.textBoxPageCouverture.Path = "";
            this.textBoxPageCouverture.PathType = ZENBELIO.Data.Controllers.Common.PathType.File;
            this.textBoxPageCouverture.SaveFile = false;
            this.textBoxPageCouverture.Size = new System.Drawing.Size(325, 20);
            this.textBoxPageCouverture.TabIndex = 6;
            // 
            // textBoxBackgroundFileName
            // 
            this.textBoxBackgroundFileName.Enabled = false;
            this.textBoxBackgroundFileName.Filters = null;
            this.textBoxBackgroundFileName.Location = new System.Drawing.Point(20, 68);
            this.textBoxBackgroundFileName.Margin = new System.Windows.Forms.Padding(2);
            this.textBoxBackgroundFileName.MaximumSize = new System.Drawing.Size(2000, 20);
            this.textBoxBackgroundFileName.MinimumSize = new System.Drawing.Size(30, 20);
            this.textBoxBackgroundFileName.Name = "textBoxBackgroundFileName";
            this.textBoxBackgroundFileName.Path = "";
            this.textBoxBackgroundFileName.PathType = ZENBELIO.Data.Controllers.Common.PathType.File;
            this.textBoxBackgroundFileName.SaveFile = false;
            this.textBoxBackgroundFileName.Size = new System.Drawing.Size(325, 20);
            this.textBoxBackgroundFileName.TabIndex = 3;
            // 
            // GEFPDFOptionView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBoxLettreBGFileName);
            this.Controls.Add(this.checkBoxLettreBGImage);
            this.Controls.Add(this.textBoxPageCouverture);
            this.Controls.Add(this.checkBoxUseDifferentCoverImage);
            this.Controls.Add(this.textBoxBackgroundFileName);
            this.Controls.Add(this.checkBoxBackgroundImage);
            this.Controls.Add(this.checkBoxAppendTimestamp);
            this.Controls.Add(this.checkBoxActiverImpressionPdf);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "GEFPDFOptionView";
            this.Size = new System.Drawing.Size(394, 280);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.CheckBox checkBoxActiverImpressionPdf;
        private System.Windows.Forms.CheckBox checkBoxAppendTimestamp;
        private System.Windows.Forms.CheckBox checkBoxBackgroundImage;
        private System.Windows.Forms.CheckBox checkBoxUseDifferentCoverImage;
        private ZENBELIO.Controls.Common.PathControl textBoxPageCouverture;
        private ZENBELIO.Controls.Common.PathControl textBoxBackgroundFileName;
        private ZENBELIO.Controls.Common.PathControl textBoxLettreBGFileName;
        private System.Windows.Forms.CheckBox checkBoxLettreBGImage;
    }
}
