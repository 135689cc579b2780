/*
 * Hosts an AppellationView in an ObjectModifier. Initialize() clears Object and starts from a
 * fresh Appellation. Initialize(obj) edits the given one, or a fresh one when obj is null. OK
 * publishes the view's Appellation as Object before signalling completion.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Commons.FormManagement.ObjectManipulation;
using DevComponents.DotNetBar;
using ZENBELIO.Controls.Personnes;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.UI.Personnes
{
    /// <summary>
    /// Edits a title (full, abbreviated, feminine or not) in the form manager's modal window: with no object it starts a new one
    /// (new Appellation()), otherwise it edits the one given, whose fields the view writes as they change.
    /// OK hands the object back; Cancel completes without one.
    /// </summary>
    public class AppellationEditor : ObjectModifier
    {
        private AppellationView view;
        private FlowLayoutPanel flowLayoutPanel1;
        private ButtonX btnCancel;
        private ButtonX btnOK;

        public AppellationEditor()
        {
            InitializeComponent();
            btnOK.Click += BtnOkClick;
            btnCancel.Click += BtnCancelClick;
        }

        public override void Initialize()
        {
            base.Initialize();
            // Cleared so a result from an earlier edit is not handed back.
            Object = null;
            view.Appellation = new Appellation();
        }

        public override void Initialize(object obj)
        {
            base.Initialize(obj);
            // The cast throws InvalidCastException when obj is not an Appellation.
            view.Appellation = (Appellation)obj ?? new Appellation();
        }

        private void BtnOkClick(object sender, EventArgs e)
        {
            Object = view.Appellation;
            OnManipulationCompleted();
        }

        private void BtnCancelClick(object sender, EventArgs e)
        {
            // Object keeps whatever Initialize left there.
            OnManipulationCompleted();
        }

        private void InitializeComponent()
        {
            view = new AppellationView();
            flowLayoutPanel1 = new FlowLayoutPanel();
            btnCancel = new ButtonX();
            btnOK = new ButtonX();
            flowLayoutPanel1.SuspendLayout();
            SuspendLayout();
            //
            // view
            //
            view.Dock = DockStyle.Fill;
            view.Name = "view";
            view.TabIndex = 0;
            //
            // flowLayoutPanel1
            //
            flowLayoutPanel1.AutoSize = true;
            flowLayoutPanel1.Controls.Add(btnCancel);
            flowLayoutPanel1.Controls.Add(btnOK);
            flowLayoutPanel1.Dock = DockStyle.Bottom;
            flowLayoutPanel1.FlowDirection = FlowDirection.RightToLeft;
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.TabIndex = 1;
            //
            // btnCancel
            //
            btnCancel.ColorTable = eButtonColor.OrangeWithBackground;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 0;
            btnCancel.Text = "Annuler";
            //
            // btnOK
            //
            btnOK.ColorTable = eButtonColor.OrangeWithBackground;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(75, 23);
            btnOK.TabIndex = 1;
            btnOK.Text = "OK";
            //
            // AppellationEditor
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(view);
            Controls.Add(flowLayoutPanel1);
            Name = "AppellationEditor";
            Size = new Size(320, 170);
            flowLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
