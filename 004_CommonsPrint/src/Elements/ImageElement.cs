using System;
using System.Drawing;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;

namespace Commons.Print.Elements
{
    /// <summary>
    /// Draws an image at its own size, from the origin. The height is clipped to the space the
    /// context allows.
    /// </summary>
    public class ImageElement : PrintableElementBase
    {
        #region Fields privés

        private readonly Image _image;

        #endregion

        #region Constructeur

        public ImageElement( Image image )
        {
            _image = image;
        }

        #endregion

        #region Méthodes (venant de l'héritage)

        /// <summary>
        /// Méthode permettant d'obtenir la largeur de l'élément
        /// </summary>
        public override int GetWidth( IPrintContext context )
        {
            return context.Width;
        }

        /// <summary>
        /// Méthode permettant d'obtenir la hauteur de l'élément
        /// </summary>
        public override int GetHeight( IPrintContext context )
        {
            // The height is capped at the context height, so a tall image reports no more than the
            // available space.
            return Math.Min( context.Height, _image.Height );
        }

        /// <summary>
        /// Méthode permettant d'imprimer l'élément
        /// </summary>
        public override void Print( IPrintContext context, IPrinter printer )
        {
            // The target is the whole image size while the source is clipped to the context. When
            // the image is larger than the context, the clipped part is drawn stretched across the
            // full target.
            Rectangle target = new Rectangle( 0, 0, _image.Width, _image.Height );
            Rectangle source = new Rectangle( 0, 0, Math.Min( _image.Width, context.Width ), Math.Min( _image.Height, context.Height ) );
            printer.DrawImage( _image, target, source );
        }

        /// <summary>
        /// Méthode permettant de scinder l'élément en 2. On ne peut pas scinder une image
        /// </summary>
        public override IElement[] Split( IPrintContext context, int maximumHeight, int pageHeight )
        {
            return null;
        }

        #endregion
    }
}
