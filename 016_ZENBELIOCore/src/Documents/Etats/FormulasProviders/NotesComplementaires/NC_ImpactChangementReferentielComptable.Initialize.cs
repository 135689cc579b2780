/*
 * Builds the formulas for the note on the impact of the change in accounting framework: a balance
 * sheet and an income statement, each laid out in three columns (Initial, Variation, Final), plus
 * fixed French paragraphs with period dates inserted. Initialize registers a lazy formula or an
 * empty slot for each cell path on `provider`. Initial amounts come from Chiffrier lookups,
 * several of them gated on `Entreprise.EntiteJuridique`. Final is always Initial plus Variation of
 * the same row, and totals read other cells of this note through `Etat.GetCell`. The six sub-notes
 * are created last and share one letter sequence.
 */
using Commons;
using ZENBELIO.Data;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Documents.Sequences;
using System;
using System.Linq;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public partial class NC_ImpactChangementReferentielComptable
    {
        /// <summary>
        /// Registers every cell of the note with `provider`. Most formulas are closures that run
        /// only when a cell is read, so registration order does not limit which cells a formula may
        /// reference. Some closures resolve cells once here, and others resolve them again on each
        /// evaluation.
        /// </summary>
        private void Initialize()
        {

            // The Titre checkbox cell controls whether the note applies. It is resolved once and
            // captured by the three lambdas below.
            ICell titreApplication = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main", "Titre", "CheckBox");
            // Passes the provider a getter for the checkbox value, plus add and remove lambdas for
            // `ValueChanged`. With these the provider can attach its own handler and detach it
            // later, so the note's state follows the checkbox.
            provider.SetEtat
            (
                () => titreApplication.GetValue<bool>(),
                h => titreApplication.ValueChanged += h,
                h => titreApplication.ValueChanged -= h
            );
            // The note number is computed on each read from `Orders`, so it tracks the note's
            // position among the other notes.
            provider.SetCell<string>("Main.Titre.NoNote", () => Orders.GetNoteNumberWithDot(NoteTypes.NC_Impact_Changement_Referentiel_Comptable));
            // Paragraph 1 embeds two dates formatted through `LongDateStringFormatter` with its
            // LDO specifier. The first is the end of the current period
            // (`FinPeriodeCouranteDate`). The second is the start of the previous period
            // (`DebutPeriodePrecedenteDate`), which the text calls the transition date.
            provider.SetCell<string>("Main.Paragraphe 1.Texte.Libelle", () => $"L'entité a choisi d'appliquer les Normes comptables canadiennes pour les entreprises à capital fermé.{Environment.NewLine}{Environment.NewLine}Les présents états financiers sont les premiers états financiers dans lesquels l'entité à appliqué les Normes comptables canadiennes pour les entreprises à capital fermé ci-après appelées «NCECF».{Environment.NewLine}{Environment.NewLine}Les états financiers financiers de l'exercice terminé le {string.Format(new LongDateStringFormatter(), "{0:LDO}", Annees.FinPeriodeCouranteDate())} ont été élaborés en fonction des principes comptables décrits et notamment les dispositions prévues au chapitre 1500 - Application initiale des normes relative aux premiers adoptants de ce référentiel comptable.{Environment.NewLine}{Environment.NewLine}L'impact de l'adoption de ces normes a été comptabilisé dans les bénéfices non répartis à la date de transition soit le {string.Format(new LongDateStringFormatter(), "{0:LDO}", Annees.DebutPeriodePrecedenteDate())} (date d'ouverture du premier exercice de comparaison).");
            // Paragraph 3 uses the same two dates as paragraph 1. No paragraph 2 text is
            // registered in this method.
            provider.SetCell<string>("Main.Paragraphe 3.Texte.Libelle", () => $"Les présents états financiers sont les premiers états financiers dans lesquels l’entreprise a appliqué les Normes comptables canadiennes pour les entreprises à capital fermé. L’application initiale de ce nouveau référentiel n’a eu aucun impact sur le bénéfice net de l’entreprise pour  l’exercice se terminant le {string.Format(new LongDateStringFormatter(), "{0:LDO}", Annees.FinPeriodeCouranteDate())}, ni sur ses bénéfices non répartis à la date de transition, soit le {string.Format(new LongDateStringFormatter(), "{0:LDO}", Annees.DebutPeriodePrecedenteDate())}.");
            // Both balance-sheet headings use `DebutPeriodePrecedenteDate`. The Initial and Final
            // columns therefore describe the same date, before and after the framework change.
            provider.SetCell<string>("Main.Bilan.Periode.Initial", () => $"Bilan au {string.Format(new LongDateStringFormatter(), "{0:LDO}", Annees.DebutPeriodePrecedenteDate())} selon les états financiers établis antérieurement");
            provider.SetCell<string>("Main.Bilan.Periode.Final", () => $"Bilan au {string.Format(new LongDateStringFormatter(), "{0:LDO}", Annees.DebutPeriodePrecedenteDate())} selon les NCECF");
            // Current assets start with the cash amount clamped at zero. If
            // `Comparatif2(Encaisse).Value` is -500, `Math.Max` gives 0 and no cash is added.
            // Eight more amounts are then added. `ImpotsFutursActifsCT` counts only for an `OSBL`
            // entity; every other entity type adds `Montant.Zero`.
            provider.SetCell<Montant>("Main.Bilan.Actif.Actif court terme.Initial", () => { return (Montant)Math.Max(0d, Chiffrier.Comparatif2(Encaisse).Value) + Chiffrier.Comparatif2(PlacementsTemporaires) + Chiffrier.Comparatif2("s118000") + Chiffrier.Comparatif2(Creances) + Chiffrier.Comparatif2(AvancesActionnaires) + Chiffrier.Comparatif2(ImpotRecevoir) + Chiffrier.Comparatif2(Stocks) + Chiffrier.Comparatif2(PortionRealisableCourtTerme) + Chiffrier.Comparatif2(FraisPayesAvance) + (Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? Chiffrier.Comparatif2(ImpotsFutursActifsCT) : Montant.Zero); });
            // The Variation cell gets no formula here. The Final formula below still reads it by
            // its coordinates.
            provider.SetCell<Montant>("Main.Bilan.Actif.Actif court terme.Variation");
            // Final is Initial plus Variation for the row. With Initial 12 000 and Variation -1
            // 500, Final is 10 500. Every Final cell in both statements follows this pattern.
            provider.SetCell<Montant>("Main.Bilan.Actif.Actif court terme.Final", () =>
            {
                // The cells are resolved inside the closure, so each evaluation looks them up
                // again by note type, section, row and column.
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Actif court terme", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Actif court terme", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            // `Comparatif2Formula` returns a formula object that is registered directly, rather
            // than being wrapped in a lambda as on the current-assets row.
            provider.SetCell<Montant>("Main.Bilan.Actif.Animaux reproducteurs.Initial", Chiffrier.Comparatif2Formula(TroupeauReproducteur));
            provider.SetCell<Montant>("Main.Bilan.Actif.Animaux reproducteurs.Variation");
            provider.SetCell<Montant>("Main.Bilan.Actif.Animaux reproducteurs.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Animaux reproducteurs", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Animaux reproducteurs", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            // The row label is the Chiffrier section label for `Placements`, converted to upper
            // case on every read.
            provider.SetCell<string>("Main.Bilan.Actif.Placements.Libelle", () => Chiffrier.LibelleSection(Placements).ToUpper());
            provider.SetCell<Montant>("Main.Bilan.Actif.Placements.Initial", Chiffrier.Comparatif2Formula(Placements));
            provider.SetCell<Montant>("Main.Bilan.Actif.Placements.Variation");
            provider.SetCell<Montant>("Main.Bilan.Actif.Placements.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Placements", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Placements", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            // The Initial amount of this row is fixed at zero; it does not come from any Chiffrier
            // value.
            provider.SetCell<Montant>("Main.Bilan.Actif.Placements actions societe cotees en bourse.Initial", () => Montant.Zero);
            // Final reads a Variation cell of this row, although no Variation slot is registered
            // for the row in this method.
            provider.SetCell<Montant>("Main.Bilan.Actif.Placements actions societe cotees en bourse.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Placements actions societe cotees en bourse", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Placements actions societe cotees en bourse", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            // Initial and Variation of this row both get no formula here, so Final depends only on
            // what those two cells hold.
            provider.SetCell<Montant>("Main.Bilan.Actif.Effet recevoir.Initial");
            provider.SetCell<Montant>("Main.Bilan.Actif.Effet recevoir.Variation");
            // Unlike the rows above, these two cells are resolved once at initialization. The
            // captured handles are read each time the Final formula below is evaluated.
            var effetRecevoirInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Effet recevoir", "Initial");
            var effetRecevoirVariation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Effet recevoir", "Variation");
            provider.SetCell<Montant>("Main.Bilan.Actif.Effet recevoir.Final", () => effetRecevoirInitial.GetValue<Montant>() + effetRecevoirVariation.GetValue<Montant>());
            // These handles are fetched before the SetCell calls for the same row. They are only
            // read inside the Final formula, so nothing is evaluated at this point.
            var actifsFinanciersEcheanceInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Actifs financiers echeance", "Initial");
            var actifsFinanciersEcheanceVariation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Actifs financiers echeance", "Variation");
            provider.SetCell<Montant>("Main.Bilan.Actif.Actifs financiers echeance.Initial");
            provider.SetCell<Montant>("Main.Bilan.Actif.Actifs financiers echeance.Variation");
            provider.SetCell<Montant>("Main.Bilan.Actif.Actifs financiers echeance.Final", () => actifsFinanciersEcheanceInitial.GetValue<Montant>() + actifsFinanciersEcheanceVariation.GetValue<Montant>());
            // This row follows the same arrangement as the one above: the handles are resolved
            // first, Initial and Variation get no formula, and Final adds the two.
            var actifsFinanciersVenteInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Actifs financiers vente", "Initial");
            var actifsFinanciersVenteVariation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Actifs financiers vente", "Variation");
            provider.SetCell<Montant>("Main.Bilan.Actif.Actifs financiers vente.Initial");
            provider.SetCell<Montant>("Main.Bilan.Actif.Actifs financiers vente.Variation");
            provider.SetCell<Montant>("Main.Bilan.Actif.Actifs financiers vente.Final", () => actifsFinanciersVenteInitial.GetValue<Montant>() + actifsFinanciersVenteVariation.GetValue<Montant>());
            // The label and the Initial amount both come from the `MaterielLocation` section, so
            // the heading and the figure name the same source.
            provider.SetCell<string>("Main.Bilan.Actif.Materiel location.Libelle", () => Chiffrier.LibelleSection(MaterielLocation).ToUpper());
            provider.SetCell<Montant>("Main.Bilan.Actif.Materiel location.Initial", Chiffrier.Comparatif2Formula(MaterielLocation));
            provider.SetCell<Montant>("Main.Bilan.Actif.Materiel location.Variation");
            provider.SetCell<Montant>("Main.Bilan.Actif.Materiel location.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Materiel location", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Materiel location", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            provider.SetCell<string>("Main.Bilan.Actif.Biens loues.Libelle", () => Chiffrier.LibelleSection(BiensLoues).ToUpper());
            provider.SetCell<Montant>("Main.Bilan.Actif.Biens loues.Initial", Chiffrier.Comparatif2Formula(BiensLoues));
            provider.SetCell<Montant>("Main.Bilan.Actif.Biens loues.Variation");
            provider.SetCell<Montant>("Main.Bilan.Actif.Biens loues.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Biens loues", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Biens loues", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            // Initial adds the `Comparatif2` amounts of two literal codes. This row registers no
            // Variation slot, and Final reads that cell anyway.
            provider.SetCell<Montant>("Main.Bilan.Actif.Immobilisations corporelles.Initial", () => Chiffrier.Comparatif2("s175000") + Chiffrier.Comparatif2("s840000"));
            provider.SetCell<Montant>("Main.Bilan.Actif.Immobilisations corporelles.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Immobilisations corporelles", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Immobilisations corporelles", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            // Goodwill uses the same row layout: the upper-case section label,
            // `Comparatif2Formula` for Initial, an empty Variation slot and the summing Final.
            provider.SetCell<string>("Main.Bilan.Actif.Ecart acquisition.Libelle", () => Chiffrier.LibelleSection(EcartAcquisition).ToUpper());
            provider.SetCell<Montant>("Main.Bilan.Actif.Ecart acquisition.Initial", Chiffrier.Comparatif2Formula(EcartAcquisition));
            provider.SetCell<Montant>("Main.Bilan.Actif.Ecart acquisition.Variation");
            provider.SetCell<Montant>("Main.Bilan.Actif.Ecart acquisition.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Ecart acquisition", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Ecart acquisition", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            // This row registers no Variation slot, and it takes its Initial amount without the
            // `OSBL` gate used on the current-asset line.
            provider.SetCell<string>("Main.Bilan.Actif.Impots futurs actif LT.Libelle", () => Chiffrier.LibelleSection(ImpotsFutursActifsLt).ToUpper());
            provider.SetCell<Montant>("Main.Bilan.Actif.Impots futurs actif LT.Initial", Chiffrier.Comparatif2Formula(ImpotsFutursActifsLt));
            provider.SetCell<Montant>("Main.Bilan.Actif.Impots futurs actif LT.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Impots futurs actif LT", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Impots futurs actif LT", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            provider.SetCell<string>("Main.Bilan.Actif.Autres elements.Libelle", () => Chiffrier.LibelleSection(AutresElementsActifs).ToUpper());
            provider.SetCell<Montant>("Main.Bilan.Actif.Autres elements.Initial", Chiffrier.Comparatif2Formula(AutresElementsActifs));
            provider.SetCell<Montant>("Main.Bilan.Actif.Autres elements.Variation");
            provider.SetCell<Montant>("Main.Bilan.Actif.Autres elements.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Autres elements", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Autres elements", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            // The label and the Initial amount both use the literal code "s185000", not a named
            // constant.
            provider.SetCell<string>("Main.Bilan.Actif.Actifs incroporels.Libelle", () => Chiffrier.LibelleSection("s185000").ToUpper());
            provider.SetCell<Montant>("Main.Bilan.Actif.Actifs incroporels.Initial", Chiffrier.Comparatif2Formula("s185000"));
            provider.SetCell<Montant>("Main.Bilan.Actif.Actifs incroporels.Variation");
            provider.SetCell<Montant>("Main.Bilan.Actif.Actifs incroporels.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Actifs incroporels", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Actifs incroporels", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            // These three handles address a whole column of the Main.Bilan.Actif section, not a
            // single row. The totals below combine that column with `Montant.Aggregate`.
            var actifInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Initial");
            var actifVariation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Variation");
            var actifFinal = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Actif", "Final");
            // Each total covers whatever rows the Actif section holds in that column, so a row
            // added to the section is included with no change here.
            provider.SetCell<Montant>("Main.Bilan.Total Actif.Initial", () => actifInitial.GetValue<Montant>(Montant.Aggregate));
            provider.SetCell<Montant>("Main.Bilan.Total Actif.Variation", () => actifVariation.GetValue<Montant>(Montant.Aggregate));
            provider.SetCell<Montant>("Main.Bilan.Total Actif.Final", () => actifFinal.GetValue<Montant>(Montant.Aggregate));

            // Current liabilities clamp `Comparatif2Inverse(Encaisse)` at zero the same way the
            // current-asset line clamps cash, so a negative result adds nothing. Three amounts
            // (`ImpotBenefices`, `Dividendes` and `ImpotsFutursPassifCT`) count only for `OSBL`;
            // other entity types add zero for each of them.
            provider.SetCell<Montant>("Main.Bilan.Passif.Passif CT.Initial", () => { return (Montant)Math.Max(0d, Chiffrier.Comparatif2Inverse(Encaisse).Value) + Chiffrier.Comparatif2(EmpruntBancaire) + Chiffrier.Comparatif2(Billets) + Chiffrier.Comparatif2(Avances) + Chiffrier.Comparatif2(CrediteursFraisCourus) + (Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? Chiffrier.Comparatif2(ImpotBenefices) : Montant.Zero) + Chiffrier.Comparatif2(ObligationsLocAcqCT) + Chiffrier.Comparatif2(ProduitsReportes) + Chiffrier.Comparatif2(DetteLtEcheant) + (Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? Chiffrier.Comparatif2(Dividendes) : Montant.Zero) + Chiffrier.Comparatif2(DetteLtRenegociableProchainExercice) + (Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? Chiffrier.Comparatif2(ImpotsFutursPassifCT) : Montant.Zero); });
            provider.SetCell<Montant>("Main.Bilan.Passif.Passif CT.Variation");
            provider.SetCell<Montant>("Main.Bilan.Passif.Passif CT.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Passif CT", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Passif CT", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            // The row label comes from the section label of `ObligationLocAcq`, and the Initial
            // amount comes from the same key.
            provider.SetCell<string>("Main.Bilan.Passif.Obligations location acquisition.Libelle", () => Chiffrier.LibelleSection(ObligationLocAcq).ToUpper());
            provider.SetCell<Montant>("Main.Bilan.Passif.Obligations location acquisition.Initial", Chiffrier.Comparatif2Formula(ObligationLocAcq));
            provider.SetCell<Montant>("Main.Bilan.Passif.Obligations location acquisition.Variation");
            provider.SetCell<Montant>("Main.Bilan.Passif.Obligations location acquisition.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Obligations location acquisition", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Obligations location acquisition", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            // Long-term debt takes `DetteLtRenegociable`, while current liabilities take
            // `DetteLtRenegociableProchainExercice`. This row registers no Variation slot.
            provider.SetCell<Montant>("Main.Bilan.Passif.Dette LT.Initial", Chiffrier.Comparatif2Formula(DetteLtRenegociable));
            provider.SetCell<Montant>("Main.Bilan.Passif.Dette LT.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Dette LT", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Dette LT", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            // The label reads the literal code "s283000", while the amount reads the
            // `ActionsCategorie` key. The same split between a literal label code and a named
            // amount key appears on the next three rows.
            provider.SetCell<string>("Main.Bilan.Passif.Actions categorie.Libelle", () => Chiffrier.LibelleSection("s283000").ToUpper());
            provider.SetCell<Montant>("Main.Bilan.Passif.Actions categorie.Initial", Chiffrier.Comparatif2Formula(ActionsCategorie));
            provider.SetCell<Montant>("Main.Bilan.Passif.Actions categorie.Variation");
            provider.SetCell<Montant>("Main.Bilan.Passif.Actions categorie.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Actions categorie", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Actions categorie", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            provider.SetCell<string>("Main.Bilan.Passif.Subvention reportee.Libelle", () => Chiffrier.LibelleSection("s285000").ToUpper());
            provider.SetCell<Montant>("Main.Bilan.Passif.Subvention reportee.Initial", Chiffrier.Comparatif2Formula(SubventionsReportees));
            provider.SetCell<Montant>("Main.Bilan.Passif.Subvention reportee.Variation");
            provider.SetCell<Montant>("Main.Bilan.Passif.Subvention reportee.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Subvention reportee", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Subvention reportee", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            provider.SetCell<string>("Main.Bilan.Passif.Provisions pour garanties.Libelle", () => Chiffrier.LibelleSection("s288000").ToUpper());
            provider.SetCell<Montant>("Main.Bilan.Passif.Provisions pour garanties.Initial", Chiffrier.Comparatif2Formula(ProvisionsPourGaranties));
            provider.SetCell<Montant>("Main.Bilan.Passif.Provisions pour garanties.Variation");
            provider.SetCell<Montant>("Main.Bilan.Passif.Provisions pour garanties.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Provisions pour garanties", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Provisions pour garanties", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            provider.SetCell<string>("Main.Bilan.Passif.Passif prestation.Libelle", () => Chiffrier.LibelleSection("s288900").ToUpper());
            provider.SetCell<Montant>("Main.Bilan.Passif.Passif prestation.Initial", Chiffrier.Comparatif2Formula(PassifPrestation));
            provider.SetCell<Montant>("Main.Bilan.Passif.Passif prestation.Variation");
            provider.SetCell<Montant>("Main.Bilan.Passif.Passif prestation.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Passif prestation", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Passif prestation", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            provider.SetCell<string>("Main.Bilan.Passif.Impots futurs passif LT.Libelle", () => Chiffrier.LibelleSection("s289100").ToUpper());
            // Long-term deferred taxes contribute only for `OSBL`; every other entity type gets
            // `Montant.Zero` as Initial.
            provider.SetCell<Montant>("Main.Bilan.Passif.Impots futurs passif LT.Initial", () => Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? Chiffrier.Comparatif2(ImpotsFutursPassifLt) : Montant.Zero);
            provider.SetCell<Montant>("Main.Bilan.Passif.Impots futurs passif LT.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Impots futurs passif LT", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Impots futurs passif LT", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            // These handles cover whole columns of the Main.Bilan.Passif section, mirroring the
            // asset totals above.
            var passifInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Initial");
            var passifVariation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Variation");
            var passifFinal = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Passif", "Final");
            provider.SetCell<Montant>("Main.Bilan.Total Passif.Initial", () => passifInitial.GetValue<Montant>(Montant.Aggregate));
            provider.SetCell<Montant>("Main.Bilan.Total Passif.Variation", () => passifVariation.GetValue<Montant>(Montant.Aggregate));
            provider.SetCell<Montant>("Main.Bilan.Total Passif.Final", () => passifFinal.GetValue<Montant>(Montant.Aggregate));

            // The label is empty for `OSBL`. For other entity types the heading is chosen by
            // `EntiteJuridique`; for example, `Co_Exploitation` and `Societe_Commandite` both give
            // "CAPITAL DES COPROPRIÉTAIRES", and unmatched types give an empty string. " NÉGATIFS"
            // is appended when the Initial amount is below zero. A `Fiducie` with Initial -1 200
            // shows "CAPITAL DES FIDUCIAIRES NÉGATIFS".
            provider.SetCell<string>("Main.Bilan.Capitaux propres autres.Libelle", () => Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? string.Empty : $"{(Entreprise.EntiteJuridique == EntiteJuridique.Co_Exploitation ? "CAPITAL DES COPROPRIÉTAIRES" : (Entreprise.EntiteJuridique == EntiteJuridique.Fiducie ? "CAPITAL DES FIDUCIAIRES" : (Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? "ACTIFS NETS" : (Entreprise.EntiteJuridique == EntiteJuridique.Particulier_En_Affaires ? "CAPITAL DU PROPRIÉTAIRE" : (Entreprise.EntiteJuridique == EntiteJuridique.Societe_Capital_Action || Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? "CAPITAL DES ASSOCIÉS" : (Entreprise.EntiteJuridique == EntiteJuridique.Societe_Commandite ? "CAPITAL DES COPROPRIÉTAIRES" : (Entreprise.EntiteJuridique == EntiteJuridique.Succession ? "CAPITAL DES HÉRITIERS" : string.Empty)))))))}{(Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan", "Capitaux propres autres", "Initial").GetValue<Montant>() < Montant.Zero ? " NÉGATIFS" : string.Empty)}");
            // `OSBL` gets zero. `Particulier_En_Affaires` reads "s300000", and every other entity
            // type reads "s310000".
            provider.SetCell<Montant>("Main.Bilan.Capitaux propres autres.Initial", () => Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? Montant.Zero : Entreprise.EntiteJuridique == EntiteJuridique.Particulier_En_Affaires ? Chiffrier.Comparatif2("s300000") : Chiffrier.Comparatif2("s310000"));
            provider.SetCell<Montant>("Main.Bilan.Capitaux propres autres.Variation");
            provider.SetCell<Montant>("Main.Bilan.Capitaux propres autres.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan", "Capitaux propres autres", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan", "Capitaux propres autres", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            // The upper-case section label is shown for every entity type. The amount on the next
            // line is non-zero only for `OSBL`.
            provider.SetCell<string>("Main.Bilan.Capitaux propres.Capital-actions.Libelle", () => Chiffrier.LibelleSection(CapitalActionsSection).ToUpper());
            provider.SetCell<Montant>("Main.Bilan.Capitaux propres.Capital-actions.Initial", () => Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? Chiffrier.Comparatif2(CapitalActionsSection) : Montant.Zero);
            provider.SetCell<Montant>("Main.Bilan.Capitaux propres.Capital-actions.Variation");
            provider.SetCell<Montant>("Main.Bilan.Capitaux propres.Capital-actions.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Capitaux propres", "Capital-actions", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Capitaux propres", "Capital-actions", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            provider.SetCell<string>("Main.Bilan.Capitaux propres.Benefices non repartis.Libelle", () => Chiffrier.LibelleSection(BeneficeNonRepartisSection).ToUpper());
            // Retained earnings depend on the income-statement section. This handle points at the
            // Initial cell of Benefice net, which is itself built from the whole results chain
            // registered further down.
            var resultatBeneficeNetInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice net", "Initial");
            // For `OSBL`, Initial is the `Comparatif2` of the retained-earnings lines, called with
            // `true`, plus the Initial net income of this note. With 40 000 and 5 000, the result
            // is 45 000. Every other entity type gets zero. This row registers no Variation slot.
            provider.SetCell<Montant>("Main.Bilan.Capitaux propres.Benefices non repartis.Initial", () => Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? Chiffrier.Comparatif2(true, new string[] { BeneficeNonRepartisLignes }) + resultatBeneficeNetInitial.GetValue<Montant>() : Montant.Zero);
            provider.SetCell<Montant>("Main.Bilan.Capitaux propres.Benefices non repartis.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Capitaux propres", "Benefices non repartis", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Capitaux propres", "Benefices non repartis", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            // This label uses `Chiffrier.Libelle`, not `LibelleSection`, because `SurplusApport`
            // is passed as a line key here.
            provider.SetCell<string>("Main.Bilan.Capitaux propres.Surplus apport.Libelle", () => Chiffrier.Libelle(SurplusApport).ToUpper());
            provider.SetCell<Montant>("Main.Bilan.Capitaux propres.Surplus apport.Initial", () => Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? Chiffrier.Comparatif2(SurplusApport) : Montant.Zero);
            provider.SetCell<Montant>("Main.Bilan.Capitaux propres.Surplus apport.Variation");
            provider.SetCell<Montant>("Main.Bilan.Capitaux propres.Surplus apport.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Capitaux propres", "Surplus apport", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Capitaux propres", "Surplus apport", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            // The Capitaux propres autres row sits directly under Main.Bilan, not inside the
            // Capitaux propres section. Its cells are therefore fetched one by one and added to
            // the section aggregate.
            var capitauxPropresAutresInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan", "Capitaux propres autres", "Initial");
            var capitauxPropresAutresVariation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan", "Capitaux propres autres", "Variation");
            var capitauxPropresAutresFinal = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan", "Capitaux propres autres", "Final");
            var capitauxPropresInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Capitaux propres", "Initial");
            var capitauxPropresVariation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Capitaux propres", "Variation");
            var capitauxPropresFinal = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan.Capitaux propres", "Final");
            // Total equity is the `Montant.Aggregate` of the Capitaux propres column plus the
            // separate Capitaux propres autres row. The same sum is repeated for the Variation and
            // Final columns.
            provider.SetCell<Montant>("Main.Bilan.Total Capitaux.Initial", () => capitauxPropresInitial.GetValue<Montant>(Montant.Aggregate) + capitauxPropresAutresInitial.GetValue<Montant>());
            provider.SetCell<Montant>("Main.Bilan.Total Capitaux.Variation", () => capitauxPropresVariation.GetValue<Montant>(Montant.Aggregate) + capitauxPropresAutresVariation.GetValue<Montant>());
            provider.SetCell<Montant>("Main.Bilan.Total Capitaux.Final", () => capitauxPropresFinal.GetValue<Montant>(Montant.Aggregate) + capitauxPropresAutresFinal.GetValue<Montant>());
            // These handles point at the equity and liability total rows, so the grand total reads
            // the computed totals rather than recomputing them.
            var totalCapitauxInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan", "Total Capitaux", "Initial");
            var totalCapitauxVariation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan", "Total Capitaux", "Variation");
            var totalCapitauxFinal = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan", "Total Capitaux", "Final");
            var totalPassifInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan", "Total Passif", "Initial");
            var totalPassifVariation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan", "Total Passif", "Variation");
            var totalPassifFinal = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Bilan", "Total Passif", "Final");
            // Liabilities plus equity, column by column. With a total liabilities of 80 000 and a
            // total equity of 45 000, Initial is 125 000.
            provider.SetCell<Montant>("Main.Bilan.Total Passif Capitaux.Initial", () => totalCapitauxInitial.GetValue<Montant>() + totalPassifInitial.GetValue<Montant>());
            provider.SetCell<Montant>("Main.Bilan.Total Passif Capitaux.Variation", () => totalCapitauxVariation.GetValue<Montant>() + totalPassifVariation.GetValue<Montant>());
            provider.SetCell<Montant>("Main.Bilan.Total Passif Capitaux.Final", () => totalCapitauxFinal.GetValue<Montant>() + totalPassifFinal.GetValue<Montant>());

            // The income-statement year ends one day before the start of the previous period. That
            // makes it the fiscal year ending just before the transition date shown on the balance
            // sheet.
            provider.SetCell<string>("Main.Resultats.Periode.Initial", () => $"État des résultats de l'exercice terminé le {string.Format(new LongDateStringFormatter(), "{0:LDO}", Annees.DebutPeriodePrecedenteDate().AddDays(-1))} selon les états financiers établis antérieurement");
            provider.SetCell<string>("Main.Resultats.Periode.Final", () => $"État des résultats de l'exercice terminé le {string.Format(new LongDateStringFormatter(), "{0:LDO}", Annees.DebutPeriodePrecedenteDate().AddDays(-1))} selon les NCECF");
            // The revenue title is taken from a cell of the `ChiffreAffaire` state, using the
            // lowercase section name "main". It is upper-cased on each read.
            var titreChiffreAffaire = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Titre chiffre d'affaires", "Libelle");
            provider.SetCell<string>("Main.Resultats.Chiffre affaires.Libelle", () => titreChiffreAffaire.GetValue<string>().ToUpper());
            // Revenue adds the agricultural and the enterprise amounts.
            provider.SetCell<Montant>("Main.Resultats.Chiffre affaires.Initial", () => Chiffrier.Comparatif2(ChiffreAffaireAgricole) + Chiffrier.Comparatif2(ChiffreAffaireEntreprise));
            provider.SetCell<Montant>("Main.Resultats.Chiffre affaires.Variation");
            provider.SetCell<Montant>("Main.Resultats.Chiffre affaires.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Chiffre affaires", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Chiffre affaires", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            // `CoutMarchandisesVenduesLibelle()` is called once, here, and the value it returns is
            // what gets registered for the label.
            provider.SetCell<string>("Main.Resultats.Cout des marchandises vendues.Libelle", CoutMarchandisesVenduesLibelle());
            // Cost of goods sold is the sum of eight `Comparatif2` amounts, read from the
            // Chiffrier keys for finished goods and work in progress at both ends of the period,
            // overhead, and the three cost-of-sales keys.
            provider.SetCell<Montant>("Main.Resultats.Cout des marchandises vendues.Initial", () =>
            {
                Montant total = Chiffrier.Comparatif2(ProduitsFinisFin);

                Montant produitEnCoursFin = Chiffrier.Comparatif2(ProduitsEnCoursFin);
                Montant fraisGeneraux = Chiffrier.Comparatif2(FraisGenerauxFabrication);

                Montant produitEnCoursDebut = Chiffrier.Comparatif2(ProduitsEnCoursDebut);
                Montant coutMarchandiseVendu = Chiffrier.Comparatif2(CoutMarchandisesVenduesEntreprise);
                Montant coutProduitsVendusAgricole = Chiffrier.Comparatif2(CoutProduitsVendusAgricole);
                Montant coutProduitsVendusEntreprise = Chiffrier.Comparatif2(CoutProduitsVendusEntreprise);


                // Every amount here is combined with `+`. With work in progress at start 5,
                // overhead 30, cost of goods 400 and both cost-of-products amounts at 0,
                // `totalAchat` is 435.
                Montant totalAchat = produitEnCoursDebut + fraisGeneraux + coutMarchandiseVendu + coutProduitsVendusAgricole + coutProduitsVendusEntreprise;
                // Adds the closing work-in-progress amount. Continuing the example with 20, the
                // result is 455.
                Montant totalAchatMoinsProdFin = produitEnCoursFin + totalAchat;

                Montant coutMarchandise = Chiffrier.Comparatif2(ProduitsFinisDebut);

                // Adds the opening finished-goods amount. With 50, the result is 505.
                Montant coutMarchandiseDiingMoinsProdFin = coutMarchandise + totalAchatMoinsProdFin;

                // Adds the closing finished-goods amount. With 100, the Initial cost of goods sold
                // is 605.
                return total + coutMarchandiseDiingMoinsProdFin;
            });
            provider.SetCell<Montant>("Main.Resultats.Cout des marchandises vendues.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Cout des marchandises vendues", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Cout des marchandises vendues", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            // The label flips to "PERTE BRUTE" when the Initial gross profit is negative. The
            // Final value plays no part in the choice.
            provider.SetCell<string>("Main.Resultats.Benefice brut.Libelle", () => Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice brut", "Initial").GetValue<Montant>() < Montant.Zero ? "PERTE BRUTE" : "BÉNÉFICE BRUT");
            // Gross profit is revenue minus cost of goods sold. With 1 000 and 605, Initial is
            // 395.
            provider.SetCell<Montant>("Main.Resultats.Benefice brut.Initial", () =>
            {
                ICell caInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Chiffre affaires", "Initial");
                ICell cmvInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Cout des marchandises vendues", "Initial");
                return caInitial.GetValue<Montant>() - cmvInitial.GetValue<Montant>();
            });
            // Unlike most Variation cells, this one is computed from the revenue and cost-of-goods
            // Variation cells. That way the Final column stays consistent with the rows above it.
            provider.SetCell<Montant>("Main.Resultats.Benefice brut.Variation", () =>
            {
                ICell caVariation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Chiffre affaires", "Variation");
                ICell cmvVariation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Cout des marchandises vendues", "Variation");
                return caVariation.GetValue<Montant>() - cmvVariation.GetValue<Montant>();
            });
            provider.SetCell<Montant>("Main.Resultats.Benefice brut.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice brut", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice brut", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            // The first call receives ten section and line keys at once. Administrative, selling,
            // fixed and variable expenses are then added through separate calls. This row
            // registers no Variation slot.
            provider.SetCell<Montant>("Main.Resultats.Frais exploitation.Initial", () => Chiffrier.Comparatif2(SectionFraisFinanciersEntreprise, SectionFraisFinanciersAgricole, DividentesEntreprise, DividentesAgricole, DetteLongTermeAgricoleCourantPrecedent, DetteLongTermeEntrepriseCourantPrecedent, InteretsEntrepriseCourantPrecedent, InteretsAgricoleCourantPrecedent, InteretLocationAcquisitionEntreprise, InteretLocationAcquisitionAgricole) + Chiffrier.Comparatif2(FraisAdministratifs) + Chiffrier.Comparatif2(FraisVente) + Chiffrier.Comparatif2(FraisFixes) + Chiffrier.Comparatif2(FraisVariables));
            provider.SetCell<Montant>("Main.Resultats.Frais exploitation.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Frais exploitation", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Frais exploitation", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            // The label shows the loss wording whenever the Initial operating profit is below
            // zero.
            provider.SetCell<string>("Main.Resultats.Benefice exploitation.Libelle", () => Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice exploitation", "Initial").GetValue<Montant>() < Montant.Zero ? "PERTE D'EXPLOITATION" : "BÉNÉFICE D'EXPLOITATION");
            // Operating profit is gross profit minus operating expenses. With 395 and 300, Initial
            // is 95.
            provider.SetCell<Montant>("Main.Resultats.Benefice exploitation.Initial", () =>
            {
                ICell bbInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice brut", "Initial");
                ICell frInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Frais exploitation", "Initial");
                return bbInitial.GetValue<Montant>() - frInitial.GetValue<Montant>();
            });
            // The Variation is derived from the gross-profit and expense Variation cells, in the
            // same way as the gross-profit Variation.
            provider.SetCell<Montant>("Main.Resultats.Benefice exploitation.Variation", () =>
            {
                ICell bbVariation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice brut", "Variation");
                ICell frVariation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Frais exploitation", "Variation");
                return bbVariation.GetValue<Montant>() - frVariation.GetValue<Montant>();
            });
            provider.SetCell<Montant>("Main.Resultats.Benefice exploitation.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice exploitation", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice exploitation", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            // The gains rows are dynamic. There is one row per sub-line of every Chiffrier line
            // under `Gains`, flattened with `SelectMany`. The provider subscribes to
            // `LignesChanged` so the rows can follow changes to those lines.
            provider.SetRow("Main.Resultats.Gains", () => Chiffrier.GetLignes(Gains).SelectMany(l => l.SousLignes), h => Chiffrier.Handler(Gains).LignesChanged += h, h => Chiffrier.Handler(Gains).LignesChanged -= h);
            // The per-row label wraps the formula from `TitreGainPerte` so that it is upper-cased
            // on each evaluation.
            provider.SetCell<string, ISousLigne>("Main.Resultats.Gains.Libelle", (l) =>
            {
                AppliedValueFormula<string> libelle = TitreGainPerte(l);
                return new AppliedValueFormula<string>(() => libelle().ToUpper());
            });
            // The method group `Comparatif2Formula` builds each row's Initial formula from its
            // sub-line.
            provider.SetCell<Montant, ISousLigne>("Main.Resultats.Gains.Initial", Chiffrier.Comparatif2Formula);
            // For each sub-line, the two cells are resolved once, when the row's formula is built.
            // The sub-line is part of their coordinates. The returned closure then adds them on
            // each read.
            provider.SetCell<Montant, ISousLigne>("Main.Resultats.Gains.Final", (sl) =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Gains", sl, "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Gains", sl, "Variation");
                return () => initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });

            // Impairment of goodwill reads its label and its amount from the same
            // `PerteValeurAcquisition` key.
            provider.SetCell<string>("Main.Resultats.Perte valeur ecarts acquisition.Libelle", () => Chiffrier.Libelle(PerteValeurAcquisition).ToUpper());
            provider.SetCell<Montant>("Main.Resultats.Perte valeur ecarts acquisition.Initial", () => Chiffrier.Comparatif2(PerteValeurAcquisition));
            provider.SetCell<Montant>("Main.Resultats.Perte valeur ecarts acquisition.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Perte valeur ecarts acquisition", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Perte valeur ecarts acquisition", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            provider.SetCell<Montant>("Main.Resultats.Autres produits.Initial", () => Chiffrier.Comparatif2(SectionAutresProduitsAgricole) + Chiffrier.Comparatif2(SectionAutresProduitsEntreprise));
            provider.SetCell<Montant>("Main.Resultats.Autres produits.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Autres produits", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Autres produits", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            // The rental result is income minus charges. With 8 000 and 6 500, Initial is 1 500.
            provider.SetCell<Montant>("Main.Resultats.Resultats location.Initial", () => Chiffrier.Comparatif2(ProduitsLocation) - Chiffrier.Comparatif2(ChargesLocation));
            provider.SetCell<Montant>("Main.Resultats.Resultats location.Variation");
            provider.SetCell<Montant>("Main.Resultats.Resultats location.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Resultats location", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Resultats location", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            // The pre-tax label depends only on the sign of the Initial pre-tax profit.
            provider.SetCell<string>("Main.Resultats.Benefice avant impots.Libelle", () => Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice avant impots", "Initial").GetValue<Montant>() < Montant.Zero ? "PERTE AVANT IMPÔTS SUR LES BÉNÉFICES" : "BÉNÉFICE AVANT IMPÔTS SUR LES BÉNÉFICES");
            // Pre-tax profit adds five parts, with the gains column combined through
            // `Montant.Aggregate` across all gains rows. With an operating profit of 95,
            // impairment 0, other income 10, rental 1 500 and gains 40, Initial is 1 645.
            provider.SetCell<Montant>("Main.Resultats.Benefice avant impots.Initial", () =>
            {
                ICell autreProduitInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Autres produits", "Initial");
                ICell resultatInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Resultats location", "Initial");
                ICell ecartAcInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Perte valeur ecarts acquisition", "Initial");
                ICell beneExploInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice exploitation", "Initial");
                ICell gainsInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Gains", "Initial");
                return beneExploInitial.GetValue<Montant>() + ecartAcInitial.GetValue<Montant>() + autreProduitInitial.GetValue<Montant>() + resultatInitial.GetValue<Montant>() + gainsInitial.GetValue<Montant>(Montant.Aggregate);
            });
            // The Variation column repeats the same five-part sum on the Variation cells, so Final
            // equals Initial plus the combined adjustments.
            provider.SetCell<Montant>("Main.Resultats.Benefice avant impots.Variation", () =>
            {
                ICell autreProduitVariation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Autres produits", "Variation");
                ICell resultatVariation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Resultats location", "Variation");
                ICell ecartAcVariation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Perte valeur ecarts acquisition", "Variation");
                ICell beneExploVariation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice exploitation", "Variation");
                ICell gainVariation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Gains", "Variation");
                return beneExploVariation.GetValue<Montant>() + ecartAcVariation.GetValue<Montant>() + autreProduitVariation.GetValue<Montant>() + resultatVariation.GetValue<Montant>() + gainVariation.GetValue<Montant>(Montant.Aggregate);
            });
            provider.SetCell<Montant>("Main.Resultats.Benefice avant impots.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice avant impots", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice avant impots", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            // Income tax adds the current and the deferred tax amounts.
            provider.SetCell<Montant>("Main.Resultats.Impot sur benefices.Initial", () => Chiffrier.Comparatif2(ImpotsExigibles) + Chiffrier.Comparatif2(ImpotsFuturs));
            provider.SetCell<Montant>("Main.Resultats.Impot sur benefices.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Impot sur benefices", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Impot sur benefices", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            provider.SetCell<string>("Main.Resultats.Benefice avant autres elements.Libelle", () => Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice avant autres elements", "Initial").GetValue<Montant>() < Montant.Zero ? "PERTE AVANT AUTRES ÉLÉMENTS" : "BÉNÉFICE AVANT AUTRES ÉLÉMENTS");
            provider.SetCell<Montant>("Main.Resultats.Benefice avant autres elements.Initial", () =>
            {
                ICell impotInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Impot sur benefices", "Initial");
                // The result is pre-tax profit minus income tax. With 1 645 and 300, Initial is 1
                // 345.
                return Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice avant impots", "Initial").GetValue<Montant>() - impotInitial.GetValue<Montant>();
            });
            provider.SetCell<Montant>("Main.Resultats.Benefice avant autres elements.Variation", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Impot sur benefices", "Variation");
                // The local named `initial` holds the Variation cell of Impot sur benefices. The
                // result is the pre-tax Variation minus that tax Variation.
                return Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice avant impots", "Variation").GetValue<Montant>() - initial.GetValue<Montant>();
            });
            provider.SetCell<Montant>("Main.Resultats.Benefice avant autres elements.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice avant autres elements", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice avant autres elements", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            // `QuotePartLibelle()` is called once, and the formula it returns is registered as the
            // label.
            provider.SetCell<string>("Main.Resultats.Quote part.Libelle", QuotePartLibelle());
            provider.SetCell<Montant>("Main.Resultats.Quote part.Initial", () => Chiffrier.Comparatif2(QuotePart));
            provider.SetCell<Montant>("Main.Resultats.Quote part.Variation");
            provider.SetCell<Montant>("Main.Resultats.Quote part.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Quote part", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Quote part", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });
            provider.SetCell<string>("Main.Resultats.Benefice net.Libelle", () => Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice net", "Initial").GetValue<Montant>() < Montant.Zero ? "PERTE NETTE" : "BÉNÉFICE NET");
            // Net income is profit before other items minus the quote part. The retained-earnings
            // Initial on the balance sheet reads this cell.
            provider.SetCell<Montant>("Main.Resultats.Benefice net.Initial", () =>
            {
                ICell quotePartInitial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Quote part", "Initial");
                // With 1 345 and a quote part of 45, the Initial net income is 1 300.
                return Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice avant autres elements", "Initial").GetValue<Montant>() - quotePartInitial.GetValue<Montant>();
            });
            // The Variation column follows the same subtraction, so a change entered in the Quote
            // part Variation flows through to the Final net income.
            provider.SetCell<Montant>("Main.Resultats.Benefice net.Variation", () =>
            {
                ICell quotePartVariation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Quote part", "Variation");
                return Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice avant autres elements", "Variation").GetValue<Montant>() - quotePartVariation.GetValue<Montant>();
            });
            provider.SetCell<Montant>("Main.Resultats.Benefice net.Final", () =>
            {
                ICell initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice net", "Initial");
                ICell variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice net", "Variation");
                return initial.GetValue<Montant>() + variation.GetValue<Montant>();
            });

            // One `Sequence` object, built on a `LetterSequenceValueProvider`, is shared by the
            // six sub-note builders. The order of the calls below is therefore the order in which
            // they draw from it, and reordering them changes what each sub-note receives.
            Sequence sequence = new Sequence(new LetterSequenceValueProvider(true));
            // Each builder receives the same `provider`, so its cells are registered alongside the
            // main note's cells.
            CreateSousNotePlacement(provider, sequence);
            CreateSousNoteImmobilisationCorporelles(provider, sequence);
            CreateSousNoteActifImpotFutur(provider, sequence);
            CreateSousNoteDettesLongTerme(provider, sequence);
            CreateSousNoteRapprochementBnrDebutPrecedent(provider, sequence);
            CreateSousNoteRapprochementBeneficeNet(provider, sequence);

        }
    }
}
