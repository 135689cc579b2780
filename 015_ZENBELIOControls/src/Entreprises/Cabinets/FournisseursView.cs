/*
 * Lists suppliers on the left; each supplier is either company-backed (EntrepriseFournisseur) or
 * person-backed (PersonneFournisseur). Two detail views fill the same area on the right, and only
 * the one matching the selected supplier's FournisseurType is visible. A FournisseursController,
 * created here and given this view as FournisseursCtrl, holds the collection; Add, Remove and
 * Clear re-run on the UI thread when needed. Each row keeps its IFournisseur in Tag and listens to
 * NomFournisseurChanged so its text follows renames. The Ajouter drop-down raises one of two
 * create requests, and Supprimer raises a delete request; the selection is then set from the
 * outcome.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Commons;
using Commons.Wrappers;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Fournisseurs;
using ZENBELIO.Controls.Entreprises.Fournisseurs;
using ZENBELIO.Controls.Personnes;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Controllers.Entreprises.Cabinets;

namespace ZENBELIO.Controls.Entreprises.Cabinets
{
    public class FournisseursView : UserControl, IFournisseursControl, IControl
    {
        /// <summary>
        /// Created in the constructor and never replaced; the Fournisseurs property reads and
        /// writes its Model.
        /// </summary>
        readonly FournisseursController fournisseursController;
        public FournisseursController FournisseursController
        {
            get { return fournisseursController; }
        }

        #region IFournisseursControl

        public FournisseurCollection Fournisseurs
        {
            get { return fournisseursController.Model; }
            set { fournisseursController.Model = value; }
        }
        /// <summary>
        /// Off the UI thread, this calls itself again through Invoke and returns, so the ListView
        /// is only changed on its own thread.
        /// </summary>
        public void Add(IFournisseur fournisseur)
        {
            if (InvokeRequired)
            {
                Invoke(new System.Action(() => { this.Add(fournisseur); }));
                return;
            }
            _ListFournisseurs.Items.Add(ToItem(fournisseur));
        }
        
        /// <summary>
        /// The lookup throws ArgumentException for a supplier with no row, before anything is
        /// unhooked or removed.
        /// </summary>
        public void Remove(IFournisseur fournisseur)
        {
            if (InvokeRequired)
            {
                Invoke(new System.Action(() => { this.Remove(fournisseur); }));
                return;
            }
            var item = FindFournisseur(fournisseur);
            UnhookFournisseur(fournisseur);
            _ListFournisseurs.Items.Remove(item);
        }

        public void Clear()
        {
            if (InvokeRequired)
            {
                Invoke(new System.Action(this.Clear));
                return;
            }
            // Unhooks every row first, so removed suppliers stop renaming rows here.
            foreach (ListViewItem item in _ListFournisseurs.Items)
                this.UnhookFournisseur(item.Tag.Cast<IFournisseur>());
            _ListFournisseurs.Items.Clear();
            // Resets to the no-selection layout: the company view is visible but empty and
            // disabled, and the person view is hidden.
            _EntrepriseFournisseurView.Fournisseur = null;
            _EntrepriseFournisseurView.Enabled = false;
            _EntrepriseFournisseurView.Visible = true;
            _PersonneFournisseurView.Fournisseur = null;
            _PersonneFournisseurView.Enabled = false;
            _PersonneFournisseurView.Visible = false;
        }

        #endregion 

        #region Gestion Evenements 

        /// <summary>
        /// The view only raises these events; a handler is expected to create or delete the
        /// supplier and update the list through the controller.
        /// </summary>
        public event EventHandler<FournisseurEventArgs> FournisseurCreateEntrepriseRequest;
        public event EventHandler<FournisseurEventArgs> FournisseurCreatePersonneRequest;
        public event EventHandler<FournisseurEventArgs> FournisseurDeleteRequest;

        #endregion 

        /// <summary>
        /// Same order as the other list views: controller, then controls, then the selection
        /// handler, and registration with the controller last.
        /// </summary>
        public FournisseursView() : base()
        {
            fournisseursController = new FournisseursController();
            InitializeComponent();
            _ListFournisseurs.SelectedIndexChanged += this.ListFournisseursSelectedIndexChanged;
            
            this.fournisseursController.FournisseursCtrl = this;
        }

        /// <summary>
        /// Hooking here means every item built this way must be unhooked when it leaves the list.
        /// </summary>
        private ListViewItem ToItem(IFournisseur fournisseur)
        {
            var item = new ListViewItem();
            item.Text = fournisseur.NomFournisseur;
            item.Tag = fournisseur;
            this.HookFournisseur(fournisseur);
            return item;
        }
        /// <summary>
        /// Matches Tag by reference against the given supplier and throws if no row has it.
        /// </summary>
        private ListViewItem FindFournisseur(IFournisseur fournisseur)
        {
            foreach (ListViewItem item in _ListFournisseurs.Items)
            {
                if (item.Tag is IFournisseur && item.Tag.Cast<IFournisseur>()== fournisseur)
                    return item;
            }
            throw new ArgumentException("Le fournisseur n'a pas été trouvé dans la liste.", "fournisseur");
        }
        /// <summary>
        /// Only rows whose Tag is an EntrepriseFournisseur are checked, by comparing its Internal
        /// object with the company. This maps a renamed company back to its row.
        /// </summary>
        private ListViewItem FindFournisseur(IEntreprise entreprise)
        {
            foreach (ListViewItem item in _ListFournisseurs.Items)
            {
                if (item.Tag is EntrepriseFournisseur && item.Tag.Cast<EntrepriseFournisseur>().Internal == entreprise)
                    return item;
            }
            throw new ArgumentException("Le fournisseur n'a pas été trouvé dans la liste.", "entreprise");
        }
        /// <summary>
        /// The person-side counterpart: it checks only PersonneFournisseur rows and compares their
        /// Internal object with the person.
        /// </summary>
        private ListViewItem FindFournisseur(IPersonne personne)
        {
            foreach (ListViewItem item in _ListFournisseurs.Items)
            {
                if (item.Tag is PersonneFournisseur && item.Tag.Cast<PersonneFournisseur>().Internal == personne)
                    return item;
            }
            throw new ArgumentException("Le fournisseur n'a pas été trouvé dans la liste.", "_Entreprise");
        }

        private void HookFournisseur(IFournisseur fournisseur)
        {
            fournisseur.NomFournisseurChanged += this.FournisseurNomFournisseurChanged;
        }
        private void UnhookFournisseur(IFournisseur fournisseur)
        {
            fournisseur.NomFournisseurChanged -= FournisseurNomFournisseurChanged;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            _FournisseursCol.Width = _ListFournisseurs.Width - 4;

        }

        /// <summary>
        /// Chooses the detail view from FournisseurType. The default branch changes nothing, so the
        /// previously shown view stays as it was.
        /// </summary>
        private void ListFournisseursSelectedIndexChanged(object sender, EventArgs e)
        {
            if (_ListFournisseurs.SelectedItems.Count > 0)
            {
                IFournisseur fournisseur = _ListFournisseurs.SelectedItems[0].Tag.Cast<IFournisseur>();
                switch (fournisseur.FournisseurType)
                {
                    case FournisseurType.Entreprise:
                        _EntrepriseFournisseurView.Fournisseur = fournisseur.Cast<EntrepriseFournisseur>();
                        _EntrepriseFournisseurView.Enabled = true;
                        _EntrepriseFournisseurView.Visible = true;
                        // Setting the other view's Visible to the opposite keeps exactly one of
                        // the two views visible. The hidden view keeps its old Fournisseur and
                        // Enabled values.
                        _PersonneFournisseurView.Visible = !_EntrepriseFournisseurView.Visible;
                        break;
                    case FournisseurType.Personne:
                        _PersonneFournisseurView.Fournisseur = fournisseur.Cast<PersonneFournisseur>();
                        _PersonneFournisseurView.Enabled = true;
                        _PersonneFournisseurView.Visible = true;
                        _EntrepriseFournisseurView.Visible = !_PersonneFournisseurView.Visible;
                        break;
                    default :
                        break;
                }
            }
            else
            {
                // Same layout as Clear: company view visible and disabled, person view hidden.
                _EntrepriseFournisseurView.Fournisseur = null;
                _EntrepriseFournisseurView.Enabled = false;
                _EntrepriseFournisseurView.Visible = true;
                _PersonneFournisseurView.Fournisseur = null;
                _PersonneFournisseurView.Enabled = false;
                _PersonneFournisseurView.Visible = false;
            }
        }
        /// <summary>
        /// The cast makes the null bind to the IFournisseur parameter. A handler may fill
        /// args.Fournisseur with the created supplier; its row is then selected, and the lookup
        /// throws if it was not added to the list.
        /// </summary>
        private void AjouterEntrepriseClick(object sender, EventArgs e)
        {
           
            var args = new FournisseurEventArgs((IFournisseur)null);
            FournisseurCreateEntrepriseRequest.Raise(this, args);
            _ListFournisseurs.SelectedIndices.Clear();
            if(args.Fournisseur != null) 
                _ListFournisseurs.SelectedIndices.Add(
                    _ListFournisseurs.Items.IndexOf(this.FindFournisseur(args.Fournisseur)));
            
        }
        /// <summary>
        /// Identical to the company case except for the event raised.
        /// </summary>
        private void AjouterPersonneClick(object sender, EventArgs e)
        {
           
            var args = new FournisseurEventArgs((IFournisseur)null);
            FournisseurCreatePersonneRequest.Raise(this, args);
            _ListFournisseurs.SelectedIndices.Clear();
            if(args.Fournisseur != null) 
                _ListFournisseurs.SelectedIndices.Add(
                    _ListFournisseurs.Items.IndexOf(this.FindFournisseur(args.Fournisseur)));
            
        }

        /// <summary>
        /// The index is recorded before the event, because the row may be removed by the handler.
        /// Deleting row 3 selects row 2, and deleting row 0 selects the new first row if any
        /// remain.
        /// </summary>
        private void SupprimerClick(object sender, EventArgs e)
        {
            if (_ListFournisseurs.SelectedItems.Count > 0)
            {
                var fournisseur = _ListFournisseurs.SelectedItems[0].Tag.Cast<IFournisseur>();
                
                int index = _ListFournisseurs.Items.IndexOf(_ListFournisseurs.SelectedItems[0]);
                var args = new FournisseurEventArgs (fournisseur);
                FournisseurDeleteRequest.Raise(this, args);
                _ListFournisseurs.SelectedIndices.Clear();
                if(_ListFournisseurs.Items.Count > 0)
                    _ListFournisseurs.SelectedIndices.Add(index-1 < 0 ? 0 : index-1);
            }
        }

        /// <summary>
        /// The sender is matched by its runtime type against the Internal object of a wrapper row.
        /// IPersonne is checked before IEntreprise, and any other sender throws ArgumentException.
        /// </summary>
        private void FournisseurNomFournisseurChanged(object sender, EventArgs e)
        {
            ListViewItem item;
            if (sender is IPersonne) item = FindFournisseur(sender.Cast<IPersonne>());
            else if (sender is IEntreprise) item = FindFournisseur(sender.Cast<IEntreprise>());
            else throw new ArgumentException("type inattendu", "sender");
            // The text is read from the row's own IFournisseur, not from the sender.
            item.Text = item.Tag.Cast<IFournisseur>().NomFournisseur;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            panel1 = new System.Windows.Forms.Panel();
            _Supprimer = new DevComponents.DotNetBar.ButtonX();
            _Ajouter = new DevComponents.DotNetBar.ButtonX();
            _AjouterEntreprise = new DevComponents.DotNetBar.ButtonItem();
            _AjouterPersonne = new DevComponents.DotNetBar.ButtonItem();
            _ListFournisseurs = new System.Windows.Forms.ListView();
            _FournisseursCol = new System.Windows.Forms.ColumnHeader();
            _PersonneFournisseurView = new ZENBELIO.Controls.Personnes.PersonneFournisseurView();
            _EntrepriseFournisseurView = new ZENBELIO.Controls.Entreprises.Fournisseurs.EntrepriseFournisseurView();
            panel1.SuspendLayout();
            SuspendLayout();
            panel1.BackColor = System.Drawing.Color.Transparent;
            panel1.Controls.Add(_Supprimer);
            panel1.Controls.Add(_Ajouter);
            panel1.Controls.Add(_ListFournisseurs);
            panel1.Dock = System.Windows.Forms.DockStyle.Left;
            panel1.Location = new System.Drawing.Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(165, 634);
            panel1.TabIndex = 2;
            _Supprimer.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            _Supprimer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            _Supprimer.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            _Supprimer.Location = new System.Drawing.Point(85, 602);
            _Supprimer.Name = "_Supprimer";
            _Supprimer.Size = new System.Drawing.Size(74, 23);
            _Supprimer.TabIndex = 6;
            _Supprimer.Text = "Supprimer";
            _Supprimer.Click += new System.EventHandler(SupprimerClick);
            _Ajouter.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            _Ajouter.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            _Ajouter.Location = new System.Drawing.Point(5, 602);
            _Ajouter.Name = "_Ajouter";
            _Ajouter.Size = new System.Drawing.Size(74, 23);
            _Ajouter.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            _AjouterEntreprise,
            _AjouterPersonne});
            _Ajouter.TabIndex = 5;
            _Ajouter.Text = "Ajouter";
            _AjouterEntreprise.GlobalItem = false;
            _AjouterEntreprise.Name = "_AjouterEntreprise";
            _AjouterEntreprise.Text = "Entreprise";
            _AjouterEntreprise.Click += new System.EventHandler(AjouterEntrepriseClick);
            _AjouterPersonne.GlobalItem = false;
            _AjouterPersonne.Name = "_AjouterPersonne";
            _AjouterPersonne.Text = "Personne";
            _AjouterPersonne.Click += new System.EventHandler(AjouterPersonneClick);
            _ListFournisseurs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            _FournisseursCol});
            _ListFournisseurs.FullRowSelect = true;
            _ListFournisseurs.GridLines = true;
            _ListFournisseurs.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            _ListFournisseurs.HideSelection = false;
            _ListFournisseurs.Location = new System.Drawing.Point(0, 0);
            _ListFournisseurs.Name = "_ListFournisseurs";
            _ListFournisseurs.Size = new System.Drawing.Size(159, 596);
            _ListFournisseurs.TabIndex = 0;
            _ListFournisseurs.UseCompatibleStateImageBehavior = false;
            _ListFournisseurs.View = System.Windows.Forms.View.Details;
            _FournisseursCol.Text = "Fournisseurs";
            _FournisseursCol.Width = 153;
            _PersonneFournisseurView.BackColor = System.Drawing.Color.Transparent;
            _PersonneFournisseurView.Dock = System.Windows.Forms.DockStyle.Fill;
            _PersonneFournisseurView.Fournisseur = null;
            _PersonneFournisseurView.Location = new System.Drawing.Point(165, 0);
            _PersonneFournisseurView.Name = "_PersonneFournisseurView";
            _PersonneFournisseurView.Size = new System.Drawing.Size(546, 634);
            _PersonneFournisseurView.TabIndex = 5;
            _EntrepriseFournisseurView.Dock = System.Windows.Forms.DockStyle.Fill;
            _EntrepriseFournisseurView.Fournisseur = null;
            _EntrepriseFournisseurView.Location = new System.Drawing.Point(165, 0);
            _EntrepriseFournisseurView.Name = "_EntrepriseFournisseurView";
            _EntrepriseFournisseurView.Size = new System.Drawing.Size(546, 634);
            _EntrepriseFournisseurView.TabIndex = 3;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.Transparent;
            Controls.Add(_PersonneFournisseurView);
            Controls.Add(_EntrepriseFournisseurView);
            Controls.Add(panel1);
            Name = "FournisseursView";
            Size = new System.Drawing.Size(711, 634);
            panel1.ResumeLayout(false);
            ResumeLayout(false);
        }
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private ButtonX _Supprimer;
        private ButtonX _Ajouter;
        private System.Windows.Forms.ListView _ListFournisseurs;
        private System.Windows.Forms.ColumnHeader _FournisseursCol;
        /// <summary>
        /// Both detail views are docked Fill in the same area; ListFournisseursSelectedIndexChanged
        /// and Clear toggle which one is visible.
        /// </summary>
        private ZENBELIO.Controls.Entreprises.Fournisseurs.EntrepriseFournisseurView _EntrepriseFournisseurView;
        private ZENBELIO.Controls.Personnes.PersonneFournisseurView _PersonneFournisseurView;
        
        /// <summary>
        /// Sub-items of the _Ajouter drop-down; each one raises its own create request.
        /// </summary>
        private ButtonItem _AjouterEntreprise;
        private ButtonItem _AjouterPersonne;

	#region IControl implementation

	/// <summary>
	/// Maps IControl.Enabled onto Control.Enabled.
	/// </summary>
	bool IControl.Enabled
	{
		get { return Enabled; }
		set { Enabled = value; }
	}
	/// <summary>
	/// Runs the delegate on the control's UI thread through Control.Invoke and returns its result.
	/// </summary>
	object IControl.Invoke(Delegate method)
	{
		return Invoke(method);
	}
	#endregion	
    }
    
}
