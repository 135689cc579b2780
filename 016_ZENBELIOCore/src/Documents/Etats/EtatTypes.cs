/*
 * Static catalog of the Document descriptors for the financial statements, tax schedules and
 * notary documents. Each entry is built from an identifier key and a French display title and is
 * given one of two shared PageSettings. The two notary documents use tighter margins, and every
 * other entry uses DefaultPageSettings. Bilan is the only entry that also sets TypeSignataire.
 */
using System.Drawing.Printing;
using ZENBELIO.Documents;

namespace ZENBELIO.Core.Documents.Etats
{
    public static class EtatTypes
    {
        /// <summary>
        /// Portrait with Margins(left, right, top, bottom) of 100, 100, 75, 100 in hundredths of an
        /// inch, which gives 1-inch sides and bottom and a 0.75-inch top. Static fields initialize
        /// in textual order, so these settings must stay above the documents that read them; moved
        /// below, those documents would receive null.
        /// </summary>
        private static readonly PageSettings DefaultPageSettings = new PageSettings
        {
            Landscape = false,
            Margins = new Margins(100, 100, 75, 100)
        };

        /// <summary>
        /// Narrower notary layout: 0.75-inch sides and bottom and a 0.5-inch top, applied only to
        /// the two notary documents.
        /// </summary>
        private static readonly PageSettings PageSettingsDocNotaire = new PageSettings
        {
            Landscape = false,
            Margins = new Margins(75, 75, 50, 75)
        };

        #region Documents pour le notaire
        /// <summary>
        /// The first constructor argument is the document key and the second is the title shown to
        /// users; only the title carries accents and spaces.
        /// </summary>
        public static readonly Document DocumentsNotaire = new Document("DocumentsNotaire", "Documents pour le notaire")
        {
            PageSettings = PageSettingsDocNotaire
        };
        #endregion
        #region Documents pour le notaire vide
        /// <summary>
        /// Same layout as the filled notary document; the key differs only by the Vide suffix, and
        /// the title marks it as the empty version.
        /// </summary>
        public static readonly Document DocumentsNotaireVide = new Document("DocumentsNotaireVide", "Documents pour le notaire (vide)")
        {
            PageSettings = PageSettingsDocNotaire
        };
        #endregion
        #region Resultat
        /// <summary>
        /// Income statement and its extended form follow, both on the default layout.
        /// </summary>
        public static readonly Document Resultat = new Document("Resultat", "Résultats")
        {
            PageSettings = DefaultPageSettings
        };
        #endregion
        #region Resultat etendu
        public static readonly Document ResultatEtendu = new Document("ResultatEtendu", "Résultat étendu")
        {
            PageSettings = DefaultPageSettings
        };
        #endregion

        #region Capital propriétaire
        /// <summary>
        /// Owner's capital and partners' capital statements; the BNR entry after them is the
        /// retained-earnings statement.
        /// </summary>
        public static readonly Document CapitalProprietaire = new Document("CapitalProprietaire", "Capital du propriétaire")
        {
            PageSettings = DefaultPageSettings
        };
        #endregion
        #region Capital des associés
        public static readonly Document CapitalAssocies = new Document("CapitalAssocies", "Capital des associés")
        {
            PageSettings = DefaultPageSettings
        };
        #endregion
        #region Bénéfices non répartis
        public static readonly Document BNR = new Document("BNR", "Bénéfice non répartis")
        {
            PageSettings = DefaultPageSettings
        };
        #endregion

        #region Bilan
        /// <summary>
        /// Bilan is the only document here that sets TypeSignataire, with the value Tous; every
        /// other entry keeps the Document default.
        /// </summary>
        public static readonly Document Bilan = new Document("Bilan", "Bilan")
        {
            TypeSignataire = TypeSignataire.Tous,
            PageSettings = DefaultPageSettings
        };
        #endregion
        #region Evolution des actifs net
        /// <summary>
        /// Net asset, cash-flow and revenue statements follow, on the default layout.
        /// </summary>
        public static readonly Document EvolutionActifsNets = new Document("EvolutionActifsNets", "Évolution des actifs nets")
        {
            PageSettings = DefaultPageSettings
        };
        #endregion
        #region Flux de trésorerie
        public static readonly Document FluxTresorerie = new Document("FluxTresorerie", "Flux de trésorerie")
        {
            PageSettings = DefaultPageSettings
        };
        #endregion
        #region Chiffre d'affaires
        public static readonly Document ChiffreAffaire = new Document("ChiffreAffaire", "Chiffre d'affaires")
        {
            PageSettings = DefaultPageSettings
        };
        #endregion
        #region Frais variables
        /// <summary>
        /// The expense breakdown documents from here to FraisFinanciers each cover one expense
        /// category and differ only in key and title.
        /// </summary>
        public static readonly Document FraisVariables = new Document("FraisVariables", "Frais variables")
        {
            PageSettings = DefaultPageSettings
        };
        #endregion
        #region Frais fixes
        public static readonly Document FraisFixes = new Document("FraisFixes", "Frais fixes")
        {
            PageSettings = DefaultPageSettings
        };
        #endregion
        #region Frais de ventes
        public static readonly Document FraisDeVente = new Document("FraisDeVente", "Frais de vente")
        {
            PageSettings = DefaultPageSettings
        };
        #endregion
        #region Frais d'exploitation
        public static readonly Document FraisExploitation = new Document("FraisExploitation", "Frais d'exploitation")
        {
            PageSettings = DefaultPageSettings
        };
        #endregion
        #region Frais administratifs
        public static readonly Document FraisAdministratifs = new Document("FraisAdministratifs", "Frais administratifs")
        {
            PageSettings = DefaultPageSettings
        };
        #endregion
        #region Frais financier
        public static readonly Document FraisFinanciers = new Document("FraisFinanciers", "Frais financiers")
        {
            PageSettings = DefaultPageSettings
        };
        #endregion
        #region Faits Saillants
        /// <summary>
        /// Highlights, rental results and receivables/payables documents follow, on the default
        /// layout.
        /// </summary>
        public static readonly Document FaitsSaillants = new Document("FaitsSaillants", "Faits Saillants")
        {
            PageSettings = DefaultPageSettings
        };
        #endregion
        #region Résultats locatifs
        public static readonly Document ResultatsLocatifs = new Document("ResultatsLocatifs", "Résultats locatifs")
        {
            PageSettings = DefaultPageSettings
        };
        #endregion
        #region Débiteurs et créditeurs
        public static readonly Document DebiteursCrediteurs = new Document("DebiteursCrediteurs", "Débiteurs et créditeurs")
        {
            PageSettings = DefaultPageSettings
        };
        #endregion

        #region Sommaire des revenus fiscaux
        /// <summary>
        /// From here on, the field names use a Fisc_ prefix that the keys lack, so code that looks
        /// documents up by key must use the string SommaireRevenusFiscaux and not the field name.
        /// </summary>
        public static readonly Document Fisc_Sommaire_Revenus = new Document("SommaireRevenusFiscaux", "Sommaire des revenus fiscaux")
        {
            PageSettings = DefaultPageSettings
        };

        /// <summary>
        /// The Location variants pair with a base document, and each key is the base key with
        /// Location appended.
        /// </summary>
        public static readonly Document Fisc_Sommaire_Revenus_Location = new Document("SommaireRevenusFiscauxLocation", "Sommaire des revenus fiscaux - Location")
        {
            PageSettings = DefaultPageSettings
        };
        #endregion
        #region Établissement du revenu - Associés
        /// <summary>
        /// Income calculation for partners; its key, EtablissementRevenusAssocies, differs in
        /// wording from the field name.
        /// </summary>
        public static readonly Document Fisc_Etablissement_Revenu = new Document("EtablissementRevenusAssocies", "Établissement du revenu - Associés")
        {
            PageSettings = DefaultPageSettings
        };
        #endregion
        #region Gain capital
        /// <summary>
        /// Capital gain schedules, general and residence, on the default layout.
        /// </summary>
        public static readonly Document Fisc_Gain_Capital = new Document("GainCapital", "Gain Capital")
        {
            PageSettings = DefaultPageSettings
        };

        public static readonly Document Fisc_Gain_Capital_Residence = new Document("GainCapitalResidence", "Gain Capital - Résidence")
        {
            PageSettings = DefaultPageSettings
        };
        #endregion
        #region Disposition
        /// <summary>
        /// Disposal schedules for BIA and for automobiles; the automobile key spells out
        /// DispositionAutomobile.
        /// </summary>
        public static readonly Document Fisc_Disposition_BIA = new Document("DispositionBIA", "Disposition - BIA")
        {
            PageSettings = DefaultPageSettings
        };

        public static readonly Document Fisc_Disposition_Auto = new Document("DispositionAutomobile", "Disposition - Automobile")
        {
            PageSettings = DefaultPageSettings
        };
        #endregion
        #region Récupération de l'amortissement
        /// <summary>
        /// Depreciation recapture, general and rental, with keys spelled out in full as
        /// RecuperationAmortissement.
        /// </summary>
        public static readonly Document Fisc_Recup_Amortissement = new Document("RecuperationAmortissement", "Récupération amortissement")
        {
            PageSettings = DefaultPageSettings
        };

        public static readonly Document Fisc_Recup_Amortissement_Location = new Document("RecuperationAmortissementLocation", "Récupération amortissement - Location")
        {
            PageSettings = DefaultPageSettings
        };
        #endregion
        #region Cédule fiscale
        /// <summary>
        /// Four tax schedules: federal and provincial, each with a rental variant whose key ends in
        /// Location.
        /// </summary>
        public static readonly Document Fisc_Cedule_Federale = new Document("CeduleFiscaleFederale", "Cédule fiscale fédérale")
        {
            PageSettings = DefaultPageSettings
        };

        public static readonly Document Fisc_Cedule_Provinciale = new Document("CeduleFiscaleProvinciale", "Cédule fiscale provinciale")
        {
            PageSettings = DefaultPageSettings
        };

        public static readonly Document Fisc_Cedule_Federale_Location = new Document("CeduleFiscaleFederaleLocation", "Cédule fiscale fédérale location")
        {
            PageSettings = DefaultPageSettings
        };

        public static readonly Document Fisc_Cedule_Provinciale_Location = new Document("CeduleFiscaleProvincialeLocation", "Cédule fiscale provinciale location")
        {
            PageSettings = DefaultPageSettings
        };

        #endregion
        #region RenseignementsComplementaires
        /// <summary>
        /// Supplementary information document, the last entry in the catalog, on the default
        /// layout.
        /// </summary>
        public static readonly Document RenseignementsComplementaires = new Document("RenseignementsComplementaires", "Renseignements complémentaires")
        {
            PageSettings = DefaultPageSettings
        };
        #endregion
    }
}
