/*
 * Builds the formula set for the change-in-net-assets statement (EtatTypes.EvolutionActifsNets):
 * the constructor creates a FormulasProvider, and Initialize registers headers, labels, amounts
 * and visibility rules on it by dotted path such as "main.Ajouts.Apport.Courant". Amounts come
 * from three sources: Chiffrier ledger formulas for the Courant and Precedent columns, the
 * Resultat statement's Benefice net cells, and cells of this same statement read back through
 * Etat.GetCell. Each row carries four affected-fund columns and a non-affected column, which is
 * derived as a row total minus the four affected amounts. SetSoldeFin then closes each column by
 * adding Solde Debut to the eight Ajouts rows. The static Annees, Chiffrier, Etat and Visibility
 * properties are dereferenced during construction, so they must be assigned before any instance is
 * created.
 */
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Data;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio
{
    public class EvolutionActifsNetsFormulasProvider
    {
        /// <summary>
        /// Created in the constructor and filled once by Initialize; callers reach it through the
        /// FormulasProvider property.
        /// </summary>
        private readonly FormulasProvider provider;

        /// <summary>
        /// The static formula sources below are shared by every instance. Initialize reads them
        /// while the constructor runs, so each must be set beforehand. Entreprise is the one
        /// exception: it is only used inside lambdas, so it is read later, when those lambdas run.
        /// </summary>
        public static AnneesFormulas Annees { get; set; }

        public static ChiffrierFormulas Chiffrier { get; set; }

        public static EtatFormulas Etat { get; set; }

        public static EntrepriseFormulas Entreprise { get; set; }

        public static VisibilityFormulas Visibility { get; set; }

        /// <summary>
        /// Codes passed to Chiffrier to fetch the ledger amounts and labels of the Solde Debut,
        /// Apport and Redressement rows.
        /// </summary>
        private const string SoldeDebut = "338100";
        private const string Apport = "338200";
        private const string Redressement = "338300";

        public EvolutionActifsNetsFormulasProvider()
        {
            provider = new FormulasProvider();
            // Initialize needs provider to exist, so this call must follow the assignment above.
            Initialize();
        }

        public FormulasProvider FormulasProvider
        {
            get { return provider; }
        }

        /// <summary>
        /// Declares the whole layout in one pass. Some cell handles are fetched with Etat.GetCell
        /// before the cells they name are defined; for example, the Solde Fin cells are only set by
        /// SetSoldeFin at the end. The lambdas that use these handles read them only when they are
        /// evaluated, not during this pass.
        /// </summary>
        private void Initialize()
        {
            // The statement is active only when Entreprise.ImprimerBnr is true and the legal
            // entity is OSBL. The title is the Chiffrier label of section "s338000", and it is
            // re-evaluated through the EntiteJuridiqueChanged subscription.
            provider.SetEtat(new Activated { Method = () => Entreprise.ImprimerBnr && Entreprise.EntiteJuridique == EntiteJuridique.OSBL }, new Titre
            {
                Method = () => Chiffrier.LibelleSection("s338000"),
                Register = h => Entreprise.EntiteJuridiqueChanged += h,
                Unregister = h => Entreprise.EntiteJuridiqueChanged -= h
            });

            // The period header rows take their year labels and month counts from Annees. All
            // three header rows, including "main.Dollars", which gets no cell here, are then
            // marked as fixed rows.
            provider.SetCell<string>("main.Periode.Courant", new Value<string>(Annees.AnneeCourante));
            provider.SetCell<string>("main.Periode.Precedent", new Value<string>(Annees.AnneePrecedente));
            provider.SetCell<string>("main.PeriodeMois.Courant", new Value<string>(Annees.TotalMoisAnneeCourante));
            provider.SetCell<string>("main.PeriodeMois.Precedent", new Value<string>(Annees.TotalMoisAnneePrecedente));
            provider.SetFixedRow("main.Periode");
            provider.SetFixedRow("main.PeriodeMois");
            provider.SetFixedRow("main.Dollars");

            // Fund column titles: the first three are blank strings, and the fourth carries a
            // fixed caption.
            provider.SetCell<string>("main.Titre fonds.Fonds affectes 1", new Value<string>(() => string.Empty));
            provider.SetCell<string>("main.Titre fonds.Fonds affectes 2", new Value<string>(() => string.Empty));
            provider.SetCell<string>("main.Titre fonds.Fonds affectes 3", new Value<string>(() => string.Empty));
            provider.SetCell<string>("main.Titre fonds.Fonds affectes 4", new Value<string>(() => "Investis en immobilisations corporelles"));

            // The opening and closing balance rows are pinned visible, whatever their amounts.
            provider.SetRow("main.Solde Fin", new Visibility(Visibility.FixedState(VisibleState.Visible)));
            provider.SetRow("main.Solde Debut", new Visibility(Visibility.FixedState(VisibleState.Visible)));
            
            // These handles feed two things: the fund column visibility rules below and the
            // non-affected opening balance.
            var soldeFinAffectes1 = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main", "Solde Fin", "Fonds affectes 1");
            var soldeFinAffectes2 = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main", "Solde Fin", "Fonds affectes 2");
            var soldeFinAffectes3 = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main", "Solde Fin", "Fonds affectes 3");
            var soldeFinAffectes4 = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main", "Solde Fin", "Fonds affectes 4");
            var fondsAffectes1SoldeDebut = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main", "Solde Debut", "Fonds affectes 1");
            var fondsAffectes2SoldeDebut = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main", "Solde Debut", "Fonds affectes 2");
            var fondsAffectes3SoldeDebut = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main", "Solde Debut", "Fonds affectes 3");
            var fondsAffectes4SoldeDebut = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main", "Solde Debut", "Fonds affectes 4");

            // A fund column is visible when its opening or closing balance is nonzero. For
            // example, Solde Debut 0 and Solde Fin 0 gives Hidden, while Solde Debut 0 and Solde
            // Fin 250 gives Visible. Registering on both cells' ValueChanged makes the rule re-run
            // when either amount changes.
            provider.SetColumn("main.Fonds affectes 1", new Visibility(r => soldeFinAffectes1.GetValue<Montant>() != Montant.Zero || fondsAffectes1SoldeDebut.GetValue<Montant>() != Montant.Zero ? VisibleState.Visible : VisibleState.Hidden)
            {
                Register = h =>
                {
                    fondsAffectes1SoldeDebut.ValueChanged += h;
                    soldeFinAffectes1.ValueChanged += h;
                },
            });
            provider.SetColumn("main.Fonds affectes 2", new Visibility(r => soldeFinAffectes2.GetValue<Montant>() != Montant.Zero || fondsAffectes2SoldeDebut.GetValue<Montant>() != Montant.Zero ? VisibleState.Visible : VisibleState.Hidden)
            {
                Register = h =>
                {
                    fondsAffectes2SoldeDebut.ValueChanged += h;
                    soldeFinAffectes2.ValueChanged += h;
                },
            });
            provider.SetColumn("main.Fonds affectes 3", new Visibility(r => soldeFinAffectes3.GetValue<Montant>() != Montant.Zero || fondsAffectes3SoldeDebut.GetValue<Montant>() != Montant.Zero ? VisibleState.Visible : VisibleState.Hidden)
            {
                Register = h =>
                {
                    fondsAffectes3SoldeDebut.ValueChanged += h;
                    soldeFinAffectes3.ValueChanged += h;
                },
            });
            provider.SetColumn("main.Fonds affectes 4", new Visibility(r => soldeFinAffectes4.GetValue<Montant>() != Montant.Zero || fondsAffectes4SoldeDebut.GetValue<Montant>() != Montant.Zero ? VisibleState.Visible : VisibleState.Hidden)
            {
                Register = h =>
                {
                    fondsAffectes4SoldeDebut.ValueChanged += h;
                    soldeFinAffectes4.ValueChanged += h;
                },
            });

            // The same four rules are repeated for the Ajouts section's columns, so that a fund's
            // column shows or hides in both sections together.
            provider.SetColumn("main.Ajouts.Fonds affectes 1", new Visibility(r => soldeFinAffectes1.GetValue<Montant>() != Montant.Zero || fondsAffectes1SoldeDebut.GetValue<Montant>() != Montant.Zero ? VisibleState.Visible : VisibleState.Hidden)
            {
                Register = h =>
                {
                    fondsAffectes1SoldeDebut.ValueChanged += h;
                    soldeFinAffectes1.ValueChanged += h;
                },
            });
            provider.SetColumn("main.Ajouts.Fonds affectes 2", new Visibility(r => soldeFinAffectes2.GetValue<Montant>() != Montant.Zero || fondsAffectes2SoldeDebut.GetValue<Montant>() != Montant.Zero ? VisibleState.Visible : VisibleState.Hidden)
            {
                Register = h =>
                {
                    fondsAffectes2SoldeDebut.ValueChanged += h;
                    soldeFinAffectes2.ValueChanged += h;
                },
            });
            provider.SetColumn("main.Ajouts.Fonds affectes 3", new Visibility(r => soldeFinAffectes3.GetValue<Montant>() != Montant.Zero || fondsAffectes3SoldeDebut.GetValue<Montant>() != Montant.Zero ? VisibleState.Visible : VisibleState.Hidden)
            {
                Register = h =>
                {
                    fondsAffectes3SoldeDebut.ValueChanged += h;
                    soldeFinAffectes3.ValueChanged += h;
                },
            });
            provider.SetColumn("main.Ajouts.Fonds affectes 4", new Visibility(r => soldeFinAffectes4.GetValue<Montant>() != Montant.Zero || fondsAffectes4SoldeDebut.GetValue<Montant>() != Montant.Zero ? VisibleState.Visible : VisibleState.Hidden)
            {
                Register = h =>
                {
                    fondsAffectes4SoldeDebut.ValueChanged += h;
                    soldeFinAffectes4.ValueChanged += h;
                },
            });

            provider.SetCell<string>("main.Titre fonds.Fonds non affectes", new Value<string>(() => "Non affectés"));

            // The previous period's closing balance of this statement, used as the total for the
            // opening non-affected balance.
            var soldeFinPrecedent = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main", "Solde Fin", "Precedent");
            // Opening balances of the affected funds are registered with no formula here.
            provider.SetCell<Montant>("main.Solde Debut.Fonds affectes 1");
            provider.SetCell<Montant>("main.Solde Debut.Fonds affectes 2");
            provider.SetCell<Montant>("main.Solde Debut.Fonds affectes 3");
            provider.SetCell<Montant>("main.Solde Debut.Fonds affectes 4");
            
            // Handle to an Ajouts cell addressed with two arguments; the Apport non-affected
            // formula below invalidates it each time it runs.
            var ajoutsFondsNonAffectes = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Fonds non affectes");
            // Opening non-affected balance = previous closing total minus the four affected
            // opening balances. For example, 10 000 - (3 000 + 2 000 + 0 + 0) = 5 000.
            provider.SetCell<Montant>("main.Solde Debut.Fonds non affectes", new Value<Montant>(() => soldeFinPrecedent.GetValue<Montant>() - (fondsAffectes1SoldeDebut.GetValue<Montant>() + fondsAffectes2SoldeDebut.GetValue<Montant>() + fondsAffectes3SoldeDebut.GetValue<Montant>() + fondsAffectes4SoldeDebut.GetValue<Montant>())));

            // The total columns of the opening row come directly from Chiffrier's current and
            // comparative formulas for the SoldeDebut code.
            provider.SetCell<Montant>("main.Solde Debut.Courant", new Value<Montant>(Chiffrier.CourantFormula(SoldeDebut)));
            provider.SetCell<Montant>("main.Solde Debut.Precedent", new Value<Montant>(Chiffrier.ComparatifFormula(SoldeDebut)));

            var resultatCourant = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice net", "Courant");
            var resultatPrecedent = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice net", "Precedent");
            // Picks the wording of the result line from the signs of both years' net result. Both
            // ≥ 0 (zero included) gives the surplus wording, and both ≤ 0 gives the deficit
            // wording. Mixed signs, such as 500 now and -200 before, give the combined wording.
            // Since zero passes the first test, two zero years read as a surplus.
            provider.SetCell<string>("main.Ajouts.Benefice net.Libelle", new Value<string>()
            {
                Method = () =>
                {
                    var resultatEnCours = resultatCourant.GetValue<Montant>();
                    var resultatCompare = resultatPrecedent.GetValue<Montant>();
                    if (resultatEnCours >= Montant.Zero && resultatCompare >= Montant.Zero)
                    {
                        return "Excédent des produits sur les charges";
                    }
                    if (resultatEnCours <= Montant.Zero && resultatCompare <= Montant.Zero)
                    {
                        return "Insuffisance des produits sur les charges";
                    }
                    return "Excédent (insuffisance) des produits sur les charges";
                },
                Register = h =>
                {
                    resultatCourant.ValueChanged += h;
                    resultatPrecedent.ValueChanged += h;
                },
                Unregister = h =>
                {
                    resultatCourant.ValueChanged -= h;
                    resultatPrecedent.ValueChanged -= h;
                }
            });
            // Affected-fund portions of the result are registered with no formula here.
            provider.SetCell<Montant>("main.Ajouts.Benefice net.Fonds affectes 1");
            provider.SetCell<Montant>("main.Ajouts.Benefice net.Fonds affectes 2");
            provider.SetCell<Montant>("main.Ajouts.Benefice net.Fonds affectes 3");
            provider.SetCell<Montant>("main.Ajouts.Benefice net.Fonds affectes 4");

            var fondsAffectes1BeneficeNet = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Benefice net", "Fonds affectes 1");
            var fondsAffectes2BeneficeNet = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Benefice net", "Fonds affectes 2");
            var fondsAffectes3BeneficeNet = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Benefice net", "Fonds affectes 3");
            var fondsAffectes4BeneficeNet = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Benefice net", "Fonds affectes 4");

            // Non-affected share of the result = current net result minus the four affected
            // portions. For example, 1 200 - (300 + 0 + 100 + 0) = 800.
            provider.SetCell<Montant>("main.Ajouts.Benefice net.Fonds non affectes", new Value<Montant>(() => resultatCourant.GetValue<Montant>() - (fondsAffectes1BeneficeNet.GetValue<Montant>() + fondsAffectes2BeneficeNet.GetValue<Montant>() + fondsAffectes3BeneficeNet.GetValue<Montant>() + fondsAffectes4BeneficeNet.GetValue<Montant>())));
            // The total columns mirror the Resultat statement's Benefice net cells for each year.
            provider.SetCell<Montant>("main.Ajouts.Benefice net.Courant", new Value<Montant>(() => resultatCourant.GetValue<Montant>()));
            provider.SetCell<Montant>("main.Ajouts.Benefice net.Precedent", new Value<Montant>(() => resultatPrecedent.GetValue<Montant>()));

            // The row label is the Chiffrier label for the Apport code.
            provider.SetCell<string>("main.Ajouts.Apport.Libelle", new Value<string>(Chiffrier.LibelleFormula(Apport)));
            
            provider.SetCell<Montant>("main.Ajouts.Apport.Fonds affectes 1");
            provider.SetCell<Montant>("main.Ajouts.Apport.Fonds affectes 2");
            provider.SetCell<Montant>("main.Ajouts.Apport.Fonds affectes 3");
            provider.SetCell<Montant>("main.Ajouts.Apport.Fonds affectes 4");

            
            var fondsAffectes1Apport = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Apport", "Fonds affectes 1");
            var fondsAffectes2Apport = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Apport", "Fonds affectes 2");
            var fondsAffectes3Apport = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Apport", "Fonds affectes 3");
            var fondsAffectes4Apport = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Apport", "Fonds affectes 4");

            // Non-affected contribution = current Chiffrier amount for Apport minus the four
            // affected portions, computed from Chiffrier.Courant rather than from the Courant
            // cell. Each evaluation first calls Invalidate on ajoutsFondsNonAffectes.
            provider.SetCell<Montant>("main.Ajouts.Apport.Fonds non affectes", new Value<Montant>(() => { ajoutsFondsNonAffectes.Invalidate(); return Chiffrier.Courant(Apport) - (fondsAffectes1Apport.GetValue<Montant>() + fondsAffectes2Apport.GetValue<Montant>() + fondsAffectes3Apport.GetValue<Montant>() + fondsAffectes4Apport.GetValue<Montant>()); }));
            provider.SetCell<Montant>("main.Ajouts.Apport.Courant", new Value<Montant>(Chiffrier.CourantFormula(Apport)));
            provider.SetCell<Montant>("main.Ajouts.Apport.Precedent", new Value<Montant>(Chiffrier.ComparatifFormula(Apport)));

            // The Redressement row follows the Apport pattern: its label and totals come from
            // Chiffrier, and its non-affected part is the current amount minus the affected
            // portions.
            provider.SetCell<string>("main.Ajouts.Redressement.Libelle", new Value<string>(Chiffrier.LibelleFormula(Redressement)));
            provider.SetCell<Montant>("main.Ajouts.Redressement.Fonds affectes 1");
            provider.SetCell<Montant>("main.Ajouts.Redressement.Fonds affectes 2");
            provider.SetCell<Montant>("main.Ajouts.Redressement.Fonds affectes 3");
            provider.SetCell<Montant>("main.Ajouts.Redressement.Fonds affectes 4");

            var fondsAffectes1Redressement = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Redressement", "Fonds affectes 1");
            var fondsAffectes2Redressement = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Redressement", "Fonds affectes 2");
            var fondsAffectes3Redressement = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Redressement", "Fonds affectes 3");
            var fondsAffectes4Redressement = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Redressement", "Fonds affectes 4");

            provider.SetCell<Montant>("main.Ajouts.Redressement.Fonds non affectes", new Value<Montant>(() => Chiffrier.Courant(Redressement) - (fondsAffectes1Redressement.GetValue<Montant>() + fondsAffectes2Redressement.GetValue<Montant>() + fondsAffectes3Redressement.GetValue<Montant>() + fondsAffectes4Redressement.GetValue<Montant>())));
            provider.SetCell<Montant>("main.Ajouts.Redressement.Courant", new Value<Montant>(Chiffrier.CourantFormula(Redressement)));
            provider.SetCell<Montant>("main.Ajouts.Redressement.Precedent", new Value<Montant>(Chiffrier.ComparatifFormula(Redressement)));

            // Free rows have no ledger source, so their Courant and Precedent are fixed at zero.
            // The non-affected column is the negative of the affected entries, which keeps the
            // row's fund split summing to zero. For example, 100 in fund 1 and 50 in fund 2 gives
            // -150 non-affected.
            provider.SetCell<Montant>("main.Ajouts.Free 1.Fonds affectes 1");
            provider.SetCell<Montant>("main.Ajouts.Free 1.Fonds affectes 2");
            provider.SetCell<Montant>("main.Ajouts.Free 1.Fonds affectes 3");
            provider.SetCell<Montant>("main.Ajouts.Free 1.Fonds affectes 4");

            var fondsAffectes1Free1 = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Free 1", "Fonds affectes 1");
            var fondsAffectes2Free1 = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Free 1", "Fonds affectes 2");
            var fondsAffectes3Free1 = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Free 1", "Fonds affectes 3");
            var fondsAffectes4Free1 = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Free 1", "Fonds affectes 4");

            provider.SetCell<Montant>("main.Ajouts.Free 1.Fonds non affectes", new Value<Montant>(() => (0 - (fondsAffectes1Free1.GetValue<Montant>() + fondsAffectes2Free1.GetValue<Montant>() + fondsAffectes3Free1.GetValue<Montant>() + fondsAffectes4Free1.GetValue<Montant>()))));
            provider.SetCell<Montant>("main.Ajouts.Free 1.Courant", new Value<Montant>(() => Montant.Zero));
            provider.SetCell<Montant>("main.Ajouts.Free 1.Precedent", new Value<Montant>(() => Montant.Zero));

            // Same zero-total pattern as Free 1.
            provider.SetCell<Montant>("main.Ajouts.Free 2.Fonds affectes 1");
            provider.SetCell<Montant>("main.Ajouts.Free 2.Fonds affectes 2");
            provider.SetCell<Montant>("main.Ajouts.Free 2.Fonds affectes 3");
            provider.SetCell<Montant>("main.Ajouts.Free 2.Fonds affectes 4");

            var fondsAffectes1Free2 = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Free 2", "Fonds affectes 1");
            var fondsAffectes2Free2 = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Free 2", "Fonds affectes 2");
            var fondsAffectes3Free2 = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Free 2", "Fonds affectes 3");
            var fondsAffectes4Free2 = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Free 2", "Fonds affectes 4");

            provider.SetCell<Montant>("main.Ajouts.Free 2.Fonds non affectes", new Value<Montant>(() => (0 - (fondsAffectes1Free2.GetValue<Montant>() + fondsAffectes2Free2.GetValue<Montant>() + fondsAffectes3Free2.GetValue<Montant>() + fondsAffectes4Free2.GetValue<Montant>()))));
            provider.SetCell<Montant>("main.Ajouts.Free 2.Courant", new Value<Montant>(() => Montant.Zero));
            provider.SetCell<Montant>("main.Ajouts.Free 2.Precedent", new Value<Montant>(() => Montant.Zero));

            // Same zero-total pattern as Free 1.
            provider.SetCell<Montant>("main.Ajouts.Free 3.Fonds affectes 1");
            provider.SetCell<Montant>("main.Ajouts.Free 3.Fonds affectes 2");
            provider.SetCell<Montant>("main.Ajouts.Free 3.Fonds affectes 3");
            provider.SetCell<Montant>("main.Ajouts.Free 3.Fonds affectes 4");

            var fondsAffectes1Free3 = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Free 3", "Fonds affectes 1");
            var fondsAffectes2Free3 = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Free 3", "Fonds affectes 2");
            var fondsAffectes3Free3 = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Free 3", "Fonds affectes 3");
            var fondsAffectes4Free3 = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Free 3", "Fonds affectes 4");

            provider.SetCell<Montant>("main.Ajouts.Free 3.Fonds non affectes", new Value<Montant>(() => (0 - (fondsAffectes1Free3.GetValue<Montant>() + fondsAffectes2Free3.GetValue<Montant>() + fondsAffectes3Free3.GetValue<Montant>() + fondsAffectes4Free3.GetValue<Montant>()))));
            provider.SetCell<Montant>("main.Ajouts.Free 3.Courant", new Value<Montant>(() => Montant.Zero));
            provider.SetCell<Montant>("main.Ajouts.Free 3.Precedent", new Value<Montant>(() => Montant.Zero));

            // Same zero-total pattern as Free 1.
            provider.SetCell<Montant>("main.Ajouts.Free 4.Fonds affectes 1");
            provider.SetCell<Montant>("main.Ajouts.Free 4.Fonds affectes 2");
            provider.SetCell<Montant>("main.Ajouts.Free 4.Fonds affectes 3");
            provider.SetCell<Montant>("main.Ajouts.Free 4.Fonds affectes 4");

            var fondsAffectes1Free4 = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Free 4", "Fonds affectes 1");
            var fondsAffectes2Free4 = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Free 4", "Fonds affectes 2");
            var fondsAffectes3Free4 = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Free 4", "Fonds affectes 3");
            var fondsAffectes4Free4 = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Free 4", "Fonds affectes 4");

            provider.SetCell<Montant>("main.Ajouts.Free 4.Fonds non affectes", new Value<Montant>(() => (0 - (fondsAffectes1Free4.GetValue<Montant>() + fondsAffectes2Free4.GetValue<Montant>() + fondsAffectes3Free4.GetValue<Montant>() + fondsAffectes4Free4.GetValue<Montant>()))));
            provider.SetCell<Montant>("main.Ajouts.Free 4.Courant", new Value<Montant>(() => Montant.Zero));
            provider.SetCell<Montant>("main.Ajouts.Free 4.Precedent", new Value<Montant>(() => Montant.Zero));

            // Same zero-total pattern as Free 1.
            provider.SetCell<Montant>("main.Ajouts.Free 5.Fonds affectes 1");
            provider.SetCell<Montant>("main.Ajouts.Free 5.Fonds affectes 2");
            provider.SetCell<Montant>("main.Ajouts.Free 5.Fonds affectes 3");
            provider.SetCell<Montant>("main.Ajouts.Free 5.Fonds affectes 4");

            var fondsAffectes1Free5 = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Free 5", "Fonds affectes 1");
            var fondsAffectes2Free5 = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Free 5", "Fonds affectes 2");
            var fondsAffectes3Free5 = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Free 5", "Fonds affectes 3");
            var fondsAffectes4Free5 = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Free 5", "Fonds affectes 4");

            provider.SetCell<Montant>("main.Ajouts.Free 5.Fonds non affectes", new Value<Montant>(() => (0 - (fondsAffectes1Free5.GetValue<Montant>() + fondsAffectes2Free5.GetValue<Montant>() + fondsAffectes3Free5.GetValue<Montant>() + fondsAffectes4Free5.GetValue<Montant>()))));
            provider.SetCell<Montant>("main.Ajouts.Free 5.Courant", new Value<Montant>(() => Montant.Zero));
            provider.SetCell<Montant>("main.Ajouts.Free 5.Precedent", new Value<Montant>(() => Montant.Zero));

            // Defines a closing balance for each of the seven columns. The Solde Fin Precedent
            // value produced here is what the opening non-affected balance reads.
            SetSoldeFin("Fonds affectes 1");
            SetSoldeFin("Fonds affectes 2");
            SetSoldeFin("Fonds affectes 3");
            SetSoldeFin("Fonds affectes 4");
            SetSoldeFin("Fonds non affectes");
            SetSoldeFin("Courant");
            SetSoldeFin("Precedent");
        }

        /// <summary>
        /// Defines "main.Solde Fin.&lt;fondId&gt;" as the column's opening balance plus the eight
        /// Ajouts rows (Benefice net, Apport, Redressement, Free 1 to 5). For example, 1 000 + 300
        /// + 200 - 50 + 0 × 5 = 1 450. The column name must match the one used in the Solde Debut
        /// and Ajouts paths, or the handles address a different cell.
        /// </summary>
        private void SetSoldeFin(string fondId)
        {
            var soldeDebutFonds = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main", "Solde Debut", fondId);
            var beneficeFonds = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Benefice net", fondId);
            var apportFonds = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Apport", fondId);
            var redressementFonds = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Redressement", fondId);
            var free1Fonds = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Free 1", fondId);
            var free2Fonds = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Free 2", fondId);
            var free3Fonds = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Free 3", fondId);
            var free4Fonds = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Free 4", fondId);
            var free5Fonds = Etat.GetCell(EtatTypes.EvolutionActifsNets, "main.Ajouts", "Free 5", fondId);

            provider.SetCell<Montant>("main.Solde Fin." + fondId, new Value<Montant>
            {
                Method = () => soldeDebutFonds.GetValue<Montant>() + beneficeFonds.GetValue<Montant>() + apportFonds.GetValue<Montant>() + redressementFonds.GetValue<Montant>() + free1Fonds.GetValue<Montant>() + free2Fonds.GetValue<Montant>() + free3Fonds.GetValue<Montant>() + free4Fonds.GetValue<Montant>() + free5Fonds.GetValue<Montant>(),
                Register = h =>
                {
                    soldeDebutFonds.ValueChanged += h;
                    beneficeFonds.ValueChanged += h;
                    apportFonds.ValueChanged += h;
                    redressementFonds.ValueChanged += h;
                    free1Fonds.ValueChanged += h;
                    free2Fonds.ValueChanged += h;
                    free3Fonds.ValueChanged += h;
                    free4Fonds.ValueChanged += h;
                    free5Fonds.ValueChanged += h;
                },
                Unregister = h =>
                {
                    soldeDebutFonds.ValueChanged -= h;
                    beneficeFonds.ValueChanged -= h;
                    apportFonds.ValueChanged -= h;
                    redressementFonds.ValueChanged -= h;
                    free1Fonds.ValueChanged -= h;
                    free2Fonds.ValueChanged -= h;
                    free3Fonds.ValueChanged -= h;
                    free4Fonds.ValueChanged -= h;
                    free5Fonds.ValueChanged -= h;
                }
            });
        }
    }
}
