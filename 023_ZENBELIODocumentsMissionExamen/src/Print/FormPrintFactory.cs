/*
 * Builds print tasks for a single form. The form's Etat is printed with the form header and with a
 * footer carrying the reviewer, preparer and section. No per-state subtitle is printed, and row
 * cells have no spacing between them.
 */
namespace ZENBELIO.Documents.MissionExamen.Print
{
    using System.Collections.Generic;
    using Commons.Print;
    using Commons.Print.Elements;
    using PageProperties = Commons.Print.Documents.PageProperties;
    using Commons.Print.PrintEngines;
    using Commons.Print.Printers;
    using ZENBELIO.Core.Print;
    using ZENBELIO.Core.Print.Documents.Etats;
    using ZENBELIO.Documents.Etats;
    using Element;

    public class FormPrintFactory : DocumentPrintFactory
    {
        private readonly IObjectConvertionManager objectConvertionManager;
        private readonly MissionExamenManager missionExamenManager;

        public FormPrintFactory(IObjectConvertionManager objectConvertionManager, MissionExamenManager missionExamenManager)
        {
            this.objectConvertionManager = objectConvertionManager;
            this.missionExamenManager = missionExamenManager;
        }

        public IPrintTask BuildDocument(Document formObj, PrintOptions printOptions)
        {
            // The task prints only this form's Etat; the layout itself is deferred to the callback
            // handed to PrintTask.
            var documents = new [] { this.missionExamenManager.GetForm(formObj).Document };
            return new PrintTask(formObj.Name, d => BuildDocument(d, documents, formObj, printOptions));
        }

        protected override void ConfigurePageProperties(PageProperties pageProperties, IEnumerable<Etat> etats, string documenTitle, Document mainDocument)
        {
            // The form is fetched from mainDocument each time page properties are configured, and
            // it feeds both the header and the footer.
            var form = this.missionExamenManager.GetForm(mainDocument);
            pageProperties.Header.Add(new Element.FormHeader(form));
            pageProperties.Footer.Add(new ReviewedDocumentFooter(form.RevisedBy, form.PreparedBy, form.Section));
        }

        protected override void EtatEnd(Document mainDocument, Commons.Print.Documents.Document document, Etat etat)
        {
            // Pas de sous-titre à l'impression
        }

        protected override EtatRowElement CreateRowElement(Document mainDocument, Row row)
        {
            // Zero cell spacing lays row cells side by side with no gap.
            return new EtatRowElement(row, this.objectConvertionManager) { CellSpacing = 0 };
        }
    }
}
