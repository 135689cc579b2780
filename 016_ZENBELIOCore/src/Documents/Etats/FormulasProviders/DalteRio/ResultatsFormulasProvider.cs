/*
 * Builds the formula set for a results statement: the constructor creates a FormulasProvider and
 * fills it at once, keyed by dotted "section.row.column" paths, with cell formulas, row visibility
 * rules and a statement title. Amount cells either mirror totals taken from other statements
 * through Etat.GetCell or chain the statement's own cells into running subtotals, from revenue
 * down to net profit, for a current and a previous column. Each derived cell carries
 * Register/Unregister lambdas that attach a change handler to every source it reads, so it
 * recalculates when its inputs change. Labels pick their wording from the signs of both columns
 * and from the entity form. The six static services must be assigned before an instance is built.
 */
using System;
using System.Linq;
using Commons;
using ZENBELIO.Data;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Documents.Etats.Formulas;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio
{
    /// <summary>
    /// The only instance state is the provider. Everything else is read through the static
    /// services, so two instances built while the same services are assigned register identical
    /// formulas into separate providers.
    /// </summary>
    public class ResultatsFormulasProvider
    {
        /// <summary>
        /// The six static services are shared by every instance and are read as soon as the
        /// constructor runs, because the constructor calls Initialize immediately. Any service
        /// still null at that point makes the first call on it throw. Lambdas that name a service
        /// directly, such as Entreprise.EntiteJuridique, read the property again at each
        /// evaluation. Cell handles obtained from Etat.GetCell are captured only once, during
        /// Initialize.
        /// </summary>
        public static OrderFormulas Orders { get; set; }
        public static AnneesFormulas Annees { get; set; }
        public static ChiffrierFormulas Chiffrier { get; set; }
        public static EtatFormulas Etat { get; set; }
        public static VisibilityFormulas Visibility { get; set; }
        public static EntrepriseFormulas Entreprise { get; set; }

        /// <summary>
        /// These selector strings are passed unchanged to Chiffrier calls (GetLignes, Handler,
        /// Libelle, the Courant/Comparatif formulas, LibelleSection and GetSection). Their syntax,
        /// a comma list or two codes joined by a dash, is therefore whatever Chiffrier accepts.
        /// Gains is used both to fetch lines and to obtain its change handler, so both calls must
        /// receive the same string.
        /// </summary>
        private const string
            Gains = "s581300, s775500",
            PerteValeurAcquisition = "578000, 769000",
            Impots = "s794000",
            ImpotsExigibles = "794250, 794600",
            ImpotsFuturs = "794500",
            QuotePart = "s795000",
            ElementExtraordinaire = "s796000",
            CoutProduitsVendusEntreprise = "s610000-620000"
            ;

        /// <summary>
        /// Created once in the constructor and never replaced. Every SetEtat, SetCell, SetRow and
        /// SetFixedRow call made by Initialize lands in this object.
        /// </summary>
        private readonly FormulasProvider _provider;

        public ResultatsFormulasProvider()
        {
            // The provider has to exist before Initialize runs, because Initialize writes every
            // registration into _provider. Swapping these two statements would make the first
            // SetEtat call fail on a null field.
            _provider = new FormulasProvider();
            Initialize();
        }

        
        /// <summary>
        /// This gives callers access to the fully populated provider. The property adds nothing of
        /// its own; the provider is complete by the time the constructor returns.
        /// </summary>
        public FormulasProvider FormulasProvider { get { return _provider; } }

        /// <summary>
        /// Builds the activation test for the whole statement. The statement counts as active when
        /// revenue, cost of goods sold, the expense subtotal or the before-tax profit is non-zero
        /// in the current column. When the company has more than one fiscal year, the same four
        /// rows in the previous column are also checked. The eight cell handles are fetched once
        /// here, while the lambda reads their values only when it is evaluated.
        /// </summary>
        private static Activated GetActivatedFormula(bool anneeFiscaleUnique)
        {
            // The variable named autresProduitsCourant, like autresProduitsPrecedent, actually
            // addresses the "Benefice avant impots" row. Keep the row name in mind, not the
            // variable name, when changing this test.
            var chiffreDaffaireCourant = Etat.GetCell(EtatTypes.Resultat, "main", "Chiffre d'affaires", "Courant");
            var cmvCourant = Etat.GetCell(EtatTypes.Resultat, "main", "Cout des marchandises vendues", "Courant");
            var totalFraisCourant = Etat.GetCell(EtatTypes.Resultat, "main", "Sous total frais", "Courant");
            var autresProduitsCourant = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice avant impots", "Courant");

            var chiffreDaffairePrecedent = Etat.GetCell(EtatTypes.Resultat, "main", "Chiffre d'affaires", "Precedent");
            var cmvPrecedent = Etat.GetCell(EtatTypes.Resultat, "main", "Cout des marchandises vendues", "Precedent");
            var totalFraisPrecedent = Etat.GetCell(EtatTypes.Resultat, "main", "Sous total frais", "Precedent");
            var autresProduitsPrecedent = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice avant impots", "Precedent");

            // Short-circuit evaluation stops at the first non-zero current amount. With
            // anneeFiscaleUnique true, the `!anneeFiscaleUnique &&` guard skips the previous
            // column entirely. For example, all current amounts at zero and a previous revenue of
            // 500 still gives false, because only the current column is checked.
            return new Activated(new ActivatedFormula(() => chiffreDaffaireCourant.GetValue<Montant>() != Montant.Zero
                                     || cmvCourant.GetValue<Montant>() != Montant.Zero
                                     || totalFraisCourant.GetValue<Montant>() != Montant.Zero
                                     || autresProduitsCourant.GetValue<Montant>() != Montant.Zero
                                     || (!anneeFiscaleUnique &&
                                         (chiffreDaffairePrecedent.GetValue<Montant>() != Montant.Zero
                                          || cmvPrecedent.GetValue<Montant>() != Montant.Zero
                                          || totalFraisPrecedent.GetValue<Montant>() != Montant.Zero
                                          || autresProduitsPrecedent.GetValue<Montant>() != Montant.Zero))));
        }

        /// <summary>
        /// Registration runs top to bottom in dependency order: headers first, then mirrored
        /// totals, then the chained subtotals from gross profit down to net profit, then visibility
        /// rules. Several later formulas read Resultat cells that earlier SetCell calls define,
        /// such as "Benefice brut" and "Sous total frais".
        /// </summary>
        private void Initialize()
        {
            // AnneeFiscaleUnique is passed as a plain bool. Its value is therefore fixed when the
            // statement is built, and a later change to Entreprise.Periodes does not alter which
            // columns the activation test checks. The title lambda, by contrast, asks Entreprise
            // for the type text on every evaluation.
            _provider.SetEtat(GetActivatedFormula(Entreprise.Periodes.AnneeFiscaleUnique), new Titre(new TitreFormula(() => "Résultats" + Entreprise.GetTypeDalteRioText(true))));
            // The four header cells take their text from the Annees formulas for the current and
            // previous year and for each period's month count. None of them has
            // Register/Unregister, unlike the amount cells further down.
            _provider.SetCell("main.Periode.Courant", new Value<string>(new AppliedValueFormula<string>(Annees.AnneeCourante)));
            _provider.SetCell("main.Periode.Precedent", new Value<string>(new AppliedValueFormula<string>(Annees.AnneePrecedente)));
            _provider.SetCell("main.PeriodeMois.Courant", new Value<string>(new AppliedValueFormula<string>(Annees.TotalMoisAnneeCourante)));
            _provider.SetCell("main.PeriodeMois.Precedent", new Value<string>(new AppliedValueFormula<string>(Annees.TotalMoisAnneePrecedente)));

            // The three header rows are marked through SetFixedRow instead of receiving value or
            // visibility formulas of their own here.
            _provider.SetFixedRow("main.Periode");
            _provider.SetFixedRow("main.PeriodeMois");
            _provider.SetFixedRow("main.Dollars");

            var tvca = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Titre chiffre d'affaires", "Libelle"); // ne pas supprimer (ce fetch va initializer les sections de chiffre d'affaires)
            // These handles point at the ChiffreAffaire statement's totals. The Resultat revenue
            // cells below simply mirror them, so the revenue shown here always equals that
            // statement's "Total chiffre d'affaire" row.
            var tvccc = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Total chiffre d'affaire", "Courant");
            var tvccp = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Total chiffre d'affaire", "Precedent");
            var tvefc = Etat.GetRow(EtatTypes.Resultat, "main", "Benefice net"); // ne pas supprimer (pour initialize le row des resultats avant de le fetch en dessous)

            // The revenue label comes from GetTitreChiffreAffaire, which upper-cases the
            // ChiffreAffaire title and may append an annex reference.
            _provider.SetCell("main.Chiffre d'affaires.Libelle", new Value<string>(GetTitreChiffreAffaire()));
            // Mirror pattern used throughout this method: the formula reads the source cell each
            // time it is evaluated. Register and Unregister attach and detach the consumer's
            // handler h on that same source's ValueChanged event. The two lambdas must stay
            // symmetric; a Register without a matching Unregister leaves h attached to the source
            // after the consumer lets go.
            _provider.SetCell("main.Chiffre d'affaires.Courant", new Value<Montant>(new AppliedValueFormula<Montant>(tvccc.GetValue<Montant>))
                                                                                    {
                                                                                        Register = h => tvccc.ValueChanged += h,
                                                                                        Unregister = h => tvccc.ValueChanged -= h
                                                                                    });
            _provider.SetCell("main.Chiffre d'affaires.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(tvccp.GetValue<Montant>))
                                                                                    {
                                                                                        Register = h => tvccp.ValueChanged += h,
                                                                                        Unregister = h => tvccp.ValueChanged -= h
                                                                                    });

            // Cost of goods sold mirrors the ChiffreAffaire statement's "Grand total" row, not its
            // "Total produits vendus" row. The latter only influences which label
            // CoutMarchandisesVenduesLibelle picks.
            var tcmvc = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Grand total", "Courant");
            var tcmcp = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Grand total", "Precedent");
            // The label formula is wrapped by Orders.GetLibelleWithAnnexe with the ChiffreAffaire
            // annex type. The annex reference therefore follows that statement, not a separate
            // cost annex.
            _provider.SetCell("main.Cout des marchandises vendues.Libelle", new Value<string>(Orders.GetLibelleWithAnnexe(CoutMarchandisesVenduesLibelle(), EtatTypes.ChiffreAffaire)));
            _provider.SetCell("main.Cout des marchandises vendues.Courant", new Value<Montant>(new AppliedValueFormula<Montant>(tcmvc.GetValue<Montant>))
                                                                                               {
                                                                                                   Register = h => tcmvc.ValueChanged += h,
                                                                                                   Unregister = h => tcmvc.ValueChanged -= h
                                                                                               });
            _provider.SetCell("main.Cout des marchandises vendues.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(tcmcp.GetValue<Montant>))
                                                                                               {
                                                                                                   Register = h => tcmcp.ValueChanged += h,
                                                                                                   Unregister = h => tcmcp.ValueChanged -= h
                                                                                               });

            // Gross profit is computed from the Resultat cells registered just above rather than
            // from the ChiffreAffaire cells directly. The chain is therefore: ChiffreAffaire
            // total, then Resultat revenue, then gross profit.
            var cac = Etat.GetCell(EtatTypes.Resultat, "main", "Chiffre d'affaires", "Courant");
            var cap = Etat.GetCell(EtatTypes.Resultat, "main", "Chiffre d'affaires", "Precedent");
            var cmvc = Etat.GetCell(EtatTypes.Resultat, "main", "Cout des marchandises vendues", "Courant");
            var cmvp = Etat.GetCell(EtatTypes.Resultat, "main", "Cout des marchandises vendues", "Precedent");
            _provider.SetCell("main.Benefice brut.Libelle", new Value<string>(BeneficeBrutLibelle()));
            // Current gross profit is revenue minus cost of goods sold; for example 1,000 − 600 =
            // 400. Register subscribes to both operands. Dropping either subscription would leave
            // this cell stale whenever that operand changes.
            _provider.SetCell("main.Benefice brut.Courant", new Value<Montant>(new AppliedValueFormula<Montant>(() => cac.GetValue<Montant>() - cmvc.GetValue<Montant>()))
                                                                               {
                                                                                   Register = h =>
                                                                                              {
                                                                                                  cmvc.ValueChanged += h;
                                                                                                  cac.ValueChanged += h;
                                                                                              },
                                                                                   Unregister = h =>
                                                                                                {
                                                                                                    cmvc.ValueChanged -= h;
                                                                                                    cac.ValueChanged -= h;
                                                                                                }
                                                                               });
            // Same subtraction for the previous column, built from the Precedent handles. The two
            // columns never mix.
            _provider.SetCell("main.Benefice brut.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(() => cap.GetValue<Montant>() - cmvp.GetValue<Montant>()))
                                                                                 {
                                                                                     Register = h =>
                                                                                                {
                                                                                                    cmvp.ValueChanged += h;
                                                                                                    cap.ValueChanged += h;
                                                                                                },
                                                                                     Unregister = h =>
                                                                                                  {
                                                                                                      cmvp.ValueChanged -= h;
                                                                                                      cap.ValueChanged -= h;
                                                                                                  }
                                                                                 });

            // Each expense block reads three cells from its own annex statement: the annex title,
            // the current total and the previous total. It then registers a label and two mirrored
            // amounts under "main.Frais", so the expense subtotal can fold the whole group.
            var fvTitre = Etat.GetCell(EtatTypes.FraisVariables, "main", "Titre annexe", "Libelle");
            var fvc = Etat.GetCell(EtatTypes.FraisVariables, "main", "Total", "Courant");
            var fvp = Etat.GetCell(EtatTypes.FraisVariables, "main", "Total", "Precedent");
            // The label keeps only the text after the first " - " in the annex title. For example,
            // "Annexe 3 - Frais variables" becomes "Frais variables". That text is then handed to
            // GetLibelleWithAnnexe for the FraisVariables annex.
            _provider.SetCell("main.Frais.Frais variables.Libelle", new Value<string>(Orders.GetLibelleWithAnnexe(new AppliedValueFormula<string>(() => fvTitre.GetValue<string>().Substring(fvTitre.GetValue<string>().IndexOf(" - ") + 3)), EtatTypes.FraisVariables)));
            // These are the current and previous variable-cost totals, mirrored one to one from
            // the FraisVariables statement.
            _provider.SetCell("main.Frais.Frais variables.Courant", new Value<Montant>(new AppliedValueFormula<Montant>(fvc.GetValue<Montant>))
                                                                                       {
                                                                                           Register = h => fvc.ValueChanged += h,
                                                                                           Unregister = h => fvc.ValueChanged -= h
                                                                                       });
            _provider.SetCell("main.Frais.Frais variables.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(fvp.GetValue<Montant>))
                                                                                        {
                                                                                            Register = h => fvp.ValueChanged += h,
                                                                                            Unregister = h => fvp.ValueChanged -= h
                                                                                        });

            // Fixed costs follow the same three-cell pattern and the same " - " trimming, sourced
            // from the FraisFixes statement.
            var ffTitre = Etat.GetCell(EtatTypes.FraisFixes, "main", "Titre annexe", "Libelle");
            var ffc = Etat.GetCell(EtatTypes.FraisFixes, "main", "Total", "Courant");
            var ffp = Etat.GetCell(EtatTypes.FraisFixes, "main", "Total", "Precedent");
            _provider.SetCell("main.Frais.Frais fixes.Libelle", new Value<string>(Orders.GetLibelleWithAnnexe(new AppliedValueFormula<string>(() => ffTitre.GetValue<string>().Substring(ffTitre.GetValue<string>().IndexOf(" - ") + 3)), EtatTypes.FraisFixes)));
            _provider.SetCell("main.Frais.Frais fixes.Courant", new Value<Montant>(new AppliedValueFormula<Montant>(ffc.GetValue<Montant>))
                                                                                   {
                                                                                       Register = h => ffc.ValueChanged += h,
                                                                                       Unregister = h => ffc.ValueChanged -= h
                                                                                   });
            _provider.SetCell("main.Frais.Frais fixes.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(ffp.GetValue<Montant>))
                                                                                     {
                                                                                         Register = h => ffp.ValueChanged += h,
                                                                                         Unregister = h => ffp.ValueChanged -= h
                                                                                     });

            // Selling costs follow the same pattern from the FraisDeVente statement. Their row is
            // named "Frais vente" inside "main.Frais".
            var fvcTitre = Etat.GetCell(EtatTypes.FraisDeVente, "main", "Titre annexe", "Libelle");
            var fvcc = Etat.GetCell(EtatTypes.FraisDeVente, "main", "Total", "Courant");
            var fvcp = Etat.GetCell(EtatTypes.FraisDeVente, "main", "Total", "Precedent");
            _provider.SetCell("main.Frais.Frais vente.Libelle", new Value<string>(Orders.GetLibelleWithAnnexe(new AppliedValueFormula<string>(() => fvcTitre.GetValue<string>().Substring(fvcTitre.GetValue<string>().IndexOf(" - ") + 3)), EtatTypes.FraisDeVente)));
            _provider.SetCell("main.Frais.Frais vente.Courant", new Value<Montant>(new AppliedValueFormula<Montant>(fvcc.GetValue<Montant>))
                                                                                   {
                                                                                       Register = h => fvcc.ValueChanged += h,
                                                                                       Unregister = h => fvcc.ValueChanged -= h
                                                                                   });
            _provider.SetCell("main.Frais.Frais vente.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(fvcp.GetValue<Montant>))
                                                                                     {
                                                                                         Register = h => fvcp.ValueChanged += h,
                                                                                         Unregister = h => fvcp.ValueChanged -= h
                                                                                     });

            // Operating costs follow the same pattern from the FraisExploitation statement.
            var feTitre = Etat.GetCell(EtatTypes.FraisExploitation, "main", "Titre annexe", "Libelle");
            var fec = Etat.GetCell(EtatTypes.FraisExploitation, "main", "Total", "Courant");
            var fep = Etat.GetCell(EtatTypes.FraisExploitation, "main", "Total", "Precedent");
            _provider.SetCell("main.Frais.Frais d'exploitation.Libelle", new Value<string>(Orders.GetLibelleWithAnnexe(new AppliedValueFormula<string>(() => feTitre.GetValue<string>().Substring(feTitre.GetValue<string>().IndexOf(" - ") + 3)), EtatTypes.FraisExploitation)));
            _provider.SetCell("main.Frais.Frais d'exploitation.Courant", new Value<Montant>(new AppliedValueFormula<Montant>(fec.GetValue<Montant>))
                                                                                            {
                                                                                                Register = h => fec.ValueChanged += h,
                                                                                                Unregister = h => fec.ValueChanged -= h
                                                                                            });
            _provider.SetCell("main.Frais.Frais d'exploitation.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(fep.GetValue<Montant>))
                                                                                              {
                                                                                                  Register = h => fep.ValueChanged += h,
                                                                                                  Unregister = h => fep.ValueChanged -= h
                                                                                              });

            // Administrative costs follow the same pattern from the FraisAdministratifs statement.
            var fadTitre = Etat.GetCell(EtatTypes.FraisAdministratifs, "main", "Titre annexe", "Libelle");
            var fadc = Etat.GetCell(EtatTypes.FraisAdministratifs, "main", "Total", "Courant");
            var fadp = Etat.GetCell(EtatTypes.FraisAdministratifs, "main", "Total", "Precedent");
            _provider.SetCell("main.Frais.Frais administration.Libelle", new Value<string>(Orders.GetLibelleWithAnnexe(new AppliedValueFormula<string>(() => fadTitre.GetValue<string>().Substring(fadTitre.GetValue<string>().IndexOf(" - ") + 3)), EtatTypes.FraisAdministratifs)));
            _provider.SetCell("main.Frais.Frais administration.Courant", new Value<Montant>(new AppliedValueFormula<Montant>(fadc.GetValue<Montant>))
                                                                                            {
                                                                                                Register = h => fadc.ValueChanged += h,
                                                                                                Unregister = h => fadc.ValueChanged -= h
                                                                                            });
            _provider.SetCell("main.Frais.Frais administration.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(fadp.GetValue<Montant>))
                                                                                              {
                                                                                                  Register = h => fadp.ValueChanged += h,
                                                                                                  Unregister = h => fadp.ValueChanged -= h
                                                                                              });

            // Financial costs come from differently named rows ("Titre frais financiers", "Total
            // frais financiers"). Their title is used whole: it is neither trimmed at " - " nor
            // upper-cased before GetLibelleWithAnnexe.
            var ffiTitre = Etat.GetCell(EtatTypes.FraisFinanciers, "main", "Titre frais financiers", "Libelle");
            var ffic = Etat.GetCell(EtatTypes.FraisFinanciers, "main", "Total frais financiers", "Courant");
            var ffip = Etat.GetCell(EtatTypes.FraisFinanciers, "main", "Total frais financiers", "Precedent");
            _provider.SetCell("main.Frais.Frais financiers.Libelle", new Value<string>(Orders.GetLibelleWithAnnexe(new AppliedValueFormula<string>(() => ffiTitre.GetValue<string>()), EtatTypes.FraisFinanciers)));
            _provider.SetCell("main.Frais.Frais financiers.Courant", new Value<Montant>(new AppliedValueFormula<Montant>(ffic.GetValue<Montant>))
                                                                                        {
                                                                                            Register = h => ffic.ValueChanged += h,
                                                                                            Unregister = h => ffic.ValueChanged -= h
                                                                                        });
            _provider.SetCell("main.Frais.Frais financiers.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(ffip.GetValue<Montant>))
                                                                                          {
                                                                                              Register = h => ffip.ValueChanged += h,
                                                                                              Unregister = h => ffip.ValueChanged -= h
                                                                                          });

            // This three-argument GetCell addresses the Courant column of the whole "main.Frais"
            // group rather than one row. The handle therefore covers every expense row registered
            // above, and a single ValueChanged subscription on it covers the group.
            var fc = Etat.GetCell(EtatTypes.Resultat, "main.Frais", "Courant");
            var fp = Etat.GetCell(EtatTypes.Resultat, "main.Frais", "Precedent");
            // The subtotal folds the group's values with Montant.Aggregate. Later group totals
            // instead fold with an explicit (m1, m2) => m1 + m2 lambda. Adding another row under
            // "main.Frais" automatically brings it into this subtotal.
            _provider.SetCell("main.Sous total frais.Courant", new Value<Montant>(new AppliedValueFormula<Montant>(() => fc.GetValue<Montant>(Montant.Aggregate)))
                                                                                   {
                                                                                       Register = h => fc.ValueChanged += h,
                                                                                       Unregister = h => fc.ValueChanged -= h
                                                                                   });
            _provider.SetCell("main.Sous total frais.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(() => fp.GetValue<Montant>(Montant.Aggregate)))
                                                                                    {
                                                                                        Register = h => fp.ValueChanged += h,
                                                                                        Unregister = h => fp.ValueChanged -= h
                                                                                    });

            // Operating profit chains two cells already registered in this statement: gross profit
            // and the expense subtotal.
            var bbc = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice brut", "Courant");
            var bbp = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice brut", "Precedent");
            var sfc = Etat.GetCell(EtatTypes.Resultat, "main", "Sous total frais", "Courant");
            var sfp = Etat.GetCell(EtatTypes.Resultat, "main", "Sous total frais", "Precedent");
            _provider.SetCell("main.Benefice exploitation.Libelle", new Value<string>(BeneficeExploitationLibelle()));
            // Current operating profit is gross profit minus the expense subtotal; for example 400
            // − 150 = 250. Both operands are subscribed so the result follows either one.
            _provider.SetCell("main.Benefice exploitation.Courant", new Value<Montant>(new AppliedValueFormula<Montant>(() => bbc.GetValue<Montant>() - sfc.GetValue<Montant>()))
                                                                                       {
                                                                                           Register = h =>
                                                                                                      {
                                                                                                          bbc.ValueChanged += h;
                                                                                                          sfc.ValueChanged += h;
                                                                                                      },
                                                                                           Unregister = h =>
                                                                                                        {
                                                                                                            bbc.ValueChanged -= h;
                                                                                                            sfc.ValueChanged -= h;
                                                                                                        }
                                                                                       });
            _provider.SetCell("main.Benefice exploitation.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(() => bbp.GetValue<Montant>() - sfp.GetValue<Montant>()))
                                                                                         {
                                                                                             Register = h =>
                                                                                                        {
                                                                                                            bbp.ValueChanged += h;
                                                                                                            sfp.ValueChanged += h;
                                                                                                        },
                                                                                             Unregister = h =>
                                                                                                          {
                                                                                                              bbp.ValueChanged -= h;
                                                                                                              sfp.ValueChanged -= h;
                                                                                                          }
                                                                                         });

            // This is a repeating row. Its items are all sub-lines of every chart line matched by
            // Gains, flattened with SelectMany, so each sub-line produces one displayed row.
            // Register listens to LignesChanged on Chiffrier.Handler(Gains), which lets the item
            // list follow lines being added or removed. Chiffrier is asked again for the handler
            // each time, and both calls must use the same selector.
            _provider.SetRow("main.Benefices avant impots.Gains", new Items<ISousLigne>
                                                                                        {
                                                                                            Method = new ItemsFormula<ISousLigne>(() => Chiffrier.GetLignes(Gains).SelectMany(l => l.SousLignes)),
                                                                                            Register = h => Chiffrier.Handler(Gains).LignesChanged += h,
                                                                                            Unregister = h => Chiffrier.Handler(Gains).LignesChanged -= h
                                                                                        });
            // Per-item label. TitreGainPerte builds a formula for the item once. The returned
            // lambda invokes it on each evaluation and upper-cases the result, so the Gain/Perte
            // wording follows the item's current amounts.
            _provider.SetCell("main.Benefices avant impots.Gains.Libelle", new ValueApplicator<string, ISousLigne>(l =>
                                                                                                                   {
                                                                                                                       var libelle = TitreGainPerte(l);
                                                                                                                       return new AppliedValueFormula<string>(() => libelle().ToUpper());
                                                                                                                   }));
            // The amount cells apply Chiffrier.CourantFormula and ComparatifFormula to each item.
            // This gives every gain sub-line its own current and previous value.
            _provider.SetCell("main.Benefices avant impots.Gains.Courant", new ValueApplicator<Montant, ISousLigne>(new ItemValueFormulaApplicator<Montant, ISousLigne>(Chiffrier.CourantFormula)));
            _provider.SetCell("main.Benefices avant impots.Gains.Precedent", new ValueApplicator<Montant, ISousLigne>(new ItemValueFormulaApplicator<Montant, ISousLigne>(Chiffrier.ComparatifFormula)));

            // This single row reads its label from the chart and upper-cases it on every
            // evaluation.
            _provider.SetCell("main.Benefices avant impots.Perte valeur ecarts acquisition.Libelle", new Value<string>(new AppliedValueFormula<string>(() => Chiffrier.Libelle(PerteValeurAcquisition).ToUpper())));
            // These amounts use CourantInverseFormula and ComparatifInverseFormula rather than the
            // plain variants used for gains, taxes, quote part and the extraordinary element.
            _provider.SetCell("main.Benefices avant impots.Perte valeur ecarts acquisition.Courant", new Value<Montant>(Chiffrier.CourantInverseFormula(PerteValeurAcquisition)));
            _provider.SetCell("main.Benefices avant impots.Perte valeur ecarts acquisition.Precedent", new Value<Montant>(Chiffrier.ComparatifInverseFormula(PerteValeurAcquisition)));

            // "Autres produits" is sourced from the FraisFinanciers statement, whose "Total autres
            // produits" rows are mirrored here. The label is upper-cased and then given the
            // FraisFinanciers annex reference.
            var aplb = Etat.GetCell(EtatTypes.FraisFinanciers, "main", "Titre autres produits", "Libelle");
            var aplc = Etat.GetCell(EtatTypes.FraisFinanciers, "main", "Total autres produits", "Courant");
            var aplp = Etat.GetCell(EtatTypes.FraisFinanciers, "main", "Total autres produits", "Precedent");
            _provider.SetCell("main.Benefices avant impots.Autres produits.Libelle", new Value<string>(Orders.GetLibelleWithAnnexe(new AppliedValueFormula<string>(() => aplb.GetValue<string>().ToUpper()), EtatTypes.FraisFinanciers)));
            _provider.SetCell("main.Benefices avant impots.Autres produits.Courant", new Value<Montant>(new AppliedValueFormula<Montant>(aplc.GetValue<Montant>))
                                                                                                       {
                                                                                                           Register = h => aplc.ValueChanged += h,
                                                                                                           Unregister = h => aplc.ValueChanged -= h
                                                                                                       });
            _provider.SetCell("main.Benefices avant impots.Autres produits.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(aplp.GetValue<Montant>))
                                                                                                         {
                                                                                                             Register = h => aplp.ValueChanged += h,
                                                                                                             Unregister = h => aplp.ValueChanged -= h
                                                                                                         });

            // Rental results mirror the ResultatsLocatifs statement's "Benefice net de location"
            // row for both columns.
            var rlc = Etat.GetCell(EtatTypes.ResultatsLocatifs, "main", "Benefice net de location", "Courant");
            var rlp = Etat.GetCell(EtatTypes.ResultatsLocatifs, "main", "Benefice net de location", "Precedent");
            // Unlike the other blocks, the title cell is looked up inside the lambda, so
            // Etat.GetCell runs again on every evaluation. GetTitreRevenuAccessoire then extracts
            // the part after the dash, or falls back to a fixed title.
            _provider.SetCell("main.Benefices avant impots.Resultats location.Libelle", new Value<string>(Orders.GetLibelleWithAnnexe(new AppliedValueFormula<string>(() => GetTitreRevenuAccessoire(Etat.GetCell(EtatTypes.ResultatsLocatifs, "main", "Titre annexe", "Libelle").GetValue<string>())), EtatTypes.ResultatsLocatifs)));
            _provider.SetCell("main.Benefices avant impots.Resultats location.Courant", new Value<Montant>(new AppliedValueFormula<Montant>(rlc.GetValue<Montant>))
                                                                                                           {
                                                                                                               Register = h => rlc.ValueChanged += h,
                                                                                                               Unregister = h => rlc.ValueChanged -= h
                                                                                                           });
            _provider.SetCell("main.Benefices avant impots.Resultats location.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(rlp.GetValue<Montant>))
                                                                                                             {
                                                                                                                 Register = h => rlp.ValueChanged += h,
                                                                                                                 Unregister = h => rlp.ValueChanged -= h
                                                                                                             });

            // bgc and bgp cover the whole "main.Benefices avant impots" group. That group holds
            // the gain sub-lines, the acquisition value loss, other income and rental results.
            var bgc = Etat.GetCell(EtatTypes.Resultat, "main.Benefices avant impots", "Courant");
            var bgp = Etat.GetCell(EtatTypes.Resultat, "main.Benefices avant impots", "Precedent");
            var bec = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice exploitation", "Courant");
            var bep = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice exploitation", "Precedent");
            _provider.SetCell("main.Benefice avant impots.Libelle", new Value<string>(BeneficeAvantImpotLibelle()));
            // Before-tax profit is operating profit plus the group total folded by addition. For
            // example, operating 250 + gains 20 + other income 30 + rental −10 = 290, with the
            // acquisition value loss row added in as well. Adding a row to that group changes this
            // total without touching the formula.
            _provider.SetCell("main.Benefice avant impots.Courant", new Value<Montant>(new AppliedValueFormula<Montant>(() => bec.GetValue<Montant>() + bgc.GetValue<Montant>((m1, m2) => m1 + m2)))
                                                                                       {
                                                                                           Register = h =>
                                                                                                      {
                                                                                                          bec.ValueChanged += h;
                                                                                                          bgc.ValueChanged += h;
                                                                                                      },
                                                                                           Unregister = h =>
                                                                                                        {
                                                                                                            bec.ValueChanged -= h;
                                                                                                            bgc.ValueChanged -= h;
                                                                                                        }
                                                                                       });
            _provider.SetCell("main.Benefice avant impots.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(() => bep.GetValue<Montant>() + bgp.GetValue<Montant>((m1, m2) => m1 + m2)))
                                                                                         {
                                                                                             Register = h =>
                                                                                                        {
                                                                                                            bep.ValueChanged += h;
                                                                                                            bgp.ValueChanged += h;
                                                                                                        },
                                                                                             Unregister = h =>
                                                                                                          {
                                                                                                              bep.ValueChanged -= h;
                                                                                                              bgp.ValueChanged -= h;
                                                                                                          }
                                                                                         });

            // The "Impot sur benefices" heading row is visible whenever any row inside
            // "main.Impots" is visible.
            _provider.SetRow("main.Impot sur benefices", new Visibility(Visibility.AnyVisible(VisibleState.Visible,
                                                                                            Etat.GetRow(EtatTypes.Resultat, "main.Impots"))));
            // The tax rows read their amounts straight from the chart. Only the "Impots exigibles"
            // label is computed locally, by ImpotsExigiblesLibelle; the "Impots futurs" label
            // comes from the chart.
            _provider.SetCell("main.Impots.Impots exigibles.Libelle", new Value<string>(ImpotsExigiblesLibelle()));
            _provider.SetCell("main.Impots.Impots exigibles.Courant", new Value<Montant>(Chiffrier.CourantFormula(ImpotsExigibles)));
            _provider.SetCell("main.Impots.Impots exigibles.Precedent", new Value<Montant>(Chiffrier.ComparatifFormula(ImpotsExigibles)));
            _provider.SetCell("main.Impots.Impots futurs.Libelle", new Value<string>(Chiffrier.LibelleFormula(ImpotsFuturs)));
            _provider.SetCell("main.Impots.Impots futurs.Courant", new Value<Montant>(Chiffrier.CourantFormula(ImpotsFuturs)));
            _provider.SetCell("main.Impots.Impots futurs.Precedent", new Value<Montant>(Chiffrier.ComparatifFormula(ImpotsFuturs)));
            // im and ip address the whole "main.Impots" group. They are reused below both for the
            // tax subtotal and for the profit before other elements.
            var im = Etat.GetCell(EtatTypes.Resultat, "main.Impots", "Courant");
            var ip = Etat.GetCell(EtatTypes.Resultat, "main.Impots", "Precedent");
            // The tax subtotal is the sum of every "main.Impots" row. For example, exigibles 50 +
            // futurs 10 = 60.
            _provider.SetCell("main.Soustotal impots.Courant", new Value<Montant>(new AppliedValueFormula<Montant>(() => im.GetValue<Montant>((m1, m2) => m1 + m2)))
                                                                                  {
                                                                                      Register = h => im.ValueChanged += h,
                                                                                      Unregister = h => im.ValueChanged -= h
                                                                                  });
            _provider.SetCell("main.Soustotal impots.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(() => ip.GetValue<Montant>((m1, m2) => m1 + m2)))
                                                                                    {
                                                                                        Register = h => ip.ValueChanged += h,
                                                                                        Unregister = h => ip.ValueChanged -= h
                                                                                    });

            _provider.SetCell("main.Benefice avant autres elements.Libelle", new Value<string>(BeneficeNetAvantAutresElementsLibelle()));

            var baic = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice avant impots", "Courant");
            var baip = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice avant impots", "Precedent");
            // Profit before other elements is before-tax profit minus taxes; for example 290 − 60
            // = 230. The taxes come from the "main.Impots" group itself, not from the "Soustotal
            // impots" cells, so the result does not depend on the subtotal's own registration. The
            // before-tax handle is a single cell but is read with the same addition fold.
            _provider.SetCell("main.Benefice avant autres elements.Courant", new Value<Montant>(new AppliedValueFormula<Montant>(() => baic.GetValue<Montant>((m1, m2) => m1 + m2) - im.GetValue<Montant>((m1, m2) => m1 + m2)))
                                                                                                {
                                                                                                    Register = h =>
                                                                                                               {
                                                                                                                   baic.ValueChanged += h;
                                                                                                                   im.ValueChanged += h;
                                                                                                               },
                                                                                                    Unregister = h =>
                                                                                                                 {
                                                                                                                     baic.ValueChanged -= h;
                                                                                                                     im.ValueChanged -= h;
                                                                                                                 }
                                                                                                });
            _provider.SetCell("main.Benefice avant autres elements.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(() => baip.GetValue<Montant>((m1, m2) => m1 + m2) - ip.GetValue<Montant>((m1, m2) => m1 + m2)))
                                                                                                  {
                                                                                                      Register = h =>
                                                                                                                 {
                                                                                                                     baip.ValueChanged += h;
                                                                                                                     ip.ValueChanged += h;
                                                                                                                 },
                                                                                                      Unregister = h =>
                                                                                                                   {
                                                                                                                       baip.ValueChanged -= h;
                                                                                                                       ip.ValueChanged -= h;
                                                                                                                   }
                                                                                                  });

            // The quote-part amounts come from the chart, and its label from QuotePartLibelle.
            _provider.SetCell("main.Quote part.Libelle", new Value<string>(QuotePartLibelle()));
            _provider.SetCell("main.Quote part.Courant", new Value<Montant>(Chiffrier.CourantFormula(QuotePart)));
            _provider.SetCell("main.Quote part.Precedent", new Value<Montant>(Chiffrier.ComparatifFormula(QuotePart)));

            // Profit before the extraordinary element chains the profit before other elements and
            // the quote-part row.
            var baec = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice avant autres elements", "Courant");
            var baep = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice avant autres elements", "Precedent");
            var qpc = Etat.GetCell(EtatTypes.Resultat, "main", "Quote part", "Courant");
            var qpp = Etat.GetCell(EtatTypes.Resultat, "main", "Quote part", "Precedent");
            _provider.SetCell("main.Benefice avant element extraordinaire.Libelle", new Value<string>(BeneficeAvantElementExtraordinaireLibelle()));
            // Current value is profit before other elements plus quote part; for example 230 + 15
            // = 245. Register watches both operands.
            _provider.SetCell("main.Benefice avant element extraordinaire.Courant", new Value<Montant>(new AppliedValueFormula<Montant>(() => baec.GetValue<Montant>() + qpc.GetValue<Montant>()))
                                                                                                      {
                                                                                                          Register = h =>
                                                                                                                     {
                                                                                                                         baec.ValueChanged += h;
                                                                                                                         qpc.ValueChanged += h;
                                                                                                                     },
                                                                                                          Unregister = h =>
                                                                                                                       {
                                                                                                                           baec.ValueChanged -= h;
                                                                                                                           qpc.ValueChanged -= h;
                                                                                                                       }
                                                                                                      });
            _provider.SetCell("main.Benefice avant element extraordinaire.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(() => baep.GetValue<Montant>() + qpp.GetValue<Montant>()))
                                                                                                        {
                                                                                                            Register = h =>
                                                                                                                       {
                                                                                                                           baep.ValueChanged += h;
                                                                                                                           qpp.ValueChanged += h;
                                                                                                                       },
                                                                                                            Unregister = h =>
                                                                                                                         {
                                                                                                                             baep.ValueChanged -= h;
                                                                                                                             qpp.ValueChanged -= h;
                                                                                                                         }
                                                                                                        });

            // The extraordinary element is read entirely from the chart: its label as well as both
            // amounts.
            _provider.SetCell("main.Element extraordinaire.Libelle", new Value<string>(Chiffrier.LibelleFormula(ElementExtraordinaire)));
            _provider.SetCell("main.Element extraordinaire.Courant", new Value<Montant>(Chiffrier.CourantFormula(ElementExtraordinaire)));
            _provider.SetCell("main.Element extraordinaire.Precedent", new Value<Montant>(Chiffrier.ComparatifFormula(ElementExtraordinaire)));

            {
                // The surrounding braces scope these locals, which lets later blocks reuse names
                // such as bnc and bnp for the same cells without a redeclaration conflict.
                var baeec = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice avant element extraordinaire", "Courant");
                var baeep = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice avant element extraordinaire", "Precedent");
                var eec = Etat.GetCell(EtatTypes.Resultat, "main", "Element extraordinaire", "Courant");
                var eep = Etat.GetCell(EtatTypes.Resultat, "main", "Element extraordinaire", "Precedent");

                _provider.SetCell("main.Benefice net.Libelle", new Value<string>(BeneficeNetLibelle()));
                // Net profit is profit before the extraordinary element plus that element; for
                // example 245 + (−5) = 240. The net-profit cells are read again by several labels
                // and visibility rules further down, and were already fetched earlier in
                // Initialize.
                _provider.SetCell("main.Benefice net.Courant", new Value<Montant>(new AppliedValueFormula<Montant>(() => baeec.GetValue<Montant>() + eec.GetValue<Montant>()))
                                                                                                                {
                                                                                                                    Register = h =>
                                                                                                                               {
                                                                                                                                   baeec.ValueChanged += h;
                                                                                                                                   eec.ValueChanged += h;
                                                                                                                               },
                                                                                                                    Unregister = h =>
                                                                                                                                 {
                                                                                                                                     baeec.ValueChanged -= h;
                                                                                                                                     eec.ValueChanged -= h;
                                                                                                                                 }
                                                                                                                });
                _provider.SetCell("main.Benefice net.Precedent", new Value<Montant>(new AppliedValueFormula<Montant>(() => baeep.GetValue<Montant>() + eep.GetValue<Montant>()))
                                                                                                                  {
                                                                                                                      Register = h =>
                                                                                                                                 {
                                                                                                                                     baeep.ValueChanged += h;
                                                                                                                                     eep.ValueChanged += h;
                                                                                                                                 },
                                                                                                                      Unregister = h =>
                                                                                                                                   {
                                                                                                                                       baeep.ValueChanged -= h;
                                                                                                                                       eep.ValueChanged -= h;
                                                                                                                                   }
                                                                                                                  });
            }

            // The visibility rules are wired between neighbouring subtotal rows. Operating profit
            // uses NotEquals on the before-tax row. Before-tax profit uses NotEmpty on the tax
            // subtotal row. The tax subtotal uses Visible with argument 2 over the "main.Impots"
            // group. The two rows after it each follow Visible on the quote-part and
            // extraordinary-element rows. The local names exploit and impot do not match the rows
            // they hold.
            var avantImpots = Etat.GetRow(EtatTypes.Resultat, "main", "Benefice avant impots");
            _provider.SetRow("main.Benefice exploitation", new Visibility(Visibility.NotEquals(VisibleState.Visible, avantImpots)));
            var exploit = Etat.GetRow(EtatTypes.Resultat, "main", "Soustotal impots");
            _provider.SetRow("main.Benefice avant impots", new Visibility(Visibility.NotEmpty(VisibleState.Visible, exploit)));
            var impot = Etat.GetRow(EtatTypes.Resultat, "main.Impots");
            _provider.SetRow("main.Soustotal impots", new Visibility(Visibility.Visible(VisibleState.Visible, 2, impot)));
            var quote = Etat.GetRow(EtatTypes.Resultat, "main", "Quote part");
            _provider.SetRow("main.Benefice avant autres elements", new Visibility(Visibility.Visible(VisibleState.Visible, quote)));
            var extra = Etat.GetRow(EtatTypes.Resultat, "main", "Element extraordinaire");
            _provider.SetRow("main.Benefice avant element extraordinaire", new Visibility(Visibility.Visible(VisibleState.Visible, extra)));

            {
                var bbrc = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice brut", "Courant");
                var bbrp = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice brut", "Precedent");
                var bnc = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice net", "Courant");
                var bnp = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice net", "Precedent");
                var CA = Etat.GetRow(EtatTypes.Resultat, "main", "Chiffre d'affaires");
                var CMV = Etat.GetRow(EtatTypes.Resultat, "main", "Cout des marchandises vendues");
                // Gross profit is shown only when two conditions both hold. First, net profit must
                // differ from gross profit in at least one column. Second, the revenue row and the
                // cost-of-goods row must both be visible.
                _provider.SetRow("main.Benefice brut", new Visibility(new AppliedVisibilityFormula(h =>
                                                                            {
                                                                                bool chang_gen, chang_gbr;
                                                                                // chang_gen first holds whether the current net and
                                                                                // gross values are equal. It is then negated
                                                                                // together with the previous-column equality. It
                                                                                // ends up true as soon as either column differs: net
                                                                                // 240 versus gross 400 gives true, while 400/400 in
                                                                                // both columns gives false.
                                                                                chang_gen = bnc.GetValue<Montant>().Value == bbrc.GetValue<Montant>().Value;
                                                                                chang_gen = !(chang_gen && bnp.GetValue<Montant>().Value == bbrp.GetValue<Montant>().Value);
                                                                                // This condition depends on the visibility of other
                                                                                // rows, not their values. That is why Register
                                                                                // subscribes to VisibilityChanged on the revenue and
                                                                                // cost rows as well as to the four value cells.
                                                                                chang_gbr = CA.IsVisible(VisibleState.Visible) && CMV.IsVisible(VisibleState.Visible);
                                                                                return chang_gen && chang_gbr ? VisibleState.Visible : VisibleState.Invisible;
                                                                            }))
                                                                      {
                                                                          // All six sources must be subscribed. Leaving one
                                                                          // out would let the gross-profit row keep a stale
                                                                          // visibility when that value or row changes.
                                                                          Register = h =>
                                                                                     {
                                                                                         bnc.ValueChanged += h;
                                                                                         bbrc.ValueChanged += h;
                                                                                         bnp.ValueChanged += h;
                                                                                         bbrp.ValueChanged += h;
                                                                                         CA.VisibilityChanged += h;
                                                                                         CMV.VisibilityChanged += h;
                                                                                     },
                                                                          Unregister = h =>
                                                                                       {
                                                                                           bnc.ValueChanged -= h;
                                                                                           bbrc.ValueChanged -= h;
                                                                                           bnp.ValueChanged -= h;
                                                                                           bbrp.ValueChanged -= h;
                                                                                           CA.VisibilityChanged -= h;
                                                                                           CMV.VisibilityChanged -= h;
                                                                                       }
                                                                      });
            }

            // The "Frais d'exploitation" heading and the "Sous total frais" row both apply Visible
            // to the "main.Frais" group. The heading uses argument 1 and the subtotal uses
            // argument 2.
            var fexploit = new Visibility(Visibility.Visible(VisibleState.Visible, 1, Etat.GetRow(EtatTypes.Resultat, "main.Frais")));
            var ffexploit = new Visibility(Visibility.Visible(VisibleState.Visible, 2, Etat.GetRow(EtatTypes.Resultat, "main.Frais")));
            _provider.SetRow("main.Frais d'exploitation", fexploit);
            _provider.SetRow("main.Sous total frais", ffexploit);
            // Separator rule for the expense subtotal. Each sub-rule is built and immediately
            // applied to r, and no Register/Unregister is supplied here, unlike the
            // AppliedVisibilityFormula and cell-driven rules above.
            _provider.SetRow("main.Sous total frais ligne", new Visibility(r =>
                                                                           {
                                                                               var st = Visibility.AnyVisible(VisibleState.Visible, Etat.GetRow(EtatTypes.Resultat, "main", "Sous total frais"))(r);
                                                                               var ff = Visibility.Visible(VisibleState.Visible, 2, Etat.GetRow(EtatTypes.Resultat, "main.Frais"))(r);
                                                                               // or is true when any row from the gains down to the
                                                                               // extraordinary element is visible, meaning
                                                                               // something is printed below the expenses.
                                                                               var or = Visibility.AnyVisible(VisibleState.Visible, Etat.GetRow(EtatTypes.Resultat, "main.Benefices avant impots", "Gains"), Etat.GetRow(EtatTypes.Resultat, "main.Benefices avant impots", "Perte valeur ecarts acquisition"), Etat.GetRow(EtatTypes.Resultat, "main.Benefices avant impots", "Autres produits"), Etat.GetRow(EtatTypes.Resultat, "main.Benefices avant impots", "Resultats location"), Etat.GetRow(EtatTypes.Resultat, "main", "Benefice exploitation"), Etat.GetRow(EtatTypes.Resultat, "main", "Benefice avant impots"), Etat.GetRow(EtatTypes.Resultat, "main", "Impot sur benefices"), Etat.GetRow(EtatTypes.Resultat, "main.Impots", "Impots exigibles"), Etat.GetRow(EtatTypes.Resultat, "main.Impots", "Impots futurs"), Etat.GetRow(EtatTypes.Resultat, "main", "Soustotal impots"), Etat.GetRow(EtatTypes.Resultat, "main", "Benefice avant autres elements"), Etat.GetRow(EtatTypes.Resultat, "main", "Quote part"), Etat.GetRow(EtatTypes.Resultat, "main", "Benefice avant element extraordinaire"), Etat.GetRow(EtatTypes.Resultat, "main", "Element extraordinaire"))(r);
                                                                               var sf = Visibility.AnyVisible(VisibleState.Visible, Etat.GetRow(EtatTypes.Resultat, "main.Frais"))(r);
                                                                               // Because && binds tighter than ||, the line is
                                                                               // visible in three cases: when the subtotal row is
                                                                               // visible; when the expense group passes its
                                                                               // argument-2 rule and nothing below is visible; or
                                                                               // when any expense row is visible and something
                                                                               // below is visible.
                                                                               return st == VisibleState.Visible || ff == VisibleState.Visible && or != VisibleState.Visible || sf == VisibleState.Visible && or == VisibleState.Visible ? VisibleState.Visible : VisibleState.Invisible;
                                                                           }));
            // The sub-line under the expense subtotal needs both the subtotal row and at least one
            // later row to be visible.
            _provider.SetRow("main.Sous total frais sous ligne", new Visibility(r =>
                                                                                {
                                                                                    var st = Visibility.AnyVisible(VisibleState.Visible, Etat.GetRow(EtatTypes.Resultat, "main", "Sous total frais"))(r);
                                                                                    var or = Visibility.AnyVisible(VisibleState.Visible, Etat.GetRow(EtatTypes.Resultat, "main.Benefices avant impots", "Gains"), Etat.GetRow(EtatTypes.Resultat, "main.Benefices avant impots", "Perte valeur ecarts acquisition"), Etat.GetRow(EtatTypes.Resultat, "main.Benefices avant impots", "Autres produits"), Etat.GetRow(EtatTypes.Resultat, "main.Benefices avant impots", "Resultats location"), Etat.GetRow(EtatTypes.Resultat, "main", "Benefice exploitation"), Etat.GetRow(EtatTypes.Resultat, "main", "Benefice avant impots"), Etat.GetRow(EtatTypes.Resultat, "main", "Impot sur benefices"), Etat.GetRow(EtatTypes.Resultat, "main.Impots", "Impots exigibles"), Etat.GetRow(EtatTypes.Resultat, "main.Impots", "Impots futurs"), Etat.GetRow(EtatTypes.Resultat, "main", "Soustotal impots"), Etat.GetRow(EtatTypes.Resultat, "main", "Benefice avant autres elements"), Etat.GetRow(EtatTypes.Resultat, "main", "Quote part"), Etat.GetRow(EtatTypes.Resultat, "main", "Benefice avant element extraordinaire"), Etat.GetRow(EtatTypes.Resultat, "main", "Element extraordinaire"))(r);
                                                                                    return st == VisibleState.Visible && or == VisibleState.Visible ? VisibleState.Visible : VisibleState.Invisible;
                                                                                }));
            // The separator under the gains needs all three tests true. The first is the
            // argument-2 Visible rule over operating profit and the gains row. The second is any
            // later row being visible. The third is at least one of the three intermediate profit
            // rows being visible.
            _provider.SetRow("main.Benefices avant impots.Gains ligne", new Visibility(r =>
                                                                                       {
                                                                                           var be = Visibility.Visible(VisibleState.Visible, 2, Etat.GetRow(EtatTypes.Resultat, "main", "Benefice exploitation"), Etat.GetRow(EtatTypes.Resultat, "main.Benefices avant impots", "Gains"))(r);
                                                                                           var o = Visibility.AnyVisible(VisibleState.Visible, Etat.GetRow(EtatTypes.Resultat, "main.Benefices avant impots", "Perte valeur ecarts acquisition"), Etat.GetRow(EtatTypes.Resultat, "main.Benefices avant impots", "Autres produits"), Etat.GetRow(EtatTypes.Resultat, "main.Benefices avant impots", "Resultats location"), Etat.GetRow(EtatTypes.Resultat, "main", "Benefice avant impots"), Etat.GetRow(EtatTypes.Resultat, "main", "Impot sur benefices"), Etat.GetRow(EtatTypes.Resultat, "main.Impots", "Impots exigibles"), Etat.GetRow(EtatTypes.Resultat, "main.Impots", "Impots futurs"), Etat.GetRow(EtatTypes.Resultat, "main", "Soustotal impots"), Etat.GetRow(EtatTypes.Resultat, "main", "Benefice avant autres elements"), Etat.GetRow(EtatTypes.Resultat, "main", "Quote part"), Etat.GetRow(EtatTypes.Resultat, "main", "Benefice avant element extraordinaire"), Etat.GetRow(EtatTypes.Resultat, "main", "Element extraordinaire"))(r);
                                                                                           var bai = Visibility.AnyVisible(VisibleState.Visible, Etat.GetRow(EtatTypes.Resultat, "main", "Benefice avant impots"), Etat.GetRow(EtatTypes.Resultat, "main", "Benefice avant autres elements"), Etat.GetRow(EtatTypes.Resultat, "main", "Benefice avant element extraordinaire"))(r);
                                                                                           return be == VisibleState.Visible && o == VisibleState.Visible && bai == VisibleState.Visible ? VisibleState.Visible : VisibleState.Invisible;
                                                                                       }));
            // Each remaining separator follows one pattern: it appears when its own row is visible
            // and at least one row after it is visible. The list passed to AnyVisible is exactly
            // the rows that follow, so a row added to the statement must also be added to the
            // lists of the separators above it.
            _provider.SetRow("main.Benefices avant impots.Autres produits ligne", new Visibility(r =>
                                                                                                {
                                                                                                    var ap = Visibility.Visible(VisibleState.Visible, Etat.GetRow(EtatTypes.Resultat, "main.Benefices avant impots", "Autres produits"))(r);
                                                                                                    var o = Visibility.AnyVisible(VisibleState.Visible, Etat.GetRow(EtatTypes.Resultat, "main.Benefices avant impots", "Resultats location"), Etat.GetRow(EtatTypes.Resultat, "main", "Benefice avant impots"), Etat.GetRow(EtatTypes.Resultat, "main", "Impot sur benefices"), Etat.GetRow(EtatTypes.Resultat, "main.Impots", "Impots exigibles"), Etat.GetRow(EtatTypes.Resultat, "main.Impots", "Impots futurs"), Etat.GetRow(EtatTypes.Resultat, "main", "Soustotal impots"), Etat.GetRow(EtatTypes.Resultat, "main", "Benefice avant autres elements"), Etat.GetRow(EtatTypes.Resultat, "main", "Quote part"), Etat.GetRow(EtatTypes.Resultat, "main", "Benefice avant element extraordinaire"), Etat.GetRow(EtatTypes.Resultat, "main", "Element extraordinaire"))(r);
                                                                                                    return ap == VisibleState.Visible && o == VisibleState.Visible ? VisibleState.Visible : VisibleState.Invisible;
                                                                                                }));

            // Rental-results separator: the rental row must be visible, and one of the rows from
            // before-tax profit down must be visible too.
            _provider.SetRow("main.Benefices avant impots.Resultats location ligne", new Visibility(r =>
                                                                                                   {
                                                                                                       var rl = Visibility.Visible(VisibleState.Visible, Etat.GetRow(EtatTypes.Resultat, "main.Benefices avant impots", "Resultats location"))(r);
                                                                                                       var o = Visibility.AnyVisible(VisibleState.Visible, Etat.GetRow(EtatTypes.Resultat, "main", "Benefice avant impots"), Etat.GetRow(EtatTypes.Resultat, "main", "Impot sur benefices"), Etat.GetRow(EtatTypes.Resultat, "main.Impots", "Impots exigibles"), Etat.GetRow(EtatTypes.Resultat, "main.Impots", "Impots futurs"), Etat.GetRow(EtatTypes.Resultat, "main", "Soustotal impots"), Etat.GetRow(EtatTypes.Resultat, "main", "Benefice avant autres elements"), Etat.GetRow(EtatTypes.Resultat, "main", "Quote part"), Etat.GetRow(EtatTypes.Resultat, "main", "Benefice avant element extraordinaire"), Etat.GetRow(EtatTypes.Resultat, "main", "Element extraordinaire"))(r);
                                                                                                       return rl == VisibleState.Visible && o == VisibleState.Visible ? VisibleState.Visible : VisibleState.Invisible;
                                                                                                   }));

            // Before-tax separator: the before-tax row must be visible, and one of the rows from
            // the tax heading down must be visible too.
            _provider.SetRow("main.Benefices avant impots ligne", new Visibility(r =>
                                                                                 {
                                                                                     var ba = Visibility.Visible(VisibleState.Visible, Etat.GetRow(EtatTypes.Resultat, "main", "Benefice avant impots"))(r);
                                                                                     var o = Visibility.AnyVisible(VisibleState.Visible, Etat.GetRow(EtatTypes.Resultat, "main", "Impot sur benefices"), Etat.GetRow(EtatTypes.Resultat, "main.Impots", "Impots exigibles"), Etat.GetRow(EtatTypes.Resultat, "main.Impots", "Impots futurs"), Etat.GetRow(EtatTypes.Resultat, "main", "Soustotal impots"), Etat.GetRow(EtatTypes.Resultat, "main", "Benefice avant autres elements"), Etat.GetRow(EtatTypes.Resultat, "main", "Quote part"), Etat.GetRow(EtatTypes.Resultat, "main", "Benefice avant element extraordinaire"), Etat.GetRow(EtatTypes.Resultat, "main", "Element extraordinaire"))(r);
                                                                                     return ba == VisibleState.Visible && o == VisibleState.Visible ? VisibleState.Visible : VisibleState.Invisible;
                                                                                 }));

            // The spacer follows the tax subtotal row's visibility alone.
            _provider.SetRow("main.Soustotal impots spacer", new Visibility(Visibility.Visible(VisibleState.Visible, Etat.GetRow(EtatTypes.Resultat, "main", "Soustotal impots"))));
            // The tax subtotal separator needs the subtotal row visible plus at least one of the
            // four rows that come after it.
            _provider.SetRow("main.Soustotal impots ligne", new Visibility(r =>
                                                                           {
                                                                               var soi = Visibility.Visible(VisibleState.Visible, Etat.GetRow(EtatTypes.Resultat, "main", "Soustotal impots"))(r);
                                                                               var o = Visibility.AnyVisible(VisibleState.Visible, Etat.GetRow(EtatTypes.Resultat, "main", "Benefice avant autres elements"), Etat.GetRow(EtatTypes.Resultat, "main", "Quote part"), Etat.GetRow(EtatTypes.Resultat, "main", "Benefice avant element extraordinaire"), Etat.GetRow(EtatTypes.Resultat, "main", "Element extraordinaire"))(r);
                                                                               return soi == VisibleState.Visible && o == VisibleState.Visible ? VisibleState.Visible : VisibleState.Invisible;
                                                                           }));
            {
                // The net-profit row is shown when net profit or revenue is non-zero in either
                // column. With all four values at zero, the row is hidden.
                var bnc = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice net", "Courant");
                var bnp = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice net", "Precedent");
                var CAc = Etat.GetCell(EtatTypes.Resultat, "main", "Chiffre d'affaires", "Courant");
                var CAp = Etat.GetCell(EtatTypes.Resultat, "main", "Chiffre d'affaires", "Precedent");
                _provider.SetRow("main.Benefice net", new Visibility(h =>
                                                                     {
                                                                         // Comparing in both columns keeps the row visible
                                                                         // when only the previous year had activity. For
                                                                         // example, current net 0 and previous net 120 gives
                                                                         // c = true.
                                                                         bool c = bnc.GetValue<Montant>().Value != Montant.Zero || bnp.GetValue<Montant>().Value != Montant.Zero;
                                                                         bool ca = CAc.GetValue<Montant>().Value != Montant.Zero || CAp.GetValue<Montant>().Value != Montant.Zero;
                                                                         return c || ca ? VisibleState.Visible : VisibleState.Invisible;
                                                                     })
                                                               {
                                                                   Register = h =>
                                                                              {
                                                                                  bnc.ValueChanged += h;
                                                                                  bnp.ValueChanged += h;
                                                                                  CAc.ValueChanged += h;
                                                                                  CAp.ValueChanged += h;
                                                                              },
                                                                   Unregister = h =>
                                                                                {
                                                                                    bnc.ValueChanged -= h;
                                                                                    bnp.ValueChanged -= h;
                                                                                    CAc.ValueChanged -= h;
                                                                                    CAp.ValueChanged -= h;
                                                                                }
                                                               });
            }
            {
                // The revenue row uses exactly the same four cells and the same test as the
                // net-profit row, so the two rows appear and disappear together. The revenue row's
                // visibility in turn feeds the gross-profit rule.
                var bnc = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice net", "Courant");
                var bnp = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice net", "Precedent");
                var CAc = Etat.GetCell(EtatTypes.Resultat, "main", "Chiffre d'affaires", "Courant");
                var CAp = Etat.GetCell(EtatTypes.Resultat, "main", "Chiffre d'affaires", "Precedent");
                _provider.SetRow("main.Chiffre d'affaires", new Visibility(h =>
                                                                           {
                                                                               bool c = bnc.GetValue<Montant>().Value != Montant.Zero || bnp.GetValue<Montant>().Value != Montant.Zero;
                                                                               bool ca = CAc.GetValue<Montant>().Value != Montant.Zero || CAp.GetValue<Montant>().Value != Montant.Zero;
                                                                               return c || ca ? VisibleState.Visible : VisibleState.Invisible;
                                                                           })
                                                                     {
                                                                         Register = h =>
                                                                                    {
                                                                                        bnc.ValueChanged += h;
                                                                                        bnp.ValueChanged += h;
                                                                                        CAc.ValueChanged += h;
                                                                                        CAp.ValueChanged += h;
                                                                                    },
                                                                         Unregister = h =>
                                                                                      {
                                                                                          bnc.ValueChanged -= h;
                                                                                          bnp.ValueChanged -= h;
                                                                                          CAc.ValueChanged -= h;
                                                                                          CAp.ValueChanged -= h;
                                                                                      }
                                                                     });
            }
        }

        /// <summary>
        /// Extracts the label from a rental annex title. A title with exactly one '-' and a
        /// non-empty part after it yields that part, trimmed and upper-cased. For example, "Annexe
        /// B - Revenus de location" gives "REVENUS DE LOCATION".
        /// </summary>
        private static string GetTitreRevenuAccessoire(string getCellValue)
        {
            try
            {
                // Titles without a dash skip straight to the fallback. A null title makes Contains
                // throw, and the empty catch then also leads to the fallback.
                if (getCellValue.Contains("-"))
                {
                    var splitted = getCellValue.Split('-');

                    // Split on every '-'. A title with two dashes, such as "A - B - C", gives
                    // three parts and therefore gets the fallback, not the middle part.
                    if (splitted.Length == 2 &&
                        !string.IsNullOrEmpty(splitted[1]))
                        return splitted[1].Trim().ToUpper();
                }
            }
            catch (Exception)
            {
                
            }

            // This fixed title is returned for every case not accepted above, including a title
            // that ends right at its only dash.
            return "RÉSULTATS DE LOCATION";
        }

        /// <summary>
        /// Builds the cost-of-goods label. The four cell handles are fetched once; the choice
        /// between them is made at every evaluation.
        /// </summary>
        private static AppliedValueFormula<string> CoutMarchandisesVenduesLibelle()
        {
            var tpVendusCour = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Total produits vendus", "Courant");
            var tpVendusPrec = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Total produits vendus", "Precedent");
            var titreProduitsVendus = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Titre cout produits vendus", "Libelle");
            var titreMarchandisesVendues = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Titre cout marchandises vendues", "Libelle");

            return new AppliedValueFormula<string>(() =>
                                                   {
                                                       // This default wording is used only when neither
                                                       // title cell applies. A company whose
                                                       // NatureActivites is Entreprise gets a fixed French
                                                       // text; any other value takes the chart section
                                                       // label for the CoutProduitsVendusEntreprise
                                                       // selector.
                                                       string libelleStandard = Entreprise.NatureActivites == NatureActivites.Entreprise ? "Coût des produits vendus" : Chiffrier.LibelleSection(CoutProduitsVendusEntreprise);
                                                       var total_produits_c = tpVendusCour.GetValue<Montant>();
                                                       var total_produits_p = tpVendusPrec.GetValue<Montant>();
                                                       var libelleprod = titreProduitsVendus.GetValue<string>();
                                                       // Priority order: if products sold are non-zero in
                                                       // either column, the products-sold title is used.
                                                       // Otherwise a non-empty goods-sold title is used,
                                                       // and failing that, the default. Whichever is chosen
                                                       // is upper-cased.
                                                       return (total_produits_c != Montant.Zero || total_produits_p != Montant.Zero ? titreProduitsVendus.GetValue<string>() :
                                                                   !string.IsNullOrEmpty(titreMarchandisesVendues.GetValue<string>()) ? titreMarchandisesVendues.GetValue<string>() : libelleStandard).ToUpper();
                                                   });
        }

        /// <summary>
        /// Three-way wording by sign, shared by the other profit labels. Both columns at zero or
        /// above give the profit word, and both at zero or below give the loss word. Mixed signs
        /// give the combined "profit (loss)" form. OSBL entities get the surplus/deficit vocabulary
        /// instead.
        /// </summary>
        private static AppliedValueFormula<string> BeneficeBrutLibelle()
        {
            var courant = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice brut", "Courant");
            var precedent = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice brut", "Precedent");
            // The ≥ test comes first, so a pair of zeros is labelled as profit. Current 400 with
            // previous −50 falls through both tests and gets the combined wording.
            return new AppliedValueFormula<string>(() => courant.GetValue<Montant>() >= Montant.Zero && precedent.GetValue<Montant>() >= Montant.Zero ? Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? "EXCÉDENT BRUT" : "BÉNÉFICE BRUT" : courant.GetValue<Montant>() <= Montant.Zero && precedent.GetValue<Montant>() <= Montant.Zero ? Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? "INSUFFISANCE BRUTE" : "PERTE BRUTE" : Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? "EXCÉDENT BRUT (INSUFFISANCE BRUTE)" : "BÉNÉFICE BRUT (PERTE BRUTE)");
        }

        /// <summary>
        /// Same sign rule applied to operating profit. The chosen word is slotted into "{0}
        /// D'EXPLOITATION".
        /// </summary>
        private static AppliedValueFormula<string> BeneficeExploitationLibelle()
        {
            var courant = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice exploitation", "Courant");
            var precedent = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice exploitation", "Precedent");
            return new AppliedValueFormula<string>(() => string.Format("{0} D'EXPLOITATION", courant.GetValue<Montant>() >= Montant.Zero && precedent.GetValue<Montant>() >= Montant.Zero ? Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? "EXCÉDENT" : "BÉNÉFICE" : courant.GetValue<Montant>() <= Montant.Zero && precedent.GetValue<Montant>() <= Montant.Zero ? Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? "INSUFFISANCE" : "PERTE" : Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? "EXCÉDENT (INSUFFISANCE)" : "BÉNÉFICE (PERTE)"));
        }

        /// <summary>
        /// The before-tax label combines two decisions: the profit word follows the sign of the
        /// before-tax cells, and a suffix reflects whether other elements exist.
        /// </summary>
        private static AppliedValueFormula<string> BeneficeAvantImpotLibelle()
        {
            var _Cell_BAIC = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice avant impots", "Courant");
            var _Cell_BAIP = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice avant impots", "Precedent");
            var _Cell_BAEC = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice avant autres elements", "Courant");
            var _Cell_BAEP = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice avant autres elements", "Precedent");
            var _Cell_BNC = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice net", "Courant");
            var _Cell_BNP = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice net", "Precedent");

            return new AppliedValueFormula<string>(() =>
                                                   {
                                                       var _baec = _Cell_BAEC.GetValue<Montant>();
                                                       var _baep = _Cell_BAEP.GetValue<Montant>();
                                                       var _baic = _Cell_BAIC.GetValue<Montant>();
                                                       var _baip = _Cell_BAIP.GetValue<Montant>();
                                                       var _bnc = _Cell_BNC.GetValue<Montant>();
                                                       var _bnp = _Cell_BNP.GetValue<Montant>();
                                                       // This is the sign rule applied to the before-tax
                                                       // amounts only. The other four values are used
                                                       // solely for the suffix.
                                                       var _titre = _baic >= Montant.Zero && _baip >= Montant.Zero ? Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? "EXCÉDENT" : "BÉNÉFICE" : _baic <= Montant.Zero && _baip <= Montant.Zero ? Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? "INSUFFISANCE" : "PERTE" : Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? "EXCÉDENT (INSUFFISANCE)" : "BÉNÉFICE (PERTE)";
                                                       // The " ET AUTRES ÉLÉMENTS" suffix appears when
                                                       // profit before other elements differs from net
                                                       // profit in either column. For example, 230 versus
                                                       // 240 adds it, while equal values in both columns
                                                       // leave it out. The plural noun then follows the
                                                       // entity form.
                                                       return string.Format("{0} AVANT IMPÔTS SUR LES {1}" + (_baec != _bnc || _baep != _bnp ? " ET AUTRES ÉLÉMENTS" : string.Empty), _titre, Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? "EXCÉDENTS" : "BÉNÉFICES");
                                                   });
        }

        /// <summary>
        /// The tax label is decided from the first chart line matched by ImpotsExigibles, read once
        /// when the formula is built.
        /// </summary>
        private static AppliedValueFormula<string> ImpotsExigiblesLibelle()
        {
            // If no line exists at that moment, the constant "Exigibles" formula is returned.
            // Lines added afterwards do not change this label.
            var ligne = Chiffrier.GetLignes(ImpotsExigibles).FirstOrDefault();
            if (ligne == null)
                return new AppliedValueFormula<string>(() => "Exigibles");
            // Same three-way sign rule, applied to the captured line's current and comparative
            // amounts, in mixed case rather than upper case.
            return new AppliedValueFormula<string>(() => Chiffrier.Courant(ligne) >= Montant.Zero && Chiffrier.Comparatif(ligne) >= Montant.Zero ? "Exigibles" : Chiffrier.Courant(ligne) <= Montant.Zero && Chiffrier.Comparatif(ligne) <= Montant.Zero ? "Recouvrés" : "Exigibles (recouvrés)");
        }

        /// <summary>
        /// Labels the profit before other elements with the shared sign rule, reading the cell's
        /// own two columns.
        /// </summary>
        private static AppliedValueFormula<string> BeneficeNetAvantAutresElementsLibelle()
        {
            var _Courant = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice avant autres elements", "Courant");
            var _Precedent = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice avant autres elements", "Precedent");
            return new AppliedValueFormula<string>(() =>
                                                   {
                                                       var courant = _Courant.GetValue<Montant>();
                                                       var precedent = _Precedent.GetValue<Montant>();
                                                       return
                                                           string.Format("{0} AVANT AUTRES ÉLÉMENTS", courant >= Montant.Zero && precedent >= Montant.Zero ? Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? "EXCÉDENT" : "BÉNÉFICE" : courant <= Montant.Zero && precedent <= Montant.Zero ? Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? "INSUFFISANCE" : "PERTE" : Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? "EXCÉDENT (INSUFFISANCE)" : "BÉNÉFICE (PERTE)");
                                                   });
        }

        /// <summary>
        /// The chart lines and the section are captured once. The label therefore always works from
        /// the lines that existed when Initialize ran.
        /// </summary>
        private static AppliedValueFormula<string> QuotePartLibelle()
        {
            var lignes = Chiffrier.GetLignes(QuotePart).ToArray();
            var section = Chiffrier.GetSection(QuotePart);
            return new AppliedValueFormula<string>(() =>
                                                   {
                                                       // A manually set section title takes precedence over
                                                       // the generated wording and is upper-cased with the
                                                       // invariant culture.
                                                       if (section.IsTitreManual())
                                                           return section.Titre.ToUpperInvariant();
                                                       var titre_ligne = "QUOTE PART {0}";
                                                       // Chiffrier.Courant and Comparatif are called on the
                                                       // whole captured line array. The sign of those
                                                       // results picks the phrase inserted after "QUOTE
                                                       // PART".
                                                       var ql = Chiffrier.Courant(lignes) >= Montant.Zero && Chiffrier.Comparatif(lignes) >= Montant.Zero ? Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? "DE L'EXCÉDENT NET" : "DU BÉNÉFICE NET" : Chiffrier.Courant(lignes) <= Montant.Zero && Chiffrier.Comparatif(lignes) <= Montant.Zero ? Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? "L'INSUFFISANCE NETTE" : "DE LA PERTE NETTE" : Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? "DE L'EXCÉDENT (INSUFFISANCE) NETTE" : "DU BÉNÉFICE NET (DE LA PERTE NETTE)";
                                                       return String.Format(titre_ligne, ql);
                                                   });
        }

        /// <summary>
        /// This label recomputes profit before the extraordinary element from its operands instead
        /// of reading that row's cells. It must therefore stay in step with the addition used in
        /// its cell formulas.
        /// </summary>
        private static AppliedValueFormula<string> BeneficeAvantElementExtraordinaireLibelle()
        {
            var _Cell_BAEC = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice avant autres elements", "Courant");
            var _Cell_BAEP = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice avant autres elements", "Precedent");
            var _Cell_QPC = Etat.GetCell(EtatTypes.Resultat, "main", "Quote part", "Courant");
            var _Cell_QPP = Etat.GetCell(EtatTypes.Resultat, "main", "Quote part", "Precedent");
            return new AppliedValueFormula<string>(() =>
                                                   {
                                                       // This is the same sum as the cell formula; for
                                                       // example 230 + 15 = 245 in the current column.
                                                       var _courant = _Cell_BAEC.GetValue<Montant>() + _Cell_QPC.GetValue<Montant>();
                                                       var _precedent = _Cell_BAEP.GetValue<Montant>() + _Cell_QPP.GetValue<Montant>();
                                                       return string.Format("{0} AVANT ÉLÉMENT EXTRAORDINAIRE", _courant >= Montant.Zero && _precedent >= Montant.Zero ? Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? "EXCÉDENT" : "BÉNÉFICE" : _courant <= Montant.Zero && _precedent <= Montant.Zero ? Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? "INSUFFISANCE" : "PERTE" : Entreprise.EntiteJuridique == EntiteJuridique.OSBL ? "EXCÉDENT (INSUFFISANCE)" : "BÉNÉFICE (PERTE)");
                                                   });
        }

        /// <summary>
        /// Unlike the other label helpers, this one tests the entity form once, outside the lambda.
        /// The OSBL or commercial wording is fixed when the formula is built, while the sign test
        /// still runs at every evaluation.
        /// </summary>
        private static AppliedValueFormula<string> BeneficeNetLibelle()
        {
            var courant = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice net", "Courant");
            var precedent = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice net", "Precedent");
            // OSBL wording speaks of revenue over expenses; the other branch uses net profit/net
            // loss. Both use the same three-way sign rule.
            return Entreprise.EntiteJuridique == EntiteJuridique.OSBL ?
                                       new AppliedValueFormula<string>(() => courant.GetValue<Montant>() >= Montant.Zero && precedent.GetValue<Montant>() >= Montant.Zero ? "EXCÉDENT DES PRODUITS SUR LES CHARGES" : courant.GetValue<Montant>() <= Montant.Zero && precedent.GetValue<Montant>() <= Montant.Zero ? "INSUFFISANCE DES PRODUITS SUR LES CHARGES" : "EXCÉDENT (INSUFFISANCE) DES PRODUITS SUR LES CHARGES") :
                                       new AppliedValueFormula<string>(() => courant.GetValue<Montant>() >= Montant.Zero && precedent.GetValue<Montant>() >= Montant.Zero ? "BÉNÉFICE NET" : courant.GetValue<Montant>() <= Montant.Zero && precedent.GetValue<Montant>() <= Montant.Zero ? "PERTE NETTE" : "BÉNÉFICE NET (PERTE NETTE)");
        }

        /// <summary>
        /// Rewrites a chart line's label by replacing every "Gain " with the word matching the
        /// line's signs. For example, "Gain sur cession" with current −10 and previous −5 becomes
        /// "Perte sur cession". Labels without "Gain " (case-sensitive, trailing space included)
        /// pass through unchanged.
        /// </summary>
        private static AppliedValueFormula<string> TitreGainPerte(ILigneChiffrier ligne)
        {
            // The label and both amounts are read from the chart at each evaluation, so the word
            // follows value changes.
            if (ligne != null)
                return new AppliedValueFormula<string>(() => Chiffrier.Libelle(ligne).Replace("Gain ", string.Format("{0} ", Chiffrier.Courant(ligne) >= Montant.Zero && Chiffrier.Comparatif(ligne) >= Montant.Zero ? "Gain" : Chiffrier.Courant(ligne) <= Montant.Zero && Chiffrier.Comparatif(ligne) <= Montant.Zero ? "Perte" : "Gain (Perte)")));
            // A null line yields an empty-string formula rather than throwing.
            return new AppliedValueFormula<string>(() => string.Empty);
        }

        /// <summary>
        /// Builds the revenue label from the ChiffreAffaire statement's title cell, which is
        /// fetched once.
        /// </summary>
        private static AppliedValueFormula<string> GetTitreChiffreAffaire()
        {
            var titreChiffreAffaire = Etat.GetCell(EtatTypes.ChiffreAffaire, "main", "Titre chiffre d'affaires", "Libelle");

            return new AppliedValueFormula<string>(() =>
                                                   {
                                                       // When
                                                       // ImprimerChiffreAffaireDansAnnexeChiffreAffaire is
                                                       // false, the title is shown alone, upper-cased, with
                                                       // no annex reference.
                                                       if (!Entreprise.ImprimerChiffreAffaireDansAnnexeChiffreAffaire)
                                                           return titreChiffreAffaire.GetValue<string>().ToUpper();
                                                       return String.Format("{0}{1}", titreChiffreAffaire.GetValue<string>().ToUpper(), Orders.IsAnnexeActivated(EtatTypes.ChiffreAffaire) ? String.Format("\u00A0(annexe{0}{1})", StringUtils.EspaceInsecableString, Orders.GetAnnexeOrder(EtatTypes.ChiffreAffaire)) : string.Empty);
                                                   });
        }
    }
}
