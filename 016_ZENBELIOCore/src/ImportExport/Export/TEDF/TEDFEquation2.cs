/*
 * Groups codes from a TEDFValues set into a selected set A and a set B split into added and
 * subtracted parts, and sums each part. The constructor builds each group from Values.CodesTEDF
 * and caches both the group and its total. The properties read those caches, and EQ2_B_Value_Total
 * nets the two B totals. The public Get methods rebuild a group or total from Values on every call
 * without touching the caches.
 */
namespace ZENBELIO.Core.ImportExport.Export.TEDF
{
    using System.Linq;
    using System.Collections.Generic;
    using ZENBELIO.Data.Types;

    public class TEDFEquation2 : TEDFEquation
    {
        #region Codes Select

            /// <summary>
            /// Exact codes making up group A; a code from Values is picked only if it equals one of
            /// these entries. The list includes 6999 and 6650, which TEDFEquation1 treats
            /// separately.
            /// </summary>
            private static readonly CodeTEDF[] _Select_A = new CodeTEDF[] {
                                    (CodeTEDF)"6999",
                                    (CodeTEDF)"8621",
                                    (CodeTEDF)"8611",
                                    (CodeTEDF)"6650",
                                    (CodeTEDF)"8612",
                                    (CodeTEDF)"8622",
                                    (CodeTEDF)"8510",
                                    (CodeTEDF)"8520",
                                    (CodeTEDF)"8530",
                                    (CodeTEDF)"8540",
                                    (CodeTEDF)"8810",
                                    (CodeTEDF)"8820"};

            /// <summary>
            /// Listed codes added to group B in addition to every code whose Second contains "3".
            /// </summary>
            private static readonly CodeTEDF[] _Select_B_Add = new CodeTEDF[] {
                                        (CodeTEDF)"8110", (CodeTEDF)"8120",
                                        (CodeTEDF)"8210", (CodeTEDF)"8220"};

            /// <summary>
            /// Codes whose amounts are summed and then taken away from the B addition total; only
            /// listed entries are matched.
            /// </summary>
            private static readonly CodeTEDF[] _Select_B_Subtract = new CodeTEDF[] {
                                        (CodeTEDF)"8310", (CodeTEDF)"8320", 
                                        (CodeTEDF)"8350",
                                        (CodeTEDF)"8410", (CodeTEDF)"8420",
                                        (CodeTEDF)"8431", (CodeTEDF)"8432",
                                        (CodeTEDF)"8301", (CodeTEDF)"8710"};
        #endregion
        #region Attributs & Property

            private Dictionary<CodeTEDF, Montant> _EQ2_A_Data;
            private Dictionary<CodeTEDF, Montant> _EQ2_B_Data_Add;
            private Dictionary<CodeTEDF, Montant> _EQ2_B_Data_Subtract;

            private Montant _EQ2_A_Value;
            private Montant _EQ2_B_Value_Add;
            private Montant _EQ2_B_Value_Subtract;


            public Dictionary<CodeTEDF, Montant> EQ2_A_Data
            {
                get { return this._EQ2_A_Data; }
            }
            public Dictionary<CodeTEDF, Montant> EQ2_B_Data_Add
            {
                get { return this._EQ2_B_Data_Add; }
            }
            public Dictionary<CodeTEDF, Montant> EQ2_B_Data_Subtract
            {
                get { return this._EQ2_B_Data_Subtract; }
            }


            public Montant EQ2_A_Value
            {
                get { return this._EQ2_A_Value; }
            }
            public Montant EQ2_B_Value_Add
            {
                get { return this._EQ2_B_Value_Add; }
            }
            public Montant EQ2_B_Value_Subtract
            {
                get { return this._EQ2_B_Value_Subtract; }
            }


            /// <summary>
            /// Net of group B, computed from the cached totals; e.g. additions of 500 and
            /// subtractions of 120 give 380.
            /// </summary>
            public Montant EQ2_B_Value_Total
            {
                get { return EQ2_B_Value_Add - EQ2_B_Value_Subtract; }
            }

        #endregion
        #region Constructor

            /// <summary>
            /// Values comes from the base constructor and must be set before these Get calls, which
            /// all read it.
            /// </summary>
            public TEDFEquation2(TEDFValues _Values)
            : base(_Values)
            {
                this._EQ2_A_Data = GetEQ2_A_Data();
                // The Count check avoids the exception Aggregate throws on an empty sequence by
                // falling back to Montant.Zero.
                this._EQ2_A_Value = (this._EQ2_A_Data.Count > 0) ? this._EQ2_A_Data.Values.Aggregate((a, b) => a + b) : Montant.Zero;
                this._EQ2_B_Data_Add = GetEQ2_B_Data_Add();
                this._EQ2_B_Value_Add = (this._EQ2_B_Data_Add.Count > 0) ? this._EQ2_B_Data_Add.Values.Aggregate((a, b) => a + b) : Montant.Zero;
                this._EQ2_B_Data_Subtract = GetEQ2_B_Data_Subtract();
                this._EQ2_B_Value_Subtract = (this._EQ2_B_Data_Subtract.Count > 0) ? this._EQ2_B_Data_Subtract.Values.Aggregate((a, b) => a + b) : Montant.Zero;
            }

        #endregion
        #region Get Methods

            public Dictionary<CodeTEDF, Montant> GetEQ2_A_Data()
            {
                Dictionary<CodeTEDF, Montant> item_list = new Dictionary<CodeTEDF, Montant>();

                // Iterates Values rather than _Select_A, so listed codes missing from Values are
                // simply absent and the dictionary follows the order of Values.
                foreach (CodeTEDF code_tedf in Values.CodesTEDF)
                    if (_Select_A.Contains(code_tedf)) item_list.Add(code_tedf, Values[code_tedf]);

                return item_list;
            }
            /// <summary>
            /// Recomputes the group from Values on each call instead of returning the cached
            /// _EQ2_A_Value, using the same empty guard as the constructor.
            /// </summary>
            public Montant GetEQ2_A_Value()
            {
                Dictionary<CodeTEDF, Montant> data = GetEQ2_A_Data();
                Montant total_sum = (data.Count > 0) ? data.Values.Aggregate((a, b) => a + b) : Montant.Zero;
                return total_sum;
            }

            public Dictionary<CodeTEDF, Montant> GetEQ2_B_Data_Add()
            {
                Dictionary<CodeTEDF, Montant> item_list = new Dictionary<CodeTEDF, Montant>();

                // A code is taken if its Second contains "3" or it is one of the listed codes. A
                // code that passes both tests is still added only once, since the tests are joined
                // by ||.
                foreach (CodeTEDF code_tedf in Values.CodesTEDF)
                    if (code_tedf.Second.Contains("3") || _Select_B_Add.Contains(code_tedf)) item_list.Add(code_tedf, Values[code_tedf]);

                return item_list;
            }
            /// <summary>
            /// Rebuilds the group B additions and sums them, giving Montant.Zero when none match.
            /// </summary>
            public Montant GetEQ2_B_Value_Add()
            {
                Dictionary<CodeTEDF, Montant> data = GetEQ2_B_Data_Add();
                Montant total_sum = (data.Count > 0) ? data.Values.Aggregate((a, b) => a + b) : Montant.Zero;
                return total_sum;
            }

            public Dictionary<CodeTEDF, Montant> GetEQ2_B_Data_Subtract()
            {
                Dictionary<CodeTEDF, Montant> item_list = new Dictionary<CodeTEDF, Montant>();

                // A code here that also passes the Second-contains-"3" test of the addition group
                // is counted in both totals, so it cancels out of EQ2_B_Value_Total.
                foreach (CodeTEDF code_tedf in Values.CodesTEDF)
                    if (_Select_B_Subtract.Contains(code_tedf)) item_list.Add(code_tedf, Values[code_tedf]);

                return item_list;
            }
            /// <summary>
            /// Rebuilds and sums the subtracted codes; pairs with GetEQ2_B_Value_Add to net group B
            /// without the cached fields.
            /// </summary>
            public Montant GetEQ2_B_Value_Subtract()
            {
                Dictionary<CodeTEDF, Montant> data = GetEQ2_B_Data_Subtract();
                Montant total_sum = (data.Count > 0) ? data.Values.Aggregate((a, b) => a + b) : Montant.Zero;
                return total_sum;
            }

        #endregion
    }
}
