/*
 * Builds bulleted resolution lists from the client's owners who are directors, keeping the text
 * current as the owner list or the legal entity changes. The base class subscribes to the company
 * the manager holds. This class adds a subscription to that company's owner list, and each owner
 * change makes it subscribe again before raising TextChanged. The derived classes only choose the
 * text of each line, and a null line drops that person from the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Core.Lettres.Variables;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Proprietaires;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Documents;

namespace ZENBELIO.Lettres.Variables
{
    /// <summary>
    /// Base of the resolution lists drawn from the client's directors (shareholders are directors
    /// too): one line "• name" a person, and the text follows the owner list.
    /// </summary>
    public abstract class AdministrateursListeVariableBase : EntrepriseClientVariableBase
    {
        /// <summary>
        /// Only the officers list reads this; the other lists print names alone.
        /// </summary>
        protected readonly AdministrateurFonctionsProvider AdministrateurFonctionsProvider;
        /// <summary>
        /// The owner list the handlers are attached to, kept so that they can be detached from that
        /// same object even after the company returns another list.
        /// </summary>
        private IProprietaires _currentProprietaires;

        /// <summary>
        /// The base constructor may already call RegisterEventsEntrepriseClient before this body
        /// runs, so registration must not rely on the provider.
        /// </summary>
        protected AdministrateursListeVariableBase(AdministrateurFonctionsProvider administrateurFonctionsProvider, IEntrepriseClientManager entrepriseClientManager)
            : base(entrepriseClientManager)
        {
            if (administrateurFonctionsProvider == null)
                throw new ArgumentNullException(nameof(administrateurFonctionsProvider));
            AdministrateurFonctionsProvider = administrateurFonctionsProvider;
        }

        /// <summary>
        /// An entity change may come with a different owner list, so it is watched together with
        /// owner additions and removals of the current list.
        /// </summary>
        protected override void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.EntiteJuridiqueChanged += ProprietairesChanged;
            if ((_currentProprietaires = entrepriseClient.Proprietaires) != null)
            {
                _currentProprietaires.ProprietaireAdded += ProprietairesChanged;
                _currentProprietaires.ProprietaireRemoved += ProprietairesChanged;
            }
        }

        /// <summary>
        /// Detaches from the saved list rather than from entrepriseClient.Proprietaires, because
        /// the company may hold a new list by now and the handlers still sit on the old one.
        /// </summary>
        protected override void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.EntiteJuridiqueChanged -= ProprietairesChanged;
            if (_currentProprietaires != null)
            {
                _currentProprietaires.ProprietaireAdded -= ProprietairesChanged;
                _currentProprietaires.ProprietaireRemoved -= ProprietairesChanged;
            }
            _currentProprietaires = null;
        }

        /// <summary>
        /// Subscribing again reads the company's owner list anew, so that a list replaced after an
        /// entity change gets the handlers before the text is refreshed.
        /// </summary>
        private void ProprietairesChanged(object sender, EventArgs e)
        {
            if (EntrepriseClient != null)
            {
                UnregisterEventsEntrepriseClient(EntrepriseClient);
                RegisterEventsEntrepriseClient(EntrepriseClient);
            }
            OnTextChanged();
        }

        /// <summary>
        /// Owners that are not IAdministrateur are skipped, and no company or no owner list gives
        /// an empty sequence.
        /// </summary>
        protected IEnumerable<IAdministrateur> Administrateurs
        {
            get
            {
                if (EntrepriseClient == null || EntrepriseClient.Proprietaires == null)
                    return Enumerable.Empty<IAdministrateur>();
                return EntrepriseClient.Proprietaires.GetProprietaires().OfType<IAdministrateur>();
            }
        }

        protected abstract string GetLine(IAdministrateur administrateur);

        public override string GetText(Document document)
        {
            // Lines are joined with CRLF and get no separator after the last one. Example:
            // director A holds Président and director B holds no post, so the officers list prints
            // only "• A : Président", while the director lists print "• A" and "• B" on two lines.
            return string.Join("\r\n", Administrateurs.Select(GetLine).Where(l => l != null).Select(l => "• " + l));
        }
    }

    /// <summary>
    /// The company's directors, one name a line.
    /// </summary>
    public sealed class ListeAdministrateursVariable : AdministrateursListeVariableBase
    {
        public ListeAdministrateursVariable(AdministrateurFonctionsProvider administrateurFonctionsProvider, IEntrepriseClientManager entrepriseClientManager)
            : base(administrateurFonctionsProvider, entrepriseClientManager)
        { }

        protected override string GetLine(IAdministrateur administrateur)
        {
            return administrateur.PrenomNom;
        }
    }

    /// <summary>
    /// The directors elected by the resolution, one name a line.
    /// </summary>
    public sealed class ListeElectionAdministrateursVariable : AdministrateursListeVariableBase
    {
        public ListeElectionAdministrateursVariable(AdministrateurFonctionsProvider administrateurFonctionsProvider, IEntrepriseClientManager entrepriseClientManager)
            : base(administrateurFonctionsProvider, entrepriseClientManager)
        { }

        protected override string GetLine(IAdministrateur administrateur)
        {
            return administrateur.PrenomNom;
        }
    }

    /// <summary>
    /// The officers elected by the resolution: each director holding a post, with the posts
    /// beside the name ("• name : Président et Secrétaire").
    /// </summary>
    public sealed class ListeElectionOfficiersVariable : AdministrateursListeVariableBase
    {
        public ListeElectionOfficiersVariable(AdministrateurFonctionsProvider administrateurFonctionsProvider, IEntrepriseClientManager entrepriseClientManager)
            : base(administrateurFonctionsProvider, entrepriseClientManager)
        { }

        protected override string GetLine(IAdministrateur administrateur)
        {
            // An empty or null post text means the director is no officer, and the null line keeps
            // them out of the list.
            string fonctions = AdministrateurFonctionsProvider.GetString(administrateur);
            return string.IsNullOrEmpty(fonctions) ? null : administrateur.PrenomNom + " : " + fonctions;
        }
    }
}
