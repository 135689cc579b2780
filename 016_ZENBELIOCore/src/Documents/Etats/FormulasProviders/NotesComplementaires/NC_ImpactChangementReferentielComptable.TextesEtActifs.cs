/*
 * Builds lazily evaluated formulas for the note on the impact of changing accounting framework:
 * upper-cased headings, French narrative paragraphs with transition dates, and the asset rows of
 * the opening balance sheet. Heading formulas read labels from Chiffrier sections or from the
 * ChiffreAffaire state. PME amount formulas add Comparatif2 balances from Chiffrier. Each
 * Variation formula adds the note's own "Initial" and "Variation" cells for one row of
 * "Main.Bilan.Actif". Most values are read only when the formula is invoked, but the two private
 * label builders fetch some inputs once, when they are called.
 */
using System;
using System.Linq;
using ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier;
using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using Commons;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public partial class NC_ImpactChangementReferentielComptable
    {
        /// <summary>
        /// Chooses the cost-of-sales heading from the ChiffreAffaire state. It uses the products
        /// title when the combined enterprise and agricultural Comparatif2 total is non-zero, and
        /// the merchandise title otherwise. The result is upper-cased with the current culture.
        /// </summary>
        private static AppliedValueFormula<string> CoutMarchandisesVenduesLibelle()
        {
            // This total and both cell lookups run once, when the method is called, not each time
            // the formula is evaluated. A change to these balances afterwards is not seen. For
            // example, enterprise -500 plus agricultural 500 gives zero, so the merchandise title
            // is chosen.
            var totalProduitsVendus = Chiffrier.Comparatif2(CoutProduitsVendusEntreprise) + Chiffrier.Comparatif2(CoutProduitsVendusAgricole);

            var titreProduitsVendus = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Titre cout produits vendus", "Libelle");
            var titreMarchandisesVendues = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Titre cout marchandises vendues", "Libelle");

            return new AppliedValueFormula<string>(() =>
            {
                
                return (totalProduitsVendus != Montant.Zero ? titreProduitsVendus : titreMarchandisesVendues).GetValue<string>().ToUpper();
            });
        }

        /// <summary>
        /// Adjusts a line's label to the sign of its Comparatif2 amount. Every case-sensitive
        /// occurrence of "Gain " becomes "Perte " when the amount is below zero. A label "Gain sur
        /// cession" with -200 becomes "Perte sur cession", and the same label with 0 or more stays
        /// unchanged. A label without "Gain " is returned as is. A null line yields a formula that
        /// produces an empty string.
        /// </summary>
        private static AppliedValueFormula<string> TitreGainPerte(ILigneChiffrier ligne)
        {
            if (ligne != null)
            {
                return new AppliedValueFormula<string>(() =>
                    Chiffrier.Libelle(ligne).Replace("Gain ", $"{(Chiffrier.Comparatif2(ligne) < (Montant)0 ? "Perte" : "Gain")} "));
            }

            return new AppliedValueFormula<string>(() => string.Empty);
        }

        /// <summary>
        /// The section is resolved once, when this method runs. At evaluation, a manually entered
        /// section title takes precedence and is upper-cased with invariant culture. Otherwise the
        /// wording follows the sign of QuotePart: zero or more gives "DU BÉNÉFICE NET", and below
        /// zero gives "DE LA PERTE NETTE".
        /// </summary>
        private static AppliedValueFormula<string> QuotePartLibelle()
        {
            var section = Chiffrier.GetSection(QuotePart);
            return new AppliedValueFormula<string>(() =>
            {
                if (section.IsTitreManual())
                {
                    return section.Titre.ToUpperInvariant();
                }

                return String.Format("QUOTE PART {0}",
                         Chiffrier.Comparatif2(QuotePart) >= (Montant) 0 ? "DU BÉNÉFICE NET" : "DE LA PERTE NETTE");
            });
        }

        /// <summary>
        /// Each access creates a new formula. The note number is looked up from Orders only when
        /// the formula is evaluated, so it reflects the note order at that time.
        /// </summary>
        public static AppliedValueFormula<string> Numero => new AppliedValueFormula<string>(() => Orders.GetNoteNumberWithDot(NoteTypes.NC_Impact_Changement_Referentiel_Comptable));
        /// <summary>
        /// Four paragraphs separated by blank lines (CRLF CRLF). The end of the current period and
        /// the start of the previous period are formatted as long dates through
        /// LongDateStringFormatter with the "LDO" format. Both dates are read at evaluation.
        /// </summary>
        public static AppliedValueFormula<string> PremierEtatFinanciers => new AppliedValueFormula<string>(() => $"L'entité a choisi d'appliquer les Normes comptables canadiennes pour les entreprises à capital fermé.\r\n\r\n" +
                                                                                                                 $"Les présents états financiers sont les premiers états financiers dans lesquels l'entité à appliqué les Normes comptables canadiennes pour les entreprises à capital fermé ci-après appelées «NCECF».\r\n\r\n" +
                                                                                                                 $"Les états financiers financiers de l'exercice terminé le {string.Format(new LongDateStringFormatter(), "{0:LDO}", Annees.FinPeriodeCouranteDate())} ont été élaborés en fonction des principes comptables décrits et notamment les dispositions prévues au chapitre 1500 - Application initiale des normes relative aux premiers adoptants de ce référentiel comptable.\r\n\r\n" +
                                                                                                                 $"L'impact de l'adoption de ces normes a été comptabilisé dans les bénéfices non répartis à la date de transition soit le {string.Format(new LongDateStringFormatter(), "{0:LDO}", Annees.DebutPeriodePrecedenteDate())} (date d'ouverture du premier exercice de comparaison).");
        /// <summary>
        /// Single-paragraph text stating no impact on net income or retained earnings. It uses the
        /// same two dates and the same "LDO" formatting as PremierEtatFinanciers.
        /// </summary>
        public static AppliedValueFormula<string> SansImpact => new AppliedValueFormula<string>(() => $"Les présents états financiers sont les premiers états financiers dans lesquels l’entreprise a appliqué les Normes comptables canadiennes pour les entreprises à capital fermé. L’application initiale de ce nouveau référentiel n’a eu aucun impact sur le bénéfice net de l’entreprise pour  l’exercice se terminant le {string.Format(new LongDateStringFormatter(), "{0:LDO}", Annees.FinPeriodeCouranteDate())}, ni sur ses bénéfices non répartis à la date de transition, soit le {string.Format(new LongDateStringFormatter(), "{0:LDO}", Annees.DebutPeriodePrecedenteDate())}.");
        /// <summary>
        /// Column heading for the opening balance sheet. It is dated at the start of the previous
        /// period, like BilanNCECF below, so both columns describe the same transition date.
        /// </summary>
        public static AppliedValueFormula<string> BilanPME => new AppliedValueFormula<string>(() => $"Bilan au {string.Format(new LongDateStringFormatter(), "{0:LDO}", Annees.DebutPeriodePrecedenteDate())} selon les états financiers établis antérieurement");
        public static AppliedValueFormula<string> BilanNCECF => new AppliedValueFormula<string>(() => $"Bilan au {string.Format(new LongDateStringFormatter(), "{0:LDO}", Annees.DebutPeriodePrecedenteDate())} selon les NCECF");

        /// <summary>
        /// Adds the Comparatif2 balances of the current asset sections. Encaisse is clamped at zero
        /// through its double Value, so a debit of 1,200 adds 1,200 while -300 adds nothing. The
        /// same account enters PASSIFCTPME through Comparatif2Inverse, also clamped at zero.
        /// ImpotsFutursActifsCT is added only when the legal entity is OSBL.
        /// </summary>
        public static AppliedValueFormula<Montant> ACTIFCTPME => new AppliedValueFormula<Montant>(() => (Montant)Math.Max(0d, Chiffrier.Comparatif2(Encaisse).Value) + Chiffrier.Comparatif2(PlacementsTemporaires) + Chiffrier.Comparatif2("s118000") +
                                                                          Chiffrier.Comparatif2(Creances) + Chiffrier.Comparatif2(AvancesActionnaires) + Chiffrier.Comparatif2(ImpotRecevoir) +
                                                                          Chiffrier.Comparatif2(Stocks) + Chiffrier.Comparatif2(PortionRealisableCourtTerme) + Chiffrier.Comparatif2(FraisPayesAvance) +
                                                                          (Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? Chiffrier.Comparatif2(ImpotsFutursActifsCT) : Montant.Zero));
        /// <summary>
        /// The restated amount for a row is its "Initial" cell plus its "Variation" cell, read from
        /// this note's own state. For example, Initial 10,000 plus Variation -1,500 gives 8,500.
        /// The row keys used by this and the other Variation formulas must match the note layout
        /// exactly as written.
        /// </summary>
        public static AppliedValueFormula<Montant> ACTIFCTVariation => new AppliedValueFormula<Montant>(() => (Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Actif court terme", "Initial").GetValue<Montant>() +
                                                                          Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Actif court terme", "Variation").GetValue<Montant>()));
        public static AppliedValueFormula<Montant> ANIMAUXREPRODUCTEURSVariation => new AppliedValueFormula<Montant>(() => (Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Animaux reproducteurs", "Initial").GetValue<Montant>() +
                                                                                      Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Animaux reproducteurs", "Variation").GetValue<Montant>()));
        /// <summary>
        /// Section labels are read when the formula is evaluated and upper-cased with the current
        /// culture. The other *Titre formulas here follow the same pattern.
        /// </summary>
        public static AppliedValueFormula<string> AutrePlacementTitre => new AppliedValueFormula<string>(() => Chiffrier.LibelleSection(Placements).ToUpper());
        public static AppliedValueFormula<Montant> AutrePlacementVariation => new AppliedValueFormula<Montant>(() => (Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Placements", "Initial").GetValue<Montant>() +
                                                                                                                      Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Placements", "Variation").GetValue<Montant>()));

        /// <summary>
        /// Always yields zero; no state cells are read.
        /// </summary>
        public static AppliedValueFormula<Montant> PlacementPublicVariation => new AppliedValueFormula<Montant>(() => Montant.Zero);
        /// <summary>
        /// Reads the row "Placements actions societe cotees en bourse" and adds its Initial and
        /// Variation cells.
        /// </summary>
        public static AppliedValueFormula<Montant> PlacementPrivationVariation => new AppliedValueFormula<Montant>(() => (Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Placements actions societe cotees en bourse", "Initial").GetValue<Montant>() +
                                                                                                                            Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Placements actions societe cotees en bourse", "Variation").GetValue<Montant>()));

        /// <summary>
        /// Heading taken from the MaterielLocation section label.
        /// </summary>
        public static AppliedValueFormula<string> MaterielDeLocationTitre => new AppliedValueFormula<string>(() => Chiffrier.LibelleSection(MaterielLocation).ToUpper());
        /// <summary>
        /// Restated amount for the "Materiel location" row.
        /// </summary>
        public static AppliedValueFormula<Montant> MaterielDeLocationVariation => new AppliedValueFormula<Montant>(() => (Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Materiel location", "Initial").GetValue<Montant>() +
                                                                                                                          Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Materiel location", "Variation").GetValue<Montant>()));

        /// <summary>
        /// Heading taken from the BiensLoues section label.
        /// </summary>
        public static AppliedValueFormula<string> BiensLouesTitre => new AppliedValueFormula<string>(() => Chiffrier.LibelleSection(BiensLoues).ToUpper());
        /// <summary>
        /// Restated amount for the "Biens loues" row.
        /// </summary>
        public static AppliedValueFormula<Montant> BiensLouesVariation => new AppliedValueFormula<Montant>(() => (Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Biens loues", "Initial").GetValue<Montant>() +
                                                                                                                   Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Biens loues", "Variation").GetValue<Montant>()));

        /// <summary>
        /// PME amount for this row: the Comparatif2 balances of sections "s175000" and "s840000"
        /// added together.
        /// </summary>
        public static AppliedValueFormula<Montant> ImmoCorporellesPME => new AppliedValueFormula<Montant>(() => Chiffrier.Comparatif2("s175000") + Chiffrier.Comparatif2("s840000"));
        /// <summary>
        /// Restated amount for the "Immobilisations corporelles" row.
        /// </summary>
        public static AppliedValueFormula<Montant> ImmoCorporellesVariation => new AppliedValueFormula<Montant>(() => (Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Immobilisations corporelles", "Initial").GetValue<Montant>() +
                                                                                                                       Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Immobilisations corporelles", "Variation").GetValue<Montant>()));

        /// <summary>
        /// Heading taken from the EcartAcquisition section label.
        /// </summary>
        public static AppliedValueFormula<string> EcartAcquisitionTitre => new AppliedValueFormula<string>(() => Chiffrier.LibelleSection(EcartAcquisition).ToUpper());
        /// <summary>
        /// Restated amount for the "Ecart acquisition" row.
        /// </summary>
        public static AppliedValueFormula<Montant> EcartAcquisitionVariation => new AppliedValueFormula<Montant>(() => (Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Ecart acquisition", "Initial").GetValue<Montant>() +
                                                                                                                        Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Ecart acquisition", "Variation").GetValue<Montant>()));

        /// <summary>
        /// Heading taken from the ImpotsFutursActifsLt section label.
        /// </summary>
        public static AppliedValueFormula<string> ImpotsFutursActifsLtTitre => new AppliedValueFormula<string>(() => Chiffrier.LibelleSection(ImpotsFutursActifsLt).ToUpper());
        /// <summary>
        /// Restated amount for the "Impots futurs actif LT" row.
        /// </summary>
        public static AppliedValueFormula<Montant> ImpotsFutursActifsLtVariation => new AppliedValueFormula<Montant>(() => (Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Impots futurs actif LT", "Initial").GetValue<Montant>() +
                                                                                                                           Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Impots futurs actif LT", "Variation").GetValue<Montant>()));

        /// <summary>
        /// Heading taken from the AutresElementsActifs section label.
        /// </summary>
        public static AppliedValueFormula<string> AutresElementTitre => new AppliedValueFormula<string>(() => Chiffrier.LibelleSection(AutresElementsActifs).ToUpper());
        /// <summary>
        /// Restated amount for the "Autres elements" row.
        /// </summary>
        public static AppliedValueFormula<Montant> AutresElementVariation => new AppliedValueFormula<Montant>(() => (Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Autres elements", "Initial").GetValue<Montant>() +
                                                                                                                    Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Autres elements", "Variation").GetValue<Montant>()));

        /// <summary>
        /// Heading read from section "s185000" by its code, rather than through a named field.
        /// </summary>
        public static AppliedValueFormula<string> ActifIncorporelsTitre => new AppliedValueFormula<string>(() => Chiffrier.LibelleSection("s185000").ToUpper());
        /// <summary>
        /// Reads the row key "Actifs incroporels" exactly as spelled. A layout row spelled
        /// differently would not be matched.
        /// </summary>
        public static AppliedValueFormula<Montant> ActifIncorporelsVariation => new AppliedValueFormula<Montant>(() => (Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Actifs incroporels", "Initial").GetValue<Montant>() +
                                                                                                                       Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Actifs incroporels", "Variation").GetValue<Montant>()));


        /// <summary>
        /// Adds the Comparatif2 balances of the current liability sections. Encaisse enters through
        /// Comparatif2Inverse, clamped at zero, which pairs with the clamp in ACTIFCTPME.
        /// Dividendes, ImpotBenefices and ImpotsFutursPassifCT are added only for an OSBL entity;
        /// otherwise each contributes zero.
        /// </summary>
        public static AppliedValueFormula<Montant> PASSIFCTPME => new AppliedValueFormula<Montant>(() => (Montant)Math.Max(0d, Chiffrier.Comparatif2Inverse(Encaisse).Value) + Chiffrier.Comparatif2(EmpruntBancaire) + Chiffrier.Comparatif2(Billets) +
                                                                          Chiffrier.Comparatif2(Avances) + Chiffrier.Comparatif2(CrediteursFraisCourus) + Chiffrier.Comparatif2(DetteLtRenegociableProchainExercice) +
                                                                          Chiffrier.Comparatif2(ObligationsLocAcqCT) + Chiffrier.Comparatif2(ProduitsReportes) + Chiffrier.Comparatif2(DetteLtEcheant) +
                                                                          (Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? Chiffrier.Comparatif2(Dividendes) : Montant.Zero) +
                                                                          (Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? Chiffrier.Comparatif2(ImpotBenefices) : Montant.Zero) +
                                                                          (Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? Chiffrier.Comparatif2(ImpotsFutursPassifCT) : Montant.Zero));

    }
}
