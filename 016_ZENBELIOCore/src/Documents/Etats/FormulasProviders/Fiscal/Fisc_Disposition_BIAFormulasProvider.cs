/*
 * Builds the formulas for the BIA disposition tax statement. The constructor registers, on one
 * FormulasProvider, the statement's activation rule, its cell values, its repeated partner rows
 * and its header visibility, all written as lambdas over the static formula services declared at
 * the end. Those services must be assigned before an instance is built, because the constructor
 * already calls them to fetch cell handles and the BIA category. Values flow from ledger lines to
 * disposition proceeds, then to recapture and excess income for each federal and provincial
 * column, and finally to a split across partners by share percentage.
 */
using System;
using System.Linq;

using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.Fiscal
{
	/// <summary>
	/// Implémentation des formules pour l'état "Disposition_BIA".
	/// </summary>
	public class Fisc_Disposition_BIAFormulasProvider
	{
		#region Constants, referances to other documents

		/// <summary>
		/// Ledger line keys passed to Chiffrier.GetLignes, plus the category code that
		/// Fiscal.GetCategorie resolves once in the constructor.
		/// </summary>
		private const string ActifsIncorporels = "s185000";
		private const string ActifsIncorporelsVente = "s185720";
		private const string CategorieBia = "BIA";
		private const string ContingentLait = "185100";

		/// <summary>
		/// Inverse of TauxProduitDisposition, so it scales a cost base back up; for example, a cost
		/// of 750 becomes 750 / 0.75 = 1000 in the excess computation.
		/// </summary>
		private const double TauxExcedent = 1.0 / 0.75;
		/// <summary>
		/// Applied to the proceeds only when they are below the asset costs in the recapture
		/// "lesser of" cell.
		/// </summary>
		private const double TauxProduitDisposition = 0.75;

		#endregion

		#region Fields

		/// <summary>
		/// Receives every formula registered in the constructor and is exposed read-only through
		/// the FormulasProvider property.
		/// </summary>
		private readonly FormulasProvider _provider = new FormulasProvider();

		#endregion

		#region Initialization

		/// <summary>
		/// Constructeur de la classe. Met en place les formules de l'état.
		/// </summary>
		public Fisc_Disposition_BIAFormulasProvider()
		{
			// Mise en place des formlas interne : 

			// méthode longue, mais constructions intermédiaire présentes pour débuggage

			_provider.SetFixedRow("main.Header");
			_provider.SetFixedRow("main.Dollars");

			{
				// Cell handles are fetched once here, and the activation lambdas read their
				// current values on each evaluation.
				var totalRecupFed = Etat.GetCell(EtatTypes.Fisc_Disposition_BIA, "main.Recuperation Amortissement", "Total", "Federal");
				var totalRecupProv = Etat.GetCell(EtatTypes.Fisc_Disposition_BIA, "main.Recuperation Amortissement", "Total", "Provincial");
				var totalRevenuFed = Etat.GetCell(EtatTypes.Fisc_Disposition_BIA, "main.Revenu Agricole", "Total", "Federal");
				var totalRevenuProv = Etat.GetCell(EtatTypes.Fisc_Disposition_BIA, "main.Revenu Agricole", "Total", "Provincial");
				var produitDispositionFederal = Etat.GetCell(EtatTypes.Fisc_Disposition_BIA, "main", "Produit Disposition", "Federal");
				var produitDispositionProvincial = Etat.GetCell(EtatTypes.Fisc_Disposition_BIA, "main", "Produit Disposition", "Provincial");
				_provider.SetEtat(new Activated
				{
					Method = () =>
						{
							// The statement is active as soon as any one of these six amounts is
							// non-zero, and it is inactive when all of them are zero.
							return totalRecupFed.GetValue<Montant>() != Montant.Zero || totalRecupProv.GetValue<Montant>() != Montant.Zero ||
									totalRevenuFed.GetValue<Montant>() != Montant.Zero || totalRevenuProv.GetValue<Montant>() != Montant.Zero ||
									produitDispositionFederal.GetValue<Montant>() != Montant.Zero || produitDispositionProvincial.GetValue<Montant>() != Montant.Zero;
						},
					Register = h =>
						{
							// Register and Unregister attach and detach the same handler on the
							// same six cells, so the activation is recomputed when any of its
							// inputs changes.
							totalRecupFed.ValueChanged += h;
							totalRecupProv.ValueChanged += h;
							totalRevenuFed.ValueChanged += h;
							totalRevenuProv.ValueChanged += h;
							produitDispositionFederal.ValueChanged += h;
							produitDispositionProvincial.ValueChanged += h;
						},
					Unregister = h =>
						{
							totalRecupFed.ValueChanged -= h;
							totalRecupProv.ValueChanged -= h;
							totalRevenuFed.ValueChanged -= h;
							totalRevenuProv.ValueChanged -= h;
							produitDispositionFederal.ValueChanged -= h;
							produitDispositionProvincial.ValueChanged -= h;
						}
				});

				// Resolved once when the provider is built; the asset filters below compare each
				// asset's Categorie against this instance with ==.
				CategorieAmortissement categorieBIA = Fiscal.GetCategorie(CategorieBia);

				_provider.SetCell("main.Produit Disposition.Libelle", new Value<string>
				{
					Method = () =>
					{
						// Only the non-empty lines under the first key contribute labels; for
						// lines labelled A and B the result is "PRODUIT DE DISPOSITION (A, B)",
						// and with none it is the bare label.
						var ligneName = string.Join(", ",
							Chiffrier.GetLignes(ActifsIncorporels)
								.Where(l => !l.IsEmpty())
								.Select(l => l.Libelle)
								.ToArray());
						return string.IsNullOrEmpty(ligneName) ? "PRODUIT DE DISPOSITION" : string.Format("PRODUIT DE DISPOSITION ({0})", ligneName);
					}
				});
				// Union merges both ledger keys and drops duplicate lines, then sub-lines of type
				// SousLigneAcImmo are skipped and the rest are summed through Fiscal.Disposition.
				// With no lines the sum is Montant.Zero.
				_provider.SetCell("main.Produit Disposition.Federal", new Value<Montant>
				{
					Method = () =>
						Chiffrier.GetLignes(ActifsIncorporels)
							.Union(Chiffrier.GetLignes(ActifsIncorporelsVente))
							.SelectMany(l => l.SousLignes)
							.Where(sl => !(sl is SousLigneAcImmo))
							.Select(sl => Fiscal.Disposition(sl, true))
							.Aggregate(Montant.Zero, (m1, m2) => m1 + m2),
				});
				_provider.SetCell("main.Produit Disposition.Provincial", new Value<Montant>
				{
					Method = () =>
						Chiffrier.GetLignes(ActifsIncorporels)
							.Union(Chiffrier.GetLignes(ActifsIncorporelsVente))
							.SelectMany(l => l.SousLignes)
							.Where(sl => !(sl is SousLigneAcImmo))
							.Select(sl => Fiscal.Disposition(sl, true))
							.Aggregate(Montant.Zero, (m1, m2) => m1 + m2)
				});

				{
					var disposition = Etat.GetCell(EtatTypes.Fisc_Disposition_BIA, "main", "Produit Disposition", "Federal");
					// Reads the federal proceeds cell at evaluation time, so this value follows
					// any change to that cell.
					_provider.SetCell("main.Recuperation Amortissement.Moindre.Federal", new Value<Montant>
					{
						Method = () =>
							{
								var immo = Fiscal.GetImmosFederales().Where(i => i.Categorie == categorieBIA);
								// Costs are CoutAnP + CoutAcquisition summed over the federal BIA
								// assets. With proceeds of 800 and costs of 1000 the result is 800
								// * 0.75 = 600; with proceeds of 1200 the result is the costs,
								// 1000.
								Montant couts = immo.Select(i => i.CoutAnP + i.CoutAcquisition).Aggregate(Montant.Zero, (m1, m2) => m1 + m2), res = disposition.GetValue<Montant>();
								return res < couts ? res * TauxProduitDisposition : couts;
							}
					});
				}
				{
					var disposition = Etat.GetCell(EtatTypes.Fisc_Disposition_BIA, "main", "Produit Disposition", "Provincial");
					_provider.SetCell("main.Recuperation Amortissement.Moindre.Provincial", new Value<Montant>
					{
						Method = () =>
							{
								var immo = Fiscal.GetImmosProvinciales().Where(i => i.Categorie == categorieBIA);
								Montant couts = immo.Select(i => i.CoutAnP + i.CoutAcquisition).Aggregate(Montant.Zero, (m1, m2) => m1 + m2), res = disposition.GetValue<Montant>();
								return res < couts ? res * TauxProduitDisposition : couts;
							}
					});
				}
				// Undepreciated balance for each BIA asset: opening cost plus acquisitions plus
				// adjustments, minus the opening depreciation balance, summed over the federal
				// assets.
				_provider.SetCell("main.Recuperation Amortissement.MCIA.Federal", new Value<Montant>
				{
					Method = () =>
						Fiscal.GetImmosFederales()
							.Where(i => i.Categorie == categorieBIA)
							.Aggregate(Montant.Zero, (m1, m2) => m1 + (m2.CoutAnP + m2.CoutAcquisition + m2.CoutAjustement - m2.AmmSoldeAnP))
				});
				_provider.SetCell("main.Recuperation Amortissement.MCIA.Provincial", new Value<Montant>
				{
					Method = () =>
						Fiscal.GetImmosProvinciales()
							.Where(i => i.Categorie == categorieBIA)
							.Aggregate(Montant.Zero, (m1, m2) => m1 + (m2.CoutAnP + m2.CoutAcquisition + m2.CoutAjustement - m2.AmmSoldeAnP))
				});
				{
					var moindre = Etat.GetCell(EtatTypes.Fisc_Disposition_BIA, "main.Recuperation Amortissement", "Moindre", "Federal");
					var mcia = Etat.GetCell(EtatTypes.Fisc_Disposition_BIA, "main.Recuperation Amortissement", "MCIA", "Federal");
					_provider.SetCell("main.Recuperation Amortissement.Total.Federal", new Value<Montant>
					{
						Method = () =>
						{
							// Recapture is the "lesser of" amount minus the undepreciated balance,
							// floored at zero; 600 - 450 gives 150, while 600 - 700 gives 0.
							var val = moindre.GetValue<Montant>() - mcia.GetValue<Montant>();
							return val < Montant.Zero ? Montant.Zero : val;
						}
					});
				}
				{
					var moindre = Etat.GetCell(EtatTypes.Fisc_Disposition_BIA, "main.Recuperation Amortissement", "Moindre", "Provincial");
					var mcia = Etat.GetCell(EtatTypes.Fisc_Disposition_BIA, "main.Recuperation Amortissement", "MCIA", "Provincial");
					_provider.SetCell("main.Recuperation Amortissement.Total.Provincial", new Value<Montant>
					{
						Method = () =>
						{
							var val = moindre.GetValue<Montant>() - mcia.GetValue<Montant>();
							return val < Montant.Zero ? Montant.Zero : val;
						}
					});
					// The header wording depends only on the first line under the contingent key,
					// and a missing line counts the same as an empty one.
					_provider.SetCell("main.Revenu Agricole.Header.Lielle", new Value<string>
					{
						Method = () =>
						{
							var l = Chiffrier.GetLignes(ContingentLait).FirstOrDefault();
							return l != null && !l.IsEmpty()
									? "REVENU AGRICOLE ADMISSIBLE À LA DÉDUCTION"
									: "REVENU IMPOSABLE ADDITIONNEL";
						}
					});
				}
				{
					var disposition = Etat.GetCell(EtatTypes.Fisc_Disposition_BIA, "main", "Produit Disposition", "Federal");
					_provider.SetCell("main.Revenu Agricole.Excedent.Federal", new Value<Montant>
					{
						Method = () =>
							{
								// Excess is the proceeds minus the BIA costs scaled by 1 / 0.75,
								// floored at zero; with proceeds of 1200 and costs of 750 it is
								// 1200 - 1000 = 200.
								Montant val = (disposition.GetValue<Montant>() -
												(TauxExcedent * Fiscal.GetImmosFederales()
													.Where(i => i.Categorie == categorieBIA).Aggregate(Montant.Zero,
													(m1, m2) => m1 + (m2.CoutAnP + m2.CoutAcquisition))));
								return val < Montant.Zero ? Montant.Zero : val;
							}
					});
				}
				{
					var disposition = Etat.GetCell(EtatTypes.Fisc_Disposition_BIA, "main", "Produit Disposition", "Provincial");
					_provider.SetCell("main.Revenu Agricole.Excedent.Provincial", new Value<Montant>
					{
						Method = () =>
							{
								Montant val = (disposition.GetValue<Montant>() -
												(TauxExcedent * Fiscal.GetImmosProvinciales().Where(i => i.Categorie == categorieBIA).Aggregate(
													 Montant.Zero,
													 (m1, m2) => m1 + (m2.CoutAnP + m2.CoutAcquisition))));
								return val < Montant.Zero ? Montant.Zero : val;
							}
					});
				}

				// Both columns use a constant 50% rate.
				_provider.SetCell("main.Revenu Agricole.Taux Impot.Federal", new Value<Pourcentage>
				{
					Method = () => new Pourcentage(0.5)
				});
				_provider.SetCell("main.Revenu Agricole.Taux Impot.Provincial", new Value<Pourcentage>
				{
					Method = () => new Pourcentage(0.5)
				});
				{
					var excedent = Etat.GetCell(EtatTypes.Fisc_Disposition_BIA, "main.Revenu Agricole", "Excedent", "Federal");
					var taux = Etat.GetCell(EtatTypes.Fisc_Disposition_BIA, "main.Revenu Agricole", "Taux Impot", "Federal");
					// Taxable amount is the excess times the rate, so 200 * 0.5 gives 100.
					_provider.SetCell("main.Revenu Agricole.Total.Federal", new Value<Montant>
					{
						Method = () => excedent.GetValue<Montant>() * (double)taux.GetValue<Pourcentage>()
					});
				}
				{
					var excedent = Etat.GetCell(EtatTypes.Fisc_Disposition_BIA, "main.Revenu Agricole", "Excedent", "Provincial");
					var taux = Etat.GetCell(EtatTypes.Fisc_Disposition_BIA, "main.Revenu Agricole", "Taux Impot", "Provincial");
					_provider.SetCell("main.Revenu Agricole.Total.Provincial", new Value<Montant>
					{
						Method = () => excedent.GetValue<Montant>() * (double)taux.GetValue<Pourcentage>()
					});

					// One repeated row per partner from Proprietaires.GetAssocies. The row set is
					// refreshed when ProprietairesChanged fires.
					_provider.SetRow("main.Repartition.Item", new Items<Associe>
						{
							Method = Proprietaires.GetAssocies,
							Register = h => Proprietaires.ProprietairesChanged += h,
							Unregister = h => Proprietaires.ProprietairesChanged -= h
						});
					_provider.SetCell("main.Repartition.Item.Libelle", new Value<string, Associe>
					{
						Method = a => a.PrenomNom
					});
				}

				{
					var total = Etat.GetCell(EtatTypes.Fisc_Disposition_BIA, "main.Revenu Agricole", "Total", "Federal");
					var item = Etat.GetCell(EtatTypes.Fisc_Disposition_BIA, "main.Repartition", "Item", "Federal");
					// Share of one partner: the column total times that partner's
					// PourcentageParts.
					var calculator = new Func<Associe, Montant>(a => total.GetValue<Montant>() * (double)a.PourcentageParts);
					// The first partner takes the remainder of the total after the other partners'
					// shares, so the rows add up to the total. For example, with a total of 100
					// and shares of 0.5, 0.25 and 0.25, the second and third partners get 25 each
					// and the first gets 100 - 50 = 50. When the item cell reports IsManual, the
					// first partner gets its own share like the others.
					_provider.SetCell("main.Repartition.Item.Federal", new ValueApplicator<Montant, Associe>
					{
						Method = a => a == Proprietaires.GetAssocies().FirstOrDefault()
										? new AppliedValueFormula<Montant>
											(
												() =>
													item.IsManual
														? calculator(a)
														: total.GetValue<Montant>() -
															Proprietaires.GetAssocies()
															.Where(p => p != a)
															.Select(calculator)
															.Aggregate(Montant.Zero, (m1, m2) => m1 + m2)
											)
										: new AppliedValueFormula<Montant>
											(
												() => calculator(a)
											)
					});
				}
				{
					var total = Etat.GetCell(EtatTypes.Fisc_Disposition_BIA, "main.Revenu Agricole", "Total", "Provincial");
					var item = Etat.GetCell(EtatTypes.Fisc_Disposition_BIA, "main.Repartition", "Item", "Provincial");
					var calculator = new Func<Associe, Montant>(a => total.GetValue<Montant>() * (double)a.PourcentageParts);
					// Same remainder rule as the federal column, applied to the provincial total.
					_provider.SetCell("main.Repartition.Item.Provincial", new ValueApplicator<Montant, Associe>
					{
						Method = a => a == Proprietaires.GetAssocies().FirstOrDefault()
										? new AppliedValueFormula<Montant>
											(
												() =>
													item.IsManual
														? calculator(a)
														: total.GetValue<Montant>() -
															Proprietaires.GetAssocies()
															.Where(p => p != a)
															.Select(calculator)
															.Aggregate(Montant.Zero, (m1, m2) => m1 + m2)
											)
										: new AppliedValueFormula<Montant>
											(
												() => calculator(a)
											)
					});
				}

				{
					var value = Etat.GetCell(EtatTypes.Fisc_Disposition_BIA, "main.Repartition", "Item", "Federal");
					_provider.SetCell("main.Repartition.Total.Federal", new Value<Montant>
					{
						Method = () =>
							value.GetValue<Montant>((m1, m2) => m1 + m2)
					});
				}
				{
					var value = Etat.GetCell(EtatTypes.Fisc_Disposition_BIA, "main.Repartition", "Item", "Provincial");
					_provider.SetCell("main.Repartition.Total.Provincial", new Value<Montant>
					{
						Method = () =>
							value.GetValue<Montant>((m1, m2) => m1 + m2)
					});
				}

				#region Affichages individuels

				// Amortissement Récupéré
				IRow moindreRow = Etat.GetRow(EtatTypes.Fisc_Disposition_BIA, "main.Recuperation Amortissement", "Moindre");
				IRow mciaRow = Etat.GetRow(EtatTypes.Fisc_Disposition_BIA, "main.Recuperation Amortissement", "MCIA");
				// The recapture header is shown when either the "lesser of" row or the
				// undepreciated-balance row is visible.
				_provider.SetRow("main.Recuperation Amortissement.Header", new Visibility
				{
					Method = Visibility.AnyVisible(VisibleState.Visible, moindreRow, mciaRow)
				});

				// Revenu Agricole 
				IRow tauxRow = Etat.GetRow(EtatTypes.Fisc_Disposition_BIA, "main.Revenu Agricole", "Taux Impot");
				// The agricole header follows the visibility of the tax-rate row alone.
				_provider.SetRow("main.Revenu Agricole.Header", new Visibility
				{
					Method = Visibility.Visible(VisibleState.Visible, tauxRow)
				});

				// Repartition
				IRow itemRepRow = Etat.GetRow(EtatTypes.Fisc_Disposition_BIA, "main.Repartition", "Item");
				// The split header is shown when any partner row is visible, so it is hidden when
				// there are no partners.
				_provider.SetRow("main.Repartition.Header", new Visibility
				{
					Method = Visibility.AnyVisible(VisibleState.Visible, itemRepRow)
				});

				#endregion

			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Static services shared by every instance; all five must be assigned before the
		/// constructor runs, since it dereferences them immediately.
		/// </summary>
		public static FiscalFormulas Fiscal { get; set; }

		public static ChiffrierFormulas Chiffrier { get; set; }

		public static EtatFormulas Etat { get; set; }

		public static ProprietairesFormulas Proprietaires { get; set; }

		public static VisibilityFormulas Visibility { get; set; }

		/// <summary>
		/// Gives callers the provider populated by the constructor.
		/// </summary>
		public FormulasProvider FormulasProvider
		{
			get { return _provider; }
		}

		#endregion
	}
}
