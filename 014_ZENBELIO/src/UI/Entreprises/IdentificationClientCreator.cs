/*
 * Asks for a case number and, on OK, creates a client company object carrying that number for the
 * form framework. OK stays disabled while the box is empty, Enter and Escape act like the OK and
 * Cancel buttons, and both buttons finish by calling OnManipulationCompleted.
 */
using System;
using System.Windows.Forms;
using Commons.FormManagement.ObjectManipulation;
using ZENBELIO.Documents;
using ZENBELIO.Data.Entreprises.Clients;

namespace ZENBELIO.UI.Entreprises
{
    public partial class IdentificationClientCreator : ObjectModifier
    {
        private readonly IDocumentsProvider _documentsProvider;
        public IdentificationClientCreator(IDocumentsProvider documentsProvider)
        {
            // Assigns and null-checks in one step, so the exception is thrown before any controls
            // are built.
            if((this._documentsProvider = documentsProvider) == null)
            {
                throw new ArgumentNullException("documentsProvider");
            }

            InitializeComponent();

            this.btnCancel.Click += BtnCancelClick;
            this.btnOK.Click += BtnOkClick;
			this.txtNoDossier.TextChanged += (sender, e) => ValidateButtons();
			this.txtNoDossier.KeyDown += TxtNoDossierKeyDown;
        }

		/// <summary>
		/// Passes the focus on to the text box so typing can start at once.
		/// </summary>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);

			txtNoDossier.Focus();
		}

		/// <summary>
		/// PerformClick runs the same Click handlers as a mouse click, so the keyboard gets the
		/// same empty-text check.
		/// </summary>
		private void TxtNoDossierKeyDown(object sender, KeyEventArgs e)
        {
            switch(e.KeyCode)
            {
                case Keys.Return:
                    this.btnOK.PerformClick();
                    break;
                case Keys.Escape:
                    this.btnCancel.PerformClick();
                    break;
            }
        }

        private void BtnOkClick(object sender, EventArgs e)
        {
            // Empty text leaves Object unset and the manipulation open; text made only of spaces
            // is accepted.
            if(!string.IsNullOrEmpty(txtNoDossier.Text))
            {
                this.Object = new EntrepriseClient(_documentsProvider) { IDDossier = txtNoDossier.Text };
                OnManipulationCompleted();
            }
        }

        private void BtnCancelClick(object sender, EventArgs e)
        {
            // Completes without assigning Object.
            OnManipulationCompleted();
        }

        public override void Initialize()
        {
            base.Initialize();
            ValidateButtons();
        }

        /// <summary>
        /// The object passed in is ignored; creation always starts from the plain Initialize.
        /// </summary>
        public override void Initialize(object obj)
        {
            Initialize();
        }

        private void ValidateButtons()
        {
            this.btnOK.Enabled = !string.IsNullOrEmpty(txtNoDossier.Text);
        }
    }
}
