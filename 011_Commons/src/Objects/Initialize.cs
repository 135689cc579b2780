namespace Commons.Objects
{
    using System.Linq;

    /// <summary>
    /// Describe a set of rules, given by the user, in order to consistently initialize a 
    /// set of instances of <see cref="T"/>
    /// </summary>
    public sealed class Initialize<T>
    {
        public delegate void InitializeFunction(T value);

        private readonly InitializeFunction[] initializeFunctions;

        public Initialize(params InitializeFunction[] initializeFunctions)
        {
            // Null steps are refused here so Get never has to check them; the array is kept, not
            // copied.
            if (initializeFunctions == null || initializeFunctions.Any(f => f == null))
            {
                throw new System.ArgumentNullException("initializeFunctions");
            }

            this.initializeFunctions = initializeFunctions;
        }

        /// <summary>
        /// Initialize the value using the predifined initialize functions.
        /// </summary>
        /// <param name="value">The value to initialize.</param>
        /// <returns>The input value.</returns>
        public T Get(T value)
        {
            // Steps run in array order on the same object; with a value type T each step gets its
            // own copy.
            foreach (InitializeFunction f in this.initializeFunctions)
            {
                f(value);
            }

            return value;
        }

        /// <summary>
        /// Initialize the value using the predifined initialize functions then 
        /// use the additionnal initilize functions.
        /// </summary>
        /// <param name="value">The value to initialize.</param>
        /// <param name="additionnalInitialization">Additionnal initialize functions.</param>
        /// <returns>The input value.</returns>
        public T Get(T value, params InitializeFunction[] additionnalInitialization)
        {
            // Checked before any step runs, so a bad list leaves the value untouched.
            if (additionnalInitialization == null || additionnalInitialization.Any(f => f == null))
            {
                throw new System.ArgumentNullException("additionnalInitialization");
            }

            this.Get(value);

            foreach (InitializeFunction i in additionnalInitialization)
            {
                i(value);
            }

            return value;
        }

        /// <summary>
        /// Implicit convert an instance of Initialize<T> to an initialization function.
        /// </summary>
        /// <param name="initialize">The instance to convert.</param>
        public static implicit operator InitializeFunction(Initialize<T> initialize)
        {
            // A null instance becomes a no-op step, so it passes the null checks when nested in
            // another Initialize.
            return initialize == null ? (InitializeFunction)((v) => { }) : (v) => initialize.Get(v);
        }
    }
}
