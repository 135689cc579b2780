/*
 * Holds export settings as settable properties. The constructor presets AssociesType, RevenuType
 * and InclureIdentification, while the other flags start false and ExportFolderPath starts null.
 */
namespace ZENBELIO.Core.ImportExport.Export.IGRF
{
    public class T1ExportConfiguration
    {
        public T1ExportConfiguration()
        {
            AssociesType        = AssociesType.Unique;
            RevenuType          = RevenuType.Entreprise;
            InclureIdentification = true;
        }

        public AssociesType AssociesType { get; set; }

        /// <summary>
        /// Not set by the constructor, so it keeps its enum's default value until assigned.
        /// </summary>
        public DeclarationType DeclarationType { get; set; }

        public RevenuType RevenuType { get; set; }

        public bool InclureCedulesFiscales { get; set; }

        public bool InclureIdentification { get; set; }

        public string ExportFolderPath { get; set; }

        public bool InverserConjoints { get; set; }

        public bool UseUniqueFilename { get; set; }

        public bool UtiliserFormatTaxprepBureau { get; set; }
    }
}
