/*
 * Declares a displayer whose Show returns no result.
 */
namespace Commons.FormManagement
{
    public interface IDisplayer
    {
        void Show();
    }
}
