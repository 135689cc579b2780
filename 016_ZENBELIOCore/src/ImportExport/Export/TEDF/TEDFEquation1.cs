/*
 * Splits the codes held by a TEDFValues set into four groups, sums each group and derives a
 * balance from those sums. The constructor builds each group by scanning Values.CodesTEDF with its
 * own filter. It then folds the group's amounts into a total and caches both in fields that the
 * read-only properties expose. Result6999 combines the four cached totals, while Code6999 holds
 * the amount stored under code 6999 itself, so the two can be read side by side. Nothing is
 * recomputed after construction.
 */
namespace ZENBELIO.Core.ImportExport.Export.TEDF
{
    using System.Collections.Generic;
    using System.Linq;
    using ZENBELIO.Data.Types;

    public class TEDFEquation1 : TEDFEquation
    {
        #region Values Ignored

            /// <summary>
            /// Codes starting with 6 that are left out of the 6000 group. Enumerable.Contains
            /// compares with CodeTEDF's own equality, so only listed entries are removed, not their
            /// sub-codes, which is why both "6102,3" and "6102,3,1" appear.
            /// </summary>
            private static readonly CodeTEDF[] _Ignored_EQ1_6000 = new CodeTEDF[] {
                                    (CodeTEDF)"6001,3",
                                    (CodeTEDF)"6102,3",(CodeTEDF)"6102,3,1",
                                    (CodeTEDF)"6210",(CodeTEDF)"6220",(CodeTEDF)"6230",
                                    (CodeTEDF)"6650",
                                    (CodeTEDF)"6999"};

            /// <summary>
            /// Codes starting with 7 that are left out of the 7000 group, on top of the 7011 to
            /// 7017 prefixes that GetEQ1_7000_Data rejects separately.
            /// </summary>
            private static readonly CodeTEDF[] _Ignored_EQ1_7000 = new CodeTEDF[] {
                                    (CodeTEDF)"7001,3,1",(CodeTEDF)"7001,3,2",
                                    (CodeTEDF)"7005,3",(CodeTEDF)"7005,3,1",(CodeTEDF)"7005,3,2",
                                    (CodeTEDF)"7007,3",
                                    (CodeTEDF)"7008",
                                    (CodeTEDF)"6999"};
        #endregion
        #region Attributs & Property

            private Dictionary<CodeTEDF, Montant> _EQ1_xxxx_1_Data;
            private Dictionary<CodeTEDF, Montant> _EQ1_6000_Data;
            private Dictionary<CodeTEDF, Montant> _EQ1_xxxx_2_Data;
            private Dictionary<CodeTEDF, Montant> _EQ1_7000_Data;

            private Montant _EQ1_xxxx_1_Value;
            private Montant _EQ1_6000_Value;
            private Montant _EQ1_xxxx_2_Value;
            private Montant _EQ1_7000_Value;

            /// <summary>
            /// Amount stored under code 6999, read directly from Values rather than derived from
            /// the groups.
            /// </summary>
            private Montant _6999;

            public Dictionary<CodeTEDF, Montant> EQ1_xxxx_1_Data
            {
                get { return this._EQ1_xxxx_1_Data; }
            }
            public Dictionary<CodeTEDF, Montant> EQ1_xxxx_2_Data
            {
                get { return this._EQ1_xxxx_2_Data; }
            }
            public Dictionary<CodeTEDF, Montant> EQ1_6000_Data
            {
                get { return this._EQ1_6000_Data; }
            }
            public Dictionary<CodeTEDF, Montant> EQ1_7000_Data
            {
                get { return this._EQ1_7000_Data; }
            }


            public Montant EQ1_xxxx_1_Value
            {
                get { return this._EQ1_xxxx_1_Value; }
            }
            public Montant EQ1_xxxx_2_Value
            {
                get { return this._EQ1_xxxx_2_Value; }
            }
            public Montant EQ1_6000_Value
            {
                get { return this._EQ1_6000_Value; }
            }
            public Montant EQ1_7000_Value
            {
                get { return this._EQ1_7000_Value; }
            }


            public Montant Code6999
            {
                get { return this._6999; }
            }
            /// <summary>
            /// Sum of the first group and the 6000 group, minus the sum of the second group and the
            /// 7000 group; e.g. 100 + 50 - (30 + 80) = 40. It reads only cached totals, so it
            /// reflects Values as it was at construction.
            /// </summary>
            public Montant Result6999
            {
                get { return _EQ1_xxxx_1_Value + _EQ1_6000_Value - (_EQ1_xxxx_2_Value + _EQ1_7000_Value); }
            }

        #endregion
        #region Constructor

            /// <summary>
            /// Relies on the base constructor having set Values before the body runs, since every
            /// Get method reads it.
            /// </summary>
            public TEDFEquation1(TEDFValues _Values)
                : base(_Values)
            {
                this._EQ1_xxxx_1_Data = GetEQ1_xxxx_1_Data();
                // Aggregate without a seed throws on an empty sequence, so an empty group gets
                // Montant.Zero instead; the same guard repeats for each group.
                this._EQ1_xxxx_1_Value = (this._EQ1_xxxx_1_Data.Count > 0) ? this._EQ1_xxxx_1_Data.Values.Aggregate((a, b) => a + b) : Montant.Zero;
                this._EQ1_6000_Data = GetEQ1_6000_Data();
                this._EQ1_6000_Value = (this._EQ1_6000_Data.Count > 0) ? this._EQ1_6000_Data.Values.Aggregate((a, b) => a + b) : Montant.Zero;
                this._EQ1_xxxx_2_Data = GetEQ1_xxxx_2_Data();
                this._EQ1_xxxx_2_Value = (this._EQ1_xxxx_2_Data.Count > 0) ? this._EQ1_xxxx_2_Data.Values.Aggregate((a, b) => a + b) : Montant.Zero;
                this._EQ1_7000_Data = GetEQ1_7000_Data();
                this._EQ1_7000_Value = (this._EQ1_7000_Data.Count > 0) ? this._EQ1_7000_Data.Values.Aggregate((a, b) => a + b) : Montant.Zero;

                // Uses the Values indexer directly, so the result when 6999 is absent depends on
                // TEDFValues.
                this._6999 = Values[(CodeTEDF)"6999"];
            }

        #endregion
        #region Get Methods

            private Dictionary<CodeTEDF, Montant> GetEQ1_xxxx_1_Data()
            {
                Dictionary<CodeTEDF, Montant> item_list = new Dictionary<CodeTEDF, Montant>();
                // Selects codes whose Second contains "1". Dictionary.Add throws if the same code
                // is enumerated twice.
                foreach (CodeTEDF code_tedf in Values.CodesTEDF)
                    if (code_tedf.Second.Contains("1")) item_list.Add(code_tedf, Values[code_tedf]);

                return item_list;
            }

            private Dictionary<CodeTEDF, Montant> GetEQ1_6000_Data()
            {
                Dictionary<CodeTEDF, Montant> item_list = new Dictionary<CodeTEDF, Montant>();
                // A code enters when its Full text starts with 6 and it is not in
                // _Ignored_EQ1_6000; e.g. "6210" is dropped, while "6211" is kept because only
                // listed entries are excluded.
                foreach (CodeTEDF code_tedf in Values.CodesTEDF)
                    if (code_tedf.Full.StartsWith("6") && !_Ignored_EQ1_6000.Contains(code_tedf)) item_list.Add(code_tedf, Values[code_tedf]);

                return item_list;
            }

            private Dictionary<CodeTEDF, Montant> GetEQ1_xxxx_2_Data()
            {
                Dictionary<CodeTEDF, Montant> item_list = new Dictionary<CodeTEDF, Montant>();

                // Same scan as the first group but keyed on "2", so a code whose Second contains
                // both characters lands in both groups and counts on both sides of Result6999.
                foreach (CodeTEDF code_tedf in Values.CodesTEDF)
                    if (code_tedf.Second.Contains("2")) item_list.Add(code_tedf, Values[code_tedf]);

                return item_list;
            }

            /// <summary>
            /// Public, unlike the other three builders, so callers can rebuild the 7000 group from
            /// the current Values without going through the cached property.
            /// </summary>
            public Dictionary<CodeTEDF, Montant> GetEQ1_7000_Data()
            {
                Dictionary<CodeTEDF, Montant> item_list = new Dictionary<CodeTEDF, Montant>();

                // Codes with prefixes 7011 to 7017 are rejected first, then the rest must start
                // with 7 and be absent from _Ignored_EQ1_7000. For example, "7012,1" is rejected
                // by prefix, "7005,3" is rejected by the list, and "7001" is kept. The prefix
                // tests are textual, so "70110" would also be rejected.
                foreach (CodeTEDF code_tedf in Values.CodesTEDF)
                    if (!code_tedf.Full.StartsWith("7011") && !code_tedf.Full.StartsWith("7012") && !code_tedf.Full.StartsWith("7013") && !code_tedf.Full.StartsWith("7014") && !code_tedf.Full.StartsWith("7015") && !code_tedf.Full.StartsWith("7016") && !code_tedf.Full.StartsWith("7017"))
                        if (code_tedf.Full.StartsWith("7") && !_Ignored_EQ1_7000.Contains(code_tedf)) item_list.Add(code_tedf, Values[code_tedf]);

                return item_list;
            }

        #endregion
    }
}
