/*
 * The control edits five years of principal and interest; box index i holds year i+1. Initialize
 * takes the portion passed, or a new one, and fills the boxes from its ten numbered properties. OK
 * parses every box and writes the values back to that same object. It then sets Object and its
 * parent form's DialogResult and raises OnManipulationCompleted. Cancel only raises
 * OnManipulationCompleted.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Commons.FormManagement.ObjectManipulation;
using DevComponents.DotNetBar;
using ZENBELIO.Data.Chiffrier.Dette;
using ZENBELIO.Data.Types;

namespace ZENBELIO.UI.Chiffrier
{
    /// <summary>
    /// "Portion court terme": the principal and interest a debt repays in each of the five years
    /// of the debt statement. OK writes the amounts into the portion given (or a new one) and hands
    /// it back; an amount that cannot be read keeps the window open.
    /// </summary>
    public class DettePortionCourtTermeCalculator : ObjectModifier
    {
        /// <summary>
        /// This constant sizes the arrays and the rows. The portion's properties are numbered 1 to
        /// 5 and assigned one by one, so a different count needs those assignments changed too.
        /// </summary>
        private const int Annees = 5;

        private readonly TextBox[] capital = new TextBox[Annees];
        private readonly TextBox[] interet = new TextBox[Annees];
        private DettePortionCourtTerme portion;
        private Label labelMessage;
        private ButtonX btnCancel;
        private ButtonX btnOK;

        public DettePortionCourtTermeCalculator()
        {
            InitializeComponent();
            btnOK.Click += BtnOkClick;
            btnCancel.Click += (sender, e) => OnManipulationCompleted();
        }

        public override void Initialize()
        {
            Initialize(null);
            // Object is left null until OK sets it, though the boxes are filled from a new
            // portion.
            Object = null;
        }

        public override void Initialize(object obj)
        {
            base.Initialize(obj);
            // Null, or an object of another type, gives a new empty portion.
            portion = obj as DettePortionCourtTerme ?? new DettePortionCourtTerme();
            Montant[] capitaux = { portion.CapitalPortion1, portion.CapitalPortion2, portion.CapitalPortion3, portion.CapitalPortion4, portion.CapitalPortion5 };
            Montant[] interets = { portion.InteretPortion1, portion.InteretPortion2, portion.InteretPortion3, portion.InteretPortion4, portion.InteretPortion5 };
            for (int i = 0; i < Annees; i++)
            {
                capital[i].Text = capitaux[i].ToString();
                interet[i].Text = interets[i].ToString();
            }
            // This clears an error message left from the previous use of the control.
            labelMessage.Text = string.Empty;
        }

        private void BtnOkClick(object sender, EventArgs e)
        {
            var capitaux = new Montant[Annees];
            var interets = new Montant[Annees];
            for (int i = 0; i < Annees; i++)
            {
                // The method returns at the first unreadable box; the portion is untouched because
                // every assignment comes after the loop.
                if (!Read(capital[i], out capitaux[i]) || !Read(interet[i], out interets[i]))
                    return;
            }
            portion.CapitalPortion1 = capitaux[0];
            portion.CapitalPortion2 = capitaux[1];
            portion.CapitalPortion3 = capitaux[2];
            portion.CapitalPortion4 = capitaux[3];
            portion.CapitalPortion5 = capitaux[4];
            portion.InteretPortion1 = interets[0];
            portion.InteretPortion2 = interets[1];
            portion.InteretPortion3 = interets[2];
            portion.InteretPortion4 = interets[3];
            portion.InteretPortion5 = interets[4];
            Object = portion;
            // ParentForm is dereferenced, so the control must sit on a form when OK is clicked.
            ParentForm.DialogResult = DialogResult.OK;
            OnManipulationCompleted();
        }

        private bool Read(TextBox textBox, out Montant value)
        {
            // A blank box counts as zero.
            if (string.IsNullOrWhiteSpace(textBox.Text))
            {
                value = Montant.Zero;
                return true;
            }
            if (Montant.TryParse(textBox.Text, out value))
                return true;
            labelMessage.Text = "Montant invalide : " + textBox.Text;
            textBox.Focus();
            return false;
        }

        private void InitializeComponent()
        {
            var layout = new TableLayoutPanel { ColumnCount = 3, Dock = DockStyle.Fill, Padding = new Padding(6) };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            layout.Controls.Add(new Label());
            layout.Controls.Add(new Label { Text = "Capital", AutoSize = true });
            layout.Controls.Add(new Label { Text = "Intérêts", AutoSize = true });
            for (int i = 0; i < Annees; i++)
            {
                capital[i] = new TextBox { Dock = DockStyle.Fill, TextAlign = HorizontalAlignment.Right };
                interet[i] = new TextBox { Dock = DockStyle.Fill, TextAlign = HorizontalAlignment.Right };
                layout.Controls.Add(new Label { Text = "Année " + (i + 1), AutoSize = true, Anchor = AnchorStyles.Left });
                layout.Controls.Add(capital[i]);
                layout.Controls.Add(interet[i]);
            }
            labelMessage = new Label { AutoSize = true, ForeColor = Color.DarkRed };
            layout.Controls.Add(labelMessage);
            layout.SetColumnSpan(labelMessage, 3);

            btnCancel = new ButtonX { Text = "Annuler", ColorTable = eButtonColor.OrangeWithBackground, Size = new Size(75, 23), DialogResult = DialogResult.Cancel };
            btnOK = new ButtonX { Text = "OK", ColorTable = eButtonColor.OrangeWithBackground, Size = new Size(75, 23) };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOK);

            SuspendLayout();
            Controls.Add(layout);
            Controls.Add(buttons);
            Name = "DettePortionCourtTermeCalculator";
            Size = new Size(340, 250);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
