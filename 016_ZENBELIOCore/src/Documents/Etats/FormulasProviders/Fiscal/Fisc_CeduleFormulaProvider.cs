/*
 * Defines the formulas for a fixed-asset schedule report with one cost section and one
 * amortization section. The constructor registers row generators, per-row cell values, column
 * totals and net book values on a FormulasProvider. Each formula reads live data from the
 * ImmoFiscale objects that GetImmobilisations supplies. Row lists and item visibility re-evaluate
 * when Fiscal.ImmosChanged fires. The whole report is switched on only while the opening or
 * closing net value is non-zero. Two subclasses pick the report document and the asset list, one
 * for each value of the flag passed to GetImmosProvinciales.
 */
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Data.Types;
using System;
using System.Collections.Generic;
using ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Documents;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.Fiscal
{
    /// <summary>
    /// Base for schedule providers. A subclass only has to name the report document and the asset
    /// source; all row and total formulas are shared.
    /// </summary>
    public abstract class Fisc_CeduleFormulaProvider
    {
        /// <summary>
        /// Report that every GetCell lookup in Initialize targets. It is read during base
        /// construction, so an override must not depend on subclass fields set in its own
        /// constructor.
        /// </summary>
        protected abstract Document EtatType { get; }

        private readonly FormulasProvider _provider;

        /// <summary>
        /// Called each time the row lists are rebuilt, not once. It is also called during base
        /// construction, through Initialize, with the same constraint as EtatType.
        /// </summary>
        protected abstract IEnumerable<ImmoFiscale> GetImmobilisations();

        /// <summary>
        /// Static and shared by every instance. Both Etat and Fiscal must be assigned before any
        /// provider is constructed, because Initialize dereferences them immediately.
        /// </summary>
        public static EtatFormulas Etat { get; set; }
        public static FiscalFormulas Fiscal { get; set; }

        protected Fisc_CeduleFormulaProvider()
        {
            // The provider must exist before Initialize runs, since every SetEtat, SetRow and
            // SetCell call writes into it.
            _provider = new FormulasProvider();
            Initialize();
        }

        public FormulasProvider FormulasProvider
        {
            get { return _provider; }
        }

        private void Initialize()
        {
            // Show cédule d'amortissements only if necessary
            {
                // These refer to the net-value cells that are defined at the end of this method.
                var soldeDebut = Etat.GetCell(EtatType, "main", "ValeurNetteImmobilisations", "SoldeDebut");
                var soldeFin = Etat.GetCell(EtatType, "main", "ValeurNetteImmobilisations", "SoldeFin");

                // The report is active when either net value is non-zero, so a schedule whose
                // opening and closing net values are both zero stays hidden. Register and
                // Unregister hook the same handler onto both cells so that a change to either one
                // re-evaluates the condition.
                _provider.SetEtat(new Activated { Method = () => soldeDebut.GetValue<Montant>() != Montant.Zero || soldeFin.GetValue<Montant>() != Montant.Zero, Register = h => { soldeDebut.ValueChanged += h; soldeFin.ValueChanged += h; }, Unregister = h => { soldeDebut.ValueChanged -= h; soldeFin.ValueChanged -= h; } }, null);
            }

            // Cout
            _provider.SetRow(
                "main.ItemCout", new Visibility<Wrapper>(IsWrapperNotEmpty),
                new Items<Wrapper> { Method = GetWrapers, Register = h => Fiscal.ImmosChanged += h, Unregister = h => Fiscal.ImmosChanged -= h }
            );
            // Each Wrapper member is a delegate, so every cell reads the current asset value when
            // evaluated rather than a copy taken when the rows were built.
            _provider.SetCell("main.ItemCout.Libelle", new Value<string, Wrapper>(i => i.Libelle()));
            // The placeholder category is shown as an empty string instead of its id.
            _provider.SetCell("main.ItemCout.Categorie", new Value<string, Wrapper>(i => i.Categorie().Id != CategorieAmortissement.Empty.Id ? i.Categorie().Id : string.Empty));
            _provider.SetCell("main.ItemCout.SoldeDebut", new Value<Montant, Wrapper>(i => i.SoldeDebut()));
            _provider.SetCell("main.ItemCout.Acquisition", new Value<Montant, Wrapper>(i => i.Acquisition()));
            _provider.SetCell("main.ItemCout.Ajustement", new Value<Montant, Wrapper>(i => i.Ajustement()));
            _provider.SetCell("main.ItemCout.Disposition", new Value<Montant, Wrapper>(i => i.Disposition()));
            _provider.SetCell("main.ItemCout.SoldeFin", new Value<Montant, Wrapper>(i => i.SoldeFin()));

            // Cout total
            {
                // These handles address the item-row columns as a whole, and the totals below fold
                // them across all generated rows.
                var soldeDebut = Etat.GetCell(EtatType, "main", "ItemCout", "SoldeDebut");
                var acquisition = Etat.GetCell(EtatType, "main", "ItemCout", "Acquisition");
                var ajustement = Etat.GetCell(EtatType, "main", "ItemCout", "Ajustement");
                var disposition = Etat.GetCell(EtatType, "main", "ItemCout", "Disposition");
                var soldeFin = Etat.GetCell(EtatType, "main", "ItemCout", "SoldeFin");

                // Sums the SoldeDebut column across every ItemCout row by applying the addition
                // pairwise. For example, rows of 100 and 250 give 350.
                _provider.SetCell("main.TotalCout.SoldeDebut", new Value<Montant>(() => soldeDebut.GetValue<Montant>((m1, m2) => m1 + m2)));
                _provider.SetCell("main.TotalCout.Acquisition", new Value<Montant>(() => acquisition.GetValue<Montant>((m1, m2) => m1 + m2)));
                _provider.SetCell("main.TotalCout.Ajustement", new Value<Montant>(() => ajustement.GetValue<Montant>((m1, m2) => m1 + m2)));
                _provider.SetCell("main.TotalCout.Disposition", new Value<Montant>(() => disposition.GetValue<Montant>((m1, m2) => m1 + m2)));
                _provider.SetCell("main.TotalCout.SoldeFin", new Value<Montant>(() => soldeFin.GetValue<Montant>((m1, m2) => m1 + m2)));
            }

            // Amortissement
            _provider.SetRow(
                "main.ItemAmortissement", new Visibility<ImmoFiscale>(IsAmmortissementNotEmpty),
                new Items<ImmoFiscale> { Method = GetImmobilisations, Register = h => Fiscal.ImmosChanged += h, Unregister = h => Fiscal.ImmosChanged -= h }
                );
            // Unlike the cost section, amortization rows bind directly to ImmoFiscale, one row per
            // asset, with no Wrapper.
            _provider.SetCell("main.ItemAmortissement.Libelle", new Value<string, ImmoFiscale>(i => i.Libelle));
            _provider.SetCell("main.ItemAmortissement.Categorie", new Value<string, ImmoFiscale>(i => i.Categorie.Id != CategorieAmortissement.Empty.Id ? i.Categorie.Id : string.Empty));
            // The rate comes from the asset's category.
            _provider.SetCell("main.ItemAmortissement.Taux", new Value<TauxAmortissement, ImmoFiscale>(i => i.Categorie.Taux));
            _provider.SetCell("main.ItemAmortissement.SoldeDebut", new Value<Montant, ImmoFiscale>(i => i.AmmSoldeAnP));
            _provider.SetCell("main.ItemAmortissement.DPA", new Value<Montant, ImmoFiscale>(i => i.AmmDepense));
            _provider.SetCell("main.ItemAmortissement.Ajustement", new Value<Montant, ImmoFiscale>(i => i.AmmAjustement));
            _provider.SetCell("main.ItemAmortissement.SoldeFin", new Value<Montant, ImmoFiscale>(i => i.AmmSoldeAnC));

            // Amortissement total
            {
                var soldeDebut = Etat.GetCell(EtatType, "main", "ItemAmortissement", "SoldeDebut");
                var dpa = Etat.GetCell(EtatType, "main", "ItemAmortissement", "DPA");
                var ajustement = Etat.GetCell(EtatType, "main", "ItemAmortissement", "Ajustement");
                var soldeFin = Etat.GetCell(EtatType, "main", "ItemAmortissement", "SoldeFin");

                // The amortization totals use the same pairwise summing as the cost totals, here
                // over the ItemAmortissement rows.
                _provider.SetCell("main.TotalAmortissement.SoldeDebut", new Value<Montant>(() => soldeDebut.GetValue<Montant>((m1, m2) => m1 + m2)));
                _provider.SetCell("main.TotalAmortissement.DPA", new Value<Montant>(() => dpa.GetValue<Montant>((m1, m2) => m1 + m2)));
                _provider.SetCell("main.TotalAmortissement.Ajustement", new Value<Montant>(() => ajustement.GetValue<Montant>((m1, m2) => m1 + m2)));
                _provider.SetCell("main.TotalAmortissement.SoldeFin", new Value<Montant>(() => soldeFin.GetValue<Montant>((m1, m2) => m1 + m2)));
            }

            // Valeur nette des immos
            {
                var soldeDebutCout = Etat.GetCell(EtatType, "main", "TotalCout", "SoldeDebut");
                var soldeDebutAmortissement = Etat.GetCell(EtatType, "main", "TotalAmortissement", "SoldeDebut");
                var soldeFinCout = Etat.GetCell(EtatType, "main", "TotalCout", "SoldeFin");
                var soldeFinAmortissement = Etat.GetCell(EtatType, "main", "TotalAmortissement", "SoldeFin");

                // Net value is total cost minus total amortization for the same period. For
                // example, 1000 − 400 gives 600. These two cells feed the activation condition set
                // at the top of this method.
                _provider.SetCell("main.ValeurNetteImmobilisations.SoldeDebut", new Value<Montant>(() => soldeDebutCout.GetValue<Montant>() - soldeDebutAmortissement.GetValue<Montant>()));
                _provider.SetCell("main.ValeurNetteImmobilisations.SoldeFin", new Value<Montant>(() => soldeFinCout.GetValue<Montant>() - soldeFinAmortissement.GetValue<Montant>()));
            }
        }

        /// <summary>
        /// A cost row is collapsed only when all five of its amounts equal zero. If any single one
        /// is non-zero, the row stays visible.
        /// </summary>
        private static VisibleState IsWrapperNotEmpty(Row row, Wrapper item)
        {
            // Check if cout is not zero
            return item.SoldeDebut() == Montant.Zero && item.Acquisition() == Montant.Zero && item.Ajustement() == Montant.Zero && item.Disposition() == Montant.Zero && item.SoldeFin() == Montant.Zero ? VisibleState.Collapsed : VisibleState.Visible;
        }

        /// <summary>
        /// This is the same rule applied to the four amortization amounts.
        /// </summary>
        private static VisibleState IsAmmortissementNotEmpty(Row row, ImmoFiscale item)
        {
            // Check if amortissment is not zero
            return item.AmmSoldeAnP == Montant.Zero && item.AmmDepense == Montant.Zero && item.AmmAjustement == Montant.Zero && item.AmmSoldeAnC == Montant.Zero ? VisibleState.Collapsed : VisibleState.Visible;
        }

        /// <summary>
        /// Lazy iterator that is re-run on each enumeration. Every asset produces two cost rows in
        /// this order: first its regular figures, then its PNA-suffixed figures. Two assets
        /// therefore give four rows.
        /// </summary>
        private IEnumerable<Wrapper> GetWrapers()
        {
            // Each iteration gets its own thisImmo variable under the current C# foreach rules, so
            // each Wrapper's delegates stay bound to their own asset.
            foreach (var thisImmo in GetImmobilisations())
            {
                yield return new Wrapper
                {
                    Libelle = () => thisImmo.Libelle,
                    Categorie = () => thisImmo.Categorie,
                    SoldeDebut = () => thisImmo.CoutAnP,
                    Acquisition = () => thisImmo.CoutAcquisition,
                    Ajustement = () => thisImmo.CoutAjustement,
                    Disposition = () => thisImmo.CoutDisposition,
                    SoldeFin = () => thisImmo.CoutAnC,
                };
                // This second wrapper maps the same columns to the PNA-suffixed properties. It can
                // be collapsed on its own by IsWrapperNotEmpty when all those amounts are zero.
                yield return new Wrapper
                {
                    Libelle = () => thisImmo.LibellePNA,
                    Categorie = () => thisImmo.CategoriePNA,
                    SoldeDebut = () => thisImmo.CoutAnPPNA,
                    Acquisition = () => thisImmo.CoutAcquisitionPNA,
                    Ajustement = () => thisImmo.CoutAjustementPNA,
                    Disposition = () => thisImmo.CoutDispositionPNA,
                    SoldeFin = () => thisImmo.CoutAnCPNA,
                };
            }
        }

        /// <summary>
        /// Gives the cost rows a single uniform shape over two different property sets of
        /// ImmoFiscale, so one set of SetCell formulas serves both.
        /// </summary>
        private class Wrapper
        {
            public Func<string> Libelle { get; set; }
            public Func<CategorieAmortissement> Categorie { get; set; }
            public Func<Montant> SoldeDebut { get; set; }
            public Func<Montant> Acquisition { get; set; }
            public Func<Montant> Ajustement { get; set; }
            public Func<Montant> Disposition { get; set; }
            public Func<Montant> SoldeFin { get; set; }
        }
    }

    /// <summary>
    /// Cédule des immobilisations et fournitures (provinciales)
    /// </summary>
    public class Fisc_CeduleProvincialFormulaProvider : Fisc_CeduleFormulaProvider
    {
        protected override Document EtatType
        {
            // Selects the provincial schedule report.
            get { return EtatTypes.Fisc_Cedule_Provinciale; }
        }

        protected override IEnumerable<ImmoFiscale> GetImmobilisations()
        {
            // Passes false to GetImmosProvinciales; the short-term rental variant below passes
            // true.
            return Fiscal.GetImmosProvinciales(false);
        }
    }

    /// <summary>
    /// Cédule des immobilisations et fournitures (provinciales) - Location court terme
    /// </summary>
    public class Fisc_CeduleProvincialLocationFormulaProvider : Fisc_CeduleFormulaProvider
    {
        protected override Document EtatType
        {
            // Selects the short-term rental variant of the provincial schedule.
            get { return EtatTypes.Fisc_Cedule_Provinciale_Location; }
        }

        protected override IEnumerable<ImmoFiscale> GetImmobilisations()
        {
            // Passes true to GetImmosProvinciales to obtain the rental asset list.
            return Fiscal.GetImmosProvinciales(true);
        }
    }
}
