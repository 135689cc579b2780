/*
 * Client data as a tree of plain classes. Client is the root and holds one instance of each
 * section class, lists for units, suppliers and bank accounts, and two account-to-line mappings.
 * Every reference field except mapping starts as an empty instance, so a new Client can be filled
 * section by section without null checks. Each class carries [Serializable], which .NET runtime
 * serialization requires of every type in the graph, so a type added here needs it too. No member
 * holds logic, only data.
 */
using System;
using System.Collections.Generic;

namespace Client
{
    /// <summary>
    /// A client file of the old platform (Client.data), as GestionDonnees.Chargement loads it.
    /// </summary>
    [Serializable()]
    public class Client
    {
        public Identification identification = new Identification();
        public Numeros numeros = new Numeros();
        public InfoSuppPCSRA infosupppcsra = new InfoSuppPCSRA();
        public Entreprise entreprise = new Entreprise();
        /// <summary>
        /// global:: makes the name resolve from the root namespace, so a type or namespace named
        /// Chiffrier under Client cannot be picked instead.
        /// </summary>
        public global::Chiffrier.Chiffrier chiffrier = new global::Chiffrier.Chiffrier();
        public Actionnaires actionnaires = new Actionnaires();
        public Associes associes = new Associes();

        /// <summary>
        /// Import mapping of the SigaFinance ledger; null when the client used the ZENBELIO mapping.
        /// </summary>
        public Mapping.MappingSiga mapping;
        /// <summary>
        /// Unlike mapping, this starts as an empty dictionary. A new client therefore has an empty
        /// ZENBELIO mapping and a null SigaFinance one.
        /// </summary>
        public Mapping.ZENBELIOMapping ZENBELIOMapping = new Mapping.ZENBELIOMapping();

        /// <summary>
        /// Quotas and Hectares create their fixed rows with them, so every row exists from the
        /// start with a null Description and a zero Quantite.
        /// </summary>
        public Quotas quotas = new Quotas();
        public Hectares hectares = new Hectares();
        public Perso perso = new Perso();

        /// <summary>
        /// Empty for a new client; each entry is tied to the productive units list only through its
        /// UPID.
        /// </summary>
        public List<UnitesProductives.ClientUniteProductive> UnitesProductives = new List<UnitesProductives.ClientUniteProductive>();

        /// <summary>
        /// Labour suppliers of the client, with the amount paid to each.
        /// </summary>
        public List<global::Cabinet.Fournisseur> Fournisseurs = new List<global::Cabinet.Fournisseur>();

        /// <summary>
        /// Accounts name their institution and adviser as strings, not through Institution.Id.
        /// </summary>
        public List<InstitutionsFinancieres.CompteBancaire> ComptesBancaires = new List<InstitutionsFinancieres.CompteBancaire>();

        /// <summary>
        /// The three worksheet classes have no fields, so they carry no data beyond their presence.
        /// </summary>
        public Feuilles.ComprehensionNature ComprehensionNature = new Feuilles.ComprehensionNature();
        public Feuilles.ImportanceRelative ImportanceRelative = new Feuilles.ImportanceRelative();
        public Feuilles.RatiosFinanciers RatiosFinanciers = new Feuilles.RatiosFinanciers();
    }

    /// <summary>
    /// Every member is a free-text string, phone numbers and postal code included, so no format is
    /// enforced here.
    /// </summary>
    [Serializable()]
    public class Identification
    {
        public string IdDossier { get; set; }
        public string NomEntreprise { get; set; }
        public string Adresse { get; set; }
        public string Ville { get; set; }
        public string Province { get; set; }
        public string CodePostal { get; set; }
        public string Telephone { get; set; }
        public string Telecopieur { get; set; }
        public string Courriel { get; set; }
        /// <summary>
        /// Owner and responsible person are split into last and first name, unlike
        /// ResponsableDossier, which is a single combined string.
        /// </summary>
        public string NomProprietaire { get; set; }
        public string PrenomProprietaire { get; set; }
        public string NomResponsable { get; set; }
        public string PrenomResponsable { get; set; }
        public string TelephoneResponsable { get; set; }
        public string PosteResponsable { get; set; }
        public string CourrielResponsable { get; set; }
        /// <summary>Accountant in charge, "Prénom Nom" or "Nom, Prénom".</summary>
        public string ResponsableDossier { get; set; }
        /// <summary>Signing accountant, same form as ResponsableDossier.</summary>
        public string SignataireDossier { get; set; }
    }

    /// <summary>
    /// Registration numbers grouped in three nested classes, each created with its parent, so a
    /// value such as numeros.Federal.CompteTPS can be set at once.
    /// </summary>
    [Serializable()]
    public class Numeros
    {
        [Serializable()]
        public class CAgrico
        {
            public string NIM { get; set; }
            public string FADQ { get; set; }
            public string NAS { get; set; }
        }

        [Serializable()]
        public class CFederal
        {
            public string NoEntreprise { get; set; }
            public string NoIdentSociete { get; set; }
            public string CompteTPS { get; set; }
            public string CompteEmploye { get; set; }
        }

        [Serializable()]
        public class CProvincial
        {
            /// <summary>
            /// These dates are strings, unlike the DateTime fields of Entreprise, so they are kept
            /// as entered and never parsed.
            /// </summary>
            public string DateImmatriculation { get; set; }
            public string DateImmatriculation2 { get; set; }
            public string NEQ { get; set; }
            public string NoCSST { get; set; }
            public string NoEmployeur { get; set; }
            public string NoIdentification { get; set; }
            public string NoTVQ { get; set; }
        }

        public CAgrico Agrico = new CAgrico();
        public CFederal Federal = new CFederal();
        public CProvincial Provincial = new CProvincial();
    }

    [Serializable()]
    public class InfoSuppPCSRA
    {
        public string CodeAuthentification { get; set; }
    }

    /// <summary>
    /// The firm's engagement settings. EntiteJuridique, NatureActivites and TypeRapport hold the
    /// old codes the converter's EntrepriseClientConverter reads; dates are DateTime.MinValue when
    /// unset.
    /// </summary>
    [Serializable()]
    public class Entreprise
    {
        public string EntiteJuridique { get; set; }
        public string NatureActivites { get; set; }
        public string TypeRapport { get; set; }
        public string Exploite { get; set; }
        /// <summary>
        /// DateCreation is text, while the fiscal and signature dates below are DateTime values.
        /// </summary>
        public string DateCreation { get; set; }
        public bool AnneeFiscaleUnique { get; set; }
        public DateTime DateDebutCourant { get; set; }
        public DateTime DateFinCourant { get; set; }
        public DateTime DateDebutPrecedent { get; set; }
        public DateTime DateFinPrecedent { get; set; }
        public DateTime DateReelleProduction { get; set; }
        public DateTime DateSignatureEtats { get; set; }
        public DateTime DateSignatureResolutions { get; set; }
        /// <summary>True: complete accounting (trial balance); false: partial.</summary>
        public bool BalanceDeVerification { get; set; }
        /// <summary>True: accrual method; false: cash.</summary>
        public bool MethodeComptabilite { get; set; }
        /// <summary>True: accumulated amortization kept apart.</summary>
        public bool ACC { get; set; }
        public bool CMV { get; set; }
        public bool FabricationTransformation { get; set; }
        public bool BilanOuverture { get; set; }
        public bool CEDFiscale { get; set; }
        public bool ImprimerBilan { get; set; }
        public bool ImprimerFlux { get; set; }
        public string Mention { get; set; }
        public bool MentionPages { get; set; }
        public bool CbMention { get; set; }
    }

    /// <summary>
    /// Shareholders in entry order; each PourcentActions is stored as given, independent of the
    /// others.
    /// </summary>
    [Serializable()]
    public class Actionnaires
    {
        [Serializable()]
        public class Actionnaire
        {
            public string Nom { get; set; }
            /// <summary>Functions held, as text (e.g. "Président, Secrétaire").</summary>
            public string Fonction { get; set; }
            public double PourcentActions { get; set; }
            public bool SignatureDoc1 { get; set; }
            public bool SignatureDoc2 { get; set; }
            public bool SignatureDoc3 { get; set; }
            public bool SignatureDoc4 { get; set; }
            public bool SignatureDoc5 { get; set; }
        }

        public List<Actionnaire> Items = new List<Actionnaire>();
    }

    /// <summary>
    /// Partners, each with a share percentage and a withdrawal percentage held apart.
    /// </summary>
    [Serializable()]
    public class Associes
    {
        [Serializable()]
        public class Associe
        {
            public string Nom { get; set; }
            public string NAS { get; set; }
            public bool ResidentQuebec { get; set; }
            public double PourcentParts { get; set; }
            public double PourcentRetraits { get; set; }
            /// <summary>
            /// Partners carry only flags 1 and 5 of the five SignatureDoc flags that Actionnaire
            /// has.
            /// </summary>
            public bool SignatureDoc1 { get; set; }
            public bool SignatureDoc5 { get; set; }
        }

        public List<Associe> Items = new List<Associe>();
    }

    /// <summary>
    /// Production quotas: four fixed rows.
    /// </summary>
    [Serializable()]
    public class Quotas
    {
        /// <summary>
        /// The _Details classes of Quotas, Hectares and Perso share a name but are distinct types,
        /// so one cannot be assigned to another.
        /// </summary>
        [Serializable()]
        public class _Details
        {
            public string Description { get; set; }
            public double Quantite { get; set; }
        }

        /// <summary>
        /// Fixed at four rows, indices 0 to 3. An array does not grow, so index 4 throws
        /// IndexOutOfRangeException and a fifth row needs a new array.
        /// </summary>
        public _Details[] Details = { new _Details(), new _Details(), new _Details(), new _Details() };
    }

    /// <summary>
    /// Cultivated areas: five fixed rows.
    /// </summary>
    [Serializable()]
    public class Hectares
    {
        [Serializable()]
        public class _Details
        {
            public string Description { get; set; }
            public double Quantite { get; set; }
        }

        /// <summary>
        /// Five rows, indices 0 to 4, created with the object like the quota rows.
        /// </summary>
        public _Details[] Details = { new _Details(), new _Details(), new _Details(), new _Details(), new _Details() };
    }

    /// <summary>
    /// Personal part of the expenses (amount or percentage per expense).
    /// </summary>
    [Serializable()]
    public class Perso
    {
        [Serializable()]
        public class _Details
        {
            public string Description { get; set; }
            public double Dollars { get; set; }
            public double Pourcentage { get; set; }
        }

        /// <summary>
        /// A list rather than a fixed array, so the number of expenses is open; it starts empty.
        /// </summary>
        public List<_Details> Details = new List<_Details>();
    }
}

namespace Client.Mapping
{
    /// <summary>
    /// A SigaFinance account number and the worksheet line it is imported into.
    /// </summary>
    [Serializable()]
    public class SigaFinance
    {
        /// <summary>
        /// The SigaFinance account is text, while the target worksheet line is an int.
        /// </summary>
        public string NoLigneSiga { get; set; }
        public int NoLigneZenbelio { get; set; }
    }

    [Serializable()]
    public class MappingSiga
    {
        /// <summary>
        /// Unlike the dictionary of ZENBELIOMapping, this list lets the same account number appear
        /// in several entries.
        /// </summary>
        public List<SigaFinance> sigafinance = new List<SigaFinance>();
    }

    /// <summary>
    /// Account number → worksheet line number.
    /// </summary>
    [Serializable()]
    public class ZENBELIOMapping
    {
        /// <summary>
        /// One line per account. Setting an existing key replaces its line, while Add with it
        /// throws ArgumentException. Keys compare with the default case-sensitive string comparer,
        /// so "a1" and "A1" are different accounts.
        /// </summary>
        public Dictionary<string, int> Mappings = new Dictionary<string, int>();
    }
}

namespace Client.UnitesProductives
{
    /// <summary>
    /// Yield data of a unit (price, yield and an estimate), all doubles.
    /// </summary>
    [Serializable()]
    public class RendementUP
    {
        public double UPPrix { get; set; }
        public double UPRendement { get; set; }
        public double Estime { get; set; }
    }

    /// <summary>
    /// A productive unit of the client; UPID is the unit's ID in the productive units list.
    /// </summary>
    [Serializable()]
    public class ClientUniteProductive
    {
        public int UPID { get; set; }
        /// <summary>
        /// Created with the unit, so Rendement is set on every newly built ClientUniteProductive.
        /// </summary>
        public RendementUP Rendement = new RendementUP();
        public double ValeurCourante { get; set; }
        public double ValeurPrecedente { get; set; }
        public string Notes { get; set; }
    }
}

namespace Client.Feuilles
{
    /// <summary>Review-engagement worksheet: understanding of the entity.</summary>
    [Serializable()]
    public class ComprehensionNature
    {
    }

    /// <summary>Review-engagement worksheet: materiality.</summary>
    [Serializable()]
    public class ImportanceRelative
    {
    }

    /// <summary>Review-engagement worksheet: financial ratios.</summary>
    [Serializable()]
    public class RatiosFinanciers
    {
    }
}
