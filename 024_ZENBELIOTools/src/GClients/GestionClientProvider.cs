/*
 * Keeps the registration and agricultural numbers of the open enterprise file in step with the
 * clients and clientnumeros tables of a separate PostgreSQL database. The constructor subscribes
 * to the enterprise client manager's change event and registers with the client manager as an
 * IManager. initConnection must then be called so the DaoServiceLocator holds DAOs; until then
 * every sync stops at the missing client DAO. Both the change event and IManager.Save run
 * SyncWithGestionClients, which finds the clients row by the file's IDDossier and then creates or
 * merges its clientnumeros row. Both callers discard any exception the sync throws.
 */
using System;
using System.Linq;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Providers;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Data.Types;
using ZENBELIO.Tools.GClients.Dao;
using ZENBELIO.Tools.GClients.Data;
using ZENBELIO.Tools.GClients.Locator;
using ZENBELIO.Data;

namespace ZENBELIO.Tools.GClients
{
    public class GestionClientProvider : IManager, IDisposable
    {
        /// <summary>
        /// Created empty with the provider; it holds no DAO until initConnection calls Initialize.
        /// </summary>
        private readonly DaoServiceLocator daoServiceLocator = new DaoServiceLocator();


        /// <summary>
        /// Both managers stay null when the constructor returns early on the IsDomainRenteza check.
        /// </summary>
        private readonly IEntrepriseClientManager entrepriseClientManager;
        private readonly IClientManager clientManager;



        #region Constructor

        /// <summary>
        /// When IsDomainRenteza is false, the constructor returns before storing the managers,
        /// subscribing or registering, so no change event reaches this provider.
        /// </summary>
        public GestionClientProvider(IEntrepriseClientManager entrepriseClientManager, IClientManager clientManager)
        {
            #region SecurityPatch

            //Désactiver l'ajout quand on enlève le nuget sinon erreur pour
            //Toutre les utilisateurs
            //------------------> Désactiver
            if (!Commons.SecurityUtils.IsDomainRenteza)
                return;
            //------------------> Désactiver

            #endregion
            this.entrepriseClientManager = entrepriseClientManager;
            this.clientManager = clientManager;

            this.entrepriseClientManager.GestionClientPluginLoaded = true;
            // Each EntrepriseClientChanged raised from here on runs a sync through the handler
            // below.
            this.entrepriseClientManager.EntrepriseClientChanged += EntrepriseClientManagerEntrepriseClientChanged;

            // Registers as an IManager; of the IManager methods in this class, only Save does
            // anything.
            clientManager.Register(this);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Without this call Lookup returns null and SyncWithGestionClients returns before touching
        /// the database. The bool returned by Initialize is not checked.
        /// </summary>
        public void initConnection(System.Configuration.ApplicationSettingsBase objSettings)
        {
            #region SecurityPatch

            //Désactiver l'ajout quand on enlève le nuget sinon erreur pour
            //Toutre les utilisateurs
            //------------------> Désactiver
            if (!Commons.SecurityUtils.IsDomainRenteza)
                return;
            //------------------> Désactiver

            #endregion
            daoServiceLocator.Initialize(generateConnectionString(objSettings));
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Concatenates trimmed settings into key=value pairs, giving Server=…;Port=…;User
        /// Id=…;Database=…;Encoding=…;Password=….
        /// </summary>
        private string generateConnectionString(System.Configuration.ApplicationSettingsBase objSettings)
        {
            string strCmd = "";
            strCmd += "Server=" + objSettings["gclients_adrip"].ToString().Trim();
            strCmd += ";Port=" + objSettings["gclients_port"].ToString().Trim();
            strCmd += ";User Id=" + objSettings["gclients_user"].ToString().Trim();
            strCmd += ";Database=" + objSettings["gclients_db"].ToString().Trim();
            strCmd += ";Encoding=" + objSettings["gclients_enc"].ToString().Trim();
            // Only gclients_pwd goes through SecurityUtils.Decrypt; the other five settings are
            // used as stored.
            strCmd += ";Password=" + Commons.SecurityUtils.Decrypt(objSettings["gclients_pwd"].ToString().Trim());
            return strCmd;
        }

        private void EntrepriseClientManagerEntrepriseClientChanged(object sender, EventArgs e)
        {
            // Exceptions from the sync are swallowed, so a database or data error does not
            // propagate back into the code raising the change event.
            try
            {
                this.SyncWithGestionClients();
            }
            catch (Exception)
            {
            }
        }

        private void SyncWithGestionClients()
        {
            // Nothing to sync when no file is open.
            if (entrepriseClientManager.EntrepriseClient == null)
                return;

            // The lock below is on this file object, so other code locking the same instance waits
            // until the whole read, merge and save finishes.
            IEntrepriseClient entrepriseClient = entrepriseClientManager.EntrepriseClient;
            //lock the EntrepriseClient based on the lock strategy, so another thread gets the updated value when it
            //gets hold of this object
            lock (entrepriseClient)
            {
                var clientDao = daoServiceLocator.Lookup<IClientDao>();
                // Null when initConnection was not called, returned early, or its Initialize did
                // not register the DAO.
                if (clientDao == null)
                    return;

                // Not null-checked; Initialize registers it right after the client DAO.
                var clientNumeros = daoServiceLocator.Lookup<IClientNumerosDao>();

                var dbClient = clientDao.Load(entrepriseClient.IDDossier);
                // A Client still flagged IsNew means no clients row has this folder number, and
                // nothing is created or changed.
                if (dbClient.IsNew)
                    return;

                // Looked up by the clients row Id, which is the ClientID key of clientnumeros.
                var dbClientNumeros = clientNumeros.Load(dbClient.Id);
                if (dbClientNumeros.IsNew)
                {
                    #region On sauvegarde Fédéral et Provinciaux
                    // First sync for this client: the row is built entirely from the file, and
                    // ProvIdentCO17 is left unset.
                    dbClientNumeros = new ClientNumeros()
                    {
                        Id = dbClient.Id,
                        InDBOnly = true,
                        //Fédéral
                        FedNoEntreprise = entrepriseClient.NumerosFederaux.NoEntreprise,//RE
                        FedNoCompteEmpl = entrepriseClient.NumerosFederaux.NoCompteEmployeur, //Empl
                        FedNoTps = entrepriseClient.NumerosFederaux.NoTPS,//TPS + TVPS
                        FedNoIdent = entrepriseClient.NumerosFederaux.NoIdentSociete,//39
                        //Provinciaux
                        ProvNeq = entrepriseClient.NumerosProvinciaux.NoNEQ,
                        ProvNoCsst = entrepriseClient.NumerosProvinciaux.NoCSST,
                        ProvNoEmpl = entrepriseClient.NumerosProvinciaux.NoCompteEmployeur,
                        ProvNoTvq = entrepriseClient.NumerosProvinciaux.NoTVQ,
                        Annule = false
                    };
                    // DateTime.MinValue counts as unset. When both dates are set, the provincial
                    // one is written second and wins; when neither is set, DateImmatriculation
                    // stays null.
                    if (entrepriseClient.NumerosFederaux.DateImmatriculation != DateTime.MinValue)
                        dbClientNumeros.DateImmatriculation = entrepriseClient.NumerosFederaux.DateImmatriculation.ToShortDateString();
                    if (entrepriseClient.NumerosProvinciaux.DateImmatriculation != DateTime.MinValue)
                        dbClientNumeros.DateImmatriculation = entrepriseClient.NumerosProvinciaux.DateImmatriculation.ToShortDateString();
                    #endregion
                    //save the newly created link
                    clientNumeros.Save(dbClientNumeros);
                }
                else
                {
                    // An existing row is always re-flagged InDBOnly and un-cancelled, even if
                    // Annule was true in the database.
                    dbClientNumeros.InDBOnly = true;
                    dbClientNumeros.Annule = false;
                    #region Sync from GClients to Dossier

                    #region TARIF FEDERAUX PROVIN
                    ///// FEDERAIUS 

                    DateTime _tempDate;
                    // A parsable stored date wins and is written to both the federal and
                    // provincial dates of the file. Otherwise the stored text is filled from the
                    // file, with the federal date preferred here, unlike the new-row branch where
                    // the provincial one wins.
                    if (!string.IsNullOrEmpty(dbClientNumeros.DateImmatriculation) && (DateTime.TryParse(dbClientNumeros.DateImmatriculation, out _tempDate)))
                        entrepriseClient.NumerosProvinciaux.DateImmatriculation = entrepriseClient.NumerosFederaux.DateImmatriculation = _tempDate;
                    else
                    {
                        if (entrepriseClient.NumerosFederaux.DateImmatriculation != DateTime.MinValue)
                            dbClientNumeros.DateImmatriculation = entrepriseClient.NumerosFederaux.DateImmatriculation.ToShortDateString();
                        else if (entrepriseClient.NumerosProvinciaux.DateImmatriculation != DateTime.MinValue)
                            dbClientNumeros.DateImmatriculation = entrepriseClient.NumerosProvinciaux.DateImmatriculation.ToShortDateString();
                    }

                    // Each number below follows one rule: an empty database value is filled from a
                    // nonempty file value, and a nonempty database value overwrites the file. For
                    // example, database empty and file 123 gives database 123, while database 456
                    // and file 123 gives file 456; when both are empty, neither changes.
                    if (string.IsNullOrEmpty(dbClientNumeros.FedNoEntreprise) && !string.IsNullOrEmpty(entrepriseClient.NumerosFederaux.NoEntreprise))
                        dbClientNumeros.FedNoEntreprise = entrepriseClient.NumerosFederaux.NoEntreprise;
                    else if (!string.IsNullOrEmpty(dbClientNumeros.FedNoEntreprise))
                        entrepriseClient.NumerosFederaux.NoEntreprise = dbClientNumeros.FedNoEntreprise;

                    if (string.IsNullOrEmpty(dbClientNumeros.FedNoIdent) && !string.IsNullOrEmpty(entrepriseClient.NumerosFederaux.NoIdentSociete))
                        dbClientNumeros.FedNoIdent = entrepriseClient.NumerosFederaux.NoIdentSociete;
                    else if (!string.IsNullOrEmpty(dbClientNumeros.FedNoIdent))
                        entrepriseClient.NumerosFederaux.NoIdentSociete = dbClientNumeros.FedNoIdent;

                    if (string.IsNullOrEmpty(dbClientNumeros.FedNoCompteEmpl) && !string.IsNullOrEmpty(entrepriseClient.NumerosFederaux.NoCompteEmployeur))
                        dbClientNumeros.FedNoCompteEmpl = entrepriseClient.NumerosFederaux.NoCompteEmployeur;
                    else if (!string.IsNullOrEmpty(dbClientNumeros.FedNoCompteEmpl))
                        entrepriseClient.NumerosFederaux.NoCompteEmployeur = dbClientNumeros.FedNoCompteEmpl;

                    if (string.IsNullOrEmpty(dbClientNumeros.FedNoTps) && !string.IsNullOrEmpty(entrepriseClient.NumerosFederaux.NoTPS))
                        dbClientNumeros.FedNoTps = entrepriseClient.NumerosFederaux.NoTPS;
                    else if (!string.IsNullOrEmpty(dbClientNumeros.FedNoTps))
                        entrepriseClient.NumerosFederaux.NoTPS = dbClientNumeros.FedNoTps;
                    ///// PROVINCIAUX
                    if (string.IsNullOrEmpty(dbClientNumeros.ProvNeq) && !string.IsNullOrEmpty(entrepriseClient.NumerosProvinciaux.NoNEQ))
                        dbClientNumeros.ProvNeq = entrepriseClient.NumerosProvinciaux.NoNEQ;
                    else if (!string.IsNullOrEmpty(dbClientNumeros.ProvNeq))
                        entrepriseClient.NumerosProvinciaux.NoNEQ = dbClientNumeros.ProvNeq;

                    if (string.IsNullOrEmpty(dbClientNumeros.ProvNoCsst) && !string.IsNullOrEmpty(entrepriseClient.NumerosProvinciaux.NoCSST))
                        dbClientNumeros.ProvNoCsst = entrepriseClient.NumerosProvinciaux.NoCSST;
                    else if (!string.IsNullOrEmpty(dbClientNumeros.ProvNoCsst))
                        entrepriseClient.NumerosProvinciaux.NoCSST = dbClientNumeros.ProvNoCsst;

                    if (string.IsNullOrEmpty(dbClientNumeros.ProvNoEmpl) && !string.IsNullOrEmpty(entrepriseClient.NumerosProvinciaux.NoCompteEmployeur))
                        dbClientNumeros.ProvNoEmpl = entrepriseClient.NumerosProvinciaux.NoCompteEmployeur;
                    else if (!string.IsNullOrEmpty(dbClientNumeros.ProvNoEmpl))
                        entrepriseClient.NumerosProvinciaux.NoCompteEmployeur = dbClientNumeros.ProvNoEmpl;

                    if (string.IsNullOrEmpty(dbClientNumeros.ProvNoTvq) && !string.IsNullOrEmpty(entrepriseClient.NumerosProvinciaux.NoTVQ))
                        dbClientNumeros.ProvNoTvq = entrepriseClient.NumerosProvinciaux.NoTVQ;
                    else if (!string.IsNullOrEmpty(dbClientNumeros.ProvNoTvq))
                        entrepriseClient.NumerosProvinciaux.NoTVQ = dbClientNumeros.ProvNoTvq;


                    if (string.IsNullOrEmpty(dbClientNumeros.ProvIdentCO17) && !string.IsNullOrEmpty(entrepriseClient.NumerosProvinciaux.NoIdentSociete))
                        dbClientNumeros.ProvIdentCO17 = entrepriseClient.NumerosProvinciaux.NoIdentSociete;
                    else if (!string.IsNullOrEmpty(dbClientNumeros.ProvIdentCO17))
                    {
                        entrepriseClient.NumerosProvinciaux.NoIdentSociete = dbClientNumeros.ProvIdentCO17;
                        // Example: a stored ProvIdentCO17 of 1234567890IC0001 sets NoEntreprise to
                        // 1234567890; without IC, NoEntreprise is left as it is.
                        if (dbClientNumeros.ProvIdentCO17.IndexOf("IC") != -1)
                            entrepriseClient.NumerosProvinciaux.NoEntreprise = dbClientNumeros.ProvIdentCO17.Substring(0, dbClientNumeros.ProvIdentCO17.IndexOf("IC"));
                    }

                    #endregion


                    // Only a Particulier_En_Affaires file takes the NAS. First throws on an empty
                    // owner list, and that exception ends the sync before the numbers are saved.
                    if (entrepriseClient.EntiteJuridique == EntiteJuridique.Particulier_En_Affaires)
                    {
                        var firstOwner = entrepriseClient.Proprietaires.GetProprietaires().First() as IProprietaireUnique;
                        // The NAS moves only from database to file; a blank or whitespace-only
                        // stored value leaves the owner's NAS as it is.
                        if (!string.IsNullOrEmpty(dbClient.Nas) && dbClient.Nas.Trim().Length > 0)
                            firstOwner.NAS = (NAS)dbClient.Nas.Trim();
                    }
                    #endregion
                    //save the sync back
                    clientNumeros.Save(dbClientNumeros);
                    #region Fermes programme nationaux
                    // FADQ and NIM sync only for Agricole files, with the same database-wins rule
                    // as the numbers above. The clients row is saved only on this path, so for
                    // other activities dbClient is not written.
                    if (entrepriseClient.NatureActivites == NatureActivites.Agricole)
                    {
                        //if there is a new value in the DB
                        if (!string.IsNullOrEmpty(dbClient.NoFadq))
                        {
                            entrepriseClient.NumerosAgricoles.FADQ = dbClient.NoFadq;
                        }
                        //if nothing in the DB but value in the current file => update DB
                        else if (!string.IsNullOrEmpty(entrepriseClient.NumerosAgricoles.FADQ) && string.IsNullOrEmpty(dbClient.NoFadq))
                        {
                            dbClient.NoFadq = entrepriseClient.NumerosAgricoles.FADQ;
                        }

                        //if there is a new value in the DB
                        if (!string.IsNullOrEmpty(dbClient.Nim))
                        {
                            entrepriseClient.NumerosAgricoles.NIM = dbClient.Nim;
                        }
                        else if (!string.IsNullOrEmpty(entrepriseClient.NumerosAgricoles.NIM) && string.IsNullOrEmpty(dbClient.Nim))
                        {
                            dbClient.Nim = entrepriseClient.NumerosAgricoles.NIM;
                        }
                        // Called on every Agricole sync, whether or not either value changed.
                        clientDao.Save(dbClient);
                    }
                    #endregion
                }
            }
            
        }

        #endregion

        /// <summary>
        /// Disposes the locator, which disposes each registered DAO.
        /// </summary>
        public void Dispose()
        {

            this.Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Managed cleanup runs only when disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                daoServiceLocator.Dispose();
            }
        }




        #region IManager implementation

        /// <summary>
        /// New, Load and Close are empty; the provider acts only on Save.
        /// </summary>
        public void New()
        {
        }

        public void Load()
        {
        }

        /// <summary>
        /// Runs the same sync as the change event, with the same discarding of exceptions, so the
        /// database is also updated at save time.
        /// </summary>
        public void Save()
        {
            try
            {
                this.SyncWithGestionClients();
            }
            catch (Exception)
            {

            }
        }

        public void Close()
        {
        }

        #endregion
    }
}
