using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZENBELIO.Core.Lettres.Variables.Identification;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Providers;
using ZENBELIO.Data.Controllers.Personnes;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Documents;

namespace ZENBELIO.Tests.Core
{
    /// <summary>
    /// Jobs 41-43, letters: a letter variable shows the current client's data and tells the letter
    /// to refresh when that data or the client itself changes.
    /// </summary>
    public class LetterVariableTests
    {
        internal sealed class ClientManagerDouble : IEntrepriseClientManager
        {
            private IEntrepriseClient client;
            public IEntrepriseClient EntrepriseClient
            {
                get { return client; }
                set { client = value; EntrepriseClientChanged?.Invoke(this, EventArgs.Empty); }
            }
            public event EventHandler EntrepriseClientChanged;
            public IPersonneProvider PersonneProvider => null;
            public IPeriodeProvider PeriodeProvider => null;
            public event EventHandler NewDossierCreated { add { } remove { } }
            public bool GestionClientPluginLoaded { get; set; }
            public bool IsNew => false;
            public void New(string idDossier) { }
            public void Load() { }
            public void Save() { }
            public void Close() { }
            public void StartLoad() { }
            public void FinishLoad() { }
            public TypeComptabilite TypeComptabilite => TypeComptabilite.Balance_Verification;
            public event EventHandler TypeComptabiliteChanged { add { } remove { } }
        }

        private sealed class NoDocuments : IDocumentsProvider
        {
            public IEnumerable<Document> AllDocuments => Enumerable.Empty<Document>();
            public IEnumerable<Document> EtatsDocuments => Enumerable.Empty<Document>();
            public IEnumerable<Document> NotesDocuments => Enumerable.Empty<Document>();
            public IEnumerable<Document> LettresDocuments => Enumerable.Empty<Document>();
        }

        private static IEntrepriseClient Client(string ville)
        {
            var client = new EntrepriseClient(new NoDocuments());
            client.InformationContact.Adresse.Ville = ville;
            return client;
        }

        [Fact]
        public void CityVariableFollowsTheClientAndItsAddress()
        {
            var manager = new ClientManagerDouble { EntrepriseClient = Client("Québec") };
            var variable = new IdentificationVilleVariable(manager);
            int changes = 0;
            variable.TextChanged += (s, e) => changes++;

            Assert.Equal("Québec", variable.GetText(null));

            manager.EntrepriseClient.InformationContact.Adresse.Ville = "Lévis";
            Assert.Equal("Lévis", variable.GetText(null));
            Assert.Equal(1, changes);

            var old = manager.EntrepriseClient;
            manager.EntrepriseClient = Client("Rimouski");
            Assert.Equal("Rimouski", variable.GetText(null));
            Assert.Equal(2, changes);

            old.InformationContact.Adresse.Ville = "Gaspé";
            Assert.Equal(2, changes);
        }

        [Fact]
        public void CityVariableIsEmptyWithoutClient()
        {
            var variable = new IdentificationVilleVariable(new ClientManagerDouble());

            Assert.Equal(string.Empty, variable.GetText(null));
        }
    }
}
