/*
 * Fluent displayer that gives LettreView both the letter's Document and its Lettre object in one
 * call, then returns itself.
 */
using Commons.FormManagement;
using ZENBELIO.Controls.Lettres;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Lettres;

namespace ZENBELIO.Displayers
{
    public class LettreViewDisplayer : FormDisplayer<LettreView>
    {
        public LettreViewDisplayer WithLettre(Document lettreDoc, Lettre lettre)
        {
            Form.LettreDoc = lettreDoc;
            Form.Lettre = lettre;
            return this;
        }
    }
}
