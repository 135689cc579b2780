/*
 * Computes figures for fixed-asset reports from the worksheet held in the static Chiffrier:
 * purchase totals, depreciation, disposals, cost, current and comparative balances, labels and
 * depreciation rates. Account selections go through GetLignes, which keeps only immobilisation
 * lines, and then either to their detail records or to their sub-lines. When a line has
 * SousLigneAcImmo sub-lines, the sub-line figures use only those. Each value method has a Formula
 * twin that wraps the same call in a deferred lambda. The instance also caches
 * ISousLignesChangedEventHandler objects per line list, built from the manager's current worksheet
 * and dropped when that worksheet changes or a handler loses its listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commons;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Types;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
using TauxAmortissementType = ZENBELIO.Data.Types.TauxAmortissement.TauxAmortissementType;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Core.Documents.Etats.Formulas
{
    public class ImmoFormulas : IDisposable
    {
        /// <summary>
        /// Shared by every instance and read by all the static lambdas below, so it must be
        /// assigned before any value or formula is evaluated. It is separate from
        /// _chiffrierManager.Chiffrier, which only the handlers use, and nothing here keeps the two
        /// in step.
        /// </summary>
        public static ChiffrierFormulas Chiffrier { get; set; }

        #region Immobilisations
        /// <summary>
        /// Declared above the constants it lists; this works because const fields are compile-time
        /// values, not static fields set in order. ActifIncorporelsVenteSection is not in this
        /// list.
        /// </summary>
        public static readonly string[] AllImmos = new[] { 
            
            // Immobilisations corporelles
            ImmoCorporellesSection, 
            ImmoCorporellesEquipement,
            ImmoCorporellesInformatique, 
            ImmoCorporellesVenteSection,

            // Immoblisations de locations
            ImmoCorporellesLocationSection,
            ImmoCorporellesLocationInformatique,
            
            // Immobilisation incorporelles
            ActifIncorporelsSection,
           
            // Matériel en location
            MaterielLocationSection,

            // biens loués
            BiensLouesSection
        };
        
        public const string ImmoCorporellesSection = "s175000";
        public const string ImmoCorporellesEquipement = "176900,176950,176960";
        public const string ImmoCorporellesInformatique = "177700,177750,177800";
        public const string ImmoCorporellesVenteSection = "s178400";
        public const string ImmoCorporellesLocationSection = "s840000";
        public const string ImmoCorporellesLocationInformatique = "868500, 868600";
        public const string ActifIncorporelsSection = "s185000";
        public const string ActifIncorporelsVenteSection = "s185720";
        public const string MaterielLocationSection = "s165000";
        public const string BiensLouesSection = "s170000";
        #endregion


        #region Fields

        private readonly IChiffrierManager _chiffrierManager;
        /// <summary>
        /// Cache of change handlers keyed by line list. Every read and write happens under lock on
        /// this dictionary itself.
        /// </summary>
        private readonly Dictionary<string, ISousLignesChangedEventHandler> _handlers;
        private readonly IEntrepriseClientManager _entrepriseClientManager;

        #endregion

        #region Constructor
        public ImmoFormulas(IChiffrierManager chiffrierManager, IEntrepriseClientManager entrepriseClientManager)
        {
            if (chiffrierManager == null)
            {
                throw new ArgumentNullException("chiffrierManager");
            }

            if (entrepriseClientManager == null)
            {
                throw new ArgumentNullException("entrepriseClientManager");
            }

            _chiffrierManager = chiffrierManager;
            _entrepriseClientManager = entrepriseClientManager;

            _handlers = new Dictionary<string, ISousLignesChangedEventHandler>();
            // From here on the manager's event holds a reference to this instance; Dispose removes
            // the subscription.
            _chiffrierManager.ChiffrierChanged += ChiffrierManagerChiffrierChanged;
        }

        /// <summary>
        /// A new worksheet makes the cached handlers stale, because each was built with the
        /// previous _chiffrierManager.Chiffrier. Unsubscribing before clearing stops a dropped
        /// handler from calling back into this instance. The lock keeps out a handler's finalizer
        /// that removes its entry meanwhile.
        /// </summary>
        void ChiffrierManagerChiffrierChanged(object sender, EventArgs e)
        {
            lock (_handlers)
            {
                foreach (var handler in _handlers.Values)
                {
                    handler.LignesHandlersChanged -= HandlerLignesHandlersChanged;
                }

                _handlers.Clear();
            }
        }

        /// <summary>
        /// Runs the same unsubscription as Dispose.
        /// </summary>
        ~ImmoFormulas()
        {
            Dispose();
        }
        #endregion


        #region database values

        private static IEnumerable<ILigne> GetLignes(string selection)
        {
            // Only immobilisation lines count. Other line types in the selection are ignored by every
            // figure here.
            return Chiffrier.GetLignes(selection).Where(l => 
                            l.Model.LigneType == LigneType.Immobilisation);
        }

        /// <summary>
        /// For each line, if any sub-line is a SousLigneAcImmo, only those are returned; otherwise
        /// all sub-lines are. Example: a line with a plain sub-line A and an AcImmo sub-line B
        /// yields B only, and a line with only plain sub-lines yields all of them.
        /// </summary>
        public IEnumerable<ISousLigne> GetSousLignes(string selection)
        {
            return GetLignes(selection).SelectMany(l =>
                                                   l.SousLignes.Any(sl => sl is SousLigneAcImmo) ?
                                                   l.SousLignes.Where(sl => sl is SousLigneAcImmo) :
                                                   l.SousLignes);
        }

        /// <summary>
        /// The opposite filter with no fallback: a line whose sub-lines are all SousLigneAcImmo
        /// contributes nothing.
        /// </summary>
        public IEnumerable<ISousLigne> GetSousLignesSansAc(string selection)
        {
            return GetLignes(selection).SelectMany(l => l.SousLignes.Where(sl => !(sl is SousLigneAcImmo)));
        }

        /// <summary>
        /// Nothing is read from the worksheet here; the captured selection is resolved only when
        /// the function is invoked.
        /// </summary>
        public GetItemsFunction<ISousLigne> GetSousLignesFormula(string selection)
        {
            return new GetItemsFunction<ISousLigne>(() => GetSousLignes(selection));
        }

        /// <summary>
        /// Same rule as the selection overload, applied to one line.
        /// </summary>
        public IEnumerable<ISousLigne> GetSousLignes(ILigne ligne)
        {
            return ligne.SousLignes.Any(sl => sl is SousLigneAcImmo) ?
                                                   ligne.SousLignes.Where(sl => sl is SousLigneAcImmo) :
                                                   ligne.SousLignes;
        }

        public GetItemsFunction<ISousLigne> GetSousLignesFormula(ILigne ligne)
        {
            return new GetItemsFunction<ISousLigne>(() => GetSousLignes(ligne));
        }

        /// <summary>
        /// Takes all sub-lines, without the AcImmo filter, and flattens their details. Distinct
        /// uses reference equality, so a detail object reached through several sub-lines is summed
        /// once. The as-cast and null check then drop details of any other type.
        /// </summary>
        public IEnumerable<DetailImmobilisation> GetDetails(string selection)
        {
            return GetLignes(selection)
                .SelectMany(l => l.SousLignes)
                .SelectMany(sl=>sl.Details)
                .Distinct(ReferenceEqualityComparer<IDetail>.Default)
                .Select(d=>d as DetailImmobilisation)
                .Where(d=>d != null);
                
        }


        public GetItemsFunction<DetailImmobilisation> GetDetailsFormula(string selection)
        {
            return new GetItemsFunction<DetailImmobilisation>(() => GetDetails(selection));
        }

        #endregion

        #region calculated values

        #region methods

        /// <summary>
        /// Rounds once, after the whole sum, not each term.
        /// </summary>
        static Montant GetValue(IEnumerable<DetailImmobilisation> details, Func<Montant, DetailImmobilisation, Montant> aggregator)
        {
            return details.Aggregate(Montant.Zero, aggregator).Round();
        }

        /// <summary>
        /// Unlike the detail overload, this total is not rounded. An empty sequence gives
        /// Montant.Zero.
        /// </summary>
        static Montant GetValue(IEnumerable<ISousLigne> details, Func<Montant, ISousLigne, Montant> aggregator)
        {
            return details.Aggregate(Montant.Zero, aggregator);
        }
        #endregion

        #region Acquisition

        /// <summary>
        /// Sums MontantDecaisse over the distinct details of the selection.
        /// </summary>
        static readonly Func<Montant, DetailImmobilisation, Montant> DetailAggregateAcquisition = (a, b) =>
            a + b.MontantDecaisse;

        public Montant Acquisition(string selection)
        {
            return GetValue(GetDetails(selection), DetailAggregateAcquisition);
        }

        public AppliedValueFormula<Montant> AcquisitionFormula(string selection)
        {
            return new AppliedValueFormula<Montant>(() => Acquisition(selection));
        }
        #endregion

        #region Depense / Amortissement

        static readonly Func<Montant, DetailImmobilisation, Montant> DetailAggregateDepense = (a, b) =>
            a + b.AmmDepense;

        public Montant Depense(string selection)
        {
            return GetValue(GetDetails(selection), DetailAggregateDepense);
        }

        public AppliedValueFormula<Montant> DepenseFormula(string selection)
        {
            return new AppliedValueFormula<Montant>(() => Depense(selection));
        }
        #endregion

        #region Disposition

        /// <summary>
        /// The cast throws InvalidCastException if a DetailImmobilisation in the selection is not a
        /// DetailCout.
        /// </summary>
        static readonly Func<Montant, DetailImmobilisation, Montant> DetailAggregateDisposition = (a, b) =>
            a + ((DetailCout)b).Disposition;

        public Montant Disposition(string selection)
        {
            return GetValue(GetDetails(selection), DetailAggregateDisposition);
        }

        public AppliedValueFormula<Montant> DispositionFormula(string selection)
        {
            return new AppliedValueFormula<Montant>(() => Disposition(selection));
        }
        #endregion

        #region Valeur nette / Cout
        /// <summary>
        /// For an AcImmo sub-line, the cost is the current balance of the linked ImmoSousLigne, not
        /// of the AcImmo line itself. For any other sub-line, it is the sub-line's own current
        /// balance.
        /// </summary>
        private static readonly Func<ISousLigne, Montant> SousligneCout = sl =>
            sl is SousLigneAcImmo ?
            Chiffrier.Courant((sl as SousLigneAcImmo).ImmoSousLigne) :
            Chiffrier.Courant(sl as ILigneChiffrier);

        private static readonly Func<Montant, ISousLigne, Montant> SousligneAggregateCout = (a, b) =>
                    a + SousligneCout(b);

        /// <summary>
        /// Goes through GetSousLignes, so on a line that has AcImmo sub-lines only they count, each
        /// valued through its linked sub-line.
        /// </summary>
        public Montant Cout(string selection)
        {
            return GetValue(GetSousLignes(selection), SousligneAggregateCout);
        }

        public AppliedValueFormula<Montant> CoutFormula(string selection)
        {
            return new AppliedValueFormula<Montant>(() => Cout(selection));
        }

        /// <summary>
        /// No filtering here: the caller chooses the sub-line.
        /// </summary>
        public Montant Cout(ISousLigne sl)
        {
            return SousligneCout(sl);
        }

        public AppliedValueFormula<Montant> CoutFormula(ISousLigne sl)
        {
            return new AppliedValueFormula<Montant>(() => Cout(sl));
        }

        /// <summary>
        /// Takes the sequence as given; GetSousLignes is not applied.
        /// </summary>
        public Montant Cout(IEnumerable<ISousLigne> souslignes)
        {
            return GetValue(souslignes, SousligneAggregateCout);
        }

        public AppliedValueFormula<Montant> CoutFormula(IEnumerable<ISousLigne> souslignes)
        {
            return new AppliedValueFormula<Montant>(() => Cout(souslignes));
        }
        #endregion

        #region Valeur nette 2 / CoutComparatif2

        /// <summary>
        /// Same rule as SousligneCout, but it reads the second comparative column.
        /// </summary>
        private static readonly Func<ISousLigne, Montant> SousligneCoutComparatif2 = sl =>
            sl is SousLigneAcImmo ?
            Chiffrier.Comparatif2((sl as SousLigneAcImmo).ImmoSousLigne) :
            Chiffrier.Comparatif2(sl as ILigneChiffrier);

        private static readonly Func<Montant, ISousLigne, Montant> SousligneAggregateCoutComparatif2 = (a, b) =>
                    a + SousligneCoutComparatif2(b);

        public Montant CoutComparatif2(string selection)
        {
            return GetValue(GetSousLignes(selection), SousligneAggregateCoutComparatif2);
        }

        public AppliedValueFormula<Montant> CoutFormulaComparatif2(string selection)
        {
            return new AppliedValueFormula<Montant>(() => CoutComparatif2(selection));
        }

        public Montant CoutComparatif2(ISousLigne sl)
        {
            return SousligneCoutComparatif2(sl);
        }

        public AppliedValueFormula<Montant> CoutFormulaComparatif2(ISousLigne sl)
        {
            return new AppliedValueFormula<Montant>(() => CoutComparatif2(sl));
        }
        #endregion

        #region Cumulé

        /// <summary>
        /// Only AcImmo sub-lines contribute, each through CourantInverse of itself; plain sub-lines
        /// count as zero. So a line with no AcImmo sub-lines always totals zero.
        /// </summary>
        private static readonly Func<ISousLigne, Montant> SousligneCumule = sl =>
            sl is SousLigneAcImmo ?
            Chiffrier.CourantInverse(sl as ILigneChiffrier) :
            Montant.Zero;

        private static readonly Func<Montant, ISousLigne, Montant> SousligneAggregateCumule = (a, b) =>
                                                                          a +
                                                                          SousligneCumule(b);

        public Montant Cumule(string selection)
        {
            return GetValue(GetSousLignes(selection), SousligneAggregateCumule);
        }

        public AppliedValueFormula<Montant> CumuleFormula(string selection)
        {
            return new AppliedValueFormula<Montant>(() => Cumule(selection));
        }

        public Montant Cumule(ISousLigne sl)
        {
            return SousligneCumule(sl);
        }

        public AppliedValueFormula<Montant> CumuleFormula(ISousLigne sl)
        {
            return new AppliedValueFormula<Montant>(() => Cumule(sl));
        }


        public Montant Cumule(IEnumerable<ISousLigne> souslignes)
        {
            return GetValue(souslignes, SousligneAggregateCumule);
        }

        public AppliedValueFormula<Montant> CumuleFormula(IEnumerable<ISousLigne> souslignes)
        {
            return new AppliedValueFormula<Montant>(() => Cumule(souslignes));
        }
        #endregion

        #region Courant

        /// <summary>
        /// For an AcImmo sub-line, it adds the linked sub-line's current balance to its own.
        /// Example: linked 1000 and own -300 give 700. Other sub-lines give just their own balance.
        /// </summary>
        private static readonly Func<ISousLigne, Montant> SousligneCourant = sl =>
            sl is SousLigneAcImmo?
            Chiffrier.Courant((sl as SousLigneAcImmo).ImmoSousLigne) + Chiffrier.Courant(sl as ILigneChiffrier)
            :Chiffrier.Courant(sl as ILigneChiffrier);

        private static readonly Func<Montant, ISousLigne, Montant> SousligneAggregateCourant = (a, b) => a + SousligneCourant(b);

        public Montant Courant(string selection)
        {
            return GetValue(GetSousLignes(selection), SousligneAggregateCourant);
        }

        public AppliedValueFormula<Montant> CourantFormula(string selection)
        {
            return new AppliedValueFormula<Montant>(() => Courant(selection));
        }

        public Montant Courant(ISousLigne sl)     {
            return SousligneCourant(sl);
        }

        public AppliedValueFormula<Montant> CourantFormula(ISousLigne sl)
        {
            return new AppliedValueFormula<Montant>(() => Courant(sl));
        }


        public Montant Courant(IEnumerable<ISousLigne> souslignes)
        {
            return GetValue(souslignes, SousligneAggregateCourant);
        }

        public AppliedValueFormula<Montant> CourantFormula(IEnumerable<ISousLigne> souslignes)
        {
            return new AppliedValueFormula<Montant>(() => Courant(souslignes));
        }

        #endregion

        #region Precedent

        /// <summary>
        /// Same pairing as SousligneCourant, applied to the Comparatif column.
        /// </summary>
        private static readonly Func<ISousLigne, Montant> SouslignePrecedent = sl =>
                            sl is SousLigneAcImmo ?
                            Chiffrier.Comparatif((sl as SousLigneAcImmo).ImmoSousLigne) + Chiffrier.Comparatif(sl as ILigneChiffrier) :
                            Chiffrier.Comparatif(sl as ILigneChiffrier);

        private static readonly Func<Montant, ISousLigne, Montant> SousligneAggregatePrecedent = (a, b) =>
                                                                                a + SouslignePrecedent(b);

        public Montant Precedent(string selection)
        {
            return GetValue(GetSousLignes(selection), SousligneAggregatePrecedent);
        }

        public AppliedValueFormula<Montant> PrecedentFormula(string selection)
        {
            return new AppliedValueFormula<Montant>(() => Precedent(selection));
        }

        public Montant Precedent(ISousLigne sl)
        {
            return SouslignePrecedent(sl);
        }

        public AppliedValueFormula<Montant> PrecedentFormula(ISousLigne sl)
        {
            return new AppliedValueFormula<Montant>(() => Precedent(sl));
        }

        public Montant Precedent(IEnumerable<ISousLigne> souslignes)
        {
            return GetValue(souslignes, SousligneAggregatePrecedent);
        }

        public AppliedValueFormula<Montant> PrecedentFormula(IEnumerable<ISousLigne> souslignes)
        {
            return new AppliedValueFormula<Montant>(() => Precedent(souslignes));
        }
        #endregion

        #region Precedent2

        /// <summary>
        /// Same pairing applied to Comparatif2. Unlike SousligneCoutComparatif2, it includes the
        /// AcImmo line's own amount.
        /// </summary>
        private static readonly Func<ISousLigne, Montant> SouslignePrecedent2 = sl =>
                            sl is SousLigneAcImmo ?
                            Chiffrier.Comparatif2((sl as SousLigneAcImmo).ImmoSousLigne) + Chiffrier.Comparatif2(sl as ILigneChiffrier) :
                            Chiffrier.Comparatif2(sl as ILigneChiffrier);

        private static readonly Func<Montant, ISousLigne, Montant> SousligneAggregatePrecedent2 = (a, b) =>
                                                                                a + SouslignePrecedent2(b);

        public Montant Precedent2(string selection)
        {
            return GetValue(GetSousLignes(selection), SousligneAggregatePrecedent2);
        }

        public AppliedValueFormula<Montant> Precedent2Formula(string selection)
        {
            return new AppliedValueFormula<Montant>(() => Precedent2(selection));
        }

        public Montant Precedent2(ISousLigne sl)
        {
            return SouslignePrecedent2(sl);
        }

        public AppliedValueFormula<Montant> Precedent2Formula(ISousLigne sl)
        {
            return new AppliedValueFormula<Montant>(() => Precedent2(sl));
        }

        public Montant Precedent2(IEnumerable<ISousLigne> souslignes)
        {
            return GetValue(souslignes, SousligneAggregatePrecedent2);
        }

        public AppliedValueFormula<Montant> Precedent2Formula(IEnumerable<ISousLigne> souslignes)
        {
            return new AppliedValueFormula<Montant>(() => Precedent2(souslignes));
        }
        #endregion

        #region Libelle
        /// <summary>
        /// An AcImmo sub-line shows the label of its linked sub-line.
        /// </summary>
        public string Libelle(ISousLigne sl)
        {
            return sl is SousLigneAcImmo ? Chiffrier.Libelle((sl as SousLigneAcImmo).ImmoSousLigne) : Chiffrier.Libelle(sl);
        }

        public AppliedValueFormula<string> LibelleFormula(ISousLigne sl)
        {
            return new AppliedValueFormula<string>(() => Libelle(sl));
        }

        #endregion

        #region Wrapper Methods

        /// <summary>
        /// The trailing space separates the prefix from the method word appended in TypeTexte.
        /// </summary>
        private static readonly string TypeTauxPrefix = "Amortissement ";

        /// <summary>
        /// Returns null unless the detail collection is a DetailsImmo. Callers holding an
        /// ISousLigne reach this overload even when the object is a SousLigneAcImmo, because the
        /// overload is chosen from the static type.
        /// </summary>
        public DetailImmobilisation GetFirstDetail(ISousLigne sl)
        {
            if (!(sl.Details is DetailsImmo))
            {
                return null;
            }

            // A typed range variable makes this a Cast, so an element that is not a
            // DetailImmobilisation throws InvalidCastException.
            var immoDetails = from DetailImmobilisation imo in sl.Details
                              select imo;

            // Count enumerates the query once and First enumerates it again.
            if (immoDetails.Count() > 0)
            {
                var first = immoDetails.First();
                return first;
            }

            return null;
        }

        /// <summary>
        /// Reads the details of the linked ImmoSousLigne, with no DetailsImmo check.
        /// </summary>
        public DetailImmobilisation GetFirstDetail(SousLigneAcImmo sl)
        {
            var details = sl.ImmoSousLigne;

            var immoDetails = from DetailImmobilisation imo in details.Details
                              select imo;

            if (immoDetails.Count() > 0)
            {
                var first = immoDetails.First();
                return first;
            }

            return null;
        }

        #region Type
        /// <summary>
        /// Without a first detail the method is reported as Degressif.
        /// </summary>
        public TauxAmortissementType Type(ISousLigne sl)
        {
            var detail = GetFirstDetail(sl);
            if (detail == null)
            {
                return TauxAmortissementType.Degressif;
            }
            return detail.Taux.TauxType;
        }

        /// <summary>
        /// Type itself is evaluated only when the formula is invoked.
        /// </summary>
        public AppliedValueFormula<TauxAmortissementType> TypeFormula(ISousLigne sl)
        {
            return new AppliedValueFormula<TauxAmortissementType>(() => Type(sl));
        }
        #endregion

        #region Type Texte
        /// <summary>
        /// Degressif and DegressifMensuel share one wording. Any other value leaves text empty.
        /// </summary>
        public string TypeTexte(TauxAmortissementType type)
        {
            var text = string.Empty;
            switch (type)
            {
                case TauxAmortissementType.Degressif:
                case TauxAmortissementType.DegressifMensuel:
                    text = "dégressif";
                    break;
                case TauxAmortissementType.Lineaire:
                    text = "linéaire";
                    break;
            }

            // Example: Lineaire gives "Amortissement linéaire"; an unmatched type gives only the
            // prefix with its trailing space.
            return (TypeTauxPrefix + text);
        }

        public string TypeTexte(ISousLigne sl)
        {
            return TypeTexte(Type(sl));
        }

        public AppliedValueFormula<string> TypeTexteFormula(ISousLigne sl)
        {
            return new AppliedValueFormula<string>(() => TypeTexte(sl));
        }

        #endregion

        #region Taux
        /// <summary>
        /// A null sub-line and a sub-line without a first detail both give TauxAmortissement.Zero,
        /// so TauxTexte(null) prints the zero rate.
        /// </summary>
        public TauxAmortissement Taux(ISousLigne sl)
        {
            if (sl == null)
            {
                return TauxAmortissement.Zero;
            }

            var detail = GetFirstDetail(sl);
            if (detail == null)
            {
                return TauxAmortissement.Zero;
            }
            return detail.Taux;
        }

        public AppliedValueFormula<TauxAmortissement> TauxFormula(ISousLigne sl)
        {
            return new AppliedValueFormula<TauxAmortissement>(() => Taux(sl));
        }
        #endregion

        #region Taux Texte

        public string TauxTexte(ISousLigne sl)
        {
            return Taux(sl).ToString();
        }

        public AppliedValueFormula<string> TauxTexteFormula(ISousLigne sl)
        {
            return new AppliedValueFormula<string>(() => TauxTexte(sl));
        }

        /// <summary>
        /// Picks one sub-line whose rate stands for the whole list. The lambda enumerates the list
        /// up to three times, so it is read again on each evaluation.
        /// </summary>
        public AppliedValueFormula<string> TauxTexteFormula(IEnumerable<ISousLigne> liste)
        {
            return new AppliedValueFormula<string>(() =>
            {
                // An empty list falls back to the zero rate through Taux(null).
                if (liste.Count() == 0)
                {
                    return TauxTexte(null);
                }

                // The first choice is the first sub-line with a current debit or credit.
                foreach (var sl in liste)
                {
                    if (sl.CourantDebit != 0 || sl.CourantCredit != 0)
                    {
                        return TauxTexte(sl);
                    }
                }

                // If no sub-line has current activity, the first with a comparative amount is
                // used.
                foreach (var sl in liste)
                {
                    if (sl.Comparatif != 0 || sl.Comparatif != 0)
                    {
                        return TauxTexte(sl);
                    }
                }



                // Otherwise the first sub-line is used; the list is known to be non-empty here.
                return TauxTexte(liste.First());
            });
        }
        #endregion
        #endregion

        #endregion

        #region Handlers

        /// <summary>
        /// Calls whose line lists give the same key share one cached handler until it is dropped.
        /// </summary>
        public ISousLignesChangedEventHandler Handler(string noLignes)
        {
            ISousLignesChangedEventHandler result;
            var liste = new ListeLignes(noLignes);
            // The lock covers both the lookup and the add, so two threads cannot each build and
            // insert a handler for the same key.
            lock (_handlers)
            if (!_handlers.TryGetValue(liste, out result))
            {
                // The handler captures the manager's current client and worksheet;
                // ChiffrierManagerChiffrierChanged clears the cache so later calls get handlers
                // for the new worksheet.
                result = new SousLignesChangedEventHandler(_entrepriseClientManager.EntrepriseClient, _chiffrierManager.Chiffrier, liste);

                result.LignesHandlersChanged += HandlerLignesHandlersChanged;
                _handlers.Add(liste, result);
            }

            return result;
        }

        /// <summary>
        /// Same caching as the string overload, built from several line numbers.
        /// </summary>
        public ISousLignesChangedEventHandler Handler(params string[] noLignes)
        {
            ISousLignesChangedEventHandler result;
            var liste = new ListeLignes(noLignes);
            lock (_handlers)
            if (!_handlers.TryGetValue(liste, out result))
            {
                result = new SousLignesChangedEventHandler(_entrepriseClientManager.EntrepriseClient, _chiffrierManager.Chiffrier, liste);

                result.LignesHandlersChanged += HandlerLignesHandlersChanged;
                _handlers.Add(liste, result);
            }

            return result;
        }

        /// <summary>
        /// Once a handler has no listeners left, it is unsubscribed and removed from the cache
        /// under its Liste key, so the next Handler call for that list builds a fresh one.
        /// </summary>
        void HandlerLignesHandlersChanged(object sender, EventArgs e)
        {
            var handler = sender as LignesChangedEventHandlerBase;
            if (handler != null)
            {
                // A handler that still has listeners stays cached.
                if (!handler.HasListeners)
                {
                    handler.LignesHandlersChanged -= HandlerLignesHandlersChanged;
                    lock (_handlers)
                        _handlers.Remove(handler.Liste);
                }
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Only detaches from ChiffrierChanged. Cached handlers and their subscriptions to
        /// HandlerLignesHandlersChanged are left in place.
        /// </summary>
        public void Dispose()
        {
            _chiffrierManager.ChiffrierChanged -= ChiffrierManagerChiffrierChanged;
        }

        #endregion
    }
}
