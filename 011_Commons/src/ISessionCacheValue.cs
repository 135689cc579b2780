namespace Commons {
    /// <summary>
    /// ISessionCacheValue defines an item that can be cached in a session object with its validity.
    /// </summary>
    public interface ISessionCacheValue<T> {
        /// <summary>
        /// The item carries its own validity, so readers check IsValueValid before using Value.
        /// </summary>
        bool IsValueValid { get; }
        T Value { get; }
        T CacheValue(T value);
    }
}
