/*
 * Declares creating, modifying and selecting one or many objects of type TObject. Each operation
 * has a direct form that returns the result and a Prepare form that returns a new displayer for
 * it. The displayer's result type is TObject, or IEnumerable of TObject for multiple selection.
 */
using System.Collections.Generic;

namespace Commons.FormManagement.ObjectManipulation
{
    public interface IObjectManipulationManager
    {
        TObject Create<TObject>();

        TDisplayer PrepareCreate<TDisplayer, TObject>()
            where TDisplayer : ObjectManipulationDisplayer<TObject>, new();

        TObject Modify<TObject>(TObject obj);

        TDisplayer PrepareModify<TDisplayer, TObject>(TObject obj)
            where TDisplayer : ObjectManipulationDisplayer<TObject>, new();

        TObject SelectOne<TObject>();

        TDisplayer PrepareSelectOne<TDisplayer, TObject>()
            where TDisplayer : ObjectManipulationDisplayer<TObject>, new();

        IEnumerable<TObject> SelectMultiple<TObject>();

        TDisplayer PrepareSelectMultiple<TDisplayer, TObject>()
            where TDisplayer : ObjectManipulationDisplayer<IEnumerable<TObject>>, new();
    }
}
