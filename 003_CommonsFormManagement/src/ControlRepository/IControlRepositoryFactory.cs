/*
 * Declares a factory that builds control repositories, either untyped or limited to a Control
 * subtype.
 */
using System.Windows.Forms;

namespace Commons.FormManagement.ControlRepository
{
    public interface IControlRepositoryFactory
    {
        IControlRepository BuildRepository();

        IControlRepository<T> BuildRepository<T>()
            where T : Control;
    }
}
