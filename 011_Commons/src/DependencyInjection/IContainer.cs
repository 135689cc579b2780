using System;

namespace Commons.DependencyInjection {
	/// <summary>
	/// Both the registration and the lookup side of the container. Because it is also an
	/// IDependenciesRepository, any container can be passed where only Resolve(Type, string) is
	/// needed.
	/// </summary>
	public interface IContainer : IDependenciesRepository {
		
		/// <summary>
		/// Every Register overload returns a configurator, and that configurator is itself an
		/// IContainer, so parameters and further registrations can be chained in one expression.
		/// </summary>
		IContainerComponentConfigurator Register<T>();
		IContainerComponentConfigurator Register<T>(string name);
		IContainerComponentConfigurator Register(Type type);
		IContainerComponentConfigurator Register(Type type,string name);
		/// <summary>
		/// Register method allows to 
		/// <para>1) Register a prebuilt object for later injection of the same instance.</para>
		/// <para>2) Register an object for later injection through its Type.</para>
		/// </summary>
		/// <param name="instance">Type of object which must be considered as singleton</param>
		/// <returns>instance of a configurator to setup additional parameters</returns>
		IContainerComponentConfigurator Register(object instance);
		IContainerComponentConfigurator Register(object instance, string name);
		IContainerComponentConfigurator Register<T1, TResult>(Func<T1, TResult> function);
		IContainerComponentConfigurator Register<T1, TResult>(Func<T1, TResult> function, String name);

		/// <summary>
		/// This method allow to get the registred instance of <typeparamref name="T"/> 
		/// </summary>
		/// <typeparam name="T">Type of object which must be resolve</typeparam>
		/// <returns>An the registred instance of <typeparamref name="T"/> </returns>
		T Resolve<T>();
		T Resolve<T>(string name);
		object Resolve(Type type);
		object Resolve(Type type, string name, bool nameMandatory);

		/// <summary>
		/// This method allow to get an instance of <typeparamref name="T"/> configured by the user
		/// </summary>
		/// <typeparam name="T">Type of object which must be resolve</typeparam>
		/// <returns>An the configured instance of <typeparamref name="T"/></returns>
		T Create<T>();
		object Create(Type type);

		void ClearInstances();
	}
}
