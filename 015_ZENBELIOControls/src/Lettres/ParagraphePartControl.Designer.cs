using System.Windows.Forms;

namespace ZENBELIO.Controls.Lettres {
	public partial class ParagraphePartControl {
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
		private System.Windows.Forms.Panel borderPanel;
		private Panel smallSidebarPanel;
		private Label btnDelete;
		private System.Windows.Forms.RichTextBox contentText;

		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent() {
			this.borderPanel = new System.Windows.Forms.Panel();
			this.smallSidebarPanel = new System.Windows.Forms.Panel();
			this.btnDelete = new System.Windows.Forms.Label();
			this.contentText = new System.Windows.Forms.RichTextBox();
			System.Windows.Forms.Panel contentPanel;
			System.Windows.Forms.Panel sidebarPanel;
			System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
			contentPanel = new System.Windows.Forms.Panel();
			sidebarPanel = new System.Windows.Forms.Panel();
			flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			contentPanel.SuspendLayout();
			this.borderPanel.SuspendLayout();
			sidebarPanel.SuspendLayout();
			this.smallSidebarPanel.SuspendLayout();
			flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// contentPanel
			// 
			contentPanel.Controls.Add( this.borderPanel );
			contentPanel.Controls.Add( sidebarPanel );
			contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			contentPanel.Location = new System.Drawing.Point( 0, 0 );
			contentPanel.Name = "contentPanel";
			contentPanel.Size = new System.Drawing.Size( 325, 150 );
			contentPanel.TabIndex = 1;
			// 
			// borderPanel
			// 
			this.borderPanel.BackColor = System.Drawing.Color.Transparent;
			this.borderPanel.Controls.Add( this.contentText );
			this.borderPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.borderPanel.Location = new System.Drawing.Point( 0, 0 );
			this.borderPanel.Name = "borderPanel";
			this.borderPanel.Padding = new System.Windows.Forms.Padding( 1 );
			this.borderPanel.Size = new System.Drawing.Size( 314, 150 );
			this.borderPanel.TabIndex = 1;
			// 
			// sidebarPanel
			// 
			sidebarPanel.Controls.Add( this.smallSidebarPanel );
			sidebarPanel.Dock = System.Windows.Forms.DockStyle.Right;
			sidebarPanel.Location = new System.Drawing.Point( 314, 0 );
			sidebarPanel.Name = "sidebarPanel";
			sidebarPanel.Size = new System.Drawing.Size( 11, 150 );
			sidebarPanel.TabIndex = 0;
			// 
			// smallSidebarPanel
			// 
			this.smallSidebarPanel.AutoSize = true;
			this.smallSidebarPanel.BackColor = System.Drawing.Color.LightGray;
			this.smallSidebarPanel.Controls.Add( flowLayoutPanel1 );
			this.smallSidebarPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.smallSidebarPanel.Location = new System.Drawing.Point( 0, 0 );
			this.smallSidebarPanel.Name = "smallSidebarPanel";
			this.smallSidebarPanel.Size = new System.Drawing.Size( 11, 15 );
			this.smallSidebarPanel.TabIndex = 1;
			// 
			// flowLayoutPanel1
			// 
			flowLayoutPanel1.AutoSize = true;
			flowLayoutPanel1.Controls.Add( this.btnDelete );
			flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			flowLayoutPanel1.Location = new System.Drawing.Point( 0, 0 );
			flowLayoutPanel1.Name = "flowLayoutPanel1";
			flowLayoutPanel1.Size = new System.Drawing.Size( 11, 15 );
			flowLayoutPanel1.TabIndex = 0;
			flowLayoutPanel1.WrapContents = false;
			// 
			// btnDelete
			// 
			this.btnDelete.AutoSize = true;
			this.btnDelete.BackColor = System.Drawing.Color.LightSteelBlue;
			this.btnDelete.Font = new System.Drawing.Font( "Microsoft Sans Serif", 6F );
			this.btnDelete.ForeColor = System.Drawing.Color.White;
			this.btnDelete.Location = new System.Drawing.Point( 1, 3 );
			this.btnDelete.Margin = new System.Windows.Forms.Padding( 1, 3, 1, 3 );
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size( 10, 9 );
			this.btnDelete.TabIndex = 0;
			this.btnDelete.Text = "X";
			this.btnDelete.Visible = false;
			// 
			// contentText
			// 
			this.contentText.AcceptsTab = true;
			this.contentText.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.contentText.DetectUrls = false;
			this.contentText.Dock = System.Windows.Forms.DockStyle.Fill;
			this.contentText.Font = new System.Drawing.Font( "Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.contentText.Location = new System.Drawing.Point( 1, 1 );
			this.contentText.Name = "contentText";
			this.contentText.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
			this.contentText.Size = new System.Drawing.Size( 312, 148 );
			this.contentText.TabIndex = 1;
			this.contentText.Text = "";
			// 
			// ParagraphePartControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add( contentPanel );
			this.Name = "ParagraphePartControl";
			this.Size = new System.Drawing.Size( 325, 150 );
			contentPanel.ResumeLayout( false );
			this.borderPanel.ResumeLayout( false );
			sidebarPanel.ResumeLayout( false );
			sidebarPanel.PerformLayout();
			this.smallSidebarPanel.ResumeLayout( false );
			this.smallSidebarPanel.PerformLayout();
			flowLayoutPanel1.ResumeLayout( false );
			flowLayoutPanel1.PerformLayout();
			this.ResumeLayout( false );
		}
		#endregion
	}
}
