namespace ZENBELIO.Controls.Print
{
    partial class PrintBatchDialog
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this._Annuler = new DevComponents.DotNetBar.ButtonX();
            this._Imprimer = new DevComponents.DotNetBar.ButtonX();
            this._List = new System.Windows.Forms.CheckedListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this._Annuler);
            this.flowLayoutPanel1.Controls.Add(this._Imprimer);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(5, 349);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(354, 30);
            this.flowLayoutPanel1.TabIndex = 2;
            // 
            // _Annuler
            // 
            this._Annuler.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._Annuler.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this._Annuler.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._Annuler.Location = new System.Drawing.Point(276, 3);
            this._Annuler.Name = "_Annuler";
            this._Annuler.Size = new System.Drawing.Size(75, 23);
            this._Annuler.TabIndex = 0;
            this._Annuler.Text = "Annuler";
            // 
            // _Imprimer
            // 
            this._Imprimer.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._Imprimer.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this._Imprimer.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._Imprimer.Location = new System.Drawing.Point(195, 3);
            this._Imprimer.Name = "_Imprimer";
            this._Imprimer.Size = new System.Drawing.Size(75, 23);
            this._Imprimer.TabIndex = 1;
            this._Imprimer.Text = "Imprimer";
            this._Imprimer.Click += new System.EventHandler(this._Imprimer_Click);
            // 
            // _List
            // 
            this._List.Dock = System.Windows.Forms.DockStyle.Fill;
            this._List.FormattingEnabled = true;
            this._List.Location = new System.Drawing.Point(5, 28);
            this._List.Name = "_List";
            this._List.Size = new System.Drawing.Size(354, 321);
            this._List.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Location = new System.Drawing.Point(5, 5);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.label1.Size = new System.Drawing.Size(298, 23);
            this.label1.TabIndex = 4;
            this.label1.Text = "Veuillez sélectionner les documents que vous désirez imprimer";
            // 
            // PrintBatchDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(364, 384);
            this.Controls.Add(this._List);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.flowLayoutPanel1);
            this.MinimumSize = new System.Drawing.Size(380, 420);
            this.Name = "PrintBatchDialog";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.Text = "Impression [batch]";
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private DevComponents.DotNetBar.ButtonX _Annuler;
        private DevComponents.DotNetBar.ButtonX _Imprimer;
        private System.Windows.Forms.CheckedListBox _List;
        private System.Windows.Forms.Label label1;
    }
}
