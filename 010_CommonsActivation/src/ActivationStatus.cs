/*
 * Result codes for activation requests. The server sends the numeric value in its Status element,
 * so member order fixes each code.
 */
namespace Commons.Activation
{
    public enum ActivationStatus
    {
        Success,
        ServerUnreachable,
        ActivationCountExceeded,
        UnexistingActivationKey,
        ProductNotInstalled,
        ProductMismatch,
        ValidateActivationKeyNotFound,
        ValidateActivationKeyNotActivated,
        NoValidUserName,
        UserCanUpdate,
        UserCanUpdateValueHasChanged
    }
}
