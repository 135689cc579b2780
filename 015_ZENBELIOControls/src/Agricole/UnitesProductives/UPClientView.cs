/*
 * A row editor for one UniteProductiveClient: it shows the unit's TEDF, description, current and
 * previous quantities, yield, unit price and revenue, and writes user edits back to the bound
 * object. ShowData refills every box from the object and holds _AllowChanges false while doing so,
 * so the ValueChanged handlers skip those programmatic updates. Edits to quantity, yield or price
 * then call ShowRevenu to recompute the revenue box, which is ValeurCourant plus the negated stock
 * variation read through ChiffrierManager. With no client bound, double-clicking the Agri or TEDF
 * box opens SelectDialog and raises UPCreated; the delete button raises UPDelete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using Commons;
using System.ComponentModel;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Agricole.UnitesProductives;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;
using DevComponents.DotNetBar;
using DevComponents.Editors;

namespace ZENBELIO.Controls.Agricole.UnitesProductives
{
    /// <summary>
    /// Define a control use to update UniteProductiveClient.
    /// </summary>
    public partial class UPClientView : UserControl
    {
        /// <summary>
        /// Bound client; null means an empty row whose numeric boxes are disabled and whose Agri
        /// and TEDF boxes open the select dialog on double-click.
        /// </summary>
        private UniteProductiveClient _UPClient = null;
        /// <summary>
        /// Guard flag, false while code fills the boxes so ValueChanged handlers ignore
        /// programmatic updates instead of writing them back into the client.
        /// </summary>
        private bool _AllowChanges = false;
        private UPSelectDialog _SelectDialog = null;
        /// <summary>
        /// Selection passed to ListeLignes to pick the stock lines whose details Variation sums.
        /// </summary>
        private const string SelectionAllStocks = "140000";	// toutes les sous-lignes avec no EF 14.0.0.0.0.1

        public UPClientView()
        {
            InitializeComponent();
            // Scaling runs before any data is shown; the description box keeps its width because
            // it is docked to fill the space left by the others.
            this.ScaleControlInternal();

            // Runs before the ValueChanged handlers are attached, so zeroing the boxes writes
            // nothing; with no client yet it also attaches the double-click selection handlers.
            this.ShowData();
            _Courant.ValueChanged += new EventHandler(_Courant_ValueChanged);
            _Precedent.ValueChanged += new EventHandler(_Precedent_ValueChanged);
            _Rendement.ValueChanged += new EventHandler(_Rendement_ValueChanged);
            _Prix.ValueChanged += new EventHandler(_Prix_ValueChanged);
            _Revenu.ValueChanged += new EventHandler(_Revenu_ValueChanged);
            _Courant.KeyDown += new KeyEventHandler(_Control_EnterTabKeyDown);
            _Precedent.KeyDown += new KeyEventHandler(_Control_EnterTabKeyDown);
            _Rendement.KeyDown += new KeyEventHandler(_Control_EnterTabKeyDown);
            _Prix.KeyDown += new KeyEventHandler(_Control_EnterTabKeyDown);
            _Revenu.KeyDown += new KeyEventHandler(_Control_EnterTabKeyDown);
            // Each X button clears the client's own override (ResetValeur, or setting price or
            // yield to null) and redisplays, so ShowData falls back to the unit's default price
            // and yield.
            _Revenu.ButtonCustomClick += new EventHandler(
                (s, e) =>
                {
                    if (_UPClient != null)
                    {
                        _UPClient.ResetValeur();
                        ShowData();
                    }
                });
            _Prix.ButtonCustomClick += new EventHandler(
                (s, e) =>
                {
                    if (_UPClient != null)
                    {
                        _UPClient.PrixUnitaire = null;
                        ShowData();
                    }
                });
            _Rendement.ButtonCustomClick += new EventHandler(
                (s, e) =>
                {
                    if (_UPClient != null)
                    {
                        _UPClient.Rendement = null;
                        ShowData();
                    }
                });
        }

        /// <summary>
        /// Source of the chiffrier read by Variation; while null, Variation returns 0 and the
        /// revenue box shows ValeurCourant alone.
        /// </summary>
        public IChiffrierManager ChiffrierManager { get; set; }

        /// <summary>
        /// Get the UniteProductiveClient
        /// </summary>
        public UniteProductiveClient UPClient
        {
            get { return _UPClient; }
            // Assigning redisplays at once; assigning null empties and disables the row and
            // re-enables double-click selection.
            set { _UPClient = value; this.ShowData(); }
        }

        /// <summary>
        /// Get/Set SelectDialog
        /// </summary>
        public UPSelectDialog SelectDialog
        {
            get { return _SelectDialog; }
            set { _SelectDialog = value; }
        }

        /// <summary>
        /// Define UPEventArgs for events
        /// </summary>
        public class UPEventArgs : EventArgs
        {
            private UniteProductiveClient _UP = null;
            /// <summary>
            /// Gets the UniteProductive
            /// </summary>
            public UniteProductiveClient UP { get { return _UP; } set { _UP = value; } }
        }
        /// <summary>
        /// Gets the Agri width
        /// </summary>
        public int AgriWidth { get { return _Agri.Width; } }
        /// <summary>
        /// Gets the Tedf Width
        /// </summary>
        public int TedfWidth { get { return _Tedf.Width; } }
        /// <summary>
        /// Gets the Description width
        /// </summary>
        public int DescriptionWidth { get { return _Description.Width; } }
        /// <summary>
        /// Gets the Courant width
        /// </summary>
        public int CourantWidth { get { return _Courant.Width; } }
        /// <summary>
        /// These widths include the DPI scaling applied in the constructor.
        /// </summary>
        public int PrecedentWidth { get { return _Precedent.Width; } }
        public int RendementWidth { get { return _Rendement.Width; } }
        public int PrixWidth { get { return _Prix.Width; } }
        public int RevenuWidth { get { return _Revenu.Width; } }

        /// <summary>
        /// Returns an empty list without a manager so GetSousLignes and Variation can chain without
        /// null checks.
        /// </summary>
        protected IEnumerable<ILigne> GetLignes(string selection)
        {
            if (ChiffrierManager == null)
                return new List<ILigne>();
            return new ListeLignes(selection).GetMatchingLignes(this.ChiffrierManager.Chiffrier);
        }

        protected IEnumerable<ISousLigne> GetSousLignes(string selection)
        {
            return this.GetLignes(selection).SelectMany(l => l.SousLignes);
        }

        /// <summary>
        /// Sums VariationAdmissible over every DetailStockAgricole in stock sub-lines whose NoTEDF
        /// starts with the unit's TEDF, then negates it. Example: TEDF "12" matches sub-lines "12"
        /// and "123"; detail variations 150 and -50 total 100, so this returns -100.
        /// </summary>
        private double Variation()
        {
            if (ChiffrierManager == null)
                return 0;
            if (_UPClient == null)
                return 0;
            var totalVariation = GetSousLignes(SelectionAllStocks)
                .Where(sl => sl.NoTEDF.StartsWith(_UPClient.UniteProductive.TEDF))
                .ToList()
                .SelectMany(sl => sl.Details)
                .OfType<DetailStockAgricole>()
                .Aggregate(Montant.Zero, (a, b) => a + b.VariationAdmissible);
            return -1 * totalVariation.Value;
        }

        private void ScaleControlInternal()
        {
            
            using (Graphics graph = this.CreateGraphics())
            {
                // At 144 DPI scale is 1.5, so a 50-pixel Agri box becomes 75 pixels; at 96 DPI
                // sizes stay unchanged, and the int cast drops fractions.
                Single scale = (graph.DpiY / 96);
                _Agri.Height = (int)(_Agri.Height * scale);
                _Tedf.Height = (int)(_Tedf.Height * scale);
                _Description.Height = (int)(_Description.Height * scale);
                _Courant.Height = (int)(_Courant.Height * scale);
                _Precedent.Height = (int)(_Precedent.Height * scale);
                _Rendement.Height = (int)(_Rendement.Height * scale);
                _Prix.Height = (int)(_Prix.Height * scale);
                _Revenu.Height = (int)(_Revenu.Height * scale);
                buttonX1.Height = (int)(buttonX1.Height * scale);
                _Agri.Width = (int)(_Agri.Width * scale);
                _Tedf.Width = (int)(_Tedf.Width * scale);
                _Courant.Width = (int)(_Courant.Width * scale);
                _Precedent.Width = (int)(_Precedent.Width * scale);
                _Rendement.Width = (int)(_Rendement.Width * scale);
                _Prix.Width = (int)(_Prix.Width * scale);
                _Revenu.Width = (int)(_Revenu.Width * scale);
                buttonX1.Width = (int)(buttonX1.Width * scale);
            }
        }


        /// <summary>
        /// Shift focus when Enter or Tab is pressed.
        /// </summary>
        private void _Control_EnterTabKeyDown(object sender, KeyEventArgs e)
        {
            // Moves forward to the next tab stop within nested containers, without wrapping past
            // the last one.
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Tab)
            {
                (sender as Control).SelectNextControl(sender as Control, true, true, false, false);
            }
        }

        /// <summary>
        /// Show data of UniteProductiveClient
        /// </summary>
        private void ShowData()
        {
            // Control values may only be set on the UI thread, so calls from other threads are
            // re-sent there.
            if (this.InvokeRequired) { this.Invoke(new Action(this.ShowData)); return; }
            _AllowChanges = false;

            // Set default
            _Agri.DoubleClick -= new EventHandler(_Selectables_DoubleClick);
            // Both double-click handlers are removed first so that repeated ShowData calls on an
            // empty row, which add them again below, never attach them twice.
            _Tedf.DoubleClick -= new EventHandler(_Selectables_DoubleClick);
            _Agri.Text = string.Empty;
            _Tedf.Text = string.Empty;
            _Description.Text = string.Empty;
            _Courant.Value = 0;
            _Precedent.Value = 0;
            _Rendement.Value = 0;
            _Prix.Value = 0;
            _Revenu.Value = 0;
            
            // Set data
            if (_UPClient != null)
            {
                _Tedf.Text = _UPClient.UniteProductive.TEDF;
                _Description.Text = _UPClient.UniteProductive.Decription;
                _Courant.Value = _UPClient.QuantiteCourant;
                _Precedent.Value = _UPClient.QuantitePrecedent;
                // A yield or price stored on the client overrides the unit's default; null falls
                // back to the unit's value.
                _Rendement.Value = this._UPClient.Rendement ?? this._UPClient.UniteProductive.Rendement;
                _Prix.Value = (this._UPClient.PrixUnitaire ?? this._UPClient.UniteProductive.PrixUnitaire).Value;
                // Same formula as ShowRevenu, so the revenue box always includes the stock
                // variation.
                _Revenu.Value = this._UPClient.ValeurCourant.Value + this.Variation();
            }
            else
            {
                _Agri.DoubleClick += new EventHandler(_Selectables_DoubleClick);
                _Tedf.DoubleClick += new EventHandler(_Selectables_DoubleClick);
            }

            // Enabled
            _Agri.ReadOnly = _Tedf.ReadOnly = _UPClient != null;
            _Description.ReadOnly = true;
            // Numeric boxes are usable only with a client bound, while Agri and TEDF become
            // read-only once bound, so a row is selected only once.
            _Courant.Enabled = _Precedent.Enabled = _Rendement.Enabled = _Prix.Enabled = _Revenu.Enabled = _UPClient != null;
            _AllowChanges = true;
        }

        /// <summary>
        /// Show revenu
        /// </summary>
        private void ShowRevenu()
        {
            // Callers check _UPClient first; the guard stops the revenue update from reaching
            // _Revenu_ValueChanged and being written back.
            _AllowChanges = false;
            _Revenu.Value = _UPClient.ValeurCourant.Value + this.Variation();
            _AllowChanges = true;
        }

        /// <summary>
        /// raised when UPClient is created
        /// </summary>
        public event EventHandler<UPEventArgs> UPCreated;
        /// <summary>
        /// raised when UPClient is deleted
        /// </summary>
        public event EventHandler<UPEventArgs> UPDelete;

        #region UI events

        private void _Selectables_DoubleClick(object sender, EventArgs e)
        {
            // Acts only when a dialog is set, the user confirms, a unit was picked and the row is
            // still empty.
            if (_SelectDialog != null && _SelectDialog.ShowDialog() == DialogResult.OK && _SelectDialog.SelectedUP != null && _UPClient == null)
            {
                _UPClient = new UniteProductiveClient(_SelectDialog.SelectedUP);
                this.ShowData();
                UPEventArgs args = new UPEventArgs();
                args.UP = _UPClient;
                // Subscribers receive the new client so they can keep track of it.
                UPCreated.Raise(this, args);
            }
        }
        private void _Courant_ValueChanged(object sender, EventArgs e)
        {
            if (_UPClient != null && _AllowChanges)
            {
                // Stored as float, so precision beyond float is lost; the revenue is then
                // recomputed.
                _UPClient.QuantiteCourant = (float)(this._Courant.Value);
                this.ShowRevenu();
            }
        }

        private void _Precedent_ValueChanged(object sender, EventArgs e)
        {
            if (_UPClient != null && _AllowChanges)
                _UPClient.QuantitePrecedent = (float)(this._Precedent.Value);
        }

        private void _Rendement_ValueChanged(object sender, EventArgs e)
        {
            if (_UPClient != null && _AllowChanges)
            {
                // Storing the yield turns it into a client override that the X button can clear.
                _UPClient.Rendement = (float)_Rendement.Value;
                this.ShowRevenu();
            }
        }

        private void _Prix_ValueChanged(object sender, EventArgs e)
        {
            if (_UPClient != null && _AllowChanges)
            {
                // The double value passes through float before becoming a Montant.
                _UPClient.PrixUnitaire = (Montant)(float)_Prix.Value;
                this.ShowRevenu();
            }
        }

        private void _Revenu_ValueChanged(object sender, EventArgs e)
        {
            if (_UPClient != null && _AllowChanges)
            {
                // The box shows the unit's value adjusted by the stock variation, so the typed
                // revenue is stored without that adjustment and the box keeps what was typed.
                _UPClient.ValeurCourant = (Montant)(_Revenu.Value - this.Variation());
            }
        }

        /// <summary>
        /// Only raises UPDelete with the bound client; on an empty row the click does nothing.
        /// </summary>
        private void buttonX1_Click(object sender, EventArgs e)
        {
            if (_UPClient != null)
            {
                UPEventArgs args = new UPEventArgs();
                args.UP = _UPClient;
                UPDelete.Raise(this, args);
            }
        }
        #endregion
    }
}
