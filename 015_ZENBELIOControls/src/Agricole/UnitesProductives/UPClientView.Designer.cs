namespace ZENBELIO.Controls.Agricole.UnitesProductives
{
    partial class UPClientView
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this._Agri = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.buttonX1 = new DevComponents.DotNetBar.ButtonX();
            this._Revenu = new DevComponents.Editors.DoubleInput();
            this._Prix = new DevComponents.Editors.DoubleInput();
            this._Rendement = new DevComponents.Editors.DoubleInput();
            this._Precedent = new DevComponents.Editors.DoubleInput();
            this._Courant = new DevComponents.Editors.DoubleInput();
            this._Tedf = new DevComponents.DotNetBar.Controls.TextBoxX();
            this._Description = new DevComponents.DotNetBar.Controls.TextBoxX();
            ((System.ComponentModel.ISupportInitialize)(this._Revenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._Prix)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._Rendement)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._Precedent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._Courant)).BeginInit();
            this.SuspendLayout();
            // 
            // _Agri
            // 
            this._Agri.Border.Class = "TextBoxBorder";
            this._Agri.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._Agri.Dock = System.Windows.Forms.DockStyle.Left;
            this._Agri.Location = new System.Drawing.Point(2, 2);
            this._Agri.Name = "_Agri";
            this._Agri.Size = new System.Drawing.Size(50, 26);
            this._Agri.TabIndex = 0;
            // 
            // buttonX1
            // 
            this.buttonX1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX1.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonX1.Dock = System.Windows.Forms.DockStyle.Right;
            this.buttonX1.Location = new System.Drawing.Point(837, 2);
            this.buttonX1.Name = "buttonX1";
            this.buttonX1.Size = new System.Drawing.Size(75, 20);
            this.buttonX1.TabIndex = 9;
            this.buttonX1.Text = "Supprimer";
            this.buttonX1.Click += new System.EventHandler(this.buttonX1_Click);
            // 
            // _Revenu
            // 
            this._Revenu.BackColor = System.Drawing.SystemColors.Control;
            this._Revenu.BackgroundStyle.Class = "DateTimeInputBackground";
            this._Revenu.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._Revenu.ButtonCustom.Text = "X";
            this._Revenu.ButtonCustom.Visible = true;
            this._Revenu.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this._Revenu.Dock = System.Windows.Forms.DockStyle.Right;
            this._Revenu.Increment = 1D;
            this._Revenu.Location = new System.Drawing.Point(727, 2);
            this._Revenu.MaxValue = 99999999D;
            this._Revenu.MinValue = 0D;
            this._Revenu.Name = "_Revenu";
            this._Revenu.Size = new System.Drawing.Size(110, 22);
            this._Revenu.TabIndex = 7;
            // 
            // _Prix
            // 
            this._Prix.BackgroundStyle.Class = "DateTimeInputBackground";
            this._Prix.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._Prix.ButtonCustom.Text = "X";
            this._Prix.ButtonCustom.Visible = true;
            this._Prix.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this._Prix.Dock = System.Windows.Forms.DockStyle.Right;
            this._Prix.Increment = 1D;
            this._Prix.Location = new System.Drawing.Point(617, 2);
            this._Prix.MaxValue = 99999999D;
            this._Prix.MinValue = 0D;
            this._Prix.Name = "_Prix";
            this._Prix.Size = new System.Drawing.Size(110, 22);
            this._Prix.TabIndex = 6;
            // 
            // _Rendement
            // 
            this._Rendement.BackgroundStyle.Class = "DateTimeInputBackground";
            this._Rendement.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._Rendement.ButtonCustom.Text = "X";
            this._Rendement.ButtonCustom.Visible = true;
            this._Rendement.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this._Rendement.Dock = System.Windows.Forms.DockStyle.Right;
            this._Rendement.Increment = 1D;
            this._Rendement.Location = new System.Drawing.Point(537, 2);
            this._Rendement.MaxValue = 99999999D;
            this._Rendement.MinValue = 0D;
            this._Rendement.Name = "_Rendement";
            this._Rendement.Size = new System.Drawing.Size(80, 22);
            this._Rendement.TabIndex = 5;
            // 
            // _Precedent
            // 
            this._Precedent.BackgroundStyle.Class = "DateTimeInputBackground";
            this._Precedent.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._Precedent.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this._Precedent.Dock = System.Windows.Forms.DockStyle.Right;
            this._Precedent.Increment = 1D;
            this._Precedent.Location = new System.Drawing.Point(472, 2);
            this._Precedent.MaxValue = 99999999D;
            this._Precedent.MinValue = 0D;
            this._Precedent.Name = "_Precedent";
            this._Precedent.Size = new System.Drawing.Size(65, 22);
            this._Precedent.TabIndex = 4;
            // 
            // _Courant
            // 
            this._Courant.BackgroundStyle.Class = "DateTimeInputBackground";
            this._Courant.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._Courant.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this._Courant.Dock = System.Windows.Forms.DockStyle.Right;
            this._Courant.Increment = 1D;
            this._Courant.Location = new System.Drawing.Point(407, 2);
            this._Courant.MaxValue = 99999999D;
            this._Courant.MinValue = 0D;
            this._Courant.Name = "_Courant";
            this._Courant.Size = new System.Drawing.Size(65, 22);
            this._Courant.TabIndex = 3;
            // 
            // _Tedf
            // 
            this._Tedf.Border.Class = "TextBoxBorder";
            this._Tedf.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._Tedf.Dock = System.Windows.Forms.DockStyle.Left;
            this._Tedf.Location = new System.Drawing.Point(52, 2);
            this._Tedf.Name = "_Tedf";
            this._Tedf.Size = new System.Drawing.Size(50, 26);
            this._Tedf.TabIndex = 1;
            // 
            // _Description
            // 
            this._Description.Border.Class = "TextBoxBorder";
            this._Description.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._Description.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Description.Location = new System.Drawing.Point(102, 2);
            this._Description.Name = "_Description";
            this._Description.ReadOnly = true;
            this._Description.Size = new System.Drawing.Size(305, 26);
            this._Description.TabIndex = 2;
            // 
            // UPClientView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._Description);
            this.Controls.Add(this._Tedf);
            this.Controls.Add(this._Courant);
            this.Controls.Add(this._Precedent);
            this.Controls.Add(this._Rendement);
            this.Controls.Add(this._Prix);
            this.Controls.Add(this._Revenu);
            this.Controls.Add(this.buttonX1);
            this.Controls.Add(this._Agri);
            this.Name = "UPClientView";
            this.Padding = new System.Windows.Forms.Padding(2);
            this.Size = new System.Drawing.Size(914, 24);
            ((System.ComponentModel.ISupportInitialize)(this._Revenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._Prix)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._Rendement)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._Precedent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._Courant)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.Controls.TextBoxX _Agri;
        private DevComponents.DotNetBar.ButtonX buttonX1;
        private DevComponents.Editors.DoubleInput _Revenu;
        private DevComponents.Editors.DoubleInput _Prix;
        private DevComponents.Editors.DoubleInput _Rendement;
        private DevComponents.Editors.DoubleInput _Precedent;
        private DevComponents.Editors.DoubleInput _Courant;
        private DevComponents.DotNetBar.Controls.TextBoxX _Tedf;
        private DevComponents.DotNetBar.Controls.TextBoxX _Description;
    }
}
