/*
 * Base for variables that print a detail of a document's first signatory. When the client is
 * hooked, it stores the client's owner set, hooks the set's add and remove events, and lets the
 * subclass hook each current owner. Later additions and removals then hook or unhook that single
 * person. A legal entity change swaps the whole set and its people, and each of these changes
 * raises the text-changed notification.
 */
using System;
using System.Linq;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Proprietaires;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Lettres.Variables;
using ZENBELIO.Documents;

namespace ZENBELIO.Core.Lettres.Variables
{
	public abstract class PremierSignataireVariableBase : EntrepriseClientVariableBase
	{
		#region Fields

		private IProprietaires _currentProprietaires;

		#endregion

		#region Private Methods
		protected IProprietaires Proprietaires => _currentProprietaires;

		/// <summary>
		/// Only an owner set that also implements ISignataires can supply signatories. Otherwise,
		/// or when there is no set, the result is null and subclasses return an empty string.
		/// </summary>
		protected IPersonne GetPremierSignataire(Document document)
		{
			var signataires = _currentProprietaires as ISignataires;
			return signataires?.GetSignataires(document).FirstOrDefault();
		}

		protected abstract void RegisterEventsProprietaire(IPersonne personne);

        protected abstract void UnregisterEventsProprietaire(IPersonne personne);

		#endregion

		protected PremierSignataireVariableBase(IEntrepriseClientManager entrepriseClientManager)
			: base(entrepriseClientManager)
		{
		}

		#region EntrepriseClientVariableBase Members

		protected override void RegisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
		{
			entrepriseClient.EntiteJuridiqueChanged += ProprietairesChanged;

			if ((_currentProprietaires = entrepriseClient.Proprietaires) != null)
				RegisterEventsProprietaires(_currentProprietaires);
		}

		protected override void UnregisterEventsEntrepriseClient(IEntrepriseClient entrepriseClient)
		{
			entrepriseClient.EntiteJuridiqueChanged -= ProprietairesChanged;
			if (_currentProprietaires != null)
				UnregisterEventsProprietaires(_currentProprietaires);
			// Clearing the set leaves GetPremierSignataire returning null until another client is
			// hooked.
			_currentProprietaires = null;
		}

		/// <summary>
		/// The old set and its owners are unhooked through the stored reference before the client's
		/// current set is read, so no handler is left on a set that is no longer used.
		/// </summary>
		private void ProprietairesChanged(object sender, EventArgs e)
		{
			if (_currentProprietaires != null)
				UnregisterEventsProprietaires(_currentProprietaires);

			if (EntrepriseClient != null)
				if ((_currentProprietaires = EntrepriseClient.Proprietaires) != null)
					RegisterEventsProprietaires(_currentProprietaires);

			OnTextChanged();
            
		}

		private void RegisterEventsProprietaires(IProprietaires proprietaires)
		{
			proprietaires.ProprietaireAdded += ProprietairesProprietaireAdded;
			proprietaires.ProprietaireRemoved += ProprietairesProprietaireRemoved;

			// Null entries are skipped, so this loop hands no null person to the subclass.
			foreach (var personne in proprietaires.GetProprietaires().Where(p => p != null))
				RegisterEventsProprietaire(personne);
		}

		private void UnregisterEventsProprietaires(IProprietaires proprietaires)
		{
			proprietaires.ProprietaireAdded -= ProprietairesProprietaireAdded;
			proprietaires.ProprietaireRemoved -= ProprietairesProprietaireRemoved;

            foreach (var personne in proprietaires.GetProprietaires().Where(p => p != null))
				UnregisterEventsProprietaire(personne);
		}

		/// <summary>
		/// Removing the person's hooks before notifying keeps that person's later changes from
		/// refreshing the text.
		/// </summary>
		private void ProprietairesProprietaireRemoved(object sender, ProprietairesEventArgs e)
		{
			UnregisterEventsProprietaire(e.Personne);
            OnTextChanged();
        }

		private void ProprietairesProprietaireAdded(object sender, ProprietairesEventArgs e)
		{
			RegisterEventsProprietaire(e.Personne);
            OnTextChanged();
        }

		#endregion
	}
}
