/*
 * Keeps the accountant-specific data of a firm accountant: cabinet, professional group, permit
 * number, signature file and whether the cabinet's contact is used. Everything else about the
 * person comes from the wrapped person. Each setter stores its value and then raises its own
 * Changed event. The save and load methods write these values and the wrapped person under fixed
 * keys and read them back from the same keys.
 */
using System;
using Commons;
using Commons.Serialization.DAO;
using Commons.Serialization.InstanceManipulation;
using ZENBELIO.Data.Entreprises;

namespace ZENBELIO.Data.Personnes
{
	/// <summary>
	/// Représente un comptable du cabinet.
	/// </summary>
	public class Comptable : PersonneWrapper, IComptable
	{
		private Cabinet _Cabinet;
		private string _RegroupementProfessionnel;
		private string _NoPermis;
		private string _SignatureFilePath;
		private bool _UtiliserContactCabinet;

		/// <summary>
		/// Obtient la personne associée.
		/// </summary>
		public IPersonne Personne => Internal;

		/// <summary>
		/// Obtient ou définit le cabinet; la collection des comptables du cabinet le tient à jour.
		/// </summary>
		public Cabinet Cabinet
		{
			get => _Cabinet;
			set
			{
				// The event is raised on every assignment, even when the new value equals the old
				// one.
				_Cabinet = value;
				CabinetChanged.Raise(this);
			}
		}

		public string RegroupementProfessionnel
		{
			get => _RegroupementProfessionnel;
			set
			{
				_RegroupementProfessionnel = value;
				RegroupementProfessionnelChanged.Raise(this);
			}
		}

		public string NoPermis
		{
			get => _NoPermis;
			set
			{
				_NoPermis = value;
				NoPermisChanged.Raise(this);
			}
		}

		public string SignatureFilePath
		{
			get => _SignatureFilePath;
			set
			{
				_SignatureFilePath = value;
				SignatureFilePathChanged.Raise(this);
			}
		}

		/// <summary>
		/// Nom sous lequel le comptable signe: Prénom Nom.
		/// </summary>
		public string NomSignature => PrenomNom;

		public bool UtiliserContactCabinet
		{
			get => _UtiliserContactCabinet;
			set
			{
				_UtiliserContactCabinet = value;
				UtiliserContactCabinetChanged.Raise(this);
			}
		}

		public event EventHandler CabinetChanged;
		public event EventHandler RegroupementProfessionnelChanged;
		public event EventHandler NoPermisChanged;
		public event EventHandler UtiliserContactCabinetChanged;
		public event EventHandler SignatureFilePathChanged;

		/// <summary>
		/// Crée une instance de la classe.
		/// </summary>
		public Comptable() : this(new Personne())
		{
		}

		/// <summary>
		/// Crée une instance de la classe.
		/// </summary>
		public Comptable(IPersonne _personne) : base(_personne)
		{
			// The text fields start empty rather than null. The cabinet starts null and the
			// contact flag false.
			_RegroupementProfessionnel = string.Empty;
			_NoPermis = string.Empty;
			_SignatureFilePath = string.Empty;
		}

		#region Save/Load

		[ObjectSaver]
		private void save(InstanceInformations infos)
		{
			// These keys must match the ones read in load. A renamed key no longer finds values
			// saved under the old name.
			infos["Cabinet"] = Cabinet;
			infos["RegroupementProfessionnel"] = RegroupementProfessionnel;
			infos["NoPermis"] = NoPermis;
			infos["UtiliserContactCabinet"] = UtiliserContactCabinet;
			infos["SignatureFilePath"] = SignatureFilePath;
			// The wrapped person is saved with the role, under its own key.
			infos["Personne"] = Internal;
		}

		[ObjectLoader]
		private void load(InstanceInformations infos)
		{
			// Loading sets the fields directly rather than through the properties, so it raises
			// none of the Changed events.
			_Cabinet = infos.Get<Cabinet>("Cabinet");
			_RegroupementProfessionnel = infos.Get<string>("RegroupementProfessionnel");
			_NoPermis = infos.Get<string>("NoPermis");
			_UtiliserContactCabinet = infos.Get<bool>("UtiliserContactCabinet");
			_SignatureFilePath = infos.Get<string>("SignatureFilePath");
			// The saved person becomes the wrapped one, and every IPersonne member of this role
			// then reads it.
			Internal = infos.Get<IPersonne>("Personne");
		}

		#endregion //Save/Load
	}
}
