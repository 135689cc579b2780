/*
 * Fluent displayer that gives EtatView one DocumentEtat or an ordered set of them, the client
 * company, and a document to focus. Each method returns itself for chaining.
 */
using Commons.FormManagement;
using ZENBELIO.Controls.Etats;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Documents;

namespace ZENBELIO.Displayers
{
    public class EtatViewDisplayer : FormDisplayer<EtatView>
    {
        public EtatViewDisplayer WithEtat(DocumentEtat etat)
        {
            Form.Etat = etat;
            return this;
        }

        public EtatViewDisplayer WithEtats(OrderedDocuments etats)
        {
            Form.Etats = etats;
            return this;
        }

        public EtatViewDisplayer Focus(Document document)
        {
            // A null document is skipped, so callers can pass one without checking it first.
            if (document != null)
            {
                Form.FocusDocument(document);
            }
            return this;
        }
        public EtatViewDisplayer ForEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            Form.EntrepriseClient = entrepriseClient;
            return this;
        }
    }
}
