/*
 * Narrows an EntrepriseClient-based letter variable to that client's ComptableSignataire. It
 * tracks which ComptableSignataire is current and keeps the subclass's event hooks attached to it
 * alone. On registration it subscribes to ComptableSignataireChanged and hooks the current
 * ComptableSignataire. On each change it unhooks the old one before hooking the new one. On
 * unregistration it unhooks it and clears the property.
 */
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Personnes;
using System;
using ZENBELIO.Lettres.Variables;

namespace ZENBELIO.Core.Lettres.Variables
{
    public abstract class ComptableSignataireVariableBase : EntrepriseClientVariableBase
    {
        protected abstract void RegisterEventsComptableSignataire(IComptable comptableSignataire);

        protected abstract void UnregisterEventsComptableSignataire(IComptable comptableSignataire);

        /// <summary>
        /// Set only by this class and read by subclasses in GetText and in their hooks. It is null
        /// when no client is registered or the client has no ComptableSignataire.
        /// </summary>
        public IComptable ComptableSignataire
        {
            get;
            private set;
        }

        protected ComptableSignataireVariableBase(IEntrepriseClientManager entrepriseClientManager)
            : base(entrepriseClientManager)
        {
        }

        protected sealed override void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.ComptableSignataireChanged += EntrepriseClient_ComptableSignataireChanged;

            ComptableSignataire = entrepriseClient.ComptableSignataire;
            if (ComptableSignataire != null)
                RegisterEventsComptableSignataire(ComptableSignataire);
        }

        protected sealed override void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.ComptableSignataireChanged -= EntrepriseClient_ComptableSignataireChanged;

            if (ComptableSignataire != null)
                UnregisterEventsComptableSignataire(ComptableSignataire);

            ComptableSignataire = null;
        }

        private void EntrepriseClient_ComptableSignataireChanged(object sender, EventArgs e)
        {
            // Unhooking uses the stored property, which still holds the previous
            // ComptableSignataire because it is overwritten only after this call.
            if (ComptableSignataire != null)
                UnregisterEventsComptableSignataire(ComptableSignataire);

            ComptableSignataire = EntrepriseClient.ComptableSignataire;
            if (ComptableSignataire != null)
                RegisterEventsComptableSignataire(ComptableSignataire);
        }
    }
}
