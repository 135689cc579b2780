using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Data.Chiffrier.Model;
using Commons.Logging;

namespace ZENBELIO.Data.Chiffrier
{
	/// <summary>
	/// Représente une sections de lignes et sous-lignes.
	/// </summary>
	public class Section : ISection
	{
		#region champs
		/// <summary>
		/// Lines are kept in order. The section's number comes from its model.
		/// </summary>
		private readonly Lignes _items;
		private readonly ISectionModel _model;
		private readonly IMetaSection _metaSection;
		private readonly Log _Log;
		private String _titre;
		#endregion


		/// <summary>
		/// Retourne le <see cref="ISectionModel" /> de la section.
		/// </summary>
		public ISectionModel Model
		{
			get { return _model; }
		}

		/// <summary>
		/// Retourne la <see cref="IMetaSection" /> de la section.
		/// </summary>
		public IMetaSection MetaSection
		{
			get { return _metaSection; }
		}

		public Log Log
		{
			get { return _Log; }
		}

		/// <summary>
		/// Retourne le numéro de section.
		/// </summary>
		public String NoSection
		{
			// NB: le numéro de section est le ModelID
			get { return _model.ModelID; }
		}

		/// <summary>
		/// Retourne ou manipule le titre de la section.
		/// </summary>
		public String Titre
		{
			// A manual title wins, and DeleteTitre returns to the model title.
			get { return _titre ?? _model.Titre; }
			set { _titre = value; }
		}

		public void DeleteTitre()
		{
			_titre = null;
		}

		public bool IsTitreManual()
		{
			return _titre != null;
		}

		/// <summary>
		/// Indique que le poste est vide.
		/// </summary>
		/// <returns></returns>
		public Boolean IsEmpty()
		{
			// True when there are no lines or every line is empty.
			return !_items.Any(l => !l.IsEmpty());
		}

		/// <summary>
		/// Retourne les lignes.
		/// </summary>
		public ILignes Lignes
		{
			get { return _items; }
		}

		/// <summary>
		/// Indique si une mise-à-jour est en cours.
		/// </summary>
		public bool IsUpdating
		{
			// The meta section owns the updating flag, and every line reads it through this
			// property.
			get { return _metaSection.IsUpdating; }
		}

		#region Explicit interface member implementation
		String IChiffrierItem.NoLigne
		{
			get { return this.NoSection; }
		}
		String IChiffrierItem.Libelle
		{
			get { return this.Titre; }
		}

		String IChiffrierItem.NoSousLigneComplet
		{
			get { return this.NoSection; }
		}
		String IChiffrierItem.CodeGL
		{
			// Sections have no GL code, so this is always the empty string.
			get { return String.Empty; }
		}
		#endregion

		#region IEnumerable<Ligne> Membres

		public IEnumerator<ILigne> GetEnumerator()
		{
			return this._items.GetEnumerator();
		}

		#endregion

		#region IEnumerable Membres

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this._items.GetEnumerator();
		}

		#endregion

		#region Constructeur
		/// <summary>
		/// Initialise une nouvelle instance de <see cref="Section"/>.
		/// </summary>
		/// <param name="metaSection">MetaSection parent</param>
		/// <param name="model">SectionModel</param>
		/// <exception cref="ArgumentNullException"><paramref name="model"/> est null.</exception>
		public Section(IMetaSection metaSection, ISectionModel model)
		{
			if ((_metaSection = metaSection) == null)
			{
				throw new ArgumentNullException("metaSection");
			}
			if ((_model = model) == null)
			{
				throw new ArgumentNullException("model");
			}

			// metaSection.Log is read here, so metaSection must be checked first.
			_Log = metaSection.Log.CreateChildLog();

			_titre = null;

			_items = new Lignes();
		}

		/// <summary>
		/// Initialise une nouvelle instance de <see cref="Section"/>.
		/// </summary>
		/// <param name="metaSection">MetaSection parent</param>
		/// <param name="model">SectionModel</param>
		/// <param name="items">Lignes de la section.</param>
		/// <exception cref="ArgumentNullException"><paramref name="model"/> est null.</exception>
		public Section(IMetaSection metaSection, ISectionModel model, IEnumerable<ILigne> items)
			: this(metaSection, model)
		{
			// The chained constructor runs first, so metaSection and model are checked before
			// items.
			if (items == null)
			{
				throw new ArgumentNullException("items");
			}

			// items is enumerated twice, so it must yield the same lines both times for every
			// stored line to be subscribed.
			_items.AddRange(items);
			foreach (ILigne ligne in items)
			{
				ligne.LigneChanged += LigneLigneChanged;
			}
		}
		/// <summary>
		/// Finalise une instance de <see cref="Section"/>.
		/// </summary>
		~Section()
		{
			if (_items != null)
			{
				Dispose();
			}
		}
		#endregion Constructeur

		#region Ajouter/Supprimer
		/// <summary>
		/// Ajoute un élément.
		/// </summary>
		/// <param name="item">Ligne à ajouter. Ne peut pas être null.</param>
		/// <exception cref="ArgumentNullException"><paramref name="item"/> est null.</exception>
		public void Add(ILigne item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			// A line can be in the section only once, because a second Add would subscribe twice
			// and double every SectionChanged.
			if (_items.Contains(item))
			{
				throw new ArgumentException("La section contient déjà la ligne spécifiée.");
			}

			// SectionChanged is raised even while IsUpdating, unlike the notifications in Ligne.
			item.LigneChanged += LigneLigneChanged;
			_items.Add(item);
			this.OnSectionChanged(EventArgs.Empty);
		}


		/// <summary>
		/// Ajoute un élément.
		/// </summary>
		/// <param name="item">Ligne à ajouter. Ne peut pas être null.</param>
		/// <param name="afterLigne">Ligne après laquelle on souhaite ajouter.</param>
		/// <exception cref="ArgumentNullException"><paramref name="item"/> est null.</exception>
		public void Add(ILigne item, ILigne afterLigne)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			if (_items.Contains(item))
			{
				throw new ArgumentException("La section contient déjà la ligne spécifiée.");
			}

			item.LigneChanged += LigneLigneChanged;
			_items.Add(item, afterLigne);
			this.OnSectionChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Enlève l'élément d'une section.
        /// </summary>
		/// <param name="item">Ligne à supprimer. Ne peut pas être null.</param>
		/// <exception cref="ArgumentNullException"><paramref name="item"/> est null.</exception>
		public void Remove(ILigne item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			// Unlike Ligne.Remove, removing a line that is not present throws.
			if (!_items.Contains(item))
			{
				throw new ArgumentException("La section ne contient pas la ligne spécifiée.");
			}

			// Only detaches and removes. The line's PrepareForDelete is not called here.
			item.LigneChanged -= LigneLigneChanged;
			_items.Remove(item);
			this.OnSectionChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Supprime tous les éléments.
		/// </summary>
		public void Clear()
		{
			// Unsubscribe before clearing, otherwise the dropped lines would keep raising
			// SectionChanged through this section.
			foreach (ILigne item in _items)
			{
				item.LigneChanged -= LigneLigneChanged;
			}
			_items.Clear();
			this.OnSectionChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Prépare la section a sa suppression.
		/// </summary>
		public void PrepareForDelete()
		{
			// Prepares every line but removes none, so the lines stay in the section.
			foreach (ILigne ligne in this.Lignes)
			{
				ligne.PrepareForDelete();
			}
		}
		#endregion Ajouter/Supprimer

		#region Objet
		/// <summary>
		/// Retourne une chaîne de caractères représentant la section.
		/// </summary>
		/// <returns>Chaîne de caractères représentative.</returns>
		public override String ToString()
		{
			return "{Section : " + Titre + "}";
		}
		#endregion Objet

		#region Notification

		/// <summary>
		/// Se produit quand la section est modifiée.
		/// </summary>
		public event EventHandler SectionChanged;

		private void LigneLigneChanged(object sender, EventArgs e)
		{
			// Forwards the line's EventArgs, with the section as sender.
			OnSectionChanged(e);
		}

		private readonly object _eventLock = new object();
		private void OnSectionChanged(EventArgs e)
		{
			// Same copy-then-invoke pattern as in Ligne, and not gated by IsUpdating.
			if (SectionChanged != null)
			{
				EventHandler handler;
				lock (_eventLock)
				{
					handler = SectionChanged;
				}
				if (handler != null) handler(this, e);
			}
			
		}
		#endregion Notification

		/// <summary>
		/// Effectue la disposition des ressources.
		/// </summary>
		public void Dispose()
		{
			// Dispose seulement sur les events des Ligne de cette section pour... litteralement ne rien déclencher et libérer des ressources.
			foreach (Ligne item in _items)
			{
				// Each line is cast to Ligne, so a section holding another ILigne implementation
				// throws InvalidCastException here.
				item.LigneChanged -= this.LigneLigneChanged;
			}
		}
	}
}
