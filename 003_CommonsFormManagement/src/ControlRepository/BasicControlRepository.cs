using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Commons.FormManagement.ControlRepository {
    /// <summary>
    /// Maps a key type to the control class to create, caches at most one instance per key, and
    /// keeps a display name per key. Not synchronized.
    /// </summary>
    internal class BasicControlRepository<TReturn> : IControlRepository<TReturn> where TReturn : System.Windows.Forms.Control {
        // Types defining an empty array.
        static readonly Type[] EMPTY_TYPES = new Type[0];

        // Parameters defining an empty array.
        static readonly object[] EMPTY_PARAMETERS = new object[0];


        /// <summary>
        /// Registrations from key type to the class to instantiate; entries are never removed.
        /// </summary>
        readonly Dictionary<Type, Type> unitializedForms;
        /// <summary>
        /// Cached instances per key type; emptied only by Clear.
        /// </summary>
        readonly Dictionary<Type, TReturn> initializedForms;
        /// <summary>
        /// Holds the same keys as unitializedForms, since Register fills both together.
        /// </summary>
        readonly Dictionary<Type, string> formNames;

        #region IControlRepository<TReturn> Management
        /// <summary>
        /// Constructor.
        /// </summary>
        public BasicControlRepository()
            : base() {
            unitializedForms = new Dictionary<Type, Type>();
            initializedForms = new Dictionary<Type, TReturn>();
            formNames = new Dictionary<Type, string>();
        } // BasicControlRepository<TReturn>

        /// <summary>
        /// Registers a type.
        /// </summary>
        /// <typeparam name="T">
        ///  Registered type.
        /// </typeparam>
        /// <exception cref="ArgumentException">
        /// A type <typeparamref name="T"/> is already registered.
        /// </exception>
        public void Register<T>()
            where T : TReturn {
            // The key and the created class are the same type.
            Register<T, T>(string.Empty);
        } // Register

        /// <summary>
        /// Registers two types.
        /// </summary>
        /// <typeparam name="T">
        ///  Registered type.
        /// </typeparam>
        /// <typeparam name="U">
        ///  The class of the form registered for <typeparamref name="T"/>.
        /// </typeparam>
        /// <exception cref="ArgumentException">
        /// A form of type <typeparamref name="T"/> is already registered.
        /// </exception>
        public void Register<T, U>()
            where U : TReturn {
            Register<T, U>(string.Empty);
        } // Register

        /// <summary>
        /// Registers two types.
        /// </summary>
        /// <typeparam name="T">
        ///  Registered type.
        /// </typeparam>
        /// <param name="displayName">
        ///  The name displayed in gui for <typeparamref name="T"/>.
        ///  Can be <see cref="String.Empty" />.
        /// </param>
        /// <exception cref="ArgumentException">
        /// A form of type <typeparamref name="T"/> is already registered.
        /// </exception>
        public void Register<T>(string displayName)
            where T : TReturn {
            Register<T, T>(displayName);
        } // Register

        /// <summary>
        /// Registers two types.
        /// </summary>
        /// <typeparam name="T">
        ///  Registered type.
        /// </typeparam>
        /// <typeparam name="U">
        ///  The class of the form registered for <typeparamref name="T"/>.
        /// </typeparam>
        /// <param name="displayName">
        ///  The name displayed in gui for <typeparamref name="T"/>.
        ///  Can be <see cref="String.Empty" />.
        /// </param>
        /// <exception cref="ArgumentException">
        /// A form of type <typeparamref name="T"/> is already registered.
        /// </exception>
        public void Register<T, U>(string displayName)
            where U : TReturn {
            // Dictionary.Add throws ArgumentException for a key already registered, before the
            // name is added, so both maps keep the same keys. T is only a key and need not derive
            // from TReturn; only U is instantiated.
            unitializedForms.Add(typeof(T), typeof(U));
            formNames.Add(typeof(T), StringUtils.Default(displayName));
        } // Register

        /// <summary>
        /// Gets a form with the concerned type.
        /// </summary>
        /// <typeparam name="T">
        ///  Registered type.
        /// </typeparam>
        /// <returns>the form</returns>
        /// <exception cref="ArgumentException">
        ///  The concerned form is not registered.
        /// </exception>
        public TReturn Get<T>() {
            return Get(typeof(T), false);
        } // Get

        /// <summary>
        /// Gets a form with the concerned type.
        /// </summary>
        /// <typeparam name="T">
        ///  Registered type.
        /// </typeparam>
        /// <param name="createNew">
        ///  <b>True</b> if the form has to be created,
        ///  <b>false</b> otherwise.
        /// </param>
        /// <returns>the form</returns>
        /// <exception cref="ArgumentException">
        ///  The concerned form is not registered.
        /// </exception>
        public TReturn Get<T>(bool createNew) {
            return Get(typeof(T), createNew);
        } // Get

        /// <summary>
        /// Gets a form with the concerned type.
        /// </summary>
        /// <param name="T">
        ///  Registered type.
        /// </param>
        /// <returns>the form</returns>
        /// <exception cref="ArgumentException">
        ///  The concerned form is not registered.
        /// </exception>
        public TReturn Get(Type T) {
            // Returns the cached instance, creating it on first use.
            return Get(T, false);
        } // Get

        /// <summary>
        /// Gets a form with the concerned type.
        /// </summary>
        /// <param name="T">
        ///  Registered type.
        /// </param>
        /// <param name="createNew">
        ///  <b>True</b> if the form has to be created,
        ///  <b>false</b> otherwise.
        /// </param>
        /// <returns>the form</returns>
        /// <exception cref="ArgumentException">
        ///  The concerned form is not registered.
        /// </exception>
        public TReturn Get(Type T, bool createNew) {
            // A new instance is built on every call; it is not cached and does not replace the
            // cached one.
            if (createNew) {
                if (!unitializedForms.ContainsKey(T))
                    throw new ArgumentException("Form not found.");

                // U needs a public parameterless constructor: GetConstructor returns null
                // otherwise and the call fails with NullReferenceException. The cast cannot fail,
                // since U derives from TReturn.
                return (TReturn)unitializedForms[T]
                    .GetConstructor(EMPTY_TYPES).Invoke(EMPTY_PARAMETERS);
            } else
            { // if unable to find the form, instanciate the class.
                // Created at most once per key until Clear; later calls return the same control.
                if (!initializedForms.ContainsKey(T)) {
                    // Argument exception if the class is not registered neither.
                    if (!unitializedForms.ContainsKey(T))
                        throw new ArgumentException("Form not found.");

                    // Instancing the form.
                    TReturn form = (TReturn)unitializedForms[T]
                        .GetConstructor(EMPTY_TYPES).Invoke(EMPTY_PARAMETERS);

                    // Storing in initialized list; the registration is kept.
                    initializedForms.Add(T, form);
                } // if

                // The form surely exists. Get it.
                return initializedForms[T];
            } // else
        } // Get

        /// <summary>
        /// Gets the name displayed for a registered class.
        /// </summary>
        /// <typeparam name="T">
        /// Registered type.
        /// </typeparam>
        /// <returns>
        /// The name displayed for the form registered for the class.
        /// </returns>
        /// <exception cref="ArgumentException">
        /// <typeparamref name="T"/> is not registered.
        /// </exception>
        public string GetDisplayName<T>() {
            return GetDisplayName(typeof(T));
        } // GetDisplayName

        /// <summary>
        /// Gets the name displayed for a registered class.
        /// </summary>
        /// <param name="T">
        /// Registered type.
        /// </param>
        /// <returns>
        /// The name displayed for the form registered for the class.
        /// </returns>
        /// <exception cref="ArgumentException">
        /// <paramref name="T"/> is not registered.
        /// </exception>
        public string GetDisplayName(Type T) {
            // A name exists for every registered key, even one never instantiated.
            if (!formNames.ContainsKey(T))
                throw new ArgumentException("Form not found.");
            return formNames[T];
        } // GetDisplayName

        /// <summary>
        /// Clears class repository. Next calls to class repository will
        /// instanciate new elements.
        /// </summary>
        public void Clear() {
            // Only cached instances are dropped; registrations and names remain, so the next Get
            // builds new controls. The dropped controls are not disposed here.
            initializedForms.Clear();
        } // Clear
        #endregion IControlRepository<TReturn> Management
    } // class BasicControlRepository<TReturn>

    /// <summary>
    /// Non-generic form for plain controls.
    /// </summary>
    internal class BasicControlRepository : BasicControlRepository<Control>, IControlRepository {
        public BasicControlRepository() : base() { /* Nothing to do */ }
    } // BasicControlRepository
} // namespace Commons.FormManagement.ControlRepository
