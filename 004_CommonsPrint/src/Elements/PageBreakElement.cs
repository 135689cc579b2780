/*
 * A non-printable marker which, when its behaviour is applied, asks the print manager to start a
 * new page.
 */
using Commons.Print.PrintEngines;

namespace Commons.Print.Elements
{
    public class PageBreakElement : NonPrintableElementBase
    {
        #region Méthodes de la classe de base

        public override void ApplyBehaviour( IPrintManager manager )
        {
            manager.PageBreak();
        }

        #endregion
    }
}
