/*
 * Holds a document's identity, its signatory type and its print page settings, starting with no
 * signatory, portrait orientation and equal margins on all sides.
 */
using System.Drawing.Printing;

namespace ZENBELIO.Documents
{
    public class Document
    {
        /// <summary>
        /// Margins are in hundredths of an inch, so 100 gives one inch.
        /// </summary>
        private const int DefaultMargin = 100;

        public string Id { get; private set; }
        public string Name { get; private set; }
        public TypeSignataire TypeSignataire { get; set; }
        
        public PageSettings PageSettings { get; set; }

        public Document(string id, string name)
        {
            Id = id;
            Name = name;
            TypeSignataire = TypeSignataire.Aucun;
            PageSettings = new PageSettings
            {
                Landscape = false,
                Margins = new Margins(DefaultMargin, DefaultMargin, DefaultMargin, DefaultMargin)
            };
        }
    }
}
