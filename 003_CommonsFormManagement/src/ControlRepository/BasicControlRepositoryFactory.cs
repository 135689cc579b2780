/*
 * Builds a new, empty repository on each call, either for any Control or typed to a Control
 * subclass, so built repositories never share registrations or cached instances.
 */
using System.Windows.Forms;

namespace Commons.FormManagement.ControlRepository {
    public class BasicControlRepositoryFactory : IControlRepositoryFactory {
        public IControlRepository BuildRepository() {
            return new BasicControlRepository();
        } // BuildRepository

        public IControlRepository<T> BuildRepository<T>() where T : Control {
            return new BasicControlRepository<T>();
        } // BuildRepository<T>
    } // class BasicControlRepositoryFactory
} // namespace Commons.FormManagement.ControlRepository
