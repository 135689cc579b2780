/*
 * Builds the formulas for the net-income reconciliation sub-note of the accounting-framework
 * change note, and links that sub-note to the results lines it adjusts. A checkbox cell drives a
 * sequence item. The item's text prefixes the sub-note title and is what every RefNote cell cites,
 * and those cells re-evaluate on the item's TextChanged event. The prior-period net income is
 * shown as reported, the adjustment lines are combined, and the restated amount is the two added
 * together. Each adjustment is then copied into a Variation cell of the results section: the Impot
 * sur benefices, Cout des marchandises vendues and Frais exploitation lines have their sign
 * flipped. Each adjustment also gets a RefNote that cites the sub-note only when the amount is
 * nonzero and the sub-note is active.
 */
using System;
using System.Linq;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Documents.Sequences;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public partial class NC_ImpactChangementReferentielComptable
    {
        /// <summary>
        /// Wires every cell of the sub-note into provider. The formulas are lambdas, so cell values
        /// are read each time a formula is evaluated, not while this method runs. The sequence
        /// passed in owns the numbering, and the single item created from it is shared by the title
        /// and all RefNote cells below.
        /// </summary>
        private static void CreateSousNoteRapprochementBeneficeNet(FormulasProvider provider, Sequence sequence)
        {
            var sousNoteRapprochementBeneficeNetActivated = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note rapprochement benefice net", "Titre", "CheckBox");
            // Prior-period net income as first reported. Its sign picks between the profit and
            // loss wording in the title and both labels, and zero counts as a profit.
            var beneficeNetPrecedent = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice net", "Initial");
            // The item takes the checkbox value as its activation test and subscribes through the
            // checkbox's ValueChanged event. Its IsActivated and Text are what the later formulas
            // test and print.
            var sousNoteTitleSequenceItem = sequence.CreateItem(
                sousNoteRapprochementBeneficeNetActivated.GetValue<bool>,
                h => { sousNoteRapprochementBeneficeNetActivated.ValueChanged += h; },
                h => { sousNoteRapprochementBeneficeNetActivated.ValueChanged -= h; });

            // Only the sequence item's TextChanged is registered, so this title re-evaluates when
            // the numbering text changes. The date is the end of the prior period, upper-cased
            // like the rest of the title.
            provider.SetCell<string>("Main.Sous note rapprochement benefice net.Titre.Titre", new Value<string>
            {
                Method = () => sousNoteTitleSequenceItem.Text + ". RAPPROCHEMENT DU " + (beneficeNetPrecedent.GetValue<Montant>() >= Montant.Zero ? "BÉNÉFICE NET" : "PERTE NETTE") + " FIGURANT DANS LES ÉTATS FINANCIERS AU " + string.Format(new Commons.LongDateStringFormatter(), "{0:LDO}", Entreprise.Periodes.Precedent.Fin).ToUpper(),
                Register = h => sousNoteTitleSequenceItem.TextChanged += h,
                Unregister = h => sousNoteTitleSequenceItem.TextChanged -= h,
            });
            // Label for the as-reported amount: zero or positive gives "Bénéfice net", negative
            // gives "Perte nette", followed by the prior period's end date in the same long format
            // as the title.
            provider.SetCell<string>("Main.Sous note rapprochement benefice net.Benefice net debut precedent.Libelle", new Value<string>
            {
                Method = () => (beneficeNetPrecedent.GetValue<Montant>() >= Montant.Zero
                    ? "Bénéfice net"
                    : "Perte nette") + string.Format(new Commons.LongDateStringFormatter(), " au {0:LDO} selon les états financiers établis antérieurement", Entreprise.Periodes.Precedent.Fin),
            });
            // Shows the prior-period amount unchanged. The restated total further down starts from
            // this same cell.
            provider.SetCell<Montant>("Main.Sous note rapprochement benefice net.Benefice net debut precedent.Final", new Value<Montant>
            {
                Method = beneficeNetPrecedent.GetValue<Montant>,
            });

            // Handle on the Final column of the whole Variations group, read with
            // Montant.Aggregate to combine its lines into one amount.
            var variations = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note rapprochement benefice net.Variations", "Final");
            // The thirteen adjustment lines are registered here with no formula attached. Each one
            // is read back through its own handle below.
            provider.SetCell<Montant>("Main.Sous note rapprochement benefice net.Variations.Variation cmv 1.Final");
            provider.SetCell<Montant>("Main.Sous note rapprochement benefice net.Variations.Variation cmv 2.Final");
            provider.SetCell<Montant>("Main.Sous note rapprochement benefice net.Variations.Variation frais exploitation 1.Final");
            provider.SetCell<Montant>("Main.Sous note rapprochement benefice net.Variations.Variation frais exploitation 2.Final");
            provider.SetCell<Montant>("Main.Sous note rapprochement benefice net.Variations.Variation impots.Final");
            provider.SetCell<Montant>("Main.Sous note rapprochement benefice net.Variations.Variation autres produits.Final");
            provider.SetCell<Montant>("Main.Sous note rapprochement benefice net.Variations.Variation biens loues.Final");
            provider.SetCell<Montant>("Main.Sous note rapprochement benefice net.Variations.Variation immobilisations corporelles.Final");
            provider.SetCell<Montant>("Main.Sous note rapprochement benefice net.Variations.Variation actifs incorporels.Final");
            provider.SetCell<Montant>("Main.Sous note rapprochement benefice net.Variations.Variation autres elements actifs.Final");
            provider.SetCell<Montant>("Main.Sous note rapprochement benefice net.Variations.Variation materiel pour location.Final");
            provider.SetCell<Montant>("Main.Sous note rapprochement benefice net.Variations.Variation radiation dette.Final");
            provider.SetCell<Montant>("Main.Sous note rapprochement benefice net.Variations.Variation perte acquisition.Final");
            // Reads the same aggregate as the restated amount, so the total shown and the amount
            // added to net income always come from the same lines.
            provider.SetCell<Montant>("Main.Sous note rapprochement benefice net.Total variations.Final", new Value<Montant>
            {
                Method = () => variations.GetValue<Montant>(Montant.Aggregate),
            });

            // Same sign rule as the as-reported label, with the NCECF wording instead.
            provider.SetCell<string>("Main.Sous note rapprochement benefice net.Benefice net debut precedent NCECF.Libelle", new Value<string>
            {
                Method = () => (beneficeNetPrecedent.GetValue<Montant>() >= Montant.Zero
                    ? "Bénéfice net"
                    : "Perte nette") + string.Format(new Commons.LongDateStringFormatter(), " au {0:LDO} selon les NCECF", Entreprise.Periodes.Precedent.Fin),
            });
            // Restated amount is as-reported plus the combined adjustments. For example, 50 000
            // reported with adjustments totalling -3 000 gives 47 000. It recomputes the aggregate
            // rather than reading the Total variations cell.
            provider.SetCell<Montant>("Main.Sous note rapprochement benefice net.Benefice net debut precedent NCECF.Final", new Value<Montant>
            {
                Method = () => beneficeNetPrecedent.GetValue<Montant>() + variations.GetValue<Montant>(Montant.Aggregate),
            });

            // Individual handles on the adjustment lines, used to feed the results section. The
            // cmv and frais exploitation adjustments come in pairs that are added together below.
            var variationCmv1 = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note rapprochement benefice net.Variations", "Variation cmv 1", "Final");
            var variationCmv2 = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note rapprochement benefice net.Variations", "Variation cmv 2", "Final");
            var variationFrais1 = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note rapprochement benefice net.Variations", "Variation frais exploitation 1", "Final");
            var variationFrais2 = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note rapprochement benefice net.Variations", "Variation frais exploitation 2", "Final");
            var variationImpots = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note rapprochement benefice net.Variations", "Variation impots", "Final");
            var variationAutresProduits = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note rapprochement benefice net.Variations", "Variation autres produits", "Final");
            var variationCessionBiensLoues = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note rapprochement benefice net.Variations", "Variation biens loues", "Final");
            var variationCessionImmoCorpo = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note rapprochement benefice net.Variations", "Variation immobilisations corporelles", "Final");
            var variationCessionActifIncorpo = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note rapprochement benefice net.Variations", "Variation actifs incorporels", "Final");
            var variationCessionAutreElemActif = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note rapprochement benefice net.Variations", "Variation autres elements actifs", "Final");
            var variationCessionMaterielLoc = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note rapprochement benefice net.Variations", "Variation materiel pour location", "Final");
            var variationCessionRadiationDette = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note rapprochement benefice net.Variations", "Variation radiation dette", "Final");
            var variationPerteAcquisition = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Sous note rapprochement benefice net.Variations", "Variation perte acquisition", "Final");

            // Every RefNote below follows this pattern: the sequence item's text plus a period
            // when the related adjustment is nonzero and the sub-note is active, otherwise an
            // empty string.
            provider.SetCell<string>("Main.Resultats.Perte valeur ecarts acquisition.RefNote", new Value<string>
            {
                Method = () => variationPerteAcquisition.GetValue<Montant>() != Montant.Zero && sousNoteTitleSequenceItem.IsActivated ? sousNoteTitleSequenceItem.Text + "." : string.Empty,
                Register = h => sousNoteTitleSequenceItem.TextChanged += h,
                Unregister = h => sousNoteTitleSequenceItem.TextChanged -= h,
            });
            // Copied with its sign unchanged.
            provider.SetCell<Montant>("Main.Resultats.Perte valeur ecarts acquisition.Variation", new Value<Montant>
            {
                Method = variationPerteAcquisition.GetValue<Montant>
            });
            // Gains has sub-lines, so the applicator builds one formula per ISousLigne, choosing
            // the adjustment from the sub-line's NoLigne.
            provider.SetCell<string, ISousLigne>("Main.Resultats.Gains.RefNote", new ValueApplicator<string, ISousLigne>
            {
                Method = l =>
                {
                    // Default for any sub-line number the switch does not match.
                    Func<Montant> montant = () => Montant.Zero;
                    switch (l.NoLigne)
                    {
                        case "776000": montant = variationCessionBiensLoues.GetValue<Montant>; break;
                        case "777000": montant = variationCessionImmoCorpo.GetValue<Montant>; break;
                        case "778000": montant = variationCessionActifIncorpo.GetValue<Montant>; break;
                        case "779000": montant = variationCessionAutreElemActif.GetValue<Montant>; break;
                        case "780000": montant = variationCessionMaterielLoc.GetValue<Montant>; break;
                        case "781000": montant = variationCessionRadiationDette.GetValue<Montant>; break;
                    }
                    // The adjustment cell is chosen once, when the applicator runs for a given
                    // sub-line, and its amount is read each time the formula is evaluated. A
                    // sub-line number outside the six listed keeps Montant.Zero and so never
                    // gets a note reference.
                    return new AppliedValueFormula<string>(() => montant() != Montant.Zero && sousNoteTitleSequenceItem.IsActivated ? sousNoteTitleSequenceItem.Text + "." : string.Empty);
                },
                Register = h => sousNoteTitleSequenceItem.TextChanged += h,
                Unregister = h => sousNoteTitleSequenceItem.TextChanged -= h,
            });
            // Same six-way mapping as the RefNote applicator, but each case returns its formula
            // directly. Unmatched sub-lines show zero, and matched ones keep the adjustment's
            // sign.
            provider.SetCell<Montant, ISousLigne>("Main.Resultats.Gains.Variation", new ValueApplicator<Montant, ISousLigne>
            {
                Method = l =>
                {
                    var noLigne = l.NoLigne;
                    switch (noLigne)
                    {
                        case "776000": return new AppliedValueFormula<Montant>(() => variationCessionBiensLoues.GetValue<Montant>());
                        case "777000": return new AppliedValueFormula<Montant>(() => variationCessionImmoCorpo.GetValue<Montant>());
                        case "778000": return new AppliedValueFormula<Montant>(() => variationCessionActifIncorpo.GetValue<Montant>());
                        case "779000": return new AppliedValueFormula<Montant>(() => variationCessionAutreElemActif.GetValue<Montant>());
                        case "780000": return new AppliedValueFormula<Montant>(() => variationCessionMaterielLoc.GetValue<Montant>());
                        case "781000": return new AppliedValueFormula<Montant>(() => variationCessionRadiationDette.GetValue<Montant>());
                        default: return new AppliedValueFormula<Montant>(() => Montant.Zero);
                    }
                },
            });
            // Autres produits is cited when its single adjustment line is nonzero.
            provider.SetCell<string>("Main.Resultats.Autres produits.RefNote", new Value<string>
            {
                Method = () => variationAutresProduits.GetValue<Montant>() != Montant.Zero && sousNoteTitleSequenceItem.IsActivated ? sousNoteTitleSequenceItem.Text + "." : string.Empty,
                Register = h => sousNoteTitleSequenceItem.TextChanged += h,
                Unregister = h => sousNoteTitleSequenceItem.TextChanged -= h,
            });
            // Autres produits keeps its sign, unlike the tax, cmv and frais exploitation lines
            // below.
            provider.SetCell<Montant>("Main.Resultats.Autres produits.Variation", new Value<Montant>
            {
                Method = variationAutresProduits.GetValue<Montant>,
            });
            provider.SetCell<string>("Main.Resultats.Impot sur benefices.RefNote", new Value<string>
            {
                Method = () => variationImpots.GetValue<Montant>() != Montant.Zero && sousNoteTitleSequenceItem.IsActivated ? sousNoteTitleSequenceItem.Text + "." : string.Empty,
                Register = h => sousNoteTitleSequenceItem.TextChanged += h,
                Unregister = h => sousNoteTitleSequenceItem.TextChanged -= h,
            });
            // Sign flipped: an adjustment of 1 000 in the sub-note shows as -1 000 on this line.
            provider.SetCell<Montant>("Main.Resultats.Impot sur benefices.Variation", new Value<Montant>
            {
                Method = () => -1 * variationImpots.GetValue<Montant>(),
            });
            // Cites the sub-note when either of the two cmv adjustments is nonzero, even if they
            // cancel out.
            provider.SetCell<string>("Main.Resultats.Cout des marchandises vendues.RefNote", new Value<string>
            {
                Method = () => (variationCmv1.GetValue<Montant>() != Montant.Zero || variationCmv2.GetValue<Montant>() != Montant.Zero) && sousNoteTitleSequenceItem.IsActivated ? sousNoteTitleSequenceItem.Text + "." : string.Empty,
                Register = h => sousNoteTitleSequenceItem.TextChanged += h,
                Unregister = h => sousNoteTitleSequenceItem.TextChanged -= h,
            });
            // The pair is added, then negated. For example, 300 and 200 give -500, and 300 and
            // -300 give zero while the RefNote above still cites the sub-note.
            provider.SetCell<Montant>("Main.Resultats.Cout des marchandises vendues.Variation", new Value<Montant>
            {
                Method = () => -1 * (variationCmv1.GetValue<Montant>() + variationCmv2.GetValue<Montant>()),
            });
            // Same either-of-two test as the cmv RefNote, applied to the frais exploitation pair.
            provider.SetCell<string>("Main.Resultats.Frais exploitation.RefNote", new Value<string>
            {
                Method = () => (variationFrais1.GetValue<Montant>() != Montant.Zero || variationFrais2.GetValue<Montant>() != Montant.Zero) && sousNoteTitleSequenceItem.IsActivated ? sousNoteTitleSequenceItem.Text + "." : string.Empty,
                Register = h => sousNoteTitleSequenceItem.TextChanged += h,
                Unregister = h => sousNoteTitleSequenceItem.TextChanged -= h,
            });
            // Same sum-then-negate rule as the cmv line, applied to the frais exploitation pair.
            provider.SetCell<Montant>("Main.Resultats.Frais exploitation.Variation", new Value<Montant>
            {
                Method = () => -1 * (variationFrais1.GetValue<Montant>() + variationFrais2.GetValue<Montant>()),
            });
            // Net income cites the sub-note whenever it is active, whatever the adjustment
            // amounts.
            provider.SetCell<string>("Main.Resultats.Benefice net.RefNote", new Value<string>
            {
                Method = () => sousNoteTitleSequenceItem.IsActivated ? sousNoteTitleSequenceItem.Text + "." : string.Empty,
                Register = h => sousNoteTitleSequenceItem.TextChanged += h,
                Unregister = h => sousNoteTitleSequenceItem.TextChanged -= h,
            });
        }

        /// <summary>
        /// Each instance gets its own FormulasProvider, created before Initialize is called.
        /// </summary>
        public NC_ImpactChangementReferentielComptable()
        {
            provider = new FormulasProvider();
            Initialize();
        }

        /// <summary>
        /// The formula sets are static, so they are shared by every instance and assigned from
        /// outside. The sub-note method reads Etat and Entreprise through them, so these must be
        /// set before it runs.
        /// </summary>
        public static OrderFormulas Orders { get; set; }

        public static ZENBELIO.Core.Documents.Etats.Formulas.AnneesFormulas Annees { get; set; }

        public static ChiffrierFormulas Chiffrier { get; set; }

        /// <summary>
        /// Source of every GetCell handle in the sub-note method.
        /// </summary>
        public static EtatFormulas Etat { get; set; }

        /// <summary>
        /// Supplies the prior period whose end date appears in the title and both labels.
        /// </summary>
        public static EntrepriseFormulas Entreprise { get; set; }

        public static ProprietairesFormulas Proprietaires { get; set; }

        public static VisibilityFormulas Visibility { get; set; }
    }
}
