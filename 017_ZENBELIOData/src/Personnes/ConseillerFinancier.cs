using ZENBELIO.Data.Entreprises;
using Commons.Serialization.DAO;
using Commons.Serialization.InstanceManipulation;

namespace ZENBELIO.Data.Personnes
{
	/// <summary>
	/// Représente le conseillé financier d'une institution financière.
	/// </summary>
	public class ConseillerFinancier : PersonneWrapper, IConseillerFinancier
	{
		/// <summary>
		/// Institution financière liée au conseillé financier.
		/// </summary>
		private IInstitutionFinanciere _InstitutionFinanciere;

		/// <summary>
		/// Obtient la personne associée.
		/// </summary>
		public IPersonne Personne => Internal;

		/// <summary>
		/// Obtient l'institution financière lié à ce conseillé financier.
		/// </summary>
		public IInstitutionFinanciere InstitutionFinanciere => _InstitutionFinanciere;

		/// <summary>
		/// Obtient ou définit si les coordonnées de l'institution financière doivent être utilisées.
		/// </summary>
		public bool UtiliserContactInstitutionFinanciere { get; set; }

		/// <summary>
		/// Crée une instance de la classe.
		/// </summary>
		/// <param name="_InstitutionFinanciere">Institution financière associée.</param>
		public ConseillerFinancier(IInstitutionFinanciere _InstitutionFinanciere) : base(new Personne())
		{
			// UtiliserContactInstitutionFinanciere starts at false.
			this._InstitutionFinanciere = _InstitutionFinanciere;
		}

		/// <summary>
		/// Crée une instance de la classe.
		/// </summary>
		/// <param name="_InstitutionFinanciere">Institution financière liée.</param>
		/// <param name="_personne">Personne associée à ce conseillé.</param>
		public ConseillerFinancier(IInstitutionFinanciere _InstitutionFinanciere, IPersonne _personne) : base(_personne)
		{
			this._InstitutionFinanciere = _InstitutionFinanciere;
		}

		/// <summary>
		/// Crée une instance de la classe en copiant les valeurs d'une autre instance.
		/// </summary>
		/// <param name="_tocopy">Instance à copier.</param>
		public ConseillerFinancier(ConseillerFinancier _tocopy) : base(_tocopy.Internal)
		{
			// UtiliserContactInstitutionFinanciere is copied from the source instance.
			_InstitutionFinanciere = _tocopy.InstitutionFinanciere;
			UtiliserContactInstitutionFinanciere = _tocopy.UtiliserContactInstitutionFinanciere;
		}

		#region Save/Load

		/// <summary>
		/// Sauvegarde l'objet via l'interface <see cref="IInstanceSaver"/>.
		/// </summary>
		[ObjectSaver]
		private void save(InstanceInformations infos)
		{
			infos["InstitutionFinanciere"] = InstitutionFinanciere;
			infos["UtiliserContactInstitutionFinanciere"] = UtiliserContactInstitutionFinanciere;
			infos["Personne"] = Internal;
		}

		/// <summary>
		/// Charge l'objet via l'interface <see cref="IInstanceLoader"/>.
		/// </summary>
		[ObjectLoader]
		private void load(InstanceInformations infos)
		{
			// The loader asks for the concrete InstitutionFinanciere and Personne types, while
			// save writes the interface values.
			_InstitutionFinanciere = infos.Get<InstitutionFinanciere>("InstitutionFinanciere");
			UtiliserContactInstitutionFinanciere = infos.Get<bool>("UtiliserContactInstitutionFinanciere");
			// Here Personne is read as the concrete type, unlike the other wrappers that request
			// IPersonne.
			Internal = infos.Get<Personne>("Personne");
		}

		#endregion //Save/Load
	}
}
