/*
 * Holds, in three internal classes of constants, the string ids that the income tax note's
 * formulas use for its template's sections, rows and columns. Each value is the id itself, so
 * editing a value changes which template element is addressed, while renaming a member does not.
 * Members are listed in ordinal order of their names.
 */
namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    /// <summary>
    /// Section ids of the income tax note template. An id is the member name with spaces for underscores,
    /// except the two sections of the tax income summary.
    /// </summary>
    internal static class BaliseTypes
    {
        public const string Additionnel = "Additionnel";
        public const string Chiffres = "Chiffres";
        /// <summary>
        /// Main is capitalised, whereas the summary section ids below use a lowercase "main" and
        /// are separate strings.
        /// </summary>
        public const string Main = "Main";
        /// <summary>
        /// Periode also appears in ColonneTypes with the same value.
        /// </summary>
        public const string Periode = "Periode";
        public const string Pertes = "Pertes";
        // The additions and deductions sections of the tax income summary (Fisc_Sommaire_Revenus),
        // whose rows the note reads.
        public const string Sommaire_Ajouts = "main.Ajouts";
        /// <summary>
        /// The member name says Deduction in the singular, but the value is "main.Deductions".
        /// </summary>
        public const string Sommaire_Deduction = "main.Deductions";
        public const string Tableau = "Tableau";
    }

    /// <summary>
    /// Row and cell ids of the income tax note template. An id is the member name with spaces for underscores.
    /// </summary>
    internal static class LigneTypes
    {
        public const string Agri = "Agri";
        /// <summary>
        /// Many ids come as a base form with Fed and Prov variants, as with Agri_Deduction_Fed and
        /// Agri_Deduction_Prov. Each variant is its own id, so the Fed and Prov cells have separate
        /// ids.
        /// </summary>
        public const string Agri_Deduction_Fed = "Agri Deduction Fed";
        public const string Agri_Deduction_Prov = "Agri Deduction Prov";
        public const string Agri_Encaissement_Fed = "Agri Encaissement Fed";
        public const string Agri_Encaissement_Prov = "Agri Encaissement Prov";
        public const string Benefice_Avant_Impots = "Benefice Avant Impots";
        public const string Benefice_Comptable = "Benefice Comptable";
        public const string Charges = "Charges";
        /// <summary>
        /// CheckBox here, and No_Note below, have the same values the other note providers use for
        /// the title checkbox and number cells.
        /// </summary>
        public const string CheckBox = "CheckBox";
        public const string Contribution_Agri = "Contribution Agri";
        /// <summary>
        /// Courant, and Precedent below, carry the same values as the period columns of the balance
        /// sheet.
        /// </summary>
        public const string Courant = "Courant";
        /// <summary>
        /// Crediteurs, Debiteur, Frais Payes, Stocks and Troupeau each have a Debut id and a Fin
        /// id. Debiteur is singular where Crediteurs is plural, and the value follows the member
        /// name.
        /// </summary>
        public const string Crediteurs_Debut = "Crediteurs Debut";
        public const string Crediteurs_Fin = "Crediteurs Fin";
        public const string Debiteur_Debut = "Debiteur Debut";
        public const string Debiteur_Fin = "Debiteur Fin";
        public const string Deductions_Ristournes = "Deductions Ristournes";
        public const string Deductions_Ristournes_Fed = "Deductions Ristournes Fed";
        public const string Deductions_Ristournes_Prov = "Deductions Ristournes Prov";
        public const string Ecart = "Ecart";
        public const string Ecart_Net_Caisse_Fed = "Ecart Net Caisse Fed";
        public const string Ecart_Net_Caisse_Prov = "Ecart Net Caisse Prov";
        /// <summary>
        /// The Excedent_Amortissement ids split comptable and fiscal by Fed and Prov.
        /// Excedent_comptable and Excedent_fiscal keep a lowercase second word in their values.
        /// </summary>
        public const string Excedent_Amortissement_Comptable_Fed = "Excedent Amortissement Comptable Fed";
        public const string Excedent_Amortissement_Comptable_Prov = "Excedent Amortissement Comptable Prov";
        public const string Excedent_Amortissement_Fiscal_Fed = "Excedent Amortissement Fiscal Fed";
        public const string Excedent_Amortissement_Fiscal_Prov = "Excedent Amortissement Fiscal Prov";
        public const string Excedent_comptable = "Excedent comptable";
        public const string Excedent_fiscal = "Excedent fiscal";
        public const string Frais_Non_Deductibles = "Frais Non Deductibles";
        public const string Frais_Payes_Debut = "Frais Payes Debut";
        public const string Frais_Payes_Fin = "Frais Payes Fin";
        public const string Frais_Repas_Representation = "Frais Repas Representation";
        public const string Gain_Capital_Imposable = "Gain Capital Imposable";
        public const string Gain_Capital_Imposable_Fed = "Gain Capital Imposable Fed";
        public const string Gain_Capital_Imposable_Prov = "Gain Capital Imposable Prov";
        /// <summary>
        /// These six disposal-gain ids are mirrored by six Perte_Cession ids below with the same
        /// asset kinds. Gains_Cession_Actifs and Pertes_Cession_Actifs are separate plural ids.
        /// </summary>
        public const string Gain_Cession_Actifs_Incorporels = "Gain Cession Actifs Incorporels";
        public const string Gain_Cession_Autres_Elements = "Gain Cession Autres Elements";
        public const string Gain_Cession_Biens_Loues = "Gain Cession Biens Loues";
        public const string Gain_Cession_Immo_Corporelles = "Gain Cession Immo Corporelles";
        public const string Gain_Cession_Materiel_Location = "Gain Cession Materiel Location";
        public const string Gain_Cession_Placements = "Gain Cession Placements";
        public const string Gain_Radiation = "Gain Radiation";
        public const string Gains_Cession_Actifs = "Gains Cession Actifs";
        public const string Impots = "Impots";
        public const string Interets = "Interets";
        public const string Interets_Non_Deductibles = "Interets Non Deductibles";
        public const string Interets_Penalite_Impots = "Interets Penalite Impots";
        public const string Libelle = "Libelle";
        /// <summary>
        /// This is the one row id whose value is not the member name with spaces: No_Note is
        /// "NoNote".
        /// </summary>
        public const string No_Note = "NoNote";
        /// <summary>
        /// The capital-loss ids are the base Perte_Capital_Reportable and Perte_Capital_Reportee,
        /// plus Fed and Prov forms of the Autre variants.
        /// </summary>
        public const string Perte_Autre_Capital_Reportable_Fed = "Perte Autre Capital Reportable Fed";
        public const string Perte_Autre_Capital_Reportable_Prov = "Perte Autre Capital Reportable Prov";
        public const string Perte_Autre_Capital_Reportee_Fed = "Perte Autre Capital Reportee Fed";
        public const string Perte_Autre_Capital_Reportee_Prov = "Perte Autre Capital Reportee Prov";
        public const string Perte_Capital_Reportable = "Perte Capital Reportable";
        public const string Perte_Capital_Reportee = "Perte Capital Reportee";
        public const string Perte_Cession_Actifs_Incorporels = "Perte Cession Actifs Incorporels";
        public const string Perte_Cession_Autres_Elements = "Perte Cession Autres Elements";
        public const string Perte_Cession_Biens_Loues = "Perte Cession Biens Loues";
        public const string Perte_Cession_Immo_Corporelles = "Perte Cession Immo Corporelles";
        public const string Perte_Cession_Materiel_Location = "Perte Cession Materiel Location";
        public const string Perte_Cession_Placements = "Perte Cession Placements";
        public const string Perte_Finale = "Perte Finale";
        public const string Perte_Radiation = "Perte Radiation";
        public const string Pertes_Cession_Actifs = "Pertes Cession Actifs";
        public const string Precedent = "Precedent";
        /// <summary>
        /// Prime_Assurance_Non_Deductible and Primes_Assurance_Non_Deductibles differ only in
        /// number and are two distinct ids.
        /// </summary>
        public const string Prime_Assurance_Non_Deductible = "Prime Assurance Non Deductible";
        public const string Primes = "Primes";
        public const string Primes_Assurance_Non_Deductibles = "Primes Assurance Non Deductibles";
        public const string Produits = "Produits";
        public const string Rajustement_Stocks_Facultatif = "Rajustement Stocks Facultatif";
        public const string Rajustement_Stocks_Obligatoire = "Rajustement Stocks Obligatoire";
        public const string Recuperation = "Recuperation";
        public const string Recuperation_Amortissement = "Recuperation Amortissement";
        public const string Recuperation_Amortissement_Fed = "Recuperation Amortissement Fed";
        public const string Recuperation_Amortissement_Prov = "Recuperation Amortissement Prov";
        public const string Ristournes = "Ristournes";
        public const string Ristournes_Fed = "Ristournes Fed";
        public const string Ristournes_Prov = "Ristournes Prov";
        public const string Stocks_Debut = "Stocks Debut";
        public const string Stocks_Fin = "Stocks Fin";
        /// <summary>
        /// Taux_Gain and Taux_Revenu each have a Fed id and a Prov id.
        /// </summary>
        public const string Taux_Gain_Fed = "Taux Gain Fed";
        public const string Taux_Gain_Prov = "Taux Gain Prov";
        public const string Taux_Revenu_Fed = "Taux Revenu Fed";
        public const string Taux_Revenu_Prov = "Taux Revenu Prov";
        public const string Total = "Total";
        public const string Troupeau_Debut = "Troupeau Debut";
        public const string Troupeau_Fin = "Troupeau Fin";
    }

    /// <summary>
    /// Column and header row ids of the income tax note template. An id is the member name with spaces for underscores.
    /// </summary>
    internal static class ColonneTypes
    {
        /// <summary>
        /// Federal and Provincial each have a Calcul companion column, and Periode repeats the
        /// BaliseTypes value.
        /// </summary>
        public const string Federal = "Federal";
        public const string Federal_Calcul = "Federal Calcul";
        public const string Periode = "Periode";
        public const string Provincial = "Provincial";
        public const string Provincial_Calcul = "Provincial Calcul";
        /// <summary>
        /// Titre2 has no underscore, so its value has no space.
        /// </summary>
        public const string Titre = "Titre";
        public const string Titre2 = "Titre2";
    }
}
