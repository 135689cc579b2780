/*
 * Reads and writes rows of the PostgreSQL table clients through the DaoBase helpers. This class
 * configures those helpers with column-to-property pairs, a table name and a primary key column.
 * The constructor pairs each column with a property of Data.Client. Load builds a WHERE clause on
 * nodossier and fills a fresh Client, and Save hands a Client to the base save.
 * GestionClientProvider reaches this class as IClientDao through DaoServiceLocator, which gives
 * this DAO and ClientNumerosDao the same NpgsqlConnection.
 */
using System;
using ZENBELIO.Tools.GClients.Data;
using Npgsql;

namespace ZENBELIO.Tools.GClients.Dao
{
    /// <summary>
    /// Implements IClientDao over DaoBase; every column the base class reads or writes for a Client
    /// must be registered in the constructor below.
    /// </summary>
    internal class ClientDao : DaoBase, IClientDao
    {
        #region Constructor

        /// <summary>
        /// Left-hand names are the clients columns and right-hand names are Client properties;
        /// nearly every pair differs only in casing.
        /// </summary>
        public ClientDao(NpgsqlConnection connection) : base(connection) 
        {
            // ID feeds Id, the identifier inherited from DataObject; ClientNumerosDao later uses
            // that same value as its ClientID key.
            RegisterDatabaseFieldMapping("ID", "Id");
            RegisterDatabaseFieldMapping("nodossier", "NoDossier");
            RegisterDatabaseFieldMapping("entitejuridiqueID", "EntiteJuridiqueId");
            RegisterDatabaseFieldMapping("natureactiviteID", "NatureActiviteId");
            RegisterDatabaseFieldMapping("PrenomProprio", "PrenomProprio");
            RegisterDatabaseFieldMapping("NomProprio", "NomProprio");
            RegisterDatabaseFieldMapping("NomEntreprise", "NomEntreprise");
            RegisterDatabaseFieldMapping("Ville", "Ville");
            RegisterDatabaseFieldMapping("Province", "Province");
            RegisterDatabaseFieldMapping("CodePostal", "CodePostal");
            RegisterDatabaseFieldMapping("Adresse", "Adresse");
            RegisterDatabaseFieldMapping("DateFinCourant", "DateFinCourant");
            RegisterDatabaseFieldMapping("typecomptabiliteID", "TypeComptabiliteId");
            RegisterDatabaseFieldMapping("DateOuvertureDossier", "DateOuvertureDossier");
            RegisterDatabaseFieldMapping("Telephone", "Telephone");
            RegisterDatabaseFieldMapping("TelephoneEntreprise", "TelephoneEntreprise");
            RegisterDatabaseFieldMapping("Telecopieur", "Telecopieur");
            RegisterDatabaseFieldMapping("Cellulaire", "Cellulaire");
            RegisterDatabaseFieldMapping("NAS", "Nas");
            RegisterDatabaseFieldMapping("Memo", "Memo");
            RegisterDatabaseFieldMapping("NoProdLaitier", "NoProdLaitier");
            RegisterDatabaseFieldMapping("NIM", "Nim");
            RegisterDatabaseFieldMapping("NoFADQ", "NoFadq");
            RegisterDatabaseFieldMapping("ClientFinanceFADQ", "ClientFinanceFadq");
            RegisterDatabaseFieldMapping("DateAnnuler", "DateAnnuler");
            RegisterDatabaseFieldMapping("Annule", "Annule");
            RegisterDatabaseFieldMapping("DateNaissance", "DateNaissance");
            RegisterDatabaseFieldMapping("Responsable", "Responsable");
            RegisterDatabaseFieldMapping("Courriel", "Courriel");
            RegisterDatabaseFieldMapping("MotDePasse", "MotDePasse");
            RegisterDatabaseFieldMapping("UtilisateurID", "UtilisateurId");
            RegisterDatabaseFieldMapping("comptableID", "ComptableId");
            RegisterDatabaseFieldMapping("UsernameFADQ", "UsernameFadq");
            RegisterDatabaseFieldMapping("PasswordFADQ", "PasswordFadq");
            RegisterDatabaseFieldMapping("ConsentementTEDF", "ConsentementTedf");
            RegisterDatabaseFieldMapping("ConsentementAgriStabilite", "ConsentementAgriStabilite");
            // The one pair whose names differ by more than casing: column LettreMandat is stored
            // in property LettreAffirmation.
            RegisterDatabaseFieldMapping("LettreMandat", "LettreAffirmation");
            RegisterDatabaseFieldMapping("LettreInfoDiff", "LettreInfoDiff");
            RegisterDatabaseFieldMapping("LettreMission", "LettreMission");
            RegisterDatabaseFieldMapping("ClicSequr", "ClicSequr");
            RegisterDatabaseFieldMapping("ClicSequrExpress", "ClicSequrExpress");
        }

        #endregion


        #region Public methods

        public Data.Client Load(string noDossier)
        {
            Data.Client client = new Data.Client();

            // Single quotes are doubled so the folder number stays inside the SQL string literal,
            // e.g. AB'1 becomes AB''1; a null number is formatted as nothing.
            string safeNoDossier = noDossier == null ? null : noDossier.Replace("'", "''");
            // The inherited Load fills client from the clause; GestionClientProvider reads the
            // returned Client's IsNew flag to decide whether a row was found.
            Load(client, string.Format("WHERE \"nodossier\"='{0}'", safeNoDossier));

            return client;
        }

        public void Save(Data.Client client)
        {
            // Narrows the base Save to Data.Client for the IClientDao contract.
            base.Save(client);
        }

        #endregion

        #region Protected properties

        /// <summary>
        /// Table that DaoBase queries; it must hold every column registered in the constructor.
        /// </summary>
        protected override string TableName
        {
            get { return "clients"; }
        }

        /// <summary>
        /// Key column, the same ID column that the constructor registers as Id.
        /// </summary>
        protected override string PrimaryKey
        {
            get { return "ID"; }
        }

        #endregion
    }
}
