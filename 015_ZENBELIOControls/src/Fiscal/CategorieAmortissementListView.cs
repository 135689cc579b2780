/*
 * Shows a vertical, scrollable, non-wrapping list of CategorieAmortissementView controls, one per
 * assigned item; reading the list returns each child view's CategorieAmortissement in display
 * order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZENBELIO.Data.Fiscal;

namespace ZENBELIO.Controls.Fiscal {
	public partial class CategorieAmortissementListView : UserControl {
		public CategorieAmortissementListView() {
			InitializeComponent();
		}

		public IEnumerable<CategorieAmortissement> CategorieAmortissementList
		{
			get {
				return this.flowLayoutPanel1.Controls.Cast<CategorieAmortissementView>().Select( c => c.CategorieAmortissement );
			}
			set {
				// The children are copied to an array before Clear because Clear only detaches
				// them; each old view is then disposed explicitly to release its resources.
				Control[] oldViews = this.flowLayoutPanel1.Controls.Cast<Control>().ToArray();
				this.flowLayoutPanel1.Controls.Clear();
				foreach ( Control oldView in oldViews ) oldView.Dispose();
				this.flowLayoutPanel1.Controls.AddRange( value.Select( c => new CategorieAmortissementView{ CategorieAmortissement = c } ).ToArray() );
			}
		}
	}
}
