/*
 * Fixed-asset detail that computes the year's amortization expense and the closing accumulated
 * amortization from the cost figures of its DetailCout base. CalculateDepense applies a declining,
 * monthly declining or other rate to the opening cost and to the year's net acquisitions. It then
 * scales the result by the period's day ratio, caps it so accumulated amortization doesn't pass
 * the closing cost, and rounds it. The expense can be set manually; otherwise it is recomputed on
 * each read. The rate is stored on the parent DetailsImmo, and year rollover carries the closing
 * accumulated amortization into the opening balance.
 */
using System;

using ZENBELIO.Data.Types;
namespace ZENBELIO.Data.Chiffrier.Details
{
    public class DetailImmobilisation : DetailCout {
        public static Montant CalculateDepense(TauxAmortissement taux,
            Boolean allowDemieAnnuite, Double ratioJours,
            Montant coutAnP, Montant coutAcquisition, Montant coutDisposition, Montant coutAnC,
            Montant ammSoldeAnP, Montant ammDisposition, DateTime dateAcquisition) {

            Montant depenseBienCourant;
            Montant depenseBienDispose;

            // Declining rate example, with a rate converting to 0.2, opening cost 10000, opening
            // amortization 4000, acquisitions 2000, no disposals and the half-year flag set: 6000
            // × 0.2 = 1200, plus 2000 × 0.2 × 0.5 = 200, gives 1400 before the day ratio.
            if (taux.TauxType == TauxAmortissement.TauxAmortissementType.Degressif) {

                Single coeffProrata = allowDemieAnnuite ? 0.5F : 1F;             // "Règle de la demi-annuité"

                depenseBienCourant = (coutAnP - ammSoldeAnP) * (float)taux;

                // When disposals exceed acquisitions, the net figure is folded into one term with
                // no half-year reduction and the current-asset term is zeroed.
                if (coutDisposition > coutAcquisition) {

                    depenseBienDispose = (coutAnP - ammSoldeAnP
                                        + coutAcquisition - coutDisposition
                                        + ammDisposition) * (float)taux;

                    depenseBienCourant = 0;
                }
                else {

                    depenseBienDispose = (coutAcquisition - coutDisposition + ammDisposition) * (float)taux * coeffProrata;
                }

            }
            else if (taux.TauxType == TauxAmortissement.TauxAmortissementType.DegressifMensuel) {
                // La dépense intervient chaque mois, et pour la durée de l'exercice
                // On considère que le montant investi est donc amorti chaque mois,
                // et pour la durée de l'exercice.

                DateTime debut = DetailCout.PeriodeProvider.PeriodeCourante.Debut;
                DateTime fin = DetailCout.PeriodeProvider.PeriodeCourante.Fin;

                // The month count is the whole current period unless the acquisition date falls
                // inside it.
                int periodeMois = DetailCout.PeriodeProvider.PeriodeCourante.GetMonths();

                if (debut <= dateAcquisition && dateAcquisition <= fin) {
                    // Months are counted inclusively from the acquisition month to the end month:
                    // month 4 to month 12 of the same year gives 9, and month 10 to month 3 of a
                    // later year gives 12 − 10 + 1 + 3 = 6.
                    if (dateAcquisition.Year == fin.Year) {
                        periodeMois = fin.Month - dateAcquisition.Month + 1;
                    }
                    else {
                        periodeMois = 12 - dateAcquisition.Month + 1 + fin.Month;
                    }
                }

                // Unlike the declining branch, this term uses the gross opening cost, not cost
                // less opening amortization, multiplied by the month count.
                depenseBienCourant = (coutAnP) * (float)taux * periodeMois;

                if (coutDisposition > coutAcquisition) {
                    depenseBienDispose = (coutAnP - ammSoldeAnP + coutAcquisition - coutDisposition + ammDisposition) * (float)taux;

                    depenseBienCourant = 0;
                }
                else {
                    depenseBienDispose = (coutAcquisition - coutDisposition + ammDisposition) * (float)taux * periodeMois;
                }
            }
            else {
                // Other rate types, linear included, divide by the rate instead of multiplying.
                // The 0.5 factor only reaches the term used when disposals don't exceed
                // acquisitions. Example with a rate converting to 5: opening cost 10000 gives
                // 2000, and acquisitions of 1000 with the half-year flag set add 1000 / 5 × 0.5 =
                // 100.
                Single coeffProrata = (coutAcquisition < coutDisposition) ? 1F : allowDemieAnnuite ? 0.5F : 1F;

                depenseBienCourant = coutAnP / (float)taux;

                if (coutDisposition > coutAcquisition) {
                    depenseBienDispose = (coutAnP - ammSoldeAnP + coutAcquisition - coutDisposition + ammDisposition) / (float)taux;
                    depenseBienCourant = 0;
                }
                else {
                    depenseBienDispose = (coutAcquisition - coutDisposition + ammDisposition) / (float)taux * coeffProrata;
                }
            }

            // ratioJours prorates the total, so 0.5 halves it. The cap that follows then bounds
            // accumulated amortization: opening 9500 plus 1400 with no disposals is 10900, which
            // exceeds a closing cost of 10000, so the amount drops to 500.
            Montant montant = (depenseBienCourant + depenseBienDispose) * ratioJours;

            // On tronque ce montant pour que le mur des amortissements ne soit pas dépassé:
            if (ammSoldeAnP + montant - ammDisposition > coutAnC)
                montant = coutAnC - ammSoldeAnP + ammDisposition;

            // Un montant négatif est ramené à zéro :
            if (montant < Montant.Zero)
                return Montant.Zero;

            // Rounding comes last, after the cap and the zero floor.
            return montant.Round();
        }
        /// <summary>
        /// Example: opening 100, expense 0 and disposals 300 give −200, which is returned as zero.
        /// </summary>
        public static Montant CalculateSoldeAmmFin(Montant soldeAnP, Montant depense, Montant disposition) {
            // On ajoute les montants au solde reporté de l'année précedente,
            // Si l'addition des montants est inférieure à ZERO il faudra
            // afficher ZERO, donc compenser avec la disposition

            Montant amm = soldeAnP + depense - disposition;
            if (amm < Montant.Zero) return Montant.Zero;

            return amm;
        }
        /// <summary>
        /// Closing cost is the opening cost plus acquisitions minus disposals, with no floor.
        /// </summary>
        public static Montant CalculateCoutFin(Montant coutInitial, Montant coutAcquisition, Montant coutDisposition) {
            return coutInitial + coutAcquisition - coutDisposition;
        }
        /// <summary>
        /// A plain sum with no floor, unlike CalculateSoldeAmmFin.
        /// </summary>
        public static Montant CalculateAmmSoldeFin(Montant ammSoldeIni, Montant ammDepense, Montant ammAjustement) {
            return ammSoldeIni + ammDepense + ammAjustement;
        }

        public DateTime DateAcquisition {
            get { return dateAcquisition; }
            set {
                dateAcquisition = value;
                OnDetailChanged();
            }
        }

        /// <summary>
        /// The rate lives on the parent DetailsImmo, so every detail under the same parent reads
        /// and writes one shared rate; setting it raises a change only on this detail.
        /// </summary>
        public TauxAmortissement Taux {
            get { return this.parent.Taux; }
            set {
                this.parent.Taux = value;
                OnDetailChanged();
            }
        }
        public Montant AmmSoldeAnP {
            get { return ammSoldeAnP; }
            set {
                ammSoldeAnP = value;
                OnDetailChanged();
            }
        }
        /// <summary>
        /// A manually set expense wins. While the field is null, the value is recomputed on every
        /// read from the current costs and rate, so it follows their changes.
        /// </summary>
        public Montant AmmDepense {
            get { return ammDepense ?? CalculateAmmDepense(); }
            set {
                ammDepense = value;
                OnDetailChanged();
            }
        }
        public Montant AmmDisposition {
            get { return ammDisposition; }
            set {
                ammDisposition = value;
                OnDetailChanged();
            }
        }
        /// <summary>
        /// Never stored: each read derives it from the opening amortization, the effective expense
        /// and the disposals, floored at zero.
        /// </summary>
        public Montant AmmSoldeAnC {
            get { return CalculateAmmSoldeAnC(); }
        }
        public Montant MontantDecaisse {
            get { return montantDecaisse; }
            set {
                montantDecaisse = value;
                OnDetailChanged();
            }
        }
        /// <summary>
        /// A stored value takes precedence; otherwise the base gain or loss is reduced by the
        /// amortization on disposals.
        /// </summary>
        public override Montant PerteGain {
            get { return perteGain ?? (base.PerteGain - ammDisposition); }
            set { base.PerteGain = value; }
        }

        #region Constructeurs / Destructeurs

        /// <summary>
        /// Only a DetailsImmo parent is accepted, because the rate and DeleteTaux go through it.
        /// </summary>
        public DetailImmobilisation(IDetails parent, ISousLigne sousLigne) : base(parent, sousLigne) {

            if (!(parent is DetailsImmo))
                throw new ArgumentException("Le parent doit être de type 'DetailsImmo'.", "_Parent");

            this.parent = (DetailsImmo)parent;

            ammDepense = null;
            ammSoldeAnP = Montant.Zero;
            ammDisposition = Montant.Zero;

        }

        #endregion

        #region Private
        /// <summary>
        /// The half-year rule is switched on only for the linear and monthly rates.
        /// </summary>
        private Montant CalculateAmmDepense() {
            // The day ratio comes from the shared current period, like the month count used for
            // monthly rates. The declining branch receives false for the half-year flag here, and
            // the monthly branch does not read the flag.
            return CalculateDepense(
                Taux,
                (Taux.TauxType == TauxAmortissement.TauxAmortissementType.Lineaire || Taux.TauxType == TauxAmortissement.TauxAmortissementType.DegressifMensuel) ? true : false,
                DetailCout.PeriodeProvider.PeriodeCourante.RatioJours,
                CoutAnP,
                CoutAcquisition,
                CoutDisposition,
                CoutAnC,
                AmmSoldeAnP,
                AmmDisposition,
                this.DateAcquisition);
        }
        private Montant CalculateAmmSoldeAnC() {
            return CalculateSoldeAmmFin(AmmSoldeAnP, AmmDepense, AmmDisposition);
        }
        private Montant CalculateAmmSoldeVNC() {
            return CalculateSoldeAmmFin(AmmSoldeAnP, AmmDepense, AmmDisposition);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns to the computed expense and notifies.
        /// </summary>
        public void DeleteAmmDepense() {
            ammDepense = null;
            OnDetailChanged();
        }
        public void DeleteTaux() {
            parent.DeleteTaux();
        }
        public Boolean IsAmmDepenseManual() {
            return (ammDepense != null);
        }
        /// <summary>
        /// ammSoldeAnP is taken from AmmSoldeAnC before the expense and disposals are cleared,
        /// because that value is computed from them; in the other order the opening balance would
        /// not include the year's expense. Clearing perteGain drops any stored gain or loss.
        /// </summary>
        protected override void DecalerAnneeInternal(DateTime dateDebut) {
            ammSoldeAnP = AmmSoldeAnC;
            ammDepense = null;
            ammDisposition = Montant.Zero;
            montantDecaisse = Montant.Zero;
            perteGain = null;
        }
        /// <summary>
        /// Shallow copy: the clone shares the parent, the entry-line collection and other reference
        /// fields with the original, and copies the instance ID if one was already drawn.
        /// </summary>
        public DetailImmobilisation Clone() { return ((DetailImmobilisation)this.MemberwiseClone()); }
        #endregion

        #region Variables privées

        private DateTime dateAcquisition;
        /// <summary>
        /// Null means no manual expense; see IsAmmDepenseManual.
        /// </summary>
        private Montant? ammDepense;

        private Montant montantDecaisse;
        private Montant ammSoldeAnP;
        private Montant ammDisposition;

        private readonly DetailsImmo parent;

        #endregion
    }
}
