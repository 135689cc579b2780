/*
 * Keeps a list of ILigne objects in step with a ListeLignes and a chiffrier, and turns changes to
 * them into one LignesChanged event. When the enterprise client raises any of four change events,
 * OnChiffrierChanged asks the ListeLignes again for its matching lines. Only if that sequence
 * differs does it move the per-line subscriptions from the old lines to the new ones and raise
 * LignesChanged. The derived class decides which per-line events count as a change; here it is
 * adding or removing a sous-ligne. Dispose removes the subscriptions again.
 */
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Entreprises.Clients; 
using System; 
using System.Collections.Generic; 
using System.Linq;  
using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;

namespace ZENBELIO.Core.Documents.Etats.Formulas
{
	internal abstract class LignesChangedEventHandlerBase : ILignesChangedEventHandler, IDisposable
	{
		#region Private members

		private readonly ListeLignes liste;
		/// <summary>
		/// Lines currently bound; refilled in place on each refresh, so the same list object lasts
		/// for the handler's lifetime.
		/// </summary>
		private readonly List<ILigne> lignes;
		private readonly IChiffrier chiffrier;

		#endregion Private members

		#region Private methods

		/// <summary>
		/// Implementations subscribe to per-line events. They are called with the new lines after
		/// the old ones were unbound, and also from the base constructor, before any derived
		/// constructor body has run.
		/// </summary>
		protected abstract void BindLignes(IEnumerable<ILigne> lignes);

		protected abstract void UnbindLignes(IEnumerable<ILigne> lignes);

		private void OnChiffrierChanged(object sender, EventArgs e)
		{
			// The old lines are copied before clearing because the list is refilled in place and
			// those lines must still be unbound afterwards.
			var oldLignes = new List<ILigne>(lignes);
			lignes.Clear();
			lignes.AddRange(liste.GetMatchingLignes(this.chiffrier));
			// SequenceEqual compares element by element in order, so the same lines in a new order
			// also count as a change. If nothing differs, no rebinding happens and no event is
			// raised.
			if (!oldLignes.SequenceEqual(lignes))
			{
				// Unbinding before binding keeps a line present in both lists from losing the
				// subscription it gets back in BindLignes.
				this.UnbindLignes(oldLignes);
				this.BindLignes(lignes);
				this.OnLignesChanged(sender, e);
			}
		}

		#endregion Private methods

		#region Protected members

		public ListeLignes Liste
		{
			get
			{
				return (this.liste);
			}
		}

		/// <summary>
		/// True while at least one handler is attached to LignesChanged.
		/// </summary>
		public bool HasListeners
		{
			get
			{
				return (this.InternalLignesChanged != null);
			}
		}

		#endregion Protected members

		#region Protected methods

		protected LignesChangedEventHandlerBase(IEntrepriseClient entrepriseClient, IChiffrier chiffrier, ListeLignes liste)
		{
			if (liste == null)
			{
				throw new ArgumentNullException("liste");
			}
			this.liste = liste;
			this.entrepriseClient = entrepriseClient;
			this.chiffrier = chiffrier;
			this.lignes = new List<ILigne>();
			if (entrepriseClient != null)
			{
				// Any of these four events re-runs the matching, and their sender and args are
				// passed on to LignesChanged if the lines change.
				entrepriseClient.EntiteJuridiqueChanged += this.OnChiffrierChanged;
				entrepriseClient.NatureActivitesChanged += this.OnChiffrierChanged;
                entrepriseClient.Mandat.CoutMarchandisesVenduesChanged += OnChiffrierChanged;
                entrepriseClient.Mandat.TransformationFabricationChanged += OnChiffrierChanged;
            }
			if (chiffrier != null)
			{
				// Initial load: lignes starts empty, so any non-empty match counts as a change,
				// gets bound and raises LignesChanged. With no chiffrier the list stays empty
				// until one of the events above fires.
				this.OnChiffrierChanged(this, EventArgs.Empty);
			}
		}

		~LignesChangedEventHandlerBase()
		{
			Dispose();
		}

		#endregion Protected methods

		#region Public events

		private readonly object eventLock = new object();

		private event EventHandler InternalLignesChanged;

		/// <summary>
		/// Takes a copy of the delegate under eventLock and invokes the copy outside the lock, so
		/// handlers run without holding it.
		/// </summary>
		protected void OnLignesChanged(object sender, EventArgs e)
		{
			if (InternalLignesChanged != null)
			{
				EventHandler eventHandler;
				lock (this.eventLock)
				{
					eventHandler = this.InternalLignesChanged;
				}
				eventHandler?.Invoke(sender, e);
			}
		}

		/// <summary>
		/// Each subscribe or unsubscribe also raises LignesHandlersChanged after the change, so
		/// observers can read the new HasListeners value.
		/// </summary>
		public event EventHandler LignesChanged
		{
			add
			{
				this.InternalLignesChanged += value;
				this.OnLignesHandlersChanged(this, EventArgs.Empty);
			}
			remove
			{
				this.InternalLignesChanged -= value;
				this.OnLignesHandlersChanged(this, EventArgs.Empty);
			}
		}

		private void OnLignesHandlersChanged(object sender, EventArgs e)
		{
			if (LignesHandlersChanged != null)
			{
				EventHandler eventHandler;
				lock (eventLock)
				{
					eventHandler = LignesHandlersChanged;
				}
				eventHandler?.Invoke(sender, e);
			}
		}

		public event EventHandler LignesHandlersChanged;

		#endregion Public events

		#region IDisposable Members

		public void Dispose()
		{
			UnbindLignes(this.lignes);
			if (entrepriseClient != null)
			{
				entrepriseClient.EntiteJuridiqueChanged -= OnChiffrierChanged;
				entrepriseClient.NatureActivitesChanged -= OnChiffrierChanged;
				if (entrepriseClient.Mandat != null)
				{
					entrepriseClient.Mandat.CoutMarchandisesVenduesChanged -= OnChiffrierChanged;
					entrepriseClient.Mandat.TransformationFabricationChanged -= OnChiffrierChanged;
				}
			}
			// Clearing the reference makes a later call, such as from the finalizer, skip the
			// client unsubscriptions.
			entrepriseClient = null;
		}

		#endregion IDispose Members

        private IEntrepriseClient entrepriseClient;
    }

	internal class LignesChangedEventHandler : LignesChangedEventHandlerBase
	{
		#region Protected methods

		public LignesChangedEventHandler(IEntrepriseClient entrepriseClient, IChiffrier chiffrier, ListeLignes liste)
			: base(entrepriseClient, chiffrier, liste)
		{
		}

		protected override void BindLignes(IEnumerable<ILigne> lignes)
		{
			foreach (var ligne in lignes)
			{
				// Adding or removing a sous-ligne in any bound line raises LignesChanged with that
				// line's event sender and args.
				ligne.SousLigneAdded += this.OnLignesChanged;
				ligne.SousLigneRemoved += this.OnLignesChanged;
			}
		}

		protected override void UnbindLignes(IEnumerable<ILigne> lignes)
		{
			foreach (var ligne in lignes)
			{
				ligne.SousLigneAdded -= this.OnLignesChanged;
				ligne.SousLigneRemoved -= this.OnLignesChanged;
			}
		}

		#endregion Protected methods
	}
}
