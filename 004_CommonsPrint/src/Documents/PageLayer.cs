using Commons.Print.Elements;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;

namespace Commons.Print.Documents
{
    /// <summary>
    /// An element drawn over the whole sheet of chosen pages: the pages not counted in the
    /// numbering (title pages) and/or the counted ones.
    /// </summary>
    public class PageLayer : ILayer
    {
        private readonly IElement element;
        private readonly bool onUncountedPages;
        private readonly bool onCountedPages;

        public PageLayer(IElement element, bool onUncountedPages, bool onCountedPages)
        {
            this.element = element;
            this.onUncountedPages = onUncountedPages;
            this.onCountedPages = onCountedPages;
        }

        public IElement Element
        {
            get { return element; }
        }

        public void Print(IPrintContext context, IPrinter printer)
        {
            bool counted = context.CurrentPage == null || context.CurrentPage.CountPage;
            if (counted ? onCountedPages : onUncountedPages)
            {
                element.Print(context, printer);
            }
        }
    }
}
