namespace ZENBELIO.UI.Chiffrier
{
    partial class ChiffrierItemSelector
    {
        ///<summary> 
        /// Required designer variable.
        ///</summary>
        private System.ComponentModel.IContainer components = null;

        ///<summary> 
        /// Clean up any resources being used.
        ///</summary>
        ///<param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this._ChiffrierTree = new DevComponents.AdvTree.AdvTree();
            this.node1 = new DevComponents.AdvTree.Node();
            this.nodeConnector1 = new DevComponents.AdvTree.NodeConnector();
            this.elementStyle1 = new DevComponents.DotNetBar.ElementStyle();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this._Selectionner = new DevComponents.DotNetBar.ButtonX();
            this._Annuler = new DevComponents.DotNetBar.ButtonX();
            ((System.ComponentModel.ISupportInitialize)(this._ChiffrierTree)).BeginInit();
            this.panelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _ChiffrierTree
            // 
            this._ChiffrierTree.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
            this._ChiffrierTree.AllowDrop = true;
            this._ChiffrierTree.AllowUserToResizeColumns = false;
            this._ChiffrierTree.BackColor = System.Drawing.SystemColors.Window;
            this._ChiffrierTree.BackgroundStyle.Class = "TreeBorderKey";
            this._ChiffrierTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ChiffrierTree.Location = new System.Drawing.Point(0, 0);
            this._ChiffrierTree.Name = "_ChiffrierTree";
            this._ChiffrierTree.Nodes.AddRange(new DevComponents.AdvTree.Node[] {
            this.node1});
            this._ChiffrierTree.NodesConnector = this.nodeConnector1;
            this._ChiffrierTree.NodeStyle = this.elementStyle1;
            this._ChiffrierTree.PathSeparator = ";";
            this._ChiffrierTree.Size = new System.Drawing.Size(343, 280);
            this._ChiffrierTree.Styles.Add(this.elementStyle1);
            this._ChiffrierTree.TabIndex = 0;
            this._ChiffrierTree.Text = "advTree1";
            // 
            // node1
            // 
            this.node1.Expanded = true;
            this.node1.Name = "node1";
            this.node1.Text = "node1";
            // 
            // nodeConnector1
            // 
            this.nodeConnector1.LineColor = System.Drawing.SystemColors.ControlText;
            // 
            // elementStyle1
            // 
            this.elementStyle1.Name = "elementStyle1";
            this.elementStyle1.TextColor = System.Drawing.SystemColors.ControlText;
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.panelEx1.Controls.Add(this._Selectionner);
            this.panelEx1.Controls.Add(this._Annuler);
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelEx1.Location = new System.Drawing.Point(0, 280);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(343, 36);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 2;
            // 
            // _Selectionner
            // 
            this._Selectionner.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._Selectionner.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._Selectionner.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this._Selectionner.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._Selectionner.Enabled = false;
            this._Selectionner.Location = new System.Drawing.Point(184, 6);
            this._Selectionner.Name = "_Selectionner";
            this._Selectionner.Size = new System.Drawing.Size(75, 23);
            this._Selectionner.TabIndex = 2;
            this._Selectionner.Text = "Sélectionner";
            this._Selectionner.Click += new System.EventHandler(this._Selectionner_Click);
            // 
            // _Annuler
            // 
            this._Annuler.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._Annuler.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._Annuler.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this._Annuler.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._Annuler.Location = new System.Drawing.Point(265, 6);
            this._Annuler.Name = "_Annuler";
            this._Annuler.Size = new System.Drawing.Size(75, 23);
            this._Annuler.TabIndex = 1;
            this._Annuler.Text = "Annuler";
            this._Annuler.Click += new System.EventHandler(this._Annuler_Click);
            // 
            // ChiffrierItemSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._ChiffrierTree);
            this.Controls.Add(this.panelEx1);
            this.Name = "ChiffrierItemSelector";
            this.Size = new System.Drawing.Size(343, 316);
            ((System.ComponentModel.ISupportInitialize)(this._ChiffrierTree)).EndInit();
            this.panelEx1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
