using System;

namespace ZENBELIO.Data.Agricole
{
	/// <summary>
	/// Flag values double each time, so grains combine with bitwise OR: Avoine | Mais gives 0x11. A
	/// new grain must take the next free power of two, 0x40.
	/// </summary>
	[Flags]
	public enum ConsommationGrains
	{
		/// <summary>
		/// Aucun is zero, so it tests as contained in every value; check for equality with it, not
		/// with HasFlag.
		/// </summary>
		Aucun = 0x000000000,
		Avoine = 0x000000001,
		Ble = 0x000000002,
		Ble_panifiable = 0x000000004,
		Feve_soja = 0x000000008,
		Mais = 0x000000010,
		Orge = 0x000000020
	}

	/// <summary>
	/// Groups the farm questionnaire blocks. Each block is created here and exposed read-only, so
	/// callers edit the block in place but never replace it.
	/// </summary>
	public class RenseignementsAgri
	{
		private Catastrophe _Catastrophe = new Catastrophe();
		private ModificationJuridique _ModificationJuridique = new ModificationJuridique();
        private CessationActivites _CessationActivites = new CessationActivites();
		private VentesHorsQuebec _VentesHorsQuebec = new VentesHorsQuebec();
        /// <summary>
        /// default(ConsommationGrains) is Aucun, so a new instance starts with no grain selected.
        /// </summary>
        private ConsommationGrains _ConsommationGrains = default(ConsommationGrains);

		/// <summary>
		/// Obtient le bloc caractérisant les demandes de renseignements pour le programme Calamités naturelles (ASRA pour le gouvernement fédéral).
		/// </summary>
		public Catastrophe Catastrophe { get {return _Catastrophe;}}

		/// <summary>
		/// Obtient le bloc caractérisant les demandes de renseignements pour les modifications juridiques (informations à jour sur le site de Revenu Québec)
		/// </summary>
		public ModificationJuridique ModificationJuridique { get {return _ModificationJuridique;} }
				
		/// <summary>
		/// Obtient le bloc caractérisant les demandes de renseignements pour la cessation d'activités agricoles.
		/// </summary>
		public CessationActivites CessationActivites { get {return _CessationActivites;} }

        /// <summary>
        /// Obtient ou définit les grains dont le client peut faire la consommation à la ferme.
        /// </summary>
        public ConsommationGrains ConsommationGrains { get { return _ConsommationGrains; } set { _ConsommationGrains = value; } }

		/// <summary>
		/// Obtient le bloc caractérisant les demandes de renseignements pour les ventes hors Québec.
		/// </summary>
		public VentesHorsQuebec VentesHorsQuebec { get {return _VentesHorsQuebec;} }
	}
}
