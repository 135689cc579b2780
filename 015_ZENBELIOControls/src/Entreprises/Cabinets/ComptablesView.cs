/*
 * Shows a list of comptables on the left and the selected one in a detail view on the right. The
 * list is filled through a ComptablesController that the view creates and registers itself with as
 * ComptablesCtrl. Add, Remove and Clear re-run themselves on the UI thread when called from
 * another thread. Each row keeps its IComptable in Tag and listens to its name-change events, so
 * the row text follows edits until the row is removed. The Ajouter and Supprimer buttons raise
 * request events, then set the selection from what the handlers left behind.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Commons;
using ZENBELIO.Controls.Personnes;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Controllers.Entreprises.Cabinets;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Controls.Entreprises.Cabinets
{
    public class ComptablesView : UserControl, IComptablesControl, IControl
    {
        readonly ComptablesController comptablesController;
        public ComptablesController ComptablesController
        {
            get { return comptablesController; }
        }

        #region IComptablesControl 

        /// <summary>
        /// Reads and writes go straight to the controller's Model; anything that follows from
        /// setting it happens inside the controller.
        /// </summary>
        public ComptableCollection Comptables
        {
            get { return comptablesController.Model; }
            set { comptablesController.Model = value; }
        }
        /// <summary>
        /// When called off the UI thread, this runs itself again through Invoke, which waits for it
        /// to finish, and then returns. As a result, the ListView is only changed on its own
        /// thread.
        /// </summary>
        public void Add(IComptable comptable)
        {
            if (InvokeRequired)
            {
                Invoke(new System.Action(() => { this.Add(comptable); }));
                return;
            }
            _ListComptables.Items.Add(ToItem(comptable));
        }
        
        /// <summary>
        /// FindComptable runs first and throws ArgumentException for a comptable that has no row.
        /// In that case nothing is unhooked and nothing is removed.
        /// </summary>
        public void Remove(IComptable comptable)
        {
            if (InvokeRequired)
            {
                Invoke(new System.Action(() => { this.Remove(comptable); }));
                return;
            }
            var item = FindComptable(comptable);
            UnhookComptable(comptable);
            _ListComptables.Items.Remove(item);
        }

        public void Clear()
        {
            if (InvokeRequired)
            {
                Invoke(new System.Action(this.Clear));
                return;
            }
            // Every row is unhooked before the rows are dropped, so the removed comptables stop
            // updating this list.
            foreach (ListViewItem item in _ListComptables.Items)
                this.UnhookComptable(item.Tag.Cast<IComptable>());
            _ListComptables.Items.Clear();
            // Leaves the detail view in the same empty, disabled state as when nothing is
            // selected.
            _ComptableView.Comptable = null;
            _ComptableView.Enabled = false;
        }

        #endregion 

        #region Gestion Evenements 

        /// <summary>
        /// The view never creates or deletes a comptable itself. It raises these events and reads
        /// back only the args and the resulting list.
        /// </summary>
        public event EventHandler<ComptableEventArgs> ComptableCreateRequest;
        public event EventHandler<ComptableEventArgs> ComptableDeleteRequest;

        #endregion 

        /// <summary>
        /// The controller is built before the controls. The selection handler is wired once the
        /// list exists. Registering with the controller comes last, after the list and detail view
        /// are built.
        /// </summary>
        public ComptablesView() : base()
        {
            comptablesController = new ComptablesController();
            InitializeComponent();
            _ListComptables.SelectedIndexChanged += this.ListComptablesSelectedIndexChanged;
            
            this.comptablesController.ComptablesCtrl = this;
        }

        /// <summary>
        /// Hooking here is a side effect, so every item built this way must later be passed to
        /// UnhookComptable when it leaves the list.
        /// </summary>
        private ListViewItem ToItem(IComptable comptable)
        {
            var item = new ListViewItem();
            item.Text = comptable.NomPrenom;
            item.Tag = comptable;
            this.HookComptable(comptable);
            return item;
        }
        /// <summary>
        /// Compares Tag with the given comptable using == on the interface, which is reference
        /// equality. It throws if no row matches.
        /// </summary>
        private ListViewItem FindComptable(IComptable comptable)
        {
            foreach (ListViewItem item in _ListComptables.Items)
            {
                if (item.Tag is IComptable && item.Tag.Cast<IComptable>()== comptable)
                    return item;
            }
            throw new ArgumentException("Le comptable n'a pas été trouvé dans la liste.", "comptable");
        }
        /// <summary>
        /// The name-change handlers receive their sender as an IPersonne, so this overload finds
        /// the row through each comptable's Personne.
        /// </summary>
        private ListViewItem FindComptable(IPersonne personne)
        {
            foreach (ListViewItem item in _ListComptables.Items)
            {
                if (item.Tag is IComptable && item.Tag.Cast<IComptable>().Personne == personne)
                    return item;
            }
            throw new ArgumentException("Le personne n'a pas été trouvé dans la liste de comptables.", "personne");
        }

        private void HookComptable(IComptable comptable)
        {
            comptable.NomChanged += this.ComptableNomChanged;
            comptable.PrenomChanged += this.ComptablePrenomChanged;
        }
        private void UnhookComptable(IComptable comptable)
        {
            comptable.NomChanged -= this.ComptableNomChanged;
            comptable.PrenomChanged -= this.ComptablePrenomChanged;
        }

        /// <summary>
        /// Keeps the single column slightly narrower than the list. For example, a list 159 wide
        /// gets a column 155 wide.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            _ComptablesCol.Width = _ListComptables.Width - 4;

        }

        /// <summary>
        /// Only the first selected item is shown. With no selection, the detail view is emptied and
        /// disabled.
        /// </summary>
        private void ListComptablesSelectedIndexChanged(object sender, EventArgs e)
        {
            if (_ListComptables.SelectedItems.Count > 0)
            {
                _ComptableView.Comptable = _ListComptables.SelectedItems[0].Tag.Cast<IComptable>();
                _ComptableView.Enabled = true;
            }
            else
            {
                _ComptableView.Comptable = null;
                _ComptableView.Enabled = false;
            }
        }
        /// <summary>
        /// The handler may set args.Comptable to the comptable it created. If it is set, its row is
        /// selected; FindComptable throws if that comptable was never added to the list.
        /// </summary>
        private void AjouterClick(object sender, EventArgs e)
        {
           
            var args = new ComptableEventArgs();
            ComptableCreateRequest.Raise(this, args);
            _ListComptables.SelectedIndices.Clear();
            if(args.Comptable != null) 
                _ListComptables.SelectedIndices.Add(_ListComptables.Items.IndexOf(this.FindComptable(args.Comptable)));
            
        }
        /// <summary>
        /// The index is captured before raising the event, because the row may be gone afterwards.
        /// After deleting row 2, row 1 is selected. After deleting row 0 while rows remain, the new
        /// row 0 is selected. With an empty list, nothing is selected.
        /// </summary>
        private void SupprimerClick(object sender, EventArgs e)
        {
            if (_ListComptables.SelectedItems.Count > 0)
            {
                var comptable = _ListComptables.SelectedItems[0].Tag.Cast<IComptable>();
                
                int index = _ListComptables.Items.IndexOf(_ListComptables.SelectedItems[0]);
                var args = new ComptableEventArgs { Comptable = comptable};
                ComptableDeleteRequest.Raise(this, args);
                _ListComptables.SelectedIndices.Clear();
                if(_ListComptables.Items.Count > 0)
                    _ListComptables.SelectedIndices.Add(index-1 < 0 ? 0 : index-1);
            }
        }
        /// <summary>
        /// Both handlers rebuild the row text from the person's NomPrenom.
        /// </summary>
        private void ComptablePrenomChanged(object sender, EventArgs e)
        {
            var personne = sender.Cast<IPersonne>();
            this.FindComptable(personne).Text = personne.NomPrenom;
        }
        private void ComptableNomChanged(object sender, EventArgs e)
        {
            var personne = sender.Cast<IPersonne>();
            this.FindComptable(personne).Text = personne.NomPrenom;
        }

        #region Gestion evenement AppellationView

        /// <summary>
        /// Subscriptions are passed straight to the detail view's events; this control never raises
        /// them itself.
        /// </summary>
        public event EventHandler<AppellationEventArgs> AppellationCreateRequest
        {
            add { _ComptableView.AppellationCreateRequest += value; }
            remove { _ComptableView.AppellationCreateRequest -= value; }
        }
        public event EventHandler<AppellationEventArgs> AppellationEditRequest
        {
            add { _ComptableView.AppellationEditRequest += value; }
            remove { _ComptableView.AppellationEditRequest -= value; }
        }

        #endregion 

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
            _ListComptables = new System.Windows.Forms.ListView();
            _ComptablesCol = new System.Windows.Forms.ColumnHeader();
            _ComptableView = new ZENBELIO.Controls.Personnes.ComptableView();
            panel1.SuspendLayout();
            SuspendLayout();
            panel1.BackColor = System.Drawing.Color.Transparent;
            panel1.Controls.Add(_Supprimer);
            panel1.Controls.Add(_Ajouter);
            panel1.Controls.Add(_ListComptables);
            panel1.Dock = System.Windows.Forms.DockStyle.Left;
            panel1.Location = new System.Drawing.Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(165, 574);
            panel1.TabIndex = 2;
            _Supprimer.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            _Supprimer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            _Supprimer.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            _Supprimer.Location = new System.Drawing.Point(84, 546);
            _Supprimer.Name = "_Supprimer";
            _Supprimer.Size = new System.Drawing.Size(74, 23);
            _Supprimer.TabIndex = 6;
            _Supprimer.Text = "Supprimer";
            _Supprimer.Click += new System.EventHandler(SupprimerClick);
            _Ajouter.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            _Ajouter.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            _Ajouter.Location = new System.Drawing.Point(4, 546);
            _Ajouter.Name = "_Ajouter";
            _Ajouter.Size = new System.Drawing.Size(74, 23);
            _Ajouter.TabIndex = 5;
            _Ajouter.Text = "Ajouter";
            _Ajouter.Click += new System.EventHandler(AjouterClick);
            _ListComptables.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            _ComptablesCol});
            _ListComptables.FullRowSelect = true;
            _ListComptables.GridLines = true;
            _ListComptables.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            _ListComptables.HideSelection = false;
            _ListComptables.Location = new System.Drawing.Point(0, 0);
            _ListComptables.Name = "_ListComptables";
            _ListComptables.Size = new System.Drawing.Size(159, 540);
            _ListComptables.TabIndex = 0;
            _ListComptables.UseCompatibleStateImageBehavior = false;
            _ListComptables.View = System.Windows.Forms.View.Details;
            _ComptablesCol.Text = "Comptables";
            _ComptablesCol.Width = 153;
            _ComptableView.BackColor = System.Drawing.Color.Transparent;
            _ComptableView.Comptable = null;
            _ComptableView.Dock = System.Windows.Forms.DockStyle.Fill;
            _ComptableView.Enabled = false;
            _ComptableView.Location = new System.Drawing.Point(165, 0);
            _ComptableView.Name = "_ComptableView";
            _ComptableView.Size = new System.Drawing.Size(300, 574);
            _ComptableView.TabIndex = 1;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.Transparent;
            Controls.Add(_ComptableView);
            Controls.Add(panel1);
            Name = "ComptablesView";
            Size = new System.Drawing.Size(465, 574);
            panel1.ResumeLayout(false);
            ResumeLayout(false);
        }
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private ButtonX _Supprimer;
        private ButtonX _Ajouter;
        private ZENBELIO.Controls.Personnes.ComptableView _ComptableView;
        private System.Windows.Forms.ListView _ListComptables;
        private System.Windows.Forms.ColumnHeader _ComptablesCol;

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
