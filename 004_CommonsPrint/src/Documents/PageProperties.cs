/*
 * Holds per-page settings: margins and orientation, plus header and footer containers. The
 * containers are created once per instance and exposed read-only, so callers fill them rather than
 * replace them.
 */
using System.Drawing.Printing;
using Commons.Print.Elements;

namespace Commons.Print.Documents
{
    public enum PageLayout
    {
        Portrait,
        Landscape,
    }

    public class PageProperties
    {
        public Margins Margins
        {
            get;
            set;
        }

        private ElementContainer _header = new ElementContainer();
        public ElementContainer Header
        {
            get { return _header; }
        }

        private ElementContainer _footer = new ElementContainer();
        public ElementContainer Footer
        {
            get { return _footer; }
        }

        public PageLayout Layout
        {
            get;
            set;
        }
    }
}
