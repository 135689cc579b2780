/*
 * Lays out a client's identification section in a four-column grid and attaches it to an
 * EntrepriseClientController. Assigning the controller hands it the name, file number, notes,
 * contact person and accountant editors, and subscribes to ModelChanged. On that event, the
 * contact information and address views are pointed at the current client's data. The person and
 * accountant create and edit requests are not handled here; they are re-exposed as events of this
 * control for the form that hosts it.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using ZENBELIO.Controls.Common;
using ZENBELIO.Controls.Coordonnees;
using ZENBELIO.Controls.Personnes;
using ZENBELIO.Data.Controllers.Entreprises.Clients;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Controls.Entreprises.Clients
{
    /// <summary>
    /// Client section for the general information: name and file number, contact information,
    /// address, contact person, the responsible and signing accountants, and notes.
    /// </summary>
    public class UserControlIdentification : UserControl
    {
        private EntrepriseClientController entrepriseClientController;

        /// <summary>
        /// As in the business section, WS_EX_COMPOSITED double-buffers the painting of this control
        /// and its children to reduce flicker.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000;  // Turn on WS_EX_COMPOSITED
                return cp;
            }
        }

        public EntrepriseClientController EntrepriseClientController
        {
            get { return entrepriseClientController; }
            // The value must not be null: Initialize hands it this section's controls at once.
            set
            {
                entrepriseClientController = value;
                Initialize();
            }
        }

        public UserControlIdentification()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The contact information and address views are not passed to the controller; the
        /// ModelChanged handler below fills them instead.
        /// </summary>
        private void Initialize()
        {
            entrepriseClientController.IDDossierCtrl = _IDDossier;
            entrepriseClientController.RaisonSocialeCtrl = _RaisonSociale;
            entrepriseClientController.NotesCtrl = _Notes;
            entrepriseClientController.PersonneContactCtrl = _PersonneContact;
            entrepriseClientController.ComptableResponsableCtrl = _ComptableResponsable;
            entrepriseClientController.ComptableSignataireCtrl = _ComptableSignataire;
            entrepriseClientController.ModelChanged += EntrepriseClientControllerModelChanged;
        }

        /// <summary>
        /// The contact and address views follow the client; with no client they are emptied.
        /// </summary>
        private void EntrepriseClientControllerModelChanged(object sender, EventArgs e)
        {
            // If the event arrives on a thread other than the control's own, the handler re-enters
            // itself on the UI thread before touching the child views.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => EntrepriseClientControllerModelChanged(sender, e)));
                return;
            }
            if (entrepriseClientController.HasModel)
            {
                // The model is read as IEntreprise to reach InformationContact. The address view
                // gets the Adresse held inside that same contact information, so the two views
                // edit parts of one record.
                var entreprise = (IEntreprise)entrepriseClientController.Model;
                _InformationsContact.InformationsContact = entreprise.InformationContact;
                _Adresse.Adresse = entreprise.InformationContact.Adresse;
            }
            else
            {
                // Both views are cleared when no client is loaded, so they do not keep showing the
                // previous client's data.
                _InformationsContact.InformationsContact = null;
                _Adresse.Adresse = null;
            }
        }

        /// <summary>
        /// The handler is stored on the contact person control, not on this object; removing it
        /// takes the same delegate through this event.
        /// </summary>
        public event EventHandler<PersonneEventArgs> CreatePersonne
        {
            add { _PersonneContact.CreateRequest += value; }
            remove { _PersonneContact.CreateRequest -= value; }
        }

        public event EventHandler<PersonneEventArgs> EditPersonne
        {
            add { _PersonneContact.EditRequest += value; }
            remove { _PersonneContact.EditRequest -= value; }
        }

        /// <summary>
        /// Forwarded to both accountant controls, so one handler serves both.
        /// </summary>
        public event EventHandler<ComptableEventArgs> CreateComptable
        {
            // One added handler is subscribed to both accountant controls, so it runs for a
            // request from either one. Nothing in this wiring marks which of the two raised the
            // request.
            add
            {
                _ComptableResponsable.CreateRequest += value;
                _ComptableSignataire.CreateRequest += value;
            }
            remove
            {
                _ComptableResponsable.CreateRequest -= value;
                _ComptableSignataire.CreateRequest -= value;
            }
        }

        /// <summary>
        /// Uses the same pairing as CreateComptable: add and remove each affect both controls, so
        /// removing the handler through this event detaches it from both.
        /// </summary>
        public event EventHandler<ComptableEventArgs> EditComptable
        {
            add
            {
                _ComptableResponsable.EditRequest += value;
                _ComptableSignataire.EditRequest += value;
            }
            remove
            {
                _ComptableResponsable.EditRequest -= value;
                _ComptableSignataire.EditRequest -= value;
            }
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private TableLayoutPanel tableLayoutPanel1;
        private TextControl _RaisonSociale;
        private TextControl _IDDossier;
        private InformationsContactView _InformationsContact;
        private AdresseView _Adresse;
        private PersonneControl _PersonneContact;
        private ComptableControl _ComptableResponsable;
        private ComptableControl _ComptableSignataire;
        private TextControl _Notes;

        /// <summary>
        /// Headings always start at column 0 and span all four columns.
        /// </summary>
        private void AddTitle(string text, int row)
        {
            var title = new UnderlinedLabel { Dock = DockStyle.Fill, Text = text };
            this.tableLayoutPanel1.Controls.Add(title, 0, row);
            this.tableLayoutPanel1.SetColumnSpan(title, 4);
        }

        /// <summary>
        /// Only the caption is placed here; the caller adds the editor to the next column itself.
        /// </summary>
        private void AddLabel(string text, int column, int row)
        {
            this.tableLayoutPanel1.Controls.Add(new LabelX { AutoSize = true, Dock = DockStyle.Fill, Margin = new Padding(20, 5, 3, 3), Text = text }, column, row);
        }

        /// <summary>
        /// Column widths 102, 239, 100 and 260 total 701. The rows are: 0 heading; 1 name and file
        /// number; 2 heading; 3 address on the left and contact information on the right; 4 contact
        /// person on the right; 5 heading; 6 the two accountants; 7 heading; 8 notes across all
        /// four columns. _IDDossier is read-only, so the file number is shown but cannot be typed.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._RaisonSociale = new ZENBELIO.Controls.Common.TextControl();
            this._IDDossier = new ZENBELIO.Controls.Common.TextControl();
            this._InformationsContact = new ZENBELIO.Controls.Coordonnees.InformationsContactView();
            this._Adresse = new ZENBELIO.Controls.Coordonnees.AdresseView();
            this._PersonneContact = new ZENBELIO.Controls.Personnes.PersonneControl();
            this._ComptableResponsable = new ZENBELIO.Controls.Personnes.ComptableControl();
            this._ComptableSignataire = new ZENBELIO.Controls.Personnes.ComptableControl();
            this._Notes = new ZENBELIO.Controls.Common.TextControl();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoScroll = true;
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 102F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 239F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 260F));
            AddTitle("Informations générales", 0);
            AddLabel("Raison sociale", 0, 1);
            this.tableLayoutPanel1.Controls.Add(this._RaisonSociale, 1, 1);
            AddLabel("No. dossier", 2, 1);
            this.tableLayoutPanel1.Controls.Add(this._IDDossier, 3, 1);
            AddTitle("Informations de contact", 2);
            this.tableLayoutPanel1.Controls.Add(this._Adresse, 0, 3);
            this.tableLayoutPanel1.SetColumnSpan(this._Adresse, 2);
            this.tableLayoutPanel1.Controls.Add(this._InformationsContact, 2, 3);
            this.tableLayoutPanel1.SetColumnSpan(this._InformationsContact, 2);
            AddLabel("Personne contact", 2, 4);
            this.tableLayoutPanel1.Controls.Add(this._PersonneContact, 3, 4);
            AddTitle("Comptables", 5);
            AddLabel("Responsable", 0, 6);
            this.tableLayoutPanel1.Controls.Add(this._ComptableResponsable, 1, 6);
            AddLabel("Signataire", 2, 6);
            this.tableLayoutPanel1.Controls.Add(this._ComptableSignataire, 3, 6);
            AddTitle("Notes", 7);
            this.tableLayoutPanel1.Controls.Add(this._Notes, 0, 8);
            this.tableLayoutPanel1.SetColumnSpan(this._Notes, 4);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 9;
            // 
            // _RaisonSociale
            // 
            this._RaisonSociale.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._RaisonSociale.MaximumSize = new System.Drawing.Size(2000, 20);
            this._RaisonSociale.MinimumSize = new System.Drawing.Size(80, 20);
            this._RaisonSociale.Name = "_RaisonSociale";
            this._RaisonSociale.Size = new System.Drawing.Size(235, 20);
            // 
            // _IDDossier
            // 
            this._IDDossier.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._IDDossier.MaximumSize = new System.Drawing.Size(2000, 20);
            this._IDDossier.MinimumSize = new System.Drawing.Size(80, 20);
            this._IDDossier.Name = "_IDDossier";
            this._IDDossier.ReadOnly = true;
            this._IDDossier.Size = new System.Drawing.Size(244, 20);
            // 
            // _Adresse
            // 
            this._Adresse.BackColor = System.Drawing.Color.Transparent;
            this._Adresse.Margin = new System.Windows.Forms.Padding(17, 0, 0, 0);
            this._Adresse.Name = "_Adresse";
            this._Adresse.Size = new System.Drawing.Size(323, 144);
            // 
            // _InformationsContact
            // 
            this._InformationsContact.BackColor = System.Drawing.Color.Transparent;
            this._InformationsContact.Margin = new System.Windows.Forms.Padding(0);
            this._InformationsContact.Name = "_InformationsContact";
            this._InformationsContact.Size = new System.Drawing.Size(344, 99);
            // 
            // _PersonneContact
            // 
            this._PersonneContact.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._PersonneContact.CanAdd = true;
            this._PersonneContact.CanEdit = true;
            this._PersonneContact.MaximumSize = new System.Drawing.Size(2000, 20);
            this._PersonneContact.MinimumSize = new System.Drawing.Size(80, 20);
            this._PersonneContact.Name = "_PersonneContact";
            this._PersonneContact.Size = new System.Drawing.Size(242, 20);
            // 
            // _ComptableResponsable
            // 
            this._ComptableResponsable.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._ComptableResponsable.MaximumSize = new System.Drawing.Size(2000, 20);
            this._ComptableResponsable.MinimumSize = new System.Drawing.Size(80, 20);
            this._ComptableResponsable.Name = "_ComptableResponsable";
            this._ComptableResponsable.Size = new System.Drawing.Size(235, 20);
            // 
            // _ComptableSignataire
            // 
            this._ComptableSignataire.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._ComptableSignataire.MaximumSize = new System.Drawing.Size(2000, 20);
            this._ComptableSignataire.MinimumSize = new System.Drawing.Size(80, 20);
            this._ComptableSignataire.Name = "_ComptableSignataire";
            this._ComptableSignataire.Size = new System.Drawing.Size(237, 20);
            // 
            // _Notes
            // 
            this._Notes.AcceptsTab = true;
            this._Notes.MaximumSize = new System.Drawing.Size(2000, 2000);
            this._Notes.MinimumSize = new System.Drawing.Size(30, 20);
            this._Notes.Multiline = true;
            this._Notes.Name = "_Notes";
            this._Notes.Size = new System.Drawing.Size(691, 81);
            // 
            // UserControlIdentification
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "UserControlIdentification";
            this.Size = new System.Drawing.Size(703, 570);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
