/*
 * Declares a displayer whose Show returns a result of type T.
 */
namespace Commons.FormManagement
{
    public interface IDisplayer<T>
    {
        T Show();
    }
}
