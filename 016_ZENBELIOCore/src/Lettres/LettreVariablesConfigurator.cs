/*
 * Registers every letter variable, condition, modificator and counter with one resolver, each
 * under a string key. The constructor only stores the shared managers and providers. Configure
 * then builds one new object per key, handing each just the dependencies it reads: client-company
 * data, the cabinet's own data, the active year, the chiffrier, administrator functions or the
 * états manager. Nothing is registered until Configure is called. The keys are matched only to the
 * objects built here.
 */
using System;
using ZENBELIO.Core.Lettres.Conditions;
using ZENBELIO.Core.Lettres.Counters;
using ZENBELIO.Core.Lettres.Modificators;
using ZENBELIO.Core.Lettres.Variables;
using ZENBELIO.Core.Lettres.Variables.Identification;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Managers.Lettres;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Core.Lettres
{
    /// <summary>
    /// Wiring point between the letter resolver and the data managers; holds dependencies only so
    /// Configure can pass them into the objects it creates.
    /// </summary>
    public class LettreVariablesConfigurator
    {
        /// <summary>
        /// Passed to the conditions, the modificator and the dividend list that read the chiffrier.
        /// </summary>
        private readonly IChiffrierManager _chiffrierManager;
        /// <summary>
        /// Receives every registration made in Configure; this class only adds to it and never
        /// reads from it.
        /// </summary>
        private readonly IConfigurableLettreVariableResolver _resolver;
        private readonly IActiveYearProvider _activeYearProvider;
        /// <summary>
        /// Source of the cabinet data for the four Cabinet.* variables.
        /// </summary>
        private readonly ICommonDataManager _commonDataManager;
        /// <summary>
        /// Needed by the variables that list administrators or officers and by the first
        /// signatory's function.
        /// </summary>
        private readonly AdministrateurFonctionsProvider administrateurFonctionsProvider;
        /// <summary>
        /// Passed to most variables and conditions, which read the current client company from it.
        /// </summary>
        private readonly IEntrepriseClientManager _entrepriseClientManager;
        /// <summary>
        /// Used by a single condition, IsNoteImpactChangementActivated.
        /// </summary>
        private readonly IEtatsManager etatsManager;

        /// <summary>
        /// Validates its arguments and stores them without calling any of them, so building a
        /// configurator has no side effects on the resolver.
        /// </summary>
        public LettreVariablesConfigurator(IConfigurableLettreVariableResolver resolver,
                                           IActiveYearProvider activeYearProvider,
                                           IChiffrierManager chiffrierManager,
                                           ICommonDataManager commonDataManager,
                                           AdministrateurFonctionsProvider administrateurFonctionsProvider,
                                           IEntrepriseClientManager entrepriseClientManager,
                                           IEtatsManager etatsManager)
        {
            if (chiffrierManager == null)
                throw new ArgumentNullException("chiffrierManager");

            if (entrepriseClientManager == null)
                throw new ArgumentNullException("entrepriseClientManager");

            if (resolver == null)
                throw new ArgumentNullException("resolver");

            if (activeYearProvider == null)
                throw new ArgumentNullException("activeYearProvider");

            if (commonDataManager == null)
                throw new ArgumentNullException("commonDataManager");

            if (administrateurFonctionsProvider == null)
                throw new ArgumentNullException("administrateurFonctionsProvider");

            // Assignments are independent of one another, so their order has no effect.
            _chiffrierManager = chiffrierManager;
            _entrepriseClientManager = entrepriseClientManager;
            this.etatsManager = etatsManager;
            _resolver = resolver;
            _activeYearProvider = activeYearProvider;
            _commonDataManager = commonDataManager;
            this.administrateurFonctionsProvider = administrateurFonctionsProvider;
        }

        /// <summary>
        /// Builds and registers every object in one pass, in four groups: variables, conditions,
        /// modificators, then the counter. Objects are created here, not in the constructor, so
        /// objects such as the Cabinet.* variables attach their event handlers only at this point.
        /// </summary>
        public void Configure()
        {
            // Identification.* keys read the client company's identity and fiscal-period data from
            // the client manager.
            _resolver.AddVariable("Identification.Ville", new IdentificationVilleVariable(_entrepriseClientManager));
            _resolver.AddVariable("Identification.NomEntreprise", new IdentificationNomEntrepriseVariable(_entrepriseClientManager));
            // PremierSignataire.* keys refer to the client's first signatory; only Fonction also
            // needs the administrator-functions provider.
            _resolver.AddVariable("PremierSignataire.NomComplet", new PremierSignataireNomCompletVariable(_entrepriseClientManager));
            _resolver.AddVariable("Identification.Adresse", new IdentificationAdresseVariable(_entrepriseClientManager));
            _resolver.AddVariable("Identification.Province", new IdentificationProvinceVariable(_entrepriseClientManager));
            _resolver.AddVariable("Identification.CodePostal", new IdentificationCodePostalVariable(_entrepriseClientManager));
            // ComptableSignataire.* keys cover the signing accountant, all built from the client
            // manager.
            _resolver.AddVariable("ComptableSignataire.NomComplet", new ComptableSignataireNomCompletVariable(_entrepriseClientManager));
            _resolver.AddVariable("ComptableSignataire.Regroupement", new ComptableSignataireRegroupementVariable(_entrepriseClientManager));
            // The key says NoPermis while the class is named ComptableSignatairePermisVariable, so
            // search by class name when tracing this key.
            _resolver.AddVariable("ComptableSignataire.NoPermis", new ComptableSignatairePermisVariable(_entrepriseClientManager));
            _resolver.AddVariable("ComptableSignataire.Adresse", new ComptableSignataireAdresseVariable(_entrepriseClientManager));
            _resolver.AddVariable("ComptableSignataire.Ville", new ComptableSignataireVilleVariable(_entrepriseClientManager));
            _resolver.AddVariable("ComptableSignataire.Province", new ComptableSignataireProvinceVariable(_entrepriseClientManager));
            _resolver.AddVariable("ComptableSignataire.CodePostal", new ComptableSignataireCodePostalVariable(_entrepriseClientManager));
            _resolver.AddVariable("ComptableSignataire.Appellation", new ComptableSignataireAppellationVariable(_entrepriseClientManager));
            _resolver.AddVariable("ComptableSignataire.Nom", new ComptableSignataireNomVariable(_entrepriseClientManager));
            _resolver.AddVariable("Identification.DateFinCourant", new IdentificationDateFinCourantVariable(_entrepriseClientManager));
            _resolver.AddVariable("Identification.MoisFinCourant", new IdentificationMoisFinCourantVariable(_entrepriseClientManager));
            _resolver.AddVariable("Identification.MoisDebutSuivant", new IdentificationMoisDebutSuivantVariable(_entrepriseClientManager));
            // The key is spelled AnneeCourante while the class name keeps its own spelling; the
            // key is the lookup name.
            _resolver.AddVariable("Identification.AnneeCourante", new IdentificationAnneeCoureanteVariable(_entrepriseClientManager));
            _resolver.AddVariable("ComptableSignataire.Titre", new ComptableSignataireTitreVariable(_entrepriseClientManager));
            _resolver.AddVariable("ComptableSignataire.CAAuditeur", new ComptableSignataireCAAuditeurVariable(_entrepriseClientManager));
            _resolver.AddVariable("ComptableSignataire.CAAuditeurFull", new ComptableSignataireCAAuditeurFullVariable(_entrepriseClientManager));
            _resolver.AddVariable("PremierSignataire.Fonction", new PremierSignataireFonctionVariable(administrateurFonctionsProvider, _entrepriseClientManager));
            _resolver.AddVariable("PremierSignataire.Nom", new PremierSignataireNomVariable(_entrepriseClientManager));
            _resolver.AddVariable("PremierSignataire.Appellation", new PremierSignataireAppellationVariable(_entrepriseClientManager));
            // The only entry built from the active-year provider rather than a data manager.
            _resolver.AddVariable("AnneeSuivanteLogiciel", new AnneeSuivanteLogicielVariable(_activeYearProvider));
            // These fully qualified types live in ZENBELIO.Lettres.Variables, a namespace not
            // imported at the top of the file, so the full name is needed to reach them.
            _resolver.AddVariable("Identification.DateDebutCourant", new ZENBELIO.Lettres.Variables.IdentificationDateDebutCourantVariable(_entrepriseClientManager));
            _resolver.AddVariable("Identification.DateDebutPrecedent", new IdentificationDateDebutPrecedentVariable(_entrepriseClientManager));
            _resolver.AddVariable("Identification.DateFinPrecedent", new IdentificationDateFinPrecedentVariable(_entrepriseClientManager));
            _resolver.AddVariable("Identification.DateFinSuivant", new IdentificationDateFinSuivantVariable(_entrepriseClientManager));
            _resolver.AddVariable("DateReelleProduction", new ZENBELIO.Lettres.Variables.DateReelleProductionVariable(_entrepriseClientManager));
            _resolver.AddVariable("DateDalteRio", new DateDalteRioVariable(_entrepriseClientManager));
            _resolver.AddVariable("DateSignatureResolutions", new DateSignatureResolutionsVariable(_entrepriseClientManager));
            // Cabinet.* keys read the cabinet through the common-data manager rather than the
            // client company.
            _resolver.AddVariable("Cabinet.Adresse", new CabinetAdresseVariable(_commonDataManager));
            _resolver.AddVariable("Cabinet.RaisonSociale", new CabinetRaisonSocialeVariable(_commonDataManager));
            _resolver.AddVariable("Cabinet.Telephone", new CabinetTelephoneVariable(_commonDataManager));
            _resolver.AddVariable("Cabinet.Telecopieur", new CabinetTelecopieurVariable(_commonDataManager));
            _resolver.AddVariable("EtatsProduits", new EtatsProduitsVariable(_entrepriseClientManager));
            // The key names differ from the class names, which carry an extra Compilation part.
            _resolver.AddVariable("EtatsProduitsMission", new EtatsProduitsCompilationMissionVariable(_entrepriseClientManager));
            _resolver.AddVariable("EtatsProduitsRapport", new EtatsProduitsCompilationRapportVariable(_entrepriseClientManager));
            _resolver.AddVariable("TitreAvoir", new TitreAvoirVariable(_entrepriseClientManager));
            // Built with no dependencies, so whatever they return cannot come from any manager
            // passed here.
            _resolver.AddVariable("NoNoteConventionsComptables", new NoNoteConventionsComptablesVariable());
            _resolver.AddVariable("NoNoteImpactChangement", new NoNoteImpactChangementVariable());
            _resolver.AddVariable("AppellationEntreprise", new AppellationEntrepriseVariable(_entrepriseClientManager));
            _resolver.AddVariable("AppellationDestinataires", new AppellationDestinatairesVariable(_entrepriseClientManager));
            // The three list variables need both the administrator-functions provider and the
            // client manager.
            _resolver.AddVariable("ListeAdministrateurs", new ZENBELIO.Lettres.Variables.ListeAdministrateursVariable(administrateurFonctionsProvider, _entrepriseClientManager));
            _resolver.AddVariable("ListeElectionAdministrateurs", new ZENBELIO.Lettres.Variables.ListeElectionAdministrateursVariable(administrateurFonctionsProvider, _entrepriseClientManager));
            _resolver.AddVariable("ListeElectionOfficiers", new ZENBELIO.Lettres.Variables.ListeElectionOfficiersVariable(administrateurFonctionsProvider, _entrepriseClientManager));
            // The plural keys ListeDividendesOrdinaires and ListeDividendesDetermines map to
            // singular class names ListeDividendeOrdVariable and ListeDividendeDetVariable.
            _resolver.AddVariable("ListeDividendesOrdinaires", new ListeDividendeOrdVariable());
            _resolver.AddVariable("ListeDividendesDetermines", new ListeDividendeDetVariable());
            _resolver.AddVariable("PremiereCategorieDividendesOrdinaires", new PremiereCategorieDividendesOrdinairesVariable());
            _resolver.AddVariable("PremiereDateDividendesOrdinaires", new PremiereDateDividendesOrdinairesVariable());
            _resolver.AddVariable("PremiereDateDividendesDetermines", new PremiereDateDividendesDeterminesVariable());
            // Unlike the other dividend entries, this one reads both the client company and the
            // chiffrier.
            _resolver.AddVariable("ListeDividendeCategorieA", new ListeDividendeCategorieA(_entrepriseClientManager, _chiffrierManager));
            // The key NomEtats maps to a class of a different name; look up the class, not the
            // key, when tracing it.
            _resolver.AddVariable("NomEtats", new NomDalteRioVariable(_entrepriseClientManager));

            // Conditions are registered through AddCondition under their own keys, which mix
            // leading lower- and upper-case letters; each key is kept exactly as written.
            _resolver.AddCondition("bnrSoldeFinPositif", new BnrSoldeFinPositifCondition(_chiffrierManager, _entrepriseClientManager));
            _resolver.AddCondition("comptableUnique", new ComptableUniqueCondition(_entrepriseClientManager));
            _resolver.AddCondition("JuridictionCanada", new JuridictionCanadaCondition(_entrepriseClientManager));
            _resolver.AddCondition("NonConsolide", new NonConsolideCondition(_chiffrierManager, _entrepriseClientManager));
            // Several conditions are constructed with no dependencies at all.
            _resolver.AddCondition("conventionsComptables", new ConventionsComptablesCondition());
            _resolver.AddCondition("entiteActionnaires", new EntiteActionnairesCondition(_entrepriseClientManager));
            _resolver.AddCondition("imprimerBilan", new ImprimerBilanCondition(_entrepriseClientManager));
            _resolver.AddCondition("imprimerFlux", new ImprimerFluxCondition(_entrepriseClientManager));
            _resolver.AddCondition("isRentezaInterne", new IsRentezaInterneCondition());
            _resolver.AddCondition("missionBilanOuverture", new MissionBilanOuvertureCondition(_chiffrierManager, _entrepriseClientManager));
            _resolver.AddCondition("missionExamen", new MissionExamenCondition(_chiffrierManager, _entrepriseClientManager));
            _resolver.AddCondition("plusieursEtats", new PlusieursEtatsCondition());
            _resolver.AddCondition("premierSignataire.Homme", new PremierSignataireHomme(_entrepriseClientManager));
            _resolver.AddCondition("proprietairesMultiples", new ProprietairesMultiplesCondition(_entrepriseClientManager));
            _resolver.AddCondition("verificationCA", new VerificationCACondition(_chiffrierManager, _entrepriseClientManager));
            _resolver.AddCondition("SignataireUnique", new SignataireUniqueCondition(_entrepriseClientManager));
            // Fully qualified because ZENBELIO.Lettres.Conditions is not among the imported
            // namespaces.
            _resolver.AddCondition("AdministrateurUnique", new ZENBELIO.Lettres.Conditions.AdministrateurUniqueCondition(_entrepriseClientManager));
            _resolver.AddCondition("ActionnaireUnique", new ActionnaireUniqueCondition(_entrepriseClientManager));
            _resolver.AddCondition("BilanOuverture", new BilanOuvertureCondition(_entrepriseClientManager));
            _resolver.AddCondition("IsNcecf", new NcecfCondition(_entrepriseClientManager));
            // Uses etatsManager, the one dependency the constructor does not validate along with
            // the others.
            _resolver.AddCondition("IsNoteImpactChangementActivated", new IsNoteImpactChangementActivatedCondition(etatsManager));

            // Modificators are registered by short keys; ucase and lcase need no data, while
            // chiffrier and typeEtats read the chiffrier and the client company.
            _resolver.AddModificator("ucase", new UpperModificator());
            _resolver.AddModificator("lcase", new LowerModificator());
            _resolver.AddModificator("chiffrier", new ChiffrierModificator(_chiffrierManager));
            _resolver.AddModificator("typeEtats", new TypeDalteRioModificator(_entrepriseClientManager));

            // The single counter takes the client manager, from which it reads the company's
            // signatories.
            _resolver.AddCounter("nombreSignataires", new NombreSignatairesCounter(_entrepriseClientManager));
        }
    }
}
