using System.Drawing;
using System.Windows.Forms;
using Commons.FormManagement.Action;

namespace Commons.FormManagement.Menu
{
    /// <summary>
    /// Menu item that executes a FormAction when clicked.
    /// </summary>
    public class FormActionMenuItem : ToolStripMenuItem
    {
        public FormActionMenuItem(string text, Image image, FormAction action)
            : base(text, image, action)
        {
        }
    }
}
