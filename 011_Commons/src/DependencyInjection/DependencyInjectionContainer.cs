/*
 * Registers components by type, by existing instance, or by a one-argument factory delegate, each
 * either unnamed or under a case-insensitive name, and resolves them on demand. Resolving asks the
 * parent container first, then looks for a named match, then the first registration whose type
 * fits. Constructor arguments, factory arguments and writable properties are filled from explicit
 * parameters or by resolving them recursively. The object built for each registration is cached
 * and returned again until ClearInstances runs. Register returns a configurator that adds
 * parameters to that one registration and forwards every other call to the container, so calls can
 * be chained.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace Commons.DependencyInjection
{
    public class DependencyInjectionContainer : IContainer, IDependenciesRepository
    {
        #region ComponentConfigurator
        /// <summary>
        /// Returned from each Register call. AddParameter and AddComponentParameter change the
        /// registration it wraps, which the container holds too, so they take effect on the next
        /// resolution that builds it.
        /// </summary>
        private class ComponentConfigurator : IContainerComponentConfigurator, IContainer, IDependenciesRepository
        {
            private readonly DependencyInjectionContainer container;
            private readonly InstanciableType instanciableType;

            public ComponentConfigurator(DependencyInjectionContainer container, InstanciableType instanciableType)
            {
                this.container = container;
                this.instanciableType = instanciableType;
            }

            #region IContainerComponentConfigurator Members

            /// <summary>
            /// Dictionary.Add throws if the same parameter name is given twice for one
            /// registration.
            /// </summary>
            public IContainerComponentConfigurator AddParameter(string name, object value)
            {
                instanciableType.AddParameter(name, value);
                return this;
            }

            /// <summary>
            /// Makes the member with this name resolve strictly from the named registration
            /// componentName instead of by its own name or by type.
            /// </summary>
            public IContainerComponentConfigurator AddComponentParameter(string name, string componentName)
            {
                instanciableType.AddComponentParameter(name, componentName);
                return this;
            }

            #endregion

            #region IContainer Members

            public IContainerComponentConfigurator Register<T>()
            {
                return container.Register<T>();
            }

            public IContainerComponentConfigurator Register<T>(string name)
            {
                return container.Register<T>(name);
            }

            public IContainerComponentConfigurator Register(Type type)
            {
                return container.Register(type);
            }

            public IContainerComponentConfigurator Register(Type type, string name)
            {
                return container.Register(type, name);
            }

            public IContainerComponentConfigurator Register(object instance)
            {
                return container.Register(instance);
            }

            public IContainerComponentConfigurator Register(object instance, string name)
            {
                return container.Register(instance, name);
            }

            public IContainerComponentConfigurator Register<T1, TResult>(Func<T1, TResult> function)
            {
                return container.Register(function);
            }

            public IContainerComponentConfigurator Register<T1, TResult>(Func<T1, TResult> function, string name)
            {
                return container.Register(function, name);
            }

            public T Resolve<T>()
            {
                return container.Resolve<T>();
            }

            public T Resolve<T>(string name)
            {
                return container.Resolve<T>(name);
            }

            public object Resolve(Type type)
            {
                return container.Resolve(type);
            }
            public object Resolve(Type type, string name)
            {
                return container.Resolve(type, name);
            }
            public object Resolve(Type type, string name, bool nameMandatory)
            {
                return container.Resolve(type, name, nameMandatory);
            }

            public T Create<T>()
            {
                return container.Create<T>();
            }

            public object Create(Type type)
            {
                return container.Create(type);
            }

            public void ClearInstances()
            {
                container.ClearInstances();
            }

            #endregion
        }
        #endregion

        #region InstanciableType
        /// <summary>
        /// One registration, in one of three modes: a type to construct, a ready-made instance, or
        /// a method plus target to invoke. Instance caches the result of building it.
        /// </summary>
        private class InstanciableType
        {
            private readonly Dictionary<string, object> parameters;
            private readonly Dictionary<string, string> componentParameters;
            /// <summary>
            /// False only for registered instances, so ClearInstances never drops an object the
            /// caller supplied.
            /// </summary>
            private readonly bool canRecreate;
            public Type Type { get; private set; }
            public object Instance { get; set; }
            public MethodInfo Method { get; private set; }
            public object Target { get; private set; }

            public InstanciableType()
            {
                parameters = new Dictionary<string, object>();
                componentParameters = new Dictionary<string, string>();
            }

            public InstanciableType(Type type)
                : this()
            {
                Type = type;
                Instance = null;
                Method = null;
                canRecreate = true;
            }

            public InstanciableType(object instance)
                : this()
            {
                // The registered type is the runtime type of the object, so it matches any base
                // type or interface of that object.
                Type = instance.GetType();
                Instance = instance;
                Method = null;
                canRecreate = false;
            }

            public InstanciableType(MethodInfo method, object target)
                : this()
            {
                Target = target;
                // A factory is matched by its declared return type, not by what it actually
                // returns.
                Type = method.ReturnType;
                Instance = null;
                Method = method;
                canRecreate = true;
            }

            public void AddParameter(string name, object value)
            {
                parameters.Add(name, value);
            }

            public object GetParameter(string name)
            {
                object value;
                // A parameter explicitly set to null reads the same as a missing one, so
                // getInstance falls back to resolving that member.
                return parameters.TryGetValue(name, out value) ? value : null;
            }

            public void AddComponentParameter(string name, string component)
            {
                componentParameters.Add(name, component);
            }

            public string GetComponentParameter(string name)
            {
                string value;
                return componentParameters.TryGetValue(name, out value) ? value : null;
            }

            /// <summary>
            /// Types and factories are rebuilt on the next resolution; registered instances are
            /// left alone.
            /// </summary>
            public void ClearInstance()
            {
                if (canRecreate)
                {
                    Instance = null;
                }
            }

            public override string ToString()
            {
                return Type.ToString();
            }
        }
        #endregion

        /// <summary>
        /// Kept in registration order; when several unnamed registrations fit a type, the earliest
        /// one wins.
        /// </summary>
        private readonly List<InstanciableType> unnamed;
        private readonly Dictionary<string, InstanciableType> named;
        private readonly IContainer parentContainer;

        public DependencyInjectionContainer()
            : this(null)
        {
        }

        public DependencyInjectionContainer(IContainer parentContainer)
        {
            unnamed = new List<InstanciableType>();
            // Names compare case-insensitively, so "Db" and "db" clash on registration.
            named = new Dictionary<string, InstanciableType>(StringComparer.InvariantCultureIgnoreCase);
            this.parentContainer = parentContainer;
        }

        #region Register
        public IContainerComponentConfigurator Register<T>()
        {
            return Register(typeof(T));
        }

        public IContainerComponentConfigurator Register<T>(string name)
        {
            return Register(typeof(T), name);
        }

        /// <summary>
        /// Unnamed registrations have no duplicate check; registering the same type twice adds a
        /// second entry that is only reached if the first does not fit.
        /// </summary>
        public IContainerComponentConfigurator Register(Type type)
        {
            var instanceType = new InstanciableType(type);
            unnamed.Add(instanceType);

            return new ComponentConfigurator(this, instanceType);
        }

        public IContainerComponentConfigurator Register(Type type, string name)
        {
            var instanceType = new InstanciableType(type);
            register(instanceType, name);

            return new ComponentConfigurator(this, instanceType);
        }

        public IContainerComponentConfigurator Register(object instance)
        {
            var instanceType = new InstanciableType(instance);
            unnamed.Add(instanceType);

            return new ComponentConfigurator(this, instanceType);
        }

        public IContainerComponentConfigurator Register(object instance, string name)
        {
            var instanceType = new InstanciableType(instance);
            register(instanceType, name);

            return new ComponentConfigurator(this, instanceType);
        }

        public IContainerComponentConfigurator Register<T1, TResult>(Func<T1, TResult> function)
        {
            var instanceType = new InstanciableType(function.Method, function.Target);
            unnamed.Add(instanceType);

            return new ComponentConfigurator(this, instanceType);
        }

        public IContainerComponentConfigurator Register<T1, TResult>(Func<T1, TResult> function, string name)
        {
            var instanceType = new InstanciableType(function.Method, function.Target);
            register(instanceType, name);
            return new ComponentConfigurator(this, instanceType);
        }

        /// <summary>
        /// Both checks throw before anything is added, so a failed named registration leaves the
        /// container unchanged.
        /// </summary>
        private void register(InstanciableType instanciableType, string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentException("name cannot be empty.");
            }

            if (named.ContainsKey(name))
            {
                throw new ArgumentException("name is already in use");
            }

            named.Add(name, instanciableType);
        }

        #endregion
        #region Resolve
        public T Resolve<T>()
        {
            return ObjectUtils.Cast<T>(Resolve(typeof(T)));
        }

        public T Resolve<T>(string name)
        {
            return ObjectUtils.Cast<T>(Resolve(typeof(T), name));
        }

        /// <summary>
        /// An empty name with nameMandatory false skips the named lookup and goes straight to
        /// matching by type.
        /// </summary>
        public object Resolve(Type type)
        {
            return Resolve(type, String.Empty, false);
        }

        /// <summary>
        /// With a name, only the named registration can satisfy the call; no fallback to a type
        /// match.
        /// </summary>
        public object Resolve(Type type, string name)
        {
            return Resolve(type, name, true);
        }
        public T Create<T>()
        {
            return ObjectUtils.Cast<T>(Create(typeof(T)));
        }

        public object Create(Type type)
        {
            // Builds from a fresh registration each time, so the result is never cached, though
            // its dependencies resolved through the container are.
            return getInstance(new InstanciableType(type));
        }

        public object Resolve(Type type, string name, bool nameMandatory)
        {
            // The parent is asked first, so a parent registration always hides one of the same
            // kind here.
            object output = (parentContainer == null) ? null : parentContainer.Resolve(type, name, nameMandatory);
            if (output == null)
            {
                InstanciableType iType;
                // Example: resolving type ILog with name "logger" and nameMandatory false uses the
                // registration named "Logger" if its type fits ILog; otherwise it uses the first
                // unnamed, then named, registration that fits. With nameMandatory true and no
                // fitting named registration, it returns null.
                output = getInstance((!String.IsNullOrEmpty(name) && named.TryGetValue(name, out iType) && type.IsAssignableFrom(iType.Type))
                                         ? iType
                                         : ((nameMandatory && !String.IsNullOrEmpty(name)) ? null : unnamed.Union(named.Values).FirstOrDefault(i => type.IsAssignableFrom(i.Type))));
            }
            return output;
        }

        /// <summary>
        /// Efface les instances existantes
        /// </summary>
        public void ClearInstances()
        {
            // Registrations built from an instance keep their object because ClearInstance ignores
            // them.
            foreach (var instanceType in named.Values)
            {
                instanceType.ClearInstance();
            }
            foreach (var instanceType in unnamed)
            {
                instanceType.ClearInstance();
            }
        }


        private object getInstance(InstanciableType instanciableType)
        {
            if (instanciableType == null)
            {
                return null;
            }
            // Each registration is built once, so repeated resolutions return the same object.
            if (instanciableType.Instance != null)
            {
                return instanciableType.Instance;
            }
            if (instanciableType.Method != null)
            {
                // For each factory argument: an explicit parameter value, else the component named
                // by AddComponentParameter (required), else a registration named like the argument
                // or the first one whose type fits.
                var dependencies = instanciableType.Method.GetParameters()
                                                   .Select((p) => instanciableType.GetParameter(p.Name) ??
                                                        Resolve(p.ParameterType, instanciableType.GetComponentParameter(p.Name) ?? p.Name,
                                                                instanciableType.GetComponentParameter(p.Name) != null)).ToArray();
                // A null from any argument aborts the call; the factory is not invoked with
                // partial arguments.
                if (!dependencies.All((v) => v != null))
                {
                    throw new InvalidOperationException("Missing dependencies for constructor method");
                }
                instanciableType.Instance = instanciableType.Method.Invoke(instanciableType.Target, dependencies);
                return instanciableType.Instance;
            }

            // The object is allocated and cached before its constructor runs, so a dependency that
            // resolves back to this registration during construction gets this same object instead
            // of recursing.
            instanciableType.Instance = FormatterServices.GetUninitializedObject(instanciableType.Type);

            Type[] unmetDependencyTypes = null;
            try
            {
            // Constructors are tried from most to fewest parameters; the first whose arguments all
            // resolve is used.
            foreach (ConstructorInfo constructor in (from c in instanciableType.Type.GetConstructors() orderby c.GetParameters().Count() descending select c))
            {
                // Arguments are found the same way as for factory methods: explicit value, then
                // named component, then by argument name or type.
                var dependencies = constructor.GetParameters()
                                              .Select((p) => instanciableType.GetParameter(p.Name) ??
                                                   Resolve(p.ParameterType, instanciableType.GetComponentParameter(p.Name) ?? p.Name,
                                                           instanciableType.GetComponentParameter(p.Name) != null)).ToArray();
                if (dependencies.All((v) => v != null))
                {
                    // Runs the constructor on the already-allocated object, so the cached
                    // reference stays valid.
                    constructor.Invoke(instanciableType.Instance, dependencies);
                    // Only public writable properties declared on this type itself are set; a
                    // property that resolves to null keeps the value the constructor gave it.
                    foreach (var prop in instanciableType.Type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where((p) => p.CanWrite))
                    {
                        object ov;
                        if ((ov = instanciableType.GetParameter(prop.Name) ?? Resolve(prop.PropertyType, instanciableType.GetComponentParameter(prop.Name) ?? prop.Name,
                                                                                     instanciableType.GetComponentParameter(prop.Name) != null)) != null)
                        {
                            prop.SetValue(instanciableType.Instance, ov, null);
                        }
                    }
                    return instanciableType.Instance;
                }
                // Records which argument types failed for this constructor; each attempt
                // overwrites it, so the error message lists those of the last constructor tried,
                // the one with the fewest parameters.
                unmetDependencyTypes = (from p in dependencies.Select((p, i) => (p == null) ? constructor.GetParameters()[i].ParameterType : (Type)null)
                                        where p != null
                                        select p).ToArray();
            }

            // When no constructor succeeds, the uninitialized object is dropped from Instance, so
            // later resolutions try again.
            throw new InvalidOperationException(String.Format("Missing dependencies for object of type {0}:\n\n{1}",
                                                              instanciableType.Type, String.Join(Environment.NewLine, (from p in unmetDependencyTypes
                                                                                                                       select p.ToString()).ToArray())));
            }
            catch
            {
                // Clears the half-built object whatever failed, including a constructor or
                // property setter throwing.
                instanciableType.Instance = null;
                throw;
            }
        }

        #endregion
    }
}
