/*
 * Works out how much vertical space a signature line takes and draws it on an IPrinter: optionally
 * a digital signature image, shrunk to at most 50 pixels high and never enlarged, with a black
 * line at its bottom edge. With no image shown, the line runs from x 0 to the smaller of 200 and
 * the available width.
 */
using System.Drawing;
using Commons.Print.Printers;

namespace ZENBELIO.Documents.Lettres
{
    public class SignatureNumeriqueDrawer
    {
        private const int DefaultHeight = 50;
        private const int LeftPosition = 0;
        private const int BottomPadding = 2;
        private const int LineWidth = 200;

        /// <summary>
        /// Example: an image 40 high gives 2 + 40 = 42. An image 120 high, or no image, gives 2 +
        /// 50 = 52.
        /// </summary>
        public int GetHeight(Image image, int width)
        {
            return BottomPadding + (image != null ? (System.Math.Min(DefaultHeight,image.Height)) : DefaultHeight);
        }

        public void DrawSignature(Image image, IPrinter printer, int width, bool withSignature)
        {
            // The line sits at the image height capped at 50, or at 50 with no image, leaving
            // the 2 of padding below as in GetHeight.
            var signatureHeight = (image == null ? DefaultHeight : System.Math.Min(DefaultHeight, image.Height));
            var lineWidth = System.Math.Min(LineWidth, width);

            // Example: a 300x100 image has signatureHeight 50, so it is scaled to 50/100*300 = 150
            // wide and drawn in a 150x50 bitmap, with the line ending at x 150. An 80x40 image is
            // copied at 80x40. With an image, the line length follows the image width and ignores
            // the 200 and width caps.
            if (withSignature && image != null)
            {
                //Pas d'agrandissement des images numeriques
                lineWidth = (image.Height <= signatureHeight ? image.Width : (int)((float) signatureHeight/image.Height*image.Width));
                var maxSignatureHeight = System.Math.Min(signatureHeight, image.Height);
                var bmpFileToPrint = new Bitmap(lineWidth, maxSignatureHeight);
                using (var graphics = Graphics.FromImage(bmpFileToPrint))
                {
                    graphics.DrawImage(image, 0, 0, lineWidth, maxSignatureHeight);
                }
                printer.DrawImage(bmpFileToPrint,
                    new Rectangle(0, 0,
                        lineWidth, maxSignatureHeight));
            }
            printer.DrawLine(Pens.Black, new Point(LeftPosition, signatureHeight),
                new Point(lineWidth, signatureHeight));
        }
    }
}
