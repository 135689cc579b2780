/*
 * Describes the four border lines of a rectangular element and draws them through an IPrinter.
 * ElementBorders holds one BorderSide per edge, and each BorderSide bundles a style, a weight, a
 * colour and a Pen built from them. The pen is rebuilt whenever the weight or colour changes. Both
 * types expose static presets created in their static constructors and marked Locked, so shared
 * instances such as DefaultNoneAllSides reject every setter with InvalidOperationException and a
 * new instance is needed to customise. Printing draws each non-None side as a line along the
 * rectangle edge, plus a second, offset line outside it for Double sides.
 */
using System;
using System.Drawing;
using Commons.Print.Printers;

namespace Commons.Print.Elements
{
    public class ElementBorders
    {
        #region Fields

        /// <summary>
        /// Shared, locked presets, safe to hand to many elements at once because their sides cannot
        /// be reassigned.
        /// </summary>
        public static ElementBorders DefaultNoneAllSides { get; private set; }

        public static ElementBorders DefaultSingleThinAllSides { get; private set; }

        public static ElementBorders DefaultSingleNormalAllSides { get; private set; }

        public static ElementBorders DefaultSingleBoldAllSides { get; private set; }

        /// <summary>
        /// Side objects may be shared with other instances: the single-side constructor puts one
        /// object on all four edges, and the presets reuse the static BorderSide presets.
        /// </summary>
        private BorderSide top;

        private BorderSide bottom;

        private BorderSide left;

        private BorderSide right;

        #endregion

        #region Public properties

        public BorderSide Top
        {
            get { return top; }
            set
            {
                // Locked only blocks replacing the side reference. The BorderSide object itself is
                // guarded by its own Locked flag, so an unlocked side held here can still be
                // edited through its properties.
                if ( Locked )
                    throw new InvalidOperationException( "La bordure ne peut pas être changée" );

                top = value;
            }
        }

        public BorderSide Bottom
        {
            get { return bottom; }
            set
            {
                if ( Locked )
                    throw new InvalidOperationException( "La bordure ne peut pas être changée" );

                bottom = value;
            }
        }

        public BorderSide Left
        {
            get { return left; }
            set
            {
                if ( Locked )
                    throw new InvalidOperationException( "La bordure ne peut pas être changée" );

                left = value;
            }
        }

        public BorderSide Right
        {
            get { return right; }
            set
            {
                if ( Locked )
                    throw new InvalidOperationException( "La bordure ne peut pas être changée" );

                right = value;
            }
        }

        #endregion

        #region Internal properties

        /// <summary>
        /// Internal, so only this assembly can freeze an instance; the static constructor sets it
        /// on every preset after the object initializer has filled the sides.
        /// </summary>
        internal bool Locked { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Each side gets its own new unlocked BorderSide (style None, Normal weight, black), so
        /// the edges can later be edited independently.
        /// </summary>
        public ElementBorders()
        {
            top = new BorderSide();
            bottom = new BorderSide();
            left = new BorderSide();
            right = new BorderSide();
        }

        /// <summary>
        /// All four fields point to one object, so changing a property of that BorderSide later
        /// changes every edge at once.
        /// </summary>
        public ElementBorders( BorderSide all )
        {
            top = all;
            bottom = all;
            left = all;
            right = all;
        }

        /// <summary>
        /// No side may be null, since Print reads BorderStyle on each of the four.
        /// </summary>
        public ElementBorders( BorderSide top, BorderSide bottom, BorderSide left, BorderSide right )
        {
            this.top = top;
            this.bottom = bottom;
            this.left = left;
            this.right = right;
        }

        /// <summary>
        /// Built from the static BorderSide presets, which are locked, so neither the preset nor
        /// its sides can be changed.
        /// </summary>
        static ElementBorders()
        {
            DefaultSingleBoldAllSides = new ElementBorders( BorderSide.SingleBold ) { Locked = true };
            DefaultSingleNormalAllSides = new ElementBorders( BorderSide.SingleNormal ) { Locked = true };
            DefaultSingleThinAllSides = new ElementBorders( BorderSide.SingleThin ) { Locked = true };
            DefaultNoneAllSides = new ElementBorders( BorderSide.None ) { Locked = true };
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Corners come straight from the rectangle, so Right and Bottom are X + Width and Y +
        /// Height.
        /// </summary>
        public void Print( IPrinter printer, Rectangle rectangle )
        {
            Point topLeft = new Point( rectangle.Left, rectangle.Top );
            Point topRight = new Point( rectangle.Right, rectangle.Top );
            Point bottomLeft = new Point( rectangle.Left, rectangle.Bottom );
            Point bottomRight = new Point( rectangle.Right, rectangle.Bottom );

            // Sides are drawn bottom, top, left, right. Each draws its main line on the edge, and
            // a Double side adds a second line offset by 2 × Width outward.
            if ( bottom.BorderStyle != BorderStyle.None )
            {
                printer.DrawLine( bottom.Pen, bottomLeft, bottomRight );
                if ( bottom.BorderStyle == BorderStyle.Double )
                {
                    // The outer line is stretched to meet the outer lines of neighbouring double
                    // sides. E.g. with a Normal double bottom and a Normal double left (Width 1)
                    // on a rectangle from (10,10) to (110,60), and a right side that is not
                    // double, the outer bottom line runs from (8,62) to (110,62).
                    var bottomLeftExtended = new Point( (int)( ( left.BorderStyle == BorderStyle.Double ) ? ( rectangle.Left - ( 2 * left.Width ) ) : rectangle.Left ), (int)Math.Ceiling( rectangle.Bottom + ( 2 * bottom.Width ) ) );
                    var bottomRightExtended = new Point( (int)( ( right.BorderStyle == BorderStyle.Double ) ? Math.Ceiling( rectangle.Right + ( 2 * right.Width ) ) : rectangle.Right ), (int)Math.Ceiling( rectangle.Bottom + ( 2 * bottom.Width ) ) );
                    printer.DrawLine( bottom.Pen, bottomLeftExtended, bottomRightExtended );
                }
            }

            if ( top.BorderStyle != BorderStyle.None )
            {
                printer.DrawLine( top.Pen, topLeft, topRight );
                if ( top.BorderStyle == BorderStyle.Double )
                {
                    // With a Thin weight (0.2) the offset is 0.4. Math.Ceiling on the bottom and
                    // right rounds up, e.g. 60.4 becomes 61, while the plain int cast on the top
                    // and left truncates, e.g. 10 - 0.4 = 9.6 becomes 9. For positive coordinates
                    // both land one unit outside the edge.
                    var topLeftExtended = new Point( (int)( ( left.BorderStyle == BorderStyle.Double ) ? ( rectangle.Left - ( 2 * left.Width ) ) : rectangle.Left ), (int)( rectangle.Top - ( 2 * top.Width ) ) );
                    var topRightExtended = new Point( (int)( ( right.BorderStyle == BorderStyle.Double ) ? Math.Ceiling( rectangle.Right + ( 2 * right.Width ) ) : rectangle.Right ), (int)( rectangle.Top - ( 2 * top.Width ) ) );
                    printer.DrawLine( top.Pen, topLeftExtended, topRightExtended );
                }
            }

            if ( left.BorderStyle != BorderStyle.None )
            {
                printer.DrawLine( left.Pen, topLeft, bottomLeft );
                if ( left.BorderStyle == BorderStyle.Double )
                {
                    // Vertical outer line of a double left side; it extends up or down only where
                    // the top or bottom is also double, so the outer frame closes at those
                    // corners.
                    var topLeftExtended = new Point( (int)( rectangle.Left - ( 2 * left.Width ) ), (int)( ( top.BorderStyle == BorderStyle.Double ) ? ( rectangle.Top - ( 2 * top.Width ) ) : rectangle.Top ) );
                    var bottomLeftExtended = new Point( (int)( rectangle.Left - ( 2 * left.Width ) ), (int)( ( bottom.BorderStyle == BorderStyle.Double ) ? Math.Ceiling( rectangle.Bottom + ( 2 * bottom.Width ) ) : rectangle.Bottom ) );
                    printer.DrawLine( left.Pen, topLeftExtended, bottomLeftExtended );
                }
            }

            if ( right.BorderStyle != BorderStyle.None )
            {
                printer.DrawLine( right.Pen, topRight, bottomRight );
                if ( right.BorderStyle == BorderStyle.Double )
                {
                    // Right outer line, mirrored from the left with Ceiling on the x offset.
                    var topRightExtended = new Point( (int)Math.Ceiling( rectangle.Right + ( 2 * right.Width ) ), (int)( ( top.BorderStyle == BorderStyle.Double ) ? ( rectangle.Top - ( 2 * top.Width ) ) : rectangle.Top ) );
                    var bottomRightExtended = new Point( (int)Math.Ceiling( rectangle.Right + ( 2 * right.Width ) ), (int)( ( bottom.BorderStyle == BorderStyle.Double ) ? Math.Ceiling( rectangle.Bottom + ( 2 * bottom.Width ) ) : rectangle.Bottom ) );
                    printer.DrawLine( right.Pen, topRightExtended, bottomRightExtended );
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// One edge's appearance. Each instance owns its Pen and replaces it, disposing the old one,
    /// whenever weight or colour changes through a setter or ResetPen.
    /// </summary>
    public class BorderSide
    {
        #region Constants

        internal const int DoubleSpacing = 2;

        #endregion

        #region Fields

        public static BorderSide None { get; private set; }

        public static BorderSide SingleThin { get; private set; }

        public static BorderSide SingleNormal { get; private set; }

        public static BorderSide SingleBold { get; private set; }

        public static BorderSide DoubleThin { get; private set; }

        public static BorderSide DoubleNormal { get; private set; }

        public static BorderSide DoubleBold { get; private set; }

        private BorderStyle borderStyle;

        private BorderWeight borderWeight;

        private Color color;

        private Pen pen;

        #endregion

        #region Public properties

        /// <summary>
        /// Changing the style does not rebuild the pen, because the pen depends only on colour and
        /// weight.
        /// </summary>
        public BorderStyle BorderStyle
        {
            get { return borderStyle; }
            set
            {
                if ( Locked )
                    throw new InvalidOperationException( "La bordure ne peut pas être modifiée" );
                borderStyle = value;
            }
        }

        public BorderWeight BorderWeight
        {
            get { return borderWeight; }
            set
            {
                if ( Locked )
                    throw new InvalidOperationException( "La bordure ne peut pas être modifiée" );
                borderWeight = value;
                ResetPen();
            }
        }

        public Color Color
        {
            get { return color; }
            set
            {
                if ( Locked )
                    throw new InvalidOperationException( "La bordure ne peut pas être modifiée" );
                color = value;
                ResetPen();
            }
        }

        #endregion

        #region Accesseurs internes

        /// <summary>
        /// Do not keep this pen across a weight or colour change, because that change disposes it
        /// and creates a new one.
        /// </summary>
        internal Pen Pen
        {
            get { return pen; }
        }

        internal bool Locked { get; set; }

        internal float Width
        {
            get
            {
                switch ( borderWeight )
                {
                    case BorderWeight.Thin:
                        return 0.2f;
                    case BorderWeight.Normal:
                        return 1;
                    case BorderWeight.Bold:
                        return 2;
                }
                return 0;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Even a None side builds a black pen of width 1, so Pen is never null after construction.
        /// </summary>
        public BorderSide()
        {
            borderStyle = BorderStyle.None;
            borderWeight = BorderWeight.Normal;
            color = Color.Black;
            ResetPen();
        }

        public BorderSide( BorderStyle borderStyle, Color color )
        {
            this.borderStyle = borderStyle;
            borderWeight = BorderWeight.Normal;
            this.color = color;
            ResetPen();
        }

        /// <summary>
        /// Chains to the two-argument constructor, which builds a Normal-weight pen. It then sets
        /// the real weight and calls ResetPen again, which disposes that first pen.
        /// </summary>
        public BorderSide( BorderStyle borderStyle, Color color, BorderWeight borderWeight )
            : this( borderStyle, color )
        {
            this.borderWeight = borderWeight;
            ResetPen();
        }

        /// <summary>
        /// Locked is set by the initializer after each constructor has run, so the constructors can
        /// still assign fields. None is a default-constructed side.
        /// </summary>
        static BorderSide()
        {
            DoubleBold = new BorderSide( BorderStyle.Double, Color.Black, BorderWeight.Bold ) { Locked = true };
            DoubleNormal = new BorderSide( BorderStyle.Double, Color.Black, BorderWeight.Normal ) { Locked = true };
            DoubleThin = new BorderSide( BorderStyle.Double, Color.Black, BorderWeight.Thin ) { Locked = true };
            SingleBold = new BorderSide( BorderStyle.Single, Color.Black, BorderWeight.Bold ) { Locked = true };
            SingleNormal = new BorderSide( BorderStyle.Single, Color.Black, BorderWeight.Normal ) { Locked = true };
            SingleThin = new BorderSide( BorderStyle.Single, Color.Black, BorderWeight.Thin ) { Locked = true };
            None = new BorderSide() { Locked = true };
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Disposes the current pen, if any, before building its replacement from the current
        /// colour and Width, so each instance holds one live pen; e.g. a Thin side gets a 0.2-wide
        /// pen.
        /// </summary>
        public void ResetPen()
        {
            if ( pen != null )
                pen.Dispose();

            pen = new Pen( color, Width );
        }

        #endregion
    }
}
