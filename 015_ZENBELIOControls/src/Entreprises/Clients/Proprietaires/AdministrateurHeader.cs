/*
 * Draws two fixed captions, Nom at x 4 and Fonction at x 339, created in code; moving a row field
 * means moving its caption here as well.
 */
using System.Windows.Forms;

namespace ZENBELIO.Controls.Entreprises.Clients.Proprietaires
{
    /// <summary>
    /// Column captions over the AdministrateurItemView rows; positions and widths line up with its fields.
    /// </summary>
    public class AdministrateurHeader : UserControl
    {
        public AdministrateurHeader()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            DevComponents.DotNetBar.LabelX labelX1 = new DevComponents.DotNetBar.LabelX();
            DevComponents.DotNetBar.LabelX labelX2 = new DevComponents.DotNetBar.LabelX();
            this.SuspendLayout();
            // 
            // labelX1
            // 
            labelX1.Location = new System.Drawing.Point(4, 0);
            labelX1.Name = "labelX1";
            labelX1.Size = new System.Drawing.Size(325, 20);
            labelX1.Text = "Nom";
            // 
            // labelX2
            // 
            labelX2.Location = new System.Drawing.Point(339, 0);
            labelX2.Name = "labelX2";
            labelX2.Size = new System.Drawing.Size(230, 20);
            labelX2.Text = "Fonction";
            // 
            // AdministrateurHeader
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(labelX1);
            this.Controls.Add(labelX2);
            this.Name = "AdministrateurHeader";
            this.Size = new System.Drawing.Size(695, 22);
            this.ResumeLayout(false);
        }
    }
}
