/*
 * Edits one sale made outside Quebec as a single row holding a province combo box, an amount field
 * and an X button. Assigning Item fills the row from a VenteItem, or clears it and disables the
 * amount when null. Choosing a province in a blank row creates its VenteItem and inserts a new
 * blank row into the same parent. The X button disposes the row.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Agricole;

namespace ZENBELIO.Export.TEDF.Wizard
{
    public partial class VenteHorsQuebecItem : UserControl
    {
        private VenteItem _Item;

        public VenteItem Item
        {
            get { return _Item; }
            set { this.SetItem(value); }
        }

        public VenteHorsQuebecItem()
        {
            InitializeComponent();
            // Rows docked to the top stack one under another in their parent.
            this.Dock = DockStyle.Top;
        }

        private void SetItem(VenteItem _item)
        {
            this._Item = _item;
            if (_Item == null)
            {
                _Province.Text = "";
                _Montant.Montant = ZENBELIO.Data.Types.Montant.Zero;
                _Montant.Enabled = false;
            }
            else
            {
                // Picks the first list entry that starts with the stored province code; if none
                // matches, the text becomes empty.
                _Province.Text = _Province.Items.OfType<string>().FirstOrDefault(s => s.StartsWith(_Item.Province));
                _Montant.Montant = _Item.Montant;
                _Montant.Enabled = true;
            }
        }

        private void _Province_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_Item == null)
            {
                // Only a blank row reaches this branch, so each row adds at most one new blank
                // row, the first time a province is chosen in it.
                _Item = new VenteItem();
                _Montant.Enabled = true;

                var next = new VenteHorsQuebecItem();
                Parent.Controls.Add(next);
                Parent.Controls.SetChildIndex(next, 0);
            }
            // The code is the text before " - ": "IPE - Ile-du-Prince-Édouard" has its first
            // hyphen at index 4, so Substring(0, 3) gives "IPE".
            _Item.Province = _Province.Text.Substring(0, _Province.Text.IndexOf("-") - 1);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Disposing a control also takes it out of its parent's Controls, which removes the
            // row.
            this.Dispose();
        }
    }
}
