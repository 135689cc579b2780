/*
 * Fluent displayer that scrolls ChiffrierView to a line, found either from an IRegularisable or
 * from a number string. Each method returns itself so calls can be chained.
 */
using Commons.FormManagement;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.UI.Chiffrier;

namespace ZENBELIO.Displayers
{
    class ChiffrierRegularisableDisplayer : FormDisplayer<ChiffrierView>
    {
        public ChiffrierRegularisableDisplayer ForRegularisable(IRegularisable regularisable)
        {
            Form.ScrollToLigne(regularisable);
            return this;
        }

        public ChiffrierRegularisableDisplayer ForNumero(string numero)
        {
            Form.ScrollToLigne(numero);
            return this;
        }
    }
}
