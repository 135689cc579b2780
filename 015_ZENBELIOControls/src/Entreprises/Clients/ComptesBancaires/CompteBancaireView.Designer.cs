namespace ZENBELIO.Controls.Entreprises.Clients.ComptesBancaires
{
    partial class CompteBancaireView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.buttonX1 = new DevComponents.DotNetBar.ButtonX();
            this._Numero = new DevComponents.DotNetBar.Controls.TextBoxX();
            this._Institution = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this._Conseiller = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.SuspendLayout();
            // 
            // buttonX1
            // 
            this.buttonX1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX1.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonX1.Dock = System.Windows.Forms.DockStyle.Right;
            this.buttonX1.Location = new System.Drawing.Point(578, 2);
            this.buttonX1.Name = "buttonX1";
            this.buttonX1.Size = new System.Drawing.Size(75, 20);
            this.buttonX1.TabIndex = 8;
            this.buttonX1.Text = "Supprimer";
            this.buttonX1.Click += new System.EventHandler(this.buttonX1_Click);
            // 
            // _Numero
            // 
            this._Numero.Border.Class = "TextBoxBorder";
            this._Numero.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._Numero.Dock = System.Windows.Forms.DockStyle.Left;
            this._Numero.Location = new System.Drawing.Point(2, 2);
            this._Numero.Name = "_Numero";
            this._Numero.Size = new System.Drawing.Size(150, 20);
            this._Numero.TabIndex = 9;
            // 
            // _Institution
            // 
            this._Institution.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this._Institution.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this._Institution.DisplayMember = "Text";
            this._Institution.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Institution.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this._Institution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._Institution.FormattingEnabled = true;
            this._Institution.ItemHeight = 14;
            this._Institution.Location = new System.Drawing.Point(152, 2);
            this._Institution.Name = "_Institution";
            this._Institution.Size = new System.Drawing.Size(276, 20);
            this._Institution.TabIndex = 11;
            // 
            // _Conseiller
            // 
            this._Conseiller.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this._Conseiller.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this._Conseiller.DisplayMember = "Text";
            this._Conseiller.Dock = System.Windows.Forms.DockStyle.Right;
            this._Conseiller.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this._Conseiller.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._Conseiller.FormattingEnabled = true;
            this._Conseiller.ItemHeight = 14;
            this._Conseiller.Location = new System.Drawing.Point(428, 2);
            this._Conseiller.Name = "_Conseiller";
            this._Conseiller.Size = new System.Drawing.Size(150, 20);
            this._Conseiller.TabIndex = 12;
            // 
            // CompteBancaireView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._Institution);
            this.Controls.Add(this._Numero);
            this.Controls.Add(this._Conseiller);
            this.Controls.Add(this.buttonX1);
            this.Name = "CompteBancaireView";
            this.Padding = new System.Windows.Forms.Padding(2);
            this.Size = new System.Drawing.Size(655, 24);
            this.ResumeLayout(false);
        }

        private DevComponents.DotNetBar.ButtonX buttonX1;
        private DevComponents.DotNetBar.Controls.TextBoxX _Numero;
        private DevComponents.DotNetBar.Controls.ComboBoxEx _Institution;
        private DevComponents.DotNetBar.Controls.ComboBoxEx _Conseiller;
    }
}
