/*
 * Fixed header row whose Nom, NAS, Retraits and Parts labels line up with AssocieItemView's
 * columns.
 */
using System.Windows.Forms;

namespace ZENBELIO.Controls.Entreprises.Clients.Proprietaires
{
    public partial class AssocieHeader : UserControl
    {
        #region constructors
        
        public AssocieHeader()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
