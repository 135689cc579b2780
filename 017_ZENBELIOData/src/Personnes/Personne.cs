using System;
using System.Linq.Expressions;
using Commons;
using Commons.Serialization;
using Commons.Serialization.DAO;
using Commons.Serialization.InstanceManipulation;
using ZENBELIO.Data.Coordonnees;

namespace ZENBELIO.Data.Personnes
{
	/// <summary>
	/// Represente une personne
	/// </summary>
	public class Personne : IPersonne
	{
		/// <summary>
		/// This single instance is shared and mutable; changing it affects every place that uses
		/// Personne.Empty.
		/// </summary>
		public static readonly Personne Empty = new Personne();

		/// <summary>
		/// L'appelation de la personne (Sexe).
		/// </summary>
		private Appellation appellation;

		/// <summary>
		/// Le titre de la personne.
		/// </summary>
		private string titre = string.Empty;

		/// <summary>
		/// Le nom de la personne.
		/// </summary>
		private string nom;

		/// <summary>
		/// Le prenom de la personne.
		/// </summary>
		private string prenom;

		/// <summary>
		/// Notes associé à la personne
		/// </summary>
		private string notes;

		/// <summary>
		/// Information de contact associés à la personne.
		/// </summary>
		private IInformationsContact informationContact;

		/// <summary>
		/// Obtient ou définit l'appelation de la personne (Sexe).
		/// </summary>
		public Appellation Appellation
		{
			get => appellation;
			set
			{
				// The handlers are removed from the old appellation first so it no longer raises
				// AppellationChanged on this person.
				if (appellation is not null)
				{
					UnregisterAppellationEvents();
				}
				// The appellation's own change events are forwarded as AppellationChanged.
				if ((appellation = value) is not null)
				{
					RegisterAppellationEvents();
				}

				// Event
				AppellationChanged.Raise(this);
			}
		}

		/// <summary>
		/// Obtient ou définit le titre associé à la personne.
		/// </summary>
		public string Titre
		{
			get => titre;
			set
			{
				titre = value;
				TitreChanged.Raise(this);
			}
		}

		/// <summary>
		/// Obtient ou définit le nom de la personne.
		/// </summary>
		public string Nom
		{
			get => nom;
			set
			{
				nom = value;
				NomChanged.Raise(this);
			}
		}

		/// <summary>
		/// Obtient ou définit le prenom de la personne.
		/// </summary>
		public string Prenom
		{
			get => prenom;
			set
			{
				prenom = value;
				PrenomChanged.Raise(this);
			}
		}

		/// <summary>
		/// Obtient ou définit les notes associées à la personne.
		/// </summary>
		public string Notes
		{
			get => notes;
			set
			{
				notes = value;
				NotesChanged.Raise(this);
			}
		}

		/// <summary>
		/// Obtient une chaine de caractères indiquant le prénom Nom de la personne.
		/// </summary>
		public string PrenomNom => Prenom + " " + Nom;

		/// <summary>
		/// Obtient une chaine de caractères indiquant le Nom, Prénom de la personne.
		/// </summary>
		public string NomPrenom => Nom + ", " + Prenom;

		/// <summary>
		/// Obtient les informations de contact associés à la personne.
		/// </summary>
		public IInformationsContact InformationContact => informationContact;

		/// <summary>
		/// Déclenché lors du changement de <see cref="Appellation"/>
		/// </summary>
		public event EventHandler AppellationChanged;

		/// <summary>
		/// Déclenché lors du l'assignation a la propriété <see cref="Nom"/>
		/// </summary>
		public event EventHandler NomChanged;

		/// <summary>
		/// Déclenché lors du l'assignation a la propriété <see cref="Prenom"/>
		/// </summary>
		public event EventHandler PrenomChanged;

		/// <summary>
		/// Déclenché lors du l'assignation a la propriété <see cref="Notes"/>
		/// </summary>
		public event EventHandler NotesChanged;

		/// <summary>
		/// Déclenché lors du l'assignation a la propriété <see cref="Titre"/>
		/// </summary>
		public event EventHandler TitreChanged;

		/// <summary>
		/// Copie complete de la personne
		/// </summary>
		public object Clone()
		{
			var personne = MemberwiseClone() as Personne;
			// MemberwiseClone shares the appellation with the original; the event subscriptions
			// are not copied and the contact information is cloned separately.
			personne.AppellationChanged = null;
			personne.NomChanged = null;
			personne.PrenomChanged = null;
			personne.NotesChanged = null;
			personne.TitreChanged = null;
			if (personne.appellation is not null)
			{
				personne.RegisterAppellationEvents();
			}
			personne.informationContact = informationContact.Clone().Cast<InformationsContact>();
			return personne;
		}

		/// <summary>
		/// Initialise une instance de la classe.
		/// </summary>
		public Personne() 
		{
			informationContact = new InformationsContact();
			// The shared DefaultMale is assigned by reference, so editing a new person's
			// Appellation in place changes the default for everyone.
			Appellation = ZENBELIO.Data.Personnes.Appellation.DefaultMale;
			// Titre is assigned through its field, so TitreChanged is not raised here, while the
			// other three properties raise their events.
			Notes = titre = Prenom = Nom = string.Empty;
		}

		/// <summary>
		/// Obtient la representation textuelle de l'objet.
		/// </summary>
		public override string ToString() => NomPrenom;

		/// <summary>
		/// Alimente les notifications pour les changements d'appellations.
		/// </summary>
		private void RegisterAppellationEvents()
		{
			// The forwarding handler reads AppellationChanged when raised, so handlers added later
			// are also called for appellation edits.
			appellation.AbbregeChanged += OnAppellationEdited;
			appellation.CompletChanged += OnAppellationEdited;
			appellation.FemininChanged += OnAppellationEdited;
		}

		/// <summary>
		/// Relaie une modification de l'appellation.
		/// </summary>
		private void OnAppellationEdited(object sender, EventArgs e) => AppellationChanged?.Invoke(sender, e);

		/// <summary>
		/// Désalimente les notifications pour les changements d'appellations.
		/// </summary>
		private void UnregisterAppellationEvents()
		{
			appellation.AbbregeChanged -= OnAppellationEdited;
			appellation.CompletChanged -= OnAppellationEdited;
			appellation.FemininChanged -= OnAppellationEdited;
		}

		#region Save/Load

		/// <summary>
		/// Sauvegarde l'objet courant
		/// </summary>
		[ObjectSaver]
		public void save(InstanceInformations infos)
		{
			infos["Appellation"] = Appellation;
			// A null title is saved as an empty string.
			infos["Titre"] = (string.IsNullOrEmpty(Titre)? string.Empty : Titre);
			infos["Nom"] = Nom;
			infos["Prenom"] = Prenom;
			infos["InformationContact"] = InformationContact;
			infos["Notes"] = Notes;
		}

		/// <summary>
		/// Charge l'abjet courrant.
		/// </summary>
		[ObjectLoader]
		public void load(InstanceInformations infos)
		{
			// Appellation is loaded first so its events are re-registered before the other
			// properties raise their change events.
			Appellation = infos.Get<Appellation>("Appellation");
			Titre = infos.Get<string>("Titre");
			Nom = infos.Get<string>("Nom");
			Prenom = infos.Get<string>("Prenom");
			// The field is assigned directly, so this load step raises no event.
			informationContact = infos.Get<IInformationsContact>("InformationContact");
			Notes = infos.Get<string>("Notes");
		}

		#endregion //Save/Load
	}
}
