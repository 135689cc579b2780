using System;
using Commons;
using Commons.Serialization.DAO;
using Commons.Serialization.InstanceManipulation;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Personnes
{
	/// <summary>
	/// Représente un associé.
	/// </summary>
	public class Associe : PersonneWrapper, IAssocie
	{
		/// <summary>
		/// Pourcentage des droits des retraits associés.
		/// </summary>
		private Pourcentage _PourcentageRetraits;

		/// <summary>
		/// Pourcentage des parts détenues par l'associé.
		/// </summary>
		private Pourcentage _PourcentageParts;

		/// <summary>
		/// NAS de l'associé.
		/// </summary>
		private NAS _NAS;

		/// <summary>
		/// Obtient ou définit la personne associée.
		/// </summary>
		public IPersonne Personne
		{
			get => Internal;
			set => Internal = value;
		}

		/// <summary>
		/// Obtient ou définit le numéro d'assurance sociale (NAS) de l'associé.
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
		/// Obtient ou définit le pourcentage des droits de retraits associés.
		/// </summary>
		public Pourcentage PourcentageRetraits
		{
			get => _PourcentageRetraits;
			set
			{
				_PourcentageRetraits = value;
				PourcentageRetraitsChanged.Raise(this);
			}
		}

		/// <summary>
		/// Obtient ou définit le pourcentage des parts détenues par l'associé.
		/// </summary>
		public Pourcentage PourcentageParts
		{
			get => _PourcentageParts;
			set
			{
				_PourcentageParts = value;
				PourcentagePartsChanged.Raise(this);
			}
		}

		/// <summary>
		/// Déclenché lors du changement du numéro d'assurance sociale (NAS) de l'associé.
		/// </summary>
		public event EventHandler NASChanged;

		/// <summary>
		/// Déclenché lors du changement du pourcentage des droits des retraits associés.
		/// </summary>
		public event EventHandler PourcentageRetraitsChanged;

		/// <summary>
		/// Déclenché lors du changement du pourcentage des parts détenues par l'associé.
		/// </summary>
		public event EventHandler PourcentagePartsChanged;

		/// <summary>
		/// Crée une instance de la classe.
		/// </summary>
		public Associe() : base(new Personne())
		{
			// The NAS field is set directly, but the percentages go through their setters and
			// raise events during construction.
			_NAS = NAS.Empty;
			PourcentageRetraits = Pourcentage.Zero;
			PourcentageParts = Pourcentage.Zero;
		}

		/// <summary>
		/// Crée une instance de la classe.
		/// </summary>
		/// <param name="_personne">Personne associée à l'associé.</param>
		public Associe(IPersonne _personne) : base(_personne)
		{
			_NAS = NAS.Empty;
			PourcentageRetraits = Pourcentage.Zero;
			PourcentageParts = Pourcentage.Zero;
		}

		/// <summary>
		/// Crée une instance de la classe en copiant les valeurs d'une autre instance.
		/// </summary>
		/// <param name="_tocopy">Instance à copier.</param>
		public Associe(Associe _tocopy) : base(_tocopy.Internal)
		{
			// The NAS value is taken from the source while the person is shared, since only the
			// Internal reference is passed on.
			_NAS = _tocopy.NAS;
			PourcentageRetraits = _tocopy.PourcentageRetraits;
			PourcentageParts = _tocopy.PourcentageParts;
		}

		#region Save/Load

		/// <summary>
		/// Sauvegarde l'objet via l'interface <see cref="IInstanceSaver"/>.
		/// </summary>
		[ObjectSaver]
		private void save(InstanceInformations infos)
		{
			infos["PourcentageRetraits"] = PourcentageRetraits;
			infos["PourcentageParts"] = PourcentageParts;
			// The NAS is stored as a string; load converts it back through the explicit NAS
			// conversion from string, so that conversion must accept whatever ToString produces.
			infos["NAS"] = _NAS.ToString();
			infos["Personne"] = Internal;
		}

		/// <summary>
		/// Charge l'objet via l'interface <see cref="IInstanceLoader"/>.
		/// </summary>
		[ObjectLoader]
		private void load(InstanceInformations infos)
		{
			PourcentageRetraits = (Pourcentage)infos.Get<double>("PourcentageRetraits");
			PourcentageParts = (Pourcentage)infos.Get<double>("PourcentageParts");
			// The field is assigned directly, so no NASChanged event fires during a load.
			_NAS = (NAS)infos.Get<string>("NAS");
			Internal = infos.Get<IPersonne>("Personne");
		}

		#endregion //Save/Load
	}
}
