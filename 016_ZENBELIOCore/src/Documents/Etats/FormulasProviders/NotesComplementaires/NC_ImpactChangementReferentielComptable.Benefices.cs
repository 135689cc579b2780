/*
 * Computes the result section of the note on the impact of a change in accounting framework. Each
 * line in "Main.Resultats" has an Initial, a Variation and a Final column. Final is always Initial
 * plus Variation. Derived lines chain by subtraction: pre-tax profit minus tax gives the amount
 * before other items, and that minus the quote part gives net profit. The formulas read the cells
 * of earlier lines from Etat instead of calling each other, so each result is only as current as
 * the cells it reads. Small helpers wire activation cells to change handlers and compute figures
 * from cells passed in by the caller.
 */
using System;
using System.Linq;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    public partial class NC_ImpactChangementReferentielComptable
    {
        /// <summary>
        /// Adds the Variation cells of five lines. Only the Gains cell is read with
        /// Montant.Aggregate; the other four use plain GetValue. Example: operating 100, impairment
        /// -20, other income 5, rental 15 and gains 10 give 110.
        /// </summary>
        private static Montant BeneficeAvantImpotsVariation()
        {
            var autresProduits = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Autres produits", "Variation");
            var resultatsLocation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Resultats location", "Variation");
            var perteValeur = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Perte valeur ecarts acquisition", "Variation");
            var beneficeExploitation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice exploitation", "Variation");
            var gains = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Gains", "Variation");
            return beneficeExploitation.GetValue<Montant>() + perteValeur.GetValue<Montant>() + autresProduits.GetValue<Montant>() + resultatsLocation.GetValue<Montant>() + gains.GetValue<Montant>(Montant.Aggregate);
        }

        /// <summary>
        /// Final equals Initial plus Variation of the same line, for example 500 + 110 = 610. The
        /// same pattern repeats below for tax, before other items, quote part and net profit.
        /// </summary>
        private static Montant BeneficeAvantImpotsFinal()
        {
            var initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice avant impots", "Initial");
            var variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice avant impots", "Variation");
            return initial.GetValue<Montant>() + variation.GetValue<Montant>();
        }

        /// <summary>
        /// The comparative tax figure is the sum of the Comparatif2 results for the current tax
        /// line set and the deferred tax line set.
        /// </summary>
        private static Montant ImpotSurBeneficesComparatif()
        {
            return Chiffrier.Comparatif2(ImpotsExigibles) + Chiffrier.Comparatif2(ImpotsFuturs);
        }

        private static Montant ImpotSurBeneficesFinal()
        {
            var initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Impot sur benefices", "Initial");
            var variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Impot sur benefices", "Variation");
            return initial.GetValue<Montant>() + variation.GetValue<Montant>();
        }

        /// <summary>
        /// The label depends only on the Initial column. The test is strictly less than zero, so a
        /// zero amount keeps the profit wording.
        /// </summary>
        private static string TitreBeneficeAvantAutresElements()
        {
            return Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice avant autres elements", "Initial").GetValue<Montant>() < Montant.Zero ? "PERTE AVANT AUTRES ÉLÉMENTS" : "BÉNÉFICE AVANT AUTRES ÉLÉMENTS";
        }

        /// <summary>
        /// Subtracts the initial tax from the initial pre-tax profit, for example 500 - 120 = 380.
        /// </summary>
        private static Montant BeneficeAvantAutresElementsInitial()
        {
            var impot = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Impot sur benefices", "Initial");
            return Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice avant impots", "Initial").GetValue<Montant>() - impot.GetValue<Montant>();
        }

        /// <summary>
        /// Applies the same subtraction to the Variation cells, so this line's Variation is built
        /// in the same way as its Initial.
        /// </summary>
        private static Montant BeneficeAvantAutresElementsVariation()
        {
            var impot = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Impot sur benefices", "Variation");
            return Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice avant impots", "Variation").GetValue<Montant>() - impot.GetValue<Montant>();
        }

        private static Montant BeneficeAvantAutresElementsFinal()
        {
            var initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice avant autres elements", "Initial");
            var variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice avant autres elements", "Variation");
            return initial.GetValue<Montant>() + variation.GetValue<Montant>();
        }

        private static Montant QuotePartComparatif()
        {
            return Chiffrier.Comparatif2(QuotePart);
        }

        private static Montant QuotePartFinal()
        {
            var initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Quote part", "Initial");
            var variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Quote part", "Variation");
            return initial.GetValue<Montant>() + variation.GetValue<Montant>();
        }

        /// <summary>
        /// As with the earlier title, only a negative Initial net amount switches the label to the
        /// loss wording.
        /// </summary>
        private static string TitreBeneficeNet()
        {
            return Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice net", "Initial").GetValue<Montant>() < Montant.Zero ? "PERTE NETTE" : "BÉNÉFICE NET";
        }

        /// <summary>
        /// Net profit is the amount before other items minus the quote part, for example 380 - 80 =
        /// 300.
        /// </summary>
        private static Montant BeneficeNetInitial()
        {
            var quotePart = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Quote part", "Initial");
            return Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice avant autres elements", "Initial").GetValue<Montant>() - quotePart.GetValue<Montant>();
        }

        private static Montant BeneficeNetVariation()
        {
            var quotePart = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Quote part", "Variation");
            return Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice avant autres elements", "Variation").GetValue<Montant>() - quotePart.GetValue<Montant>();
        }

        private static Montant BeneficeNetFinal()
        {
            var initial = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice net", "Initial");
            var variation = Etat.GetCell(NoteTypes.NC_Impact_Changement_Referentiel_Comptable, "Main.Resultats", "Benefice net", "Variation");
            return initial.GetValue<Montant>() + variation.GetValue<Montant>();
        }

        /// <summary>
        /// The activation helpers read the boolean value of a cell and attach or detach a
        /// ValueChanged handler. Removal with -= only takes effect for the same delegate that was
        /// added, so callers must pass the same handler to both methods.
        /// </summary>
        private static bool EstActive(ICell activated)
        {
            return activated.GetValue<bool>();
        }

        private static void AjouterActivation(ICell activated, EventHandler handler)
        {
            activated.ValueChanged += handler;
        }

        private static void RetirerActivation(ICell activated, EventHandler handler)
        {
            activated.ValueChanged -= handler;
        }

        /// <summary>
        /// Gives the Final figure for any Initial and Variation pair of cells supplied by the
        /// caller.
        /// </summary>
        private static Montant SommeFinale(ICell initial, ICell variation)
        {
            return initial.GetValue<Montant>() + variation.GetValue<Montant>();
        }

        private static Montant Agrege(ICell cell)
        {
            return cell.GetValue<Montant>(Montant.Aggregate);
        }

        /// <summary>
        /// Only a Societe_Capital_Action gets a non-zero amount. It is the comparative of the
        /// BeneficeNonRepartisLignes lines plus the initial net profit. Every other entity type
        /// returns Montant.Zero without reading the cell.
        /// </summary>
        private static Montant BeneficesNonRepartisInitial(ICell resultatBeneficeNetInitial)
        {
            return Entreprise.EntiteJuridique == EntiteJuridique.Societe_Capital_Action ? Chiffrier.Comparatif2(true, new string[] { BeneficeNonRepartisLignes }) + resultatBeneficeNetInitial.GetValue<Montant>() : Montant.Zero;
        }

        /// <summary>
        /// Only the first cell is read through Montant.Aggregate; the second is added as its plain
        /// value.
        /// </summary>
        private static Montant SommeAgregee(ICell capitauxPropres, ICell capitauxPropresAutres)
        {
            return capitauxPropres.GetValue<Montant>(Montant.Aggregate) + capitauxPropresAutres.GetValue<Montant>();
        }

        /// <summary>
        /// The parameterless ToUpper converts the title using the current culture's casing rules.
        /// </summary>
        private static string TitreMajuscules(ICell titreChiffreAffaire)
        {
            return titreChiffreAffaire.GetValue<string>().ToUpper();
        }
    }
}
