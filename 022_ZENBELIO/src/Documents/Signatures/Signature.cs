/*
 * Base class for signature blocks that report a height and draw themselves to either a printer
 * abstraction or a GDI+ Graphics. The base Draw renders only a horizontal signing line within a
 * fixed width. Subclasses move its right end and its height above the bottom through
 * LineRightPadding and LineBottomPadding. SignatureNumerique and SignatureTexte draw their own
 * content and then call it.
 */
using System;
using System.Drawing;
using Commons.Print.Printers;

namespace ZENBELIO.Documents.Signatures
{
    public abstract class Signature : IDisposable
    {
        public abstract int GetHeight(IPrinter printer);

        public abstract int GetHeight(Graphics graphics);

        protected const int MaxHeight = 120;
        protected const int MaxWidth = 280;
        protected const int DefaultLineBottomPadding = 2;

        public abstract int LineRightPadding { get; }

        public virtual int LineBottomPadding
        {
            get { return DefaultLineBottomPadding; }
        }

        public bool AlignRight { get; set; }

        private static readonly Pen PenLine = new Pen(Color.Black);

        public int TopOffset { get; set; }

        ~Signature()
        {
            Dispose(false);
        }

        public virtual void Draw(IPrinter printer, Rectangle rect)
        {
            // Left-aligned, the line spans rect.X to rect.X + MaxWidth - LineRightPadding.
            // Right-aligned, it spans rect.Right - MaxWidth to rect.Right - LineRightPadding. With
            // X 50, Right 500 and padding 40, that gives 50 to 290, or 220 to 460.
            Point from = new Point(), to = new Point();

            if (AlignRight)
            {
                from.X = rect.Right - MaxWidth;
                to.X = rect.Right - LineRightPadding;
            }
            else
            {
                from.X = rect.X;
                to.X = rect.X + MaxWidth - LineRightPadding;
            }

            // With Bottom 1 and padding 2, Min makes Y 0 rather than -1.
            from.Y = rect.Bottom - Math.Min(rect.Bottom, LineBottomPadding);
            to.Y = from.Y;

            printer.DrawLine(PenLine, from, to);
        }

        public virtual void Draw(Graphics graphics, Rectangle rect)
        {
            Point from = new Point(), to = new Point();

            if (AlignRight)
            {
                from.X = rect.Right - MaxWidth;
                to.X = rect.Right - LineRightPadding;
            }
            else
            {
                from.X = rect.X;
                to.X = rect.X + MaxWidth - LineRightPadding;
            }

            from.Y = rect.Bottom - Math.Min(rect.Bottom, LineBottomPadding);
            to.Y = from.Y;

            graphics.DrawLine(PenLine, from, to);

        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Subclasses release resources here; disposing is false when this is called from the
        /// finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
