/*
 * Builds control repositories that all share the one container passed to the constructor, so every
 * repository built here registers into and resolves from that same container. Building several
 * repositories for the same control type gives independent dictionaries but a common container.
 */
using System.Windows.Forms;
using Commons.DependencyInjection;
using Commons.FormManagement.ControlRepository;

namespace Commons.FormManagement
{
    public class DependencyInjectionControlRepositoryFactory : IControlRepositoryFactory
    {
        private readonly IContainer container;
        
        public DependencyInjectionControlRepositoryFactory(IContainer container)
        {
            this.container = container;
        }
        
        public IControlRepository BuildRepository()
        {
            return new DependencyInjectionControlRepository(this.container);
        }
        
        public IControlRepository<T> BuildRepository<T>() where T : Control
        {
            return new DependencyInjectionControlRepository<T>(this.container);
        }
    }
}
