/*
 * Exposes the resolved text of one paragraph part taken from another letter document. The
 * constructor receives a "documentId,partId" pair. Setup finds the document, gets its letter,
 * searches the letter for the part and subscribes to that part's TextChanged. Register runs Setup,
 * and GetText runs it again whenever no part was found.
 */
using System;
using System.Linq;
using ZENBELIO.Core.Managers;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Managers;
using ZENBELIO.Documents.Lettres;
using ZENBELIO.Lettres.Variables;
using ZENBELIO.Data.Entreprises.Clients;

namespace ZENBELIO.Core.Lettres.Variables.Identification
{
    internal class GetValueVariable : EntrepriseClientVariableBase
    {


        private readonly IDocumentsProvider _documentsProvider;
        private readonly ILettresManager _lettresManager;
        private Document _doc;
        private Lettre _lettre;
        private ParagraphePart _part;
        private readonly string[] _params;

        public GetValueVariable(IDocumentsProvider documentsProvider, ILettresManager lettresManager, string @params, IEntrepriseClientManager entrepriseClientManager) : base(entrepriseClientManager)
        {
            if (documentsProvider == null) throw new ArgumentNullException(nameof(documentsProvider));
            if (lettresManager == null) throw new ArgumentNullException(nameof(lettresManager));

            _documentsProvider = documentsProvider;
            _lettresManager = lettresManager;

            // Quotes are removed and the text is split on commas. For example, "\"d1\",\"p2\""
            // becomes ["d1", "p2"]. Only the first two entries are read, so the text needs at
            // least one comma.
            _params = @params.Replace("\"", "").Split(',');
        }

        /// <summary> 
        /// Méthode permettant de choisir à quels événements requis pour l'actualisation 
        /// de la variable il faut s'abonner.
        /// </summary>
        protected override void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            Setup();
        }

        /// <summary> Méthode utilisée pour déviter les fuites mémoire. </summary>
        protected override void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            //Rien
        }

        private void Setup()
        {
            // The previous part is detached before a new search, so repeated Setup calls do not
            // stack handlers.
            if (_part != null)
            {
                _part.TextChanged -= OnTextChanged;
                _part = null;
            }

            // First throws InvalidOperationException when no letter document has the Id in
            // _params[0].
            _doc = _documentsProvider.LettresDocuments.First(d => d.Id == _params[0]);
            _lettre = _lettresManager.GetLettre(_doc);

            var id = _params[1];

            if (_lettre != null)
                foreach (var para in _lettre.Paragraphes)
                {
                    // A paragraph whose Id matches is taken only when it has exactly one part.
                    // Otherwise the search compares the Ids of each part.
                    if (para.Id == id && para.Parts.Count() == 1)
                    {
                        _part = para.Parts.First();
                        break;
                    }

                    foreach (var part in para.Parts)
                    {
                        if (part.Id == id)
                        {
                            _part = part;
                            break;
                        }
                    }

                    // The search stops at the first match across paragraphs, so with duplicate Ids
                    // the earliest one wins.
                    if (_part != null)
                        break;
                }

            if (_part != null)
                _part.TextChanged += OnTextChanged;
        }

        public override string GetText(Document document)
        {
            // Retries the lookup on every call while no part has been found, so a part added later
            // is picked up.
            if (_part == null)
            {
                Setup();
            }
            return _part == null ? string.Empty : _part.ResolvedText;
        }
    }
}
