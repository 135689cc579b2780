/*
 * Reports whether the client's Mandat TypeRapport is Aucun, Mission_Examen or
 * Mission_Examen_Informations_Financieres. It raises ResultChanged when the report type or the
 * worksheet constraints change. The client is read again from the client manager only when the
 * worksheet manager raises ContraintesChanged, not on the client manager's own switch event, so
 * the cached client follows constraint changes.
 */
using System;
using Commons;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Managers.Lettres;
using ZENBELIO.Documents;
using ZENBELIO.Core.Managers;

namespace ZENBELIO.Core.Lettres.Conditions
{
    public class MissionExamenCondition : ICondition
    {
        private IEntrepriseClient _currentEntrepriseClient;
        private readonly IEntrepriseClientManager _entrepriseClientManager;

        /// <summary>
        /// The worksheet manager is checked and used only to subscribe to ContraintesChanged; it is
        /// not stored.
        /// </summary>
        public MissionExamenCondition(IChiffrierManager chiffrierManager, IEntrepriseClientManager entrepriseClientManager)
        {
            if (chiffrierManager == null)
            {
                throw new ArgumentNullException("chiffrierManager");
            }
            if (entrepriseClientManager == null)
            {
                throw new ArgumentNullException("entrepriseClientManager");
            }
            _entrepriseClientManager = entrepriseClientManager;
            if ((_currentEntrepriseClient = _entrepriseClientManager.EntrepriseClient) != null)
            {
                RegisterEventsEntrepriseClient(_currentEntrepriseClient);
            }
            chiffrierManager.ContraintesChanged += ClientManagerContraintesChanged;
        }

        private void ClientManagerContraintesChanged(object sender, EventArgs e)
        {
            // The previous client's Mandat is unhooked before the client is read again, so only
            // the current client's report-type changes are passed on.
            if (_currentEntrepriseClient != null)
            {
                UnregisterEventsEntrepriseClient(_currentEntrepriseClient);
            }
            if ((_currentEntrepriseClient = _entrepriseClientManager.EntrepriseClient) != null)
            {
                RegisterEventsEntrepriseClient(_currentEntrepriseClient);
            }
            // Raised after each constraint change, even when the client itself is unchanged.
            ResultChanged.Raise(this);
        }

        private void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.Mandat.TypeRapportChanged += Mandat_TypeRapportChanged;
        }

        private void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
        {
            entrepriseClient.Mandat.TypeRapportChanged -= Mandat_TypeRapportChanged;
        }

        private void Mandat_TypeRapportChanged(object sender, EventArgs e)
        {
            ResultChanged.Raise(this);
        }

        public bool GetResult(Document document)
        {
            var isMission = false;
            if (_currentEntrepriseClient == null)
            {
                return isMission;
            }
            // Any other TypeRapport value leaves isMission false. For example, Aucun gives true,
            // while a value outside the three listed cases gives false.
            switch(_currentEntrepriseClient.Mandat.TypeRapport)
            {
                case TypeRapport.Aucun:
                    isMission = true;
                    break;
                case TypeRapport.Mission_Examen:
                    isMission = true;
                    break;
                case TypeRapport.Mission_Examen_Informations_Financieres:
                    isMission = true;
                    break;                
            }
            return isMission;
        }

        public event EventHandler ResultChanged;
    }
}
