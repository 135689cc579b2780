/*
 * Anything that can produce a Signature object on request through GetSignature.
 */
namespace ZENBELIO.Documents.Signatures
{
    public interface ISignature
    {     
        Signature GetSignature();
    }
}
