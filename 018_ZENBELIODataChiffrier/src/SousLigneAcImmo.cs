using System;
using System.Linq;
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
    /// Sous ligne d'amortissement cumulé liée à une sous ligne d'immobilisation.
    /// </summary>
    public class SousLigneAcImmo :RegularisableSousLigne 
    {
        #region Constantes

        /// <summary>
        /// Appended to the immobilization sub-line's number to form this one's number. Example:
        /// "1200" becomes "1200-AC".
        /// </summary>
        private const string NoSousLigneSuffix = "-AC";

        private const string LibellePrefix = "A. c. - ";

        #endregion

        #region Champs

        private readonly ISousLigne _immoSousLigne;

        private readonly DetailsImmo _detailsImmos;

        #endregion

        /// <summary>
        /// Retourner la sous-ligne car il y a un lien vers la sous ligne.
        /// </summary>
        public ISousLigne ImmoSousLigne
        {
            get { return _immoSousLigne; }
        }

        /// <summary>
        /// Retourner la collection de détail continue dans cette sous-ligne.
        /// </summary>
        public sealed override IDetails Details
        {
            // The details are the immobilization sub-line's own collection, not a copy, so changes
            // there show up here.
            get { return _immoSousLigne.Details; }
        }

        /// <summary>
        /// Retourner ou modifier le libellé de cet élément.
        /// </summary>
        public sealed override string Libelle
        {
            // The label always follows the immobilization sub-line, so assignments are ignored.
            get { return LibellePrefix + _immoSousLigne.Libelle; }
            set { }
        }

        /// <summary>
        /// Indiquer si la sous ligne est liée à un modèle.
        /// </summary>
        public sealed override bool HasModel
        {
            get { return _immoSousLigne.HasModel; }
        }

        #region Constructeurs

        /// <summary>
        /// Constructeur par défaut.
        /// </summary>
        /// <param name="typeComptabilite">Type de comptabilité de ce mandat.</param>
        /// <param name="immoSousLigne">La sousligne des immobilisations qui est assoccié.</param>
        /// <param name="ligneChiffrier">Ligne parent du chiffrier.</param>
        /// <param name="entiteJuridiqueProvider"><see cref="IEntiteJuridiqueProvider"/> du mandat.</param>
        public SousLigneAcImmo(ITypeComptabiliteProvider typeComptabilite, ISousLigne immoSousLigne, ILigne ligneChiffrier, IEntiteJuridiqueProvider entiteJuridiqueProvider) : base(typeComptabilite, ligneChiffrier, null, entiteJuridiqueProvider)
        {
            // The immobilization sub-line is checked once the base constructor has already run
            // with a null model.
            if ((_immoSousLigne = immoSousLigne) == null)
            {
                throw new ArgumentNullException("typeComptabilite");
            }

            MustConvertDetailsYear = false;
            // Throws InvalidCastException if the immobilization sub-line's details are not a
            // DetailsImmo.
            _detailsImmos = (DetailsImmo)immoSousLigne.Details;
        }

        #endregion

        public Montant GetDepense()
        {
            return _detailsImmos.Aggregate<DetailImmobilisation, Montant>(Montant.Zero, (m, d) => m + d.AmmDepense);
        }

        /// <summary>
        /// Indique si cette sous ligne du chiffrier est une sous-ligne de l'utilisateur
        /// (i.e.: non fournie par son modèle).
        /// </summary>
        /// <returns>true si c'est une sous ligne créée par l'utilisateur, false si c'est une sous ligne provenant du modèle.</returns>
        public sealed override bool IsUserSousLigne()
        {
            return _immoSousLigne.IsUserSousLigne();
        }

        #region Méthodes protégées

        protected sealed override string FormulaNoSousLigne()
        {
            // Without a model the number falls back to the immobilization sub-line's InstanceID,
            // so that two user AC sub-lines on one line still get distinct numbers.
            return (_immoSousLigne.HasModel ? _immoSousLigne.NoSousLigne : _immoSousLigne.InstanceID.ToString()) + NoSousLigneSuffix;
        }

        protected sealed override Montant FormulaOperationDebit()
        {
            // Only Operation accounting books amortization on disposals; every other type yields zero
            // debit.
            if (TypeComptabiliteProvider.TypeComptabilite != TypeComptabilite.Operation)
            {
                return Montant.Zero;
            }
            return _detailsImmos.Aggregate<DetailImmobilisation, Montant>(Montant.Zero, (m, d) => m + d.AmmDisposition);
        }
        
        protected sealed override Montant FormulaBilanCredit()
        {
            // The balance-sheet credit is the prior-year balance of accumulated amortization, the
            // same value as the comparative credit.
            return FormulaComparatifCredit();
        }

        protected sealed override Montant FormulaComparatifDebit()
        {
            return Montant.Zero;
        }

        protected sealed override Montant FormulaComparatifCredit()
        {
            // Sums AmmSoldeAnP over the immobilization details; zero when there are none.
            return _detailsImmos.Aggregate<DetailImmobilisation, Montant>(Montant.Zero, (m, d) => m + d.AmmSoldeAnP);
        }


        protected override string FormulaNoIGRF()
        {
            // The line's AC number is used only when the parent is a LigneImmobilisation and the
            // number is non-empty; otherwise the base rule applies.
            var l = Ligne as LigneImmobilisation;
            if (l != null && String.IsNullOrEmpty(l.NoAcIGRF) == false)
            {
                return l.NoAcIGRF;
            }
            return base.FormulaNoIGRF();
        }

        #endregion
    }
}
