/*
 * Region input that wraps one TextBoxDropDown. For CA and US address types it shows a read-only
 * list built from the matching provider, and each item's Tag holds the provider value for that
 * name. For Autre it becomes a free-text box with no drop-down button. Picking an item passes its
 * Tag to SetRegionName, which stores the value, shows its display name and raises RegionChanged.
 * Every setter re-invokes itself on the thread that owns _Control. RebuildDropDown and
 * SetRegionName read the provider for the current type, so that provider needs to be set before
 * AdresseType is switched to CA or US.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ZENBELIO.Data.Controllers.Common;
using ZENBELIO.Data.Coordonnees.Adresses;
using ZENBELIO.Data.Controllers.Coordonnees;
using ZENBELIO.Data;
using Commons;
using DevComponents.DotNetBar;


namespace ZENBELIO.Controls.Coordonnees
{
    public class RegionControl : UserControl, IRegionControl
    {
        /// <summary>
        /// Last non-null value given to SetRegionName: an item Tag for CA or US, or any object
        /// whose ToString is shown for Autre. It is null after a null value clears it.
        /// </summary>
        private Object _RegionName;

        private AdresseType _AdresseType;

        private ProvincesCanadienneProvider _ProvincesCanadienneProvider;
        private EtatsEtatsUnisProvider _EtatsEtatsUnisProvider;

        private System.ComponentModel.IContainer components = null;
        private DevComponents.DotNetBar.Controls.TextBoxDropDown _Control;


        #region Propriétés

        public ProvincesCanadienneProvider ProvincesCanadienneProvider
        {
            get { return _ProvincesCanadienneProvider; }
            set { SetProvincesCanadienneProvider(value); }
        }

        public EtatsEtatsUnisProvider EtatsEtatsUnisProvider
        {
            get { return _EtatsEtatsUnisProvider; }
            set { SetEtatsEtatsUnisProvider(value); }
        }

        public Object RegionName
        {
            get { return _RegionName; }
            set { SetRegionName(value); }
        }

        public AdresseType AdresseType
        {
            get { return _AdresseType; }
            set { SetAdresseType(value); }
        }

        #endregion

        #region  Evénements
        /// <summary>
        /// Raised only when SetRegionName receives a non-null value. Clearing with null does not
        /// raise it.
        /// </summary>
        public event EventHandler RegionChanged;
        #endregion

        public RegionControl()
        {
            InitializeComponent();
            _Control.PopupShowing += _Control_PopupShowing;
        }

        /// <summary>
        /// Unhooks ProviderNamesChanged from the old provider before hooking the new one, so a
        /// replaced provider no longer triggers rebuilds. The list is rebuilt only when the current
        /// type is CA, the type that uses this provider.
        /// </summary>
        private void SetProvincesCanadienneProvider(ProvincesCanadienneProvider provincesCanadienneProvider)
        {
            if (this._Control.InvokeRequired)
            {
                // Runs the same method again on the UI thread. The return stops the rest from also
                // running on the calling thread.
                this._Control.Invoke(new Action(()=>SetProvincesCanadienneProvider(provincesCanadienneProvider)));
                return;
            }
            if (_ProvincesCanadienneProvider != null)
            {
                _ProvincesCanadienneProvider.ProviderNamesChanged -= _ProvincesCanadienneProvider_ProviderNamesChanged;
            }

            _ProvincesCanadienneProvider = provincesCanadienneProvider;

            if (_ProvincesCanadienneProvider != null)
            {
                provincesCanadienneProvider.ProviderNamesChanged += _ProvincesCanadienneProvider_ProviderNamesChanged;
            }

            if (_AdresseType == AdresseType.CA)
            {
                RebuildDropDown();
            }
        }
        /// <summary>
        /// Same pattern as the Canadian setter, but it rebuilds only when the current type is US.
        /// </summary>
        private void SetEtatsEtatsUnisProvider(EtatsEtatsUnisProvider etatsEtatsUnisProvider)
        {
            if (this._Control.InvokeRequired)
            {
                this._Control.Invoke(new Action(() => SetEtatsEtatsUnisProvider(etatsEtatsUnisProvider)));
                return;
            }
            if (_EtatsEtatsUnisProvider != null)
            {
                _EtatsEtatsUnisProvider.ProviderNamesChanged -= _EtatsEtatsUnisProvider_ProviderNamesChanged;
            }

            _EtatsEtatsUnisProvider = etatsEtatsUnisProvider;

            if (_EtatsEtatsUnisProvider != null)
            {
                etatsEtatsUnisProvider.ProviderNamesChanged += _EtatsEtatsUnisProvider_ProviderNamesChanged;
            }

            if (_AdresseType == AdresseType.US)
            {
                RebuildDropDown();
            }
        }
        /// <summary>
        /// Always rebuilds the list, even when the type is unchanged. It leaves _RegionName and the
        /// displayed text as they were.
        /// </summary>
        private void SetAdresseType(AdresseType adresseType)
        {
            if (this._Control.InvokeRequired)
            {
                this._Control.Invoke(new Action(() => SetAdresseType(adresseType)));
                return;
            }
            _AdresseType = adresseType;

            RebuildDropDown();
        }

        /// <summary>
        /// A null value empties the text and the field without raising RegionChanged. A non-null
        /// value is stored first and then shown according to the current AdresseType.
        /// </summary>
        public void SetRegionName(Object regionName)
        {
            if (this._Control.InvokeRequired)
            {
                this._Control.Invoke(new Action(() => SetRegionName(regionName)));
                return;
            }
            if (regionName!=null)
            {
                _RegionName = regionName;
                switch (_AdresseType)
                {
                    case AdresseType.CA:
                        _Control.Text = ProvincesCanadienneProvider.GetName(ObjectUtils.Cast<Provinces_Canadienne>(_RegionName));
                        break;
                    case AdresseType.US:
                        _Control.Text = EtatsEtatsUnisProvider.GetName(ObjectUtils.Cast<Etats_EtatsUnis>(_RegionName));
                        break;
                    case AdresseType.Autre:
                        _Control.Text = _RegionName.ToString();
                        break;
                    default:
                        // For any other AdresseType value, the text is left unchanged, but the
                        // value is still stored and RegionChanged is still raised.
                        break;
                }
                RegionChanged.Raise(this);
            }
            else
            {
                _Control.Text = string.Empty;
                _RegionName = null;
            }
        }

        private void RebuildDropDown()
        {
            // Detaches every old item's Click handler before clearing, so that discarded items no
            // longer call _Item_Click.
            foreach (BaseItem item in _Control.DropDownItems)
            {
                item.Click -= _Item_Click;
            }

            _Control.DropDownItems.Clear();

            switch (_AdresseType)
            {
                case AdresseType.CA:
                    _Control.ButtonDropDown.Visible = true;
                    _Control.ReadOnly = true;
                    // Each item's name and text are the provider name, and its Tag is the
                    // provider's value for that name. ReadOnly forces the user to pick from this
                    // list.
                    foreach (string name in _ProvincesCanadienneProvider.Names)
                    {
                        var item = new ButtonItem(name, name);
                        item.Tag = _ProvincesCanadienneProvider.GetValue(name);
                        item.Click += _Item_Click;
                        _Control.DropDownItems.Add(item);
                    }
                    break;
                case AdresseType.US:
                    _Control.ButtonDropDown.Visible = true;
                    _Control.ReadOnly = true;
                    foreach (string name in _EtatsEtatsUnisProvider.Names)
                    {
                        var item = new ButtonItem(name, name);
                        item.Tag = _EtatsEtatsUnisProvider.GetValue(name);
                        item.Click += _Item_Click;
                        _Control.DropDownItems.Add(item);
                    }
                    break;
                case AdresseType.Autre:
                    // Hides the button and allows typing. Text typed here is not written back to
                    // RegionName by this class.
                    _Control.DropDownItems.Clear();
                    _Control.ButtonDropDown.Visible = false;
                    _Control.ReadOnly = false;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Before the list opens, it re-reads each item's text from its Tag through the provider.
        /// Renamed entries show their current name, while the count and order of items stay as
        /// built.
        /// </summary>
        private void _Control_PopupShowing(object sender, EventArgs e)
        {
            if (_AdresseType == AdresseType.CA)
            {
                for (var i = 0; i < _Control.DropDownItems.Count; i++)
                {
                        string str = ProvincesCanadienneProvider.GetName(ObjectUtils.Cast<Provinces_Canadienne>(_Control.DropDownItems[i].Tag));
               
                    _Control.DropDownItems[i].Text = str;
                }
            }
            else if (_AdresseType == AdresseType.US)
            {
                for (var i = 0; i < _Control.DropDownItems.Count; i++)
                {
                    _Control.DropDownItems[i].Text = EtatsEtatsUnisProvider.GetName(ObjectUtils.Cast<Etats_EtatsUnis>(_Control.DropDownItems[i].Tag));
                }
            }
        }

        /// <summary>
        /// Rebuilds for the current AdresseType, whatever it is, so a name change from either
        /// provider refills the list, including when the current type is Autre.
        /// </summary>
        private void _EtatsEtatsUnisProvider_ProviderNamesChanged(object sender, EnumDisplayNameEventArgs<Etats_EtatsUnis> e)
        {
            RebuildDropDown();
        }
        private void _ProvincesCanadienneProvider_ProviderNamesChanged(object sender, EnumDisplayNameEventArgs<Provinces_Canadienne> e)
        {
            RebuildDropDown();
        }
        /// <summary>
        /// The sender is the clicked item, and its Tag is the value that RebuildDropDown assigned
        /// to it.
        /// </summary>
        private void _Item_Click(object sender, EventArgs e)
        {
            var item = ObjectUtils.Cast<BaseItem>(sender);
            SetRegionName(item.Tag);
        }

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
            this._Control.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this._Control.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Control.Location = new System.Drawing.Point(0, 0);
            this._Control.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this._Control.Name = "_Control";
            this._Control.Size = new System.Drawing.Size(107, 25);
            this._Control.TabIndex = 0;
            this._Control.Text = "";
            this._Control.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            // 
            // RegionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._Control);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.MinimumSize = new System.Drawing.Size(13, 25);
            this.Name = "RegionControl";
            this.Size = new System.Drawing.Size(107, 25);
            this.ResumeLayout(false);
        }
    }
}
