/*
 * Keeps ImmoFiscale objects, one per sous-ligne of each ligne that the selection string matches in
 * the provider's current chiffrier, grouped by ligne. Assigning the private Chiffrier property
 * rebuilds everything through InitializeItems, which happens at construction and whenever the
 * provider raises ChiffrierChanged. Between rebuilds the SousLigneAdded and SousLigneRemoved
 * handlers of the watched lignes add and remove single items. SousLigneAcImmo sous-lignes are
 * skipped in every path.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Commons;

namespace ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations
{
	public class CeduleFiscale
	{
		private readonly CeduleFiscaleType ceduleFiscaleType;
		private readonly bool location;
		private readonly IChiffrierProvider chiffrierProvider;
		/// <summary>
		/// Every watched ligne has a list here, possibly empty, because InitializeItems calls
		/// GetList before adding.
		/// </summary>
		private readonly Dictionary<ILigne, List<ImmoFiscale>> items;
		private readonly string selection;
		private readonly List<ILigne> watchedLignes;
		/// <summary>
		/// Reverse index used to find the item to drop when a sous-ligne is removed.
		/// </summary>
		private readonly Dictionary<ISousLigne, ImmoFiscale> sousLigneImmos;
		private IChiffrier chiffrier;

		public CeduleFiscaleType CeduleFiscaleType { get { return ceduleFiscaleType; } }
		public bool Location { get { return location; } }
		public IEnumerable<ImmoFiscale> Items { get { return items.Values.SelectMany(i => i); } }

		public event EventHandler<ImmoFiscaleEventArgs> ImmobilisationAdded;
		public event EventHandler<ImmoFiscaleEventArgs> ImmobilisationRemoved;
		public event EventHandler ImmobilisationsRegenerated;

		/// <summary>
		/// Assigning the same chiffrier does nothing; otherwise the TypeComptabiliteChanged
		/// subscription moves to the new one and the items are rebuilt, leaving the schedule empty
		/// for a null chiffrier.
		/// </summary>
		private IChiffrier Chiffrier
		{
			set
			{
				if (chiffrier == value)
					return;
				if (chiffrier != null)
					chiffrier.TypeComptabiliteChanged -= ChiffrierTypeComptabiliteChanged;
				if ((chiffrier = value) != null)
					chiffrier.TypeComptabiliteChanged += ChiffrierTypeComptabiliteChanged;
				InitializeItems();
			}
		}

		/// <summary>
		/// The provider must not be null; the first build runs here, before the ChiffrierChanged
		/// subscription.
		/// </summary>
		public CeduleFiscale(CeduleFiscaleType ceduleFiscaleType, bool location, IChiffrierProvider chiffrierProvider, string selection)
		{
			this.ceduleFiscaleType = ceduleFiscaleType;
			this.location = location;
			if ((this.chiffrierProvider = chiffrierProvider) == null)
				throw new ArgumentNullException("chiffrierProvider");
			this.selection = selection;
			items = new Dictionary<ILigne, List<ImmoFiscale>>();
			watchedLignes = new List<ILigne>();
			sousLigneImmos = new Dictionary<ISousLigne, ImmoFiscale>();
			Chiffrier = chiffrierProvider.Chiffrier;
			chiffrierProvider.ChiffrierChanged += ChiffrierProviderChiffrierChanged;
		}

		private void ChiffrierProviderChiffrierChanged(object sender, EventArgs e)
		{ Chiffrier = chiffrierProvider.Chiffrier; }

		private void ChiffrierTypeComptabiliteChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Detaches from the previous lignes before clearing, so they stop sending sous-ligne
		/// events here; ImmobilisationsRegenerated is raised even when no chiffrier is set.
		/// </summary>
		private void InitializeItems()
		{
			// Remove event handlers in case we're called after having been altered
			foreach (var ligne in watchedLignes)
			{
				ligne.SousLigneAdded -= LigneSousLigneAdded;
				ligne.SousLigneRemoved -= LigneSousLigneRemoved;
			}
			sousLigneImmos.Clear();
			watchedLignes.Clear();
			items.Clear();
			if (chiffrier != null)
			{
				var matcher = new ListeLignes(selection);
				watchedLignes.AddRange(matcher.GetMatchingLignes(chiffrier));
				foreach (var ligne in watchedLignes)
				{
					GetList(ligne);
					foreach (var sousLigne in ligne)
						if (!(sousLigne is SousLigneAcImmo))
							AddImmo(ligne, sousLigne);
					ligne.SousLigneAdded += LigneSousLigneAdded;
					ligne.SousLigneRemoved += LigneSousLigneRemoved;
				}
			}
			ImmobilisationsRegenerated.Raise(this);
		}

		private void LigneSousLigneAdded(object sender, SousLigneEventArgs e)
		{
			if (!(e.SousLigne is SousLigneAcImmo))
				AddImmo(sender as ILigne, e.SousLigne);
		}

		private void AddImmo(ILigne ligne, ISousLigne sousLigne)
		{
			var immo = CreateImmoFiscale(ligne, sousLigne);
			GetList(ligne).Add(immo);
			sousLigneImmos.Add(sousLigne, immo);
			ImmobilisationAdded.Raise(this, new ImmoFiscaleEventArgs(immo));
		}

		private void LigneSousLigneRemoved(object sender, SousLigneEventArgs e)
		{
			if (!(e.SousLigne is SousLigneAcImmo))
			{
				var immo = sousLigneImmos[e.SousLigne];
				GetList(sender as ILigne).Remove(immo);
				sousLigneImmos.Remove(e.SousLigne);
				ImmobilisationRemoved.Raise(this, new ImmoFiscaleEventArgs(immo));
			}
		}

		/// <summary>
		/// The sale sous-ligne is the first sous-ligne of the ligne named by NoLigneDestineVente,
		/// or null when that ligne is absent or has none. ImmoType picks the class: PNA gives
		/// ImmoFiscalePNA, Automobile gives ImmoFiscaleAuto, and any other value a plain
		/// ImmoFiscale whose ShowDetail is true only for AmeliorationLocative and
		/// FraisEmissionEmprunt.
		/// </summary>
		private ImmoFiscale CreateImmoFiscale(ILigne ligne, ISousLigne sousLigne)
		{
			ILigne venteLigne;
			ISousLigne venteSousLigne = null;
			if (chiffrier.Lignes.TryGetValue(ligne.Model.NoLigneDestineVente, out venteLigne))
				venteSousLigne = venteLigne.SousLignes.FirstOrDefault();
			return ligne.Model.ImmoType == "PNA" ? new ImmoFiscalePNA(sousLigne, venteSousLigne) :
				ligne.Model.ImmoType == "Automobile" ? new ImmoFiscaleAuto(sousLigne, venteSousLigne) :
				new ImmoFiscale(sousLigne, venteSousLigne) { ShowDetail = ligne.Model.ImmoType == "AmeliorationLocative" || ligne.Model.ImmoType == "FraisEmissionEmprunt" };
		}

		private List<ImmoFiscale> GetList(ILigne ligne)
		{
			List<ImmoFiscale> immos;
			if (!items.TryGetValue(ligne, out immos))
				items.Add(ligne, immos = new List<ImmoFiscale>());
			return immos;
		}
	}
}
