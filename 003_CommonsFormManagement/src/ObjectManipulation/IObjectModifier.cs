/*
 * Declares a manipulator that exposes its object, untyped or as TObject.
 */
namespace Commons.FormManagement.ObjectManipulation
{
    public interface IObjectModifier : IObjectManipulator
    {
        object Object { get; }

        TObject GetObject<TObject>();
    }
}
