/*
 * Fixed-size box that fills three centred labels with the product name and active year, the
 * version from UpdateTools and the executing assembly's version.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Commons.Utils;
using DevComponents.DotNetBar;
using ZENBELIO.Core.Managers;
using ZENBELIO.Properties;

namespace ZENBELIO.UI
{
    /// <summary>
    /// "À propos": the product and the year it works on, the installed version (versions.xml) and
    /// the assembly version.
    /// </summary>
    public class AboutDialog : Form
    {
        private PictureBox pictureBoxLogo;
        private Label labelProduit;
        private Label labelVersion;
        private Label labelAssembly;
        private ButtonX buttonOK;

        public AboutDialog(IActiveYearProvider activeYearProvider)
        {
            // Runs first because it creates the labels filled below.
            InitializeComponent();
            labelProduit.Text = Application.ProductName + " " + activeYearProvider.Year;
            labelVersion.Text = "Version " + UpdateTools.getVersion();
            labelAssembly.Text = "Assemblage " + Assembly.GetExecutingAssembly().GetName().Version;
        }

        /// <summary>
        /// OK is both accept and cancel button, so Enter and Escape close with DialogResult.OK.
        /// </summary>
        private void InitializeComponent()
        {
            pictureBoxLogo = new PictureBox();
            labelProduit = new Label();
            labelVersion = new Label();
            labelAssembly = new Label();
            buttonOK = new ButtonX();
            SuspendLayout();
            //
            // pictureBoxLogo
            //
            pictureBoxLogo.Image = Resources.logo_long300;
            pictureBoxLogo.Location = new Point(12, 12);
            pictureBoxLogo.Name = "pictureBoxLogo";
            pictureBoxLogo.Size = new Size(300, 80);
            pictureBoxLogo.SizeMode = PictureBoxSizeMode.CenterImage;
            //
            // labelProduit
            //
            labelProduit.Font = new Font(FontFamily.GenericSansSerif, 11F, FontStyle.Bold);
            labelProduit.Location = new Point(12, 100);
            labelProduit.Name = "labelProduit";
            labelProduit.Size = new Size(300, 22);
            labelProduit.TextAlign = ContentAlignment.MiddleCenter;
            //
            // labelVersion
            //
            labelVersion.Location = new Point(12, 124);
            labelVersion.Name = "labelVersion";
            labelVersion.Size = new Size(300, 18);
            labelVersion.TextAlign = ContentAlignment.MiddleCenter;
            //
            // labelAssembly
            //
            labelAssembly.Location = new Point(12, 144);
            labelAssembly.Name = "labelAssembly";
            labelAssembly.Size = new Size(300, 18);
            labelAssembly.TextAlign = ContentAlignment.MiddleCenter;
            //
            // buttonOK
            //
            buttonOK.ColorTable = eButtonColor.OrangeWithBackground;
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Location = new Point(124, 172);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new Size(75, 23);
            buttonOK.Text = "OK";
            //
            // AboutDialog
            //
            AcceptButton = buttonOK;
            CancelButton = buttonOK;
            ClientSize = new Size(324, 206);
            Controls.Add(pictureBoxLogo);
            Controls.Add(labelProduit);
            Controls.Add(labelVersion);
            Controls.Add(labelAssembly);
            Controls.Add(buttonOK);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AboutDialog";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "À propos de ZENBELIO";
            ResumeLayout(false);
        }
    }
}
