using Commons.Print.PrintEngines;
using Commons.Print.Printers;

namespace Commons.Print.Elements
{
    /// <summary>
    /// Elements that only act through ApplyBehaviour: they take no space, draw nothing, and are
    /// shared instead of copied.
    /// </summary>
    public abstract class NonPrintableElementBase : ElementBase, INonPrintableElement
    {
        #region Méthodes de la classe de base

        public sealed override int GetWidth( IPrintContext context )
        {
            return 0;
        }

        public sealed override int GetHeight( IPrintContext context )
        {
            return 0;
        }

        public sealed override void Print( IPrintContext context, IPrinter printer )
        {
            //Pas besoin d'imprimer quoi que ce soit car un élément non imprimable n'aura aucune influence sur la page
        }

        public override IElement[] Split( IPrintContext context, int maximumHeight, int pageHeight )
        {
            return null;
        }

        public sealed override IElement Clone()
        {
            // Returns the same instance, because these elements hold no per-print state.
            return this;
        }

        #endregion
    }
}
