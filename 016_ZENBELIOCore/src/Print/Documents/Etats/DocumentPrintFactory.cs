/*
 * Lays out a print document from a sequence of etats, leaving page setup, row rendering and what
 * follows each etat to a subclass. BuildDocument first decides whether anything is printed and
 * which etats take part. It then sets the page properties once and opens one outer
 * table-of-content entry. Each etat gets its own unbreakable section. Rows are grouped by
 * consecutive shared RowModel, so unbreakable and page-repeat regions open when a group starts and
 * close when it ends. EndModel is the single place that closes a group. It runs both when the
 * model changes and after the last row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commons.Print.Documents;
using Commons.Print.Elements;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Documents.Etats.Modeles;
using Document = ZENBELIO.Documents.Document;
using PrintDocument = Commons.Print.Documents.Document;

namespace ZENBELIO.Core.Print.Documents.Etats
{
    public abstract class DocumentPrintFactory
    {
        protected abstract void ConfigurePageProperties(PageProperties pageProperties, IEnumerable<Etat> etats, string documenTitle, Document mainDocument);
        
        protected abstract void EtatEnd(Document mainDocument, PrintDocument document, Etat etat);

        protected abstract EtatRowElement CreateRowElement(Document mainDocument, Row row);

        protected void BuildDocument(PrintDocument document, IEnumerable<Etat> etats,
            Document etatDocObj, PrintOptions printOptions)
        {
            // Both flags are read from the bit mask, so any other options combined with them do
            // not change the result.
            bool forcePrint = (printOptions & PrintOptions.ForcePrint) == PrintOptions.ForcePrint;

            bool generateTableOfContent =
                (printOptions & PrintOptions.GenerateTableOfContentElements) == PrintOptions.GenerateTableOfContentElements;

            // Without ForcePrint, nothing is written, not even the page break or the
            // table-of-content entry, unless at least one etat is activated.
            if (!forcePrint)
            {
                if (!etats.Any(e => e.Activated))
                {
                    return;
                }
            }

            // Take(2).Count() == 1 means exactly one etat, and it stops counting after two. A
            // forced single etat prints even if deactivated. With ForcePrint and two or more
            // etats, only activated ones are printed.
            bool forceEach = forcePrint && (etats.Take(2).Count() == 1);

            // With one etat, its Titre becomes the title. With zero or two or more, the document's
            // Name is used.
            string documentTitle = etats.Take(2).Count() != 1 ? etatDocObj.Name : etats.First().Titre;

            var pageProperties = new PageProperties
            {
                Layout = etatDocObj.PageSettings.Landscape ? PageLayout.Landscape : PageLayout.Portrait,
                Margins = etatDocObj.PageSettings.Margins
            };

            // Runs after the defaults from PageSettings are set, so the subclass can override
            // them, for example the layout.
            ConfigurePageProperties(pageProperties, etats, documentTitle, etatDocObj);

            document.PageBreak(pageProperties);

            // The second argument is true when no per-etat entries are generated or there is only
            // one etat. It is false only for several etats with GenerateTableOfContentElements.
            document.OpenTableOfContentEntry(documentTitle, !generateTableOfContent || (etats.Take(2).Count() == 1));

            foreach (Etat etat in etats.Where(e => forceEach || e.Activated))
            {
                // The cache session handle is disposed at the end of each etat, even if building
                // its rows throws.
                using (etat.GetCacheSessionHandle())
                {
                    RowModel model = null;

                    // Annexes open their section with a first value of 1f. Other etats use 0.33f.
                    if (etat.IsAnnexe)
                    {
                        document.OpenUnbreakableSection(true, 1f, 1.1f);
                    }
                    else
                    {
                        document.OpenUnbreakableSection(true, 0.33f, 1.1f);
                    }

                    if (generateTableOfContent)
                    {
                        document.OpenTableOfContentEntry(etat.Titre);
                    }

                    foreach (Row row in etat.Rows)
                    {
                        RowModel rowModel = row.Model;
                        
                        // Groups are detected by reference, so two equal but distinct model
                        // objects start a new group. Invisible rows still take part in this
                        // tracking.
                        if (!ReferenceEquals(model, rowModel))
                        {
                            // The previous group is closed before the new one opens, so repeat and
                            // unbreakable regions never overlap across models.
                            EndModel(document, model);

                            if (rowModel.Unbreakable.Begin)
                            {
                                document.OpenUnbreakableSection(true, 1f, 1.1f);
                            }

                            if (rowModel.Repeatable.Begin)
                            {
                                document.StartPageRepeatElements();
                            }

                            model = rowModel;
                        }

                        if (row.IsVisible(VisibleState.PrintVisible))
                        {
                            if (row.HasPageBreakBefore)
                            {
                                document.PageBreak();
                            }

                            IElement element = CreateRowElement(etatDocObj, row);

                            document.Add(element);
                        }
                    }

                    // Closes the last group, which no later model change would close.
                    EndModel(document, model);

                    // Keeps this etat's repeated header rows from carrying over onto the next
                    // etat's pages.
                    document.ClearPageRepeatElements();

                    if (generateTableOfContent)
                    {
                        document.CloseTableOfContentEntry();
                    }
                    

                    // Called before the etat's section is closed, so whatever the subclass adds
                    // stays inside that section.
                    EtatEnd(etatDocObj, document, etat);

                    document.CloseUnbreakableSection();
                }
            }

            // Closes the entry opened before the loop.
            document.CloseTableOfContentEntry();
        }

        /// <summary>
        /// Honours the End and Stop flags of the rows' model that is left, after the last row of
        /// that model; a null model (before the first row) closes nothing.
        /// </summary>
        private static void EndModel(PrintDocument document, RowModel model)
        {
            if (model == null)
            {
                return;
            }

            if (model.Repeatable.End)
            {
                document.EndPageRepeatElements();
            }

            if (model.Repeatable.Stop)
            {
                document.RemoveLatestPageRepeatElements();
            }

            if (model.Unbreakable.End)
            {
                document.CloseUnbreakableSection();
            }
        }
    }
}
