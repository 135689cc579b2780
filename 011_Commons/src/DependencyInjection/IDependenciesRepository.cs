/*
 * Resolves an object from its type and a registration name.
 */
using System;

namespace Commons.DependencyInjection {
	public interface IDependenciesRepository
	{
		object Resolve(Type type, string name);
	}
}
