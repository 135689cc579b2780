using System;
using Commons;
using Commons.Serialization.DAO;
using Commons.Serialization.InstanceManipulation;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Personnes
{
	/// <summary>
	/// Représente un actionnaire.
	/// </summary>
	public class Actionnaire : Administrateur, IActionnaire
	{
		/// <summary>
		/// Pourcentage des parts de l'actionnaire.
		/// </summary>
		private Pourcentage pourcentageParts;

		/// <summary>
		/// Obtient ou définit le pourcentage des parts appartenant à l'actionnaire.
		/// </summary>
		public Pourcentage PourcentageParts
		{
			get => pourcentageParts;
			set
			{
				// The cast is kept even though the value is already typed as Pourcentage; it keeps
				// this setter symmetric with load, which converts a raw double.
				pourcentageParts = (Pourcentage) value;
				PourcentagePartsChanged.Raise(this);
			}
		}

		/// <summary>
		/// Déclenché lors du changement du pourcentage des parts de l'actionnaire.
		/// </summary>
		public event EventHandler PourcentagePartsChanged;

		/// <summary>
		/// Crée une instance de la classe.
		/// </summary>
		public Actionnaire() : base(new Personne())
		{
			// The field is set directly so no PourcentagePartsChanged event fires during
			// construction.
			pourcentageParts = Pourcentage.Zero;
		}

		/// <summary>
		/// Crée une instance de la classe.
		/// </summary>
		/// <param name="personne">Personne associée à l'actionnaire.</param>
		public Actionnaire(IPersonne personne) : base(personne)
		{
			pourcentageParts = Pourcentage.Zero;
		}

		/// <summary>
		/// Crée une instance de la classe en copiant les valeurs d'une actionnaire existant.
		/// </summary>
		/// <param name="tocopy">Instance à copier.</param>
		public Actionnaire(Actionnaire tocopy) : base(tocopy.Internal)
		{
			// Only the Internal reference is passed on, so the copy and the source share the same
			// IPersonne instance; edits to names or contact on one show on the other.
			pourcentageParts = tocopy.PourcentageParts;
			Fonctions = tocopy.Fonctions;
		}

		#region Save/Load

		/// <summary>
		/// Sauvegarde l'objet au moyen de l'interface IInstanceSaver.
		/// </summary>
		[ObjectSaver]
		private void save(InstanceInformations infos)
		{
			infos["Fonctions"] = Fonctions;
			infos["PourcentageParts"] = PourcentageParts;
			infos["Personne"] = Internal;
		}

		/// <summary>
		/// Charge l'objet au moyen de l'interface IInstanceLoader.
		/// </summary>
		[ObjectLoader]
		private void load(InstanceInformations infos)
		{
			Fonctions = infos.Get<AdministrateurFonctions>("Fonctions");
			// The percentage is read back as a double and converted, so the saved Pourcentage must
			// serialize as a number that Get<double> can read.
			PourcentageParts = (Pourcentage) infos.Get<double>("PourcentageParts");
			// Personne is loaded last here, so handlers for FonctionsChanged and
			// PourcentagePartsChanged see the person that was in place before the load.
			Internal = infos.Get<IPersonne>("Personne");
		}

		#endregion
	}
}
