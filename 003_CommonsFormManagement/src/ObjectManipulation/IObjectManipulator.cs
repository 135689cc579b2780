/*
 * Declares an event raised when a manipulation is completed.
 */
namespace Commons.FormManagement.ObjectManipulation
{
    #region Using Directives

    using System;

    #endregion

    public interface IObjectManipulator
    {
        event EventHandler ManipulationCompleted;
    }
}
