/*
 * Assembles the signature block placed under a letter as a stack of elements: the digital
 * signature, then the firm and signer lines when known, a 20-unit spacer, the city and the
 * signature date. When footer is set, the stack is wrapped so that it aligns to the bottom of the
 * page.
 */
using System;
using Commons.Print.Elements;

namespace ZENBELIO.Core.Print.Documents.Lettres
{
    /// <summary>
    /// Not itself a printable element; callers obtain the element through GetBlockSignature.
    /// </summary>
    class SignatureBlockElement
    {

        private readonly ZENBELIO.Documents.Signatures.Signature _generatedSignature;
        private readonly ZENBELIO.Data.Personnes.IComptable _comptable;
        private readonly DateTime _dateSignature;
        private readonly bool _footer;

        public SignatureBlockElement(
            ZENBELIO.Documents.Signatures.Signature signature,
            ZENBELIO.Data.Personnes.IComptable comptable, 
            DateTime dateSignature,
            bool footer)
        {
            _generatedSignature = signature;
            _comptable = comptable;
            _dateSignature = dateSignature;
            _footer = footer;
        }

        public IElement GetBlockSignature()
        {

            var cabinet = "";
            var nom = "";
            var ville = "";
            // The date is formatted with the LDO pattern of LongDateStringFormatter and prefixed
            // with "le ".
            var date = "le " + string.Format(new Commons.LongDateStringFormatter(), "{0:LDO}", _dateSignature);

            // Without an accountant, the block holds only the signature, the spacer and the date.
            if (_comptable != null)
            {
                if (_comptable.Cabinet != null)
                {
                    // The firm line reads "<RaisonSociale> par", introducing the signer named on
                    // the next line.
                    cabinet = _comptable.Cabinet.RaisonSociale + " par";
                }
                if (!string.IsNullOrEmpty(_comptable.RegroupementProfessionnel))
                {
                    // The professional grouping, when present, follows the name after a comma.
                    nom = _comptable.NomPrenom + ", " + _comptable.RegroupementProfessionnel;
                }
                else
                {
                    nom = _comptable.NomPrenom;
                }

                // Contact information and address are dereferenced without checks once an
                // accountant is given.
                ville = _comptable.InformationContact.Adresse.Ville;
            }

            ElementContainer containerBloc = new ElementContainer();
            var signature = new SignatureNumeriqueElement(_generatedSignature);
            containerBloc.Add(signature);

            if(!string.IsNullOrEmpty(cabinet))
            {
                containerBloc.Add(new TextElement(cabinet, ZENBELIO.Documents.Etats.Styles.Style.Default.Font));
            }

            if (!string.IsNullOrEmpty(nom))
            {
                containerBloc.Add(new TextElement(nom, ZENBELIO.Documents.Etats.Styles.Style.Default.Font));
            }

            // The spacer always separates the name lines from the city and date.
            containerBloc.Add(new EmptyRowElement(20));

            if (!string.IsNullOrEmpty(ville))
            {
                containerBloc.Add(new TextElement(ville, ZENBELIO.Documents.Etats.Styles.Style.Default.Font));
            }
            
            containerBloc.Add(new TextElement(date, ZENBELIO.Documents.Etats.Styles.Style.Default.Font));

            if (_footer)
            {
                // Same bottom-alignment wrapper and factor of 1 that the letter factory uses for
                // bottom-aligned paragraphs.
                return new VerticalAlignElement(
                    containerBloc,
                    1
                );
            }
            
            return containerBloc;   
        }
    }
}
