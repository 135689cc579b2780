/*
 * Lists the kinds of signature a letter can use, and a provider that returns the signature object
 * for a given kind.
 */
namespace ZENBELIO.Documents.Lettres
{
    public enum TypeSignature
    {
        /// <summary>
        /// Zero value, so a default TypeSignature means Aucune.
        /// </summary>
        Aucune= 0,
        ComptableSignataire = 1,
        ComptableResponsable = 2,
        Affirmation = 3,
        Mission = 4,
        Bilan = 5,
        InfoDiff = 6,
        ResolutionAdoptionDalteRio = 7,
        ResolutionActionnaires = 8,
        ResolutionAdministrateurs = 9,
        ResolutionDivOrd = 10,
        ResolutionDivOrdRenonciation = 11,
        ResolutionDivDet = 12,
        ResolutionDivDetRenonciation = 13
    }


    /// <summary>
    /// Resolves an ISignature for a given TypeSignature value.
    /// </summary>
    public interface ISignatureProvider
    {
        Signatures.ISignature GetSignature(TypeSignature typeSignature);
    }

    
}
