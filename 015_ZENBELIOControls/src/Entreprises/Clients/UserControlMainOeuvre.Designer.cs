namespace ZENBELIO.Controls.Entreprises.Clients
{
    partial class UserControlMainOeuvre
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.fournisseurTravauxView1 = new Fournisseurs.FournisseurTravauxView();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.fournisseurTravauxView1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(689, 434);
            this.panel1.TabIndex = 0;
            // 
            // fournisseurTravauxView1
            // 
            this.fournisseurTravauxView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fournisseurTravauxView1.Fournisseurs = null;
            this.fournisseurTravauxView1.Location = new System.Drawing.Point(0, 0);
            this.fournisseurTravauxView1.Margin = new System.Windows.Forms.Padding(4);
            this.fournisseurTravauxView1.Name = "fournisseurTravauxView1";
            this.fournisseurTravauxView1.Padding = new System.Windows.Forms.Padding(5);
            this.fournisseurTravauxView1.Size = new System.Drawing.Size(689, 434);
            this.fournisseurTravauxView1.TabIndex = 3;
            this.fournisseurTravauxView1.Travaux = null;
            // 
            // UserControlMainOeuvre
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSize = true;
            this.Controls.Add(this.panel1);
            this.Name = "UserControlMainOeuvre";
            this.Size = new System.Drawing.Size(689, 434);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private Fournisseurs.FournisseurTravauxView fournisseurTravauxView1;
    }
}
