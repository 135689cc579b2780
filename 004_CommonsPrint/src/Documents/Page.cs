/*
 * A document page tied to a required master page. The master page supplies the page's number and
 * whether the page counts toward page totals. Adding an element stamps this page onto the element
 * before the base page stores it.
 */
using Commons.Print.Elements;

namespace Commons.Print.Documents
{
    public class Page : PageBase
    {
        private readonly MasterPage _masterPage;
        public MasterPage MasterPage
        {
            get { return _masterPage; }
        }

        public Page(PageProperties pageProperties, MasterPage masterPage)
            : base(pageProperties)
        {
            // The master page cannot be null because PageNumber and CountPage both dereference it.
            if (masterPage == null)
            {
                throw new System.ArgumentNullException("masterPage");
            }

            _masterPage = masterPage;
        }

        public int PageNumber
        {
            get { return MasterPage.PageNumber(this); }
        }

        public override int Add(IElement element)
        {
            // Set before the base Add, so the element already knows its page when it joins the
            // page list and any open repeat section.
            element.Page = this;
            return base.Add(element);
        }

        public bool CountPage
        {
            get { return _masterPage.CountPages; }
        }
    }
}
