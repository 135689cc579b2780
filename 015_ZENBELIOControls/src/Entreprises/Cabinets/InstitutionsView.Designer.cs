namespace ZENBELIO.Controls.Entreprises.Cabinets {
    partial class InstitutionsView {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._ListInstitutions = new System.Windows.Forms.ListView();
            this._InstitutionsCol = new System.Windows.Forms.ColumnHeader();
            this._InstitutionView = new ZENBELIO.Controls.Entreprises.InstitutionsFinancieres.InstitutionFinanciereView();
            this._Supprimer = new DevComponents.DotNetBar.ButtonX();
            this._Ajouter = new DevComponents.DotNetBar.ButtonX();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 82F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 82F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this._ListInstitutions, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._InstitutionView, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this._Supprimer, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this._Ajouter, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(922, 807);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // _ListInstitutions
            // 
            this._ListInstitutions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._InstitutionsCol});
            this.tableLayoutPanel1.SetColumnSpan(this._ListInstitutions, 2);
            this._ListInstitutions.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ListInstitutions.FullRowSelect = true;
            this._ListInstitutions.GridLines = true;
            this._ListInstitutions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this._ListInstitutions.HideSelection = false;
            this._ListInstitutions.Location = new System.Drawing.Point(3, 3);
            this._ListInstitutions.Name = "_ListInstitutions";
            this._ListInstitutions.Size = new System.Drawing.Size(158, 772);
            this._ListInstitutions.TabIndex = 5;
            this._ListInstitutions.UseCompatibleStateImageBehavior = false;
            this._ListInstitutions.View = System.Windows.Forms.View.Details;
            // 
            // _InstitutionsCol
            // 
            this._InstitutionsCol.Text = "Institutions financières";
            this._InstitutionsCol.Width = 153;
            // 
            // _InstitutionView
            // 
            this._InstitutionView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._InstitutionView.Enabled = false;
            this._InstitutionView.Institution = null;
            this._InstitutionView.Location = new System.Drawing.Point(167, 3);
            this._InstitutionView.Name = "_InstitutionView";
            this.tableLayoutPanel1.SetRowSpan(this._InstitutionView, 2);
            this._InstitutionView.Size = new System.Drawing.Size(752, 801);
            this._InstitutionView.TabIndex = 4;
            // 
            // _Supprimer
            // 
            this._Supprimer.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._Supprimer.ColorTable = DevComponents.DotNetBar.eButtonColor.Orange;
            this._Supprimer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Supprimer.Location = new System.Drawing.Point(85, 781);
            this._Supprimer.Name = "_Supprimer";
            this._Supprimer.Size = new System.Drawing.Size(76, 23);
            this._Supprimer.TabIndex = 6;
            this._Supprimer.Text = "Supprimer";
            this._Supprimer.Click += new System.EventHandler(this.SupprimerClick);
            // 
            // _Ajouter
            // 
            this._Ajouter.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._Ajouter.ColorTable = DevComponents.DotNetBar.eButtonColor.Orange;
            this._Ajouter.Location = new System.Drawing.Point(3, 781);
            this._Ajouter.Name = "_Ajouter";
            this._Ajouter.Size = new System.Drawing.Size(74, 23);
            this._Ajouter.TabIndex = 5;
            this._Ajouter.Text = "Ajouter";
            this._Ajouter.Click += new System.EventHandler(this.AjouterClick);
            // 
            // InstitutionsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "InstitutionsView";
            this.Size = new System.Drawing.Size(922, 807);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ListView _ListInstitutions;
        private System.Windows.Forms.ColumnHeader _InstitutionsCol;
        private ZENBELIO.Controls.Entreprises.InstitutionsFinancieres.InstitutionFinanciereView _InstitutionView;
        private DevComponents.DotNetBar.ButtonX _Supprimer;
        private DevComponents.DotNetBar.ButtonX _Ajouter;
    }
}
