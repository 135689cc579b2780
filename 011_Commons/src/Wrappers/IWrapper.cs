namespace Commons.Wrappers {
    /// <summary>
    /// Generic interface which enables to wrap another object
    /// </summary>
    /// <typeparam name="T"> wrapped object type</typeparam>
    public interface IWrapper<T> {
        /// <summary>
        /// This method must returns the wrapped object
        /// </summary>
        T Internal { get; }
    }
}
