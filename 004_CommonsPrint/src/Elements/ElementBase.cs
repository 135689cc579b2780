using Commons.Print.Documents;
using Commons.Print.PrintEngines;
using Commons.Print.Printers;

namespace Commons.Print.Elements
{
    /// <summary>
    /// The common contract for all elements: measure, print, apply a behaviour to the print
    /// manager, split to fit a page, and clone.
    /// </summary>
    public abstract class ElementBase : IElement
    {
        #region Methodes abstraites

        /// <summary>
        /// Renvoie la largeur de l'élément
        /// </summary>
        public abstract int GetWidth( IPrintContext context );

        /// <summary>
        /// Renvoie la hauteur de l'élément
        /// </summary>
        public abstract int GetHeight( IPrintContext context );

        /// <summary>
        /// Cette méthode est utiliser pour appliquer les behaviours
        /// </summary>
        public abstract void ApplyBehaviour( IPrintManager manager );

        /// <summary>
        /// Méthode permettant d'imprimer l'élément
        /// </summary>
        public abstract void Print( IPrintContext context, IPrinter printer );

        /// <summary>
        /// Cette méthode est appelée lorsqu'un élément ne tient pas dans l'espace qu'il doit occuper.
        /// Elle doit soit renvoyer null (si elle ne peut pas scindé l'élément), soit un tableau de 2 élements
        /// issues de la scission
        /// </summary>
        public abstract IElement[] Split( IPrintContext context, int maximumHeight, int pageHeight );

        public abstract IElement Clone();

        /// <summary>
        /// The page the element is assigned to. Nothing in these files sets it.
        /// </summary>
        public Page Page { get; set; }

        #endregion
    }
}
