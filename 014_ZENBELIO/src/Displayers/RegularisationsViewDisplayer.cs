/*
 * Fluent displayer that makes RegularisationsView select a given IEcriture and returns itself for
 * chaining.
 */
using Commons.FormManagement;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.UI.Chiffrier;

namespace ZENBELIO.Displayers
{
    class RegularisationsViewDisplayer : FormDisplayer<RegularisationsView>
    {
        public RegularisationsViewDisplayer SelectEcriture(IEcriture ecriture)
        {
            Form.SelectEcriture(ecriture);
            return this;
        }
    }
}
