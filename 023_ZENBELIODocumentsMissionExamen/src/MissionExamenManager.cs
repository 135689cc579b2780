/*
 * MissionExamenManager owns the set of mission forms for one open file and registers itself with
 * the client manager when constructed. New and Load build the forms from embedded HTML resources
 * keyed by Document type; Load first loads the report data heap and page breaks and then fills
 * each form, Save writes those same three kinds of data back, and Close disposes every document
 * and resets the DAO. Every public operation except Print takes syncRoot, so these steps do not
 * interleave across threads.
 */
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Print;
using ZENBELIO.Data.Dao.Feuilles;
using ZENBELIO.Data.Dao.Report;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Documents.MissionExamen.Formulas;
using ZENBELIO.Documents.MissionExamen.Print;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace ZENBELIO.Documents.MissionExamen
{
    public class MissionExamenManager : ManagerBase, IManager
    {
        private readonly IDataHeap reportDataHeap;
        private readonly IReportDao reportDao;

        private readonly IRowPageBreakManager rowPageBreakManager;
        private readonly IEtatFactory etatFactory;
        private readonly IFeuillesDao feuillesDao;

        private readonly FormPrintFactory formPrintFactory;

        /// <summary>
        /// Keyed by Document type, so each type maps to one form; CreateForms uses Add, which
        /// throws ArgumentException on a type already present, so Close has to clear the dictionary
        /// before New or Load builds the forms again.
        /// </summary>
        private readonly Dictionary<Document, Form> forms;

        private readonly object syncRoot = new object();

        public MissionExamenManager(IDataHeap reportDataHeap, IReportDao reportDao, IRowPageBreakManager rowPageBreakManager,
            IEtatFactory etatFactory, IFeuillesDao feuillesDao, IClientManager clientManager, FormPrintFactory formPrintFactory)
        {
            this.reportDataHeap = reportDataHeap;
            this.reportDao = reportDao;
            this.rowPageBreakManager = rowPageBreakManager;
            this.etatFactory = etatFactory;
            this.feuillesDao = feuillesDao;
            this.formPrintFactory = formPrintFactory;

            forms = new Dictionary<Document, Form>();
            clientManager.Register(this);
        }

        public void New()
        {
            lock (syncRoot)
            {
                CreateForms();
            }
        }

        public void Load()
        {
            lock (syncRoot)
            {
                reportDao.Load(reportDataHeap);
                reportDao.Load(rowPageBreakManager);
                // Forms are created after the report data is loaded and before Fill, which needs
                // them to exist to write the saved values into.
                CreateForms();
                foreach (var form in forms.Values)
                {
                    feuillesDao.Fill(form);
                }
            }
        }

        public void Close()
        {
            lock (syncRoot)
            {
                reportDataHeap.Clear();
                rowPageBreakManager.Clear();
                foreach (var form in forms.Values)
                {
                    // Each Etat is disposed before the dictionary is cleared; a Form obtained
                    // earlier through GetForm still refers to its now disposed document.
                    form.Document.Dispose();
                }
                forms.Clear();
                reportDao.Reset();
            }
        }

        public void Save()
        {
            lock (syncRoot)
            {
                reportDao.Save(reportDataHeap);
                reportDao.Save(rowPageBreakManager);
                foreach (var form in forms.Values)
                {
                    feuillesDao.Save(form);
                }
            }
        }

        private void CreateForms()
        {
            var formsDescriptors = new List<FormDescriptor>();

            // Each File string has to be the full manifest resource name of a file embedded in
            // this assembly, otherwise GetManifestResourceStream returns null for it.
            formsDescriptors.AddRange(new[]
                {
                    new FormDescriptor(100, "ZENBELIO.Documents.MissionExamen.Models.ImportanceRelative.htm",
                        FormTypes.ImportanceRelative, new ImportanceRelativeFormulaProvider()) { DefaultSection = "420" },
                    new FormDescriptor(101, "ZENBELIO.Documents.MissionExamen.Models.ComprehensionNatureEntite.htm",
                        FormTypes.ComprehensionNatureEntite, new ComprehensionNatureEntiteFormulaProvider()) { DefaultSection = "510" }
                });

            var assembly = Assembly.GetExecutingAssembly();

            foreach (var formDescriptor in formsDescriptors)
            {
                // The stream is disposed as soon as BuildEtat returns, so the Etat has to have
                // read what it needs by then.
                using (var stream = assembly.GetManifestResourceStream(formDescriptor.File))
                {
                    var document = etatFactory.BuildEtat(stream, formDescriptor.Provider, formDescriptor.Type);
                    document.IsAnnexe = false;
                    document.IsEtat = false;
                    document.IsNote = false;
                    // No descriptor here sets Shortcut, so each document gets an empty string.
                    document.Shortcut = formDescriptor.Shortcut ?? string.Empty;
                    document.WithExerciceTermine = true;

                    var form = new Form(formDescriptor.Id, document, formDescriptor.CopyValues, formDescriptor.DefaultSection)
                    {
                        CanCopyValue = formDescriptor.CanCopyValues
                    };
                    forms.Add(formDescriptor.Type, form);
                }
            }
        }

        /// <summary>
        /// Takes no lock; it only passes the document to the print factory with no print options.
        /// </summary>
        public Commons.Print.IPrintTask Print(DocumentEtat documentEtat)
        {
            return formPrintFactory.BuildDocument(documentEtat.Document, PrintOptions.None);
        }

        /// <summary>
        /// Returns null for a type without a form, including before New or Load and after Close.
        /// </summary>
        public Form GetForm(Document type)
        {
            lock (syncRoot)
            {
                Form form;
                return forms.TryGetValue(type, out form) ? form : null;
            }
        }
    }
}
