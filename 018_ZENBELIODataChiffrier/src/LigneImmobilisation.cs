using System;
using System.Collections.Generic;
using Commons.Logging;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier
{
    /// <summary>
    /// Classe représentant une ligne du chiffrier comptable.
    /// </summary>
    public class LigneImmobilisation : Ligne
    {
        #region Champs

        /// <summary>
        /// Each pair is stored in both directions, so removing either the immobilization sub-line
        /// or its AC sub-line also finds the partner.
        /// </summary>
        private readonly Dictionary<ISousLigne, ISousLigne> _relatedSousLigne;

        private readonly string noAcIGRF;

        public string NoAcIGRF
        {
            get { return noAcIGRF; }
        }
        #endregion

        #region Constructeurs

        /// <summary>
        /// Constructeur par défaut.
        /// </summary>
        /// <param name="section">Section parent du chiffrier.</param>
        /// <param name="typeComptabilite">Provider de type de comptabilité.</param>
        /// <param name="model">Modèle de ligne.</param>
        /// <param name="detailsCreator">Creator de <see cref="IDetails"/>.</param>
        /// <param name="defaultCategorieAmortissement">Catégorie d'amortissement par défaut.</param>
        /// <param name="entiteJuridiqueProvider"><see cref="IEntiteJuridiqueProvider"/> du mandat.</param>
        public LigneImmobilisation(ISection section, ITypeComptabiliteProvider typeComptabilite, ILigneModel model, DetailsCreator detailsCreator, CategorieAmortissement defaultCategorieAmortissement, IEntiteJuridiqueProvider entiteJuridiqueProvider) : base(section, typeComptabilite, model, detailsCreator, defaultCategorieAmortissement, entiteJuridiqueProvider)
        {
            // Read once at construction; later changes to the model do not reach this line.
            this.noAcIGRF = model.NoAcIGRF;
            _relatedSousLigne = new Dictionary<ISousLigne, ISousLigne>();
        }

        #endregion

        #region Méthodes

        public override void Clear()
        {
            base.Clear();
            // The pairs are dropped along with the sub-lines, so no stale partner is found by
            // Remove afterwards.
            _relatedSousLigne.Clear();
        }

        public override void Add(ISousLigne item)
        {
            // The item is added before its AC sub-line, so the AC sub-line follows it.
            base.Add(item);

            // S'il y a un no de sous-ligne au niveau des IGRF, on ajoute automatiquement une sous-ligne pour l'AC.
            if (item.IsUserSousLigne() && (String.IsNullOrEmpty(NoIGRF) || String.IsNullOrEmpty(noAcIGRF) == false) || String.IsNullOrEmpty(noAcIGRF) == false)
            {
                // Since && binds tighter than ||, this runs whenever noAcIGRF is non-empty.
                // Otherwise it runs only for a user sub-line when NoIGRF is empty.
                var acImmo = new SousLigneAcImmo(TypeComptabilite, item, this, entiteJuridiqueProvider);
                base.Add(acImmo);

                // Dictionary.Add throws ArgumentException for a sub-line that is already paired,
                // and does so after both base.Add calls have run.
                _relatedSousLigne.Add(item, acImmo);
                _relatedSousLigne.Add(acImmo, item);
            }
        }

        public override void Remove(ISousLigne item)
        {
            ISousLigne result;
            if (_relatedSousLigne.TryGetValue(item, out result))
            {
                // The partner is removed from the line first, then the item itself below. An
                // unpaired item is only removed.
                _relatedSousLigne.Remove(result);
                _relatedSousLigne.Remove(item);
                base.Remove(result);
            }

            base.Remove(item);
        }
        #endregion
    }
}
