using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio
{
    public partial class BilanFormulasProvider
    {
        private static readonly string[] Colonnes = { "Courant", "Precedent" };

        /// <summary>
        /// Balance sheet: short-term assets ("main.Actif"), other assets ("main.Autres actifs"),
        /// short-term liabilities ("main.Passif"), long-term liabilities ("main.Autres passifs")
        /// and equity ("main.Capitaux"), each line read from its accounts for the current and
        /// prior period, with the subtotals and totals that the other statements read.
        /// </summary>
        private void Initialize()
        {
            _provider.SetEtat(new Activated { Method = () => Entreprise.ImprimerBilan },
                new Titre { Method = () => "Bilan" });

            _provider.SetCell("main.Periode.Courant", new Value<string>(new AppliedValueFormula<string>(Annees.AnneeCourante)));
            _provider.SetCell("main.Periode.Precedent", new Value<string>(new AppliedValueFormula<string>(Annees.AnneePrecedente)));
            _provider.SetFixedRow("main.Periode");
            _provider.SetFixedRow("main.Dollars");

            // Actif à court terme
            Ligne("main.Actif", "Encaisse", Encaisse, false);
            Ligne("main.Actif", "Placements temporaires", PlacementsTemporaires, false);
            Ligne("main.Actif", "Actifs transaction", ActifsTransaction, false);
            Ligne("main.Actif", "Creances", Creances, false);
            Ligne("main.Actif", "Taxe de vente", TaxeDeVente, false);
            Ligne("main.Actif", "Avances actionnaires", AvancesActionnaires, false);
            Ligne("main.Actif", "Impot a recevoir", ImpotRecevoir, false);
            Ligne("main.Actif", "Stocks", Stocks, false);
            Ligne("main.Actif", "Effets a recevoir", EffetsRecevoir, false);
            Ligne("main.Actif", "Placements realisables CT", PlacementsRealisablesCT, false);
            Ligne("main.Actif", "Frais payes d'avance", FraisPayesAvance, false);
            Ligne("main.Actif", "Impots futurs actif CT", ImpotsFutursActifsCT, false);
            SousTotal("Sous total actifs court terme", "main.Actif");

            // Autres actifs
            Ligne("main.Autres actifs", "Troupeau reproducteur", TroupeauReproducteur, false);
            Ligne("main.Autres actifs", "Placements", Placements, false);
            Ligne("main.Autres actifs", "Effet a recevoir", EffetRecevoir, false);
            Ligne("main.Autres actifs", "Actifs financiers echeance", ActifsFinanciersEcheance, false);
            Ligne("main.Autres actifs", "Actifs financiers vente", ActifsFinanciersVente, false);
            foreach (string colonne in Colonnes)
            {
                ICell immos = Etat.GetCell(NoteTypes.NC_Immobilisations_Corporelles, "Main.Corporelles", "Total", "Valeur " + colonne);
                _provider.SetCell("main.Autres actifs.Immobilisations corporelles." + colonne, new Value<Montant>(() => immos.GetValue<Montant>())
                {
                    Register = h => immos.ValueChanged += h,
                    Unregister = h => immos.ValueChanged -= h
                });
            }
            Ligne("main.Autres actifs", "Materiel location", MaterielLocation, false);
            Ligne("main.Autres actifs", "Biens loues", BiensLoues, false);
            Ligne("main.Autres actifs", "Actifs incorporels", ActifsIncorporelsLibelle, false);
            Ligne("main.Autres actifs", "Ecart acquisition", SectionEcartAcquisition, false);
            Ligne("main.Autres actifs", "Impots futurs actif LT", ImpotsFutursActifsLt, false);
            Ligne("main.Autres actifs", "Autres elements actifs", AutresElementsActifs, false);
            Somme("Total Actif", C("main", "Sous total actifs court terme"), S("main.Autres actifs"));

            // Passif à court terme
            Ligne("main.Passif", "Emprunt bancaire", EmpruntBancaire, true);
            Ligne("main.Passif", "Billets", Billets, true);
            Ligne("main.Passif", "Avances", Avances, true);
            Ligne("main.Passif", "Crediteurs et frais courus", CrediteursFraisCourus, true);
            Ligne("main.Passif", "Avances actionnaires", CrediteursAvanceActionnaire, true);
            Ligne("main.Passif", "Taxe de vente", CrediteursTaxeDeVente, true);
            Ligne("main.Passif", "Dividendes", Dividendes, true);
            Ligne("main.Passif", "Impot sur les benefices", ImpotBenefices, true);
            Ligne("main.Passif", "Produits reportes", ProduitsReportes, true);
            Ligne("main.Passif", "Obligations location-acquisition CT", ObligationsLocAcqCT, true);
            Ligne("main.Passif", "Dette LT echeant", DetteLtEcheant, true);
            Ligne("main.Passif", "Dette LT renegociable", DetteLtRenegociableProchainExercice, true);
            Ligne("main.Passif", "Apports reportes echeant", ApportsReportesEcheant, true);
            Ligne("main.Passif", "Actions rachetables CT", ActionsRachetablesCT, true);
            Ligne("main.Passif", "Impots futurs passif CT", ImpotsFutursPassifCT, true);
            SousTotal("Sous total passif CT", "main.Passif");

            // Passif à long terme
            Ligne("main.Autres passifs", "Dette long terme", DetteLtRenegociable, true);
            Ligne("main.Autres passifs", "Obligations location-acquisition", ObligationLocAcq, true);
            Ligne("main.Autres passifs", "Actions rachetables", ActionsRachetablesLT, true);
            Ligne("main.Autres passifs", "Subventions reportees", SubventionsReportees, true);
            Ligne("main.Autres passifs", "Apports reportes", ApportsReportes, true);
            Ligne("main.Autres passifs", "Provisions pour garanties", ProvisionsPourGaranties, true);
            Ligne("main.Autres passifs", "Passif au titre des prestations", PassifPrestation, true);
            Ligne("main.Autres passifs", "Impots futurs passif LT", ImpotsFutursPassifLt, true);
            SousTotal("Sous total passif LT", "main.Autres passifs");

            // Capitaux propres: share capital and the retained earnings of the worksheet, to which
            // the net income of the results statement is added.
            Ligne("main.Capitaux", "Capital-actions", CapitalActions, true);
            Ligne("main.Capitaux", "Billets actionnaires", BilletsActionnaires, true);
            foreach (string colonne in Colonnes)
            {
                string col = colonne;
                ICell resultat = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice net", col);
                _provider.SetCell("main.Capitaux.Benefices non repartis." + col, new Value<Montant>
                {
                    Method = () => Solde(Benefices, col, true) + resultat.GetValue<Montant>(),
                    Register = h =>
                    {
                        Chiffrier.Handler(Benefices).LignesChanged += h;
                        resultat.ValueChanged += h;
                    },
                    Unregister = h =>
                    {
                        Chiffrier.Handler(Benefices).LignesChanged -= h;
                        resultat.ValueChanged -= h;
                    }
                });
            }
            SousTotal("Sous total capitaux", "main.Capitaux");

            Somme("Total Passif Capitaux", C("main", "Sous total passif CT"), C("main", "Sous total passif LT"), C("main", "Sous total capitaux"));
        }

        private static Montant Solde(string comptes, string colonne, bool inverse)
        {
            if (colonne == "Courant")
            {
                return inverse ? Chiffrier.CourantInverse(comptes) : Chiffrier.Courant(comptes);
            }
            return inverse ? Chiffrier.ComparatifInverse(comptes) : Chiffrier.Comparatif(comptes);
        }

        /// <summary>
        /// One balance sheet line read from its accounts; credit balances (liabilities, equity)
        /// are inverted so they show as positive amounts. Lines without amounts are hidden.
        /// </summary>
        private void Ligne(string section, string ligne, string comptes, bool inverse)
        {
            foreach (string colonne in Colonnes)
            {
                string col = colonne;
                _provider.SetCell(section + "." + ligne + "." + col, new Value<Montant>
                {
                    Method = () => Solde(comptes, col, inverse),
                    Register = h => Chiffrier.Handler(comptes).LignesChanged += h,
                    Unregister = h => Chiffrier.Handler(comptes).LignesChanged -= h
                });
            }
        }

        private static ICell[] S(string section) => new[] { Etat.GetCell(EtatTypes.Bilan, section, "Courant"), Etat.GetCell(EtatTypes.Bilan, section, "Precedent") };

        private static ICell[] C(string section, string ligne) => new[] { Etat.GetCell(EtatTypes.Bilan, section, ligne, "Courant"), Etat.GetCell(EtatTypes.Bilan, section, ligne, "Precedent") };

        private void SousTotal(string ligne, string section) => Somme(ligne, S(section));

        /// <summary>
        /// A "main" total: the sum of the given cells (index 0 for the current period, 1 for the
        /// prior one); a cell spanning a whole section adds up all its lines.
        /// </summary>
        private void Somme(string ligne, params ICell[][] parties)
        {
            for (int i = 0; i < Colonnes.Length; i++)
            {
                int index = i;
                _provider.SetCell("main." + ligne + "." + Colonnes[i], new Value<Montant>
                {
                    Method = () =>
                    {
                        Montant total = Montant.Zero;
                        foreach (ICell[] partie in parties)
                        {
                            total += partie[index].GetValue<Montant>((a, b) => a + b);
                        }
                        return total;
                    },
                    Register = h =>
                    {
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
