/*
 * Hosts one panel filling the control, whose markup text comes from resources, and subscribes to
 * clicks on the links in that markup.
 */
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace ZENBELIO.Controls
{
    public partial class AlphaNumericQuickJump : UserControl
    {
        public AlphaNumericQuickJump()
        {
            InitializeComponent();
            _QuickJump.MarkupLinkClick += new MarkupLinkClickEventHandler(_QuickJump_MarkupLinkClick);
        }

        void _QuickJump_MarkupLinkClick(object sender, MarkupLinkClickEventArgs e)
        {
        }
    }
}
