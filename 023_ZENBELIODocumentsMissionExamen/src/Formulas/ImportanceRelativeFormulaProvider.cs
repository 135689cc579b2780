/*
 * Registers the formulas of a relative-importance worksheet on a FormulasProvider. The Reel and
 * Precedent amounts of the quantitative factors are pulled from Bilan and Resultat cells of Etat,
 * and after-tax and normalised profit are derived from them. Each element's possible threshold is
 * a constant factor times its Courant amount, and three of those thresholds are averaged. The
 * constructor builds the provider and runs Initialize at once, so the static Etat and Form must be
 * assigned before any instance exists, while Entreprise is only read when the Entite and Periode
 * formulas run. Courant amounts have no formula and are filled from Reel by CopyValues.
 */
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Documents.MissionExamen.Formulas
{
    public class ImportanceRelativeFormulaProvider : IMissionExamenFormulasProvider
    {
        /// <summary>
        /// Holds every formula registered by Initialize; it is created once per instance and both
        /// FormulasProvider properties hand out this same object.
        /// </summary>
        private readonly global::ZENBELIO.Documents.Etats.Formules.FormulasProvider provider;

        /// <summary>
        /// Shared by all instances and read during construction, when Initialize looks up Bilan and
        /// Resultat cells through it. Assigning a different value afterwards does not affect an
        /// existing instance, because the formulas keep the ICell handles they captured.
        /// </summary>
        public static global::ZENBELIO.Core.Documents.Etats.Formulas.EtatFormulas Etat { get; set; }

        /// <summary>
        /// Dereferenced only inside the Entite and Periode formulas, so it must be set before those
        /// cells are evaluated; a null value fails at evaluation, not at construction.
        /// </summary>
        public static global::ZENBELIO.Core.Documents.Etats.Formulas.EntrepriseFormulas Entreprise { get; set; }

        /// <summary>
        /// Static and used both at construction, to resolve worksheet cell handles that the
        /// formulas keep, and by CopyValues on every call.
        /// </summary>
        public static FormFormulas Form { get; set; }

        public global::ZENBELIO.Documents.Etats.Formules.FormulasProvider FormulasProvider
        {
            get
            {
                return provider;
            }
        }

        /// <summary>
        /// Explicit interface implementation returning the same provider as the public property, so
        /// callers through either path see one formula set.
        /// </summary>
        global::ZENBELIO.Documents.Etats.Formules.FormulasProvider IMissionExamenFormulasProvider.FormulasProvider
        {
            get
            {
                return provider;
            }
        }

        /// <summary>
        /// Unconditionally true, so callers going through the interface are always allowed to
        /// invoke CopyValues.
        /// </summary>
        public bool CanCopyValues
        {
            get
            {
                return true;
            }
        }



        /// <summary>
        /// Copies the seven Reel amounts of the quantitative factors into their Courant cells. All
        /// seven reads happen before any write, so each value is taken as it stands before the
        /// Courant column changes. Ajustements, Seuil and normalised rows are not copied. Example:
        /// if Actif Reel reads 2,500,000, Actif Courant becomes 2,500,000, which then feeds the
        /// Actif threshold formula.
        /// </summary>
        public void CopyValues()
        {
            Montant actifImpotCourant = Form.GetCell(FormTypes.ImportanceRelative, "main.Facteurs quantitatifs", "Actif", "Reel").GetValue<Montant>();
            Montant passifImpotCourant = Form.GetCell(FormTypes.ImportanceRelative, "main.Facteurs quantitatifs", "Passif", "Reel").GetValue<Montant>();
            Montant capitauxProrpesImpotCourant = Form.GetCell(FormTypes.ImportanceRelative, "main.Facteurs quantitatifs", "Capitaux propres", "Reel").GetValue<Montant>();
            Montant chiffreAffireImpotCourant = Form.GetCell(FormTypes.ImportanceRelative, "main.Facteurs quantitatifs", "Chiffre affaire", "Reel").GetValue<Montant>();
            Montant beneficeBrutImpotCourant = Form.GetCell(FormTypes.ImportanceRelative, "main.Facteurs quantitatifs", "Benefice brut", "Reel").GetValue<Montant>();
            Montant chargesImpotCourant = Form.GetCell(FormTypes.ImportanceRelative, "main.Facteurs quantitatifs", "Charges", "Reel").GetValue<Montant>();
            // The after-tax Reel value is itself computed by a formula from pre-tax profit, so
            // this reads a derived amount rather than a Resultat cell.
            Montant beneficeApresImpotCourant = Form.GetCell(FormTypes.ImportanceRelative, "main.Facteurs quantitatifs", "Benefice apres impots", "Reel").GetValue<Montant>();

            Form.SetCellValue<Montant>(FormTypes.ImportanceRelative, "main.Facteurs quantitatifs", "Actif", "Courant", actifImpotCourant);
            Form.SetCellValue<Montant>(FormTypes.ImportanceRelative, "main.Facteurs quantitatifs", "Passif", "Courant", passifImpotCourant);
            Form.SetCellValue<Montant>(FormTypes.ImportanceRelative, "main.Facteurs quantitatifs", "Capitaux propres", "Courant", capitauxProrpesImpotCourant);
            Form.SetCellValue<Montant>(FormTypes.ImportanceRelative, "main.Facteurs quantitatifs", "Chiffre affaire", "Courant", chiffreAffireImpotCourant);
            Form.SetCellValue<Montant>(FormTypes.ImportanceRelative, "main.Facteurs quantitatifs", "Benefice brut", "Courant", beneficeBrutImpotCourant);
            Form.SetCellValue<Montant>(FormTypes.ImportanceRelative, "main.Facteurs quantitatifs", "Charges", "Courant", chargesImpotCourant);
            // Courant after-tax profit has no formula of its own, so this copy is what reaches the
            // estimatif Courant and then the normalised Courant total.
            Form.SetCellValue<Montant>(FormTypes.ImportanceRelative, "main.Facteurs quantitatifs", "Benefice apres impots", "Courant", beneficeApresImpotCourant);
        }

        /// <summary>
        /// Registration happens entirely inside the constructor, so Etat and Form are dereferenced
        /// here and a null one throws during construction.
        /// </summary>
        public ImportanceRelativeFormulaProvider()
        {
            provider = new global::ZENBELIO.Documents.Etats.Formules.FormulasProvider();
            Initialize();
        }

        /// <summary>
        /// Registers every cell path on the provider. Each formula is a delegate that runs when the
        /// cell is evaluated, while the ICell handles it uses are looked up once here and kept by
        /// the closures.
        /// </summary>
        private void Initialize()
        {

            // Pre-processing
            provider.SetCell("main.Taux impot.Value", new Value<Pourcentage>(new AppliedValueFormula<Pourcentage>(() =>
            {
                // Constant tax rate. The after-tax formulas do not use this literal directly: they
                // read the form's Taux impot cell.
                return (Pourcentage)0.18;
            })));

            provider.SetCell("main.Entite.Value", new Value<string>(new AppliedValueFormula<string>(() =>
            {
                return Entreprise.RaisonSociale;
            })));

            provider.SetCell("main.Periode.Value", new Value<string>(new AppliedValueFormula<string>(() =>
            {
                // Only the end date of the current period is shown, formatted by
                // ToShortDateString, so the text follows the current culture's short date pattern.
                return Entreprise.Periodes.Courant.Fin.ToShortDateString();
            })));

            // Passing the GetValue method group means the Bilan cell is read each time the Reel
            // formula runs, not copied now. Bilan Courant feeds Reel, Bilan Precedent feeds
            // Precedent, and Courant gets no formula.
            ICell totalActif = Etat.GetCell(EtatTypes.Bilan, "main", "Total Actif", "Courant");
            ICell totalActifPrecedent = Etat.GetCell(EtatTypes.Bilan, "main", "Total Actif", "Precedent");
            provider.SetCell("main.Facteurs quantitatifs.Actif.Reel", new Value<Montant>(new AppliedValueFormula<Montant>(totalActif.GetValue<Montant>)));
            provider.SetCell("main.Facteurs quantitatifs.Actif.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(totalActifPrecedent.GetValue<Montant>)));
            // Registered without a formula; CopyValues writes the Reel amount into it.
            provider.SetCell<Montant>("main.Facteurs quantitatifs.Actif.Courant");

            // The Passif row mirrors the Bilan line Sous total passif LT, with the same
            // Courant-to-Reel and Precedent-to-Precedent pairing.
            ICell totalPassif = Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif LT", "Courant");
            ICell totalPassifPrecedent = Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif LT", "Precedent");
            provider.SetCell("main.Facteurs quantitatifs.Passif.Reel", new Value<Montant>(new AppliedValueFormula<Montant>(totalPassif.GetValue<Montant>)));
            provider.SetCell("main.Facteurs quantitatifs.Passif.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(totalPassifPrecedent.GetValue<Montant>)));
            provider.SetCell<Montant>("main.Facteurs quantitatifs.Passif.Courant");

            // Capitaux propres mirrors the Bilan line Sous total capitaux in the same way.
            ICell totalCapitaux = Etat.GetCell(EtatTypes.Bilan, "main", "Sous total capitaux", "Courant");
            ICell totalCapitauxPrecedent = Etat.GetCell(EtatTypes.Bilan, "main", "Sous total capitaux", "Precedent");
            provider.SetCell("main.Facteurs quantitatifs.Capitaux propres.Reel", new Value<Montant>(new AppliedValueFormula<Montant>(totalCapitaux.GetValue<Montant>)));
            provider.SetCell("main.Facteurs quantitatifs.Capitaux propres.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(totalCapitauxPrecedent.GetValue<Montant>)));
            provider.SetCell<Montant>("main.Facteurs quantitatifs.Capitaux propres.Courant");

            // From here the source cells come from the Resultat statement rather than the Bilan.
            ICell chiffreAffaire = Etat.GetCell(EtatTypes.Resultat, "main", "Chiffre d'affaires", "Courant");
            ICell chiffreAffairePrecedent = Etat.GetCell(EtatTypes.Resultat, "main", "Chiffre d'affaires", "Precedent");
            provider.SetCell("main.Facteurs quantitatifs.Chiffre affaire.Reel", new Value<Montant>(new AppliedValueFormula<Montant>(chiffreAffaire.GetValue<Montant>)));
            provider.SetCell("main.Facteurs quantitatifs.Chiffre affaire.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(chiffreAffairePrecedent.GetValue<Montant>)));
            provider.SetCell<Montant>("main.Facteurs quantitatifs.Chiffre affaire.Courant");

            ICell beneficeBrut = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice brut", "Courant");
            ICell beneficeBrutPrecedent = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice brut", "Precedent");
            // Pre-tax profit handles are fetched here, but only the after-tax formulas further
            // down use them; no worksheet row copies them directly.
            ICell beneficeAvantImpotsCourant = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice avant impots", "Courant");
            ICell beneficeAvantImpotsPrecedent = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice avant impots", "Precedent");
            provider.SetCell("main.Facteurs quantitatifs.Benefice brut.Reel", new Value<Montant>(new AppliedValueFormula<Montant>(beneficeBrut.GetValue<Montant>)));
            provider.SetCell("main.Facteurs quantitatifs.Benefice brut.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(beneficeBrutPrecedent.GetValue<Montant>)));
            provider.SetCell<Montant>("main.Facteurs quantitatifs.Benefice brut.Courant");

            // Charges mirrors the Resultat line Sous total frais.
            ICell totalCharges = Etat.GetCell(EtatTypes.Resultat, "main", "Sous total frais", "Courant");
            ICell totalChargesPrecedent = Etat.GetCell(EtatTypes.Resultat, "main", "Sous total frais", "Precedent");
            provider.SetCell("main.Facteurs quantitatifs.Charges.Reel", new Value<Montant>(new AppliedValueFormula<Montant>(totalCharges.GetValue<Montant>)));
            provider.SetCell("main.Facteurs quantitatifs.Charges.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(totalChargesPrecedent.GetValue<Montant>)));
            provider.SetCell<Montant>("main.Facteurs quantitatifs.Charges.Courant");

            // Calculs

            // IR
            provider.SetCell<Montant>("main.Facteurs quantitatifs.Seuil importance relative.Courant");
            // Neither Seuil importance relative column gets a formula; nothing in this class
            // computes them.
            provider.SetCell<Montant>("main.Facteurs quantitatifs.Seuil importance relative.Precedent");

            // Benefice apres impots
            ICell tauxImpot = Form.GetCell(FormTypes.ImportanceRelative, "main", "Taux impot", "Value");
            // A negative pre-tax amount is returned unchanged, so a loss carries into the
            // after-tax figure with no tax effect. Otherwise the amount is scaled by 100 minus the
            // rate read from the Taux impot cell at evaluation time. Example: a pre-tax loss of
            // -40,000 gives -40,000.
            provider.SetCell<Montant>("main.Facteurs quantitatifs.Benefice apres impots.Reel", new Value<Montant>(new AppliedValueFormula<Montant>(() =>
            {
                var montant = beneficeAvantImpotsCourant.GetValue<Montant>();
                if (montant < 0)
                {
                    return montant;
                }

                return ((Pourcentage)100 - tauxImpot.GetValue<Pourcentage>()) * montant.Value;
            })));

            // Same rule for the previous period's pre-tax profit, and it uses the same Taux impot
            // cell, so both periods use the one rate.
            provider.SetCell<Montant>("main.Facteurs quantitatifs.Benefice apres impots.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(() =>
            {
                var montant = beneficeAvantImpotsPrecedent.GetValue<Montant>();
                if (montant < 0)
                {
                    return montant;
                }

                return ((Pourcentage)100 - tauxImpot.GetValue<Pourcentage>()) * montant.Value;
            })));

            // No formula: CopyValues fills this Courant cell from the Reel after-tax value.
            provider.SetCell<Montant>("main.Facteurs quantitatifs.Benefice apres impots.Courant");

            // Benefice apres impots estimatif
            ICell beneficeApresImpotReel = Form.GetCell(FormTypes.ImportanceRelative, "main.Facteurs quantitatifs", "Benefice apres impots", "Reel");
            ICell beneficeApresImpotCourant = Form.GetCell(FormTypes.ImportanceRelative, "main.Facteurs quantitatifs", "Benefice apres impots", "Courant");
            ICell beneficeApresImpotPrecedent = Form.GetCell(FormTypes.ImportanceRelative, "main.Facteurs quantitatifs", "Benefice apres impots", "Precedent");
            // Each estimatif column mirrors the matching Benefice apres impots column through the
            // form cell, so it changes whenever that source changes.
            provider.SetCell<Montant>("main.Facteurs quantitatifs.Benefice apres impots estimatif.Reel", new Value<Montant>(new AppliedValueFormula<Montant>(beneficeApresImpotReel.GetValue<Montant>)));
            provider.SetCell<Montant>("main.Facteurs quantitatifs.Benefice apres impots estimatif.Courant", new Value<Montant>(new AppliedValueFormula<Montant>(beneficeApresImpotCourant.GetValue<Montant>)));
            provider.SetCell<Montant>("main.Facteurs quantitatifs.Benefice apres impots estimatif.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(beneficeApresImpotPrecedent.GetValue<Montant>)));
            // Handles to the estimatif cells registered just above; the normalised sums below read
            // them.
            ICell beneficeApresImpotEstimatifReel = Form.GetCell(FormTypes.ImportanceRelative, "main.Facteurs quantitatifs", "Benefice apres impots estimatif", "Reel");
            ICell beneficeApresImpotEstimatifCourant = Form.GetCell(FormTypes.ImportanceRelative, "main.Facteurs quantitatifs", "Benefice apres impots estimatif", "Courant");
            ICell beneficeApresImpotsEstimatifPrecedent = Form.GetCell(FormTypes.ImportanceRelative, "main.Facteurs quantitatifs", "Benefice apres impots estimatif", "Precedent");

            // Ajustement
            ICell ajustementReel = Form.GetCell(FormTypes.ImportanceRelative, "main.Facteurs quantitatifs", "Ajustements elements non recurrents", "Reel");
            ICell ajustementCourant = Form.GetCell(FormTypes.ImportanceRelative, "main.Facteurs quantitatifs", "Ajustements elements non recurrents", "Courant");
            ICell ajustementPrecedent = Form.GetCell(FormTypes.ImportanceRelative, "main.Facteurs quantitatifs", "Ajustements elements non recurrents", "Precedent");
            ICell ajustementAutreReel = Form.GetCell(FormTypes.ImportanceRelative, "main.Facteurs quantitatifs", "Ajustements autre", "Reel");
            ICell ajustementAutreCourant = Form.GetCell(FormTypes.ImportanceRelative, "main.Facteurs quantitatifs", "Ajustements autre", "Courant");
            ICell ajustementAutrePrecedent = Form.GetCell(FormTypes.ImportanceRelative, "main.Facteurs quantitatifs", "Ajustements autre", "Precedent");

            provider.SetCell<Montant>("main.Facteurs quantitatifs.Ajustements elements non recurrents.Reel");
            provider.SetCell<Montant>("main.Facteurs quantitatifs.Ajustements autre.Reel");

            provider.SetCell<Montant>("main.Facteurs quantitatifs.Ajustements elements non recurrents.Courant");
            provider.SetCell<Montant>("main.Facteurs quantitatifs.Ajustements autre.Courant");

            provider.SetCell<Montant>("main.Facteurs quantitatifs.Ajustements elements non recurrents.Precedent");
            provider.SetCell<Montant>("main.Facteurs quantitatifs.Ajustements autre.Precedent");

            // Normalised profit is estimatif plus both adjustments in the same column. Example:
            // estimatif 100,000, a non-recurrent adjustment of 5,000 and another adjustment of
            // -2,000 give 103,000.
            provider.SetCell<Montant>("main.Facteurs quantitatifs.Benefice apres impots normalise.Reel", new Value<Montant>(new AppliedValueFormula<Montant>(() =>
            {
                return beneficeApresImpotEstimatifReel.GetValue<Montant>() + ajustementReel.GetValue<Montant>() + ajustementAutreReel.GetValue<Montant>();
            })));

            // Same sum for Courant. This is the only normalised column that the element thresholds
            // read.
            provider.SetCell<Montant>("main.Facteurs quantitatifs.Benefice apres impots normalise.Courant", new Value<Montant>(new AppliedValueFormula<Montant>(() =>
            {
                return beneficeApresImpotEstimatifCourant.GetValue<Montant>() + ajustementCourant.GetValue<Montant>() + ajustementAutreCourant.GetValue<Montant>();
            })));


            // Same sum for Precedent, built from the previous-period estimatif and adjustment
            // cells.
            provider.SetCell<Montant>("main.Facteurs quantitatifs.Benefice apres impots normalise.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(() =>
            {
                return beneficeApresImpotsEstimatifPrecedent.GetValue<Montant>() + ajustementPrecedent.GetValue<Montant>() + ajustementAutrePrecedent.GetValue<Montant>();
            })));


            // Importance relative possible elements  
            ICell facteursQuantitatifsBeneficeApresImpotsNormaliseCourant = Form.GetCell(FormTypes.ImportanceRelative, "main.Facteurs quantitatifs", "Benefice apres impots normalise", "Courant");
            ICell facteurBeneficeApresImpotsNormalise = Form.GetCell(FormTypes.ImportanceRelative, "main.Elements", "Benefice apres impots normalise", "Facteur");
            ICell facteursQuantitatifsActifCourant = Form.GetCell(FormTypes.ImportanceRelative, "main.Facteurs quantitatifs", "Actif", "Courant");
            ICell facteurActif = Form.GetCell(FormTypes.ImportanceRelative, "main.Elements", "Actif", "Facteur");
            ICell facteursQuantitatifsCapitauxPropresCourant = Form.GetCell(FormTypes.ImportanceRelative, "main.Facteurs quantitatifs", "Capitaux propres", "Courant");
            ICell facteurCapitauxPropres = Form.GetCell(FormTypes.ImportanceRelative, "main.Elements", "Capitaux propres", "Facteur");
            ICell facteursQuantitatifsChiffreAffaireCourant = Form.GetCell(FormTypes.ImportanceRelative, "main.Facteurs quantitatifs", "Chiffre affaire", "Courant");
            ICell facteurChiffreAffaire = Form.GetCell(FormTypes.ImportanceRelative, "main.Elements", "Chiffre affaire", "Facteur");
            ICell facteursQuantitatifsBeneficeBrut = Form.GetCell(FormTypes.ImportanceRelative, "main.Facteurs quantitatifs", "Benefice brut", "Courant");
            ICell facteurBeneficeBrute = Form.GetCell(FormTypes.ImportanceRelative, "main.Elements", "Benefice brut", "Facteur");

            // Constant factors: 0.05 for normalised after-tax profit, gross profit and Autre; 0.01
            // for Actif and Capitaux propres; 0.02 for Chiffre affaire. The threshold formulas
            // read them back through the Facteur cell handles above, not from these literals.
            provider.SetCell<Pourcentage>("main.Elements.Benefice apres impots normalise.Facteur", new Value<Pourcentage>(new AppliedValueFormula<Pourcentage>(() =>
            {
                return (Pourcentage)0.05;
            })));
            provider.SetCell<Pourcentage>("main.Elements.Actif.Facteur", new Value<Pourcentage>(new AppliedValueFormula<Pourcentage>(() =>
            {
                return (Pourcentage)0.01;
            })));
            provider.SetCell<Pourcentage>("main.Elements.Capitaux propres.Facteur", new Value<Pourcentage>(new AppliedValueFormula<Pourcentage>(() =>
            {
                return (Pourcentage)0.01;
            })));
            provider.SetCell<Pourcentage>("main.Elements.Chiffre affaire.Facteur", new Value<Pourcentage>(new AppliedValueFormula<Pourcentage>(() =>
            {
                return (Pourcentage)0.02;
            })));
            provider.SetCell<Pourcentage>("main.Elements.Benefice brut.Facteur", new Value<Pourcentage>(new AppliedValueFormula<Pourcentage>(() =>
            {
                return (Pourcentage)0.05;
            })));
            provider.SetCell<Pourcentage>("main.Elements.Autre.Facteur", new Value<Pourcentage>(new AppliedValueFormula<Pourcentage>(() =>
            {
                return (Pourcentage)0.05;
            })));

            // Possible threshold is the Facteur times the Value of the Courant amount. Both are
            // read at evaluation time, so a change to either one flows through.
            provider.SetCell<Montant>("main.Elements.Benefice apres impots normalise.ImportanceRelativePossible", new Value<Montant>(new AppliedValueFormula<Montant>(() =>
            {
                return facteurBeneficeApresImpotsNormalise.GetValue<Pourcentage>() * facteursQuantitatifsBeneficeApresImpotsNormaliseCourant.GetValue<Montant>().Value;
            })));

            // Same product for Actif, scaling the Actif Courant amount that CopyValues fills from
            // the Bilan total.
            provider.SetCell<Montant>("main.Elements.Actif.ImportanceRelativePossible", new Value<Montant>(new AppliedValueFormula<Montant>(() =>
            {
                return facteurActif.GetValue<Pourcentage>() * facteursQuantitatifsActifCourant.GetValue<Montant>().Value;
            })));

            provider.SetCell<Montant>("main.Elements.Capitaux propres.ImportanceRelativePossible", new Value<Montant>(new AppliedValueFormula<Montant>(() =>
            {
                return facteurCapitauxPropres.GetValue<Pourcentage>() * facteursQuantitatifsCapitauxPropresCourant.GetValue<Montant>().Value;
            })));

            provider.SetCell<Montant>("main.Elements.Chiffre affaire.ImportanceRelativePossible", new Value<Montant>(new AppliedValueFormula<Montant>(() =>
            {
                return facteurChiffreAffaire.GetValue<Pourcentage>() * facteursQuantitatifsChiffreAffaireCourant.GetValue<Montant>().Value;
            })));

            provider.SetCell<Montant>("main.Elements.Benefice brut.ImportanceRelativePossible", new Value<Montant>(new AppliedValueFormula<Montant>(() =>
            {
                return facteurBeneficeBrute.GetValue<Pourcentage>() * facteursQuantitatifsBeneficeBrut.GetValue<Montant>().Value;
            })));

            // Autre has a factor but no amount to scale, so its possible threshold is registered
            // without a formula.
            provider.SetCell<Montant>("main.Elements.Autre.ImportanceRelativePossible");

            // Only three elements feed the average: normalised after-tax profit, Actif and Chiffre
            // affaire. Capitaux propres, Benefice brut and Autre are registered but left out.
            ICell elementsBeneficeApresImpotsIRP = Form.GetCell(FormTypes.ImportanceRelative, "main.Elements", "Benefice apres impots normalise", "ImportanceRelativePossible");
            ICell elementsActifIRP = Form.GetCell(FormTypes.ImportanceRelative, "main.Elements", "Actif", "ImportanceRelativePossible");
            ICell elementsChiffreAffaireIRP = Form.GetCell(FormTypes.ImportanceRelative, "main.Elements", "Chiffre affaire", "ImportanceRelativePossible");
            // Plain arithmetic mean with a fixed divisor of 3, so a zero element still counts.
            // Example: 30,000, 20,000 and 40,000 give 30,000, while 30,000, 0 and 30,000 give
            // 20,000.
            provider.SetCell<Montant>("main.Elements.Moyenne.Value", new Value<Montant>(new AppliedValueFormula<Montant>(() =>
            {
                return (elementsBeneficeApresImpotsIRP.GetValue<Montant>() + elementsActifIRP.GetValue<Montant>() + elementsChiffreAffaireIRP.GetValue<Montant>()) / 3d;
            })));

            // Importance relative finale
            provider.SetCell<Montant>("main.Elements.Importance relative fin.Value");

            // Seuil importance relative revise
            provider.SetCell<string>("main.Seuil importance relative revise.Incidence.Value", new Value<string>(new AppliedValueFormula<string>(() =>
            {
                // Incidence here and Modifications below always evaluate to an empty string; no
                // formula in this class produces other text for them.
                return string.Empty;
            })));

            provider.SetCell<string>("main.Seuil importance relative revise.Modifications.Value", new Value<string>(new AppliedValueFormula<string>(() =>
            {
                return string.Empty;
            })));
        }
    }
}
