using System;
using Commons.Wrappers;
using ZENBELIO.Data.Coordonnees;

namespace ZENBELIO.Data.Entreprises
{
	/// <summary>
	/// Base of the roles an entreprise takes (cabinet, institution financière, fournisseur):
	/// every <see cref="IEntreprise"/> member goes to the wrapped entreprise.
	/// </summary>
	public class EntrepriseWrapper : Wrapper<IEntreprise>, IEntreprise
	{
		public EntrepriseWrapper(IEntreprise _entreprise) : base(_entreprise)
		{
		}

		public string RaisonSociale
		{
			get { return Internal.RaisonSociale; }
			set { Internal.RaisonSociale = value; }
		}

		public IInformationsContact InformationContact
		{
			get { return Internal.InformationContact; }
		}

		public event EventHandler RaisonSocialeChanged
		{
			add { Internal.RaisonSocialeChanged += value; }
			remove { Internal.RaisonSocialeChanged -= value; }
		}

		/// <summary>
		/// The copy shares the wrapped entreprise.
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
