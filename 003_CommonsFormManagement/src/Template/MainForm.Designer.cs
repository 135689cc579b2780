using System.ComponentModel;
using System.Windows.Forms;
namespace Commons.FormManagement.Template
{
    partial class MainForm : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MenuStrip mainMenu;
		private System.Windows.Forms.Control content;
        private System.Windows.Forms.ToolStripContainer toolStripContainer;

        /// <summary>
        /// Menu principal.
        /// </summary>
        public System.Windows.Forms.MenuStrip MainMenu
        {
            get
            {
                return this.mainMenu;
            }
        }

        /// <summary>
        /// Contenu principal.
        /// </summary>
		public System.Windows.Forms.Control Content
		{
			get
			{
				return this.toolStripContainer.ContentPanel;
			}
		}

        /// <summary>
		/// Barre d'outils.
        /// </summary>
        public System.Windows.Forms.ToolStripPanel ToolStrip
        {
            get
            {
                return this.toolStripContainer.TopToolStripPanel;
            }
        }
        
        public MainForm()
        {
            InitializeComponent();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (base.ProcessCmdKey(ref msg, keyData)) return true;
            // Mono's ToolStripManager knows only the shortcut keys an item had when it joined its
            // menu or while it was shown; keys set later on a drop-down or hidden item are found here.
            ToolStripMenuItem item = findShortcutItem(this.mainMenu.Items, keyData);
            if (item == null || !item.Enabled) return false;
            item.PerformClick();
            return true;
        }

        // Mono's menu takes a letter typed without Alt as its mnemonic where no control takes the
        // characters (a tab's container): mnemonics here want Alt, as Windows' menus do.
        protected override bool ProcessMnemonic(char charCode)
        {
            return (ModifierKeys & Keys.Alt) == Keys.Alt && base.ProcessMnemonic(charCode);
        }

        private static ToolStripMenuItem findShortcutItem(ToolStripItemCollection items, Keys keyData)
        {
            foreach (ToolStripItem entry in items)
            {
                ToolStripMenuItem item = entry as ToolStripMenuItem;
                if (item == null) continue;
                if (item.ShortcutKeys == keyData) return item;
                if (!item.HasDropDownItems) continue;
                ToolStripMenuItem found = findShortcutItem(item.DropDownItems, keyData);
                if (found != null) return found;
            }
            return null;
        }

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.content = new System.Windows.Forms.Control();
            this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.toolStripContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.Location = new System.Drawing.Point(0, 0);
            this.mainMenu.Name = "mainMenu";
            this.mainMenu.Padding = new System.Windows.Forms.Padding(8, 2, 0, 2);
            this.mainMenu.Size = new System.Drawing.Size(691, 24);
            this.mainMenu.TabIndex = 0;
            this.mainMenu.Text = "mainMenu";
            // 
            // content
            // 
            this.content.Dock = System.Windows.Forms.DockStyle.Fill;
            this.content.Location = new System.Drawing.Point(0, 24);
            this.content.Margin = new System.Windows.Forms.Padding(4);
            this.content.Name = "content";
            this.content.Size = new System.Drawing.Size(691, 423);
            this.content.TabIndex = 1;
            // 
            // toolStripContainer
            // 
            // 
            // toolStripContainer.BottomToolStripPanel
            // 
            this.toolStripContainer.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer.ContentPanel
            // 
            this.toolStripContainer.ContentPanel.Margin = new System.Windows.Forms.Padding(4);
            this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(691, 398);
            this.toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // toolStripContainer.LeftToolStripPanel
            // 
            this.toolStripContainer.LeftToolStripPanelVisible = false;
            this.toolStripContainer.Location = new System.Drawing.Point(0, 24);
            this.toolStripContainer.Margin = new System.Windows.Forms.Padding(4);
            this.toolStripContainer.Name = "toolStripContainer";
            // 
            // toolStripContainer.RightToolStripPanel
            // 
            this.toolStripContainer.RightToolStripPanelVisible = false;
            this.toolStripContainer.Size = new System.Drawing.Size(691, 423);
            this.toolStripContainer.TabIndex = 2;
            this.toolStripContainer.Text = "toolStripContainer1";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(691, 447);
            this.Controls.Add(this.toolStripContainer);
            this.Controls.Add(this.content);
            this.Controls.Add(this.mainMenu);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.MainMenuStrip = this.mainMenu;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "MainForm";
            this.Text = "MainForm";
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
