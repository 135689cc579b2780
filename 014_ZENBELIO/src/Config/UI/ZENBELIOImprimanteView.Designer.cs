namespace ZENBELIO.Config.UI
{
    partial class ZENBELIOImprimanteView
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
            this.label26 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this._PrinterName = new System.Windows.Forms.ComboBox();
            this.ApercuAvantImpression = new System.Windows.Forms.CheckBox();
            this.label25 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.PagePresentationAPCI = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Dock = System.Windows.Forms.DockStyle.Top;
            this.label26.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label26.Location = new System.Drawing.Point(5, 5);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(92, 16);
            this.label26.TabIndex = 39;
            this.label26.Text = "Imprimantes";
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Dock = System.Windows.Forms.DockStyle.Top;
            this.label27.Location = new System.Drawing.Point(5, 21);
            this.label27.Name = "label27";
            this.label27.Padding = new System.Windows.Forms.Padding(10, 0, 0, 5);
            this.label27.Size = new System.Drawing.Size(293, 18);
            this.label27.TabIndex = 40;
            this.label27.Text = "Choisissez l'imprimante à utiliser pour les impressions papier";
            // 
            // _PrinterName
            // 
            this._PrinterName.Dock = System.Windows.Forms.DockStyle.Top;
            this._PrinterName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._PrinterName.FormattingEnabled = true;
            this._PrinterName.Location = new System.Drawing.Point(5, 39);
            this._PrinterName.Name = "_PrinterName";
            this._PrinterName.Size = new System.Drawing.Size(415, 21);
            this._PrinterName.TabIndex = 38;
            this._PrinterName.SelectedIndexChanged += new System.EventHandler(this._PrinterName_SelectedIndexChanged);
            // 
            // ApercuAvantImpression
            // 
            this.ApercuAvantImpression.AutoSize = true;
            this.ApercuAvantImpression.Dock = System.Windows.Forms.DockStyle.Top;
            this.ApercuAvantImpression.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ApercuAvantImpression.Location = new System.Drawing.Point(5, 60);
            this.ApercuAvantImpression.Name = "ApercuAvantImpression";
            this.ApercuAvantImpression.Padding = new System.Windows.Forms.Padding(3, 10, 0, 0);
            this.ApercuAvantImpression.Size = new System.Drawing.Size(415, 30);
            this.ApercuAvantImpression.TabIndex = 37;
            this.ApercuAvantImpression.Text = "Aperçu avant impression";
            this.ApercuAvantImpression.UseVisualStyleBackColor = true;
            this.ApercuAvantImpression.CheckedChanged += new System.EventHandler(this.ApercuAvantImpression_CheckedChanged);
            // 
            // label25
            // 
            this.label25.Dock = System.Windows.Forms.DockStyle.Top;
            this.label25.Location = new System.Drawing.Point(5, 90);
            this.label25.Name = "label25";
            this.label25.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.label25.Size = new System.Drawing.Size(415, 29);
            this.label25.TabIndex = 41;
            this.label25.Text = "Cette option active l'aperçu avant impression pour la plupart des impressions possibles dans ZENBELIO";
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Location = new System.Drawing.Point(5, 149);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.label1.Size = new System.Drawing.Size(415, 37);
            this.label1.TabIndex = 43;
            this.label1.Text = "Cette option modifie la page de présentation pour être compatible avec la page couverture recommandée par l'APCI";
            // 
            // PagePresentationAPCI
            // 
            this.PagePresentationAPCI.AutoSize = true;
            this.PagePresentationAPCI.Dock = System.Windows.Forms.DockStyle.Top;
            this.PagePresentationAPCI.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PagePresentationAPCI.Location = new System.Drawing.Point(5, 119);
            this.PagePresentationAPCI.Name = "PagePresentationAPCI";
            this.PagePresentationAPCI.Padding = new System.Windows.Forms.Padding(3, 10, 0, 0);
            this.PagePresentationAPCI.Size = new System.Drawing.Size(415, 30);
            this.PagePresentationAPCI.TabIndex = 42;
            this.PagePresentationAPCI.Text = "Page de présentation - APCI";
            this.PagePresentationAPCI.UseVisualStyleBackColor = true;
            this.PagePresentationAPCI.CheckedChanged += new System.EventHandler(this.PagePresentationAPCI_CheckedChanged);
            // 
            // ZENBELIOImprimanteView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.PagePresentationAPCI);
            this.Controls.Add(this.label25);
            this.Controls.Add(this.ApercuAvantImpression);
            this.Controls.Add(this._PrinterName);
            this.Controls.Add(this.label27);
            this.Controls.Add(this.label26);
            this.Name = "ZENBELIOImprimanteView";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.Size = new System.Drawing.Size(425, 288);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.ComboBox _PrinterName;
        private System.Windows.Forms.CheckBox ApercuAvantImpression;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox PagePresentationAPCI;
    }
}
