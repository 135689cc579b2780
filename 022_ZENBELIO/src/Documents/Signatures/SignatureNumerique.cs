/*
 * Signature block that shows an image scaled to fit within 280 by 120, followed by the base
 * signing line. The Image getter returns null whenever the security check forbids printing
 * signatures, so heights, drawing and the size computation treat the image as absent then. Setting
 * Image recomputes the scaled size at once, and Dispose releases the stored image.
 */
using System;
using System.Drawing;
using Commons;
using Commons.Print.Printers;

namespace ZENBELIO.Documents.Signatures
{
    public class SignatureNumerique : Signature
    {
        private Image image;

        public Image Image
        {
            get { return !SecurityUtils.IsAllowedToPrintSignature() ? null : image; }
            set
            {
                image = value;
                // The scaled size is computed only here, using whatever the security check answers
                // at this moment.
                Update();
            }
        }

        private int imageWidth;
        private int imageHeight;

        public override int GetHeight(IPrinter printer)
        {
            if (printer == null)
                throw new ArgumentNullException("printer");

            // Scaled image height plus TopOffset, or only TopOffset when no image is allowed.
            return (Image == null ? 0 : imageHeight) + TopOffset;
        }
        
        public override int GetHeight(Graphics graphics)
        {
            if (graphics == null)
                throw new ArgumentNullException("graphics");

            return (Image == null ? 0 : imageHeight) + TopOffset;
        }

        public override int LineRightPadding
        {
            get
            {
                return 0;
            }
        }

        public override int LineBottomPadding
        {
            get { return 2; }
        }


        public override void Draw(IPrinter printer, Rectangle rect)
        {
            if (Image != null)
            {
                // On a printer the image sits at the rectangle's top-left corner at its scaled
                // size.
                var screenQuadrilater = new Rectangle(rect.X, rect.Y, imageWidth, imageHeight);
                var pictureQuadrilater = new Rectangle(0, 0, Image.Width, Image.Height);
                printer.DrawImage(image, screenQuadrilater, pictureQuadrilater);
            }

            base.Draw(printer, rect);
        }

        public override void Draw(Graphics graphics, Rectangle rect)
        {
            if (Image != null)
            {
                // On screen the image is bottom-aligned, its lower edge 2 above rect.Bottom, in
                // line with the signing line raised by LineBottomPadding 2.
                var screenQuadrilater = new Rectangle(rect.X, rect.Bottom - 2 - imageHeight, imageWidth, imageHeight);
                var pictureQuadrilater = new Rectangle(0, 0, Image.Width, Image.Height);
                graphics.DrawImage(image, screenQuadrilater, pictureQuadrilater, GraphicsUnit.Pixel);
            }

            base.Draw(graphics, rect);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && image != null)
                image.Dispose();
            image = null;
            base.Dispose(disposing);
        }

        private void Update()
        {
            if (Image == null)
            {
                imageWidth = 0;
                imageHeight = 0;
                return;
            }

            // Shrinks along the axis that overflows most in proportion and keeps the aspect ratio. 400x100 gives
            // 280x70. 200x300 gives 80x120.
            int widthDelta = Image.Width - MaxWidth;
            int heightDelta = Image.Height - MaxHeight;
            float ratio = Image.Width / (Image.Height * 1f);

            // Images smaller than the box on both axes keep their size. One exactly at a limit,
            // such as 280 by 50, falls through with a zero delta and keeps its size as well.
            if (widthDelta < 0 && heightDelta < 0)
            {
                imageWidth = Image.Width;
                imageHeight = Image.Height;
            }
            else if (Image.Width * (float)MaxHeight > Image.Height * (float)MaxWidth)
            {
                // This branch is taken when Width × MaxHeight exceeds Height × MaxWidth, meaning
                // the image is wider in proportion than the 280 by 120 box; the test avoids a
                // division.
                imageWidth = MaxWidth;
                imageHeight = Image.Height - (int)(widthDelta / ratio);
            }
            else
            {
                imageHeight = MaxHeight;
                imageWidth = Image.Width - (int)(heightDelta * ratio);
            }
        }
        
    }
}
