/*
 * Keeps the main window title in line with the active year, the loaded client's raison sociale and
 * IDDossier, and whether the file is read-only. The constructor subscribes to the client manager
 * and the state changer. Each client change moves the name and IDDossier subscriptions to the new
 * client. Every handler ends in UpdateTitle, which moves itself onto the form's UI thread before
 * writing Text. Dispose and the finalizer detach only the manager and state changer subscriptions.
 */
using System;

namespace ZENBELIO.Configuration
{
    public class TitleBarConfigurator : IDisposable
    {
        private const String FormatTitleClosed = "ZENBELIO {0} {1}";
        private const String FormatTitleOpened = "ZENBELIO {0} {1} - {1} ({2})";
        private const String FormatTitleOpenedReadOnly = "ZENBELIO {0} {1} - {1} ({2}) (Lecture seule)";

        private readonly ZENBELIO.Core.Managers.IApplicationStateChanger _applicationStateChanger;
        private readonly ZENBELIO.Core.Managers.IActiveYearProvider _activeYearProvider;
        private readonly System.Windows.Forms.Form _mainForm;

        /// <summary>
        /// Holds the client whose change events are subscribed. Only the client-changed handler
        /// sets it.
        /// </summary>
        private ZENBELIO.Data.Entreprises.Clients.IEntrepriseClient _currentEntrepriseClient;
        private readonly ZENBELIO.Core.Managers.IEntrepriseClientManager _entrepriseClientManager;

        public TitleBarConfigurator(ZENBELIO.Core.Managers.IActiveYearProvider activeYearProvider, System.Windows.Forms.Form mainForm, ZENBELIO.Core.Managers.IApplicationStateChanger applicationStateChanger, ZENBELIO.Core.Managers.IEntrepriseClientManager entrepriseClientManager)
        {
            if (applicationStateChanger == null) throw new ArgumentNullException("applicationStateChanger");
            if (entrepriseClientManager == null) throw new ArgumentNullException("entrepriseClientManager");
            if (activeYearProvider == null) throw new ArgumentNullException("activeYearProvider");
            if (mainForm == null) throw new ArgumentNullException("mainForm");

            _applicationStateChanger = applicationStateChanger;

            _entrepriseClientManager = entrepriseClientManager;

            _activeYearProvider = activeYearProvider;
            _mainForm = mainForm;

            _entrepriseClientManager.EntrepriseClientChanged += EntrepriseClientManagerEntrepriseClientChanged;
            applicationStateChanger.StateChanged += ApplicationStateChangerStateChanged;

            // _currentEntrepriseClient is still null here, so this first call always writes the
            // closed-file title, and stays that way until EntrepriseClientChanged fires.
            UpdateTitle();
        }

        ~TitleBarConfigurator()
        {
            Dispose();
        }

        public void Dispose()
        {
            _entrepriseClientManager.EntrepriseClientChanged -= EntrepriseClientManagerEntrepriseClientChanged;
            _applicationStateChanger.StateChanged -= ApplicationStateChangerStateChanged;
        }

        void EntrepriseClientManagerEntrepriseClientChanged(object sender, System.EventArgs e)
        {
            // The previous client is detached only when it differs from the new one, so its later
            // name or ID changes no longer rewrite the title.
            if (_currentEntrepriseClient != null && _currentEntrepriseClient != _entrepriseClientManager.EntrepriseClient)
            {
                _currentEntrepriseClient.RaisonSocialeChanged -= CurrentEntrepriseClientRaisonSocialeChanged;
                _currentEntrepriseClient.IDDossierChanged -= _currentEntrepriseClient_IDDossierChanged;
            }

            // The test contains an assignment: the field takes the new client, possibly null, and
            // handlers are attached only when it is non-null.
            if ((_currentEntrepriseClient = _entrepriseClientManager.EntrepriseClient) != null)
            {
                _currentEntrepriseClient.RaisonSocialeChanged += CurrentEntrepriseClientRaisonSocialeChanged;
                _currentEntrepriseClient.IDDossierChanged += _currentEntrepriseClient_IDDossierChanged;
            }

            UpdateTitle();
        }

        private void _currentEntrepriseClient_IDDossierChanged(object sender, System.EventArgs e)
        {
            UpdateTitle();
        }

        private void ApplicationStateChangerStateChanged(object sender, System.EventArgs e)
        {
            UpdateTitle();
        }

        void CurrentEntrepriseClientRaisonSocialeChanged(object sender, System.EventArgs e)
        {
            UpdateTitle();
        }

        private void UpdateTitle()
        {
            // Events may arrive on any thread. Invoke reruns this method on the form's thread and
            // blocks the caller until the title is written.
            if (_mainForm.InvokeRequired)
            {
                _mainForm.Invoke(new System.Windows.Forms.MethodInvoker(UpdateTitle));
                return;
            }

            // With no client, the closed format gets the year and this empty string, so year Y
            // gives "ZENBELIO Y " with a trailing space.
            var empty = String.Empty;

            // {0} is the year, {1} the raison sociale and {2} the IDDossier. With year Y, raison
            // sociale R and IDDossier D the opened title reads "ZENBELIO Y R - R (D)". In read-only
            // state the variant ending in "(Lecture seule)" is used.
            _mainForm.Text = _currentEntrepriseClient != null ? 
                   String.Format(_applicationStateChanger.CurrentState == ZENBELIO.Core.Managers.ApplicationState.ReadOnlyClientOpened ? FormatTitleOpenedReadOnly : FormatTitleOpened, _activeYearProvider.Year,_currentEntrepriseClient.RaisonSociale, _currentEntrepriseClient.IDDossier) :
                   String.Format(FormatTitleClosed, _activeYearProvider.Year, empty);
        }
    }
}
