using System;
using Commons;
using Commons.Serialization.DAO;
using Commons.Serialization.InstanceManipulation;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Personnes
{
	/// <summary>
	/// Représente un propriétaire unique.
	/// </summary>
	public class ProprietaireUnique : PersonneWrapper, IProprietaireUnique
	{
		/// <summary>
		/// NAS du propriétaire unique.
		/// </summary>
		private NAS _NAS;

		/// <summary>
		/// Personne associée au propriétaire unique.
		/// </summary>
		public IPersonne Personne
		{
			get => Internal;
			set => Internal = value;
		}

		/// <summary>
		/// Obtient ou définit le numéro d'assurance sociale (NAS) du propriétaire unique.
		/// </summary>
		public NAS NAS
		{
			get => _NAS;
			set
			{
				_NAS = value;
				NASChanged.Raise(this);
			}
		}

		/// <summary>
		/// Déclenché lors du changement du numéro d'assurance sociale (NAS) du propriétaire unique.
		/// </summary>
		public event EventHandler NASChanged;

		/// <summary>
		/// Crée une instance de la classe.
		/// </summary>
		public ProprietaireUnique() : base(new Personne())
		{
		}

		/// <summary>
		/// Crée une instance de la classe.
		/// </summary>
		public ProprietaireUnique(IPersonne _personne) : base(_personne)
		{
		}

		/// <summary>
		/// Crée une instance de la classe en copiant les valeurs d'une autre instance.
		/// </summary>
		/// <param name="_tocopy">Instance à copier.</param>
		public ProprietaireUnique(ProprietaireUnique _tocopy) : base(_tocopy.Internal)
		{
			// The copy goes through the setter, so it raises NASChanged on the new object.
			NAS = _tocopy.NAS;
		}

		#region Save/Load

		/// <summary>
		/// Sauvegarde l'objet via l'interface <see cref="IInstanceSaver"/>.
		/// </summary>
		[ObjectSaver]
		private void save(InstanceInformations infos)
		{
			// The NAS object itself is stored here, while load reads a string, so the stored form
			// must convert to a string and back through the NAS conversion.
			infos["NAS"] = NAS;
			infos["Personne"] = Internal;
		}

		/// <summary>
		/// Charge l'objet via l'interface <see cref="IInstanceLoader"/>.
		/// </summary>
		[ObjectLoader]
		private void load(InstanceInformations infos)
		{
			NAS = (NAS)infos.Get<string>("NAS");
			Internal = infos.Get<IPersonne>("Personne");
		}

		#endregion //Save/Load
	}
}
