/*
 * Declares shared types: a 64-bit flag set for choosing documents and work sheets, unit enums for
 * productive units, a bank-account callback, and a contract for diagnostics whose failure can be
 * overridden.
 */
using System;
using Chiffrier;
using Client;
using Client.Diagnostics;
using Client.Textes;

namespace Client
{
	[Flags]
	public enum Documents: long
	{
		None = 0,
		ImpressionComptable = 0x01,
		ImpressionFinanciere = 0x02,
		ImpressionFiscaleFed = 0x04,
		ImpressionFiscaleProv = 0x08,
		ImpressionLocationSimplifieFed = 0x10,
		ImpressionLocationSimplifieProv = 0x20,
		ImpressionLocationSimplifieClient = 0x40,
		ImportanceRelative = 0x0080,
		ComprehensionNatureEntite = 0x0100,
		RatiosFinanciers = 0x0200,
		ResolutionsAnnuelles = 0x0400,
		LettreInfoDiff = 0x0800,
		LettreMission = 0x01000,
		LettreMandat = 0x02000,
		LettreMandatAvisAuLecteur = 0x04000,
		LettreEnvoiEF = 0x08000,
		LettreIndépendance = 0x10000,
		LettreConsentementTEDF = 0x20000,
		LettreConsentementPCSRA = 0x40000,
		LettreConsentementPCSRAAnP = 0x80000,
		LettreConsentementBancaire = 0x100000,
		Chiffrier = 0x200000,
		Ecritures = 0x400000,
		SommaireDesRéguls = 0x800000,
		Immobilisations = 0x0000001000000,
		Dettes = 0x0000002000000,
		/// <summary>
		/// Combines five adjacent bits: 0x200000|0x400000|0x800000|0x1000000|0x2000000 gives
		/// 0x3E00000.
		/// </summary>
		ToutesFeuillesPrincipales = Chiffrier | Ecritures | SommaireDesRéguls | Immobilisations | Dettes,
		Encaisse = 0x0000004000000,
		DepotsCirculation = 0x0000008000000,
		ChequesCirculation = 0x0000010000000,
		Débiteurs = 0x0000020000000,
		Créditeurs = 0x0000040000000,
		FraisPayésAvance = 0x0000080000000,
		Placements = 0x0000100000000,
		DétailsImmobilisations = 0x0000200000000,
		EmpruntsBancaires = 0x0000400000000,
		/// <summary>
		/// Covers the nine bits from 0x4000000 through 0x400000000, which together give
		/// 0x7FC000000.
		/// </summary>
		TouteFeuillesSecondaires = Encaisse | DepotsCirculation | ChequesCirculation | Débiteurs | Créditeurs
			| FraisPayésAvance | Placements | DétailsImmobilisations | EmpruntsBancaires,
		ImmobilisationsCorporelles = 0x00000800000000,
		ActifsIncorporels = 0x0001000000000,
		AutresElementsdActifs = 0x0002000000000,
		ToutesImmobilisations = ImmobilisationsCorporelles | ActifsIncorporels | AutresElementsdActifs,
		FeuillesMaitresses = 0x0004000000000,
		/// <summary>
		/// Sets every bit except the sign bit, so it also includes any flag later added below bit
		/// 63.
		/// </summary>
		All = long.MaxValue
	}
}

namespace Client.InstitutionsFinancieres
{
	public delegate void CompteBancaireEventHandler(CompteBancaire _compte);
}

namespace Client.UnitesProductives
{
	public enum UPPrixUnits
	{
		/// <summary>
		/// The numbers are written out, so int casts keep their meaning if members are reordered.
		/// </summary>
		DollarsTonne=0, DollarsBoisseau=1, DollarsKiloJour=2, DollarsTete=3, DollarsMetresCarres=4
	}
	public enum UPUnits
	{
		Hectares=0, Acres=1, Arpents=2, MetresCarres=3, KiloJour=4, Tetes=5
	}
	public enum UPRendementUnits
	{
		TonnesHectare=0, TonnesAcre=1, TonnesArpend=2, BoisseauxHectare=3, MetresCarres=4, KiloJour=5, Tetes=6
	}
}

namespace Client.Diagnostics
{
	public enum DiagType
	{
		Erreur = 0,
		Avertissement = 1
	}

	/// <summary>
	/// Forced and Reason describe the override set through ForceSuccess; GotForced passes the
	/// overridden object to its handlers.
	/// </summary>
	public interface ISuccessForceable
	{
		bool CanBeForced { get; }
		bool Forced { get; }
		ForcedSuccessReason Reason { get; }
		void ForceSuccess(ForcedSuccessReason _Reason);
		event SuccessForceableEventHandler GotForced;
	}

	public delegate void SuccessForceableEventHandler(ISuccessForceable _sender);
}
