using System;
using Commons;
using Commons.Serialization.DAO;
using Commons.Serialization.InstanceManipulation;

namespace ZENBELIO.Data.Personnes
{
	/// <summary>
	/// Represente l'appelation d'une personne (Sexe).
	/// </summary>
	public class Appellation
	{
		/// <summary>
		/// Obtient une appellation vide
		/// </summary>
		public static readonly Appellation Empty = new();

		/// <summary>
		/// Obtient l'appellation par défaut au masculin.
		/// </summary>
		public static readonly Appellation DefaultMale = new("Monsieur", "M.", false);

		/// <summary>
		/// Obtient l'appellation par défaut au féminin.
		/// </summary>
		public static readonly Appellation DefaultFemale = new("Madame", "Mme.", true);

		/// <summary>
		/// Complet - Exemple : 'Monsieur'
		/// </summary>
		private string _Complet;

		/// <summary>
		/// Abbrege - Exemple : 'M.'
		/// </summary>
		private string _Abbrege;

		/// <summary>
		/// Est-ce un sexe féminin ?
		/// </summary>
		private bool _Feminin;

		/// <summary>
		/// Obtient ou définit l'appellation au complet.
		/// </summary>
		public string Complet
		{
			get => _Complet;
			set
			{
				_Complet = value;
				CompletChanged.Raise(this);
			}
		}

		/// <summary>
		/// Obtient ou définit l'appellation abbrégé.
		/// </summary>
		public string Abbrege
		{
			get => _Abbrege;
			set
			{
				_Abbrege = value;
				AbbregeChanged.Raise(this);
			}
		}

		/// <summary>
		/// Obtient ou définit si l'appellation doit être au féminin.
		/// </summary>
		public bool Feminin
		{
			get => _Feminin;
			set
			{
				_Feminin = value;
				FemininChanged.Raise(this);
			}
		}

		/// <summary>
		/// Déclenché lors de la modification de l'appellation complète.
		/// </summary>
		public event EventHandler CompletChanged;

		/// <summary>
		/// Déclenché lors de la modification de l'appellation abbrégée.
		/// </summary>
		public event EventHandler AbbregeChanged;

		/// <summary>
		/// Déclenché lors de la modification du sexe.
		/// </summary>
		public event EventHandler FemininChanged;

		/// <summary>
		/// Crée une instance de la classe.
		/// </summary>
		public Appellation()
		{
			_Complet = string.Empty;
			_Abbrege = string.Empty;
			_Feminin = false;
		}

		/// <summary>
		/// Crée une instance de la classe avec les valeurs spécifiées.
		/// </summary>
		/// <param name="_Complet">Appellation au complet.</param>
		/// <param name="_Abbrege">Appellation abbrégée.</param>
		/// <param name="_Feminin">Indique si l'appellation est au féminin.</param>
		public Appellation(string _Complet, string _Abbrege, bool _Feminin)
		{
			this._Complet = _Complet;
			this._Abbrege = _Abbrege;
			this._Feminin = _Feminin;
		}

		/// <summary>
		/// Formats as Complet - Abbrege - sex, for example "Madame - Mme. - Féminin".
		/// </summary>
		public override string ToString() => _Complet + " - " + _Abbrege + " - " + (_Feminin ? "Féminin" : "Masculin");

		#region Save/Load

		/// <summary>
		/// Sauvegarde l'objet au moyen de l'interface IInstanceSaver.
		/// </summary>
		[ObjectSaver]
		private void save(InstanceInformations infos)
		{
			infos["Complet"] = Complet;
			infos["Abbrege"] = Abbrege;
			infos["Feminin"] = Feminin;
		}

		/// <summary>
		/// Charge l'objet au moyen de l'interface IInstanceLoader.
		/// </summary>
		[ObjectLoader]
		private void load(InstanceInformations infos)
		{
			// Each property setter raises its own change event, so loading fires three events.
			Complet = infos["Complet"].Cast<string>();
			Abbrege = infos["Abbrege"].Cast<string>();
			Feminin = infos["Feminin"].Cast<bool>();
		}

		#endregion
	}
}
