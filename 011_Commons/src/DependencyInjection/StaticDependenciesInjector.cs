/*
 * Fills public static properties of a given type from a dependencies repository, so classes that
 * are only used statically can receive dependencies. Each property is resolved by its type with
 * its own name, and a non-null result is assigned. InjectDependencies returns the injector so
 * several types can be handled in one chained call.
 */
using System;
using System.Reflection;

namespace Commons.DependencyInjection
{
    public class StaticDependenciesInjector
    {
        private const BindingFlags FLAGS = BindingFlags.Public | BindingFlags.Static;
        private readonly IDependenciesRepository repository;

        public StaticDependenciesInjector(IDependenciesRepository repository)
        {
            this.repository = repository;
        }

        public StaticDependenciesInjector InjectDependencies<T>()
        {
            return InjectDependencies(typeof(T));
        }

        /// <summary>
        /// Inject dependenciesd for a static type
        /// </summary>
        /// <param name="type">static type</param>
        /// <returns></returns>
        public StaticDependenciesInjector InjectDependencies(Type type)
        {
            foreach (var prop in type.GetProperties(FLAGS))
            {
                object value;
                // A null result leaves the property's current value untouched.
                if ((value = repository.Resolve(prop.PropertyType, prop.Name)) != null)
                {
                    prop.SetValue(null, value, null);
                }
            }
            return this;
        }
    }
}
