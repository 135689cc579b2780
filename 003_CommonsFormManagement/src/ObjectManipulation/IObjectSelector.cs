/*
 * Declares a manipulator that exposes its selection, untyped or as TObject.
 */
namespace Commons.FormManagement.ObjectManipulation
{
    public interface IObjectSelector : IObjectManipulator
    {
        object Selected { get; }

        TObject GetSelected<TObject>();
    }
}
