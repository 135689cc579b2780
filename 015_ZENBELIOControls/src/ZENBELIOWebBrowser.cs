/*
 * Wraps a docked WebBrowser and exposes its address as a string, which is empty when no address is
 * set.
 */
using System;
using System.Windows.Forms;

namespace ZENBELIO.Controls
{
    public partial class ZENBELIOWebBrowser : UserControl
    {
        public string Url
        {
            get { return _WebBrowser.Url == null ? string.Empty : _WebBrowser.Url.ToString(); }
            // new Uri throws for null or for a string that is not an absolute URI.
            set { _WebBrowser.Url = new Uri(value); }
        }
        public ZENBELIOWebBrowser()
        {
            InitializeComponent();
        }
    }
}
