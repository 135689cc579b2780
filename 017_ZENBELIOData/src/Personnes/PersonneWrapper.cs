using System;
using Commons.Wrappers;
using ZENBELIO.Data.Coordonnees;

namespace ZENBELIO.Data.Personnes
{
	/// <summary>
	/// Base of the roles a person takes (associé, administrateur, comptable, ...): every
	/// <see cref="IPersonne"/> member goes to the wrapped person, so one person shared by
	/// several roles is edited in one place.
	/// </summary>
	public class PersonneWrapper : Wrapper<IPersonne>, IPersonne
	{
		public PersonneWrapper(IPersonne _personne) : base(_personne)
		{
		}

		public Appellation Appellation
		{
			get { return Internal.Appellation; }
			set { Internal.Appellation = value; }
		}

		public string Titre
		{
			get { return Internal.Titre; }
			set { Internal.Titre = value; }
		}

		public string Nom
		{
			get { return Internal.Nom; }
			set { Internal.Nom = value; }
		}

		public string Prenom
		{
			get { return Internal.Prenom; }
			set { Internal.Prenom = value; }
		}

		public string PrenomNom
		{
			get { return Internal.PrenomNom; }
		}

		public string NomPrenom
		{
			get { return Internal.NomPrenom; }
		}

		public IInformationsContact InformationContact
		{
			get { return Internal.InformationContact; }
		}

		public string Notes
		{
			get { return Internal.Notes; }
			set { Internal.Notes = value; }
		}

		// Handlers are attached to the wrapped person itself, as PersonneFournisseur does.
		public event EventHandler AppellationChanged
		{
			add { Internal.AppellationChanged += value; }
			remove { Internal.AppellationChanged -= value; }
		}

		public event EventHandler NomChanged
		{
			add { Internal.NomChanged += value; }
			remove { Internal.NomChanged -= value; }
		}

		public event EventHandler PrenomChanged
		{
			add { Internal.PrenomChanged += value; }
			remove { Internal.PrenomChanged -= value; }
		}

		public event EventHandler NotesChanged
		{
			add { Internal.NotesChanged += value; }
			remove { Internal.NotesChanged -= value; }
		}

		public event EventHandler TitreChanged
		{
			add { Internal.TitreChanged += value; }
			remove { Internal.TitreChanged -= value; }
		}

		/// <summary>
		/// Raised when another person is put in the wrapper.
		/// </summary>
		public event EventHandler PersonneChanged
		{
			add { InternalChanged += value; }
			remove { InternalChanged -= value; }
		}

		/// <summary>
		/// The copy shares the wrapped person, as the copy constructors of the roles do.
		/// </summary>
		public virtual object Clone()
		{
			return MemberwiseClone();
		}

		public override string ToString()
		{
			return Internal.ToString();
		}
	}
}
