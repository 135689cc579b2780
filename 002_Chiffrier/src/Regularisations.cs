using System;
using System.Collections.Generic;

namespace Chiffrier
{
    /// <summary>
    /// Adjusting entries of the old worksheet.
    /// </summary>
    [Serializable()]
    public class Regularisations
    {
        [Serializable()]
        public class Regulisation
        {
            /// <summary>
            /// One debit/credit row of an entry, on worksheet line NoLigne.
            /// </summary>
            [Serializable()]
            public class CDetail
            {
                public int NoLigne { get; set; }
                public double Debit { get; set; }
                public double Credit { get; set; }
            }

            private List<CDetail> _Details = new List<CDetail>();

            public string Description { get; set; }

            /// <summary>
            /// Number linking the entry to the work sheet (FeuilleTravailRegul) that produced it.
            /// </summary>
            public int NoRegulLinked { get; set; }

            public List<CDetail> Details
            {
                get { return _Details; }
                set { _Details = value; }
            }
        }

        private List<Regulisation> _Items = new List<Regulisation>();

        public List<Regulisation> Items
        {
            get { return _Items; }
            set { _Items = value; }
        }
    }
}
