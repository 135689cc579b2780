/*
 * Tracks the open client company as a RecentClient and keeps the recently opened clients in an XML
 * file under the user's application data folder for the active year. On EntrepriseClientChanged,
 * an opened client sets Current from its folder ID, company name, the current time and the client
 * file path; Current is rebuilt when that ID or name changes. A closed client's Current is added
 * to the list if the list has been loaded. The list loads on the first read of RecentClients,
 * drops entries whose file no longer exists, and saves after every later change.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using ZENBELIO.Core.Managers;

namespace ZENBELIO.Managers
{
    public class RecentClientManager :
        IRecentClientManager
    {
        private readonly EntrepriseClientManager entrepriseClientManager;
        private readonly IClientManager clientManager;
        private readonly IActiveYearProvider activeYearProvider;

        private RecentClientCollection recentClients;
        private const string ConfigFileName = "RecentClient.xml";

        public RecentClientManager(EntrepriseClientManager entrepriseClientManager, IClientManager clientManager, IActiveYearProvider activeYearProvider)
        {
            this.entrepriseClientManager = entrepriseClientManager;
            this.clientManager = clientManager;
            this.activeYearProvider = activeYearProvider;
            // Subscribed for the manager's lifetime; nothing shown unsubscribes.
            this.entrepriseClientManager.EntrepriseClientChanged += EntrepriseClientManagerEntrepriseClientChanged;
        }
        
        /// <summary>
        /// Null whenever no client is open.
        /// </summary>
        public RecentClient Current { get; private set; }

        public RecentClientCollection RecentClients
        {
            get
            {
                // Lazy load: the field stays null until the property is first read.
                if (recentClients == null)
                {
                    recentClients = new RecentClientCollection();
                    // Load may replace recentClients with the deserialized instance, so the
                    // handler is hooked afterwards on the final instance; changes made while
                    // loading are not saved.
                    Load();
                    recentClients.Changed += RecentClientsChanged;
                }
                return recentClients;
            }
        }

        private void SetCurrentClient()
        {
            if (entrepriseClientManager.EntrepriseClient != null)
            {
                // LastOpened is set to the current time on each rebuild, including after a rename
                // or a new folder ID.
                Current = new
                    RecentClient
                    (
                    entrepriseClientManager.EntrepriseClient.IDDossier,
                    entrepriseClientManager.EntrepriseClient.RaisonSociale,
                    System.DateTime.Now,
                    clientManager.FilePath
                    );
            }
        }

        private void EntrepriseClientManagerEntrepriseClientIDDossierChanged(object sender, EventArgs e)
        {
            if (entrepriseClientManager.EntrepriseClient != null)
            {
                SetCurrentClient();
                return;
            }
            Current = null;
        }

        private void EntrepriseClientManagerEntrepriseClientRaisonSocialeChanged(object sender, EventArgs e)
        {
            if (entrepriseClientManager.EntrepriseClient != null)
            {
                SetCurrentClient();
                return;
            }
            Current = null;
        }

        private void EntrepriseClientManagerEntrepriseClientChanged(object sender, EventArgs e)
        {
            if (entrepriseClientManager.EntrepriseClient != null)
            {
                SetCurrentClient();
                // Keeps Current in step when the open client's folder ID or company name changes.
                entrepriseClientManager.EntrepriseClient.IDDossierChanged += EntrepriseClientManagerEntrepriseClientIDDossierChanged;
                entrepriseClientManager.EntrepriseClient.RaisonSocialeChanged += EntrepriseClientManagerEntrepriseClientRaisonSocialeChanged;
            }
            else
            {
                // If RecentClients was never read, the closed client is not recorded. A null
                // Current is ignored by Add.
                if(recentClients!=null)
                {
                    // Add raises Changed, which saves the file.
                    recentClients.Add(Current);
                }
                Current = null;
            }
        }

        private void RecentClientsChanged(object sender, EventArgs e)
        {
            Save();
        }

        void Load()
        {
            // The folder is ZENBELIO\ZENBELIO followed by the active year, so each year keeps its own list.
            string appDataPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), @"ZENBELIO\ZENBELIO " + activeYearProvider.Year);
            string filePath = Path.Combine(appDataPath, ConfigFileName);

            // No file leaves the fresh empty collection in place.
            if (!File.Exists(filePath)) return;

            // Built from the runtime type of the collection just created.
            XmlSerializer ser = new XmlSerializer(recentClients.GetType());
            try
            {
                using (TextReader reader = new StreamReader(filePath))
                {
                    recentClients = (RecentClientCollection)ser.Deserialize(reader);
                    reader.Close();
                }
                // Runs before Changed is hooked, so entries pruned here are saved only with the
                // next change.
                VerifyRecentClientsPath();
            }
            catch (Exception)
            {
                // Any failure deletes the file. The list keeps whatever was assigned before the
                // failure, which is the empty collection if deserialization failed.
                File.Delete(filePath);
            }
        }

        /// <summary>
        /// Uses the field directly, so RecentClients must have been read at least once before Save
        /// is called.
        /// </summary>
        public void Save()
        {
            XmlSerializer ser = new XmlSerializer(recentClients.GetType());
            string appDataPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), @"ZENBELIO\ZENBELIO " + activeYearProvider.Year), filePath = Path.Combine(appDataPath, ConfigFileName);

            // The folder is created only when the file is missing; an existing folder is left as
            // is.
            if (!File.Exists(filePath))
            {
                Directory.CreateDirectory(appDataPath);
            }
            // StreamWriter overwrites any existing file with the full list.
            using (TextWriter writer = new StreamWriter(filePath))
            {
                ser.Serialize(writer, recentClients);
                writer.Flush();
                writer.Close();
            }
        }

        private void VerifyRecentClientsPath()
        {
            // Entries are gathered first because removing them while enumerating RecentClients
            // would invalidate the enumerator.
            RecentClientCollection clientsToRemove = new RecentClientCollection();
            foreach(RecentClient client in RecentClients)
            {
                if (!File.Exists(client.FilePath))
                {
                    clientsToRemove.Add(client);
                }
            }
            foreach(RecentClient client in clientsToRemove)
            {
                RecentClients.Remove(client);
            }
        }
    }
}
