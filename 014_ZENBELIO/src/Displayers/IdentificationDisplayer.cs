/*
 * Fluent displayer that opens IdentificationClientWrapper on a chosen IdentificationClientView tab
 * and returns itself.
 */
using Commons.FormManagement;
using ZENBELIO.Controls.Entreprises.Clients;
using ZENBELIO.UI.Entreprises;

namespace ZENBELIO.Displayers
{
    class IdentificationDisplayer : FormDisplayer<IdentificationClientWrapper>
    {
        public IdentificationDisplayer DisplayTab(IdentificationClientView.Tabs tab)
        {
            Form.DisplayTab(tab);
            return this;
        }
    }
}
