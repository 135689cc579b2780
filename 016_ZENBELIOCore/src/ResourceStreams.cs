/*
 * Opens streams over resources embedded in the assembly that contains this class: SQL creation
 * scripts and XML definition files, each reached through its manifest name. Every property read
 * returns a new stream that the caller must dispose, and null if no resource has that name.
 */
using System.IO;
using System.Reflection;

namespace ZENBELIO.Core
{
    public static class ResourceStreams
    {
        public static Stream DatabaseClientCreate
        {
            // nameof(Core) yields "Core", so this name resolves to
            // "ZENBELIO.Core.Database.database_client_create.sql"; renaming the namespace segment
            // changes the looked-up name.
            get { return GetStream($"ZENBELIO.{nameof(Core)}.Database.database_client_create.sql"); }
        }
        
        public static Stream DatabaseChiffrierCreate
        {
            get { return GetStream($"ZENBELIO.{nameof(Core)}.Database.database_chiffrier_create.sql"); }
        }
        
        public static Stream DatabaseCommonCreate
        {
            get { return GetStream($"ZENBELIO.{nameof(Core)}.Database.database_common_create.sql"); }
        }
        
        public static Stream ModelChiffrier
        {
            get { return GetStream($"ZENBELIO.{nameof(Core)}.ModelChiffrier.xml"); }
        }
        
        public static Stream TaxprepT2042Definition
        {
            get { return GetStream($"ZENBELIO.{nameof(Core)}.ImportExport.Export.IGRF.TaxprepT2042Definition.xml"); }
        }
        
        public static Stream TaxprepT2125Definition
        {
            get { return GetStream($"ZENBELIO.{nameof(Core)}.ImportExport.Export.IGRF.TaxprepT2125Definition.xml"); }
        }
        
        public static Stream UnitesProductives
        {
            get { return GetStream($"ZENBELIO.{nameof(Core)}.UnitesProductives.xml"); }
        }

        public static Stream Igrf
        {
            get { return GetStream($"ZENBELIO.{nameof(Core)}.IGRF.xml"); }
        }

        private static Stream GetStream(string path)
        {
            // GetExecutingAssembly resolves to the assembly holding this code, so the resources
            // must be embedded in that same assembly.
            return Assembly.GetExecutingAssembly().GetManifestResourceStream(path);
        }
    }
}
