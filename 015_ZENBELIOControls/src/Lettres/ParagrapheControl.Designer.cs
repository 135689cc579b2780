using System.Windows.Forms;

namespace ZENBELIO.Controls.Lettres {
	public partial class ParagrapheControl {
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Nettoyage des ressources utilisées.
		/// </summary>
		/// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
		protected override void Dispose( bool disposing ) {
			if ( disposing && ( components != null ) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur de composants

		private Panel contentPanel;
		private Label btnDelete;
		private CheckBox chkActivated;
		private Panel borderPanel;
		private Panel sidebarPanel;
		private Panel smallSidebarPanel;
		private PageBreakLine pageBreakLine;

		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent() {
			this.contentPanel = new System.Windows.Forms.Panel();
			this.btnDelete = new System.Windows.Forms.Label();
			this.chkActivated = new System.Windows.Forms.CheckBox();
			this.borderPanel = new System.Windows.Forms.Panel();
			this.sidebarPanel = new System.Windows.Forms.Panel();
			this.smallSidebarPanel = new System.Windows.Forms.Panel();
			this.pageBreakLine = new ZENBELIO.Controls.Lettres.PageBreakLine();
			System.Windows.Forms.Panel backgroundPanel;
			System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
			System.Windows.Forms.Panel fullPanel;
			backgroundPanel = new System.Windows.Forms.Panel();
			flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			fullPanel = new System.Windows.Forms.Panel();
			backgroundPanel.SuspendLayout();
			flowLayoutPanel1.SuspendLayout();
			fullPanel.SuspendLayout();
			this.borderPanel.SuspendLayout();
			this.sidebarPanel.SuspendLayout();
			this.smallSidebarPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// backgroundPanel
			// 
			backgroundPanel.AutoSize = true;
			backgroundPanel.BackColor = System.Drawing.Color.White;
			backgroundPanel.Controls.Add( this.contentPanel );
			backgroundPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			backgroundPanel.Location = new System.Drawing.Point( 1, 1 );
			backgroundPanel.Name = "backgroundPanel";
			backgroundPanel.Size = new System.Drawing.Size( 265, 167 );
			backgroundPanel.TabIndex = 0;
			// 
			// contentPanel
			// 
			this.contentPanel.AutoSize = true;
			this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.contentPanel.Location = new System.Drawing.Point( 0, 0 );
			this.contentPanel.Name = "contentPanel";
			this.contentPanel.Size = new System.Drawing.Size( 265, 167 );
			this.contentPanel.TabIndex = 0;
			// 
			// flowLayoutPanel1
			// 
			flowLayoutPanel1.AutoSize = true;
			flowLayoutPanel1.BackColor = System.Drawing.Color.LightSteelBlue;
			flowLayoutPanel1.Controls.Add( this.btnDelete );
			flowLayoutPanel1.Controls.Add( this.chkActivated );
			flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			flowLayoutPanel1.Location = new System.Drawing.Point( 0, 0 );
			flowLayoutPanel1.Name = "flowLayoutPanel1";
			flowLayoutPanel1.Size = new System.Drawing.Size( 18, 33 );
			flowLayoutPanel1.TabIndex = 0;
			flowLayoutPanel1.WrapContents = false;
			// 
			// btnDelete
			// 
			this.btnDelete.Font = new System.Drawing.Font( "Microsoft Sans Serif", 6F );
			this.btnDelete.ForeColor = System.Drawing.Color.White;
			this.btnDelete.Location = new System.Drawing.Point( 1, 3 );
			this.btnDelete.Margin = new System.Windows.Forms.Padding( 1, 3, 1, 3 );
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size( 17, 10 );
			this.btnDelete.TabIndex = 0;
			this.btnDelete.Text = "X";
			this.btnDelete.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// chkActivated
			// 
			this.chkActivated.AutoSize = true;
			this.chkActivated.BackColor = System.Drawing.Color.LightSteelBlue;
			this.chkActivated.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkActivated.Location = new System.Drawing.Point( 3, 19 );
			this.chkActivated.Name = "chkActivated";
			this.chkActivated.Size = new System.Drawing.Size( 12, 11 );
			this.chkActivated.TabIndex = 1;
			this.chkActivated.UseVisualStyleBackColor = false;
			// 
			// fullPanel
			// 
			fullPanel.AutoSize = true;
			fullPanel.Controls.Add( this.borderPanel );
			fullPanel.Controls.Add( this.sidebarPanel );
			fullPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			fullPanel.Location = new System.Drawing.Point( 0, 12 );
			fullPanel.Name = "fullPanel";
			fullPanel.Padding = new System.Windows.Forms.Padding( 0, 2, 0, 2 );
			fullPanel.Size = new System.Drawing.Size( 285, 173 );
			fullPanel.TabIndex = 3;
			// 
			// borderPanel
			// 
			this.borderPanel.AutoSize = true;
			this.borderPanel.Controls.Add( backgroundPanel );
			this.borderPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.borderPanel.Location = new System.Drawing.Point( 0, 2 );
			this.borderPanel.Name = "borderPanel";
			this.borderPanel.Padding = new System.Windows.Forms.Padding( 1 );
			this.borderPanel.Size = new System.Drawing.Size( 267, 169 );
			this.borderPanel.TabIndex = 1;
			// 
			// sidebarPanel
			// 
			this.sidebarPanel.Controls.Add( this.smallSidebarPanel );
			this.sidebarPanel.Dock = System.Windows.Forms.DockStyle.Right;
			this.sidebarPanel.Location = new System.Drawing.Point( 267, 2 );
			this.sidebarPanel.Name = "sidebarPanel";
			this.sidebarPanel.Size = new System.Drawing.Size( 18, 169 );
			this.sidebarPanel.TabIndex = 2;
			// 
			// smallSidebarPanel
			// 
			this.smallSidebarPanel.AutoSize = true;
			this.smallSidebarPanel.BackColor = System.Drawing.Color.LightGray;
			this.smallSidebarPanel.Controls.Add( flowLayoutPanel1 );
			this.smallSidebarPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.smallSidebarPanel.Location = new System.Drawing.Point( 0, 0 );
			this.smallSidebarPanel.Name = "smallSidebarPanel";
			this.smallSidebarPanel.Size = new System.Drawing.Size( 18, 33 );
			this.smallSidebarPanel.TabIndex = 0;
			// 
			// pageBreakLine
			// 
			this.pageBreakLine.Dock = System.Windows.Forms.DockStyle.Top;
			this.pageBreakLine.Location = new System.Drawing.Point( 0, 0 );
			this.pageBreakLine.Name = "pageBreakLine";
			this.pageBreakLine.Size = new System.Drawing.Size( 285, 12 );
			this.pageBreakLine.TabIndex = 4;
			// 
			// ParagrapheControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.Controls.Add( fullPanel );
			this.Controls.Add( this.pageBreakLine );
			this.Name = "ParagrapheControl";
			this.Size = new System.Drawing.Size( 285, 185 );
			backgroundPanel.ResumeLayout( false );
			backgroundPanel.PerformLayout();
			flowLayoutPanel1.ResumeLayout( false );
			flowLayoutPanel1.PerformLayout();
			fullPanel.ResumeLayout( false );
			fullPanel.PerformLayout();
			this.borderPanel.ResumeLayout( false );
			this.borderPanel.PerformLayout();
			this.sidebarPanel.ResumeLayout( false );
			this.sidebarPanel.PerformLayout();
			this.smallSidebarPanel.ResumeLayout( false );
			this.smallSidebarPanel.PerformLayout();
			this.ResumeLayout( false );
			this.PerformLayout();
		}
		#endregion
	}
}
