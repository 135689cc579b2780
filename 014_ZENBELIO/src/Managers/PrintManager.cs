/*
 * Turns print tasks into paginated documents and sends each one to a PDF file, a print preview or
 * the printer. Print(params) reads the default printer settings and paper size once. It adds a
 * black demonstration layer when the product is not activated. For draft-capable tasks it also
 * adds a gray watermark layer and a footer, both taken from the open client's mandate print
 * options. IPdfPrintTask tasks get a generated file name when none is set, are written by PrintPdf
 * and opened through the shell. Other tasks go to the static Print, which shows a preview only
 * when a single task was passed. At the end, a message appears if every document produced was
 * empty.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Commons.Activation;
using Commons.Print;
using Commons.Print.Documents;
using Commons.Print.Elements;
using Commons.Print.PrintEngines;
using ZENBELIO.Core.Config;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Print.Documents.Etats;
using ZENBELIO.Data.Entreprises.Clients.Mandats;

namespace ZENBELIO.Managers
{
    public class PrintManager : IPrintProvider
    {
        private readonly IActiveYearProvider activeYearProvider;
        private readonly IActivationManager activationManager;
        private readonly ZENBELIOConfigManager config;
        private readonly EntrepriseClientManager entrepriseClientManager;

        public PrintManager(ZENBELIOConfigManager config, EntrepriseClientManager entrepriseClientManager, IActivationManager activationManager, IActiveYearProvider activeYearProvider)
        {
            this.activeYearProvider = activeYearProvider;
            // Each assignment stores the argument, then tests it, so a null throws before the
            // manager is used. activeYearProvider is stored without a check.
            if ((this.config = config) == null)
            {
                throw new ArgumentNullException("config");
            }
            if ((this.entrepriseClientManager = entrepriseClientManager) == null)
            {
                throw new ArgumentNullException("EntrepriseClientManager");
            }
            if ((this.activationManager = activationManager) == null)
            {
                throw new ArgumentNullException("EntrepriseClientManager");
            }
        }

        public enum TypeImpression
        {
            Comptable,
            Financiere
        }
        #region IPrintProvider Members

        public void Print(IPrintTask task)
        {
            // Routes a single task through the array overload, so it counts as one task and gets a
            // preview.
            Print(new[] {task});
        }

        public void Print(params IPrintTask[] tasks)
        {
            // Read once, so all tasks in one call share the same printer and paper size.
            PrinterSettings printerSettings = config.Config.Print.DefaultPrinterSettings;
            PaperSize currentPaperSize = printerSettings.DefaultPageSettings.PaperSize;

            List<Document> documents = new List<Document>();

            PageLayer backgroundPageLayer = null;
            // The same demonstration layer instance is passed to every document in this call.
            if (!activationManager.Activated)
            {
                backgroundPageLayer =
                    new PageLayer(new MentionElement("DÉMONSTRATION", Color.Black, new Font(Documents.Etats.Styles.Style.Default.Font.FontFamily, 72f))
                                  , true
                                  , true);
            }

            PageLayer watermarkPageLayer = null;
            // Dereferences EntrepriseClient.Mandat, so Print needs a client to be open.
            OptionsImpression impression = entrepriseClientManager.EntrepriseClient.Mandat.MandatOptionsImpression;
            foreach (IPrintTask task in tasks)
            {
                // Null entries are skipped, but they still count in tasks.Length for the preview
                // decision.
                if (task == null) continue;
                // Reset for each task so a watermark from an earlier draft-capable task does not
                // carry over.
                watermarkPageLayer = null;
                // MentionPageTitre and MentionPagesDalteRio fill the two flag arguments that the
                // demonstration layer sets to true.
                if (!String.IsNullOrEmpty(impression.MentionText) && task.SupportDraftMode)
                {
                    watermarkPageLayer =
                        new PageLayer(new MentionElement(impression.MentionText, Color.DarkGray, new Font(Documents.Etats.Styles.Style.Default.Font.FontFamily, 72f))
                                      , impression.MentionPageTitre
                                      , impression.MentionPagesDalteRio);
                }
                Document document = new Document(currentPaperSize, watermarkPageLayer, backgroundPageLayer) {Name = task.Name};

                task.Print(document);

                // Footers are added only after task.Print, since the pages exist only then. Only
                // pages with an empty footer get one, so a task's own footer is kept.
                if (!String.IsNullOrEmpty(impression.MentionText) && task.SupportDraftMode)
                {
                    foreach (Page page in document.Pages)
                    {
                        if (page.PageProperties.Footer.IsEmpty)
                        {
                            page.PageProperties.Footer.Add(new MentionFooter());
                        }
                    }
                }


                // Added before branching, so CheckIfEmpty sees PDF documents as well as printed
                // ones.
                documents.Add(document);
                if (task is IPdfPrintTask)
                {
                    IPdfPrintTask pdfPrintTask = (IPdfPrintTask) task;
                    string backgroundImageFilePath = null;
                    string coverImageFilePath = null;
                    // A path already set by the caller is kept, and then no background or cover
                    // image is used, since both are chosen only inside this block.
                    if (string.IsNullOrEmpty(pdfPrintTask.FilePath))
                    {
                        // Example: folder ID 12, task Bilan, active year Y, at second 07 and
                        // millisecond 45 gives 12_Bilan_Y_0745.pdf. The millisecond is not padded,
                        // so 7 ms gives 077.
                        if (config.Config.ZENBELIOPdfConfig.UseTimeStamp)
                        {
                            pdfPrintTask.FilePath = Path.Combine(config.Config.AppPaths.GetPath(AppPaths.Pdf)
                                                                 , string.Format("{0}_{1}_{2}_{3}.pdf", entrepriseClientManager.EntrepriseClient.IDDossier, task.Name, activeYearProvider.Year, (DateTime.Now.ToString("ss") + DateTime.Now.Millisecond)));
                        }
                        else
                        {
                            pdfPrintTask.FilePath = Path.Combine(config.Config.AppPaths.GetPath(AppPaths.Pdf)
                                                                 , string.Format("{0}_{1}_{2}.pdf", entrepriseClientManager.EntrepriseClient.IDDossier, task.Name, activeYearProvider.Year));
                        }

                        // Background and cover images need both the global PDF setting and the
                        // task's own flag.
                        if (config.Config.ZENBELIOPdfConfig.UseBackgroundImage && pdfPrintTask.UseBackgroundImage)
                        {
                            backgroundImageFilePath = config.Config.ZENBELIOPdfConfig.BackgroundImagePath;
                            // This test repeats the outer one, so a cover image is set whenever a
                            // background image is.
                            if (config.Config.ZENBELIOPdfConfig.UseBackgroundImage)
                            {
                                coverImageFilePath = config.Config.ZENBELIOPdfConfig.CoverImagePath;
                            }
                        }
                    }
                    // PrintPdf writes nothing for an empty document, yet the shell is still asked
                    // to open the path.
                    PrintPdf(printerSettings, document, pdfPrintTask.FilePath, backgroundImageFilePath, coverImageFilePath);
                    // Failures to open the file are swallowed so the remaining tasks still print.
                    try
                    {
                        Process.Start(pdfPrintTask.FilePath);
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    // Preview happens only when the call received exactly one task; with several,
                    // each document goes straight to the printer.
                    Print(printerSettings, document, tasks.Length == 1, config.Config.InterfaceOptionsConfig.WindowsDPI);
                }
            }

            // With no non-null tasks the list is empty and All returns true, so the empty message
            // also appears.
            CheckIfEmpty(documents);
        }

        #endregion

        private static void Print(PrinterSettings printerSettings, Document document, bool withPreview, dpi SizeWinodws)
        {
            // Empty documents are skipped, with neither a dialog nor a print job.
            if (document.Empty)
            {
                return;
            }
            using (Commons.Print.PrintPreviewDialog dialog = new Commons.Print.PrintPreviewDialog())
            {
                PrintDocumentEngine printEngine = new PrintDocumentEngine(document, printerSettings, 100);
                if (withPreview == true)
                {
                    // Percent value divided by 100 below, giving a zoom factor of 0.85.
                    double Val_prev_zoom = 85;
                    dialog.Document = printEngine.PrintDocument;
                    dialog.WindowState = FormWindowState.Maximized;

                    try
                    {
                        // The preview opens at 85% zoom, except at dpi.Ecran125, where the dialog
                        // keeps its own zoom.
                        switch (SizeWinodws)
                        {
                            case dpi.Ecran125:
                                break;
                            default:
                                dialog.PrintPreviewControl.Zoom = Val_prev_zoom / 100;
                                break;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        MessageBox.Show("Zoom erreur => Calcultateur d'emprunt : " + ex.Message);
                    }
                    // Blocks until the preview is closed; the using block then disposes the
                    // dialog.
                    dialog.ShowDialog();


                }
                else
                {
                    // Hard margins are removed only for direct printing, not for the preview
                    // document.
                    printEngine.RemovePrinterHardMargins = true;
                    printEngine.Print();
                }
            }
        }

        private static void PrintPdf(PrinterSettings objSettings, Document document, string filePath, string backgroundImageFilePath, string coverImageFilePath)
        {
            if (document.Empty)
            {
                return;
            }
            // Null image paths mean the PDF is written without a background or cover image.
            new PdfDocumentPrintEngine(objSettings, document) {FilePath = filePath, BackgroundImageFilePath = backgroundImageFilePath, CoverImageFilePath = coverImageFilePath}.Print();
        }

        private static void CheckIfEmpty(IEnumerable<Document> documents)
        {
            // The message appears only when no document has content.
            if (documents.All(document => document.Empty))
            {
                MessageBox.Show("Le document généré était vide.", "Impression interrompue", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
        }
    }
}
