/*
 * Models a client company on top of Entreprise. It holds plain values that each raise one change
 * event, and owned parts (Periodes, the three Numeros objects, Mandat, bank accounts and work
 * suppliers) that the constructor creates and that have no setters. Its owner collection changes
 * concrete type with the legal entity. Assigning EntiteJuridique builds a new owner collection of
 * the matching kind with the stored document provider and copies the existing people into it. save
 * and load, picked up through ObjectSaver and ObjectLoader, write and read a fixed set of keys;
 * load sets the provider before EntiteJuridique and the owners after it.
 */
using Commons;
using Commons.Serialization;
using Commons.Serialization.DAO;
using Commons.Serialization.InstanceManipulation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Data.Entreprises.Clients.Proprietaires;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Data.Fournisseurs;
using ZENBELIO.Documents;
using ZENBELIO.Data.Coordonnees;

namespace ZENBELIO.Data.Entreprises.Clients
{
    public class EntrepriseClient: Entreprise, IEntrepriseClient
    {

        /// <summary>
        /// Kept so ChangeEntiteJuridique can give every new owner collection the same provider the
        /// first one got.
        /// </summary>
        private IDocumentsProvider _documentProvider;

        #region -- IDDossier --
        public event EventHandler IDDossierChanged;
        private string _idDossier;
        public string IDDossier
        {
            get { return _idDossier; }
            // This setter and the other plain ones raise their event on every assignment, even
            // with an unchanged value; NatureActivites, EntiteJuridique and Juridiction instead go
            // through methods that skip an equal value.
            set { _idDossier = value; this.IDDossierChanged.Raise(this); }
        }
        #endregion

        #region -- Notes --
        public event EventHandler NotesChanged;
        private string _notes;
        public string Notes
        {
            get { return _notes; }
            set { _notes = value; this.NotesChanged.Raise(this); }
        }
        #endregion

        #region -- ResumeExploitation --
        public event EventHandler ResumeExploitationChanged;
        private string _resumeExploitation;
        public string ResumeExploitation
        {
            get { return _resumeExploitation; }
            set { _resumeExploitation = value; this.ResumeExploitationChanged.Raise(this); }
        }
        #endregion

        #region -- NatureActivites --
        public event EventHandler NatureActivitesChanged;
        private NatureActivites _natureActivites;
        public NatureActivites NatureActivites
        {
            get { return _natureActivites; }
            // Validated in ChangeNatureActivites, which also decides whether the event fires.
            set { this.ChangeNatureActivites(value); }
        }
        #endregion

        #region -- EntiteJuridique --
        public event EventHandler EntiteJuridiqueChanged;
        private EntiteJuridique _entiteJuridique;
        public EntiteJuridique EntiteJuridique
        {
            get { return _entiteJuridique; }
            // May replace the whole Proprietaires collection; see ChangeEntiteJuridique.
            set { this.ChangeEntiteJuridique(value); }
        }
        #endregion

        #region -- Juridiction --
        public event EventHandler JuridictionChanged;
        private bool _juridiction;
        public bool Juridiction
        {
            get { return _juridiction; }
            set { this.ChangeJuridiction(value); }
        }
        #endregion

        #region -- DateCreation --
        public event EventHandler DateCreationChanged;
        private DateTime _dateCreation;
        public DateTime DateCreation
        {
            get { return _dateCreation; }
            set { _dateCreation = value; this.DateCreationChanged.Raise(this); }
        }
        #endregion

        #region -- PersonneContact --
        /// <summary>
        /// The event is PersonneRessourceChanged and the saved key is "PersonneRessource", both
        /// serving the PersonneContact property.
        /// </summary>
        public event EventHandler PersonneRessourceChanged;
        private IPersonne _personneContact;
        public IPersonne PersonneContact
        {
            get { return _personneContact; }
            set { _personneContact = value; this.PersonneRessourceChanged.Raise(this); }
        }
        #endregion

        #region -- ComptableResponsable --
        public event EventHandler ComptableResponsableChanged;
        private IComptable _comptableResponsable;
        public IComptable ComptableResponsable
        {
            get { return _comptableResponsable; }
            set { _comptableResponsable = value; this.ComptableResponsableChanged.Raise(this); }
        }
        #endregion

        #region -- ComptableSignataire --
        private IComptable _comptableSignataire;
        public IComptable ComptableSignataire
        {
            get { return _comptableSignataire; }
            set { _comptableSignataire = value; this.ComptableSignataireChanged.Raise(this); }
        }

        public event System.EventHandler ComptableSignataireChanged;
        #endregion

        #region -- Periodes --
        private Periodes _periodes;
        public Periodes Periodes
        {
            get { return _periodes; }
        }
        #endregion

        #region -- NumerosFederaux --
        private NumerosFederaux _numerosFederaux;
        public NumerosFederaux NumerosFederaux
        {
            get { return _numerosFederaux; }
        }
        #endregion

        #region -- NumerosProvinciaux --
        private NumerosProvinciaux _numerosProvinciaux;
        public NumerosProvinciaux NumerosProvinciaux
        {
            get { return _numerosProvinciaux; }
        }
        #endregion

        #region -- NumerosAgricoles --
        private NumerosAgricoles _numerosAgricoles;
        public NumerosAgricoles NumerosAgricoles
        {
            get { return _numerosAgricoles; }
        }
        #endregion

        #region -- Proprietaires --
        private IProprietaires _proprietaires;
        /// <summary>
        /// No setter: only ChangeEntiteJuridique and load replace it, so a reference taken earlier
        /// can point to a collection this object no longer uses after the legal entity changes.
        /// </summary>
        public IProprietaires Proprietaires
        {
            get { return _proprietaires; }
        }
        #endregion

        #region -- Mandat --
        private Mandat _mandat;
        public Mandat Mandat
        {
            get { return _mandat; }
        }
        #endregion

        #region -- DateSignatureDalteRio --
        public event EventHandler SignatureDalteRioChanged;
        private DateTime _signatureDalteRio;
        public DateTime SignatureDalteRio
        {
            get { return _signatureDalteRio; }
            set
            {
                _signatureDalteRio = value;
                this.SignatureDalteRioChanged.Raise(this);
            }
        }
        #endregion

        #region -- DateSignatureResolutionsAnnuelles --
        public event EventHandler SignatureResolutionsAnnuellesChanged;
        private DateTime _signatureResolutionsAnnuelles;
        public DateTime SignatureResolutionsAnnuelles
        {
            get { return _signatureResolutionsAnnuelles; }
            set
            {
                _signatureResolutionsAnnuelles = value;
                this.SignatureResolutionsAnnuellesChanged.Raise(this);
            }
        }
        #endregion

        #region -- DateSignatureDateReelleProduction --
        public event EventHandler SignatureDateReelleProductionChanged;
        private DateTime _signatureDateReelleProduction;
        public DateTime SignatureDateReelleProduction
        {
            get { return _signatureDateReelleProduction; }
            set
            {
                _signatureDateReelleProduction = value;
                this.SignatureDateReelleProductionChanged.Raise(this);
            }
        }
        #endregion

        #region -- ComptesBancaires --
        private CompteBancaireCollection _comptesBancaires;
        /// <summary>
        /// Only load replaces it, with a new collection; handlers attached to CompteAdded or
        /// CompteRemoved on the earlier one stop hearing about this object's accounts.
        /// </summary>
        public CompteBancaireCollection ComptesBancaires
        {
            get { return _comptesBancaires; }
        }
        #endregion

        #region -- FournisseurTravaux --
        private FournisseurTravailCollection _fournisseurTravaux;
        public FournisseurTravailCollection FournisseursTravaux
        {
            get { return _fournisseurTravaux; }
        } 
        #endregion

        #region -- Constructors --
        /// <summary>
        /// Throws on a null provider, since owner collections are built from it here and again on
        /// every legal entity change. Dates and the two enums keep their default values, and
        /// ComptableResponsable, ComptableSignataire and PersonneContact stay null.
        /// </summary>
        public EntrepriseClient(IDocumentsProvider documentProvider): base()
        {
            if (documentProvider == null)
            {
                throw new ArgumentNullException("documentProvider");
            }

            _documentProvider = documentProvider;
            this.RaisonSociale = string.Empty;
            _resumeExploitation = string.Empty;
            // The first owner collection is a single-owner one, built before any legal entity is
            // chosen; its presence also makes the equal-value checks in ChangeEntiteJuridique and
            // ChangeJuridiction apply.
            _proprietaires = new Proprietaires.ProprietaireUnique(documentProvider);
            _periodes = new Periodes();
            _numerosFederaux = new NumerosFederaux();
            _numerosProvinciaux = new NumerosProvinciaux();
            _numerosAgricoles = new NumerosAgricoles();
            _mandat = new Mandat();
            _notes = string.Empty;
            _comptesBancaires = new CompteBancaireCollection();
            _fournisseurTravaux = new FournisseurTravailCollection();
        }
        #endregion

        #region -- Private Methods --
        /// <summary>
        /// Does nothing when the value is unchanged. Only Global, Agricole, Entreprise and Location
        /// raise NatureActivitesChanged; any other value, such as an integer cast to the enum,
        /// throws ArgumentException.
        /// </summary>
        private void ChangeNatureActivites(NatureActivites natureActivites)
        {
            if (_natureActivites != natureActivites)
            {
                _natureActivites = natureActivites;
                switch (_natureActivites)
                {
                    case NatureActivites.Global:
                    case NatureActivites.Agricole:
                    case NatureActivites.Entreprise:
                    case NatureActivites.Location:
                        this.NatureActivitesChanged.Raise(this);
                        break;
                    default:
                        throw new ArgumentException("Unknown value", "natureActivites");
                }
            }
        }

        private void ChangeEntiteJuridique(EntiteJuridique entiteJuridique)
        {
            // An equal value is skipped only while an owner collection exists; with _proprietaires
            // null, even the same value rebuilds the owners and raises the event.
            if ((_proprietaires != null) && (_entiteJuridique == entiteJuridique))
            {
                return;
            }

            _entiteJuridique = entiteJuridique;

            // Captured before the switch so the people can be copied out of it once the new
            // collection is in place.
            var oldproprietaires = _proprietaires;

            // Each listed value maps to one of four owner collection types, all built with the
            // stored provider; any other value throws ArgumentException before _proprietaires is
            // replaced, leaving the old owners in place.
            switch (_entiteJuridique)
            {
                case EntiteJuridique.Societe_Nom_Collectif:
                case EntiteJuridique.Societe_Commandite:
                case EntiteJuridique.Societe_Participation:
                case EntiteJuridique.Co_Exploitation:
                    _proprietaires = new Associes(_documentProvider);
                    break;
                case EntiteJuridique.Societe_Capital_Action:
                case EntiteJuridique.Fiducie:
                    _proprietaires = new Actionnaires(_documentProvider);
                    break;
                case EntiteJuridique.Particulier_En_Affaires:
                case EntiteJuridique.Succession:
                    _proprietaires = new Proprietaires.ProprietaireUnique(_documentProvider);
                    break;
                case EntiteJuridique.OSBL:
                    _proprietaires = new Administrateurs(_documentProvider);
                    break;
                default:
                    throw new ArgumentException("Unknown value", "entiteJuridique");
            }

            // People are carried over unless the new value is default(EntiteJuridique), in which
            // case the new collection starts empty. For example, going from two Associes to
            // Societe_Capital_Action calls Create twice on the new Actionnaires collection. Null
            // entries are skipped, and a PersonneWrapper passes its Internal person instead of
            // itself.
            if (oldproprietaires != null)
            {
                if (_entiteJuridique != default(EntiteJuridique))
                {
                    foreach (IPersonne p in oldproprietaires.GetProprietaires())
                    {
                        if (p != null)
                        {
                            if (p is PersonneWrapper)
                            {
                                _proprietaires.Create(ObjectUtils.Cast<PersonneWrapper>(p).Internal);
                            }
                            else
                            {
                                _proprietaires.Create(p);
                            }
                        }
                    }
                }
            }
            
            // Raised after the new collection is filled, so handlers reading Proprietaires see the
            // copied people.
            this.EntiteJuridiqueChanged.Raise(this);
        }

        /// <summary>
        /// Like ChangeEntiteJuridique, an equal value returns early only while an owner collection
        /// exists; otherwise the event is raised even when nothing changed.
        /// </summary>
        private void ChangeJuridiction(bool juridiction)
        {
            if (_proprietaires != null)
            {
                if (_juridiction == juridiction)
                {
                    return;
                }
            }

            _juridiction = juridiction;
            
            this.JuridictionChanged.Raise(this);
        }
        #endregion

        #region ISerializable
        [ObjectSaver]
        private void save(InstanceInformations infos)
        {
            // Several keys differ from the property names (IdDossier, Memo for Notes,
            // PersonneRessource for PersonneContact); load reads the same strings, so both sides
            // have to change together.
            infos["IdDossier"] = this.IDDossier;
            infos["RaisonSociale"] = this.RaisonSociale;
            infos["Memo"] = this.Notes;
            infos["ResumeExploitation"] = this.ResumeExploitation;
            infos["NatureActivites"] = this.NatureActivites;
            infos["EntiteJuridique"] = this.EntiteJuridique;
            infos["Juridiction"] = this.Juridiction;
            infos["DateCreation"] = this.DateCreation;
            infos["PersonneRessource"] = this.PersonneContact;
            infos["ComptableResponsable"] = this.ComptableResponsable;
            infos["ComptableSignataire"] = this.ComptableSignataire;
            infos["Proprietaires"] = this.Proprietaires;
            infos["InformationContact"] = this.InformationContact;
            infos["Periodes"] = this.Periodes;
            infos["NumerosFederaux"] = this.NumerosFederaux;
            infos["NumerosProvinciaux"] = this.NumerosProvinciaux;
            infos["NumerosAgricoles"] = this.NumerosAgricoles;
            infos["DateSignatureDalteRio"] = this.SignatureDalteRio;
            infos["DateSignatureResolutionsAnnuelles"] = this.SignatureResolutionsAnnuelles;
            infos["DateSignatureDateReelleProduction"] = this.SignatureDateReelleProduction;
            infos["Mandat"] = this.Mandat;
            infos["ComptesBancaires"] = this.ComptesBancaires;
            infos["FournisseursTravaux"] = this.FournisseursTravaux;
        }

        [ObjectLoader]
        private void load(InstanceInformations infos)
        {
            // The provider comes from a "Documents" key that save does not write. It is read first
            // because the EntiteJuridique setter below builds an owner collection with it.
            _documentProvider = infos.Get<IDocumentsProvider>("Documents");
            this.IDDossier = infos.Get<string>("IdDossier");
            this.RaisonSociale = infos.Get<string>("RaisonSociale");
            this.Notes = infos.Get<string>("Memo");
            this.ResumeExploitation = infos.Get<string>("ResumeExploitation");
            // These go through the setters, so each change event fires during load, and the
            // NatureActivites and EntiteJuridique checks apply to the stored values.
            this.NatureActivites = infos.Get<NatureActivites>("NatureActivites");
            this.EntiteJuridique = infos.Get<EntiteJuridique>("EntiteJuridique");
            this.Juridiction = infos.Get<bool>("Juridiction");
            this.DateCreation = infos.Get<DateTime>("DateCreation");
            this.PersonneContact = infos.Get<IPersonne>("PersonneRessource");
            this.ComptableResponsable = infos.Get<IComptable>("ComptableResponsable");
            this.ComptableSignataire = infos.Get<IComptable>("ComptableSignataire");
            // Assigned straight to the field after EntiteJuridique, so the stored owners replace
            // the collection the setter just rebuilt; moving it above that line could let the
            // setter swap the stored collection for a rebuilt copy.
            _proprietaires = infos.Get<IProprietaires>("Proprietaires");
            this.InformationContact = infos.Get<IInformationsContact>("InformationContact");            
            _periodes = infos.Get<Periodes>("Periodes");
            _numerosFederaux = infos.Get<NumerosFederaux>("NumerosFederaux");
            _numerosProvinciaux = infos.Get<NumerosProvinciaux>("NumerosProvinciaux");
            _numerosAgricoles = infos.Get<NumerosAgricoles>("NumerosAgricoles");
            this.SignatureDalteRio = infos.Get<DateTime>("DateSignatureDalteRio");
            this.SignatureResolutionsAnnuelles = infos.Get<DateTime>("DateSignatureResolutionsAnnuelles");
            this.SignatureDateReelleProduction = infos.Get<DateTime>("DateSignatureDateReelleProduction");
            _mandat = infos.Get<Mandat>("Mandat");            
            // The collection initializer calls Add(IEnumerable<CompteBancaire>), so stored
            // accounts pass the null and duplicate checks, and the call throws if the stored
            // sequence is null.
            _comptesBancaires = new CompteBancaireCollection()
            {
                infos.Get<IEnumerable<CompteBancaire>>("ComptesBancaires")                
            };
            // Built the same way, handing the stored sequence to the Add overload for sequences on
            // FournisseurTravailCollection.
            _fournisseurTravaux = new FournisseurTravailCollection()
            {
                infos.Get<IEnumerable<IFournisseurTravail>>("FournisseursTravaux")
            };
        }
        #endregion
    }
}
