/*
 * Base for factories that wrap a document-building action in a print task, where the configured
 * PdfPrintActivated flag chooses between a PDF task and a regular print task.
 */
using System;
using Commons.Print;
using Commons.Print.Documents;
using System.Drawing.Printing;
using Commons.Print.Elements;
using ZENBELIO.Documents.Lettres;
using ZENBELIO.Core.Config;
using ZENBELIO.Core.Print.Documents.Lettres;

namespace ZENBELIO.Core.Print
{
    public abstract class ZENBELIODocumentFactory
    {
        private readonly IGEFConfigManager configManager;

        protected ZENBELIODocumentFactory(IGEFConfigManager configManager)
        {
            this.configManager = configManager;
        }

        protected IPrintTask CreateTask(String name, Action<Document> buildAction, Boolean useBackgroundImage)
        {
            // The flag is read on each call, and useBackgroundImage is only passed on to the PDF
            // task.
            if (configManager.Config.Print.PdfPrintActivated)
                return new PdfPrintTask(name, buildAction, useBackgroundImage);
            else
                return new PrintTask(name, buildAction);
        }

        /// <summary>
        /// Shorthand that creates the task with no background image.
        /// </summary>
        protected IPrintTask CreateTask(String name, Action<Document> buildAction)
        {
            return CreateTask(name, buildAction, false);
        }
    }
}
