/*
 * Keeps an ordered list of elements for one page and tracks sections of elements that can repeat
 * across pages. Elements added between StartPageRepeatElements and EndPageRepeatElements also go
 * into a pending repeat section. Ending it pushes that section onto a stack, which a page built
 * from a previous page shares by reference. Each stored element records the completed section on
 * top of the stack when it was added. A section yields its parent's elements before its own.
 * Enumerating the page yields the bare elements in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commons.Print.Elements;

namespace Commons.Print.Documents
{
    public abstract class PageBase : IEnumerable<IElement>
    {
        private readonly PageProperties _pageProperties;
        public PageProperties PageProperties
        {
            get { return _pageProperties; }
        }

        private readonly List<PageElement> _elements;
        protected List<PageElement> Elements
        {
            get { return _elements; }
        }

        /// <summary>
        /// Pairs an element with the completed repeat section that was on top of the stack when it
        /// was added; that section is null if the stack was empty.
        /// </summary>
        protected class PageElement
        {
            private readonly IElement _element;
            private readonly PageRepeatElements _pageRepeatElements;

            public PageElement(IElement element, PageRepeatElements pageRepeatElements)
            {
                if (element == null)
                {
                    throw new ArgumentNullException("element");
                }

                _element = element;
                _pageRepeatElements = pageRepeatElements;
            }

            public IElement Element
            {
                get { return _element; }
            }

            public PageRepeatElements PageRepeat
            {
                get { return _pageRepeatElements; }
            }
        }

        /// <summary>
        /// A link in a chain of repeat sections: its parent is the completed section that was on
        /// top of the stack when this one was started, or null.
        /// </summary>
        protected class PageRepeatElements
        {
            private readonly PageRepeatElements _parent;
            private readonly List<PageElement> _elements;

            public PageRepeatElements(PageRepeatElements parent)
            {
                _parent = parent;
                _elements = new List<PageElement>();
            }

            public void Add(PageElement pageElement)
            {
                _elements.Add(pageElement);
            }

            public IEnumerable<PageElement> Elements
            {
                get
                {
                    // Parent elements come first, recursively, so for a chain A then B, B yields
                    // A's elements and then its own.
                    if (_parent != null)
                    {
                        foreach (var element in _parent.Elements)
                        {
                            yield return element;
                        }
                    }

                    foreach (var element in _elements)
                    {
                        yield return element;
                    }
                }
            }
        }

        /// <summary>
        /// Completed repeat sections with the newest on top; the same stack object is reused by
        /// pages constructed from a previous page.
        /// </summary>
        private readonly Stack<PageRepeatElements> _pageRepeatElements;
        /// <summary>
        /// The section being filled between a Start and an End call, or null when none is open.
        /// </summary>
        private PageRepeatElements _currentPageRepeatElement;

        protected PageBase(PageProperties pageProperties) :
            this(pageProperties, null)
        {
        }

        protected PageBase(PageProperties pageProperties, PageBase previousPageBase)
        {
            _pageProperties = pageProperties;
            _elements = new List<PageElement>();

            // Taking the previous page's stack object means pushes, pops and clears on either page
            // affect both; the open-section reference is only copied, so nulling it on one page
            // leaves the other's field set.
            if (previousPageBase != null)
            {
                _pageRepeatElements = previousPageBase._pageRepeatElements;
                _currentPageRepeatElement = previousPageBase._currentPageRepeatElement;
            }
            else
            {
                _pageRepeatElements = new Stack<PageRepeatElements>();
            }
        }

        public virtual void Insert(int index, IElement element)
        {
            // The parent is the top of the completed stack, not the open section, so an element
            // added while a section is open links to the section completed before it.
            var pageElement = new PageElement(element, GetParentPageRepeatElement());
            // The index follows List.Insert rules: from 0 up to the current count, inclusive.
            _elements.Insert(index, pageElement);

            if (_currentPageRepeatElement != null)
            {
                // The open section always appends, whatever the index, so its order can differ
                // from the page order.
                _currentPageRepeatElement.Add(pageElement);
            }
        }

        public virtual int Add(IElement element)
        {
            var pageElement = new PageElement(element, GetParentPageRepeatElement());
            _elements.Add(pageElement);

            if (_currentPageRepeatElement != null)
            {
                _currentPageRepeatElement.Add(pageElement);
            }

            // Returns the new element's position; for example, the first element added returns 0.
            return _elements.Count - 1;
        }

        public void StartPageRepeatElements()
        {
            // Sections cannot nest while open: a second Start before End throws.
            if (_currentPageRepeatElement != null)
            {
                throw new InvalidOperationException("Une section d'éléments répétables est déjà débutée");
            }

            // Linking to the last completed section makes this section's Elements include the
            // earlier repeat content too.
            _currentPageRepeatElement = new PageRepeatElements(GetParentPageRepeatElement());
        }

        private PageRepeatElements GetParentPageRepeatElement()
        {
            if (_pageRepeatElements.Count > 0)
            {
                return _pageRepeatElements.Peek();
            }

            return null;
        }

        public void EndPageRepeatElements()
        {
            if (_currentPageRepeatElement == null)
            {
                throw new InvalidOperationException("Aucune section d'éléments répétables n'est débutée");
            }

            // Only after End does the section become the parent for later elements and sections.
            _pageRepeatElements.Push(_currentPageRepeatElement);
            _currentPageRepeatElement = null;
        }

        public void RemoveLatestPageRepeatElements()
        {
            // Stack.Pop throws InvalidOperationException when no completed section remains.
            _pageRepeatElements.Pop();
        }

        public void ClearPageRepeatElements()
        {
            // Drops the open section and every completed one; because the stack may be shared, the
            // clear is seen by every page holding it.
            _currentPageRepeatElement = null;
            _pageRepeatElements.Clear();
        }

        #region IEnumerable<IElement> Members

        public IEnumerator<IElement> GetEnumerator()
        {
            // Yields only the elements, without their repeat links, in list order including
            // inserted positions.
            return _elements.Select(e => e.Element).GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
