/*
 * Chainable setters that store the document and the client on Form and return the same displayer,
 * so WithForm(...).ForEntrepriseClient(...) can be written as one expression.
 */
namespace ZENBELIO.Documents.MissionExamen.UI
{
    using Commons.FormManagement;
    using ZENBELIO.Data.Entreprises.Clients;

    public class FormViewDisplayer : FormDisplayer<FormView>
    {
        public FormViewDisplayer WithForm(DocumentEtat formDocument)
        {
            Form.Form = formDocument;
            return this;
        }

        public FormViewDisplayer ForEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            Form.EntrepriseClient = entrepriseClient;
            return this;
        }
    }
}
