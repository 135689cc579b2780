/*
 * Base user control with a rounded, docked background panel.
 */
using System.Windows.Forms;

namespace ZENBELIO.Controls.Chiffrier.Regularisations {
	public partial class EcritureBaseControl : UserControl {
		public EcritureBaseControl() {
			InitializeComponent();
		}
	}
}
