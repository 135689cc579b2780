/*
 * Shows a list of financial advisers on the left and an editor for the selected one on the right.
 * It works as a pair with ConseillersController, which it creates and registers itself with. Add,
 * Remove and Clear fill and empty the list. Each item carries its adviser in Tag and stays
 * subscribed to that adviser's name-change events until Remove or Clear unhooks it. The Ajouter
 * and Supprimer buttons do not change the list themselves: they raise create and delete request
 * events, then reselect according to what the handlers left in the list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Controllers.Entreprises.InstitutionsFinancieres;
using ZENBELIO.Data.Personnes;
using Commons;


namespace ZENBELIO.Controls.Entreprises.InstitutionsFinancieres
{
    public class ConseillersView
       : UserControl, IConseillersControl, IControl
    {
        private ConseillersController _ConseillersController;
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel2;
        private Panel panel1;
        private ListView _ListConseillers;
        private ColumnHeader _ConseillersCol;
        private FlowLayoutPanel flowLayoutPanel1;
        private DevComponents.DotNetBar.ButtonX _Supprimer;
        private DevComponents.DotNetBar.ButtonX _Ajouter;
        private ZENBELIO.Controls.Personnes.PersonneView _ConseillerView;

        /// <summary>
        /// The controller is created before InitializeComponent but receives this view only as the
        /// last step, once the list and its selection handler exist.
        /// </summary>
        public ConseillersView()
        {
            _ConseillersController = new ConseillersController();
            InitializeComponent();
            _ListConseillers.SelectedIndexChanged += new EventHandler(_ListConseillers_SelectedIndexChanged);
            _ConseillersController.ConseillerFinanciersCtrl = this;
        }
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // The composited style makes Windows paint this control and all its children
                // through one double-buffered pass, which cuts flicker when the nested layout
                // panels repaint.
                cp.ExStyle |= 0x02000000;  // Turn on WS_EX_COMPOSITED
                return cp;
            }
        }
        #region Properties
        public ConseillersController ConseillersController
        {
            get { return _ConseillersController; }
        }
        /// <summary>
        /// Pass-through to the controller's Model; the controller, not this view, decides what a
        /// new collection means for the list.
        /// </summary>
        public ConseillerFinancierCollection Conseillers
        {
            get { return _ConseillersController.Model; }
            set { _ConseillersController.Model = value; }
        }
        #endregion
        #region Public methods
        /// <summary>
        /// ToItem also subscribes to the adviser's name events, so every adviser added here must
        /// later leave through Remove or Clear to be unsubscribed.
        /// </summary>
        public void Add(IConseillerFinancier _Conseiller)
        {
            _ListConseillers.Items.Add(ToItem(_Conseiller));
        }

        /// <summary>
        /// FindConseiller throws ArgumentException for an adviser not in the list, and it does so
        /// before any unhooking, so a failed call leaves the list and subscriptions unchanged.
        /// </summary>
        public void Remove(IConseillerFinancier _Conseiller)
        {
            var li = FindConseiller(_Conseiller);
            UnhookConseiller(_Conseiller);
            _ListConseillers.Items.Remove(li);
        }

        /// <summary>
        /// Unsubscribes through each item's Tag before the items are dropped, then empties the
        /// detail editor explicitly rather than relying on a selection event.
        /// </summary>
        public void Clear()
        {
            foreach (ListViewItem li in _ListConseillers.Items)
                UnhookConseiller((IConseillerFinancier)li.Tag);
            _ListConseillers.Items.Clear();
            _ConseillerView.Personne = null;
            _ConseillerView.Enabled = false;
        }
        #endregion
        #region Events
        public event EventHandler<ConseillerFinancierEventArgs> ConseillerFinancierCreateRequest;
        public event EventHandler<ConseillerFinancierEventArgs> ConseillerFinancierDeleteRequest;
        #endregion
        #region Private methods
        private ListViewItem ToItem(IConseillerFinancier _Conseiller)
        {
            ListViewItem li = new ListViewItem();
            li.Text = _Conseiller.NomPrenom;
            li.Tag = _Conseiller;
            HookConseiller(_Conseiller);
            return li;
        }

        /// <summary>
        /// Matches by reference, because == on interface types compares references, so an equal but
        /// distinct adviser object is not found.
        /// </summary>
        private ListViewItem FindConseiller(IConseillerFinancier _Conseiller)
        {
            foreach (ListViewItem li in _ListConseillers.Items)
                if (li.Tag is IConseillerFinancier && (IConseillerFinancier)li.Tag == _Conseiller)
                    return li;
            throw new ArgumentException("Le Conseiller n'a pas été trouvé dans la liste.", "_Conseiller");
        }

        /// <summary>
        /// Matches the given person against each adviser's Personne property rather than the
        /// adviser itself, because the name-change handlers receive the person as sender.
        /// </summary>
        private ListViewItem FindConseiller(IPersonne _Personne)
        {
            foreach (ListViewItem li in _ListConseillers.Items)
                if (li.Tag is IConseillerFinancier && ((IConseillerFinancier)li.Tag).Personne == _Personne)
                    return li;
            throw new ArgumentException("Le Conseiller n'a pas été trouvé dans la liste.", "_Conseiller");
        }

        private void HookConseiller(IConseillerFinancier _Conseiller)
        {

            _Conseiller.NomChanged += new EventHandler(_Conseiller_NomChanged);
            _Conseiller.PrenomChanged += new EventHandler(_Conseiller_PrenomChanged);
        }

        /// <summary>
        /// Removing a newly built delegate works because delegates for the same method on the same
        /// instance compare equal.
        /// </summary>
        private void UnhookConseiller(IConseillerFinancier _Conseiller)
        {

            _Conseiller.NomChanged -= new EventHandler(_Conseiller_NomChanged);
            _Conseiller.PrenomChanged -= new EventHandler(_Conseiller_PrenomChanged);
        }
        #endregion
        #region Protected methods
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Keeps the single column nearly as wide as the list; for example, a 169-pixel list
            // gets a 165-pixel column.
            _ConseillersCol.Width = _ListConseillers.Width - 4;
        }
        #region GUI Events

        private void _ListConseillers_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the first selected item is edited; with no selection the editor is emptied and
            // disabled.
            if (_ListConseillers.SelectedItems.Count > 0)
            {
                _ConseillerView.Personne = (IConseillerFinancier)_ListConseillers.SelectedItems[0].Tag;
                _ConseillerView.Enabled = true;
            }
            else
            {
                _ConseillerView.Personne = null;
                _ConseillerView.Enabled = false;
            }
        }

        private void _Ajouter_Click(object sender, EventArgs e)
        {
            ConseillerFinancierEventArgs ev = new ConseillerFinancierEventArgs();
            // A create handler reports the new adviser through ev.ConseillerFinancier. It must
            // already have added that adviser to the list, or FindConseiller throws when selecting
            // it.
            ConseillerFinancierCreateRequest.Raise(this, ev);
            _ListConseillers.SelectedIndices.Clear();
            if (ev.ConseillerFinancier != null)
                _ListConseillers.SelectedIndices.Add(_ListConseillers.Items.IndexOf(FindConseiller(ev.ConseillerFinancier)));
        }

        private void _Supprimer_Click(object sender, EventArgs e)
        {
            if (_ListConseillers.SelectedItems.Count > 0)
            {
                IConseillerFinancier _Conseiller = (IConseillerFinancier)_ListConseillers.SelectedItems[0].Tag;
                // The index is taken before the delete request, because the handler is expected to
                // remove the item, after which it can no longer be located.
                int i = _ListConseillers.Items.IndexOf(_ListConseillers.SelectedItems[0]);

                ConseillerFinancierEventArgs ev = new ConseillerFinancierEventArgs();
                ev.ConseillerFinancier = _Conseiller;
                ConseillerFinancierDeleteRequest.Raise(this, ev);

                _ListConseillers.SelectedIndices.Clear();
                // Selects the item before the deleted one, or the first item when the first was
                // deleted; for example, deleting index 3 selects 2, and deleting index 0 selects
                // the new index 0.
                if (_ListConseillers.Items.Count > 0)
                    _ListConseillers.SelectedIndices.Add(i - 1 < 0 ? 0 : i - 1);
            }
        }

        private void _Conseiller_PrenomChanged(object sender, EventArgs e)
        {
            IPersonne _Personne = (IPersonne)sender;
            ListViewItem li = FindConseiller(_Personne);
            li.Text = _Personne.NomPrenom;
        }

        private void _Conseiller_NomChanged(object sender, EventArgs e)
        {
            IPersonne _Personne = (IPersonne)sender;
            ListViewItem li = FindConseiller(_Personne);
            li.Text = _Personne.NomPrenom;
        }
        #endregion
        #endregion
        #region Components
        /// <summary>
        /// Forwards subscriptions straight to the inner person editor, so handlers receive its
        /// events with that editor as sender.
        /// </summary>
        public event EventHandler<ZENBELIO.Controls.Personnes.AppellationEventArgs> AppellationCreateRequest
        {
            add { _ConseillerView.AppellationCreateRequest += value; }
            remove { _ConseillerView.AppellationCreateRequest -= value; }
        }
        public event EventHandler<ZENBELIO.Controls.Personnes.AppellationEventArgs> AppellationEditRequest
        {
            add { _ConseillerView.AppellationEditRequest += value; }
            remove { _ConseillerView.AppellationEditRequest -= value; }
        }
        #endregion
        #region IControl
        bool IControl.Enabled
        {
            get { return this.Enabled; }
            set { this.Enabled = value; }
        }

        /// <summary>
        /// Control.Invoke runs the delegate on the thread that owns this control's window and
        /// returns its result.
        /// </summary>
        object IControl.Invoke(Delegate method)
        {
            return this.Invoke(method);
        }
        #endregion
        #region Designer
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The layout is a fixed 175-pixel left column holding the list above a button strip, next
        /// to a right column filled by the person editor. The strip flows right to left, so
        /// Supprimer sits at the right edge.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.panel1 = new Panel();
            this._ListConseillers = new ListView();
            this._ConseillersCol = new ColumnHeader();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this._Supprimer = new DevComponents.DotNetBar.ButtonX();
            this._Ajouter = new DevComponents.DotNetBar.ButtonX();
            this._ConseillerView = new ZENBELIO.Controls.Personnes.PersonneView();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 175F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this._ConseillerView, 1, 0);
            this.tableLayoutPanel2.Dock = DockStyle.Fill;
            this.tableLayoutPanel2.Location = new Point(0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new Size(494, 431);
            this.tableLayoutPanel2.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.Transparent;
            this.panel1.Controls.Add(this._ListConseillers);
            this.panel1.Controls.Add(this.flowLayoutPanel1);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(169, 425);
            this.panel1.TabIndex = 7;
            // 
            // _ListConseillers
            // 
            this._ListConseillers.Columns.AddRange(new ColumnHeader[] {
            this._ConseillersCol});
            this._ListConseillers.Dock = DockStyle.Fill;
            this._ListConseillers.FullRowSelect = true;
            this._ListConseillers.GridLines = true;
            this._ListConseillers.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this._ListConseillers.HideSelection = false;
            this._ListConseillers.Location = new Point(0, 0);
            this._ListConseillers.Name = "_ListConseillers";
            this._ListConseillers.Size = new Size(169, 395);
            this._ListConseillers.TabIndex = 0;
            this._ListConseillers.UseCompatibleStateImageBehavior = false;
            this._ListConseillers.View = View.Details;
            // 
            // _ConseillersCol
            // 
            this._ConseillersCol.Text = "Conseillers";
            this._ConseillersCol.Width = 151;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this._Supprimer);
            this.flowLayoutPanel1.Controls.Add(this._Ajouter);
            this.flowLayoutPanel1.Dock = DockStyle.Bottom;
            this.flowLayoutPanel1.FlowDirection = FlowDirection.RightToLeft;
            this.flowLayoutPanel1.WrapContents = false;
            this.flowLayoutPanel1.Location = new Point(0, 395);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(169, 30);
            this.flowLayoutPanel1.TabIndex = 7;
            // 
            // _Supprimer
            // 
            this._Supprimer.AccessibleRole = AccessibleRole.PushButton;
            this._Supprimer.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this._Supprimer.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this._Supprimer.Location = new Point(92, 3);
            this._Supprimer.Name = "_Supprimer";
            this._Supprimer.Size = new Size(74, 23);
            this._Supprimer.TabIndex = 6;
            this._Supprimer.Text = "Supprimer";
            this._Supprimer.Click += new EventHandler(this._Supprimer_Click);
            // 
            // _Ajouter
            // 
            this._Ajouter.AccessibleRole = AccessibleRole.PushButton;
            this._Ajouter.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this._Ajouter.Location = new Point(12, 3);
            this._Ajouter.Name = "_Ajouter";
            this._Ajouter.Size = new Size(74, 23);
            this._Ajouter.TabIndex = 5;
            this._Ajouter.Text = "Ajouter";
            this._Ajouter.Click += new EventHandler(this._Ajouter_Click);
            // 
            // _ConseillerView
            // 
            this._ConseillerView.BackColor = Color.Transparent;
            this._ConseillerView.Dock = DockStyle.Fill;
            this._ConseillerView.Location = new Point(179, 4);
            this._ConseillerView.Margin = new Padding(4);
            this._ConseillerView.Name = "_ConseillerView";
            this._ConseillerView.Personne = null;
            this._ConseillerView.Size = new Size(311, 423);
            this._ConseillerView.TabIndex = 8;
            // 
            // ConseillersView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel2);
            this.Name = "ConseillersView";
            this.Size = new Size(494, 431);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
