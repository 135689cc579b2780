using System;
using System.Drawing;
using System.Windows.Forms;
using Commons.FormManagement;
using Commons.FormManagement.ObjectManipulation;
using DevComponents.DotNetBar;
using ZENBELIO.Controls.Personnes;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.UI
{
    /// <summary>
    /// Edits a person (title, names, contact information, address) in the form manager's modal window: with no object it starts a new one
    /// (new Personne()), otherwise it edits the one given, whose fields the view writes as they change.
    /// OK hands the object back; Cancel completes without one.
    /// </summary>
    public class PersonneEditor : ObjectModifier
    {
        private readonly IFormManager formManager;
        private readonly ICommonDataManager commonDataManager;
        private PersonneView view;
        private FlowLayoutPanel flowLayoutPanel1;
        private ButtonX btnCancel;
        private ButtonX btnOK;

        public PersonneEditor(IFormManager formManager, ICommonDataManager commonDataManager)
        {
            this.formManager = formManager;
            this.commonDataManager = commonDataManager;
            InitializeComponent();
            btnOK.Click += BtnOkClick;
            btnCancel.Click += BtnCancelClick;
            view.AppellationCreateRequest += AppellationCreateRequest;
            view.AppellationEditRequest += AppellationEditRequest;
        }

        public override void Initialize()
        {
            base.Initialize();
            Object = null;
            view.Personne = new Personne();
        }

        public override void Initialize(object obj)
        {
            base.Initialize(obj);
            view.Personne = (IPersonne)obj ?? new Personne();
        }

        private void BtnOkClick(object sender, EventArgs e)
        {
            Object = view.Personne;
            OnManipulationCompleted();
        }

        private void BtnCancelClick(object sender, EventArgs e)
        {
            OnManipulationCompleted();
        }

        /// <summary>
        /// A new title (Monsieur, Madame...) asked for from the title list goes to the form
        /// manager's title editor; one made there joins the firm's titles, saved with the firm's
        /// data as the firm profile saves them.
        /// </summary>
        private void AppellationCreateRequest(object sender, AppellationEventArgs e)
        {
            e.Appellation = formManager.Create<Appellation>();
            if (e.Appellation != null)
            {
                commonDataManager.AppellationProvider.Add(e.Appellation);
                commonDataManager.Save();
            }
        }

        private void AppellationEditRequest(object sender, AppellationEventArgs e)
        {
            formManager.Modify(e.Appellation);
        }

        private void InitializeComponent()
        {
            view = new PersonneView();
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
            // PersonneEditor
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(view);
            Controls.Add(flowLayoutPanel1);
            Name = "PersonneEditor";
            Size = new Size(520, 420);
            flowLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
