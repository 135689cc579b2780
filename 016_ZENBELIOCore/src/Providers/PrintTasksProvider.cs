/*
 * Builds the set of printable tasks from a composite print manager and several print factories,
 * then tracks which of those tasks are selected. The constructor only null-checks and stores its
 * seven sources and creates an empty selection set. Initialize must be called next: it asks each
 * source for its task, and until then every task property and every item yielded by Tasks is null.
 * The properties expose each task on its own, Tasks yields all 36 in a fixed order, and IsSelected
 * and SetSelected read and change a selection set that is kept apart from the task fields.
 */
using System.Collections.Generic;
using Commons;
using Commons.Print;
using ZENBELIO.Core.Lettres;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Print;
using ZENBELIO.Core.Print.Formulaires;
using ZENBELIO.Core.Print.FeuillesMaitresses;
using ZENBELIO.Core.Print.Formulaires.TEDF;
using ZENBELIO.Data.Chiffrier.Regularisations;

namespace ZENBELIO.Core.Providers
{
    public class PrintTasksProvider : IPrintTasksProvider
    {
        private readonly ICompositePrintManager compositePrintManager;
        private readonly ILettrePrintFactory lettrePrintFactory;
        private readonly IChiffrierPrintFactory chiffrierPrintFactory;
        private readonly IRegulPrintFactory regulPrintFactory;
        private readonly IDetailPrintFactory detailsPrintFactory;
        private readonly IFeuilleMaitressePrintFactory feuilleMaitressePrintFactory;
        private readonly TEDFPrintFactory _TEDFPrintFactory;

        /// <summary>
        /// Selected tasks are held here rather than on the tasks themselves, and membership is
        /// decided by the comparer passed in the constructor, not by IPrintTask's own Equals.
        /// </summary>
        private readonly HashSet<IPrintTask> _selectedTasks;
        /// <summary>
        /// Each task field starts as null and is set only by Initialize, which replaces all of them
        /// on every call.
        /// </summary>
        private IPrintTask _comptable, _financiere, _fiscaleFederale, _fiscaleProvinciale, _locationSimplifieeFederale, _locationSimplifieeProvinciale, _locationSimplifieeClient;
        private IPrintTask _mission, _mission2017, _affirmation, _expert, _preparation, _recommandations, _renonciation, _missionAvisAuLecteur, _missionCompilation, _envoiEF, _independance;
        private IPrintTask _chiffrier;
        private IPrintTask _ecritures, _ecrituresReclassement, _ecrituresRegularisations, _ecrituresRenv, _sommaire, _sommaireDesReguls;
        private IPrintTask _immobilisations, _dettes, _encaisse, _placements, _detailsImmobilisations, _empruntsBancaires, _immobilisationsCorporelles, _actifsIncorporels,_autresElementsActifs;
        private IPrintTask _feuillesMaitresses;
        private IPrintTask _TEDFEquations;

        public PrintTasksProvider(ICompositePrintManager compositePrintManager,
            ILettrePrintFactory lettrePrintFactory, IChiffrierPrintFactory chiffrierPrintFactory, IRegulPrintFactory regulPrintFactory,
            IDetailPrintFactory detailsPrintFactory, IFeuilleMaitressePrintFactory feuilleMaitressePrintFactory,
            TEDFPrintFactory TEDFPrintFactory)
        {
            // The assignment inside the condition both stores the field and tests it, so a null
            // argument throws ArgumentNullException naming that parameter and the provider is
            // never built.
            if ((this.compositePrintManager = compositePrintManager) == null)
            {
                throw new System.ArgumentNullException("compositePrintManager");
            }
            if ((this.lettrePrintFactory = lettrePrintFactory) == null)
            {
                throw new System.ArgumentNullException("lettrePrintFactory");
            }
            if ((this.chiffrierPrintFactory = chiffrierPrintFactory) == null)
            {
                throw new System.ArgumentNullException("chiffrierPrintFactory");
            }
            if ((this.regulPrintFactory = regulPrintFactory) == null)
            {
                throw new System.ArgumentNullException("regulPrintFactory");
            }
            if ((this.detailsPrintFactory = detailsPrintFactory) == null)
            {
                throw new System.ArgumentNullException("detailsPrintFactory");
            }
            if ((this.feuilleMaitressePrintFactory = feuilleMaitressePrintFactory) == null)
            {
                throw new System.ArgumentNullException("feuilleMaitressePrintFactory");
            }
            if((this._TEDFPrintFactory = TEDFPrintFactory) == null)
            {
                throw new System.ArgumentNullException("TEDFPrintFactory");
            }

            // Created here, before Initialize, so IsSelected and SetSelected work on an empty set
            // even if no task has been built yet.
            _selectedTasks = new HashSet<IPrintTask>(ReferenceEqualityComparer<IPrintTask>.Default);
        }

        /// <summary>
        /// Calling this again asks every source for fresh tasks; entries already in _selectedTasks
        /// are not cleared, so a newly built task reads as selected only if the selection comparer
        /// matches it with one of them.
        /// </summary>
        public void Initialize()
        {
            _comptable = compositePrintManager.PrintComptable();
            _financiere = compositePrintManager.PrintInstitutionsFinancieres();
            _fiscaleFederale = compositePrintManager.PrintFiscaleFederale();
            _fiscaleProvinciale = compositePrintManager.PrintFiscaleProvinciale();
            _locationSimplifieeFederale = compositePrintManager.PrintLocationSimplifieFederale();
            _locationSimplifieeProvinciale = compositePrintManager.PrintLocationSimplifieProvinciale();
            _locationSimplifieeClient = compositePrintManager.PrintLocationSimplifieClient();

            _mission = this.lettrePrintFactory.BuildDocument(LettreTypes.Mission);
            _mission2017 = this.lettrePrintFactory.BuildDocument(LettreTypes.Mission2017);
            _affirmation = this.lettrePrintFactory.BuildDocument(LettreTypes.Affirmation);
            _expert = this.lettrePrintFactory.BuildDocument(LettreTypes.Expert);
            _preparation = this.lettrePrintFactory.BuildDocument(LettreTypes.Preparation);
            _recommandations = this.lettrePrintFactory.BuildDocument(LettreTypes.Recommandations);
            _renonciation = this.lettrePrintFactory.BuildDocument(LettreTypes.Renonciation);
            _missionAvisAuLecteur = this.lettrePrintFactory.BuildDocument(LettreTypes.MissionAvisLecteur);
            _missionCompilation = this.lettrePrintFactory.BuildDocument(LettreTypes.MissionCompilation);
            _envoiEF = this.lettrePrintFactory.BuildDocument(LettreTypes.EnvoiDalteRio);
            _independance = this.lettrePrintFactory.BuildDocument(LettreTypes.Independance);

            _chiffrier = this.chiffrierPrintFactory.BuildDocumentNormal();

            // The overload with no argument is used here, while the next calls pass explicit
            // entry-type lists, so Ecritures is built without the entry-type filter that the
            // following tasks get.
            _ecritures = this.regulPrintFactory.BuildDocumentRegul();
            _ecrituresRenv = this.regulPrintFactory.BuildDocumentRegulRenversement();
            // Only Reclassement entries are passed, giving a reclassification-only document.
            _ecrituresReclassement = this.regulPrintFactory.BuildDocumentReclassement(new List<EcritureType> { EcritureType.Reclassement });
            // Regularisation and Ajustement entries are grouped into the one document behind
            // EcrituresRegularisation.
            _ecrituresRegularisations = this.regulPrintFactory.BuildDocumentRegul(new List<EcritureType> { EcritureType.Regularisation, EcritureType.Ajustement });

            _sommaire = this.regulPrintFactory.BuildDocumentSommaire();
            _sommaireDesReguls = this.regulPrintFactory.BuildDocumentSommaireRegularisation();

            // Immobilisations uses the plain type, while DetailsImmobilisations below uses
            // Immobilisations_Details; the two are separate tasks.
            _immobilisations = this.detailsPrintFactory.BuildDocument(DetailPrintType.Immobilisations);
            // Dettes is built from the long-term type, and EmpruntsBancaires further down from
            // Dettes_CourtTerme, so the property names do not match the enum names.
            _dettes = this.detailsPrintFactory.BuildDocument(DetailPrintType.Dettes_LongTerme);
            _encaisse = this.detailsPrintFactory.BuildDocument(DetailPrintType.Encaisse);
            _placements = this.detailsPrintFactory.BuildDocument(DetailPrintType.Placements);
            _detailsImmobilisations = this.detailsPrintFactory.BuildDocument(DetailPrintType.Immobilisations_Details);
            _empruntsBancaires = this.detailsPrintFactory.BuildDocument(DetailPrintType.Dettes_CourtTerme);
            _immobilisationsCorporelles = this.detailsPrintFactory.BuildDocument(DetailPrintType.Immobilisations_Corporelle);
            _actifsIncorporels = this.detailsPrintFactory.BuildDocument(DetailPrintType.Immobilisations_Incorporel);
            _autresElementsActifs = this.detailsPrintFactory.BuildDocument(DetailPrintType.Immobilisations_AutreElement);

            _feuillesMaitresses = this.feuilleMaitressePrintFactory.Build();

            _TEDFEquations = _TEDFPrintFactory.PrintEquations();
        }

        #region Properties

        public IPrintTask Comptable => _comptable;

        public IPrintTask Financiere => _financiere;

        public IPrintTask FiscaleFederale => _fiscaleFederale;

        public IPrintTask FiscaleProvinciale => _fiscaleProvinciale;

        public IPrintTask LocationSimplifieeFederale => _locationSimplifieeFederale;

        public IPrintTask LocationSimplifieeProvinciale => _locationSimplifieeProvinciale;

        public IPrintTask LocationSimplifieeClient => _locationSimplifieeClient;

        public IPrintTask Mission => _mission;

        public IPrintTask Mission2017 => _mission2017;

        public IPrintTask Affirmation => _affirmation;

        public IPrintTask Expert => _expert;

        public IPrintTask Preparation => _preparation;

        public IPrintTask Recommandations => _recommandations;

        public IPrintTask Renonciation => _renonciation;

        public IPrintTask MissionAvisAuLecteur => _missionAvisAuLecteur;

        public IPrintTask MissionCompilation => _missionCompilation;

        public IPrintTask EnvoiEF => _envoiEF;

        public IPrintTask Independance => _independance;

        public IPrintTask Chiffrier => _chiffrier;

        public IPrintTask Ecritures => _ecritures;

        public IPrintTask EcrituresReclassement => _ecrituresReclassement;

        public IPrintTask EcrituresRegularisation => _ecrituresRegularisations;

        public IPrintTask EcritureRenversees => _ecrituresRenv;

        public IPrintTask SommaireDesReguls => _sommaireDesReguls;

        public IPrintTask Sommaire => _sommaire;

        public IPrintTask Immobilisations => _immobilisations;

        public IPrintTask Dettes => _dettes;

        public IPrintTask Encaisse => _encaisse;

        public IPrintTask Placements => _placements;

        public IPrintTask DetailsImmobilisations => _detailsImmobilisations;

        public IPrintTask EmpruntsBancaires => _empruntsBancaires;

        public IPrintTask ImmobilisationsCorporelles => _immobilisationsCorporelles;

        public IPrintTask ActifsIncorporels => _actifsIncorporels;

        public IPrintTask AutresElementsActifs => _autresElementsActifs;

        public IPrintTask FeuillesMaitresses => _feuillesMaitresses;
        
        public IPrintTask TEDFEquations => _TEDFEquations;
        #endregion Properties

        /// <summary>
        /// The iterator runs again on each enumeration and reads the fields at that moment, so it
        /// yields 36 nulls before Initialize and the latest instances after it; its order is
        /// grouped like Initialize but not identical within the entry-document group.
        /// </summary>
        public IEnumerable<IPrintTask> Tasks
        {
            get
            {
                yield return _comptable;
                yield return _financiere;
                yield return _fiscaleFederale;
                yield return _fiscaleProvinciale;
                yield return _locationSimplifieeFederale;
                yield return _locationSimplifieeProvinciale;
                yield return _locationSimplifieeClient;
                yield return _mission;
                yield return _mission2017;
                yield return _affirmation;
                yield return _expert;
                yield return _preparation;
                yield return _recommandations;
                yield return _renonciation;
                yield return _missionAvisAuLecteur;
                yield return _missionCompilation;
                yield return _envoiEF;
                yield return _independance;
                yield return _chiffrier;
                yield return _ecritures;
                yield return _ecrituresReclassement;
                yield return _ecrituresRegularisations;
                yield return _ecrituresRenv;
                yield return _sommaire;
                yield return _sommaireDesReguls;
                yield return _immobilisations;
                yield return _dettes;
                yield return _encaisse;
                yield return _placements;
                yield return _detailsImmobilisations;
                yield return _empruntsBancaires;
                yield return _immobilisationsCorporelles;
                yield return _actifsIncorporels;
                yield return _autresElementsActifs;
                yield return _feuillesMaitresses;
                yield return _TEDFEquations;
            }
        }
        
        /// <summary>
        /// A task never passed to SetSelected with true, or later removed, returns false.
        /// </summary>
        public bool IsSelected(IPrintTask task)
        {
            return _selectedTasks.Contains(task);
        }

        /// <summary>
        /// Add on a task already present and Remove on one that is absent both leave the set
        /// unchanged, so repeated calls with the same value are harmless.
        /// </summary>
        public void SetSelected(IPrintTask task, bool selected)
        {
            if (selected)
            {
                _selectedTasks.Add(task);
            }
            else
            {
                _selectedTasks.Remove(task);
            }
        }
    }
}
