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
    /// Edits an accountant of the firm (person, professional body, licence, signature) in the form manager's modal window: with no object it starts a new one
    /// (new Comptable()), otherwise it edits the one given, whose fields the view writes as they change.
    /// OK hands the object back; Cancel completes without one.
    /// </summary>
    public class ComptableEditor : ObjectModifier
    {
        private readonly IFormManager formManager;
        private readonly ICommonDataManager commonDataManager;
        private ComptableView view;
        private FlowLayoutPanel flowLayoutPanel1;
        private ButtonX btnCancel;
        private ButtonX btnOK;

        public ComptableEditor(IFormManager formManager, ICommonDataManager commonDataManager)
        {
            this.formManager = formManager;
            this.commonDataManager = commonDataManager;
            InitializeComponent();
            btnOK.Click += BtnOkClick;
            btnCancel.Click += BtnCancelClick;
            view.AppellationCreateRequest += AppellationCreateRequest;
            view.AppellationEditRequest += AppellationEditRequest;
            view.FilePathRequest += FilePathRequest;
        }

        public override void Initialize()
        {
            base.Initialize();
            Object = null;
            view.Comptable = new Comptable();
        }

        public override void Initialize(object obj)
        {
            base.Initialize(obj);
            view.Comptable = (IComptable)obj ?? new Comptable();
        }

        private void BtnOkClick(object sender, EventArgs e)
        {
            Object = view.Comptable;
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

        /// <summary>
        /// The signature image is picked from the disk.
        /// </summary>
        private void FilePathRequest(object sender, ZENBELIO.Controls.Common.PathEventArgs e)
        {
            using (var dialog = new OpenFileDialog())
            {
                if (!string.IsNullOrEmpty(e.Filters))
                    dialog.Filter = e.Filters;
                dialog.FileName = e.Path;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    e.Path = dialog.FileName;
                else
                    e.Cancel();
            }
        }

        private void InitializeComponent()
        {
            view = new ComptableView();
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
            // ComptableEditor
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(view);
            Controls.Add(flowLayoutPanel1);
            Name = "ComptableEditor";
            Size = new Size(560, 520);
            flowLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
