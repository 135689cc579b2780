/*
 * Three-button prompt: New and Open store their choice in Result and close with OK. Annuler closes
 * through its own DialogResult and leaves Result at None. Enter presses Open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using ZENBELIO.Properties;

namespace ZENBELIO.UI
{
    /// <summary>
    /// Asked when a command needs a client file and none is open: create a new client file or
    /// open an existing one. Cancel answers DialogResult.Cancel; either choice answers OK with
    /// Result telling which.
    /// </summary>
    public class SelectClient : Form
    {
        public enum ResultType
        {
            /// <summary>
            /// Default value, left in place when the user cancels.
            /// </summary>
            None,
            New,
            Open
        }

        private Label labelQuestion;
        private ButtonX buttonNouveau;
        private ButtonX buttonOuvrir;
        private ButtonX buttonAnnuler;

        public SelectClient()
        {
            InitializeComponent();
            buttonNouveau.Click += (sender, e) => Choose(ResultType.New);
            buttonOuvrir.Click += (sender, e) => Choose(ResultType.Open);
        }

        public ResultType Result { get; private set; }

        private void Choose(ResultType result)
        {
            Result = result;
            // Setting DialogResult closes the modal form.
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            labelQuestion = new Label();
            buttonNouveau = new ButtonX();
            buttonOuvrir = new ButtonX();
            buttonAnnuler = new ButtonX();
            SuspendLayout();
            //
            // labelQuestion
            //
            labelQuestion.Location = new Point(12, 12);
            labelQuestion.Name = "labelQuestion";
            labelQuestion.Size = new Size(346, 36);
            labelQuestion.Text = "Aucun dossier client n'est ouvert. Voulez-vous créer un nouveau dossier ou ouvrir un dossier existant ?";
            //
            // buttonNouveau
            //
            buttonNouveau.ColorTable = eButtonColor.OrangeWithBackground;
            buttonNouveau.Image = Resources.Nouveau;
            buttonNouveau.Location = new Point(12, 58);
            buttonNouveau.Name = "buttonNouveau";
            buttonNouveau.Size = new Size(110, 28);
            buttonNouveau.TabIndex = 0;
            buttonNouveau.Text = "&Nouveau...";
            //
            // buttonOuvrir
            //
            buttonOuvrir.ColorTable = eButtonColor.OrangeWithBackground;
            buttonOuvrir.Image = Resources.Ouvrir;
            buttonOuvrir.Location = new Point(130, 58);
            buttonOuvrir.Name = "buttonOuvrir";
            buttonOuvrir.Size = new Size(110, 28);
            buttonOuvrir.TabIndex = 1;
            buttonOuvrir.Text = "&Ouvrir...";
            //
            // buttonAnnuler
            //
            buttonAnnuler.ColorTable = eButtonColor.OrangeWithBackground;
            buttonAnnuler.DialogResult = DialogResult.Cancel;
            buttonAnnuler.Location = new Point(248, 58);
            buttonAnnuler.Name = "buttonAnnuler";
            buttonAnnuler.Size = new Size(110, 28);
            buttonAnnuler.TabIndex = 2;
            buttonAnnuler.Text = "Annuler";
            //
            // SelectClient
            //
            AcceptButton = buttonOuvrir;
            CancelButton = buttonAnnuler;
            ClientSize = new Size(370, 98);
            Controls.Add(labelQuestion);
            Controls.Add(buttonNouveau);
            Controls.Add(buttonOuvrir);
            Controls.Add(buttonAnnuler);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SelectClient";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "ZENBELIO";
            ResumeLayout(false);
        }
    }
}
