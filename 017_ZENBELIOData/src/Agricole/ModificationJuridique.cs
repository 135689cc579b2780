namespace ZENBELIO.Data.Agricole
{
	/// <summary>
	/// Représente les informations pour une demande de modification juridique
	/// </summary>
	public class ModificationJuridique
	{
		/// <summary>
		/// The two flags are independent; both may be true at once.
		/// </summary>
		public bool AnneeCourante { get; set;}

		public bool AnneeSuivante { get; set; }
	}
}
