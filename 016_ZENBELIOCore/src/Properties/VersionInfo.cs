namespace ZENBELIO.Core.Properties
{
    /// <summary>
    /// The product name and version shown in the assembly information.
    /// </summary>
    internal static class VersionInfo
    {
        public const string VersionFull = "ZENBELIO 2025";
    }
}
