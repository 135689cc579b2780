/*
 * MELicenceInput is the dialog where a licence key is entered or, on machines where the licence
 * sales folder exists, generated. Generating fills the key from MELicenceTool.Generate for the
 * typed name and active year and writes an instruction text file into that folder; Fermer writes
 * whatever key is in the text box as the year's licence file under the common path and then closes
 * the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Commons;
using ZENBELIO.Core.Config;

namespace ZENBELIO.Documents.MissionExamen.UI
{
    public class MELicenceInput : System.Windows.Forms.Form
    {
        private readonly ZENBELIOConfigManager zenbelioConfigManager;
        private IContainer components;
        private Button btnFermer;
        private Label label1;
        private TextBox txtLicence;
        private RichTextBox txtMessage;
        private Label label2;
        private TextBox txtUserNane;
        private Button btnGenerer;

        /// <summary>
        /// Whether this folder exists decides the dialog's mode: present shows the Générer button,
        /// absent hides it and pre-fills the key from the existing licence file.
        /// </summary>
        private readonly string pathLicence = "R:\\Logiciel ZENBELIO - documents\\ZENBELIO ventes\\Mission Examen Licences";
        private string path = "";
        private string activeYear = "";

        public MELicenceInput(string zenbelioCommonPath, string userName, string year, ZENBELIOConfigManager _zenbelioConfig)
        {
            zenbelioConfigManager = _zenbelioConfig;
            InitializeComponent();
            activeYear = year;
            path = zenbelioCommonPath;
            btnFermer.Click += btnFermer_Click;
            btnGenerer.Click += btnGenerer_Click;
            txtUserNane.Text = userName;

            btnGenerer.Visible = false;

            if (Directory.Exists(pathLicence))
            {
                btnGenerer.Visible = true;
                btnFermer.Visible = true;
            }
            else
            {
                btnGenerer.Visible = false;
                btnFermer.Visible = true;
                // getKey returns an empty string when there is no licence file, which leaves the
                // box empty.
                txtLicence.Text = MELicenceTool.getKey(zenbelioCommonPath, year);
            }

        }

        private void btnGenerer_Click(object sender, EventArgs e)
        {
            string generatedKey = MELicenceTool.Generate(txtUserNane.Text, activeYear);
            txtLicence.Text = generatedKey;
            // Disabling Fermer stops the key just generated from being written as this machine's
            // licence file through that button.
            btnFermer.Enabled = false;

            string texte = "ZENBELIO - Mission d'examen";
            texte += "\r\n\r\nRaison Sociale: " + txtUserNane.Text;
            texte += "\r\nClé: " + generatedKey;
            texte += "\r\n\r\n1 - Ouvrir <?> dans le menu de ZENBELIO";
            texte += "\r\n2 - Ouvrir <Activer Mission Examen>...";
            texte += "\r\n3 - Entrer la valeur de la clé dans le champs de licence...";
            texte += "\r\n4 - Cliquer <FERMER> pour enregistrer votre clé";
            texte += "\r\n\r\nMission d'examen sera disponible de façon instantanée pour tout compte";
            texte += "\r\nouvert en type de rapport Mission d'examen";

            if (Directory.Exists(pathLicence))
            {
                // The file is named after the typed name, so an existing file for the same name is
                // overwritten.
                File.WriteAllText(pathLicence + "\\" + txtUserNane.Text + ".txt", texte);
                txtMessage.Text = "La licence a été générée dans \r\n" + pathLicence;
            }

        }

        private void btnFermer_Click(object sender, EventArgs e)
        {
            // An empty box writes nothing, so closing without a key keeps any existing licence
            // file for the year.
            if (txtLicence.Text != "")
            {
                MELicenceTool.CreateLicence(path, txtLicence.Text, activeYear);
            }
            Close();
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
            this.btnFermer = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txtLicence = new System.Windows.Forms.TextBox();
            this.txtMessage = new System.Windows.Forms.RichTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtUserNane = new System.Windows.Forms.TextBox();
            this.btnGenerer = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnFermer
            // 
            this.btnFermer.Location = new System.Drawing.Point(304, 189);
            this.btnFermer.Name = "btnFermer";
            this.btnFermer.Size = new System.Drawing.Size(75, 23);
            this.btnFermer.TabIndex = 0;
            this.btnFermer.Text = "Fermer";
            this.btnFermer.UseVisualStyleBackColor = true;
            this.btnFermer.Click += new System.EventHandler(this.btnFermer_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(277, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Entrer votre licence pour les formulaires de mission (ICCA)";
            // 
            // txtLicence
            // 
            this.txtLicence.Location = new System.Drawing.Point(15, 25);
            this.txtLicence.Name = "txtLicence";
            this.txtLicence.Size = new System.Drawing.Size(364, 20);
            this.txtLicence.TabIndex = 2;
            // 
            // txtMessage
            // 
            this.txtMessage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(217)))), ((int)(((byte)(247)))));
            this.txtMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtMessage.DetectUrls = false;
            this.txtMessage.Enabled = false;
            this.txtMessage.Location = new System.Drawing.Point(17, 72);
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.Size = new System.Drawing.Size(361, 63);
            this.txtMessage.TabIndex = 3;
            this.txtMessage.Text = "Veuillez nous contacter pour obtenir votre licence.\n\nAu préalable, vous devez avoir un" +
    " compte valide avec l\'ICCA pour obtenir cette licence";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 138);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(76, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Raison sociale";
            // 
            // txtUserNane
            // 
            this.txtUserNane.Location = new System.Drawing.Point(11, 156);
            this.txtUserNane.Name = "txtUserNane";
            this.txtUserNane.Size = new System.Drawing.Size(367, 20);
            this.txtUserNane.TabIndex = 5;
            // 
            // btnGenerer
            // 
            this.btnGenerer.Location = new System.Drawing.Point(13, 189);
            this.btnGenerer.Name = "btnGenerer";
            this.btnGenerer.Size = new System.Drawing.Size(84, 22);
            this.btnGenerer.TabIndex = 6;
            this.btnGenerer.Text = "Générer";
            this.btnGenerer.UseVisualStyleBackColor = true;
            this.btnGenerer.Click += new System.EventHandler(this.btnGenerer_Click);
            // 
            // MELicenceInput
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(217)))), ((int)(((byte)(247)))));
            this.ClientSize = new System.Drawing.Size(391, 224);
            this.Controls.Add(this.btnGenerer);
            this.Controls.Add(this.txtUserNane);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtMessage);
            this.Controls.Add(this.txtLicence);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnFermer);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MELicenceInput";
            this.ShowIcon = false;
            this.Text = "ZENBELIO - Formulaires de mission (ICCA)";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
