/*
 * A sous-ligne whose debit and credit come from redeemable-share details in a fixed section. Total
 * sums CT1 over every DetailActionsRachetables detail in section "283000", and Manquant is Total
 * minus the balance-sheet debit. Both values are cached and cleared whenever the chiffrier raises
 * ChiffrierChanged. Under Operation accounting, the debit is the whole Total and the credit is
 * zero. Otherwise, a positive shortfall goes to debit and a negative one goes to credit as its
 * absolute value.
 */
using System.Linq;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier
{
    public class SousLigneCTActionRachetableEcheant : SousLigneBase
    {
        /// <summary>
        /// This is the key passed to the Sections indexer, which throws KeyNotFoundException if no
        /// meta-section holds it.
        /// </summary>
        private const string Section = "283000";

        private readonly IChiffrier _chiffrier;
        protected readonly ITypeComptabiliteProvider _typeComptabilite;
        private Montant _resultManquant;
        private Montant _resultTotal;
        private bool _resultManquantUpdated;
        private bool _resultTotalUpdated;

        public SousLigneCTActionRachetableEcheant(ITypeComptabiliteProvider typeComptabiliteProvider, ILigne ligneChiffrier, SousLigneModel model, IChiffrier chiffrier, IEntiteJuridiqueProvider entiteJuridiqueProvider)
            : base(typeComptabiliteProvider, ligneChiffrier, model, entiteJuridiqueProvider)
        {
            if ((_chiffrier = chiffrier) == null)
                throw new System.ArgumentNullException("chiffrier");
            _typeComptabilite = typeComptabiliteProvider;
            _resultManquantUpdated = false;
            _resultTotalUpdated = false;
            // Cache clearing depends on this subscription. Changes that do not raise
            // ChiffrierChanged leave Total and Manquant at their cached values.
            _chiffrier.ChiffrierChanged += new System.EventHandler(ChiffrierChiffrierChanged);
        }

        private void ChiffrierChiffrierChanged(object sender, System.EventArgs e)
        {
            _resultManquantUpdated = false;
            _resultTotalUpdated = false;
        }

        /// <summary>
        /// With Total 1000 and BilanDebit 1200, Manquant is -200, so credit is 200 and debit is 0.
        /// With BilanDebit 700, debit is 300 and credit is 0.
        /// </summary>
        protected override Montant FormulaOperationCredit()
        {
            if (_typeComptabilite.TypeComptabilite == TypeComptabilite.Operation)
                return Montant.Zero;

            Montant manquant = Manquant;
            if (manquant < 0) return (-1) * manquant;
            return Montant.Zero;
        }

        protected override Montant FormulaOperationDebit()
        {
            // Under Operation accounting the whole total is posted as debit, with no comparison to the
            // balance.
            if (_typeComptabilite.TypeComptabilite == TypeComptabilite.Operation)
                return Total;

            Montant manquant = Manquant;
            if (manquant < 0) return Montant.Zero;
            return manquant;
        }

        protected virtual Montant FormulaTotal()
        {
            // Only sous-lignes whose Details is typed IDetails<DetailActionsRachetables> are kept.
            // The Aggregate starts at zero, so a section with no such details gives zero.
            return _chiffrier.Sections[Section].SelectMany(l => l.SousLignes).Where(sl => sl.Details is IDetails<DetailActionsRachetables>)
                                      .SelectMany(sl => sl.Details).Cast<DetailActionsRachetables>().Aggregate(Montant.Zero, (m, d) => m + d.CT1);
        }

        protected virtual Montant FormulaManquant()
        {
            // The subtraction is done on the underlying values and cast back to Montant.
            return (Montant)(Total.Value - BilanDebit.Value);
        }

        protected Montant Total
        {
            get
            {
                // The flag makes FormulaTotal run at most once between two ChiffrierChanged
                // notifications.
                if (!_resultTotalUpdated)
                {
                    _resultTotal = FormulaTotal();
                    _resultTotalUpdated = true;
                }

                return _resultTotal;
            }
        }

        private Montant Manquant
        {
            get
            {
                if (!_resultManquantUpdated)
                {
                    _resultManquant = FormulaManquant();
                    _resultManquantUpdated = true;
                }
                return _resultManquant;
            }
        }
    }
}
