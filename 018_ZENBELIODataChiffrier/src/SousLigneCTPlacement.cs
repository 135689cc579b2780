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
    /// Sous ligne de court terme pour placement.
    /// </summary>
    public class SousLigneCTPlacement : SousLigneBase, IDisposable
    {
        #region Champs

        private const string Section = "155000";

        private readonly IChiffrier _chiffrier;

        private Montant _result;

        private bool _resultUpdated;

        #endregion

        #region Constructeurs

        /// <summary>
        /// Constructeur par défaut.
        /// </summary>
        /// <param name="typeComptabilite">Provider de type de comptabilité.</param>
        /// <param name="ligneChiffrier">Ligne parent du chiffrier.</param>
        /// <param name="model">Modèle</param>
        /// <param name="chiffrier"><see cref="IChiffrier"/> du mandat.</param>
        /// <param name="entiteJuridiqueProvider"><see cref="IEntiteJuridiqueProvider"/> du mandat.</param>
        public SousLigneCTPlacement(ITypeComptabiliteProvider typeComptabilite, ILigne ligneChiffrier, SousLigneModel model, IChiffrier chiffrier, IEntiteJuridiqueProvider entiteJuridiqueProvider) : base(typeComptabilite, ligneChiffrier, model, entiteJuridiqueProvider)
        {
            // Assigned, then checked. The exception comes before the subscription, so no handler
            // is left on a failed construction.
            if ((_chiffrier = chiffrier) == null)
            {
                throw new ArgumentNullException("chiffrier");
            }

            _resultUpdated = false;

            // The handler only drops the cache. The event's reference to this object keeps it
            // alive until Dispose or until the chiffrier is unreachable.
            chiffrier.ChiffrierChanged += ChiffrierChiffrierChanged;
        }

        /// <summary>
        /// Only reached once the chiffrier no longer holds this object through its event; Dispose
        /// detaches earlier.
        /// </summary>
        ~SousLigneCTPlacement()
        {
            Dispose();
        }

        #endregion

        #region Méthodes privées

        /// <summary>
        /// Méthode invoquée suite au changement dans le chiffrier.
        /// </summary>
        /// <param name="sender">Le sender de l'événement..</param>
        /// <param name="e">Les args de l'événement..</param>
        private void ChiffrierChiffrierChanged(object sender, EventArgs e)
        {
            // The total is recomputed lazily on the next read of CourtTerme rather than here.
            _resultUpdated = false;
        }

        #endregion

        #region Méthodes protégées

        protected override Montant FormulaOperationCredit()
        {
            // The short-term portion of investments is booked on the credit side only.
            return CourtTerme;
        }

        protected override Montant FormulaOperationDebit()
        {
            return Montant.Zero;
        }

        #endregion

        /// <summary>
        /// Retourne le montant de court terme des placements.
        /// </summary>
        protected Montant CourtTerme
        {
            get
            {
                if (!_resultUpdated)
                {
                    // Sums CourtTerme over every detail of sub-lines whose Details implement
                    // IDetails<DetailPlacementAvecCourtTerme> in the section. It gives Zero when
                    // none qualify. Cast throws InvalidCastException on an element of another
                    // type.
                    _result = _chiffrier.Sections[Section].SelectMany(l => l.SousLignes).Where(sl => sl.Details as IDetails<DetailPlacementAvecCourtTerme> != null)
                        .SelectMany(sl => sl.Details).Cast<DetailPlacementAvecCourtTerme>().Aggregate(Montant.Zero, (m, d) => m + d.CourtTerme);
                    _resultUpdated = true;
                }
                return _result;
            }
        }

        public void Dispose()
        {
            if (_chiffrier != null)
                _chiffrier.ChiffrierChanged -= ChiffrierChiffrierChanged;
        }
    }
}
