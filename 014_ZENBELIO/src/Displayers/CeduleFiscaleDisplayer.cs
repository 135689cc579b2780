/*
 * Fluent displayer that gives CeduleView the fiscal schedule to show and returns itself for
 * chaining.
 */
using Commons.FormManagement;
using ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations;
using ZENBELIO.UI.Fiscal;

namespace ZENBELIO.Displayers
{
    public class CeduleFiscaleDisplayer : FormDisplayer<CeduleView>
    {
        public CeduleFiscaleDisplayer ForCedule(CeduleFiscale cedule)
        {
            Form.Cedule = cedule;
            return this;
        }
    }
}
