/*
 * Counts the signatories among the current client enterprise's owners for a given document, and
 * raises CountChanged when the client, its legal entity or its owner list changes. The constructor
 * hooks the manager's current client. Each client switch unhooks the old client before hooking the
 * new one. Hooking a client also stores and hooks its owner set, and that set is swapped again
 * when the client's legal entity changes. Count reads only the stored owner set, so it follows
 * these subscriptions.
 */
using System;
using Commons;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Managers.Lettres;
using ZENBELIO.Data.Entreprises.Clients.Proprietaires;
using ZENBELIO.Documents;
using System.Linq;

namespace ZENBELIO.Core.Lettres.Counters
{
	public sealed class NombreSignatairesCounter : ICounter
	{
		#region Fields

		/// <summary>
		/// Client whose EntiteJuridiqueChanged is hooked; null when the manager has none.
		/// </summary>
		private IEntrepriseClient _currentEntrepriseClient;
		/// <summary>
		/// Owner set currently hooked. It is kept separately so the same object can still be
		/// unhooked after the client starts returning a different set.
		/// </summary>
		private IProprietaires _currentProprietaires;
		private readonly IEntrepriseClientManager _entrepriseClientManager;

		#endregion

		#region Constructors

        /// <summary>
        /// Throws ArgumentNullException for a null manager, and hooks an already selected client
        /// before subscribing to later changes.
        /// </summary>
        public NombreSignatairesCounter(IEntrepriseClientManager entrepriseClientManager)
		{
			if (entrepriseClientManager == null)
				throw new ArgumentNullException(nameof(entrepriseClientManager));

			_entrepriseClientManager = entrepriseClientManager;
			
			if ((_currentEntrepriseClient = _entrepriseClientManager.EntrepriseClient) != null)
				RegisterEventsEntrepriseClient(_currentEntrepriseClient);

			_entrepriseClientManager.EntrepriseClientChanged += EntrepriseClientManagerEntrepriseClientChanged;
		}

        ~NombreSignatairesCounter()
		{
			_entrepriseClientManager.EntrepriseClientChanged -= EntrepriseClientManagerEntrepriseClientChanged;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Unhooks the previous client first so its events stop reaching this counter, then hooks
		/// the new one. CountChanged is raised even when the new client is null.
		/// </summary>
		private void EntrepriseClientManagerEntrepriseClientChanged(object sender, EventArgs e)
		{
			if (_currentEntrepriseClient != null)
				UnregisterEventsEntrepriseClient(_currentEntrepriseClient);

			if ((_currentEntrepriseClient = _entrepriseClientManager.EntrepriseClient) != null)
				RegisterEventsEntrepriseClient(_currentEntrepriseClient);

            CountChanged.Raise(this);
		}

		private void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
		{
			entrepriseClient.EntiteJuridiqueChanged += EntrepriseClientEntiteJuridiqueChanged;

			if ((_currentProprietaires = entrepriseClient.Proprietaires) != null)
				RegisterEventsProprietaires(_currentProprietaires);
		}

		/// <summary>
		/// Clearing the stored set makes Count return 0 until another client is hooked.
		/// </summary>
		private void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
		{
			entrepriseClient.EntiteJuridiqueChanged -= EntrepriseClientEntiteJuridiqueChanged;

			if (_currentProprietaires != null)
				UnregisterEventsProprietaires(_currentProprietaires);

			_currentProprietaires = null;
		}

		/// <summary>
		/// A legal entity change can give the client another owner set, so the subscriptions move
		/// from the stored set to the freshly read one.
		/// </summary>
		private void EntrepriseClientEntiteJuridiqueChanged(object sender, EventArgs e)
		{
			if (_currentProprietaires != null) UnregisterEventsProprietaires(_currentProprietaires);
			if ((_currentProprietaires = _currentEntrepriseClient.Proprietaires) != null) RegisterEventsProprietaires(_currentProprietaires);

            CountChanged.Raise(this);
		}

		private void RegisterEventsProprietaires(IProprietaires proprietaires)
		{
			proprietaires.ProprietaireAdded += ProprietairesChanged;
			proprietaires.ProprietaireRemoved += ProprietairesChanged;
		}

		private void UnregisterEventsProprietaires(IProprietaires proprietaires)
		{
			proprietaires.ProprietaireAdded -= ProprietairesChanged;
			proprietaires.ProprietaireRemoved -= ProprietairesChanged;
		}

		private void ProprietairesChanged(object sender, ProprietairesEventArgs e)
		{
            CountChanged.Raise(this);
		}

		#endregion

		#region ICounter Members

		/// <summary>
		/// Returns 0 without an owner set; otherwise counts the signatories the set yields for the
		/// document, e.g. two returned signatories give 2.
		/// </summary>
		public int Count(Document document)
		{
			return _currentProprietaires == null ? 0 : _currentProprietaires.GetSignataires(document).Count();
		}

		#endregion

		#region ICounterEvents Members

		public event EventHandler CountChanged;

		#endregion
	}
}
