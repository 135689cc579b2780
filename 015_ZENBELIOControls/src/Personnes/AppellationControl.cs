/*
 * Shows a read-only text box with a drop-down for picking an Appellation from an
 * IAppellationProvider, and asks the host through events to create or edit one. Setting the
 * provider subscribes to its ProviderValuesChanged and rebuilds the drop-down items, each carrying
 * its Appellation in Tag. Clicking an item, assigning the Appellation property and a create result
 * all go through SetAppellation, which stores the value, updates the text and raises
 * AppellationChanged. The setters and the provider callback move onto the UI thread with Invoke
 * before touching the control.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Commons;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Controllers.Personnes;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Controls.Personnes
{
    public partial class AppellationControl :
        UserControl,
        IAppellationControl
    {
        #region Members

        /// <summary>
        /// Current selection, where null shows an empty text; only SetAppellation writes it.
        /// </summary>
        private Appellation _Appelation;
        /// <summary>
        /// Source of the drop-down entries; its ProviderValuesChanged stays subscribed while it is
        /// held here.
        /// </summary>
        private IAppellationProvider _AppellationProvider;

        #endregion

        #region Public properties

        public Appellation Appellation
        {
            get
            {
                return _Appelation;
            }
            set
            {
                // Routed through SetAppellation, so an assignment from any thread updates the text
                // and raises AppellationChanged just like a pick from the list.
                SetAppellation(value);
            }
        }

        public IAppellationProvider AppellationProvider
        {
            get { return _AppellationProvider; }
            set
            {
                SetAppellationProvider(value);
            }
        }

        #endregion

        #region Public events

        public event EventHandler AppellationChanged;

        /// <summary>
        /// Raised by the "+" button; a handler reports the new value by setting Appellation on the
        /// args, and that value is then applied.
        /// </summary>
        public event EventHandler<AppellationEventArgs> CreateRequest;

        /// <summary>
        /// Raised by the second custom button with the current value in the args; afterwards only
        /// the text is reread from that same object, and no replacement is taken from the args.
        /// </summary>
        public event EventHandler<AppellationEventArgs> EditRequest;

        #endregion

        #region Constructor

        public AppellationControl()
        {
            InitializeComponent();
            // Wiring has to follow InitializeComponent because _Control is created there.
            _Control.ButtonCustomClick += _Control_ButtonCustomClick;
            _Control.ButtonCustom2Click += _Control_ButtonCustom2Click;
            _Control.PopupShowing += _Control_PopupShowing;

        }

        #endregion

        #region Private methods

        private void SetAppellation(Appellation appelation)
        {
            // Invoke runs the same call synchronously on the UI thread, and the return stops the
            // body from running a second time on the calling thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() =>
                {
                    SetAppellation(appelation);
                }));
                return;
            }

            _Appelation = appelation;
            if (appelation != null)
            {
                // The text comes from ToString() here, while drop-down entries are first built
                // from Complet.
                _Control.Text = appelation.ToString();
            }
            else
            {
                _Control.Text = string.Empty;
            }
            // Raised on every call, even when the same value is assigned again.
            AppellationChanged.Raise(this);
        }

        private void SetAppellationProvider(IAppellationProvider appellationProvider)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() =>
                 {
                     SetAppellationProvider(appellationProvider);
                 }));
                return;
            }
            // Detach from the old provider first, so its later value changes no longer rebuild
            // this control's list.
            if (_AppellationProvider != null)
            {
                _AppellationProvider.ProviderValuesChanged -= AppellationProviderProviderValuesChanged;
            }
            _AppellationProvider = appellationProvider;
            if (_AppellationProvider != null)
            {
                _AppellationProvider.ProviderValuesChanged += AppellationProviderProviderValuesChanged;
                // Only a non-null provider triggers a rebuild here.
                RefreshDropDown();
            }
        }

        private void RefreshDropDown()
        {
            // Each old item's Click is unhooked before Clear, so discarded items no longer reach
            // _DropDownItem_Click.
            foreach (DevComponents.DotNetBar.BaseItem item in _Control.DropDownItems)
            {
                item.Click -= _DropDownItem_Click;
            }
            _Control.DropDownItems.Clear();
            if (_AppellationProvider != null)
            {
                foreach (var row in _AppellationProvider.Values)
                {
                    // Both the item name and its caption take Complet; Tag keeps the Appellation
                    // itself for the click and popup handlers.
                    var button = new DevComponents.DotNetBar.ButtonItem(row.Complet, row.Complet);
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
            // Each caption is recomputed from the Appellation in Tag whenever the popup opens, so
            // changes to those objects since the list was built show up; this replaces the Complet
            // caption with ToString().
            for (int i = 0; i < _Control.DropDownItems.Count; i++)
            {
                _Control.DropDownItems[i].Text = _Control.DropDownItems[i].Tag.Cast<Appellation>().ToString();
            }
        }

        private void _DropDownItem_Click(object sender, EventArgs e)
        {
            // The sender is a ButtonItem built in RefreshDropDown, whose Tag holds its
            // Appellation.
            var item = sender.Cast<DevComponents.DotNetBar.BaseItem>();
            SetAppellation(item.Tag.Cast<Appellation>());

        }

        private void AppellationProviderProviderValuesChanged(object sender, EventArgs e)
        {
            // Uses the same marshal-then-return pattern as SetAppellation, because RefreshDropDown
            // touches the UI.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() =>
                {
                    AppellationProviderProviderValuesChanged(sender, e);
                }));
                return;
            }
            RefreshDropDown();
        }

        private void _Control_ButtonCustom2Click(object sender, EventArgs e)
        {
            // An edit needs a real value, so both null and Appellation.Empty skip the request.
            if (_Appelation == null)
            {
                return;
            }
            if (_Appelation != Appellation.Empty)
            {
                var args = new AppellationEventArgs();
                args.Appellation = _Appelation;
                EditRequest.Raise(this, args);
                // The text is reread from the same object after the handlers return, so in-place
                // edits appear; AppellationChanged is not raised here.
                _Control.Text = _Appelation.Complet;
            }

        }

        private void _Control_ButtonCustomClick(object sender, EventArgs e)
        {
            // The args start with Appellation set to null, and a handler fills it in to report
            // what it created.
            var args = new AppellationEventArgs();
            CreateRequest.Raise(this, args);
            // Only a result different from Appellation.Empty is applied through SetAppellation.
            if (args.Appellation != Appellation.Empty)
            {
                SetAppellation(args.Appellation);
            }
        }

        #endregion

        /// <summary>
        /// The explicit IControl members forward to the UserControl base, so callers holding the
        /// interface get the standard Enabled and Invoke.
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
