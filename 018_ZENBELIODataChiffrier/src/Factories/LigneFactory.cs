/*
 * Builds a chiffrier line (ILigne) from a line model. The model's LigneType selects a
 * DetailsCreator delegate that makes the line's details container. The type also selects the
 * concrete line class: LigneImmobilisation, LigneRegularisable or plain Ligne. Each sub-line model
 * is then turned into a sub-line through the injected ISousLigneFactory. That factory receives the
 * same delegate and the same LigneType, so one line type decides both the details and the sub-line
 * kind.
 */
using System;
using System.Linq;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Fiscal;

namespace ZENBELIO.Data.Chiffrier.Factories
{
    public class LigneFactory : ILigneFactory
    {
        private readonly ICategoriesAmortissementProvider categoriesAmortissementProvider;
        private readonly IPartiePersonnellesProvider partiePersonnellesProvider;
        private readonly Entreprises.IEntiteJuridiqueProvider entiteJuridiqueProvider;
        /// <summary>
        /// Set only by the constructor and exposed read-only. Create relies on it being non-null
        /// whenever the model contains sub-lines.
        /// </summary>
        private ISousLigneFactory _SousLigneFactory;
        public ISousLigneFactory SousLigneFactory
        {
            get { return _SousLigneFactory; }
        }

        /// <summary>
        /// The delegate chosen here is not invoked by this method. It is handed to the line
        /// constructor and to every sub-line, which call it when they need a details container.
        /// </summary>
        public ILigne Create(IChiffrier chiffrier, ISection section, ITypeComptabiliteProvider _TypeComptabilite, ILigneModel _Model)
        {
            DetailsCreator detailsCreator;
            // Details<T> and OneDetail<T> are separate containers. Types such as DetteLongTerme,
            // Obligation, Actions, ActionsRachetables and ApportReporte use OneDetail<T>.
            // Immobilisation and DefaultPartie get their own dedicated container classes.
            switch (_Model.LigneType)
            {
                case LigneType.Immobilisation:
                    detailsCreator = (infos => new DetailsImmo(infos));
                    break;

                case LigneType.Circulation:
                    detailsCreator = (infos => new Details<DetailCirculation>(infos));
                    break;

                case LigneType.DetteCourtTerme:
                    detailsCreator = (infos => new Details<DetailDetteCourtTerme>(infos));
                    break;

                case LigneType.Placement:
                    detailsCreator = (infos => new Details<DetailPlacement>(infos));
                    break;

                case LigneType.PlacementAvecCourtTerme:
                    detailsCreator = (infos => new Details<DetailPlacementAvecCourtTerme>(infos));
                    break;

                case LigneType.PlacementParts:
                    detailsCreator = (infos => new Details<DetailPlacementParts>(infos));
                    break;

                case LigneType.PlacementAvecJusteValeur:
                    detailsCreator = (infos => new Details<DetailPlacementAvecJusteValeur>(infos));
                    break;

                case LigneType.PlacementAvecGainLatent:
                    detailsCreator = (infos => new Details<DetailPlacementAvecGainLatent>(infos));
                    break;

                case LigneType.Stock:
                    detailsCreator = (infos => new Details<DetailStock>(infos));
                    break;

                case LigneType.StockAgricole:
                    detailsCreator = (infos => new Details<DetailStockAgricole>(infos));
                    break;

                case LigneType.StockAgricoleRevente:
                    detailsCreator = (infos => new Details<DetailStockAgricoleRevente>(infos));
                    break;

                case LigneType.DetteLongTerme:
                    detailsCreator = (infos => new OneDetail<DetailDetteLongTerme>(infos));
                    break;

                case LigneType.Obligation:
                    detailsCreator = (infos => new OneDetail<DetailObligation>(infos));
                    break;

                case LigneType.Actions:
                    detailsCreator = (infos => new OneDetail<DetailActions>(infos));
                    break;

                case LigneType.ActionsRachetables:
                    detailsCreator = (infos => new OneDetail<DetailActionsRachetables>(infos));
                    break;

                case LigneType.DefaultPartie:
                    // The lambda captures the model and the provider, so the PartieType lookup in
                    // PartiePersonnelles runs each time the delegate is invoked, not when Create
                    // runs. A missing key would surface at that later point.
                    detailsCreator = (infos => new DetailsDefaultPartie(infos, partiePersonnellesProvider.PartiePersonnelles[_Model.PartieType]));
                    break;

                case LigneType.ApportReporte:
                    detailsCreator = (infos => new OneDetail<DetailApportReporte>(infos));
                    break;

                // Every LigneType not listed above, including the sub-line-driven types handled by
                // SousLigneFactory such as Prelevement or the CT types, falls here and gets
                // Details<DetailDefault>.
                case LigneType.Default:
                default:
                    detailsCreator = (infos => new Details<DetailDefault>(infos));
                    break;

            }

            // This is null when no amortisation category has the model's CategorieFiscale as Id,
            // and that null is passed on to the line constructor as-is.
            var categorieFiscale = categoriesAmortissementProvider.CategoriesAmortissement.FirstOrDefault(c => string.Equals(c.Id, _Model.CategorieFiscale));

            Ligne ligne;
            // StockAgricole and StockAgricoleRevente both map to LigneRegularisable. Every other
            // type except Immobilisation gets the base Ligne class.
            if (LigneType.Immobilisation.Equals(_Model.LigneType))
            {
                ligne = new LigneImmobilisation(section, _TypeComptabilite, _Model, detailsCreator, categorieFiscale, entiteJuridiqueProvider);
            }
   else if(LigneType.StockAgricole.Equals(_Model.LigneType)||LigneType.StockAgricoleRevente.Equals(_Model.LigneType))
            {
                ligne = new LigneRegularisable(section, _TypeComptabilite, _Model, detailsCreator, categorieFiscale, entiteJuridiqueProvider);
            }
            else
            {
                ligne = new Ligne(section, _TypeComptabilite, _Model, detailsCreator, categorieFiscale, entiteJuridiqueProvider);
            }

            // The foreach casts each element to SousLigneModel. An element of any other type would
            // throw InvalidCastException partway through, after the line and some of its sub-lines
            // have been built.
            foreach (SousLigneModel sousLigneModel in _Model)
            {
                ligne.Add(SousLigneFactory.Create(chiffrier, _TypeComptabilite, ligne, sousLigneModel, detailsCreator, _Model.LigneType, entiteJuridiqueProvider));
            }

            return ligne;
        }

        public LigneFactory(ISousLigneFactory sousLigneFactory, ICategoriesAmortissementProvider categoriesAmortissementProvider, IPartiePersonnellesProvider partiePersonnellesProvider,Entreprises.IEntiteJuridiqueProvider entiteJuridiqueProvider)
        {
            this._SousLigneFactory = sousLigneFactory;
            this.categoriesAmortissementProvider = categoriesAmortissementProvider;
            this.partiePersonnellesProvider = partiePersonnellesProvider;
            this.entiteJuridiqueProvider = entiteJuridiqueProvider;
        }
    }
}
