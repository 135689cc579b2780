/*
 * Builds the formula set for the Faits Saillants financial statement by filling one
 * FormulasProvider at construction with a state rule, a title, period cells, amount cells, ratio
 * cells and row-visibility rules, each keyed by a dotted path. Values are computed lazily from
 * cells of other statements (Resultat, Bilan, FraisDeVente, FraisAdministratifs), from chiffrier
 * account lookups or from enterprise periods. Each value is paired with Register/Unregister
 * callbacks that attach a handler to the ValueChanged or period events it depends on. Ratio cells
 * read the amount cells of this same statement, so a change flows from a source statement through
 * the mirrored amounts to the ratios, then to row visibility and section visibility.
 */
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Data;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.DalteRio
{
	/// <summary>
	/// Classe qui encapsule les formules dynamiques propres à l'état financier des Faits Saillants.
	/// </summary>
	public class FaitsSaillantsFormulasProvider
	{
		/// <summary>
		/// Account selections passed unchanged to Chiffrier lookups, whose methods interpret their
		/// syntax. ChiffreAffaire feeds only the Comparatif2 baseline of the previous-year revenue
		/// variation. Amortissements feeds both amortization cells. COMPTECLIENT, FOURNISSEURS and
		/// ACHATS feed the client, supplier and purchase day-count ratios. Edit a selection only in
		/// the form Chiffrier accepts, because a malformed value is not checked anywhere in this
		/// class.
		/// </summary>
		private const string ChiffreAffaire = "s60000-610000";
		private const string Amortissements = "627000-627500,706000-706500,748200-753000,756000,762000-762100,829250-829275";
		private const string COMPTECLIENT = "120100,125000";
		private const string FOURNISSEURS = "215100";
		private const string ACHATS = "501200,511080-511150,521500,528850,611000,701000,709955,710100";

		/// <summary>
		/// The single provider instance that Initialize fills and that the FormulasProvider
		/// property exposes. Every SetEtat, SetCell, SetRow and SetFixedRow call in this class
		/// writes into it.
		/// </summary>
		private readonly FormulasProvider provider;

		/// <summary>
		/// Chaînes de formulas sur les états
		/// </summary>
		public static OrderFormulas Orders { get; set; }

		/// <summary>
		/// Formules associées aux années des états
		/// </summary>
		public static AnneesFormulas Annees { get; set; }

		/// <summary>
		/// Formules associées aux valeurs provenant du chiffrier
		/// </summary>
		public static ChiffrierFormulas Chiffrier { get; set; }

		/// <summary>
		/// Formules associées aux états
		/// </summary>
		public static EtatFormulas Etat { get; set; }

		/// <summary>
		/// Formules associées à la visibilité des lignes
		/// </summary>
		public static VisibilityFormulas Visibility { get; set; }

        /// <summary>
        /// Formules associées aux entreprises
        /// </summary>
        public static EntrepriseFormulas Entreprise { get; set; }

        /// <summary>
        /// The static formula properties are shared by every instance of this class. Initialize
        /// reads Etat, Annees and Chiffrier while it runs, and the registered lambdas read
        /// Entreprise when they are evaluated or registered, so these properties must be assigned
        /// before an instance is built.
        /// </summary>
        public FaitsSaillantsFormulasProvider()
		{
			provider = new FormulasProvider();
			// The provider must exist before Initialize runs, because every registration call in
			// Initialize writes into it.
			Initialize();
		}

        /// <summary>
        /// Returns the instance that the constructor already populated. Reading the property never
        /// re-registers formulas, so repeated reads all see the same cells and rows.
        /// </summary>
        public FormulasProvider FormulasProvider
		{
			get { return provider; }
		}

		/// <summary>
		/// Builds an Activated whose condition evaluates to true whatever anneeFiscaleUnique holds.
		/// No Register or Unregister is set on it, so it subscribes to nothing.
		/// </summary>
		private static Activated GetActivatedFormula(bool anneeFiscaleUnique)
		{
			return new Activated(() => true);
		}

        /// <summary>
        /// Constant title shared by the title cell and the Titre formula, so both always show the
        /// same text.
        /// </summary>
        private string TitreAnnexe()
        {
            return "Faits Saillants";
        }

        /// <summary>
        /// Registers formulas in this order: state and title, period headers, the operating-results
        /// amounts, then the exploitation, debt, return, liquidity and activity ratio tables, and
        /// finally the section rows built from the table rows. A SetCell key joins the group path,
        /// row and column with dots, matching the three separate arguments given to Etat.GetCell
        /// for EtatTypes.FaitsSaillants. Renaming a row therefore means changing its SetCell keys,
        /// its SetRow key, every GetCell/GetRow lookup of it and any section list naming it, all
        /// with identical spelling and accents.
        /// </summary>
        private void Initialize()
		{
			// The title cell is looked up once here and captured by the Titre lambdas, so Register
			// and Unregister always act on the same cell object.
			var titreCell = Etat.GetCell(EtatTypes.FaitsSaillants, "main", "Titre annexe", "Libelle");
			// The statement is active only when NatureActivites is Entreprise or Agricole and
			// ImprimerRD is true. For example, an Agricole enterprise with ImprimerRD false is
			// inactive, and so is any other activity nature with ImprimerRD true. Both change
			// events are subscribed because either value can flip the result.
			provider.SetEtat(new Activated
			{
				Method =
					() => (Entreprise.NatureActivites == NatureActivites.Entreprise ||
							Entreprise.NatureActivites == NatureActivites.Agricole) && Entreprise.ImprimerRD,
				Register = handler =>
				{
					Entreprise.ImprimerRDChanged += handler;
					Entreprise.NatureActivitesChanged += handler;
				},
				Unregister = handler =>
				{
					// Unregister mirrors Register event for event. An event added to one list but
					// not the other would leave a handler attached after unregistration.
					Entreprise.ImprimerRDChanged -= handler;
					Entreprise.NatureActivitesChanged -= handler;
				}
			}, new Titre
			{
				Method =() => TitreAnnexe(),
				Register = handler => titreCell.ValueChanged += handler,
				Unregister = handler => titreCell.ValueChanged -= handler
			});

            // The title cell gets only a method, built from TitreAnnexe, and no subscriptions; its
            // value is a constant string.
            provider.SetCell("main.Titre annexe.Libelle", new Value<string>(() => TitreAnnexe()));
            // Period header cells wrap the Annees formulas for the current year, the previous year
            // and their month totals, so these headers follow whatever those shared formulas
            // compute.
            provider.SetCell("main.Periode.Courant", new Value<string>(Annees.AnneeCourante));
			provider.SetCell("main.Periode.Precedent", new Value<string>(Annees.AnneePrecedente));
			provider.SetCell("main.PeriodeMois.Courant", new Value<string>(Annees.TotalMoisAnneeCourante));
			provider.SetCell("main.PeriodeMois.Precedent", new Value<string>(Annees.TotalMoisAnneePrecedente));

			// Periode, PeriodeMois and Dollars are registered as fixed rows, unlike the table rows
			// below, which each receive a Visibility rule.
			provider.SetFixedRow("main.Periode");
			provider.SetFixedRow("main.PeriodeMois");
			provider.SetFixedRow("main.Dollars");

			// Frais Financiers mirrors the Resultat cell 'Frais financiers' under group
			// main.Frais. Method is a method group, so its GetCell lookup runs once here and the
			// delegate stays bound to that cell object. Register and Unregister repeat the lookup
			// on each call.
			provider.SetCell("main.Table Résultats exploitation.Frais Financiers.Courant", new Value<Montant>
			{
				Method = Etat.GetCell(EtatTypes.Resultat, "main.Frais", "Frais financiers", "Courant").GetValue<Montant>,
				Register =
						handler =>
							Etat.GetCell(EtatTypes.Resultat, "main.Frais", "Frais financiers", "Courant").ValueChanged +=
						handler,
				Unregister =
						handler =>
							Etat.GetCell(EtatTypes.Resultat, "main.Frais", "Frais financiers", "Courant").
								ValueChanged -= handler
			});
			// Previous-year counterpart of the row above, built the same way from the Precedent
			// column of the same Resultat row.
			provider.SetCell("main.Table Résultats exploitation.Frais Financiers.Precedent", new Value<Montant>
			{
				Method =
						Etat.GetCell(EtatTypes.Resultat, "main.Frais", "Frais financiers", "Precedent").
							GetValue<Montant>,
				Register =
						handler =>
							Etat.GetCell(EtatTypes.Resultat, "main.Frais", "Frais financiers", "Precedent").
								ValueChanged += handler,
				Unregister =
						handler =>
							Etat.GetCell(EtatTypes.Resultat, "main.Frais", "Frais financiers", "Precedent").
								ValueChanged -= handler
			});
			//Cacher les lignes de tableau si elle ont des valeur a 0
			provider.SetRow("main.Table Résultats exploitation.Frais Financiers", new Visibility
			{
				Method = h =>
				{
					// The row is forced invisible only when both the Courant and Precedent amounts
					// equal Montant.Zero. One nonzero column keeps it Visible; for example, 0 this
					// year and 1 200 last year shows the row. The rule reads the mirrored
					// FaitsSaillants cells rather than the Resultat source and subscribes to those
					// same two cells.
					if (EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Frais Financiers", "Courant").GetValue<Montant>().Value)
						&& EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Frais Financiers", "Precedent").GetValue<Montant>().Value))
						return VisibleState.ForceInvisible;
					return VisibleState.Visible;
				},
				Register = handler =>
				{
					// Any cell read by the rule must appear here and in Unregister; otherwise the
					// visibility does not re-evaluate when that cell changes.
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Frais Financiers", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Frais Financiers", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Frais Financiers", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Frais Financiers", "Precedent").ValueChanged -= handler;
				}
			});
            // Amortization amounts come straight from chiffrier totals over the Amortissements
            // selection: CourantFormula gives the current year and ComparatifFormula the
            // comparative year. Only Method is supplied, so no Register or Unregister is set for
            // these two cells here.
            provider.SetCell("main.Table Résultats exploitation.Amortissements.Courant", new Value<Montant> { Method = Chiffrier.CourantFormula(Amortissements) });
			provider.SetCell("main.Table Résultats exploitation.Amortissements.Precedent", new Value<Montant> { Method = Chiffrier.ComparatifFormula(Amortissements) });
			// Same both-zero hiding rule as Frais Financiers, applied to the two chiffrier
			// amortization amounts.
			provider.SetRow("main.Table Résultats exploitation.Amortissements", new Visibility
			{
				Method = h =>
				{
					if (EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Amortissements", "Courant").GetValue<Montant>().Value)
						&& EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Amortissements", "Precedent").GetValue<Montant>().Value))
						return VisibleState.ForceInvisible;
					return VisibleState.Visible;
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Amortissements", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Amortissements", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Amortissements", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Amortissements", "Precedent").ValueChanged -= handler;
				}
			});
			// Impots bénéfices mirrors the Resultat cell 'Soustotal impots' under group main. As
			// with Frais Financiers, Method is a method group bound to the cell object found at
			// this point, while the subscriptions look the cell up again on each call.
			provider.SetCell("main.Table Résultats exploitation.Impots bénéfices.Courant", new Value<Montant>
			{
				Method =
						Etat.GetCell(EtatTypes.Resultat, "main", "Soustotal impots", "Courant").
							GetValue<Montant>,
				Register =
						handler =>
							Etat.GetCell(EtatTypes.Resultat, "main", "Soustotal impots", "Courant").ValueChanged +=
						handler,
				Unregister =
						handler =>
							Etat.GetCell(EtatTypes.Resultat, "main", "Soustotal impots", "Courant").ValueChanged -=
						handler,
			});
			// Previous-year income tax, mirrored from the Precedent column of the same Resultat
			// row.
			provider.SetCell("main.Table Résultats exploitation.Impots bénéfices.Precedent", new Value<Montant>
			{
				Method =
						Etat.GetCell(EtatTypes.Resultat, "main", "Soustotal impots", "Precedent").
							GetValue<Montant>,
				Register =
						handler =>
							Etat.GetCell(EtatTypes.Resultat, "main", "Soustotal impots", "Precedent").ValueChanged +=
						handler,
				Unregister =
						handler =>
							Etat.GetCell(EtatTypes.Resultat, "main", "Soustotal impots", "Precedent").ValueChanged -=
						handler,
			});
			// Hides the income-tax row when both years' mirrored taxes are Montant.Zero.
			provider.SetRow("main.Table Résultats exploitation.Impots bénéfices", new Visibility
			{
				Method = h =>
				{
					if (EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Impots bénéfices", "Courant").GetValue<Montant>().Value)
						&& EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Impots bénéfices", "Precedent").GetValue<Montant>().Value))
						return VisibleState.ForceInvisible;
					return VisibleState.Visible;
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Impots bénéfices", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Impots bénéfices", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Impots bénéfices", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Impots bénéfices", "Precedent").ValueChanged -= handler;
				}
			});
			// Bénéfice net mirrors the Resultat cell 'Benefice net'. Here Method is a lambda, so
			// GetCell runs on every evaluation rather than once at registration as with the
			// method-group cells above. Several ratios below read this mirrored cell instead of
			// the Resultat cell directly.
			provider.SetCell("main.Table Résultats exploitation.Bénéfice net.Courant", new Value<Montant>
			{
				Method =
						() =>
						Etat.GetCell(EtatTypes.Resultat, "main", "Benefice net", "Courant").GetValue<Montant>(),
				Register =
						handler =>
							Etat.GetCell(EtatTypes.Resultat, "main", "Benefice net", "Courant").ValueChanged +=
						handler,
				Unregister =
						handler =>
							Etat.GetCell(EtatTypes.Resultat, "main", "Benefice net", "Courant").ValueChanged -=
						handler,
			});
			// Previous-year net profit, looked up on every evaluation like the current-year cell.
			provider.SetCell("main.Table Résultats exploitation.Bénéfice net.Precedent", new Value<Montant>
			{
				Method =
						() =>
						Etat.GetCell(EtatTypes.Resultat, "main", "Benefice net", "Precedent").GetValue<Montant>(),
				Register =
						handler =>
							Etat.GetCell(EtatTypes.Resultat, "main", "Benefice net", "Precedent").ValueChanged +=
						handler,
				Unregister =
						handler =>
							Etat.GetCell(EtatTypes.Resultat, "main", "Benefice net", "Precedent").ValueChanged -=
						handler,
			});
			// Hides the net-profit row when both years are Montant.Zero. The ratio rows that
			// divide by revenue or assets do not use this rule.
			provider.SetRow("main.Table Résultats exploitation.Bénéfice net", new Visibility
			{
				Method = h =>
				{
					if (EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Bénéfice net", "Courant").GetValue<Montant>().Value)
						&& EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Bénéfice net", "Precedent").GetValue<Montant>().Value))
						return VisibleState.ForceInvisible;
					return VisibleState.Visible;
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Bénéfice net", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Bénéfice net", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Bénéfice net", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Bénéfice net", "Precedent").ValueChanged -= handler;
				}
			});
			// Benefice avant element is the sum of this table's four Courant amounts using
			// Montant's + operator. For example, frais financiers 10 000 + amortissements 25 000 +
			// impôts 5 000 + bénéfice net 60 000 gives 100 000. A change in a source statement
			// reaches this sum through the mirrored cells it reads.
			provider.SetCell("main.Table Résultats exploitation.Benefice avant element.Courant", new Value<Montant>
			{
				Method = () => Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Frais Financiers", "Courant").GetValue<Montant>()
					+ Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Amortissements", "Courant").GetValue<Montant>()
					+ Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Impots bénéfices", "Courant").GetValue<Montant>()
					+ Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Bénéfice net", "Courant").GetValue<Montant>(),
				Register = handler =>
				{
					// The subscriptions list the same four cells as the sum. A term added to
					// Method must also be added here and in Unregister.
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Frais Financiers", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Amortissements", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Impots bénéfices", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Bénéfice net", "Courant").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Frais Financiers", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Amortissements", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Impots bénéfices", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Bénéfice net", "Courant").ValueChanged -= handler;
				}
			});
			// Same four-term sum over the Precedent column. The two columns are independent, so a
			// change in one never recomputes the other.
			provider.SetCell("main.Table Résultats exploitation.Benefice avant element.Precedent", new Value<Montant>
			{
				Method = () => Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Frais Financiers", "Precedent").GetValue<Montant>()
					+ Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Amortissements", "Precedent").GetValue<Montant>()
					+ Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Impots bénéfices", "Precedent").GetValue<Montant>()
					+ Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Bénéfice net", "Precedent").GetValue<Montant>(),
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Frais Financiers", "Precedent").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Amortissements", "Precedent").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Impots bénéfices", "Precedent").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Bénéfice net", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Frais Financiers", "Precedent").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Amortissements", "Precedent").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Impots bénéfices", "Precedent").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Bénéfice net", "Precedent").ValueChanged -= handler;
				}
			});
			// The sum row hides only when both sums equal Montant.Zero. Terms of opposite sign can
			// cancel: 5 000 and -5 000 with zeros elsewhere give zero, and the row then hides
			// while its component rows stay visible.
			provider.SetRow("main.Table Résultats exploitation.Benefice avant element", new Visibility
			{
				Method = h =>
				{
					if (EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Benefice avant element", "Courant").GetValue<Montant>().Value)
						&& EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Benefice avant element", "Precedent").GetValue<Montant>().Value))
						return VisibleState.ForceInvisible;
					return VisibleState.Visible;
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Benefice avant element", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Benefice avant element", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Benefice avant element", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Benefice avant element", "Precedent").ValueChanged -= handler;
				}
			});

			// Coeff Exploitation
			provider.SetCell("main.Table Coefficients exploitation.Chiffre affaires.Courant", new Value<Montant>()
			{
				Method = () => Etat.GetCell(EtatTypes.Resultat, "main", "Chiffre d'affaires", "Courant").GetValue<Montant>(),
				Register = handler =>
				{
					// Revenue for the exploitation table mirrors the Resultat cell 'Chiffre
					// d'affaires' in both columns. It is the denominator of every exploitation
					// ratio and of the client day count, so this subscription is what makes those
					// ratios refresh after a revenue change.
					Etat.GetCell(EtatTypes.Resultat, "main", "Chiffre d'affaires", "Courant").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.Resultat, "main", "Chiffre d'affaires", "Courant").ValueChanged -= handler;
				}
			});
			// Previous-year revenue is the base of the Precedent ratios and of the current-year
			// variation.
			provider.SetCell("main.Table Coefficients exploitation.Chiffre affaires.Precedent", new Value<Montant>()
			{
				Method = () => Etat.GetCell(EtatTypes.Resultat, "main", "Chiffre d'affaires", "Precedent").GetValue<Montant>(),
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.Resultat, "main", "Chiffre d'affaires", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.Resultat, "main", "Chiffre d'affaires", "Precedent").ValueChanged -= handler;
				}
			});
			// Hides the revenue row only when both years are Montant.Zero under EstZero(Montant).
			provider.SetRow("main.Table Coefficients exploitation.Chiffre affaires", new Visibility()
			{
				Method = h =>
				{
					if (EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Courant").GetValue<Montant>().Value)
						&& EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Precedent").GetValue<Montant>().Value))
						return VisibleState.ForceInvisible;
					return VisibleState.Visible;
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Precedent").ValueChanged -= handler;
				}
			});

			provider.SetCell("main.Table Coefficients exploitation.Variation chiffre affaires.Courant", new Value<string>
			{
				Method = () =>
				{
					// Reads this statement's own revenue cells rather than Resultat, which is why
					// Register below subscribes to these two FaitsSaillants cells.
					var chiffreAffairesAnneeEnCours = Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Courant");
					var chiffreAffairesAnneePrecedente = Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Precedent");
					// Relative change against the previous year. With 120 000 now and 100 000
					// before, (120 000 - 100 000) / 100 000 = 0.2. A zero previous revenue gives 0
					// instead of dividing.
					var variation = chiffreAffairesAnneePrecedente.GetValue<Montant>().Value == 0 ? 0 : (chiffreAffairesAnneeEnCours.GetValue<Montant>().Value - chiffreAffairesAnneePrecedente.GetValue<Montant>().Value) / chiffreAffairesAnneePrecedente.GetValue<Montant>().Value;
					// Any zero variation, including equal revenue in both years, is rendered as
					// '-'. Otherwise the value times 100 is printed with the current culture and
					// two decimals, so 0.2 becomes '20.00 %' and -0.05 becomes '-5.00 %'.
					return variation != 0 ? string.Format("{0:0.00} %", variation * 100) : "-";
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Precedent").ValueChanged -= handler;
				}
			});
			provider.SetCell("main.Table Coefficients exploitation.Variation chiffre affaires.Precedent", new Value<string>
			{
				Method = () =>
				{
					var chiffreAffairesAnneeEnCours = Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Precedent");
					// The previous-year variation compares the Precedent revenue cell with
					// Chiffrier.Comparatif2 over the ChiffreAffaire selection, which is read
					// directly from the chiffrier.
					var chiffreAffairesAnneeComparatif = Chiffrier.Comparatif2(ChiffreAffaire);
					// Same guard as the current year: a zero Comparatif2 total gives 0 and thus
					// '-'. For example, 90 000 against 100 000 gives -0.1, shown as '-10.00 %'.
					var variation = chiffreAffairesAnneeComparatif.Value == 0 ? 0 : (chiffreAffairesAnneeEnCours.GetValue<Montant>().Value - chiffreAffairesAnneeComparatif.Value) / chiffreAffairesAnneeComparatif.Value;
					return variation != 0 ? string.Format("{0:0.00} %", variation * 100) : "-";
				},
				Register = handler =>
				{
					// Only the Precedent revenue cell is subscribed; the Comparatif2 total is
					// queried when Method runs.
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Precedent").ValueChanged -= handler;
				}
			});
			provider.SetRow("main.Table Coefficients exploitation.Variation chiffre affaires", new Visibility()
			{
				Method = h =>
				{
					// Percentage rows are tested as text. EstZero(string) accepts '-' and '0.00 %'
					// among other strings, so the row hides when neither year produced a nonzero
					// printed ratio.
					if (EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Variation chiffre affaires", "Courant").GetValue<string>())
						&& EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Variation chiffre affaires", "Precedent").GetValue<string>()))
						return VisibleState.ForceInvisible;
					return VisibleState.Visible;
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Variation chiffre affaires", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Variation chiffre affaires", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Variation chiffre affaires", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Variation chiffre affaires", "Precedent").ValueChanged -= handler;
				}
			});

			provider.SetCell("main.Table Coefficients exploitation.Bénéfice brut chiffre affaires.Courant", new Value<string>
			{
				Method = () =>
				{
					// Gross-margin ratio: the Resultat cell 'Benefice brut' divided by this
					// table's revenue. For example, 40 000 / 200 000 = 0.2, shown as '20.00 %'.
					// Zero revenue, or a zero gross profit, gives '-'.
					var beneficeBrut = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice brut", "Courant").GetValue<Montant>().Value;
					var chiffreAffaires = Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Courant").GetValue<Montant>().Value;
					var chiffresRatio = chiffreAffaires == 0 ? 0 : beneficeBrut / chiffreAffaires;
					return chiffresRatio != 0 ? string.Format("{0:0.00} %", chiffresRatio * 100) : "-";
				},
				Register = handler =>
				{
					// Both the Resultat gross profit and the mirrored revenue are subscribed,
					// because either operand can change the ratio.
					Etat.GetCell(EtatTypes.Resultat, "main", "Benefice brut", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Courant").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.Resultat, "main", "Benefice brut", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Courant").ValueChanged -= handler;
				}
			});
			provider.SetCell("main.Table Coefficients exploitation.Bénéfice brut chiffre affaires.Precedent", new Value<string>
			{
				Method = () =>
				{
					// Previous-year gross margin, taken from the Precedent columns of the same two
					// cells.
					var beneficeBrut = Etat.GetCell(EtatTypes.Resultat, "main", "Benefice brut", "Precedent").GetValue<Montant>().Value;
					var chiffreAffaires = Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Precedent").GetValue<Montant>().Value;
					var chiffresRatio = chiffreAffaires == 0 ? 0 : beneficeBrut / chiffreAffaires;
					return chiffresRatio != 0 ? string.Format("{0:0.00} %", chiffresRatio * 100) : "-";
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.Resultat, "main", "Benefice brut", "Precedent").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.Resultat, "main", "Benefice brut", "Precedent").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Precedent").ValueChanged -= handler;
				}
			});
			provider.SetRow("main.Table Coefficients exploitation.Bénéfice brut chiffre affaires", new Visibility()
			{
				Method = h =>
				{
					// Hides the gross-margin row when both printed ratios count as zero.
					if (EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Bénéfice brut chiffre affaires", "Courant").GetValue<string>())
						&& EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Bénéfice brut chiffre affaires", "Precedent").GetValue<string>()))
						return VisibleState.ForceInvisible;
					return VisibleState.Visible;
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Bénéfice brut chiffre affaires", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Bénéfice brut chiffre affaires", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Bénéfice brut chiffre affaires", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Bénéfice brut chiffre affaires", "Precedent").ValueChanged -= handler;
				}
			});

			provider.SetCell("main.Table Coefficients exploitation.Frais vente chiffre affaires.Courant", new Value<string>
			{
				Method = () =>
				{
					// Selling expenses come from the 'Total' row of the FraisDeVente statement.
					// For example, 30 000 against revenue of 200 000 gives 0.15, shown as '15.00
					// %'.
					var fraisVente = Etat.GetCell(EtatTypes.FraisDeVente, "main", "Total", "Courant").GetValue<Montant>().Value;
					var chiffreAffaires = Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Courant").GetValue<Montant>().Value;
					var chiffresRatio = chiffreAffaires == 0 ? 0 : fraisVente / chiffreAffaires;
					return chiffresRatio != 0 ? string.Format("{0:0.00} %", chiffresRatio * 100) : "-";
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FraisDeVente, "main", "Total", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Courant").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FraisDeVente, "main", "Total", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Courant").ValueChanged -= handler;
				}
			});
			provider.SetCell("main.Table Coefficients exploitation.Frais vente chiffre affaires.Precedent", new Value<string>
			{
				Method = () =>
				{
					// Previous-year selling expenses over previous-year revenue, with the same
					// zero-revenue guard giving '-'.
					var fraisVente = Etat.GetCell(EtatTypes.FraisDeVente, "main", "Total", "Precedent").GetValue<Montant>().Value;
					var chiffreAffaires = Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Precedent").GetValue<Montant>().Value;
					var chiffresRatio = chiffreAffaires == 0 ? 0 : fraisVente / chiffreAffaires;
					return chiffresRatio != 0 ? string.Format("{0:0.00} %", chiffresRatio * 100) : "-";
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FraisDeVente, "main", "Total", "Precedent").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FraisDeVente, "main", "Total", "Precedent").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Precedent").ValueChanged -= handler;
				}
			});
			provider.SetRow("main.Table Coefficients exploitation.Frais vente chiffre affaires", new Visibility()
			{
				Method = h =>
				{
					// Hides the selling-expense row when both years print as zero.
					if (EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Frais vente chiffre affaires", "Courant").GetValue<string>())
						&& EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Frais vente chiffre affaires", "Precedent").GetValue<string>()))
						return VisibleState.ForceInvisible;
					return VisibleState.Visible;
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Frais vente chiffre affaires", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Frais vente chiffre affaires", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Frais vente chiffre affaires", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Frais vente chiffre affaires", "Precedent").ValueChanged -= handler;
				}
			});

			provider.SetCell("main.Table Coefficients exploitation.Frais administration chiffre affaires.Courant", new Value<string>
			{
				Method = () =>
				{
					// Administrative expenses come from the 'Total' row of the FraisAdministratifs
					// statement, divided by revenue. For example, 50 000 / 250 000 = 0.2, shown as
					// '20.00 %'.
					var fraisAdministration = Etat.GetCell(EtatTypes.FraisAdministratifs, "main", "Total", "Courant").GetValue<Montant>().Value;
					var chiffreAffaires = Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Courant").GetValue<Montant>().Value;
					var chiffresRatio = chiffreAffaires == 0 ? 0 : fraisAdministration / chiffreAffaires;
					return chiffresRatio != 0 ? string.Format("{0:0.00} %", chiffresRatio * 100) : "-";
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FraisAdministratifs, "main", "Total", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Courant").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FraisAdministratifs, "main", "Total", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Courant").ValueChanged -= handler;
				}
			});
			provider.SetCell("main.Table Coefficients exploitation.Frais administration chiffre affaires.Precedent", new Value<string>
			{
				Method = () =>
				{
					// Previous-year administrative expenses, read from the Precedent column of the
					// same Total row.
					var fraisAdministration = Etat.GetCell(EtatTypes.FraisAdministratifs, "main", "Total", "Precedent").GetValue<Montant>().Value;
					var chiffreAffaires = Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Precedent").GetValue<Montant>().Value;
					var chiffresRatio = chiffreAffaires == 0 ? 0 : fraisAdministration / chiffreAffaires;
					return chiffresRatio != 0 ? string.Format("{0:0.00} %", chiffresRatio * 100) : "-";
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FraisAdministratifs, "main", "Total", "Precedent").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FraisAdministratifs, "main", "Total", "Precedent").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Precedent").ValueChanged -= handler;
				}
			});
			provider.SetRow("main.Table Coefficients exploitation.Frais administration chiffre affaires", new Visibility()
			{
				Method = h =>
				{
					// Hides the administrative-expense row when both years print as zero.
					if (EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Frais administration chiffre affaires", "Courant").GetValue<string>())
						&& EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Frais administration chiffre affaires", "Precedent").GetValue<string>()))
						return VisibleState.ForceInvisible;
					return VisibleState.Visible;
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Frais administration chiffre affaires", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Frais administration chiffre affaires", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Frais administration chiffre affaires", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Frais administration chiffre affaires", "Precedent").ValueChanged -= handler;
				}
			});

			provider.SetCell("main.Table Coefficients exploitation.Frais financiers chiffre affaires.Courant", new Value<string>
			{
				Method = () =>
				{
					// Reads the mirrored Frais Financiers cell of the results table, so it depends
					// on Resultat only through that cell. For example, 4 000 / 200 000 = 0.02,
					// shown as '2.00 %'.
					var fraisFinanciers = Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Frais Financiers", "Courant").GetValue<Montant>().Value;
					var chiffreAffaires = Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Courant").GetValue<Montant>().Value;
					var chiffresRatio = chiffreAffaires == 0 ? 0 : fraisFinanciers / chiffreAffaires;
					return chiffresRatio != 0 ? string.Format("{0:0.00} %", chiffresRatio * 100) : "-";
				},
				Register = handler =>
				{
					// The ratio subscribes to the mirrored cell, which in turn subscribes to
					// Resultat, so a Resultat change reaches this ratio through the mirrored
					// cell's ValueChanged event.
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Frais Financiers", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Courant").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Frais Financiers", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Courant").ValueChanged -= handler;
				}
			});
			provider.SetCell("main.Table Coefficients exploitation.Frais financiers chiffre affaires.Precedent", new Value<string>
			{
				Method = () =>
				{
					// Previous-year financial expenses over previous-year revenue.
					var fraisFinanciers = Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Frais Financiers", "Precedent").GetValue<Montant>().Value;
					var chiffreAffaires = Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Precedent").GetValue<Montant>().Value;
					var chiffresRatio = chiffreAffaires == 0 ? 0 : fraisFinanciers / chiffreAffaires;
					return chiffresRatio != 0 ? string.Format("{0:0.00} %", chiffresRatio * 100) : "-";
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Frais Financiers", "Precedent").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Frais Financiers", "Precedent").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Precedent").ValueChanged -= handler;
				}
			});
			provider.SetRow("main.Table Coefficients exploitation.Frais financiers chiffre affaires", new Visibility()
			{
				Method = h =>
				{
					// Hides the financial-expense row when both years print as zero.
					if (EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Frais financiers chiffre affaires", "Courant").GetValue<string>())
						&& EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Frais financiers chiffre affaires", "Precedent").GetValue<string>()))
						return VisibleState.ForceInvisible;
					return VisibleState.Visible;
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Frais financiers chiffre affaires", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Frais financiers chiffre affaires", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Frais financiers chiffre affaires", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Frais financiers chiffre affaires", "Precedent").ValueChanged -= handler;
				}
			});
			provider.SetCell("main.Table Coefficients exploitation.Bénéfice net chiffre affaires.Courant", new Value<string>
			{
				Method = () =>
				{
					// Net margin: the mirrored Bénéfice net over revenue. For example, 60 000 / 1
					// 200 000 = 0.05, shown as '5.00 %'. A loss yields a negative percentage such
					// as '-3.00 %', which keeps the row visible.
					var beneficeNet = Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Bénéfice net", "Courant").GetValue<Montant>().Value;
					var chiffreAffaires = Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Courant").GetValue<Montant>().Value;
					var chiffresRatio = chiffreAffaires == 0 ? 0 : beneficeNet / chiffreAffaires;
					return chiffresRatio != 0 ? string.Format("{0:0.00} %", chiffresRatio * 100) : "-";
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Bénéfice net", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Courant").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Bénéfice net", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Courant").ValueChanged -= handler;
				}
			});
			provider.SetCell("main.Table Coefficients exploitation.Bénéfice net chiffre affaires.Precedent", new Value<string>
			{
				Method = () =>
				{
					// Previous-year net margin, read from the Precedent columns of the same two
					// cells.
					var beneficeNet = Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Bénéfice net", "Precedent").GetValue<Montant>().Value;
					var chiffreAffaires = Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Precedent").GetValue<Montant>().Value;
					var chiffresRatio = chiffreAffaires == 0 ? 0 : beneficeNet / chiffreAffaires;
					return chiffresRatio != 0 ? string.Format("{0:0.00} %", chiffresRatio * 100) : "-";
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Bénéfice net", "Precedent").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Bénéfice net", "Precedent").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Precedent").ValueChanged -= handler;
				}
			});
			provider.SetRow("main.Table Coefficients exploitation.Bénéfice net chiffre affaires", new Visibility()
			{
				Method = h =>
				{
					// Hides the net-margin row when both years print as zero.
					if (EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Bénéfice net chiffre affaires", "Courant").GetValue<string>())
						&& EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Bénéfice net chiffre affaires", "Precedent").GetValue<string>()))
						return VisibleState.ForceInvisible;
					return VisibleState.Visible;
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Bénéfice net chiffre affaires", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Bénéfice net chiffre affaires", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Bénéfice net chiffre affaires", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Bénéfice net chiffre affaires", "Precedent").ValueChanged -= handler;
				}
			});

			//Couverture endettement
			provider.SetCell("main.Table Coefficients endettement.Endettement total.Courant", new Value<string>
			{
				Method = () =>
				{
					// Debt ratio measured against the Bilan cell 'Total Passif Capitaux'. For
					// example, 'Sous total passif LT' of 300 000 over a total of 1 000 000 gives
					// 0.3, shown as '30.00 %'. A zero total yields '-'.
					var passifLT = Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif LT", "Courant").GetValue<Montant>().Value;
					var passifCapitaux = Etat.GetCell(EtatTypes.Bilan, "main", "Total Passif Capitaux", "Courant").GetValue<Montant>().Value;
					var endettementTotal = passifCapitaux == 0 ? 0 : passifLT / passifCapitaux;
					return endettementTotal != 0 ? string.Format("{0:0.00} %", endettementTotal * 100) : "-";
				},
				Register = handler =>
				{
					// Only Bilan cells are read, so Register subscribes directly to the balance
					// sheet rather than to mirrored cells.
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif LT", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Total Passif Capitaux", "Courant").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif LT", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Total Passif Capitaux", "Courant").ValueChanged -= handler;
				}
			});
			provider.SetCell("main.Table Coefficients endettement.Endettement total.Precedent", new Value<string>
			{
				Method = () =>
				{
					// Previous-year debt ratio from the Precedent columns of the same two Bilan
					// rows.
					var passifLT = Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif LT", "Precedent").GetValue<Montant>().Value;
					var passifCapitaux = Etat.GetCell(EtatTypes.Bilan, "main", "Total Passif Capitaux", "Precedent").GetValue<Montant>().Value;
					var endettementTotal = passifCapitaux == 0 ? 0 : passifLT / passifCapitaux;
					return endettementTotal != 0 ? string.Format("{0:0.00} %", endettementTotal * 100) : "-";
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif LT", "Precedent").ValueChanged += handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Total Passif Capitaux", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif LT", "Precedent").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Total Passif Capitaux", "Precedent").ValueChanged -= handler;
				}
			});
			provider.SetRow("main.Table Coefficients endettement.Endettement total", new Visibility()
			{
				Method = h =>
				{
					// Hides the total-debt row when both years print as zero.
					if (EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients endettement", "Endettement total", "Courant").GetValue<string>())
						&& EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients endettement", "Endettement total", "Precedent").GetValue<string>()))
						return VisibleState.ForceInvisible;
					return VisibleState.Visible;
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients endettement", "Endettement total", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients endettement", "Endettement total", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients endettement", "Endettement total", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients endettement", "Endettement total", "Precedent").ValueChanged -= handler;
				}
			});

			provider.SetCell("main.Table Coefficients endettement.Endettement court terme.Courant", new Value<string>
			{
				Method = () =>
				{
					// Short-term share: 'Sous total passif CT' over the same total. For example,
					// 150 000 / 1 000 000 gives '15.00 %'.
					var passifCT = Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif CT", "Courant").GetValue<Montant>().Value;
					var passifCapitaux = Etat.GetCell(EtatTypes.Bilan, "main", "Total Passif Capitaux", "Courant").GetValue<Montant>().Value;
					var endettementCourtTerme = passifCapitaux == 0 ? 0 : passifCT / passifCapitaux;
					return endettementCourtTerme != 0 ? string.Format("{0:0.00} %", endettementCourtTerme * 100) : "-";
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif CT", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Total Passif Capitaux", "Courant").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif CT", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Total Passif Capitaux", "Courant").ValueChanged -= handler;
				}
			});
			provider.SetCell("main.Table Coefficients endettement.Endettement court terme.Precedent", new Value<string>
			{
				Method = () =>
				{
					// Previous-year short-term share, read from the Precedent columns.
					var passifCT = Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif CT", "Precedent").GetValue<Montant>().Value;
					var passifCapitaux = Etat.GetCell(EtatTypes.Bilan, "main", "Total Passif Capitaux", "Precedent").GetValue<Montant>().Value;
					var endettementCourtTerme = passifCapitaux == 0 ? 0 : passifCT / passifCapitaux;
					return endettementCourtTerme != 0 ? string.Format("{0:0.00} %", endettementCourtTerme * 100) : "-";
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif CT", "Precedent").ValueChanged += handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Total Passif Capitaux", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif CT", "Precedent").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Total Passif Capitaux", "Precedent").ValueChanged -= handler;
				}
			});
			provider.SetRow("main.Table Coefficients endettement.Endettement court terme", new Visibility()
			{
				Method = h =>
				{
					// Hides the short-term row when both years print as zero.
					if (EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients endettement", "Endettement court terme", "Courant").GetValue<string>())
						&& EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients endettement", "Endettement court terme", "Precedent").GetValue<string>()))
						return VisibleState.ForceInvisible;
					return VisibleState.Visible;
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients endettement", "Endettement court terme", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients endettement", "Endettement court terme", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients endettement", "Endettement court terme", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients endettement", "Endettement court terme", "Precedent").ValueChanged -= handler;
				}
			});

			provider.SetCell("main.Table Coefficients endettement.Endettement long terme.Courant", new Value<string>
			{
				Method = () =>
				{
					var passifLT = Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif LT", "Courant").GetValue<Montant>().Value;
					var passifCT = Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif CT", "Courant").GetValue<Montant>().Value;
					var passifCapitaux = Etat.GetCell(EtatTypes.Bilan, "main", "Total Passif Capitaux", "Courant").GetValue<Montant>().Value;
					// Long-term share is computed as (passif LT - passif CT) / total. With LT 300
					// 000, CT 150 000 and total 1 000 000, the result is 0.15, shown as '15.00 %'.
					// All three cells are subscribed because each one enters the formula.
					var endettementLongTerme = passifCapitaux == 0 ? 0 : (passifLT - passifCT) / passifCapitaux;
					return endettementLongTerme != 0 ? string.Format("{0:0.00} %", endettementLongTerme * 100) : "-";
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif LT", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif CT", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Total Passif Capitaux", "Courant").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif LT", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif CT", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Total Passif Capitaux", "Courant").ValueChanged -= handler;
				}
			});
			provider.SetCell("main.Table Coefficients endettement.Endettement long terme.Precedent", new Value<string>
			{
				Method = () =>
				{
					var passifLT = Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif LT", "Precedent").GetValue<Montant>().Value;
					var passifCT = Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif CT", "Precedent").GetValue<Montant>().Value;
					var passifCapitaux = Etat.GetCell(EtatTypes.Bilan, "main", "Total Passif Capitaux", "Precedent").GetValue<Montant>().Value;
					// Previous-year long-term share, computed the same way from the Precedent
					// columns.
					var endettementLongTerme = passifCapitaux == 0 ? 0 : (passifLT - passifCT) / passifCapitaux;
					return endettementLongTerme != 0 ? string.Format("{0:0.00} %", endettementLongTerme * 100) : "-";
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif LT", "Precedent").ValueChanged += handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif CT", "Precedent").ValueChanged += handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Total Passif Capitaux", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif LT", "Precedent").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif CT", "Precedent").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Total Passif Capitaux", "Precedent").ValueChanged -= handler;
				}
			});
			provider.SetRow("main.Table Coefficients endettement.Endettement long terme", new Visibility()
			{
				Method = h =>
				{
					// Hides the long-term row when both years print as zero.
					if (EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients endettement", "Endettement long terme", "Courant").GetValue<string>())
						&& EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients endettement", "Endettement long terme", "Precedent").GetValue<string>()))
						return VisibleState.ForceInvisible;
					return VisibleState.Visible;
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients endettement", "Endettement long terme", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients endettement", "Endettement long terme", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients endettement", "Endettement long terme", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients endettement", "Endettement long terme", "Precedent").ValueChanged -= handler;
				}
			});

			provider.SetCell("main.Table Coefficients endettement.Capitalisation.Courant", new Value<string>
			{
				Method = () =>
				{
					var capitaux = Etat.GetCell(EtatTypes.Bilan, "main", "Sous total capitaux", "Courant").GetValue<Montant>().Value;
					var passifCapitaux = Etat.GetCell(EtatTypes.Bilan, "main", "Total Passif Capitaux", "Courant").GetValue<Montant>().Value;
					// Capitalisation is 'Sous total capitaux' over 'Total Passif Capitaux'. For
					// example, 550 000 / 1 000 000 gives '55.00 %'. A zero total gives '-'.
					var capitalisation = passifCapitaux == 0 ? 0 : capitaux / passifCapitaux;
					return capitalisation != 0 ? string.Format("{0:0.00} %", capitalisation * 100) : "-";
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total capitaux", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Total Passif Capitaux", "Courant").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total capitaux", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Total Passif Capitaux", "Courant").ValueChanged -= handler;
				}
			});
			provider.SetCell("main.Table Coefficients endettement.Capitalisation.Precedent", new Value<string>
			{
				Method = () =>
				{
					var capitaux = Etat.GetCell(EtatTypes.Bilan, "main", "Sous total capitaux", "Precedent").GetValue<Montant>().Value;
					var passifCapitaux = Etat.GetCell(EtatTypes.Bilan, "main", "Total Passif Capitaux", "Precedent").GetValue<Montant>().Value;
					// Previous-year capitalisation from the Precedent columns of the same two
					// rows.
					var capitalisation = passifCapitaux == 0 ? 0 : capitaux / passifCapitaux;
					return capitalisation != 0 ? string.Format("{0:0.00} %", capitalisation * 100) : "-";
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total capitaux", "Precedent").ValueChanged += handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Total Passif Capitaux", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total capitaux", "Precedent").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Total Passif Capitaux", "Precedent").ValueChanged -= handler;
				}
			});
			provider.SetRow("main.Table Coefficients endettement.Capitalisation", new Visibility()
			{
				Method = h =>
				{
					// Hides the capitalisation row when both years print as zero.
					if (EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients endettement", "Capitalisation", "Courant").GetValue<string>())
						&& EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients endettement", "Capitalisation", "Precedent").GetValue<string>()))
						return VisibleState.ForceInvisible;
					return VisibleState.Visible;
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients endettement", "Capitalisation", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients endettement", "Capitalisation", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients endettement", "Capitalisation", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients endettement", "Capitalisation", "Precedent").ValueChanged -= handler;
				}
			});

			// Coeff rendement
			provider.SetCell("main.Table Coefficients rendement.Rendement actif.Courant", new Value<string>
			{
				Method = () =>
				{
					var benNet = Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Bénéfice net", "Courant").GetValue<Montant>().Value;
					var actifCourant = Etat.GetCell(EtatTypes.Bilan, "main", "Total Actif", "Courant").GetValue<Montant>().Value;
					// Return on assets is the mirrored net profit over the Bilan cell 'Total
					// Actif'. For example, 60 000 / 1 200 000 = 0.05, shown as '5.00 %'. Zero
					// total assets yields '-'.
					var rendementActif = actifCourant == 0 ? 0 : benNet / actifCourant;
					return rendementActif != 0 ? string.Format("{0:0.00} %", rendementActif * 100) : "-";
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Bénéfice net", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Total Actif", "Courant").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Bénéfice net", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Total Actif", "Courant").ValueChanged -= handler;
				}
			});
			// For the prior year, total assets are read from the Precedent column of the balance
			// sheet. The same column is subscribed so a change there
			// recomputes the ratio.
			provider.SetCell("main.Table Coefficients rendement.Rendement actif.Precedent", new Value<string>
			{
				Method = () =>
				{
					var benNet = Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Bénéfice net", "Precedent").GetValue<Montant>().Value;
					var actifPrecedent = Etat.GetCell(EtatTypes.Bilan, "main", "Total Actif", "Precedent").GetValue<Montant>().Value;
					// The same zero guard applies to the previous year: zero prior total assets
					// gives 0 and thus '-'.
					var rendementActif = actifPrecedent == 0 ? 0 : benNet / actifPrecedent;
					return rendementActif != 0 ? string.Format("{0:0.00} %", rendementActif * 100) : "-";
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Bénéfice net", "Precedent").ValueChanged += handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Total Actif", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Bénéfice net", "Precedent").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Total Actif", "Precedent").ValueChanged -= handler;
				}
			});
			provider.SetRow("main.Table Coefficients rendement.Rendement actif", new Visibility()
			{
				Method = h =>
				{
					// Hides the return-on-assets row when both years print as zero.
					if (EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients rendement", "Rendement actif", "Courant").GetValue<string>())
						&& EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients rendement", "Rendement actif", "Precedent").GetValue<string>()))
						return VisibleState.ForceInvisible;
					return VisibleState.Visible;
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients rendement", "Rendement actif", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients rendement", "Rendement actif", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients rendement", "Rendement actif", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients rendement", "Rendement actif", "Precedent").ValueChanged -= handler;
				}
			});

			provider.SetCell("main.Table Coefficients rendement.Rendement capitaux propres.Courant", new Value<string>
			{
				Method = () =>
				{
					var benNet = Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Bénéfice net", "Courant").GetValue<Montant>().Value;
					var cpCourant = Etat.GetCell(EtatTypes.Bilan, "main", "Sous total capitaux", "Courant").GetValue<Montant>().Value;
					var cpPrecedent = Etat.GetCell(EtatTypes.Bilan, "main", "Sous total capitaux", "Precedent").GetValue<Montant>().Value;
					// Return on equity divides net profit by the average of the Courant and
					// Precedent 'Sous total capitaux'. For example, (200 000 + 160 000) / 2 = 180
					// 000, and 36 000 / 180 000 = 0.2 gives '20.00 %'.
					var moyenneCapitauxPropres = (cpCourant + cpPrecedent) / 2;
					// The guard tests the sum, which is zero exactly when the average is, so
					// division never happens on a zero average.
					var rendementCapitauxPropres = cpCourant + cpPrecedent == 0 ? 0 : benNet / moyenneCapitauxPropres;
					return rendementCapitauxPropres != 0 ? string.Format("{0:0.00} %", rendementCapitauxPropres * 100) : "-";
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Bénéfice net", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total capitaux", "Courant").ValueChanged += handler;
					// All three operands are subscribed, including the Precedent equity used only
					// for the average.
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total capitaux", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Bénéfice net", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total capitaux", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total capitaux", "Precedent").ValueChanged -= handler;
				}
			});
			provider.SetCell("main.Table Coefficients rendement.Rendement capitaux propres.Precedent", new Value<string>
			{
				Method = () =>
				{
					var benNet = Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Bénéfice net", "Precedent").GetValue<Montant>().Value;
					var cpCourant = Etat.GetCell(EtatTypes.Bilan, "main", "Sous total capitaux", "Precedent").GetValue<Montant>().Value;
					// The previous-year average pairs the Precedent column with the 'Ncecf' column
					// of the same Bilan row, and Register subscribes to both.
					var cpPrecedent = Etat.GetCell(EtatTypes.Bilan, "main", "Sous total capitaux", "Ncecf").GetValue<Montant>().Value;
					var moyenneCapitauxPropres = (cpCourant + cpPrecedent) / 2;
					var rendementCapitauxPropres = cpCourant + cpPrecedent == 0 ? 0 : benNet / moyenneCapitauxPropres;
					return rendementCapitauxPropres != 0 ? string.Format("{0:0.00} %", rendementCapitauxPropres * 100) : "-";
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Bénéfice net", "Precedent").ValueChanged += handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total capitaux", "Precedent").ValueChanged += handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total capitaux", "Ncecf").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Bénéfice net", "Precedent").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total capitaux", "Precedent").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total capitaux", "Ncecf").ValueChanged -= handler;
				}
			});
			provider.SetRow("main.Table Coefficients rendement.Rendement capitaux propres", new Visibility()
			{
				Method = h =>
				{
					// Hides the return-on-equity row when both years print as zero.
					if (EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients rendement", "Rendement capitaux propres", "Courant").GetValue<string>())
						&& EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients rendement", "Rendement capitaux propres", "Precedent").GetValue<string>()))
						return VisibleState.ForceInvisible;
					return VisibleState.Visible;
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients rendement", "Rendement capitaux propres", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients rendement", "Rendement capitaux propres", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients rendement", "Rendement capitaux propres", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients rendement", "Rendement capitaux propres", "Precedent").ValueChanged -= handler;
				}
			});

			// Coeff liquidite
			provider.SetCell("main.Table Coefficients liquidité.Fonds roulement.Courant", new Value<string>
			{
				Method = () =>
				{
					var actifCT = Etat.GetCell(EtatTypes.Bilan, "main", "Sous total actifs court terme", "Courant").GetValue<Montant>().Value;
					var passifCT = Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif CT", "Courant").GetValue<Montant>().Value;
					// Current ratio: short-term assets over short-term liabilities. For example,
					// 150 000 / 100 000 = 1.5. A zero short-term liability gives 0 instead of
					// dividing.
					var fondsRoulement = passifCT == Montant.Zero ? 0 : actifCT / passifCT;
					// Unlike the percentage rows, this prints a plain number with two decimals,
					// e.g. '1.50'. A nonzero ratio below 0.005 prints '0.00', which
					// EstZero(string) also accepts.
					return fondsRoulement != 0 ? fondsRoulement.ToString("0.00") : "-";
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total actifs court terme", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif CT", "Courant").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total actifs court terme", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif CT", "Courant").ValueChanged -= handler;
				}
			});
			provider.SetCell("main.Table Coefficients liquidité.Fonds roulement.Precedent", new Value<string>
			{
				Method = () =>
				{
					var actifCT = Etat.GetCell(EtatTypes.Bilan, "main", "Sous total actifs court terme", "Precedent").GetValue<Montant>().Value;
					var passifCT = Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif CT", "Precedent").GetValue<Montant>().Value;
					// Previous-year current ratio, from the Precedent columns of the same two
					// rows.
					var fondsRoulement = passifCT == Montant.Zero ? 0 : actifCT / passifCT;
					return fondsRoulement != 0 ? fondsRoulement.ToString("0.00") : "-";
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total actifs court terme", "Precedent").ValueChanged += handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif CT", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total actifs court terme", "Precedent").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif CT", "Precedent").ValueChanged -= handler;
				}
			});
			provider.SetRow("main.Table Coefficients liquidité.Fonds roulement", new Visibility()
			{
				Method = h =>
				{
					// Hides the working-capital row when both years print as zero or '-'.
					if (EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients liquidité", "Fonds roulement", "Courant").GetValue<string>())
						&& EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients liquidité", "Fonds roulement", "Precedent").GetValue<string>()))
						return VisibleState.ForceInvisible;
					return VisibleState.Visible;
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients liquidité", "Fonds roulement", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients liquidité", "Fonds roulement", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients liquidité", "Fonds roulement", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients liquidité", "Fonds roulement", "Precedent").ValueChanged -= handler;
				}
			});

			provider.SetCell("main.Table Coefficients liquidité.Trésorerie.Courant", new Value<string>
			{
				Method = () =>
				{
					var actifCT = Etat.GetCell(EtatTypes.Bilan, "main", "Sous total actifs court terme", "Courant").GetValue<Montant>().Value;
					// Stocks and prepaid expenses are read under group main.Actif, not main, so a
					// path change there must update both the Method lookups and the subscriptions.
					var stock = Etat.GetCell(EtatTypes.Bilan, "main.Actif", "Stocks", "Courant").GetValue<Montant>().Value;
					var fraisPA = Etat.GetCell(EtatTypes.Bilan, "main.Actif", "Frais payes d'avance", "Courant").GetValue<Montant>().Value;
					var passifCT = Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif CT", "Courant").GetValue<Montant>().Value;
					// Quick ratio: short-term assets minus stocks and prepaid expenses, over
					// short-term liabilities. For example, (150 000 - 40 000 - 10 000) / 100 000 =
					// 1.0, printed as '1.00'.
					var tresorerie = passifCT == Montant.Zero ? 0 : (actifCT - stock - fraisPA) / passifCT;
					return tresorerie != 0 ? tresorerie.ToString("0.00") : "-";
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total actifs court terme", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.Bilan, "main.Actif", "Stocks", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.Bilan, "main.Actif", "Frais payes d'avance", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif CT", "Courant").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total actifs court terme", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.Bilan, "main.Actif", "Stocks", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.Bilan, "main.Actif", "Frais payes d'avance", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif CT", "Courant").ValueChanged -= handler;
				}
			});
			provider.SetCell("main.Table Coefficients liquidité.Trésorerie.Precedent", new Value<string>
			{
				Method = () =>
				{
					var actifCT = Etat.GetCell(EtatTypes.Bilan, "main", "Sous total actifs court terme", "Precedent").GetValue<Montant>().Value;
					var stock = Etat.GetCell(EtatTypes.Bilan, "main.Actif", "Stocks", "Precedent").GetValue<Montant>().Value;
					var fraisPA = Etat.GetCell(EtatTypes.Bilan, "main.Actif", "Frais payes d'avance", "Precedent").GetValue<Montant>().Value;
					var passifCT = Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif CT", "Precedent").GetValue<Montant>().Value;
					// Previous-year quick ratio with the same group paths and the same zero guard
					// on short-term liabilities.
					var tresorerie = passifCT == Montant.Zero ? 0 : (actifCT - stock - fraisPA) / passifCT;
					return tresorerie != 0 ? tresorerie.ToString("0.00") : "-";
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total actifs court terme", "Precedent").ValueChanged += handler;
					Etat.GetCell(EtatTypes.Bilan, "main.Actif", "Stocks", "Precedent").ValueChanged += handler;
					Etat.GetCell(EtatTypes.Bilan, "main.Actif", "Frais payes d'avance", "Precedent").ValueChanged += handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif CT", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total actifs court terme", "Precedent").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.Bilan, "main.Actif", "Stocks", "Precedent").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.Bilan, "main.Actif", "Frais payes d'avance", "Precedent").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.Bilan, "main", "Sous total passif CT", "Precedent").ValueChanged -= handler;
				}
			});
			provider.SetRow("main.Table Coefficients liquidité.Trésorerie", new Visibility()
			{
				Method = h =>
				{
					// Hides the quick-ratio row when both years print as zero or '-'.
					if (EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients liquidité", "Trésorerie", "Courant").GetValue<string>())
						&& EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients liquidité", "Trésorerie", "Precedent").GetValue<string>()))
						return VisibleState.ForceInvisible;
					return VisibleState.Visible;
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients liquidité", "Trésorerie", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients liquidité", "Trésorerie", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients liquidité", "Trésorerie", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients liquidité", "Trésorerie", "Precedent").ValueChanged -= handler;
				}
			});

			//Ratio
			provider.SetCell("main.Table Coefficients activités.Délai règlement clients roulement.Courant", new Value<string>
			{
				Method = () =>
				{
					var chiffreAffaires = Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Courant").GetValue<Montant>().Value;
					// Average receivables is half the sum of the current and comparative chiffrier
					// totals over COMPTECLIENT.
					var value = Chiffrier.Courant(COMPTECLIENT).Value + Chiffrier.Comparatif(COMPTECLIENT).Value;
					// Days of sales in receivables. With JoursDansAnneeFin 365, receivables of 100
					// 000 and 80 000 and revenue of 1 095 000: 365 * 90 000 / 1 095 000 = 30. Zero
					// revenue gives 0.
					var chiffresRatio = chiffreAffaires == 0 ? 0 : (Entreprise.Periodes.Courant.JoursDansAnneeFin * (value / 2)) / chiffreAffaires;
					// The {0:0} pattern rounds to whole days, so 30 prints '30 jrs'. A result
					// under half a day prints '0 jrs', which EstZero(string) treats as zero.
					return chiffresRatio != 0 && chiffreAffaires != null ? string.Format("{0:0} jrs", chiffresRatio) : "-";
				},
				Register = handler =>
				{
					// Only the revenue cell and the current period's start and end events are
					// subscribed; the COMPTECLIENT totals are queried each time Method runs.
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Courant").ValueChanged += handler;
					Entreprise.Periodes.Courant.DebutChanged += handler;
					Entreprise.Periodes.Courant.FinChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Courant").ValueChanged -= handler;
					Entreprise.Periodes.Courant.DebutChanged -= handler;
					Entreprise.Periodes.Courant.FinChanged -= handler;
				}
			});
			provider.SetCell("main.Table Coefficients activités.Délai règlement clients roulement.Precedent", new Value<string>
			{
				Method = () =>
				{
					var chiffreAffaires = Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Precedent").GetValue<Montant>().Value;
					var comparatif = Chiffrier.Comparatif(COMPTECLIENT).Value + Chiffrier.Comparatif2(COMPTECLIENT).Value;
					// Previous-year version using Comparatif plus Comparatif2 and the previous
					// period's JoursDansAnneeFin. Multiplying before halving gives the same value
					// as averaging first.
					var chiffresRatio = chiffreAffaires == 0 ? 0 : (Entreprise.Periodes.Precedent.JoursDansAnneeFin * comparatif / 2) / chiffreAffaires;
					return chiffresRatio != 0 ? string.Format("{0:0} jrs", chiffresRatio) : "-";
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Precedent").ValueChanged += handler;
					Entreprise.Periodes.Precedent.DebutChanged += handler;
					Entreprise.Periodes.Precedent.FinChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires", "Precedent").ValueChanged -= handler;
					Entreprise.Periodes.Precedent.DebutChanged -= handler;
					Entreprise.Periodes.Precedent.FinChanged -= handler;
				}
			});
			provider.SetRow("main.Table Coefficients activités.Délai règlement clients roulement", new Visibility()
			{
				Method = h =>
				{
					// Hides the receivables row when both years print as zero or '-'.
					if (EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients activités", "Délai règlement clients roulement", "Courant").GetValue<string>())
						&& EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients activités", "Délai règlement clients roulement", "Precedent").GetValue<string>()))
						return VisibleState.ForceInvisible;
					return VisibleState.Visible;
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients activités", "Délai règlement clients roulement", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients activités", "Délai règlement clients roulement", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients activités", "Délai règlement clients roulement", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients activités", "Délai règlement clients roulement", "Precedent").ValueChanged -= handler;
				}
			});

			provider.SetCell("main.Table Coefficients activités.Delai moyen rotation stocks.Courant", new Value<string>
			{
				Method = () =>
				{
					var cmv = Etat.GetCell(EtatTypes.Resultat, "main", "Cout des marchandises vendues", "Courant").GetValue<Montant>().Value;
					var stockCourant = Etat.GetCell(EtatTypes.Bilan, "main.Actif", "Stocks", "Courant").GetValue<Montant>();
					var stockPrecedent = Etat.GetCell(EtatTypes.Bilan, "main.Actif", "Stocks", "Precedent").GetValue<Montant>();
					// Days of inventory are computed against the Resultat cell 'Cout des
					// marchandises vendues'. For example, 365 * ((50 000 + 30 000) / 2) / 292 000
					// = 50, shown as '50 jrs'. A zero cost of goods sold gives '-'.
					var ratio = cmv == Montant.Zero ? 0 : (Entreprise.Periodes.Courant.JoursDansAnneeFin * ((stockCourant.Value + stockPrecedent.Value) / 2)) / cmv;
					return ratio != 0 ? string.Format("{0:0} jrs", ratio) : "-";
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.Resultat, "main", "Cout des marchandises vendues", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.Bilan, "main.Actif", "Stocks", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.Bilan, "main.Actif", "Stocks", "Precedent").ValueChanged += handler;
					// Period events are subscribed alongside the cells because JoursDansAnneeFin
					// comes from the current period and enters the result.
					Entreprise.Periodes.Courant.DebutChanged += handler;
					Entreprise.Periodes.Courant.FinChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.Resultat, "main", "Cout des marchandises vendues", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.Bilan, "main.Actif", "Stocks", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.Bilan, "main.Actif", "Stocks", "Precedent").ValueChanged -= handler;
					Entreprise.Periodes.Courant.DebutChanged -= handler;
					Entreprise.Periodes.Courant.FinChanged -= handler;
				}
			});
			provider.SetCell("main.Table Coefficients activités.Delai moyen rotation stocks.Precedent", new Value<string>
			{
				Method = () =>
				{
					var cmv = Etat.GetCell(EtatTypes.Resultat, "main", "Cout des marchandises vendues", "Precedent").GetValue<Montant>().Value;
					var stockCourant = Etat.GetCell(EtatTypes.Bilan, "main.Actif", "Stocks", "Precedent").GetValue<Montant>();
					var ststockPrecedentt = Etat.GetCell(EtatTypes.Bilan, "main.Actif", "Stocks", "Ncecf").GetValue<Montant>();
					// The previous-year average pairs the Stocks Precedent column with its 'Ncecf'
					// column and multiplies by the previous period's JoursDansAnneeFin.
					var ratio = cmv == Montant.Zero ? 0 : (Entreprise.Periodes.Precedent.JoursDansAnneeFin * ((stockCourant.Value + ststockPrecedentt.Value) / 2)) / cmv;
					return ratio != 0 ? string.Format("{0:0} jrs", ratio) : "-";
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.Resultat, "main", "Cout des marchandises vendues", "Precedent").ValueChanged += handler;
					Etat.GetCell(EtatTypes.Bilan, "main.Actif", "Stocks", "Precedent").ValueChanged += handler;
					Etat.GetCell(EtatTypes.Bilan, "main.Actif", "Stocks", "Ncecf").ValueChanged += handler;
					Entreprise.Periodes.Precedent.DebutChanged += handler;
					Entreprise.Periodes.Precedent.FinChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.Resultat, "main", "Cout des marchandises vendues", "Precedent").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.Bilan, "main.Actif", "Stocks", "Precedent").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.Bilan, "main.Actif", "Stocks", "Ncecf").ValueChanged -= handler;
					Entreprise.Periodes.Precedent.DebutChanged -= handler;
					Entreprise.Periodes.Precedent.FinChanged -= handler;
				}
			});
			provider.SetRow("main.Table Coefficients activités.Delai moyen rotation stocks", new Visibility()
			{
				Method = h =>
				{
					// Hides the inventory row when both years print as zero or '-'.
					if (EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients activités", "Delai moyen rotation stocks", "Courant").GetValue<string>())
						&& EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients activités", "Delai moyen rotation stocks", "Precedent").GetValue<string>()))
						return VisibleState.ForceInvisible;
					return VisibleState.Visible;
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients activités", "Delai moyen rotation stocks", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients activités", "Delai moyen rotation stocks", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients activités", "Delai moyen rotation stocks", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients activités", "Delai moyen rotation stocks", "Precedent").ValueChanged -= handler;
				}
			});

			provider.SetCell("main.Table Coefficients activités.Delai règlement comptes fournisseurs.Courant", new Value<string>
			{
				Method = () =>
				{
					// Supplier payment days: the average of the current and comparative
					// FOURNISSEURS totals, times the period days, over current ACHATS. For
					// example, 365 * ((20 000 + 16 000) / 2) / 219 000 = 30, shown as '30 jrs'.
					// Chiffrier.Courant(ACHATS) is queried once for the guard and again for the
					// division.
					var ratio = Chiffrier.Courant(ACHATS).Value == 0 ? 0 : (Entreprise.Periodes.Courant.JoursDansAnneeFin * ((Chiffrier.Courant(FOURNISSEURS).Value + Chiffrier.Comparatif(FOURNISSEURS).Value) / 2)) / Chiffrier.Courant(ACHATS).Value;
					return ratio != 0 ? string.Format("{0:0} jrs", ratio) : "-";
				},
				Register = handler =>
				{
					// Only the period start and end events are subscribed, so this cell recomputes
					// on period changes; the chiffrier totals are queried each time Method runs.
					Entreprise.Periodes.Courant.DebutChanged += handler;
					Entreprise.Periodes.Courant.FinChanged += handler;
				},
				Unregister = handler =>
				{
					Entreprise.Periodes.Courant.DebutChanged -= handler;
					Entreprise.Periodes.Courant.FinChanged -= handler;
				}
			});
			provider.SetCell("main.Table Coefficients activités.Delai règlement comptes fournisseurs.Precedent", new Value<string>
			{
				Method = () =>
				{
					// Previous-year version: Comparatif and Comparatif2 of FOURNISSEURS over
					// Comparatif of ACHATS, using the previous period's day count. A zero
					// comparative purchase total gives '-'.
					var ratio = Chiffrier.Comparatif(ACHATS).Value == 0 ? 0 : (Entreprise.Periodes.Precedent.JoursDansAnneeFin * ((Chiffrier.Comparatif(FOURNISSEURS).Value + Chiffrier.Comparatif2(FOURNISSEURS).Value) / 2)) / Chiffrier.Comparatif(ACHATS).Value;
					return ratio != 0 ? string.Format("{0:0} jrs", ratio) : "-";
				},
				Register = handler =>
				{
					Entreprise.Periodes.Precedent.DebutChanged += handler;
					Entreprise.Periodes.Precedent.FinChanged += handler;
				},
				Unregister = handler =>
				{
					Entreprise.Periodes.Precedent.DebutChanged -= handler;
					Entreprise.Periodes.Precedent.FinChanged -= handler;
				}
			});
			provider.SetRow("main.Table Coefficients activités.Delai règlement comptes fournisseurs", new Visibility()
			{
				Method = h =>
				{
					// Hides the supplier-payment row when both years print as zero or '-'.
					if (EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients activités", "Delai règlement comptes fournisseurs", "Courant").GetValue<string>())
						&& EstZero(Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients activités", "Delai règlement comptes fournisseurs", "Precedent").GetValue<string>()))
						return VisibleState.ForceInvisible;
					return VisibleState.Visible;
				},
				Register = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients activités", "Delai règlement comptes fournisseurs", "Courant").ValueChanged += handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients activités", "Delai règlement comptes fournisseurs", "Precedent").ValueChanged += handler;
				},
				Unregister = handler =>
				{
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients activités", "Delai règlement comptes fournisseurs", "Courant").ValueChanged -= handler;
					Etat.GetCell(EtatTypes.FaitsSaillants, "main.Table Coefficients activités", "Delai règlement comptes fournisseurs", "Precedent").ValueChanged -= handler;
				}
			});

			// Section rows get a Visibility built by Visibility.Visible from VisibleState.Visible,
			// the argument 1 and the table rows passed. These rows are fetched through
			// Etat.GetRow, so each name must match a key registered with SetRow above exactly,
			// accents included.
			provider.SetRow("main.Résultats exploitation",
				new Visibility(Visibility.Visible(VisibleState.Visible, 1,
					Etat.GetRow(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Benefice avant element"),
					Etat.GetRow(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Frais Financiers"),
					Etat.GetRow(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Amortissements"),
					Etat.GetRow(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Impots bénéfices"),
					Etat.GetRow(EtatTypes.FaitsSaillants, "main.Table Résultats exploitation", "Bénéfice net"))));
			// The exploitation section passes all seven exploitation rows; 'Bénéfice brut' and
			// 'Bénéfice net' keep their accents here as in their SetRow keys.
			provider.SetRow("main.Coefficients exploitation",
				new Visibility(Visibility.Visible(VisibleState.Visible, 1,
					Etat.GetRow(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Chiffre affaires"),
					Etat.GetRow(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Variation chiffre affaires"),
					Etat.GetRow(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Bénéfice brut chiffre affaires"),
					Etat.GetRow(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Frais vente chiffre affaires"),
					Etat.GetRow(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Frais administration chiffre affaires"),
					Etat.GetRow(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Frais financiers chiffre affaires"),
					Etat.GetRow(EtatTypes.FaitsSaillants, "main.Table Coefficients exploitation", "Bénéfice net chiffre affaires"))));

			// The debt section passes its four rows: total, short-term, long-term and
			// capitalisation.
			provider.SetRow("main.Coefficients endettement",
				new Visibility(Visibility.Visible(VisibleState.Visible, 1,
					Etat.GetRow(EtatTypes.FaitsSaillants, "main.Table Coefficients endettement", "Endettement total"),
					Etat.GetRow(EtatTypes.FaitsSaillants, "main.Table Coefficients endettement", "Endettement court terme"),
					Etat.GetRow(EtatTypes.FaitsSaillants, "main.Table Coefficients endettement", "Endettement long terme"),
					Etat.GetRow(EtatTypes.FaitsSaillants, "main.Table Coefficients endettement", "Capitalisation"))));

			// The return section passes the two return rows.
			provider.SetRow("main.Coefficients rendement",
				new Visibility(Visibility.Visible(VisibleState.Visible, 1,
					Etat.GetRow(EtatTypes.FaitsSaillants, "main.Table Coefficients rendement", "Rendement actif"),
					Etat.GetRow(EtatTypes.FaitsSaillants, "main.Table Coefficients rendement", "Rendement capitaux propres"))));

			// The liquidity section passes the working-capital and quick-ratio rows, with
			// 'liquidité' and 'Trésorerie' accented as in their keys.
			provider.SetRow("main.Coefficients liquidité",
				new Visibility(Visibility.Visible(VisibleState.Visible, 1,
					Etat.GetRow(EtatTypes.FaitsSaillants, "main.Table Coefficients liquidité", "Fonds roulement"),
					Etat.GetRow(EtatTypes.FaitsSaillants, "main.Table Coefficients liquidité", "Trésorerie"))));

			// The activity section passes its three rows. 'Délai' is accented in the first name
			// and 'Delai' is not in the others, matching their SetRow keys exactly.
			provider.SetRow("main.Coefficients activités",
				new Visibility(Visibility.Visible(VisibleState.Visible, 1,
					Etat.GetRow(EtatTypes.FaitsSaillants, "main.Table Coefficients activités", "Délai règlement clients roulement"),
					Etat.GetRow(EtatTypes.FaitsSaillants, "main.Table Coefficients activités", "Delai moyen rotation stocks"),
					Etat.GetRow(EtatTypes.FaitsSaillants, "main.Table Coefficients activités", "Delai règlement comptes fournisseurs"))));
		}

		/// <summary>
		/// True only when the amount equals Montant.Zero under Montant's == operator. The amount
		/// rows of the results and revenue tables use it for their both-zero hiding rule.
		/// </summary>
		private static bool EstZero(Montant val)
		{
			if (val == Montant.Zero)
				return true;

			return false;
		}

		/// <summary>
		/// Recognizes the texts the ratio formulas produce for a zero or near-zero result when the
		/// decimal separator is a period: '-' for an exact zero or a guarded division, '0.00 %' for
		/// a percentage rounding to zero such as 0.00003, '0.00' for a plain ratio under 0.005 and
		/// '0 jrs' for a day count under half a day. '0' and '0.00 jrs' are accepted too. Matching
		/// is exact and case-sensitive, so null or any other text returns false and keeps the row
		/// visible.
		/// </summary>
		private static bool EstZero(string val)
		{
			if (val == "-" || val == "0.00 jrs" || val == "0" || val == "0 jrs" || val == "0.00" || val == "0.00 %")
				return true;

			return false;
		}
    }
}
