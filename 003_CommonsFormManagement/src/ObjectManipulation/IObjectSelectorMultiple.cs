/*
 * Declares a selector that, beyond a single selection, returns several selected objects as
 * TObject.
 */
namespace Commons.FormManagement.ObjectManipulation
{
    #region Using Directives

    using System.Collections.Generic;

    #endregion

    public interface IObjectSelectorMultiple : IObjectSelector
    {
        IEnumerable<TObject> GetSelectedMultiple<TObject>();
    }
}
