/*
 * Pairs a document with an Etat; the display text is the document's name, or empty when no
 * document is set.
 */
using ZENBELIO.Documents.Etats;

namespace ZENBELIO.Documents
{
    public struct DocumentEtat
    {
        public Document Document { get; set; }
        public Etat Etat { get; set; }

        public override string ToString()
        {
            return Document != null ? Document.Name : string.Empty;
        }
    }
}
