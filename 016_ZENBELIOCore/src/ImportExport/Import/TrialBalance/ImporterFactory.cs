using System;
using System.Linq;

namespace ZENBELIO.Core.ImportExport.Import.TrialBalance
{
    /// <summary>
    /// Builds the trial balance importer registered under an id by its [Importer] attribute.
    /// </summary>
    public sealed class ImporterFactory
    {
        public static readonly ImporterFactory Instance = new ImporterFactory();

        private ImporterFactory()
        {
        }

        /// <summary>
        /// A new importer for the id, or null when no importer has that id.
        /// </summary>
        public Importer Create(string importerId)
        {
            var attribute = typeof(ImporterFactory).Assembly.GetTypes()
                .SelectMany(t => t.GetCustomAttributes(typeof(ImporterAttribute), false).Cast<ImporterAttribute>())
                .FirstOrDefault(a => a.UniqueId == importerId);
            return attribute == null ? null : (Importer)Activator.CreateInstance(attribute.ImporterType, true);
        }
    }
}
