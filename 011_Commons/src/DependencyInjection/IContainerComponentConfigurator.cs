/*
 * Lets a registration receive named values and named component references, returning a
 * configurator so calls can be chained.
 */
namespace Commons.DependencyInjection {
	public interface IContainerComponentConfigurator : IContainer {
		IContainerComponentConfigurator AddParameter(string name, object value);
		IContainerComponentConfigurator AddComponentParameter(string name, string componentName);
	}
}
