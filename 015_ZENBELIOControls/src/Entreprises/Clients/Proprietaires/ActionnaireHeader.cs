/*
 * Draws three fixed captions, Nom, Actions and Fonction, at x 3, 254 and 323; moving a row field
 * means moving its caption here too.
 */
using System.Windows.Forms;

namespace ZENBELIO.Controls.Entreprises.Clients.Proprietaires
{
    /// <summary>
    /// Column captions over the ActionnaireItemView rows; positions and widths line up with its fields.
    /// </summary>
    public class ActionnaireHeader : UserControl
    {
        public ActionnaireHeader()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            DevComponents.DotNetBar.LabelX labelX1 = new DevComponents.DotNetBar.LabelX();
            DevComponents.DotNetBar.LabelX labelX2 = new DevComponents.DotNetBar.LabelX();
            DevComponents.DotNetBar.LabelX labelX3 = new DevComponents.DotNetBar.LabelX();
            this.SuspendLayout();
            // 
            // labelX1
            // 
            labelX1.Location = new System.Drawing.Point(3, 0);
            labelX1.Name = "labelX1";
            labelX1.Size = new System.Drawing.Size(245, 20);
            labelX1.Text = "Nom";
            // 
            // labelX2
            // 
            labelX2.Location = new System.Drawing.Point(254, 0);
            labelX2.Name = "labelX2";
            labelX2.Size = new System.Drawing.Size(63, 20);
            labelX2.Text = "Actions";
            // 
            // labelX3
            // 
            labelX3.Location = new System.Drawing.Point(323, 0);
            labelX3.Name = "labelX3";
            labelX3.Size = new System.Drawing.Size(157, 20);
            labelX3.Text = "Fonction";
            // 
            // ActionnaireHeader
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(labelX1);
            this.Controls.Add(labelX2);
            this.Controls.Add(labelX3);
            this.Name = "ActionnaireHeader";
            this.Size = new System.Drawing.Size(567, 22);
            this.ResumeLayout(false);
        }
    }
}
