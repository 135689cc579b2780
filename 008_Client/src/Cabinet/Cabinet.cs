using System;
using System.Collections.Generic;

namespace Cabinet
{
    /// <summary>
    /// The accounting firm of the old platform (Cabinet.data): its contact details, accountants and
    /// suppliers.
    /// </summary>
    [Serializable()]
    public class Cabinet
    {
        public string RaisonSociale { get; set; }
        public string Adresse { get; set; }
        public string Ville { get; set; }
        public string Province { get; set; }
        public string CodePostal { get; set; }
        public string Telephone { get; set; }
        public string Telecopieur { get; set; }
        public string Courriel { get; set; }

        public List<Comptable> Comptables = new List<Comptable>();
        public Fournisseurs fournisseurs = new Fournisseurs();
    }

    [Serializable()]
    public class Comptable
    {
        public string Nom { get; set; }
        public string Prenom { get; set; }
        /// <summary>Full form of the title (e.g. "Monsieur").</summary>
        public string Appellation { get; set; }
        public string Regroupement { get; set; }
        public string CheminSignature { get; set; }
        /// <summary>True when the accountant uses the firm's address.</summary>
        public bool AdresseCabinet { get; set; }
        public string Ville { get; set; }
        public string Province { get; set; }
        public string CodePostal { get; set; }
        public string Telephone { get; set; }
        public string Poste { get; set; }
    }

    [Serializable()]
    public class Fournisseurs
    {
        public List<Fournisseur> Items = new List<Fournisseur>();
    }

    /// <summary>
    /// A labour supplier: a company when TVQ is set, otherwise a person known by NAS. Montant is
    /// the amount a client paid it.
    /// </summary>
    [Serializable()]
    public class Fournisseur
    {
        public string Nom { get; set; }
        public string TVQ { get; set; }
        public string NAS { get; set; }
        public string Adresse { get; set; }
        public string Ville { get; set; }
        public string Province { get; set; }
        public string CodePostal { get; set; }
        public double Montant { get; set; }
    }
}
