namespace Commons.Serialization.Database
{
    /// <summary>
    /// IDatabaseScriptsProvider exposes the database creation script.
    /// </summary>
    public interface IDatabaseScriptsProvider
    {
        /// <summary>
        /// Gets the create script.
        /// </summary>
        string CreateScript { get; }
    }
}
