/*
 * Keeps a serializable list of worksheet adjustment entries and hands out free numbers for them.
 * Each nested entry carries flags, a type, description, line number and two adjustment references,
 * and links to an adjustment in a Chiffrier's Regularisations list through NoRegulLinked.
 * GetNoRegulLinkedUnique stores the number it picks on the entry, so GetRegul afterwards looks up
 * that same number.
 */
using System;
using System.Collections.Generic;

namespace Chiffrier
{
    [Serializable()]
    public class FeuilleTravailReguls
    {
        /// <summary>
        /// Returns the smallest positive number not already used as NoFeuilleTravail by an item in
        /// Items. For example, items numbered 1, 2 and 4 give 3, and an empty list gives 1. Each
        /// candidate is checked with a linear Contains, so the cost grows with the square of the
        /// item count.
        /// </summary>
        public int GetNoFeuilleTravailUnique()
        {
            List<int> aNos = new List<int>();

            for (int i = 0; i <Items.Count; i++)
            {
                aNos.Add(Items[i].NoFeuilleTravail);
            }

            // Counting starts at 1, so 0, the default on a new entry, is never handed out, and
            // items still at 0 block no number.
            for (int i = 1; i < int.MaxValue; i++)
            {
                if (aNos.Contains(i) == false)
                    return i;
            }

            return -1;
        }

        [Serializable()]
        public class FeuilleTravailRegul
        {
            public enum enumTypeFT
            {
                Debiteurs,
                Crediteurs,
                FraisPayesAvance,
                ChequesEnCirculation,
                DepotsEnCirculation,
            };

            /// <summary>
            /// A new entry starts with GenererRegul on and both inversion flags off.
            /// </summary>
            private bool _GenererRegul = true;
            private bool _GenererRegulInverser = false;
            private bool _InverserAnneeSuivante = false;
            public enumTypeFT TypeFT = enumTypeFT.Debiteurs;
            private Regularisations.Regulisation _Regul;
            private Regularisations.Regulisation _RegulPasse;

            private int _NoLigne = 0;
            private int _NoFeuilleTravail = 0;
            private string _Description = "";
            private int _NoRegulLinked = 0;
            private int _NoRegulLinkedPasse = 0;

            public string Description
            {
                get { return _Description; }
                set { _Description = value; }
            }
            public int NoFeuilleTravail
            {
                get { return _NoFeuilleTravail; }
                set { _NoFeuilleTravail = value; }
            }

            public Regularisations.Regulisation Regul
            {
                get { return _Regul; }
                set { _Regul = value; }
            }

            public Regularisations.Regulisation RegulPasse
            {
                get { return _RegulPasse; }
                set { _RegulPasse = value; }
            }

            public int NoLigne
            {
                get { return _NoLigne; }
                set { _NoLigne = value; }
            }

            public int NoRegulLinked
            {
                get { return _NoRegulLinked; }
                set { _NoRegulLinked = value; }
            }

            public int NoRegulLinkedPasse
            {
                get { return _NoRegulLinkedPasse; }
                set { _NoRegulLinkedPasse = value; }
            }

            public bool GenererRegul
            {
                get { return _GenererRegul; }
                set { _GenererRegul = value; }
            }

            public bool GenererRegulInverser
            {
                get { return _GenererRegulInverser; }
                set { _GenererRegulInverser = value; }
            }

            public bool InverserAnneeSuivante
            {
                get { return _InverserAnneeSuivante; }
                set { _InverserAnneeSuivante = value; }
            }

            public Regularisations.Regulisation GetRegul(Chiffrier chiffrier)
            {
                // The first adjustment whose NoRegulLinked equals this entry's number wins; null
                // is returned when none matches.
                int index = chiffrier.Regularisations.Items.FindIndex(obj => (obj.NoRegulLinked == _NoRegulLinked));

                if (index != -1)
                    return chiffrier.Regularisations.Items[index];

                return null;
            }

            /// <summary>
            /// Besides returning the lowest positive NoRegulLinked unused across the Chiffrier's
            /// adjustments, this writes it into the entry's own _NoRegulLinked. For example, used
            /// numbers 1 and 3 make both the result and the entry's number 2.
            /// </summary>
            public int GetNoRegulLinkedUnique(Chiffrier chiffrier)
            {
                List<int> aNos = new List<int>();

                for (int i = 0; i < chiffrier.Regularisations.Items.Count; i++)
                {
                    aNos.Add(chiffrier.Regularisations.Items[i].NoRegulLinked);
                }

                // With no adjustments the search below would also yield 1, so this shortcut gives
                // the same result.
                if (aNos.Count == 0)
                {
                    _NoRegulLinked = 1;
                    return 1;
                }

                for (int i = 1; i < int.MaxValue; i++)
                {
                    if (aNos.Contains(i) == false)
                    {
                        _NoRegulLinked = i;
                        return i;
                    }
                }

                return -1;
            }
        }

        /// <summary>
        /// The entries are a public, serialized list, and numbering is done only by
        /// GetNoFeuilleTravailUnique scanning it.
        /// </summary>
        public List<FeuilleTravailRegul> Items = new List<FeuilleTravailRegul>();
    }
}
