/*
 * Sets up the balance sheet in a formulas provider. Initialize registers the statement's
 * activation, its title and its period headers, then a current cell and a prior cell for each
 * line. Ligne cells read account balances through Solde, which picks the current or the
 * comparative worksheet balance by column, and they listen for the worksheet's line changes. Note
 * cells copy totals from the fixed-asset note, and Somme cells add other cells, whether a whole
 * section or single lines, and listen to each of them. Cell ids join section, line and column with
 * dots, and every cell pair handed to Somme is ordered like Colonnes, with the current period
 * first.
 */
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio
{
    public partial class BilanFormulasProvider
    {
        /// <summary>
        /// These are the two columns every line gets. Solde treats "Courant" as the current period
        /// and any other name as comparative. Somme pairs position i here with position i of each
        /// cell pair, so reordering this array would mismatch the totals.
        /// </summary>
        private static readonly string[] Colonnes = { "Courant", "Precedent" };
        /// <summary>
        /// Account list for the long-term stocks line, read through Solde like the other account
        /// constants.
        /// </summary>
        private const string StocksLongTerme = "144000";
        /// <summary>
        /// Joins two account lists with ", ", the same comma-separated form as CumulResultatEtendu,
        /// so the intangible assets line is given both as one list.
        /// </summary>
        private const string ActifsIncorporels = ActifsIncorporelsLibelle + ", " + ImmoFormulas.ActifIncorporelsVenteSection;
        private const string CumulResultatEtendu = "s339000, s900000";

        /// <summary>
        /// Balance sheet: short-term assets ("main.Actif"), other assets ("main.Autres actifs"),
        /// short-term liabilities ("main.Passif"), long-term liabilities ("main.Autres passifs")
        /// and equity ("main.Capitaux"), each line read from its accounts for the current and
        /// prior period, with the subtotals and totals that the other statements read.
        /// </summary>
        private void Initialize()
        {
            // Activation is evaluated from Entreprise.ImprimerBilan and has no Register, so no
            // change handler is attached to that setting here.
            _provider.SetEtat(new Activated { Method = () => Entreprise.ImprimerBilan },
                new Titre { Method = () => "Bilan" });

            // The header cells show the current and prior year from Annees, under the same two
            // column names used by every line below.
            _provider.SetCell("main.Periode.Courant", new Value<string>(new AppliedValueFormula<string>(Annees.AnneeCourante)));
            _provider.SetCell("main.Periode.Precedent", new Value<string>(new AppliedValueFormula<string>(Annees.AnneePrecedente)));
            _provider.SetFixedRow("main.Periode");
            _provider.SetFixedRow("main.Dollars");

            // Actif à court terme
            Ligne("main.Actif", "Encaisse", Encaisse);
            Ligne("main.Actif", "Placements temporaires", PlacementsTemporaires);
            Ligne("main.Actif", "Actifs transaction", ActifsTransaction);
            Ligne("main.Actif", "Creances", Creances);
            Ligne("main.Actif", "Taxe de vente", TaxeDeVente);
            Ligne("main.Actif", "Avances actionnaires", AvancesActionnaires);
            Ligne("main.Actif", "Impot a recevoir", ImpotRecevoir);
            Ligne("main.Actif", "Stocks", Stocks);
            Ligne("main.Actif", "Effets a recevoir", EffetsRecevoir);
            Ligne("main.Actif", "Placements realisables CT", PlacementsRealisablesCT);
            Ligne("main.Actif", "Frais payes d'avance", FraisPayesAvance);
            Ligne("main.Actif", "Impots futurs actif CT", ImpotsFutursActifsCT);
            // The subtotal's id is "main.Sous total actifs court terme.<colonne>", in section
            // "main" rather than "main.Actif". Summing the section therefore does not count the
            // subtotal itself.
            SousTotal("Sous total actifs court terme", "main.Actif");

            // Autres actifs
            Ligne("main.Autres actifs", "Troupeau reproducteur", TroupeauReproducteur);
            Ligne("main.Autres actifs", "Stocks long terme", StocksLongTerme);
            Ligne("main.Autres actifs", "Placements", Placements);
            Ligne("main.Autres actifs", "Placements filiale", PlacementsFiliale);
            Ligne("main.Autres actifs", "Placements coentreprise", PlacementsCoentreprise);
            Ligne("main.Autres actifs", "Placements sous influence", PlacementsSousInfluence);
            Ligne("main.Autres actifs", "Effet a recevoir", EffetRecevoir);
            Ligne("main.Autres actifs", "Actifs financiers echeance", ActifsFinanciersEcheance);
            Ligne("main.Autres actifs", "Actifs financiers vente", ActifsFinanciersVente);
            // Fixed assets and rental buildings at their net value, from the fixed-asset note.
            foreach (string colonne in Colonnes)
            {
                // These ids land in "main.Autres actifs", so the note's net values count in Total
                // Actif with the section's other lines.
                Note("Immobilisations corporelles", "Main.Corporelles", colonne);
                Note("Immeubles location", "Main.Location", colonne);
            }
            Ligne("main.Autres actifs", "Materiel location", MaterielLocation);
            Ligne("main.Autres actifs", "Biens loues", BiensLoues);
            Ligne("main.Autres actifs", "Actifs incorporels", ActifsIncorporels);
            Ligne("main.Autres actifs", "Ecart acquisition", SectionEcartAcquisition);
            Ligne("main.Autres actifs", "Impots futurs actif LT", ImpotsFutursActifsLt);
            Ligne("main.Autres actifs", "Autres elements actifs", AutresElementsActifs);
            // Other assets have no subtotal, so the whole section is added directly. For example,
            // a short-term subtotal of 100 and other-asset lines of 60 and 40 give a total of 200.
            Somme("Total Actif", CellulesLigne("main", "Sous total actifs court terme"), CellulesSection("main.Autres actifs"));

            // Passif à court terme
            Ligne("main.Passif", "Emprunt bancaire", EmpruntBancaire);
            Ligne("main.Passif", "Billets", Billets);
            Ligne("main.Passif", "Avances", Avances);
            Ligne("main.Passif", "Crediteurs et frais courus", CrediteursFraisCourus);
            // These lines share labels with asset lines but sit in section "main.Passif", so the
            // ids differ, as in "main.Passif.Avances actionnaires.Courant".
            Ligne("main.Passif", "Avances actionnaires", CrediteursAvanceActionnaire);
            Ligne("main.Passif", "Taxe de vente", CrediteursTaxeDeVente);
            Ligne("main.Passif", "Dividendes", Dividendes);
            Ligne("main.Passif", "Impot sur les benefices", ImpotBenefices);
            Ligne("main.Passif", "Produits reportes", ProduitsReportes);
            Ligne("main.Passif", "Obligations location-acquisition CT", ObligationsLocAcqCT);
            Ligne("main.Passif", "Dette LT echeant", DetteLtEcheant);
            Ligne("main.Passif", "Dette LT renegociable", DetteLtRenegociableProchainExercice);
            Ligne("main.Passif", "Apports reportes echeant", ApportsReportesEcheant);
            Ligne("main.Passif", "Actions rachetables CT", ActionsRachetablesCT);
            Ligne("main.Passif", "Impots futurs passif CT", ImpotsFutursPassifCT);
            SousTotal("Sous total passif CT", "main.Passif");

            // Passif à long terme
            Ligne("main.Autres passifs", "Dette long terme", DetteLtRenegociable);
            Ligne("main.Autres passifs", "Obligations location-acquisition", ObligationLocAcq);
            Ligne("main.Autres passifs", "Actions rachetables", ActionsRachetablesLT);
            Ligne("main.Autres passifs", "Subventions reportees", SubventionsReportees);
            Ligne("main.Autres passifs", "Apports reportes", ApportsReportes);
            Ligne("main.Autres passifs", "Provisions pour garanties", ProvisionsPourGaranties);
            Ligne("main.Autres passifs", "Passif au titre des prestations", PassifPrestation);
            Ligne("main.Autres passifs", "Impots futurs passif LT", ImpotsFutursPassifLt);
            SousTotal("Sous total passif LT", "main.Autres passifs");

            // Capitaux propres: share capital and the retained earnings at the end of the period as
            // the statement of retained earnings shows them (opening balance and the net income of
            // the results statement, each rounded as shown).
            Ligne("main.Capitaux", "Capital-actions", CapitalActions);
            Ligne("main.Capitaux", "Billets actionnaires", BilletsActionnaires);
            // Because the label starts with "Capitaux.", the ids become "main.Capitaux.Benefices
            // non repartis.<colonne>", and the line is counted in the equity subtotal. Its two
            // source cells are the BNR statement's closing balance, current first.
            Somme("Capitaux.Benefices non repartis", new[] { Etat.GetCell(EtatTypes.BNR, "main", "Solde fin", "Courant"), Etat.GetCell(EtatTypes.BNR, "main", "Solde fin", "Precedent") });
            Ligne("main.Capitaux", "Surplus d'apport", SurplusApport);
            Ligne("main.Capitaux", "Ajustement emission", AjustementEmission);
            Ligne("main.Capitaux", "Cumul resultat etendu", CumulResultatEtendu);
            SousTotal("Sous total capitaux", "main.Capitaux");

            // Adds the three subtotals for each column; for example, 300 + 150 + 550 gives 1000
            // for the current period.
            Somme("Total Passif Capitaux", CellulesLigne("main", "Sous total passif CT"), CellulesLigne("main", "Sous total passif LT"), CellulesLigne("main", "Sous total capitaux"));
        }

        /// <summary>
        /// Any column other than "Courant" reads the comparative balance, so only the two names in
        /// Colonnes are expected here.
        /// </summary>
        private static Montant Solde(string comptes, string colonne)
        {
            return colonne == "Courant" ? Chiffrier.Courant(comptes) : Chiffrier.Comparatif(comptes);
        }

        /// <summary>
        /// One balance sheet line read from its accounts, in the sign of its part of the worksheet
        /// (the liability and equity lines are credit lines, shown positive).
        /// </summary>
        private void Ligne(string section, string ligne, string comptes)
        {
            foreach (string colonne in Colonnes)
            {
                string col = colonne;
                // Ids look like "main.Actif.Encaisse.Courant". Register and Unregister hook the
                // handler to the worksheet handler of these accounts, so line changes there are
                // reported for this cell.
                _provider.SetCell(section + "." + ligne + "." + col, new Value<Montant>
                {
                    Method = () => Solde(comptes, col),
                    Register = h => Chiffrier.Handler(comptes).LignesChanged += h,
                    Unregister = h => Chiffrier.Handler(comptes).LignesChanged -= h
                });
            }
        }

        /// <summary>
        /// Copies one total of the fixed-asset note into an other-assets line for one column.
        /// Unlike in Ligne, section names the note's section and ligne names the balance sheet
        /// label.
        /// </summary>
        private void Note(string ligne, string section, string colonne)
        {
            // The source cell is fetched once, at setup, from the "Total" row and the "Valeur
            // Courant" or "Valeur Precedent" column. The copy then follows that cell's
            // ValueChanged.
            ICell immos = Etat.GetCell(NoteTypes.NC_Immobilisations_Corporelles, section, "Total", "Valeur " + colonne);
            _provider.SetCell("main.Autres actifs." + ligne + "." + colonne, new Value<Montant>(() => immos.GetValue<Montant>())
            {
                Register = h => immos.ValueChanged += h,
                Unregister = h => immos.ValueChanged -= h
            });
        }

        /// <summary>
        /// Section-wide cells, with the current period at index 0 and the prior period at index 1,
        /// the order Somme relies on.
        /// </summary>
        private static ICell[] CellulesSection(string section) => new[] { Etat.GetCell(EtatTypes.Bilan, section, "Courant"), Etat.GetCell(EtatTypes.Bilan, section, "Precedent") };

        private static ICell[] CellulesLigne(string section, string ligne) => new[] { Etat.GetCell(EtatTypes.Bilan, section, ligne, "Courant"), Etat.GetCell(EtatTypes.Bilan, section, ligne, "Precedent") };

        private void SousTotal(string ligne, string section) => Somme(ligne, CellulesSection(section));

        /// <summary>
        /// A "main" total: the sum of the given cells (index 0 for the current period, 1 for the
        /// prior one); a cell spanning a whole section adds up all its lines.
        /// </summary>
        private void Somme(string ligne, params ICell[][] parties)
        {
            for (int i = 0; i < Colonnes.Length; i++)
            {
                // index fixes the column for the lambdas below, so each cell reads and listens
                // only to position index of every part.
                int index = i;
                _provider.SetCell("main." + ligne + "." + Colonnes[i], new Value<Montant>
                {
                    Method = () =>
                    {
                        // The total starts at zero, so a Somme with no parts evaluates to zero.
                        Montant total = Montant.Zero;
                        foreach (ICell[] partie in parties)
                        {
                            // The (a, b) => a + b combiner is how a section-wide cell folds its
                            // lines. For example, Encaisse 10 and Creances 40, with all other
                            // lines at 0, give a current short-term subtotal of 50.
                            total += partie[index].GetValue<Montant>((a, b) => a + b);
                        }
                        return total;
                    },
                    Register = h =>
                    {
                        // Only the same-column cells are subscribed, so a prior-period change does
                        // not signal the current total. Unregister removes the same set of
                        // subscriptions.
                        foreach (ICell[] partie in parties) partie[index].ValueChanged += h;
                    },
                    Unregister = h =>
                    {
                        foreach (ICell[] partie in parties) partie[index].ValueChanged -= h;
                    }
                });
            }
        }
    }
}
