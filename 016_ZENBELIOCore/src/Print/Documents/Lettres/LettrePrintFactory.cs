/*
 * Builds the print task for a letter. The public overloads hand CreateTask a callback, and that
 * callback loads the letter from the manager and fills the print document. It emits the letter's
 * active paragraphs under one table-of-contents entry, and turns each paragraph part into either a
 * text element or a digital-signature element. Paragraphs flagged for bottom alignment are
 * gathered into one container that is pushed to the bottom of the page.
 */
using System;
using System.Linq;
using Commons.Print;
using Commons.Print.Documents;
using Commons.Print.Elements;
using ZENBELIO.Core.Config;
using ZENBELIO.Core.Managers;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Lettres;
using ZENBELIO.Documents.Signatures;

namespace ZENBELIO.Core.Print.Documents.Lettres
{
    /// <summary>
    /// Fabrique de document d'impression de lettres.
    /// </summary>
    public class LettrePrintFactory : ZENBELIODocumentFactory, ILettrePrintFactory
    {
        private readonly ILettresManager _lettresManager;
        /// <summary>
        /// Not checked for null; only CreatePartElement reads it, and only for signature parts.
        /// </summary>
        private readonly ISignatureProvider _signatureProvider;

        /// <summary>
        /// Initialise une nouvelle instance de <see cref="LettrePrintFactory"/>
        /// </summary>
        public LettrePrintFactory(ILettresManager lettresManager, ISignatureProvider signatureProvider, IGEFConfigManager configManager)
            : base(configManager)
        {
            if (lettresManager == null) { throw new System.ArgumentNullException("lettresManager"); }
            _lettresManager = lettresManager;
            _signatureProvider = signatureProvider;
        }

        public IPrintTask BuildDocument(ZENBELIO.Documents.Document lettreDocObj)
        {
            // Delegates with withSignature set to false.
            return BuildDocument(lettreDocObj, false);
        }

        public IPrintTask BuildDocument(ZENBELIO.Documents.Document lettreDocObj, bool withSignature)
        {
            // The content is built later, when the task runs the callback, not when this method is
            // called.
            return CreateTask(
                lettreDocObj.Name,
                d => BuildDocument(d, lettreDocObj),
                true
                );
        }

        private void BuildDocument(Commons.Print.Documents.Document document, ZENBELIO.Documents.Document lettreDocObj)
        {
            var lettre = _lettresManager.GetLettre(lettreDocObj);

            // A deactivated letter leaves the document untouched: no page break and no
            // table-of-contents entry.
            if (!lettre.Activated)
            {
                return;
            }

            // Each letter starts on a new page that uses the margins from the document's page
            // settings.
            document.PageBreak(new PageProperties
            {
                Margins = lettreDocObj.PageSettings.Margins,
            });

            document.OpenTableOfContentEntry(lettre.Titre);
            document.AddEmptyTOCEntry();
            
            ElementContainer bottomAlignElement = null;
            foreach (var p in lettre.Paragraphes.Where(p=> p.IsActivated))
            {
                if (p.HasPageBreakBefore)
                {
                    document.PageBreak();
                }
                
                document.OpenUnbreakableSection(true, 0.33f, 1.1f);
                // The first bottom-aligned paragraph creates the container. The container is never
                // reset, so every part of this paragraph and of all later paragraphs goes into it,
                // whatever their own flag.
                if (p.PageBottomAlign && bottomAlignElement == null)
                {
                    bottomAlignElement = new ElementContainer();
                    var verticalAlignElement = new VerticalAlignElement(
                        bottomAlignElement,
                        1.0f
                    );
                    // The align element is added inside the unbreakable section of the paragraph
                    // that created it.
                    document.Add(verticalAlignElement);
                }

                foreach (var a in p.Parts.Select(part => CreatePartElement(part)))
                {
                    if (bottomAlignElement != null)
                    {
                        bottomAlignElement.Add(a);
                    }
                    else
                    {
                        document.Add(a);
                    }
                }
                document.CloseUnbreakableSection();
            }

            document.CloseTableOfContentEntry();
        }

        private IElement CreatePartElement(ParagraphePart part)
        {
            if (part.IsSignature)
            {
                // Signature parts take their top offset from the part's top padding instead of
                // being wrapped in a ParagraphePartElement.
                var signature = _signatureProvider.GetSignature(part.TypeSignature).GetSignature();
                signature.TopOffset = part.Padding.Top;
                return new SignatureNumeriqueElement(signature);
            }
            return new ParagraphePartElement(part);
        }
    }
}
