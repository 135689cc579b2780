/*
 * Redirects design-time editing into the Document's content panel, which becomes a nested design
 * surface named Content, while the Document itself refuses children.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;


namespace Commons.Controls
{
    public class DocumentDesigner : ScrollableControlDesigner
    {
        Document document;

        public DocumentDesigner() : base() {}

        public override void Initialize(IComponent component) {
            base.Initialize(component);
            document = component as Document;
            EnableDesignMode(document.Content, "Content");
        }

        public override bool CanParent(Control control) {
            return false;
        }

        /// <summary>
        /// New components dropped on the Document are parented to the content panel.
        /// </summary>
        protected override Control GetParentForComponent(IComponent component)
        {
            return document.Content;
        }
    }
}
