using System.Windows.Forms;

namespace ZENBELIO.Controls.Entreprises.Clients
{
    partial class UserControlCompteBancaire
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
            this.comptesBancairesView1 = new ZENBELIO.Controls.Entreprises.Clients.ComptesBancaires.ComptesBancairesView();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.comptesBancairesView1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(664, 400);
            this.panel1.TabIndex = 0;
            // 
            // comptesBancairesView1
            // 
            this.comptesBancairesView1.ComptesBancaires = null;
            this.comptesBancairesView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comptesBancairesView1.InstitutionsFinancieres = null;
            this.comptesBancairesView1.Location = new System.Drawing.Point(0, 0);
            this.comptesBancairesView1.Margin = new System.Windows.Forms.Padding(4);
            this.comptesBancairesView1.Name = "comptesBancairesView1";
            this.comptesBancairesView1.Padding = new System.Windows.Forms.Padding(5);
            this.comptesBancairesView1.Size = new System.Drawing.Size(664, 400);
            this.comptesBancairesView1.TabIndex = 3;
            // 
            // UserControlCompteBancaire
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.panel1);
            this.Name = "UserControlCompteBancaire";
            this.Size = new System.Drawing.Size(664, 400);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private Panel panel1;
        private ZENBELIO.Controls.Entreprises.Clients.ComptesBancaires.ComptesBancairesView comptesBancairesView1;
    }
}
