/*
 * Writes the current client's data to export files, asking for destinations through save dialogs
 * unless the configuration fixes a path. The IGRF and T2 exports use a fixed location when the
 * unique-export option is on. TEDF writes an XML declaration and, when the data includes the
 * financial statements, a PDF; both paths are kept in XmlFilePath and PdfFilePath for the caller.
 * Notes are exported in document order to a text file or to the clipboard. GetParams builds
 * default TEDF parameters from the active company, year and client directory, and callers can pass
 * them to ExportTEDF.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ZENBELIO.Core.Config;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.ImportExport.Export.IGRF;
using ZENBELIO.Core.ImportExport.Export.TEDF;
using ZENBELIO.Core.Managers;
using ZENBELIO.Export.NoteComplementaires;
using ZENBELIO.Core.Providers;
using ZENBELIO.Data.Chiffrier;

namespace ZENBELIO.Managers
{
    public class ExportManager
    {
        private const string ExtensionIGRF = ".gfi";
        private const string ExtensionTEDF = ".xml";
        private const string ExtensionTaxP = ".csv";
        private const string ExtensionNC = ".txt";

        private readonly IClientManager clientManager;
        private readonly IAgricoleManager agricoleManager;
        private readonly ZENBELIOConfigManager config;
        private readonly IEntrepriseClientManager entrepriseClientManager;
        private readonly IChiffrierManager chiffrierManager;
        private readonly ZENBELIO.Documents.IDocumentsOrderManager notesOrderManager;
        private readonly IActiveYearProvider activeYearProvider;
        private readonly ZENBELIO.Core.Managers.ICompositePrintManager printManager;
        private readonly EtatFormulas etats;

        /// <summary>
        /// Set by ExportTEDF even when no PDF is produced, in which case the file at this path has
        /// just been deleted.
        /// </summary>
        public string PdfFilePath { get; private set; }

        public string XmlFilePath { get; private set; }
        public ExportManager(
            IClientManager clientManager,
            IAgricoleManager agricoleManager,
            ZENBELIOConfigManager config,
            IEntrepriseClientManager entrepriseClientManager,
            IChiffrierManager chiffrierManager,
            ZENBELIO.Documents.IDocumentsOrderManager notesOrderManager,
            IActiveYearProvider activeYearProvider,
            ICompositePrintManager printManager, EtatFormulas etats)
        {
            if (clientManager == null) { throw new ArgumentNullException("clientManager"); }
            if (agricoleManager == null) { throw new ArgumentNullException("agricoleManager"); }
            if (config == null) { throw new ArgumentNullException("config"); }
            if (entrepriseClientManager == null) { throw new ArgumentNullException("entrepriseClientManager"); }
            if (chiffrierManager == null) { throw new ArgumentNullException("chiffrierManager"); }
            if (notesOrderManager == null) { throw new ArgumentNullException("notesOrderManager"); }
            if (activeYearProvider == null) { throw new ArgumentNullException("activeYearProvider"); }
            if (etats == null) { throw new ArgumentNullException("etats"); }
            this.config = config;
            this.entrepriseClientManager = entrepriseClientManager;
            this.notesOrderManager = notesOrderManager;
            this.chiffrierManager = chiffrierManager;
            this.clientManager = clientManager;
            this.agricoleManager = agricoleManager;
            this.activeYearProvider = activeYearProvider;
            this.printManager = printManager;
            this.etats = etats;
        }

        /// <summary>
        /// With the unique option on, the configured path is used without asking; with the option
        /// off or a blank configured path, a save dialog is shown, and cancelling it exports
        /// nothing.
        /// </summary>
        public void ExportIGRF()
        {
            string filename = string.Empty;
            if (config.Config.Export.IGRFUnique)
            {
                filename = config.Config.Export.IGRFUniquePath;
            }
            if (string.IsNullOrEmpty(filename))
            {
                using (SaveFileDialog saveDialog = new SaveFileDialog())
                {
                    saveDialog.DefaultExt = ExtensionIGRF;
                    saveDialog.InitialDirectory = clientManager.ClientDataYearDirectory;
                    saveDialog.Filter = "Fichiers IGRF (*.gfi) | *.gfi";
                    saveDialog.FileName = clientManager.FileName + ExtensionIGRF;
                    if (saveDialog.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                    filename = saveDialog.FileName;
                }
            }

            new IGRFExporter(chiffrierManager.Chiffrier).Export(filename, entrepriseClientManager.EntrepriseClient);
            MessageBox.Show(
                string.Format("Exportation des données IGRF terminée.\r\nLe fichier IGRF est situé à :\r\n{0}", filename),
                "ZENBELIO",
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);

        }
        /// <summary>
        /// With the unique option on, the file is Annexe1.csv in the directory of the configured
        /// IGRF path, so the dialog is skipped even when that path is blank; otherwise the user
        /// picks a .csv name.
        /// </summary>
        public void ExportT2()
        {
            string filename = string.Empty;
            if (config.Config.Export.IGRFUnique)
            {
                 filename = UniqueFilePath() + "Annexe1.csv";
            }
            if (string.IsNullOrEmpty(filename))
            {
                using (SaveFileDialog saveDialog = new SaveFileDialog())
                {
                    saveDialog.DefaultExt = ExtensionTaxP;
                    saveDialog.InitialDirectory = clientManager.ClientDataYearDirectory;
                    saveDialog.Filter = "Fichiers TaxPrep (*.csv) | *.csv";
                    saveDialog.FileName = clientManager.FileName + ExtensionTaxP;
                    if (saveDialog.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                    filename = saveDialog.FileName;
                }
            }

            new T2AnnexeExport(etats, entrepriseClientManager).Export(filename);
            MessageBox.Show(
                string.Format("Exportation des données IGRF terminée.\r\nLe fichier IGRF est situé à :\r\n{0}", filename),
                "ZENBELIO",
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);

        }
        private string UniqueFilePath()
        {
            // If the path has no directory separator, LastIndexOf returns -1 and Remove(0) gives an empty
            // string, so the bare file name is relative to the current directory.
            int ei = config.Config.Export.IGRFUniquePath.LastIndexOf(Path.DirectorySeparatorChar);
            return config.Config.Export.IGRFUniquePath.Remove(ei+1);
        }
        /// <summary>
        /// Creates both output folders, names the files IDDossier_year_declaration_datatype, and
        /// deletes any existing files with those names; File.Delete does nothing when a file is
        /// absent. The XML is always written.
        /// </summary>
        public void ExportTEDF(TEDFExportParams parameters)
        {
            ZENBELIOAppPaths.CreateFolderPath(parameters.PathXML);
            ZENBELIOAppPaths.CreateFolderPath(parameters.PathPDF);
            XmlFilePath = Path.Combine(
                parameters.PathXML, entrepriseClientManager.EntrepriseClient.IDDossier + "_" + activeYearProvider.Year + "_" + parameters.DeclarationType + "_" +
                parameters.DataType + ExtensionTEDF);
            PdfFilePath = Path.Combine(
                parameters.PathPDF, string.Format("{0}_DalteRio_{1}_{2}_{3}.pdf", entrepriseClientManager.EntrepriseClient.IDDossier, activeYearProvider.Year,
                                                  parameters.DeclarationType, parameters.DataType));
            File.Delete(XmlFilePath);
            File.Delete(PdfFilePath);

            new TEDFExporter(
                entrepriseClientManager.EntrepriseClient,
                chiffrierManager.Chiffrier,
                agricoleManager.RenseignementsAgri).Export(
                    XmlFilePath, parameters.DataType, parameters.DeclarationType);

            // The PDF is produced only when the requested data includes the financial statements (E).
            if ((parameters.DataType & TEDFDataType.E) == TEDFDataType.E)
            {
                // The print task fills a document sized from the default printer's paper, then the
                // PDF engine writes it to PdfFilePath.
                Commons.Print.IPdfPrintTask pdfPrintTask = (Commons.Print.IPdfPrintTask)printManager.PrintInstitutionsFinancieresPdf();
                System.Drawing.Printing.PrinterSettings printerSettings = config.Config.Print.DefaultPrinterSettings;
                Commons.Print.Documents.Document doc = new Commons.Print.Documents.Document(printerSettings.DefaultPageSettings.PaperSize) { Name = pdfPrintTask.Name };
                pdfPrintTask.Print(doc);
                // Rebuilt with the same format as above, so the path does not change.
                PdfFilePath = Path.Combine(
                               parameters.PathPDF, string.Format("{0}_DalteRio_{1}_{2}_{3}.pdf", entrepriseClientManager.EntrepriseClient.IDDossier, activeYearProvider.Year,
                                                                 parameters.DeclarationType, parameters.DataType));
                // Directory.CreateDirectory does nothing when the folder already exists.
                if (!System.IO.File.Exists(PdfFilePath))
                    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(PdfFilePath));
                using (Commons.Print.PrintEngines.PdfDocumentPrintEngine pdf = new Commons.Print.PrintEngines.PdfDocumentPrintEngine(printerSettings, doc) { FilePath = PdfFilePath })
                {
                    // A separate cover image is applied only when a background image is enabled as
                    // well.
                    if (config.Config.ZENBELIOPdfConfig.UseBackgroundImage)
                    {
                        pdf.BackgroundImageFilePath = config.Config.ZENBELIOPdfConfig.BackgroundImagePath;
                        if (config.Config.ZENBELIOPdfConfig.UseDifferentCoverImage)
                        {
                            pdf.CoverImageFilePath =
                                config.Config.ZENBELIOPdfConfig.CoverImagePath;
                        }
                    }
                    pdf.Print();
                }
            }

        }

        /// <summary>
        /// Nothing is written if the dialog is cancelled.
        /// </summary>
        public void ExportNC()
        {
            using (SaveFileDialog saveDialog = new SaveFileDialog())
            {
                saveDialog.DefaultExt = ExtensionNC;
                saveDialog.InitialDirectory = clientManager.ClientDataYearDirectory;
                saveDialog.FileName = clientManager.FileName + ExtensionNC;
                if (saveDialog.ShowDialog() == DialogResult.OK)
                {
                    new NCExporter(notesOrderManager.OrderedNotes).Export(saveDialog.FileName);
                }
            }
        }

        /// <summary>
        /// Built from the current company, its agricultural information, the client's year
        /// directory, the active year and the next year.
        /// </summary>
        public TEDFExportParams GetParams()
        {
            return new TEDFExportParams(
                entrepriseClientManager.EntrepriseClient,
                agricoleManager.RenseignementsAgri,
                clientManager.ClientDataYearDirectory,
                activeYearProvider.Year,
                activeYearProvider.NextYear);

        }
        /// <summary>
        /// Same notes and order as ExportNC, but placed on the clipboard with no dialog.
        /// </summary>
        public void ExportNCClipboard()
        {
            new NCExporter(notesOrderManager.OrderedNotes).ExportToClipboard();
        }
    }
}
