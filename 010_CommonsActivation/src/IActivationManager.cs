/*
 * Public contract for activating, deactivating, reading activation state and checking update
 * rights; ActivationManager implements it.
 */
namespace Commons.Activation
{
    public interface IActivationManager
    {
        #region Methods

        ActivationStatus Activate(string activationKey, string username);

        ActivationStatus Deactivate();

        #endregion

        #region Properties

        bool Activated { get; }

        bool ActivationRequired { get; }

        bool CanUpdate();

        ActivationInfo ActivationData { get; }

        #endregion
    }
}
