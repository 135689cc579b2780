/*
 * Saves the legacy client's review-engagement worksheets as an XML file in the client's data
 * folder for the current year. The three legacy sheets are wrapped in a MissonExamen object and
 * written with XmlSerializer to MissionExamen.xml.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using ZENBELIO.Core.Managers;

namespace ZENBELIO.Tools.Converter.ConversionStages.Client
{

    /// <summary>
    /// Container written by XmlSerializer; its public field names become the XML element names, so
    /// renaming a field changes the file's layout.
    /// </summary>
    [Serializable]
    public class MissonExamen
    {
        public global::Client.Feuilles.ComprehensionNature ComprehensionNature;
        public global::Client.Feuilles.ImportanceRelative ImportanceRelative;
        public global::Client.Feuilles.RatiosFinanciers RatiosFinanciers;
    }

    public sealed class ClientStage13 : IClientConversionStage
    {
        /// <summary>
        /// Provides ClientDataYearDirectory, the folder where the XML file is written.
        /// </summary>
        private readonly IClientManager _clientManager;

        public string Stage { get { return "13"; } }

        public ClientStage13(IClientManager clientManager)
        {
            if (clientManager == null)
                throw new ArgumentNullException("clientManager");

            _clientManager = clientManager;
        }

        public void Execute(
            ConvertOptions convertOptions,
            global::Client.Client clientOld,
            Cabinet.Cabinet cabinetOld,
            global::Client.InstitutionsFinancieres.Institution[] institutionsOld,
            ChiffrierMapping chiffrierMapping,
            EtatMapping etatMapping,
            IStatusReporter reporter)
        {

            if (reporter != null)
                reporter.SetStatus("Conversion de la mission d'examen");

            var missonExamen = new MissonExamen
            {
                ComprehensionNature = clientOld.ComprehensionNature,
                ImportanceRelative = clientOld.ImportanceRelative,
                RatiosFinanciers = clientOld.RatiosFinanciers
            };

            var sr = new XmlSerializer(typeof(MissonExamen));
            // StreamWriter on a path creates the file or overwrites an existing one, so running
            // the stage again replaces earlier output; the directory must already exist.
            using (TextWriter writer = new StreamWriter(Path.Combine(_clientManager.ClientDataYearDirectory, "MissionExamen.xml")))
            {
                sr.Serialize(writer, missonExamen);
                writer.Close();
            }
        }
    }
}
