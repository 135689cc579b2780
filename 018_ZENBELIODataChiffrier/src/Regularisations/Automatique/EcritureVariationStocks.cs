/*
 * Builds the automatic stock-variation regularisation entries of a chiffrier. For each configured
 * group of stock account lines, it adds one entry line per stock detail carrying that detail's
 * VariationTotale. It also adds counterpart lines on destination accounts, whose amounts are
 * computed from all matching details. Build clears previous lines, stops when the Stocks setting
 * is disabled, then picks account groups by activity nature and mandate options. Every amount is a
 * deferred function, so debit and credit are recomputed from the chiffrier each time they are
 * read, and the event overrides keep lines in step as sous-lignes and details are added or
 * removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Regularisations.Automatique {
    public sealed class EcritureVariationStocks : EcritureAutomatique {
        /// <summary>
        /// Setting key passed to RegulAutoProvider.IsEnabled; Build produces no lines when it is
        /// off.
        /// </summary>
        public const string RegulAutoSetting = "Stocks";
        public override String DefaultDescription {
            get { return "[Variation des stocks]"; }
        }

        /// <summary>
        /// Each of these functions builds a fresh ListeLignes from the selection string and rescans
        /// the chiffrier on every call. The variation is the negated sum of VariationTotale over
        /// DetailStock details: details totalling 30 give -30, which AddVariation books as a credit
        /// of 30.
        /// </summary>
        private static readonly Func<IChiffrier, string, Montant> GetVariation =
            (c, s) =>
                -1*new ListeLignes(s).GetMatchingLignes(c).SelectMany(l => l.SousLignes).SelectMany(sl => sl.Details).OfType<DetailStock>().
                    Aggregate(Montant.Zero, (a, b) => a + b.VariationTotale);

        private static readonly Func<IChiffrier, string, Montant> GetDebut =
            (c, s) =>
                new ListeLignes(s).GetMatchingLignes(c).SelectMany(l => l.SousLignes).SelectMany(sl => sl.Details).OfType<DetailStock>().
                    Aggregate(Montant.Zero, (a, b) => a + (b.ComparatifDebit - b.ComparatifCredit));

        /// <summary>
        /// Closing amount, equal to GetVariation minus GetDebut: with an opening balance of 100 and
        /// VariationTotale totalling 30, it gives -30 - 100 = -130, booked as a credit of 130.
        /// </summary>
        private static readonly Func<IChiffrier, string, Montant> GetFin =
            (c, s) => -1*(GetDebut(c, s) - GetVariation(c, s));

        /// <summary>
        /// Only DetailStockAgricole details count here; starting from zero, each
        /// VariationAdmissible is subtracted, so the result is the negated sum, with the same sign
        /// convention as GetVariation.
        /// </summary>
        private static readonly Func<IChiffrier, string, Montant> GetAdmissible =
            (c, s) =>
                new ListeLignes(s).GetMatchingLignes(c).SelectMany(l => l.SousLignes).SelectMany(sl => sl.Details).OfType<DetailStockAgricole>().
                    Aggregate(Montant.Zero, (a, b) => a - b.VariationAdmissible);

        private static readonly Func<IChiffrier, string, Montant> GetNonAdmissible =
            (c, s) =>
                new ListeLignes(s).GetMatchingLignes(c).SelectMany(l => l.SousLignes).SelectMany(sl => sl.Details).OfType<DetailStockAgricole>().
                    Aggregate(Montant.Zero, (a, b) => a - b.VariationNonAdmissible);

        public override EcritureAutomatiqueType EcritureAutomatiqueType {
            get { return EcritureAutomatiqueType.VariationStocks; }
        }

        public EcritureVariationStocks(IEntrepriseClient entreprise, IChiffrier chiffrier,
            IEcritureNoProvider ecritureNoProvider, IRegulAutoProvider regulAutoProvider)
            : base(entreprise, chiffrier, ecritureNoProvider, regulAutoProvider) {
        }

        public override void Build(IEntrepriseClient entrepriseClient, IChiffrier chiffrier) {
            // Clear runs first so that a rebuild, including one where the setting is off, keeps no
            // lines from an earlier Build.
            Clear();

            if (!RegulAutoProvider.IsEnabled(RegulAutoSetting))
                return;

            // Agriculture
            if (entrepriseClient.NatureActivites != NatureActivites.Entreprise) {
                // Entreprise comprenant au moins un mandat de base comptable augmenté
                if (entrepriseClient.Mandat.CoutMarchandisesVendues ||
                    entrepriseClient.Mandat.TransformationFabrication) {
                    AddRegulVariation(chiffrier, "141500,142000, 142100", "709900"); // Stocks finis de produits de la culture et des céréales
                    AddRegulDebutFin(chiffrier, "142500", "628000", "628500"); // Stocks matières premières d'origines végétales 
                    AddRegulDebutFin(chiffrier, "143000", "629000", "629500"); // Stocks d'aliments pour animaux
                    AddRegulDebutFin(chiffrier, "143500,142400", "610100", "619500"); // Stocks matières premières + Stocks d'autres matières, matériels, produits divers
                }
                else {
                    AddRegulVariation(chiffrier, "141500-143500", "605500"); // Variation Stocks immeubles et produits agricoles                    
                }

                return;
            }

            // Commerce
            if (entrepriseClient.Mandat.CoutMarchandisesVendues) {
                AddRegulVariation(chiffrier, "14020-143600,150200", "505200"); // Variation Marchandises et autres stocks
            }
            else {
                AddRegulAdmNAdm(chiffrier, "140200,140600,141000", "469500", "469600"); // Stocks d'énergie 
                AddRegulAdmNAdm(chiffrier, "140400", "470000", "470100"); // Stocks matières et fournitures
                AddRegulAdmNAdm(chiffrier, "140800", "470500", "470600"); // Stocks produits finis
                AddRegulAdmNAdm(chiffrier, "143600", "470500", "470600"); // Stocks Autres matières consommables
                AddRegulAdmNAdm(chiffrier, "150200", "469000", "469100"); // Produits finis, marchandises
            }
        }

        /// <summary>
        /// Registers the matched lines and adds one automatic line per DetailStock in their
        /// sous-lignes; details of other types get no line.
        /// </summary>
        private void AddDetails(IChiffrier chiffrier, string selection) {
            var lignes = new ListeLignes(selection).GetMatchingLignes(chiffrier);
            Register(lignes);

            // details
            var details =
                lignes.SelectMany(l => l.SousLignes).SelectMany(sl => sl.Details).OfType<DetailStock>();
            foreach (var detail in details) {
                AddDetail(detail);
            }
        }

        private void AddDetail(DetailStock detail) {
            var line = (LigneEcritureAutomatique) Create(detail);
            // A zero or positive variation is booked as a debit, and a negative one as a credit of
            // its absolute value, so at most one side is non-zero: -25 gives debit 0 and credit
            // 25.
            line.FctDebit = () => {
                Montant m = detail.VariationTotale;
                return m >= Montant.Zero ? m : Montant.Zero;
            };
            line.FctCredit = () => {
                Montant m = detail.VariationTotale;
                return m < Montant.Zero ? -1*m : Montant.Zero;
            };
        }

        private void AddVariation(IChiffrier chiffrier, string selection, string var,
            Func<IChiffrier, string, Montant> getValue) {
            // A destination account missing from the chiffrier is skipped. One that exists must
            // hold at least one RegularisableSousLigne, since First throws otherwise, and the
            // first such sous-ligne receives the line.
            ILigne destination = chiffrier.Lignes[var];
            if (destination == null)
                return;
            var destinationSls = destination.SousLignes.OfType<RegularisableSousLigne>();
            var regularisable = destinationSls.First();
            var line = (LigneEcritureAutomatique) Create(regularisable);
            // getValue is evaluated on each read, so the counterpart follows later changes to the
            // selected details; the same sign rule as in AddDetail splits it into a debit or a
            // credit.
            line.FctDebit = () => {
                Montant m = getValue(chiffrier, selection);
                return m >= Montant.Zero ? m : Montant.Zero;
            };
            line.FctCredit = () => {
                Montant m = getValue(chiffrier, selection);
                return m < Montant.Zero ? -1*m : Montant.Zero;
            };
        }

        // Regularisation de variation
        private void AddRegulVariation(IChiffrier chiffrier, string selection, string variation) {
            AddDetails(chiffrier, selection);
            AddVariation(chiffrier, selection, variation, GetVariation);
        }

        // Regularisation de debut et de fin
        private void AddRegulDebutFin(IChiffrier chiffrier, string selection, string variationDebut,
            string variationFin) {
            // Both destinations read the same selection: the first receives the opening balance
            // from GetDebut, and the second the closing amount from GetFin.
            AddDetails(chiffrier, selection);
            AddVariation(chiffrier, selection, variationDebut, GetDebut);
            AddVariation(chiffrier, selection, variationFin, GetFin);
        }

        // Regularisation admissible et non admissible
        private void AddRegulAdmNAdm(IChiffrier chiffrier, string selection, string variationAdmissible,
            string variationNonAdmissible) {
            AddDetails(chiffrier, selection);
            AddVariation(chiffrier, selection, variationAdmissible, GetAdmissible);
            AddVariation(chiffrier, selection, variationNonAdmissible, GetNonAdmissible);
        }

        /// <summary>
        /// A sous-ligne added later is registered so that it is followed like the lines matched in
        /// Build; removal mirrors this with Unregister.
        /// </summary>
        protected override void OnSousLigneAdded(object sender, SousLigneEventArgs e) {
            Register(e.SousLigne);
            base.OnSousLigneAdded(sender, e);
        }

        protected override void OnSousLigneRemoved(object sender, SousLigneEventArgs e) {
            Unregister(e.SousLigne);
            base.OnSousLigneRemoved(sender, e);
        }

        protected override void OnDetailAdded(object sender, DetailEventArgs e) {
            // The detail is cast to DetailStock; a detail of another type is skipped.
            var detail = e.Detail as DetailStock;
            if (detail != null)
                AddDetail(detail);
            base.OnDetailAdded(sender, e);
        }

        protected override void OnDetailRemoved(object sender, DetailEventArgs e) {
            LignesEcriture.Remove(LignesEcriture.Where(le => le.Regularisable == e));
            base.OnDetailRemoved(sender, e);
        }
    }
}
