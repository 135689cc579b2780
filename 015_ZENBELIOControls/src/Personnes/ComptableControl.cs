/*
 * Shows a read-only drop-down text box for choosing an IComptable from an IComptableProvider, and
 * asks the host through events to create or edit one. Items built in RefreshDropDown carry their
 * IComptable in Tag. Clicking an item, assigning the Comptable property and a create result all go
 * through SetComptable, which moves the NomChanged and PrenomChanged subscriptions to the new
 * value, shows its NomPrenom and raises ComptableChanged. While a comptable is held, its name
 * events keep the text current. The provider setter rebuilds the list on every assignment,
 * including null.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Commons;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Data.Controllers.Personnes;
using ZENBELIO.Data.Controllers;

namespace ZENBELIO.Controls.Personnes
{
    public partial class ComptableControl :
        UserControl,
        IComptableControl
    {
        #region Members

        /// <summary>
        /// Current selection; while it is non-null, this control listens to its NomChanged and
        /// PrenomChanged.
        /// </summary>
        private IComptable _Comptable;
        /// <summary>
        /// Drop-down source; its ProviderValuesChanged rebuilds the item list.
        /// </summary>
        private IComptableProvider _ComptableProvider;

        #endregion

        #region Public properties

        public IComptable Comptable
        {
            get
            {
                return _Comptable;
            }
            set
            {
                SetComptable(value);
            }
        }

        public IComptableProvider ComptableProvider
        {
            get { return _ComptableProvider; }
            set
            {
                SetComptableProvider(value);
            }
        }

        #endregion

        #region Public events

        public event EventHandler ComptableChanged;

        /// <summary>
        /// A handler reports a created value through the Comptable on the args, and it is applied
        /// only when non-null.
        /// </summary>
        public event EventHandler<ComptableEventArgs> CreateRequest;

        /// <summary>
        /// Carries the current Comptable; afterwards the text is reread from that same object.
        /// </summary>
        public event EventHandler<ComptableEventArgs> EditRequest;

        #endregion

        #region Constructor

        public ComptableControl()
        {
            InitializeComponent();
            _Control.ButtonCustomClick += _Control_ButtonCustomClick;
            _Control.ButtonCustom2Click += _Control_ButtonCustom2Click;
            _Control.PopupShowing += _Control_PopupShowing;

        }

        #endregion

        #region Private methods

        /// <summary>
        /// The parameter shares the field's name, so the field is reached as this._Comptable and
        /// the bare name means the new value.
        /// </summary>
        private void SetComptable(IComptable _Comptable)
        {
            // Marshals to the UI thread synchronously, then returns so the body runs only once.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    SetComptable(_Comptable);
                }));
                return;
            }
            // Detach from the previous comptable before replacing it, otherwise its name changes
            // would keep overwriting the text.
            if (this._Comptable != null)
            {
                this._Comptable.NomChanged -= _Comptable_NomChanged;
                this._Comptable.PrenomChanged -= _Comptable_PrenomChanged;
            }
            this._Comptable = _Comptable;
            if (this._Comptable != null)
            {
                this._Comptable.NomChanged += _Comptable_NomChanged;
                this._Comptable.PrenomChanged += _Comptable_PrenomChanged;
                _Control.Text = this._Comptable.NomPrenom;
            }
            else
            {
                _Control.Text = string.Empty;
            }
            // Raised on each call, including for the same object or for null.
            ComptableChanged.Raise(this);
        }

        private void SetComptableProvider(IComptableProvider _ComptableProvider)
        {
            if (this._ComptableProvider != null)
            {
                this._ComptableProvider.ProviderValuesChanged -= _ComptableProvider_ProviderValuesChanged;
            }
            this._ComptableProvider = _ComptableProvider;
            if (this._ComptableProvider != null)
            {
                this._ComptableProvider.ProviderValuesChanged += _ComptableProvider_ProviderValuesChanged;
            }
            // The list is rebuilt on every assignment, so setting null leaves it empty.
            RefreshDropDown();
        }

        private void RefreshDropDown()
        {
            // Each old item is unhooked before Clear, so discarded items stop calling
            // _DropDownItem_Click.
            foreach (DevComponents.DotNetBar.BaseItem item in _Control.DropDownItems)
            {
                item.Click -= _DropDownItem_Click;
            }
            _Control.DropDownItems.Clear();
            if (_ComptableProvider != null)
            {
                foreach (var row in _ComptableProvider.Values)
                {
                    // NomPrenom serves as both the item name and its caption; Tag keeps the
                    // IComptable for clicks and for the popup refresh.
                    var button = new DevComponents.DotNetBar.ButtonItem(row.NomPrenom, row.NomPrenom);
                    button.Tag = row;
                    button.Click += _DropDownItem_Click;
                    _Control.DropDownItems.Add(button);
                }
            }
        }

        #endregion

        #region control events

        private void _Control_PopupShowing(object sender, EventArgs e)
        {
            for (int i = 0; i < _Control.DropDownItems.Count; i++)
            {
                // Captions are recomputed when the popup opens, so name changes made to listed
                // comptables after the list was built appear.
                _Control.DropDownItems[i].Text = _Control.DropDownItems[i].Tag.Cast<IComptable>().NomPrenom;
            }
        }

        /// <summary>
        /// Both name handlers read the field, which SetComptable has already switched to the object
        /// raising these events.
        /// </summary>
        private void _Comptable_PrenomChanged(object sender, EventArgs e)
        {
            _Control.Text = _Comptable.NomPrenom;
        }

        private void _Comptable_NomChanged(object sender, EventArgs e)
        {
            _Control.Text = _Comptable.NomPrenom;
        }

        private void _DropDownItem_Click(object sender, EventArgs e)
        {
            var item = sender.Cast<DevComponents.DotNetBar.BaseItem>();
            // Tag holds the IComptable assigned in RefreshDropDown.
            SetComptable(item.Tag.Cast<IComptable>());

        }

        private void _ComptableProvider_ProviderValuesChanged(object sender, EventArgs e)
        {
            RefreshDropDown();
        }

        private void _Control_ButtonCustom2Click(object sender, EventArgs e)
        {
            // An edit is raised only while a comptable is held.
            if (_Comptable != null)
            {
                var args = new ComptableEventArgs();
                args.Comptable = _Comptable;
                EditRequest.Raise(this, args);
                // The text is reread from the held object after the handlers return;
                // ComptableChanged is not raised here.
                _Control.Text = _Comptable.NomPrenom;
            }

        }

        private void _Control_ButtonCustomClick(object sender, EventArgs e)
        {
            var args = new ComptableEventArgs();
            CreateRequest.Raise(this, args);
            // A create result is applied only when a handler left a non-null Comptable on the
            // args.
            if (args.Comptable != null)
            {
                SetComptable(args.Comptable);
            }
        }


        #endregion

        /// <summary>
        /// The explicit IControl members forward to the UserControl base for callers holding the
        /// interface.
        /// </summary>
        bool IControl.Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
            }
        }

        object IControl.Invoke(Delegate method)
        {
            return base.Invoke(method);
        }
    }
}
