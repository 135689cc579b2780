/*
 * Turns etat documents into print tasks, on screen or PDF, and supplies the page, row and
 * end-of-etat choices that the base builder asks for. Each overload resolves the etats and wraps
 * the base BuildDocument in a lambda. The base layout therefore runs only when the task invokes
 * it. Public overloads return a PrintTask. The explicit IEtatPdfPrintFactory overloads return a
 * PdfPrintTask and otherwise take the same path. The page layout follows content: the number of
 * funds in use, or the number of proprietaires. The Bilan also receives a signature block after
 * its separator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commons.Print;
using Commons.Print.Documents;
using Commons.Print.Elements;
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Print.Documents.Lettres;
using ZENBELIO.Core.Providers;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Styles;
using ZENBELIO.Documents.Lettres;
using ZENBELIO.Core.Managers;
using Document = ZENBELIO.Documents.Document;
using PrintDocument = Commons.Print.Documents.Document;

namespace ZENBELIO.Core.Print.Documents.Etats
{
    public class EtatPrintFactory : DocumentPrintFactory, IEtatPrintFactory, IEtatPdfPrintFactory
    {
        /// <summary>
        /// Le provider de Documents principal 
        /// </summary>
        private readonly IDocumentsProvider _documentsProvider;
        
        /// <summary>
        /// Le manager des états 
        /// </summary>
        private readonly IEtatsManager _etatsManager;

        /// <summary>
        /// Le conversion manager 
        /// </summary>
        private readonly IObjectConvertionManager _objectConvertionManager;
        
        /// <summary>
        /// Le provider de signature du premier associé
        /// </summary>
        private readonly ISignatureProvider _signatureProvider;

        /// <summary>
        /// Le manager d'entreprise cliente
        /// </summary>
        private readonly IEntrepriseClientManager _entrepriseClientManager;
        
        /// <summary>
        /// Separators are shared static instances, added to every document that uses them. The true
        /// flag is used after etats and annexes, the false one after other etats such as notes.
        /// </summary>
        private static readonly EtatSeparator EtatSeparator = new EtatSeparator(true);

        private static readonly EtatSeparator NoteSeparator = new EtatSeparator(false);

        /// <summary>
        /// Each dependency is required. A null one throws ArgumentNullException naming it, so no
        /// instance ever holds a null service.
        /// </summary>
        public EtatPrintFactory(
            IDocumentsProvider documentsProvider,
            IEtatsManager etatsManager,
            IObjectConvertionManager objectConvertionManager,
            ISignatureProvider signatureProvider,
            IEntrepriseClientManager entrepriseClientManager)
        {
            if (documentsProvider == null)
            {
                throw new ArgumentNullException("documentsProvider");
            }

            if (etatsManager == null)
            {
                throw new ArgumentNullException("etatsManager");
            }

            if (objectConvertionManager == null)
            {
                throw new ArgumentNullException("objectConvertionManager");
            }

            if (signatureProvider == null)
            {
                throw new ArgumentNullException("signatureProvider");
            }
            
            if (entrepriseClientManager == null)
            {
                throw new ArgumentNullException("entrepriseClientManager");
            }

            _documentsProvider = documentsProvider;
            _etatsManager = etatsManager;
            _entrepriseClientManager = entrepriseClientManager;
            _objectConvertionManager = objectConvertionManager;
            _signatureProvider = signatureProvider;
        }

        /// <summary>
        /// Overloads without options forward PrintOptions.None. This means no forced print and no
        /// per-etat table-of-content entries.
        /// </summary>
        public IPrintTask BuildDocument(OrderedDocuments orderedDocuments)
        {
            return BuildDocument(orderedDocuments, PrintOptions.None);
        }

        public IPrintTask BuildDocument(Document etatDocObj)
        {
            return BuildDocument(etatDocObj, PrintOptions.None);
        }

        public IPrintTask BuildDocument(Document etatDocObj, IEnumerable<Document> documents)
        {
            return BuildDocument(etatDocObj, documents, PrintOptions.None);
        }

        public IPrintTask BuildDocument(OrderedDocuments orderedDocuments, PrintOptions printOptions)
        {
            // This Select is deferred. The etats are read from orderedDocuments when the task runs
            // the lambda, and again each time the base enumerates them.
            IEnumerable<Etat> etats = orderedDocuments.Select(e => e.Etat);
        

            return new PrintTask(orderedDocuments.MainDocument.Name, document => BuildDocument(document, etats, orderedDocuments.MainDocument, printOptions));
        }

        public IPrintTask BuildDocument(Document etatDocObj, PrintOptions printOptions)
        {
            // GetEtat is called here, when the task is created, not when it is printed.
            Etat[] etats = new[] { _etatsManager.GetEtat (etatDocObj) };

            return new PrintTask(etatDocObj.Name, document => BuildDocument(document, etats, etatDocObj, printOptions));
        }

        public IPrintTask BuildDocument(Document etatDocObj, IEnumerable<Document> documents, PrintOptions printOptions)
        {
            // Each Document is paired with the Etat the manager returns for it, and etatDocObj
            // becomes the main document.
            var orderedDocuments = new OrderedDocuments(etatDocObj, documents.Select(d => new DocumentEtat { Document = d, Etat = _etatsManager.GetEtat(d) }));

            return BuildDocument(orderedDocuments, printOptions);
        }

        IPrintTask IEtatPdfPrintFactory.BuildDocument(OrderedDocuments orderedDocuments, PrintOptions printOptions)
        {
            IEnumerable<Etat> etats = orderedDocuments.Select(e => e.Etat);

            return new PdfPrintTask(orderedDocuments.MainDocument.Name, document => BuildDocument(document, etats, orderedDocuments.MainDocument, printOptions));
        }

        IPrintTask IEtatPdfPrintFactory.BuildDocument(Document etatDocObj, PrintOptions printOptions)
        {
            Etat[] etats = new[] { _etatsManager.GetEtat(etatDocObj) };

            return new PdfPrintTask(etatDocObj.Name, document => BuildDocument(document, etats, etatDocObj, printOptions));
        }

        IPrintTask IEtatPdfPrintFactory.BuildDocument(Document etatDocObj, IEnumerable<Document> documents, PrintOptions printOptions)
        {
            var orderedDocuments = new OrderedDocuments(etatDocObj, documents.Select(d => new DocumentEtat { Document = d, Etat = _etatsManager.GetEtat(d) }));
            
            // The cast reaches the explicit PDF overload. Without it, the call would bind to the
            // public overload and produce a PrintTask instead of a PdfPrintTask.
            return ((IEtatPdfPrintFactory)this).BuildDocument(orderedDocuments, printOptions);
        }

        IPrintTask IEtatPdfPrintFactory.BuildDocument(OrderedDocuments orderedDocuments)
        {
            return ((IEtatPdfPrintFactory)this).BuildDocument(orderedDocuments, PrintOptions.None);
        }

        IPrintTask IEtatPdfPrintFactory.BuildDocument(Document etatDocObj)
        {
            return ((IEtatPdfPrintFactory)this).BuildDocument(etatDocObj, PrintOptions.None);
        }

        IPrintTask IEtatPdfPrintFactory.BuildDocument(Document etatDocObj, IEnumerable<Document> documents)
        {
            return ((IEtatPdfPrintFactory)this).BuildDocument(etatDocObj, documents, PrintOptions.None);
        }

        protected override void EtatEnd(Document mainDocument, PrintDocument document, Etat etat)
        {
            // Etats marked IsHideSeparator get no separator, but the Bilan signature check below
            // still runs for them.
            if (!etat.IsHideSeparator)
            {
                document.Add(etat.IsEtat || etat.IsAnnexe
                    ? (IElement) EtatSeparator
                    : NoteSeparator);
            }

            // Reference equality means only the EtatTypes.Bilan instance itself gets a signature.
            // It comes after the separator.
            if (ReferenceEquals(mainDocument, EtatTypes.Bilan))
            {
                document.AddSignature(
                    GetBilanSignature());
            }
        }

        protected override EtatRowElement CreateRowElement(Document mainDocument, Row row)
        {
            // Rows get a left padding of 25 when the main document is one of the provider's notes
            // documents, otherwise 0.
            return new EtatRowElement(row, _objectConvertionManager) { LeftPadding = _documentsProvider.NotesDocuments.Contains(mainDocument) ? 25 : 0 };
        }
        
        /// <summary>
        /// For EvolutionActifsNets, each of the four fund columns counts once if its opening or
        /// closing balance is non-zero. For example, funds 1 and 3 non-zero at the end and fund 2
        /// non-zero only at the start gives 3, so landscape. Only two active funds gives 2, and the
        /// method goes on to the next check.
        /// </summary>
        private PageLayout GetPageLayout(Document mainDocument)
        {
            if (ReferenceEquals(mainDocument, EtatTypes.EvolutionActifsNets))
            {
                var etatFormulas = new EtatFormulas(_etatsManager);
                
                var montant1 = etatFormulas.GetCell(EtatTypes.EvolutionActifsNets, "main", "Solde Fin", "Fonds affectes 1").GetValue<Montant>();
                var montant2 = etatFormulas.GetCell(EtatTypes.EvolutionActifsNets, "main", "Solde Fin", "Fonds affectes 2").GetValue<Montant>();
                var montant3 = etatFormulas.GetCell(EtatTypes.EvolutionActifsNets, "main", "Solde Fin", "Fonds affectes 3").GetValue<Montant>();
                var montant4 = etatFormulas.GetCell(EtatTypes.EvolutionActifsNets, "main", "Solde Fin", "Fonds affectes 4").GetValue<Montant>();

                var montant5 = etatFormulas.GetCell(EtatTypes.EvolutionActifsNets, "main", "Solde Debut", "Fonds affectes 1").GetValue<Montant>();
                var montant6 = etatFormulas.GetCell(EtatTypes.EvolutionActifsNets, "main", "Solde Debut", "Fonds affectes 2").GetValue<Montant>();
                var montant7 = etatFormulas.GetCell(EtatTypes.EvolutionActifsNets, "main", "Solde Debut", "Fonds affectes 3").GetValue<Montant>();
                var montant8 = etatFormulas.GetCell(EtatTypes.EvolutionActifsNets, "main", "Solde Debut", "Fonds affectes 4").GetValue<Montant>();

                int fonds = 0;
                fonds += montant5 != Montant.Zero || montant1 != Montant.Zero ? 1 : 0;
                fonds += montant6 != Montant.Zero || montant2 != Montant.Zero ? 1 : 0;
                fonds += montant7 != Montant.Zero || montant3 != Montant.Zero ? 1 : 0;
                fonds += montant8 != Montant.Zero || montant4 != Montant.Zero ? 1 : 0;
                if (fonds >= 3)
                {
                    return PageLayout.Landscape;
                }
            }
            
            // More than four proprietaires switches these two documents to landscape.
            if (ReferenceEquals(mainDocument, EtatTypes.CapitalAssocies) || ReferenceEquals(mainDocument, EtatTypes.Fisc_Etablissement_Revenu))
            {
                if (_entrepriseClientManager.EntrepriseClient.Proprietaires.GetProprietaires().Count() > 4)
                {
                    return PageLayout.Landscape;
                }
            }
            
            // Every other document is portrait.
            return PageLayout.Portrait;
        }

        protected override void ConfigurePageProperties(PageProperties pageProperties, 
            IEnumerable<Etat> etats, string documentTitle, Document mainDocument)
        {
            // This replaces the layout the base set from PageSettings.Landscape, so that setting
            // has no effect on this factory's output.
            pageProperties.Layout = GetPageLayout(mainDocument);
        
            // The header gets one EtatHeader. Each flag is true as soon as any single etat has
            // WithExerciceTermine or IsNote.
            pageProperties.Header.Add(GetHeader(_entrepriseClientManager.EntrepriseClient, documentTitle, 
                etats.Any(e => e.WithExerciceTermine), 
                etats.Any(et => et.IsNote)));
        }

        private static IEnumerable<IElement> GetHeader(IEntrepriseClient entrepriseClient, string title, bool withExerciceTermine, bool NoteComplementaire)
        {
            // The title is compared with the two notary document names. It is the single etat's
            // Titre or the main document's Name, as chosen by the base builder. A match passes an
            // extra false to EtatHeader.
            if (title.Equals(EtatTypes.DocumentsNotaire.Name) || title.Equals(EtatTypes.DocumentsNotaireVide.Name))
            {
                return new[]
                    {
                        new EtatHeader (entrepriseClient, title, withExerciceTermine, false, NoteComplementaire)
                    };
            }

            return new[]
            {
                new EtatHeader(entrepriseClient, title, withExerciceTermine, NoteComplementaire)
            };
        }

        /// <summary>
        /// Builds the block added after the Bilan. For Societe_Capital_Action entities, a board
        /// caption and a 20-unit empty row come before the digital signature. Other entities get
        /// only the signature.
        /// </summary>
        public IElement GetBilanSignature()
        {
            var container = new ElementContainer();

            if (_entrepriseClientManager.EntrepriseClient.EntiteJuridique == EntiteJuridique.Societe_Capital_Action)
            {
                container.Add(new TextElement("POUR LE CONSEIL D'ADMINISTRATION,", Style.Default.Font));

                container.Add(new EmptyRowElement(20));
            }

            // Fetches the Bilan-type signature from the provider at the moment the block is built.
            container.Add(new SignatureNumeriqueElement(_signatureProvider.GetSignature(TypeSignature.Bilan).GetSignature()));
            
            return container;
        }
    }
}
