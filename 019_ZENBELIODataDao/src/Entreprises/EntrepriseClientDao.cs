/*
 * Reads and writes one client firm row of the EntrepriseClient table and rebuilds the object graph
 * around it. Load fetches the row, resolves each foreign key through the injected DAO for that
 * part, picks an owner container from the legal entity, and hands all collected values to
 * ApplyInstanceInformations in one call. Save works the other way: it saves each part first to get
 * the id it writes into the row. Owners live in the EntrepriseClientProprietaires link table, and
 * getProprietaires and saveProprietaires map each legal entity kind to the same owner DAO. Every
 * DAO property must be set before Load or Save runs, since none is checked for null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Commons.Serialization.Database;
using Commons.Serialization.InstanceManipulation;
using ZENBELIO.Data.Dao.Personnes;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Dao.Coordonnees;
using ZENBELIO.Data.Entreprises.Clients.Proprietaires;
using ZENBELIO.Data.Personnes;
using Commons.Serialization.DAO;
using ZENBELIO.Data.Dao.Entreprises;
using ZENBELIO.Documents;
using ZENBELIO.Data.Coordonnees;
using ZENBELIO.Data.Fournisseurs;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Dao.Convertion;

namespace ZENBELIO.Data.Dao.Entreprises
{
    /// <summary>
    /// Overrides Load, Save and Exists of DaoBase for IEntrepriseClient. The dependent DAOs are
    /// settable properties rather than constructor arguments, so they have to be assigned after
    /// construction.
    /// </summary>
    public class EntrepriseClientDao : DaoBase<IEntrepriseClient>, IEntrepriseClientDao		
    {
        /// <summary>
        /// Load reads these columns by name. Exists reuses the same query only to test whether a
        /// row exists.
        /// </summary>
        private static readonly string SELECT_ENTREPRISE_CLIENT =@"
            SELECT raisonSociale, natureActivites, entiteJuridique, juridiction, dateCreation, 
                   personneRessourceId, comptableResponsableId, 
                   comptableSignataireId, informationContactId, memo, idDossier, 
                   resumeExploitation, periodesId, numerosFederauxId, numerosProvinciauxId, numerosAgricolesId,
                   dateSignatureDalteRio, dateSignatureResolutionsAnnuelles,
                   dateSignatureDateReelleProduction, mandatId
            FROM EntrepriseClient
            WHERE id = @Id
        ";

        /// <summary>
        /// Save adds one parameter for each placeholder named here, so any column added to this
        /// list needs a matching AddParameter call there.
        /// </summary>
        private static readonly string INSERT_ENTREPRISE_CLIENT =@"
            INSERT INTO EntrepriseClient(
                id, raisonSociale, natureActivites, entiteJuridique, juridiction, dateCreation, 
                personneRessourceId, comptableResponsableId, 
                comptableSignataireId, informationContactId, memo, idDossier, 
                resumeExploitation, periodesId, numerosFederauxId, numerosProvinciauxId, numerosAgricolesId,
                dateSignatureDalteRio, dateSignatureResolutionsAnnuelles,
                dateSignatureDateReelleProduction, mandatId)
            VALUES (
                @id, @raisonSociale, @natureActivites, @entiteJuridique, @juridiction, @dateCreation, 
                @personneRessourceId, @comptableResponsableId, 
                @comptableSignataireId, @informationContactId, @memo, @idDossier, 
                @resumeExploitation, @periodesId, @numerosFederauxId, @numerosProvinciauxId, @numerosAgricolesId,
                @dateSignatureDalteRio, @dateSignatureResolutionsAnnuelles,
                @dateSignatureDateReelleProduction, @mandatId)
        ";

        /// <summary>
        /// Returns one row per owner of the client given by entrepriseId.
        /// </summary>
        private static readonly string SELECT_PROPRIETAIRES = @"
            SELECT proprietaireId
            FROM EntrepriseClientProprietaires
            WHERE entrepriseId = @Id
        ";

        /// <summary>
        /// saveProprietaires runs this once for each non-null owner.
        /// </summary>
        private static readonly string INSERT_PROPRIETAIRE = @"
            INSERT INTO EntrepriseClientProprietaires(
                entrepriseId, proprietaireId)
            VALUES(
                @entrepriseId, @proprietaireId)
        ";
        
        /// <summary>
        /// Not stored in the database. It is handed to both the client and its owner container
        /// under the Documents key.
        /// </summary>
        private ZENBELIO.Documents.IDocumentsProvider _DocumentsProvider;
        public IPersonneDao PersonneDao { get; set; }
        public IComptableDao ComptableDao { get; set; }
        public ICompteBancaireDao CompteBancaireDao { get; set; }
        public IFournisseurTravauxDao FournisseurTravauxDao { get; set; }
        public IActionnaireDao ActionnaireDao { get; set; }
        public IAdministrateurDao AdministrateurDao { get; set; }
        public IAssocieDao AssocieDao { get; set; }
        public IProprietaireUniqueDao ProprietaireUniqueDao { get; set; }
        public IInformationContactDao InformationContactDao { get; set; }
        public IPeriodesDao PeriodesDao { get; set; }
        public INumerosFederauxDao NumerosFederauxDao { get; set; }
        public INumerosProvinciauxDao NumerosProvinciauxDao { get; set; }
        public INumerosAgricolesDao NumerosAgricolesDao { get; set; }
        public IMandatDao MandatDao { get; set; }
        public ISignatairesDao SignatairesDao { get; set; }

        /// <summary>
        /// Only the database and documents providers come through the constructor. The DAO
        /// properties above are set separately.
        /// </summary>
        public EntrepriseClientDao(IDatabaseManagerProvider databaseManagerProvider, ZENBELIO.Documents.IDocumentsProvider _DocumentsProvider)
            : base(databaseManagerProvider)
        {
            this._DocumentsProvider = _DocumentsProvider;
        }

        protected override IEntrepriseClient Load(Guid id)
        {
            using (DbCommandCreator command = CreateCommand(SELECT_ENTREPRISE_CLIENT))
            {
                using (IDataReader reader = command.AddParameter("@Id", id).ExecuteReader())
                {
                    // An unknown id is an error here, not a null result.
                    if (!reader.Read())
                    {
                        throw new ArgumentException("Impossible de lire les données du client");
                    }

                    // The client instance is created before any related DAO is called, and it is
                    // filled only at the end.
                    EntrepriseClient entrepriseClient = PrepareInstance<EntrepriseClient>(id);
                    // Kept in a local because it also chooses the owner container in
                    // getProprietaires. Save writes it as an int, and this cast reads it back.
                    EntiteJuridique entiteJuridique = (EntiteJuridique)reader["entiteJuridique"];

                    InstanceInformations infos = new InstanceInformations();
                    infos["RaisonSociale"] = reader["raisonSociale"];
                    infos["Documents"] = _DocumentsProvider;
                    infos["NatureActivites"] = (NatureActivites)reader["natureActivites"];
                    infos["EntiteJuridique"] = entiteJuridique;
                    infos["Juridiction"] = reader["juridiction"];
                    // A NULL date becomes a default DateTime instead of null, because the value
                    // must stay a DateTime. Save passes it back through DbTypeConvertion.ToDbType.
                    infos["DateCreation"] = DBNull.Value.Equals(reader["dateCreation"]) ? new DateTime() : reader["dateCreation"];
                    // This is the pattern for a nullable foreign key. DBNull gives a null part;
                    // otherwise the value is unboxed to a Guid and fetched from the matching DAO.
                    infos["PersonneRessource"] = DBNull.Value.Equals(reader["personneRessourceId"]) ? null : 
                        PersonneDao.Get((Guid)reader["personneRessourceId"]);
                    infos["ComptableResponsable"] = DBNull.Value.Equals(reader["comptableResponsableId"]) ? null : 
                        ComptableDao.Get((Guid)reader["comptableResponsableId"]);
                    // The responsible accountant and the signing accountant are two separate ids,
                    // and ComptableDao resolves both.
                    infos["ComptableSignataire"] = DBNull.Value.Equals(reader["comptableSignataireId"]) ? null : 
                        ComptableDao.Get((Guid)reader["comptableSignataireId"]);
                    infos["InformationContact"] = DBNull.Value.Equals(reader["informationContactId"]) ? null : 
                        InformationContactDao.Get((Guid)reader["informationContactId"]);
                    // Which owner type is built depends on the legal entity read above.
                    infos["Proprietaires"] = getProprietaires(id, entiteJuridique);
                    // LoadAll gets no client id, so neither this list nor the suppliers below is
                    // filtered by this client's row.
                    infos["ComptesBancaires"] = CompteBancaireDao.LoadAll();
                    infos["FournisseursTravaux"] = FournisseurTravauxDao.LoadAll();
                    infos["Memo"] = reader["memo"];
                    infos["IdDossier"] = reader["idDossier"];
                    infos["ResumeExploitation"] = reader["resumeExploitation"];
                    infos["Periodes"] = DBNull.Value.Equals(reader["periodesId"]) ? null :
                        PeriodesDao.Get((Guid)reader["periodesId"]);
                    infos["NumerosFederaux"] = DBNull.Value.Equals(reader["numerosFederauxId"]) ? null :
                        NumerosFederauxDao.Get((Guid)reader["numerosFederauxId"]);
                    infos["NumerosProvinciaux"] = DBNull.Value.Equals(reader["numerosProvinciauxId"]) ? null :
                        NumerosProvinciauxDao.Get((Guid)reader["numerosProvinciauxId"]);
                    // Unlike the other parts, missing agricultural numbers give a fresh
                    // NumerosAgricoles instead of null.
                    infos["NumerosAgricoles"] = DBNull.Value.Equals(reader["numerosAgricolesId"]) ? new NumerosAgricoles() :
                        NumerosAgricolesDao.Get((Guid)reader["numerosAgricolesId"]);
                    infos["DateSignatureDalteRio"] = DBNull.Value.Equals(reader["dateSignatureDalteRio"]) ? new DateTime() : reader["dateSignatureDalteRio"];
                    infos["DateSignatureResolutionsAnnuelles"] = DBNull.Value.Equals(reader["dateSignatureResolutionsAnnuelles"]) ? new DateTime() : reader["dateSignatureResolutionsAnnuelles"];
                    infos["DateSignatureDateReelleProduction"] = DBNull.Value.Equals(reader["dateSignatureDateReelleProduction"]) ? new DateTime() : reader["dateSignatureDateReelleProduction"];
                    // There is no DBNull check here, so mandatId must be set. Save keeps this true
                    // by writing the mandate id directly instead of through IdOrNull.
                    infos["Mandat"] = MandatDao.Get((Guid)reader["mandatId"]);

                    // Runs once, after every related part has been read, so the instance gets all
                    // its values together.
                    ApplyInstanceInformations(entrepriseClient, infos);

                    return entrepriseClient;
                }
            }
        }

        /// <summary>
        /// Inserts the client row after saving each part through its own DAO, then the owners
        /// with their signed documents, the bank accounts and the work suppliers. A missing
        /// optional part is stored as NULL, which Load reads back as null.
        /// </summary>
        protected override void Save(IEntrepriseClient value, Guid id)
        {
            // Values are read back under the same keys that Load fills.
            InstanceInformations infos = GetInstanceInformations(value);
            // The same legal entity is written to the row and used to choose the owner DAOs in
            // saveProprietaires.
            EntiteJuridique entiteJuridique = infos.Get<EntiteJuridique>("EntiteJuridique");

            using (DbCommandCreator command = CreateCommand(INSERT_ENTREPRISE_CLIENT))
            {
                // Each related part is saved before the insert so that its returned id can go into
                // the row. For example, a client with no contact gets Guid.Empty from
                // InformationContactDao.Save, and IdOrNull turns it into DBNull.
                command.AddParameter("@id", id)
                    .AddParameter("@raisonSociale", infos["RaisonSociale"] ?? DBNull.Value)
                    .AddParameter("@natureActivites", (int)infos.Get<NatureActivites>("NatureActivites"))
                    .AddParameter("@entiteJuridique", (int)entiteJuridique)
                    .AddParameter("@juridiction", infos["Juridiction"])
                    .AddParameter("@dateCreation", DbTypeConvertion.ToDbType(infos.Get<DateTime>("DateCreation")))
                    .AddParameter("@personneRessourceId", IdOrNull(PersonneDao.Save(infos.Get<IPersonne>("PersonneRessource"))))
                    .AddParameter("@comptableResponsableId", IdOrNull(ComptableDao.Save(infos.Get<IComptable>("ComptableResponsable"))))
                    .AddParameter("@comptableSignataireId", IdOrNull(ComptableDao.Save(infos.Get<IComptable>("ComptableSignataire"))))
                    .AddParameter("@informationContactId", IdOrNull(InformationContactDao.Save(infos.Get<IInformationsContact>("InformationContact"))))
                    .AddParameter("@memo", infos["Memo"] ?? DBNull.Value)
                    .AddParameter("@idDossier", infos["IdDossier"] ?? DBNull.Value)
                    .AddParameter("@resumeExploitation", infos["ResumeExploitation"] ?? DBNull.Value)
                    .AddParameter("@periodesId", IdOrNull(PeriodesDao.Save(infos.Get<Periodes>("Periodes"))))
                    .AddParameter("@numerosFederauxId", IdOrNull(NumerosFederauxDao.Save(infos.Get<NumerosFederaux>("NumerosFederaux"))))
                    .AddParameter("@numerosProvinciauxId", IdOrNull(NumerosProvinciauxDao.Save(infos.Get<NumerosProvinciaux>("NumerosProvinciaux"))))
                    .AddParameter("@numerosAgricolesId", IdOrNull(NumerosAgricolesDao.Save(infos.Get<NumerosAgricoles>("NumerosAgricoles"))))
                    .AddParameter("@dateSignatureDalteRio", DbTypeConvertion.ToDbType(infos.Get<DateTime>("DateSignatureDalteRio")))
                    .AddParameter("@dateSignatureResolutionsAnnuelles", DbTypeConvertion.ToDbType(infos.Get<DateTime>("DateSignatureResolutionsAnnuelles")))
                    .AddParameter("@dateSignatureDateReelleProduction", DbTypeConvertion.ToDbType(infos.Get<DateTime>("DateSignatureDateReelleProduction")))
                    .AddParameter("@mandatId", MandatDao.Save(infos.Get<Mandat>("Mandat")))
                    .ExecuteNonQuery();
            }

            // Owners are written after the client row. Their link rows carry the same id as the
            // client row.
            saveProprietaires(id, infos.Get<IProprietaires>("Proprietaires"), entiteJuridique);

            // Load reads back every stored account and supplier, so each one is saved here.
            CompteBancaireDao.SaveAll(infos.Get<IEnumerable<CompteBancaire>>("ComptesBancaires"));
            FournisseurTravauxDao.SaveAll(infos.Get<IEnumerable<IFournisseurTravail>>("FournisseursTravaux"));
        }

        /// <summary>
        /// Guid.Empty is the id of a null part; it is stored as NULL.
        /// </summary>
        private static object IdOrNull(Guid id)
        {
            // The Guid is boxed to object so that both branches of the conditional share one type.
            return id == Guid.Empty ? (object)DBNull.Value : id;
        }

        /// <summary>
        /// Builds the owner container for a client. It picks the container type from the legal
        /// entity, maps each owner to the documents they signed, and then applies that map together
        /// with the documents provider. For a legal entity missing from the second switch, it
        /// throws ArgumentException as soon as one owner row is read.
        /// </summary>
        private IProprietaires getProprietaires(Guid id, EntiteJuridique entiteJuridique)
        {
            // The map is keyed by owner. Dictionary.Add throws if the same key is added twice.
            Dictionary<IPersonne, IEnumerable<ZENBELIO.Documents.Document>> proprietaires = new Dictionary<IPersonne, IEnumerable<ZENBELIO.Documents.Document>>();
            IProprietaires prop = null;
            // This switch must map the same kinds to the same containers as the per-row switch
            // below and the DAO choice in saveProprietaires. For example, Fiducie pairs
            // Actionnaires with ActionnaireDao.
            switch (entiteJuridique)
            {
                case EntiteJuridique.Particulier_En_Affaires:
                case EntiteJuridique.Succession:
                    prop = PrepareInstance<ZENBELIO.Data.Entreprises.Clients.Proprietaires.ProprietaireUnique>();
                    break;
                case EntiteJuridique.OSBL:
                    prop = PrepareInstance<Administrateurs>();
                    break;
                case EntiteJuridique.Societe_Capital_Action:
                case EntiteJuridique.Fiducie:
                    prop = PrepareInstance<Actionnaires>();
                    break;
                case EntiteJuridique.Societe_Nom_Collectif:
                case EntiteJuridique.Societe_Commandite:
                case EntiteJuridique.Societe_Participation:
                case EntiteJuridique.Co_Exploitation:
                    prop = PrepareInstance<Associes>();
                    break;
            }

            using (DbCommandCreator command = CreateCommand(SELECT_PROPRIETAIRES))
            {
                using (IDataReader reader = command.AddParameter("@Id", id).ExecuteReader())
                {
                    // Each row's proprietaireId is used twice: once to load the owner through the
                    // DAO for this legal entity, and once to load that owner's signed documents.
                    while (reader.Read())
                    {
                        switch (entiteJuridique)
                        {
                            case EntiteJuridique.Particulier_En_Affaires:
                            case EntiteJuridique.Succession:
                                proprietaires.Add(
                                    ProprietaireUniqueDao.Get((Guid)reader["proprietaireId"]),this.SignatairesDao.LoadSignedDocs((Guid)reader["proprietaireId"]));
                                break;
                            case EntiteJuridique.OSBL:
                                proprietaires.Add(AdministrateurDao.Get((Guid)reader["proprietaireId"]),
                                    this.SignatairesDao.LoadSignedDocs((Guid)reader["proprietaireId"]));
                                break;
                            case EntiteJuridique.Societe_Capital_Action:
                            case EntiteJuridique.Fiducie:
                                proprietaires.Add(ActionnaireDao.Get((Guid)reader["proprietaireId"]),
                                    this.SignatairesDao.LoadSignedDocs((Guid)reader["proprietaireId"]));
                                break;
                            case EntiteJuridique.Societe_Nom_Collectif:
                            case EntiteJuridique.Societe_Commandite:
                            case EntiteJuridique.Societe_Participation:
                            case EntiteJuridique.Co_Exploitation:
                                proprietaires.Add(AssocieDao.Get((Guid)reader["proprietaireId"]),
                                    this.SignatairesDao.LoadSignedDocs((Guid)reader["proprietaireId"]));
                                break;
                            default:
                                throw new ArgumentException("Unknown value", "entiteJuridique");
                        }
                    }
                }
            }

            // The owner map and the documents provider are applied to the container in one call.
            InstanceInformations infos = new InstanceInformations();
            infos["Proprietaires"] = proprietaires;
            infos["Documents"] = this._DocumentsProvider;

            ApplyInstanceInformations(prop, infos);

            return prop;
        }

        /// <summary>
        /// Saves each non-null owner through the DAO for the legal entity, links it to the client,
        /// then saves its signed documents. The casts throw InvalidCastException if an owner is not
        /// the kind the legal entity calls for, for example an IAssocie inside a Fiducie client.
        /// </summary>
        private void saveProprietaires(Guid id, IProprietaires proprietaires, EntiteJuridique entiteJuridique)
        {
            InstanceInformations infos = GetInstanceInformations(proprietaires);
            // The owners are read as a plain sequence of persons, not as the owner-to-documents
            // map that Load builds.
            IEnumerable<IPersonne> props = infos.Get<IEnumerable<IPersonne>>("Proprietaires");
            foreach (IPersonne prop in props)
            {
                // Null entries are skipped, so they get no link row and no documents.
                if (prop != null)
                {
                    Guid propId;
                    switch (entiteJuridique)
                    {
                        case EntiteJuridique.Particulier_En_Affaires:
                        case EntiteJuridique.Succession:
                            propId = ProprietaireUniqueDao.Save((IProprietaireUnique)prop);
                            break;
                        case EntiteJuridique.Societe_Capital_Action:
                        case EntiteJuridique.Fiducie:
                            propId = ActionnaireDao.Save((IActionnaire)prop);
                            break;
                        case EntiteJuridique.OSBL:
                            propId = AdministrateurDao.Save((IAdministrateur)prop);
                            break;
                        case EntiteJuridique.Societe_Nom_Collectif:
                        case EntiteJuridique.Societe_Commandite:
                        case EntiteJuridique.Societe_Participation:
                        case EntiteJuridique.Co_Exploitation:
                            propId = AssocieDao.Save((IAssocie)prop);
                            break;
                        default:
                            throw new ArgumentException("Unknown value", "entiteJuridique");
                    }

                    // The link row uses the id returned by the owner's own Save, and that id is
                    // what getProprietaires later reads back.
                    using (DbCommandCreator command = CreateCommand(INSERT_PROPRIETAIRE))
                    {
                        command.AddParameter("@entrepriseId", id).
                                AddParameter("@proprietaireId", propId).
                                ExecuteNonQuery();
                    }
                    // The documents come from the container, so the container must implement
                    // ISignataires. They are stored under propId, the same key that
                    // getProprietaires passes to LoadSignedDocs.
                    this.SignatairesDao.SaveSignedDocs(propId, ((ISignataires)proprietaires).GetDocuments(prop));
                }
            }
        }

        /// <summary>
        /// Runs the full client select and reports only whether a row came back. No object is
        /// built.
        /// </summary>
        public override bool Exists(Guid id)
        {
            using (DbCommandCreator command = CreateCommand(SELECT_ENTREPRISE_CLIENT))
            {
                using (IDataReader result = command.AddParameter("@Id", id).ExecuteReader())
                    return result.Read();
            }
        }

        /// <summary>
        /// Passes the instance and id to RegisterInstance unchanged. No row is read or written
        /// here.
        /// </summary>
        public void RegisterEntrepriseClientGuid(IEntrepriseClient entrepriseClient, Guid guid)
        {
            RegisterInstance(entrepriseClient, guid);
        }
    }
}
