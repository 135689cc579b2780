/*
 * Dialog of export options for a T2042 or T2125 declaration. The constructor sets the title from
 * the declaration type. From the owner count it decides which ownership choices are enabled and
 * which one starts checked. The swap-spouses box is enabled only while the spouses choice is
 * checked. Configuration builds a new T1ExportConfiguration from the controls each time it is
 * read, so the caller reads it once the dialog has returned. The Exporter and Annuler buttons
 * close the form with OK and Cancel through their DialogResult and the form's accept and cancel
 * buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using ZENBELIO.Core.ImportExport.Export.IGRF;

namespace ZENBELIO.UI.Export
{
    /// <summary>
    /// Options of the T2042/T2125 export for the tax software: how the owners are declared (a
    /// single owner, spouses or partners, from the number of owners of the client), the kind of
    /// income (T2125 only), and what the file holds. OK answers with the options in Configuration;
    /// the caller sets where the file goes.
    /// </summary>
    public class TaxprepExportForm : Form
    {
        private readonly int nbProprietaires;
        private readonly DeclarationType declarationType;

        private RadioButton radioUnique;
        private RadioButton radioConjoint;
        private RadioButton radioAssocies;
        private CheckBox checkBoxInverserConjoints;
        private ComboBox comboBoxRevenuType;
        private CheckBox checkBoxIdentification;
        private CheckBox checkBoxCedules;
        private CheckBox checkBoxBureau;
        private ButtonX buttonOK;
        private ButtonX buttonAnnuler;

        public TaxprepExportForm(int nbProprietaires, DeclarationType type)
        {
            this.nbProprietaires = nbProprietaires;
            this.declarationType = type;
            InitializeComponent();

            Text = "Exportation " + (type == DeclarationType.T2042 ? "T2042" : "T2125");
            // One owner is declared alone; two may be spouses or partners; more are partners.
            radioUnique.Enabled = nbProprietaires <= 1;
            radioConjoint.Enabled = nbProprietaires == 2;
            radioAssocies.Enabled = nbProprietaires >= 2;
            // Trace: 0 or 1 owner enables and checks only Unique. 2 owners enable Conjoints and
            // Associés and check Conjoints. 3 or more enable and check only Associés.
            if (nbProprietaires <= 1) radioUnique.Checked = true;
            else if (nbProprietaires == 2) radioConjoint.Checked = true;
            else radioAssocies.Checked = true;
            // Set directly here because the CheckedChanged handler is attached after the initial
            // check above and so does not see it.
            checkBoxInverserConjoints.Enabled = radioConjoint.Checked;
            radioConjoint.CheckedChanged += (sender, e) => checkBoxInverserConjoints.Enabled = radioConjoint.Checked;

            comboBoxRevenuType.Items.AddRange(new object[] { "Entreprise", "Profession libérale", "Commissions" });
            // The item order must match RevenuType, since Configuration casts SelectedIndex
            // straight to that enum. Index 0 is the default and is still sent for a T2042, where
            // the box is disabled.
            comboBoxRevenuType.SelectedIndex = 0;
            comboBoxRevenuType.Enabled = type == DeclarationType.T2125;
            checkBoxIdentification.Checked = true;
        }

        public T1ExportConfiguration Configuration
        {
            get
            {
                // InverserConjoints holds only under the spouses choice, so a box left checked
                // under another choice is ignored. The ownership type falls back to Unique when
                // neither of the other two radios is checked.
                return new T1ExportConfiguration
                {
                    DeclarationType = declarationType,
                    AssociesType = radioConjoint.Checked ? AssociesType.Conjoint : radioAssocies.Checked ? AssociesType.Associes : AssociesType.Unique,
                    InverserConjoints = radioConjoint.Checked && checkBoxInverserConjoints.Checked,
                    RevenuType = (RevenuType)comboBoxRevenuType.SelectedIndex,
                    InclureIdentification = checkBoxIdentification.Checked,
                    InclureCedulesFiscales = checkBoxCedules.Checked,
                    UtiliserFormatTaxprepBureau = checkBoxBureau.Checked
                };
            }
        }

        private void InitializeComponent()
        {
            radioUnique = new RadioButton { Text = "Propriétaire unique", AutoSize = true };
            radioConjoint = new RadioButton { Text = "Conjoints", AutoSize = true };
            radioAssocies = new RadioButton { Text = "Associés", AutoSize = true };
            checkBoxInverserConjoints = new CheckBox { Text = "Inverser les conjoints", AutoSize = true };
            comboBoxRevenuType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 180 };
            checkBoxIdentification = new CheckBox { Text = "Inclure l'identification", AutoSize = true };
            checkBoxCedules = new CheckBox { Text = "Inclure les cédules fiscales", AutoSize = true };
            checkBoxBureau = new CheckBox { Text = "Utiliser le format TaxPrep Bureau", AutoSize = true };
            buttonOK = new ButtonX { Text = "Exporter", ColorTable = eButtonColor.OrangeWithBackground, Size = new Size(75, 23), DialogResult = DialogResult.OK };
            buttonAnnuler = new ButtonX { Text = "Annuler", ColorTable = eButtonColor.OrangeWithBackground, Size = new Size(75, 23), DialogResult = DialogResult.Cancel };

            var proprietaires = new GroupBox { Text = "Propriétaires", Dock = DockStyle.Top, Height = 120 };
            var flow = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            flow.Controls.AddRange(new Control[] { radioUnique, radioConjoint, radioAssocies, checkBoxInverserConjoints });
            proprietaires.Controls.Add(flow);

            var options = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(4) };
            options.Controls.Add(new Label { Text = "Type de revenu", AutoSize = true });
            options.Controls.Add(comboBoxRevenuType);
            options.Controls.Add(checkBoxIdentification);
            options.Controls.Add(checkBoxCedules);
            options.Controls.Add(checkBoxBureau);

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(buttonAnnuler);
            buttons.Controls.Add(buttonOK);

            SuspendLayout();
            Controls.Add(options);
            Controls.Add(proprietaires);
            Controls.Add(buttons);
            AcceptButton = buttonOK;
            CancelButton = buttonAnnuler;
            ClientSize = new Size(320, 330);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "TaxprepExportForm";
            Padding = new Padding(6);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }
    }
}
