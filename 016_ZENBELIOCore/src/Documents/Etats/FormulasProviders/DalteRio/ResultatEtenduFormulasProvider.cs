/*
 * Builds the extended-result statement as a FormulasProvider: net income copied from the Resultat
 * statement, followed by rows for six account codes and two variation rows. Each combined row
 * passes two codes to one debit formula. "Autres Elements" adds four rows, and the total adds that
 * sum to net income. These sums are computed by private methods that re-read the cells through
 * Etat on each evaluation. Every static source must be assigned before construction, because Etat
 * is dereferenced at once.
 */
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio
{
    public class ResultatEtenduFormulasProvider
    {
        /// <summary>
        /// Account codes read by the Libelle, CourantDebit and ComparatifDebit formulas; each code
        /// feeds its own row, and some also feed a variation row.
        /// </summary>
        private static readonly string
            _Gains_Pertes_Latents_Change = "900100",
            _Gains_Pertes_Couverture_Change = "900200",
            _Gains_Pertes_Actifs_Financiers = "900050",
            _Ajustement_Actifs_Financiers = "900400",
            _Gains_Pertes_Couverture_Flux = "900500",
            _Gains_Pertes_Couverture_Flux_Anterieurs = "900600";
        /// <summary>
        /// Shared by every instance, so assigning one changes the sources of every provider
        /// constructed afterwards.
        /// </summary>
        public static AnneesFormulas Annees { get; set; }
        public static ChiffrierFormulas Chiffrier { get; set; }
        public static EtatFormulas Etat { get; set; }
        public static EntrepriseFormulas Entreprise { get; set; }

        private readonly FormulasProvider provider;
        /// <summary>
        /// initialize needs the provider already created, since every cell and row is registered
        /// into it.
        /// </summary>
        public ResultatEtenduFormulasProvider()
        {
            this.provider = new FormulasProvider();

            initialize();
        }

        public FormulasProvider FormulasProvider { get { return this.provider; } }

        private void initialize()
        {

            // Handles to the total cells are taken once and shared by the visibility rule and its
            // Register and Unregister pair.
            var TotalCourant = Etat.GetCell(EtatTypes.ResultatEtendu, "main", "Total", "Courant");
            var TotalPrecedent = Etat.GetCell(EtatTypes.ResultatEtendu, "main", "Total", "Precedent");

            // Pour ne pas affichées la section si tous les soldes sont à zéros
            this.provider.SetEtat(
                  new Activated
                  {
                      Method = () =>
                      {
                          // Shown only when the Entreprise ResultatEtendu flag is set and at least
                          // one period total is nonzero; a flag of false hides it even if the
                          // totals are 500 and 0.
                          return
                          Entreprise.ResultatEtendu &&
                          (
                              TotalCourant.GetValue<Montant>() != Montant.Zero ||
                              TotalPrecedent.GetValue<Montant>() != Montant.Zero
                          );
                      },
                      Register = h =>
                      {
                          TotalCourant.ValueChanged += h;
                          TotalPrecedent.ValueChanged += h;
                      },
                      Unregister = h =>
                      {
                          TotalCourant.ValueChanged -= h;
                          TotalPrecedent.ValueChanged -= h;
                      }
                  },

                  new Titre(() => "Résultat étendu" + Entreprise.GetTypeDalteRioText(false))
            );

            provider.SetCell<string>(@"main.Periode.Courant", new Value<string>(new AppliedValueFormula<string>(Annees.AnneeCourante)));
            provider.SetCell<string>(@"main.Periode.Precedent", new Value<string>(new AppliedValueFormula<string>(Annees.AnneePrecedente)));

            provider.SetCell<string>(@"main.PeriodeMois.Courant", new Value<string>(new AppliedValueFormula<string>(Annees.TotalMoisAnneeCourante)));

            provider.SetCell<string>(@"main.PeriodeMois.Precedent", new Value<string>(new AppliedValueFormula<string>(Annees.TotalMoisAnneePrecedente)));

            // Period, month-count and currency rows are registered as fixed rows.
            this.provider.SetFixedRow(@"main.Periode");
            this.provider.SetFixedRow(@"main.PeriodeMois");

            this.provider.SetFixedRow(@"main.Dollars");

            // Net income is read from the Resultat statement's cell without an aggregator, so this
            // cell depends on that statement being built.
            provider.SetCell<Montant>(@"main.Benefice net.Courant", new Value<Montant>(Etat.GetCellValue<Montant>(EtatTypes.Resultat, "main", "Benefice net", "Courant")));

            provider.SetCell<Montant>(@"main.Benefice net.Precedent", new Value<Montant>(Etat.GetCellValue<Montant>(EtatTypes.Resultat, "main", "Benefice net", "Precedent")));

            provider.SetCell<string>(@"main.Gains Pertes Latents Change.Libelle", new Value<string>(Chiffrier.LibelleFormula(_Gains_Pertes_Latents_Change)));

            // Current and comparative amounts both use the debit variants for a single account
            // code.
            provider.SetCell<Montant>(@"main.Gains Pertes Latents Change.Courant", new Value<Montant>(Chiffrier.CourantDebitFormula(_Gains_Pertes_Latents_Change)));

            provider.SetCell<Montant>(@"main.Gains Pertes Latents Change.Precedent", new Value<Montant>(Chiffrier.ComparatifDebitFormula(_Gains_Pertes_Latents_Change)));


            provider.SetCell<string>(@"main.Gains Pertes Couverture Change.Libelle", new Value<string>(Chiffrier.LibelleFormula(_Gains_Pertes_Couverture_Change)));

            provider.SetCell<Montant>(@"main.Gains Pertes Couverture Change.Courant", new Value<Montant>(Chiffrier.CourantDebitFormula(_Gains_Pertes_Couverture_Change)));

            provider.SetCell<Montant>(@"main.Gains Pertes Couverture Change.Precedent", new Value<Montant>(Chiffrier.ComparatifDebitFormula(_Gains_Pertes_Couverture_Change)));


            provider.SetCell<string>(@"main.Gains Pertes Actifs Financiers.Libelle", new Value<string>(Chiffrier.LibelleFormula(_Gains_Pertes_Actifs_Financiers)));

            provider.SetCell<Montant>(@"main.Gains Pertes Actifs Financiers.Courant", new Value<Montant>(Chiffrier.CourantDebitFormula(_Gains_Pertes_Actifs_Financiers)));

            provider.SetCell<Montant>(@"main.Gains Pertes Actifs Financiers.Precedent", new Value<Montant>(Chiffrier.ComparatifDebitFormula(_Gains_Pertes_Actifs_Financiers)));


            provider.SetCell<string>(@"main.Ajustement Actifs Financiers.Libelle", new Value<string>(Chiffrier.LibelleFormula(_Ajustement_Actifs_Financiers)));

            provider.SetCell<Montant>(@"main.Ajustement Actifs Financiers.Courant", new Value<Montant>(Chiffrier.CourantDebitFormula(_Ajustement_Actifs_Financiers)));

            provider.SetCell<Montant>(@"main.Ajustement Actifs Financiers.Precedent", new Value<Montant>(Chiffrier.ComparatifDebitFormula(_Ajustement_Actifs_Financiers)));


            // The variation rows take their label from one code, but their amounts come from the
            // debit formula over two codes together.
            provider.SetCell<string>(@"main.Variation Gains Pertes Actifs Financiers.Libelle", new Value<string>(Chiffrier.LibelleFormula(_Ajustement_Actifs_Financiers)));

            // Two codes are passed to one debit formula, so this row carries a combined figure for
            // financial-asset gains and their adjustment.
            provider.SetCell<Montant>(@"main.Variation Gains Pertes Actifs Financiers.Courant", new Value<Montant>(Chiffrier.CourantDebitFormula(_Gains_Pertes_Actifs_Financiers, _Ajustement_Actifs_Financiers)));

            provider.SetCell<Montant>(@"main.Variation Gains Pertes Actifs Financiers.Precedent", new Value<Montant>(Chiffrier.ComparatifDebitFormula(_Gains_Pertes_Actifs_Financiers, _Ajustement_Actifs_Financiers)));


            provider.SetCell<string>(@"main.Gains Pertes Couverture Flux.Libelle", new Value<string>(Chiffrier.LibelleFormula(_Gains_Pertes_Couverture_Flux)));

            provider.SetCell<Montant>(@"main.Gains Pertes Couverture Flux.Courant", new Value<Montant>(Chiffrier.CourantDebitFormula(_Gains_Pertes_Couverture_Flux)));

            provider.SetCell<Montant>(@"main.Gains Pertes Couverture Flux.Precedent", new Value<Montant>(Chiffrier.ComparatifDebitFormula(_Gains_Pertes_Couverture_Flux)));


            provider.SetCell<string>(@"main.Gains Pertes Couverture Flux Anterieurs.Libelle", new Value<string>(Chiffrier.LibelleFormula(_Gains_Pertes_Couverture_Flux_Anterieurs)));

            provider.SetCell<Montant>(@"main.Gains Pertes Couverture Flux Anterieurs.Courant", new Value<Montant>(Chiffrier.CourantDebitFormula(_Gains_Pertes_Couverture_Flux_Anterieurs)));

            provider.SetCell<Montant>(@"main.Gains Pertes Couverture Flux Anterieurs.Precedent", new Value<Montant>(Chiffrier.ComparatifDebitFormula(_Gains_Pertes_Couverture_Flux_Anterieurs)));


            provider.SetCell<string>(@"main.Variation Gains Pertes Flux.Libelle", new Value<string>(Chiffrier.LibelleFormula(_Gains_Pertes_Couverture_Flux_Anterieurs)));

            // Same two-code pattern as the financial-asset variation, here combining cash-flow
            // hedge gains with the earlier-period code.
            provider.SetCell<Montant>(@"main.Variation Gains Pertes Flux.Courant", new Value<Montant>(Chiffrier.CourantDebitFormula(_Gains_Pertes_Couverture_Flux, _Gains_Pertes_Couverture_Flux_Anterieurs)));

            provider.SetCell<Montant>(@"main.Variation Gains Pertes Flux.Precedent", new Value<Montant>(Chiffrier.ComparatifDebitFormula(_Gains_Pertes_Couverture_Flux, _Gains_Pertes_Couverture_Flux_Anterieurs)));



            // Computed by GetTotalAutreElementsCourant rather than from accounts, so its value
            // follows the cells it reads.
            provider.SetCell<Montant>(@"main.Autres Elements.Courant", new Value<Montant>(new AppliedValueFormula<Montant>(GetTotalAutreElementsCourant)));


            provider.SetCell<Montant>(@"main.Autres Elements.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(GetTotalAutreElementsPrecedent)));

            provider.SetCell<Montant>(@"main.Total.Courant", new Value<Montant>(new AppliedValueFormula<Montant>(GetTotalCourant)));


            provider.SetCell<Montant>(@"main.Total.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(GetTotalPrecedent)));
        }

        /// <summary>
        /// Adds four rows: latent exchange, exchange hedge, and the two variation rows. The single
        /// financial-asset, adjustment and cash-flow rows are left out because the variation rows
        /// already combine them. Values of 100, -20, 50 and 0 give 130.
        /// </summary>
        private Montant GetTotalAutreElementsCourant()
        {
            return Etat.GetCell(EtatTypes.ResultatEtendu, "main", "Gains Pertes Latents Change", "Courant").GetValue<Montant>() +
            Etat.GetCell(EtatTypes.ResultatEtendu, "main", "Gains Pertes Couverture Change", "Courant").GetValue<Montant>() +
            Etat.GetCell(EtatTypes.ResultatEtendu, "main", "Variation Gains Pertes Actifs Financiers", "Courant").GetValue<Montant>() +
            Etat.GetCell(EtatTypes.ResultatEtendu, "main", "Variation Gains Pertes Flux", "Courant").GetValue<Montant>();
        }

        /// <summary>
        /// Same four rows as the current sum, read from the Precedent column.
        /// </summary>
        private Montant GetTotalAutreElementsPrecedent()
        {
            return Etat.GetCell(EtatTypes.ResultatEtendu, "main", "Gains Pertes Latents Change", "Precedent").GetValue<Montant>() +
            Etat.GetCell(EtatTypes.ResultatEtendu, "main", "Gains Pertes Couverture Change", "Precedent").GetValue<Montant>() +
            Etat.GetCell(EtatTypes.ResultatEtendu, "main", "Variation Gains Pertes Actifs Financiers", "Precedent").GetValue<Montant>() +
            Etat.GetCell(EtatTypes.ResultatEtendu, "main", "Variation Gains Pertes Flux", "Precedent").GetValue<Montant>();
        }

        /// <summary>
        /// Adds Autres Elements to net income, so 130 and 1000 give a current total of 1130. That
        /// total in turn decides visibility.
        /// </summary>
        private Montant GetTotalCourant()
        {
            return Etat.GetCell(EtatTypes.ResultatEtendu, "main", "Autres Elements", "Courant").GetValue<Montant>() +
            Etat.GetCell(EtatTypes.ResultatEtendu, "main", "Benefice net", "Courant").GetValue<Montant>();
        }

        /// <summary>
        /// Comparative-period counterpart of GetTotalCourant.
        /// </summary>
        private Montant GetTotalPrecedent()
        {
            return Etat.GetCell(EtatTypes.ResultatEtendu, "main", "Autres Elements", "Precedent").GetValue<Montant>() +
            Etat.GetCell(EtatTypes.ResultatEtendu, "main", "Benefice net", "Precedent").GetValue<Montant>();
        }

    }
}
