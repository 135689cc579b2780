/*
 * A read-only drop-down text box that shows one chosen person by NomPrenom, lets the user pick
 * another from a provider's list, and lets the host create or edit a person. Setting Personne and
 * picking a drop-down item both go through SetPersonne. It moves the name-change handlers from the
 * old person to the new one, rewrites the text and raises PersonneChanged. Setting
 * PersonneProvider rebuilds the drop-down items, each tagged with its person, and they are rebuilt
 * again whenever the provider reports changed values. The "+" button raises CreateRequest and
 * adopts any person the handler puts in the event args, and the second custom button raises
 * EditRequest for the current person.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Commons.Controls;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Controllers.Personnes;
using ZENBELIO.Data.Personnes;
using Commons;

namespace ZENBELIO.Controls.Personnes
{
    public class PersonneControl : UserControl, IPersonneControl
    {
        #region Fields 

        private IPersonne _Personne;
        private IPersonneProvider _PersonneProvider;

        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.Controls.TextBoxDropDown _Control;

        #endregion

        #region Constructor

        public PersonneControl()
        {
            InitializeComponent();

            // Wired after InitializeComponent because _Control only exists once it has run.
            _Control.ButtonCustomClick += new EventHandler(_Control_ButtonCustomClick);
            _Control.ButtonCustom2Click += new EventHandler(_Control_ButtonCustom2Click);
            _Control.PopupShowing += new EventHandler(_Control_PopupShowing);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Shows or hides the second custom button, the only route to EditRequest.
        /// </summary>
        public bool CanEdit
        {
            get { return _Control.ButtonCustom2.Visible; }
            set { _Control.ButtonCustom2.Visible = value; }
        }
        /// <summary>
        /// Shows or hides the "+" button that raises CreateRequest.
        /// </summary>
        public bool CanAdd
        {
            get { return _Control.ButtonCustom.Visible; }
            set { _Control.ButtonCustom.Visible = value; }
        }
        public IPersonne Personne
        {
            get { return _Personne; }
            set { SetPersonne(value); }
        }
        public IPersonneProvider PersonneProvider
        {
            get { return _PersonneProvider; }
            set { SetPersonneProvider(value); }
        }

        #endregion

        #region Fields management

        /// <summary>
        /// The parameter shadows the field, so "this." marks the stored person. The old person is
        /// unhooked before being replaced, so its later renames no longer touch the text.
        /// PersonneChanged is raised even when the same person is assigned again or when the value
        /// is null.
        /// </summary>
        private void SetPersonne(IPersonne _Personne)
        {
            if (this._Personne != null)
            {
                this._Personne.NomChanged -= _Personne_NomChanged;
                this._Personne.PrenomChanged -= _Personne_PrenomChanged;
                
            }

            this._Personne = _Personne;

            if (this._Personne != null)
            {
                this._Personne.NomChanged += new EventHandler(_Personne_NomChanged);
                this._Personne.PrenomChanged += new EventHandler(_Personne_PrenomChanged);
            }

            SetText();

            PersonneChanged.Raise(this);

        }
        private void SetText()
        {

            // When called off the UI thread, the method re-runs itself through Invoke and returns,
            // so _Control is only touched on its own thread.
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(SetText));
                return;
            }

            if (_Personne != null)
            {
                _Control.Text = _Personne.NomPrenom;
            }
            else
            {
                _Control.Text = string.Empty;
            }
        }
        private void SetPersonneProvider(IPersonneProvider _PersonneProvider)
        {
            if (this._PersonneProvider != null)
            {
                // Removing a fresh delegate works because delegates compare by target and method,
                // not by instance.
                this._PersonneProvider.ProviderValuesChanged -= new EventHandler(_PersonneProvider_ProviderValuesChanged);
            }

            this._PersonneProvider = _PersonneProvider;

            if (this._PersonneProvider != null)
            {
                this._PersonneProvider.ProviderValuesChanged += new EventHandler(_PersonneProvider_ProviderValuesChanged);
            }

            RefreshDropDown();

        }
        private void RefreshDropDown()
        {
            // Click is detached from the old items before Clear, so discarded items keep no link
            // back to this control.
            foreach (BaseItem _Item in _Control.DropDownItems)
            {
                _Item.Click -= new EventHandler(_DropDownItem_Click);
            }

            _Control.DropDownItems.Clear();

            if (_PersonneProvider != null)
            {
                // Items follow the order of the provider's Values, and each item's name and text
                // are both NomPrenom.
                foreach (IPersonne _Value in _PersonneProvider.Values)
                {
                    ButtonItem _Item = new ButtonItem(_Value.NomPrenom, _Value.NomPrenom);

                    _Item.Tag = _Value;

                    _Item.Click += new EventHandler(_DropDownItem_Click);

                    _Control.DropDownItems.Add(_Item);
                }
            }


        }

        #endregion

        #region Events management

        /// <summary>
        /// Each item's text is re-read from its tagged person just before the list opens, because
        /// names may have changed since the list was built.
        /// </summary>
        void _Control_PopupShowing(object sender, EventArgs e)
        {
            for (int i = 0; i < _Control.DropDownItems.Count; i++)
            {
                _Control.DropDownItems[i].Text = _Control.DropDownItems[i].Tag.Cast<IPersonne>().NomPrenom;
            }
        }
        /// <summary>
        /// Only the text is refreshed here, and PersonneChanged is not raised. _Personne is
        /// non-null here because the handler is only attached while a person is set.
        /// </summary>
        void _Personne_PrenomChanged(object sender, EventArgs e)
        {
            _Control.Text = _Personne.NomPrenom;
        }
        void _Personne_NomChanged(object sender, EventArgs e)
        {
            _Control.Text = _Personne.NomPrenom;
        }
        /// <summary>
        /// Routing through SetPersonne moves the name handlers to the chosen person and raises
        /// PersonneChanged.
        /// </summary>
        private void _DropDownItem_Click(object sender, EventArgs e)
        {
            BaseItem _Item = sender.Cast<BaseItem>();
            SetPersonne(_Item.Tag.Cast<IPersonne>());
        }
        private void _PersonneProvider_ProviderValuesChanged(object sender, EventArgs e)
        {
            RefreshDropDown();
        }
        /// <summary>
        /// Does nothing when no person is set. The text is rewritten after raising EditRequest, so
        /// an edit made by the handlers shows even if no name-change event fired.
        /// </summary>
        private void _Control_ButtonCustom2Click(object sender, EventArgs e)
        {
            if (_Personne != null)
            {
                PersonneEventArgs _PersonneEventArgs = new PersonneEventArgs();
                
                _PersonneEventArgs.Personne = _Personne;

                EditRequest.Raise<PersonneEventArgs>(this, _PersonneEventArgs);

                _Control.Text = _Personne.NomPrenom;
            }

        }
        /// <summary>
        /// A handler is expected to fill Personne in the args. If it stays null, the current
        /// selection is kept.
        /// </summary>
        private void _Control_ButtonCustomClick(object sender, EventArgs e)
        {
            PersonneEventArgs _PersonneEventArgs = new PersonneEventArgs();

            CreateRequest.Raise(this, _PersonneEventArgs);

            if (_PersonneEventArgs.Personne != null)
                SetPersonne(_PersonneEventArgs.Personne);
        }
        #endregion

        #region Events

        public event EventHandler PersonneChanged;
        public event EventHandler<PersonneEventArgs> CreateRequest;
        public event EventHandler<PersonneEventArgs> EditRequest;


        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._Control = new DevComponents.DotNetBar.Controls.TextBoxDropDown();
            this.SuspendLayout();
            // 
            // _Control
            // 
            this._Control.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
            this._Control.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.None;
            this._Control.BackgroundStyle.Class = "TextBoxBorder";
            this._Control.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._Control.ButtonCustom.Text = "+";
            this._Control.ButtonCustom.Visible = true;
            this._Control.ButtonCustom2.Visible = true;
            this._Control.ButtonDropDown.Visible = true;
            this._Control.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this._Control.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Control.Location = new System.Drawing.Point(0, 0);
            this._Control.Name = "_Control";
            this._Control.ReadOnly = true;
            this._Control.Size = new System.Drawing.Size(80, 20);
            this._Control.TabIndex = 0;
            this._Control.Text = "";
            this._Control.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            // 
            // PersonneControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._Control);
            this.MaximumSize = new System.Drawing.Size(2000, 20);
            this.MinimumSize = new System.Drawing.Size(80, 20);
            this.Name = "PersonneControl";
            this.Size = new System.Drawing.Size(80, 20);
            this.ResumeLayout(false);
        }

        #endregion

    }

    /// <summary>
    /// Carries a person between this control and its host, starting as null so create handlers can
    /// supply one.
    /// </summary>
    public class PersonneEventArgs : EventArgs
    {
        private IPersonne _Personne;

        public IPersonne Personne
        {
            get { return _Personne; }
            set { _Personne = value; }
        }

        public PersonneEventArgs()
        {
            _Personne = null;
        }
    }
}
