/*
 * Stacks child elements vertically into one printable element that always spans the context width.
 * Add and Replace return the container for chaining. GetHeight sums the children's heights. Print
 * draws each child at the current origin and moves the printer down by that child's height before
 * the next, then restores the printer state.
 */
using System.Collections.Generic;
using System.Linq;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;

namespace Commons.Print.Elements
{
    public class ElementContainer : PrintableElementBase
    {
        #region Fields privés

        private readonly List<IElement> _elements;

        #endregion

        #region Constructeur

        public ElementContainer()
        {
            _elements = new List<IElement>();
        }

        #endregion

        #region Propriétés publiques

        /// <summary>
        /// No null check: a null element fails later, when GetHeight or Print calls into it.
        /// </summary>
        public ElementContainer Add( IElement element )
        {
            _elements.Add( element );
            return this;
        }

        /// <summary>
        /// index must be in 0..Count-1; otherwise the List indexer throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public ElementContainer Replace( int index, IElement element )
        {
            _elements[index] = element;
            return this;
        }

        public bool IsEmpty
        {
            get { return ( _elements.Count == 0 ); }
        }

        public ElementContainer Add( IEnumerable<IElement> elements )
        {
            _elements.AddRange( elements );
            return this;
        }

        #endregion

        #region Surcharges de méthodes (héritées)

        public override int GetWidth( IPrintContext context )
        {
            return context.Width;
        }

        public override int GetHeight( IPrintContext context )
        {
            // An empty container has height 0; e.g. children of 20 and 35 give 55.
            int hauteurTotale = _elements.Aggregate( 0, ( a, b ) => a + b.GetHeight( context ) );
            return hauteurTotale;
        }

        public override void Print( IPrintContext context, IPrinter printer )
        {
            if ( _elements.Count > 0 )
            {
                // Saving the state lets the translations between children be undone afterwards,
                // leaving the caller's origin unchanged.
                object state = printer.SaveState();
                foreach ( IElement element in _elements )
                {
                    element.Print( context, printer );
                    // There is no translation after the last child. The test compares references,
                    // so if the last instance also appears earlier in the list, no translation
                    // follows that earlier occurrence either.
                    if ( ReferenceEquals( element, _elements.LastOrDefault() ) == false )
                    {
                        printer.Translate( 0, element.GetHeight( context ) );
                    }
                }
                printer.RestoreState( state );                
            }
        }

        /// <summary>
        /// The container is never split; null tells the caller so.
        /// </summary>
        public override IElement[] Split( IPrintContext context, int maximumHeight, int pageHeight )
        {
            return null;
        }

        #endregion
    }
}
