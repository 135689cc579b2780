namespace ZENBELIO.Controls.Entreprises.Clients
{
    partial class UserControlMandat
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
            this.mandatView21 = new Mandat.MandatView2();
            this.SuspendLayout();
            // 
            // mandatView21
            // 
            this.mandatView21.BackColor = System.Drawing.Color.Transparent;
            this.mandatView21.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mandatView21.Location = new System.Drawing.Point(0, 0);
            this.mandatView21.Name = "mandatView21";
            this.mandatView21.Padding = new System.Windows.Forms.Padding(2, 2, 0, 0);
            this.mandatView21.Size = new System.Drawing.Size(635, 415);
            this.mandatView21.TabIndex = 0;
            // 
            // UserControlMandat
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mandatView21);
            this.Name = "UserControlMandat";
            this.Size = new System.Drawing.Size(635, 415);
            this.ResumeLayout(false);

        }

        #endregion

        private Mandat.MandatView2 mandatView21;
    }
}
