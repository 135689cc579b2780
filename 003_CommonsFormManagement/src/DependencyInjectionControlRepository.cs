/*
 * Maps a requested key type to a registered implementation type and gets instances of that type
 * from a dependency-injection container. Register adds the implementation type to the container
 * under the key type's full name, then records the key's display name and its
 * key-to-implementation mapping in two dictionaries. Get looks the key up in that mapping and asks
 * the container either to create a fresh instance or to resolve one. Clear only forwards to the
 * container. A non-generic subclass fixes the control type to Control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Commons.DependencyInjection;
using Commons.FormManagement.ControlRepository;

namespace Commons.FormManagement
{
    public class DependencyInjectionControlRepository<TReturn> : IControlRepository<TReturn> where TReturn : Control
    {
        private readonly IContainer container;
        /// <summary>
        /// Key type to implementation type. Only the implementation is constrained to TReturn, so
        /// the key can be any type, such as a data type whose selector control is registered
        /// against it.
        /// </summary>
        private readonly Dictionary<Type, Type> relatedTypes;
        /// <summary>
        /// Display name per key type, holding string.Empty when registered without one.
        /// </summary>
        private readonly Dictionary<Type, string> formNames;

        public DependencyInjectionControlRepository(IContainer container)
        {
            this.container = container;
            this.relatedTypes = new Dictionary<Type, Type>();
            this.formNames = new Dictionary<Type, string>();
        }

        public void Register<T>() where T : TReturn
        {
            // A single-type registration uses T as both the key and the implementation.
            this.Register<T, T>(string.Empty);
        }
        
        public void Register<T, U>() where U : TReturn
        {
            this.Register<T, U>(string.Empty);
        }

        public void Register<T>(string displayName) where T : TReturn
        {
            this.Register<T, T>(displayName);
        }

        public void Register<T, U>(string displayName) where U : TReturn
        {
            // The container call runs before both Dictionary.Add calls. Registering the same key
            // twice makes Add throw ArgumentException after the container registration has already
            // happened.
            container.Register(typeof(U), typeof(T).FullName);
            formNames.Add(typeof(T), displayName);
            this.relatedTypes.Add(typeof(T), typeof(U));
        }
        
        public TReturn Get<T>()
        {
            // Without createNew, the container's Resolve is used rather than Create.
            return this.Get(typeof(T), false);
        }
        
        public TReturn Get<T>(bool createNew)
        {
            return this.Get(typeof(T), createNew);
        }

        public TReturn Get(Type T)
        {
            return this.Get(T, false);
        }

        public TReturn Get(Type T, bool createNew)
        {
            // Only keys passed to Register are accepted; an unknown type throws ArgumentException
            // and never reaches the container.
            if (!this.relatedTypes.ContainsKey(T))
            {
                throw new ArgumentException("Form not found.");
            }
            var type =  this.relatedTypes[T];
            // The cast holds because Register requires the implementation type U to derive from
            // TReturn.
            return (TReturn)(createNew ? container.Create(type) : container.Resolve(type));
        }

        public string GetDisplayName<T>()
        {
            return this.GetDisplayName(typeof(T));
        }

        public string GetDisplayName(Type T)
        {
            // An unregistered type and one registered without a name both return string.Empty.
            return !this.formNames.ContainsKey(T) ? string.Empty : this.formNames[T];
        }

        public void Clear()
        {
            // Only container instances are cleared; both dictionaries keep their entries, so
            // registrations survive a Clear.
            container.ClearInstances();
        }
    }

    /// <summary>
    /// Non-generic variant for plain Controls, used where IControlRepository is required.
    /// </summary>
    internal class DependencyInjectionControlRepository : DependencyInjectionControlRepository<Control>, IControlRepository
    {
        public DependencyInjectionControlRepository(IContainer container) : base(container)
        {
        }
    }
}
