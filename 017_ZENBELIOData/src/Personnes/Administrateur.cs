using System;
using Commons;
using Commons.Serialization.DAO;
using Commons.Serialization.InstanceManipulation;

namespace ZENBELIO.Data.Personnes
{
	/// <summary>
	/// Représente un administrateur.
	/// </summary>
	public class Administrateur : PersonneWrapper, IAdministrateur
	{
		/// <summary>
		/// Personne associée à l'administrateur.
		/// </summary>
		public IPersonne Personne
		{
			get => Internal;
			set => Internal = value;
		}

		#region Fonctions

		/// <summary>
		/// Fonction que l'administrateur exerce.
		/// </summary>
		private AdministrateurFonctions fonctions;

		/// <summary>
		/// Obtient ou définit la ou les fonction(s) que l'administrateur exerce.
		/// </summary>
		public AdministrateurFonctions Fonctions
		{
			get => fonctions;
			set
			{
				fonctions = value;
				FonctionsChanged.Raise(this);
			}
		}

		/// <summary>
		/// Déclenché lors du changement d'une des fonction que l'administrateur exerce.
		/// </summary>
		public event EventHandler FonctionsChanged;

		#endregion //Fonctions

		/// <summary>
		/// Crée une instance de la classe.
		/// </summary>
		public Administrateur() : base(new Personne())
		{
			// Aucune is the default office, so GetString returns an empty string for a new
			// administrator.
			fonctions = AdministrateurFonctions.Aucune;
		}

		/// <summary>
		/// Crée une instance de la classe.
		/// </summary>
		/// <param name="personne">Personne associée à l'administrateur.</param>
		public Administrateur(IPersonne personne) : base(personne)
		{
			fonctions = AdministrateurFonctions.Aucune;
		}

		/// <summary>
		/// Crée une instance de la classe en copiant les valeurs d'une autre instance.
		/// </summary>
		/// <param name="tocopy">Instance à copier.</param>
		public Administrateur(Administrateur tocopy) : base(tocopy.Internal)
		{
			// The copy shares the source's Internal person; only the office flags are copied by
			// value.
			fonctions = tocopy.fonctions;
		}

		#region Save/Load

		/// <summary>
		/// Sauvegarde l'objet via l'interface <see cref="IInstanceSaver"/>.
		/// </summary>
		[ObjectSaver]
		private void save(InstanceInformations infos)
		{
			infos["Personne"] = Internal;
			infos["Fonctions"] = Fonctions;
		}

		/// <summary>
		/// Charge l'objet via l'interface <see cref="IInstanceLoader"/>.
		/// </summary>
		[ObjectLoader]
		private void load(InstanceInformations infos)
		{
			// Personne is loaded before Fonctions, so the FonctionsChanged handlers already see
			// the loaded person.
			Internal = infos.Get<IPersonne>("Personne");
			Fonctions = infos.Get<AdministrateurFonctions>("Fonctions");
		}

		#endregion //Save/Load
	}
}
