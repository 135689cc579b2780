/*
 * Tries to make the balance sheet's current total of liabilities and equity equal its total assets
 * by moving fractions of a unit between sub-lines so that their rounded amounts change. Balance
 * reads the gap from two Bilan cells. When the gap is at most five whole units, it pairs sub-lines
 * whose fractional part is below half with ones above half and plans Move records that push one
 * row across the half mark per unit. Balance changes nothing itself. ApplyBalanceActions must then
 * be called with its result: it writes each move as two opposite balancing details through
 * CreateDetail and finally invalidates the Bilan.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats;

namespace ZENBELIO.Managers
{
    public class BilanBalanceManager
    {
        /// <summary>
        /// Largest gap, in whole units, that Balance will attempt; each unit needs one row pushed
        /// across the half mark, so a larger gap returns an impossible result.
        /// </summary>
        private const int MaxChanges = 5;
        private const string BilanPassifSection = "main";
        private const string BilanPassifRow = "Total Passif Capitaux";
        private const string BilanActifSection = "main";
        private const string BilanActifRow = "Total Actif";
        private const string BilanColumn = "Courant";

        private const string LibelleDetailBalance = "Pour balancer le bilan (ligne créée par le système)";
        private const string LibelleBalanceAjustementManuel = "Pour ajuster la valeur manuelle (ligne créée par le système)";
        /// <summary>
        /// Account ranges whose sub-lines may be adjusted; parsed once into the static ListeLignes
        /// shared by every instance.
        /// </summary>
        private const string AvailableLignes = "510200-553800, 710100-732000";

        private static readonly ListeLignes ListeLignes = new ListeLignes(AvailableLignes);

        /// <summary>
        /// Resolved once in the constructor; BilanDifference reads their current values on each
        /// call.
        /// </summary>
        private readonly ICell _bilanPassif;
        private readonly ICell _bilanActif;
        private readonly Etat bilan;
        private readonly IChiffrierManager _chiffrierManager;

        /// <summary>
        /// Looks up both total cells and the Bilan state up front, so construction depends on the
        /// state containing these section, row and column names.
        /// </summary>
        public BilanBalanceManager(EtatFormulas etatFormulas, IChiffrierManager chiffrierManager)
        {
            if (etatFormulas == null) { throw new ArgumentNullException("etatFormulas"); }
            if (chiffrierManager == null) { throw new ArgumentNullException("chiffrierManager"); }
            _chiffrierManager = chiffrierManager;
            _bilanPassif = etatFormulas.GetCell(EtatTypes.Bilan, BilanPassifSection, BilanPassifRow, BilanColumn);
            _bilanActif = etatFormulas.GetCell(EtatTypes.Bilan, BilanActifSection, BilanActifRow, BilanColumn);
            bilan = etatFormulas.GetEtat(EtatTypes.Bilan);
        }

        /// <summary>
        /// Working copy of a sub-line's fraction; being a class, Balance can change Decimals in
        /// place and the enumerators' Current shows the new value when its group is checked again.
        /// </summary>
        private class RowDecimals
        {
            public ISousLigne Row;
            /// <summary>
            /// Fraction in [0,1) of the sub-line's current amount, or one minus that fraction when
            /// the gap is negative.
            /// </summary>
            public Montant Decimals;
        }

        /// <summary>
        /// Result of Balance: whether a plan was found, and the moves to apply; Moves is never null
        /// because a null list becomes an empty sequence.
        /// </summary>
        public class BalanceActions
        {
            private readonly bool _possible;
            private readonly IEnumerable<Move> _moves;

            internal BalanceActions(bool possible, IEnumerable<Move> moves)
            {
                _possible = possible;
                _moves = moves ?? Enumerable.Empty<Move>();
            }

            internal BalanceActions(bool possible)
                : this(possible, null)
            {
            }

            public bool Possible
            {
                get { return _possible; }
            }

            public IEnumerable<Move> Moves
            {
                get { return _moves; }
            }
        }

        /// <summary>
        /// Where a fraction sits relative to 0.5; only BelowHalf rows receive amounts and only
        /// OverHalf rows give them, so Zero and Half rows are never used.
        /// </summary>
        private enum Groups
        {
            OverHalf,
            BelowHalf,
            Half,
            Zero,
        }

        /// <summary>
        /// One planned transfer: when applied, Decimals is taken from Source and added to
        /// Destination.
        /// </summary>
        public struct Move
        {
            public ISousLigne Source;
            public ISousLigne Destination;
            public Montant Decimals;
        }

        /// <summary>
        /// Example: passif minus actif of 2.00 gives two variations; a row at 0.30 needs 0.21 to
        /// reach 0.51, a row at 0.90 can spare 0.40, so 0.21 moves from the 0.90 row to the 0.30
        /// row, which then counts as one variation done.
        /// </summary>
        public BalanceActions Balance()
        {
            if (IsBilanBalanced())
            {
                return new BalanceActions(true);
            }

            Montant diff = BilanDifference();
            // For a negative gap, fractions are complemented (0.70 becomes 0.30) and Source and
            // Destination are swapped when moves are recorded, so the same loop serves both
            // directions.
            bool inverse = diff < Montant.Zero;
            // The gap rounded to whole units, e.g. -3.00 gives 3, is the number of receiving rows
            // that must be pushed from below half to above it.
            int numberOfVariations = Math.Abs((int)diff.Round().Value);
            if (numberOfVariations > MaxChanges)
            {
                return new BalanceActions(false);
            }

            // Sorting descending puts first the below-half rows closest to 0.5, which need the
            // least, and the over-half rows with the most to spare.
            ILookup<Groups, RowDecimals> grouped = GetAvailableSousLignes()
                .Select(r => new RowDecimals { Row = r, Decimals = inverse ? 1f - GetDecimals(r) : GetDecimals(r) })
                .OrderByDescending(r => r.Decimals)
                .ToLookup(r => GetDecimalGroup(r.Decimals));
            IEnumerator<RowDecimals> overHalf = grouped[Groups.OverHalf].GetEnumerator();
            IEnumerator<RowDecimals> belowHalf = grouped[Groups.BelowHalf].GetEnumerator();
            // At least one giver and one receiver are required; this call also positions both
            // enumerators on their first element.
            if (!overHalf.MoveNext() || !belowHalf.MoveNext())
            {
                return new BalanceActions(false);
            }

            // The capacity is only a hint: a receiver may take from several givers, so there can
            // be more moves than variations.
            List<Move> moves = new List<Move>(numberOfVariations);
            // Each pass either pushes the current receiver past half and decrements the count, or
            // drains the current giver to exactly 0.5 so the next pass moves on to another giver;
            // running out of either fails the whole plan.
            while (numberOfVariations > 0)
            {
                // The receiver stays current until it has crossed the half mark; only then is the
                // next one taken.
                while (GetDecimalGroup(belowHalf.Current.Decimals) != Groups.BelowHalf)
                {
                    if (!belowHalf.MoveNext())
                    {
                        return new BalanceActions(false);
                    }
                }

                RowDecimals source = belowHalf.Current;
                // The amount that brings the receiver to 0.51, just above half.
                Montant decimals = 0.51f - source.Decimals;
                while (GetDecimalGroup(overHalf.Current.Decimals) != Groups.OverHalf)
                {
                    if (!overHalf.MoveNext())
                    {
                        return new BalanceActions(false);
                    }
                }

                RowDecimals destination = overHalf.Current;
                // What the giver can lose before reaching 0.5, at which point it leaves the
                // OverHalf group.
                Montant restingDecimals = destination.Decimals - 0.5f;
                // The smaller of need and capacity; e.g. need 0.21 and capacity 0.15 moves 0.15,
                // and the receiver still needs 0.06 from the next giver.
                decimals = decimals < restingDecimals ? decimals : restingDecimals;
                // Chosen so the applied signs match the bookkeeping below: normally the row whose
                // working fraction falls loses real amount, while complemented fractions move
                // opposite to real ones, so in the inverse case the row whose working fraction
                // rises loses it.
                moves.Add(inverse
                    ? new Move { Source = source.Row, Destination = destination.Row, Decimals = decimals }
                    : new Move { Source = destination.Row, Destination = source.Row, Decimals = decimals });
                // Updates the shared RowDecimals so that the group checks at the top of the next
                // pass see the new fractions.
                destination.Decimals -= decimals;
                source.Decimals += decimals;
                if (GetDecimalGroup(source.Decimals) != Groups.BelowHalf)
                {
                    numberOfVariations--;
                }
            }
            return new BalanceActions(true, moves);
        }

        /// <summary>
        /// Ignores a null or impossible result; each move becomes a negative amount on its source
        /// and a positive amount of the same size on its destination.
        /// </summary>
        public void ApplyBalanceActions(BalanceActions balanceActions)
        {
            if (balanceActions == null || !balanceActions.Possible)
            {
                return;
            }

            foreach (Move move in balanceActions.Moves)
            {
                CreateDetail(move.Source, move.Decimals * -1);
                CreateDetail(move.Destination, move.Decimals);
            }

            // Done once, after every move has been written, not once per move.
            if (bilan != null)
            {
                bilan.Invalidate();
            }
        }

        /// <summary>
        /// Records montant on the sub-line as a labelled balancing detail: a debit when positive, a
        /// credit when negative. The flags are all read before anything changes, so the branches
        /// below test the sub-line's starting state.
        /// </summary>
        private static void CreateDetail(ISousLigne source, Montant montant)
        {
            bool sourceCota = source.Details.Take(1).Count() != 0;
            bool sourceOperationCreditManual = source.IsOperationCreditManual();
            bool sourceOperationDebitManual = source.IsOperationDebitManual();
            bool sourceVerificationManual = source.IsBalanceVerificationCreditManual();
            bool sourceVerificationDebitManual = source.IsBalanceVerificationDebitManual();
            bool sourceBVDebitDefault = source.UseBVDebitDefault;
            bool sourceBVCreditDefault = source.UseBVCreditDefault;

            // A sub-line with no details yet but with manual operation or verification amounts
            // gets those amounts moved into a first, unlabelled detail and the manual values
            // deleted, so they are kept next to the balancing detail added below.
            if (!sourceCota)
            {
                if (sourceOperationDebitManual || sourceOperationCreditManual)
                {
                    DetailDefault detail = source.Details.CreateDetail() as DetailDefault;
                    if (detail != null)
                    {
                        detail.Debit = source.OperationDebit;
                        detail.Credit = source.OperationCredit;
                        source.DeleteOperationCredit();
                        source.DeleteOperationDebit();
                    }
                }
                else if (sourceVerificationManual || sourceVerificationDebitManual)
                {
                    DetailDefault detail = source.Details.CreateDetail() as DetailDefault;
                    if (detail != null)
                    {
                        detail.Debit = source.BalanceVerificationDebit;
                        detail.Credit = source.BalanceVerificationCredit;
                        source.DeleteBalanceVerificationCredit();
                        source.DeleteBalanceVerificationDebit();
                    }
                }
            }
            else if (sourceOperationCreditManual || sourceOperationDebitManual || sourceVerificationManual || sourceVerificationDebitManual || sourceBVCreditDefault || sourceBVDebitDefault)
            {
                // With existing details and a manual or default field in use, montant is also
                // added to that field: to the credit side when negative and to the debit side when
                // positive; operation fields come before verification ones, and a manual
                // verification field comes before its default.
                if (sourceOperationCreditManual || sourceOperationDebitManual)
                {
                    if (montant < 0)
                    {
                        source.OperationCredit = source.OperationCredit + (-1 * montant);
                    }
                    else
                    {
                        source.OperationDebit = source.OperationDebit + montant;
                    }
                }
                else if (montant < 0)
                {
                    if (sourceVerificationManual)
                    {
                        source.BalanceVerificationCredit = source.BalanceVerificationCredit + (-1 * montant);
                    }
                    else
                    {
                        source.BVCreditDefault = source.BVCreditDefault + (-1 * montant);
                    }
                }
                else
                {
                    if (sourceVerificationDebitManual)
                    {
                        source.BalanceVerificationDebit = source.BalanceVerificationDebit + (montant);
                    }
                    else
                    {
                        source.BVDebitDefault = source.BVDebitDefault + (montant);
                    }
                }
            }

            // Added whichever branch ran above; a montant of zero gives a zero debit.
            DetailDefault balancingDetail = source.Details.CreateDetail(LibelleDetailBalance) as DetailDefault;
            if (balancingDetail != null)
            {
                if (montant < 0)
                {
                    balancingDetail.Credit = -1 * montant;
                }
                else
                {
                    balancingDetail.Debit = montant;
                }
            }
        }

        /// <summary>
        /// The comparisons are exact, so 0.5 itself is Half and is neither a giver nor a receiver.
        /// </summary>
        private static Groups GetDecimalGroup(Montant decimals)
        {
            if (decimals == Montant.Zero)
            {
                return Groups.Zero;
            }
            if (decimals < 0.5f)
            {
                return Groups.BelowHalf;
            }
            if (decimals > 0.5f)
            {
                return Groups.OverHalf;
            }
            return Groups.Half;
        }

        /// <summary>
        /// Fraction in [0,1): 12.30 gives 12.30 - 12 = 0.30, and 12.70 gives 12.70 - 13 = -0.30,
        /// shifted to 0.70.
        /// </summary>
        private static Montant GetDecimals(ILigneChiffrier sousLigne)
        {
            Montant montant = sousLigne.Courant;
            Montant result = montant - montant.Round();
            if (result < Montant.Zero)
            {
                result = 1f + result;
            }
            return result;
        }

        /// <summary>
        /// Non-zero sub-lines of lines within the configured ranges of the current chart; ToArray
        /// fixes the set once, so Balance works on a single snapshot.
        /// </summary>
        private IEnumerable<ISousLigne> GetAvailableSousLignes()
        {
            return ListeLignes
                    .GetMatchingLignes(_chiffrierManager.Chiffrier)
                    .SelectMany(l => l.SousLignes)
                    .Where(sl => sl.Courant != Montant.Zero).ToArray();
        }

        /// <summary>
        /// Positive when liabilities and equity exceed assets, negative when assets are larger.
        /// </summary>
        private Montant BilanDifference()
        {
            return (_bilanPassif.GetValue<Montant>() - _bilanActif.GetValue<Montant>()).RemoveAccountantRound();
        }

        private bool IsBilanBalanced()
        {
            return BilanDifference() == Montant.Zero;
        }
    }
}
