/*
 * Parses a text list of ligne numbers and section references and resolves it against a chiffrier.
 * The text is split into items on commas. Each item is split on '/': the first piece includes and
 * every later piece excludes. A piece can be a range "a-b", and a leading 's' (in any case) makes
 * it target sections instead of lignes. Parts are ordered so that inclusions come before
 * exclusions, which then subtract from what was included. A list made only of exclusions starts
 * from every ligne. Implicit conversions to and from string use the trimmed, comma-joined text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Data.Chiffrier
{
    public class ListeLignes
    {
        /// <summary>
        /// One parsed piece. From and To are equal when it is not a range, and both must be
        /// non-empty.
        /// </summary>
        private class Part
        {
            private readonly string _from;
            private readonly string _to;
            private readonly TargetTypes _targetType;
            private readonly bool _excludes;

            public string From { get { return _from; } }
            public string To { get { return _to; } }
            public TargetTypes TargetType { get { return _targetType; } }
            public bool Excludes { get { return _excludes; } }
            /// <summary>
            /// The comparison is ordinal on the raw text, so "5-5" is not treated as a range.
            /// </summary>
            public bool IsRange { get { return !string.Equals(_from, _to); } }

            public Part(string from, string to, TargetTypes targetType, bool excludes)
            {
                if (string.IsNullOrEmpty(_from = from))
                    throw new ArgumentNullException("from");
                if (string.IsNullOrEmpty(_to = to))
                    throw new ArgumentNullException("to");
                _targetType = targetType;
                _excludes = excludes;
            }
        }

        private enum TargetTypes { Row, Section };

        private const string PartsJoin = ", ";
        private const string SectionIdentifier = "s";
        private static readonly char[] PartsSeparators = new[] { ',' };
        private static readonly char[] ExcludesSeparators = new[] { '/' };
        private static readonly char[] RangeSeparators = new[] { '-' };

        private readonly string _stringRepresentation;
        private readonly IEnumerable<Part> _parts;
        /// <summary>
        /// A null string becomes empty, and its single empty item later yields no part at all.
        /// </summary>
        public ListeLignes(string liste) : this((liste ?? string.Empty).Split(PartsSeparators)) { }

        public ListeLignes(params string[] liste)
        {
            // Nulls are dropped and every entry is split again on commas and trimmed, so ["100,
            // 200-300/250"] becomes "100" and "200-300/250".
            liste = liste.Where(p => p != null).SelectMany(l => l.Split(PartsSeparators)).Select(p => p.Trim()).ToArray();
            _stringRepresentation = string.Join(PartsJoin, liste);
            // This is a deferred LINQ query, so the parts are rebuilt on each enumeration. OrderBy
            // is stable, so "200-300/250" stays as "include 200 to 300" followed by "exclude 250".
            _parts = liste.SelectMany(p => BuildParts(p)).Where(p => p != null).OrderBy(p => p.Excludes ? 1 : 0);
        }

        /// <summary>
        /// The lookup goes through the chiffrier and matches the ligne number exactly.
        /// </summary>
        public bool IsIncluded(string noLigne, IChiffrier chiffrier)
        {
            return GetMatchingLignes(chiffrier).Any(l => string.Equals(noLigne, l.NoLigne));
        }

        //<summary>
        //Vérifie si le noLigne est avec le range de la liste des lignes
        //Retourne un boolean
        //</summary>
        public bool IsNoLigneInRange(string noLigne)
        {
            // Works without a chiffrier. Range parts are compared numerically, single parts by
            // exact text, and the section/row distinction is ignored. Any matching exclusion
            // returns false at once. With "200-300/250", "250" first matches the range, then the
            // exclusion, so the result is false. "260" gives true.
            int debutRange, finRange, noLigneInt;
            Boolean isIncluded = false;
            //Si l'item est juste exclu, on retourne false
            if (_parts.All(p => p.Excludes))
                return false;

            foreach (var part in _parts)
            {
                if (part.IsRange)
                {
                    try
                    {
                        debutRange = Convert.ToInt32(part.From);
                        finRange = Convert.ToInt32(part.To);
                        // A noLigne that is not numeric also lands in the FormatException handler,
                        // so that range is skipped.
                        noLigneInt = Convert.ToInt32(noLigne);

                        if (noLigneInt >= debutRange && noLigneInt <= finRange)
                        {
                            if (part.Excludes)
                                return false;

                            isIncluded = true;
                        }
                    }
                    catch (FormatException)
                    {
                        Console.WriteLine("part.From or part.To is not a sequence of digits");
                    }
                    catch (OverflowException)
                    {
                        Console.WriteLine("part.From or part.To cannot fit in an Int32.");
                    }
                }
                else
                {
                    if (part.From.Equals(noLigne))
                    {
                        if (part.Excludes)
                            return false;

                        isIncluded = true;
                    }
                }
            }

            return isIncluded;
        }

        /// <summary>
        /// For each part, gathers its lignes and then adds or removes them. A null chiffrier gives
        /// an empty result. Duplicates from overlapping inclusions are removed by Distinct at the
        /// end.
        /// </summary>
        public IEnumerable<ILigne> GetMatchingLignes(IChiffrier chiffrier)
        {
            var matchingLignes = new List<ILigne>();
            if (chiffrier == null)
                return matchingLignes;

            // Si de base c'est juste une liste d'items a exclure, on commence avec tout dedans
            // et on retire les items au fur et a mesure
            if (_parts.All(p => p.Excludes))
            {
                matchingLignes.AddRange(chiffrier.Lignes);
            }

            foreach (var part in _parts)
            {
                var partMatchingLignes = new List<ILigne>();

                if (part.IsRange)
                {
                    var started = false;
                    var ended = false;

                    // Sections are walked in enumeration order. The range starts at the first
                    // section whose number compares >= From and stops at the first one > To. The
                    // comparison is on strings, so "10" sorts before "2".
                    if (part.TargetType == TargetTypes.Section)
                    {
                        var secEn = chiffrier.Sections.GetEnumerator();
                        while (!ended && secEn.MoveNext())
                        {
                            if (!started && !(started = string.Compare(secEn.Current.NoLigne, part.From) >= 0))
                                continue;
                            if (!(ended = string.Compare(secEn.Current.NoLigne, part.To) > 0))
                                partMatchingLignes.AddRange(secEn.Current.Lignes);
                        }
                    }
                    else
                    {
                        // Adds a section's lignes from From to To, and marks the range started and ended.
                        void ScanLignes(ISection scanned)
                        {
                            var ligEn = scanned.Lignes.GetEnumerator();
                            while (!ended && ligEn.MoveNext())
                            {
                                if (!started && !(started = string.Compare(ligEn.Current.NoLigne, part.From) >= 0))
                                    continue;
                                if (!(ended = string.Compare(ligEn.Current.NoLigne, part.To) > 0))
                                    partMatchingLignes.Add(ligEn.Current);
                            }
                        }

                        // The walk keeps one section behind. The previous section is scanned only
                        // once the range has started, or when the current section's number is past
                        // From, meaning the range may begin inside the previous one. With only one
                        // section, the loop is skipped and that section is scanned below.
                        var secEn = chiffrier.Sections.GetEnumerator();
                        if (secEn.MoveNext())
                        {
                            var section = secEn.Current;
                            while (!ended && secEn.MoveNext())
                            {
                                if (started || string.Compare(secEn.Current.NoLigne, part.From) > 0)
                                    ScanLignes(section);
                                // The previous section is kept for the next pass; the last
                                // section's lignes are scanned after this loop.
                                section = secEn.Current;

                                // On fait ca en dernier parce que parfois on saute directement a une section plus loin,
                                // mais tout de même pertinente parce qu'on a parfois acces a la propriete Lignes plus bas
                                ended = string.Compare(secEn.Current.NoLigne, part.To) > 0;
                            }
                            if (!ended)
                                ScanLignes(section);
                        }
                    }
                }
                else
                {
                    // A single section reference brings in all of its lignes. An unknown number
                    // adds nothing.
                    if (part.TargetType == TargetTypes.Section)
                    {
                        ISection section;
                        if (chiffrier.Sections.TryGetValue(part.From, out section))
                        {
                            partMatchingLignes.AddRange(section.Lignes);
                        }
                    }
                    else
                    {
                        ILigne ligne;
                        if (chiffrier.Lignes.TryGetValue(part.From, out ligne))
                        {
                            partMatchingLignes.Add(ligne);
                        }
                    }
                }

                if (part.Excludes)
                {
                    // Exclusions remove by equality with the lignes gathered for this part.
                    // Because of the ordering, they run after every inclusion.
                    matchingLignes.RemoveAll(partMatchingLignes.Contains);
                }
                else
                {
                    matchingLignes.AddRange(partMatchingLignes);
                }
            }

            return matchingLignes.Distinct();
        }

        /// <summary>
        /// Only section parts contribute here; row parts are skipped. Ranges use the same
        /// string-ordered walk as GetMatchingLignes.
        /// </summary>
        public IEnumerable<ZENBELIO.Data.Chiffrier.ISection> GetMatchingSections(IChiffrier chiffrier)
        {
            var ret = new List<ISection>();
            foreach (var part in _parts)
            {
                if (part.TargetType == TargetTypes.Section)
                {
                    if (part.IsRange)
                    {
                        var started = false;
                        var ended = false;
                        var secEn = chiffrier.Sections.GetEnumerator();
                        while (!ended && secEn.MoveNext())
                        {
                            if (!started && !(started = string.Compare(secEn.Current.NoLigne, part.From) >= 0))
                                continue;
                            if (!(ended = string.Compare(secEn.Current.NoLigne, part.To) > 0))
                                ret.Add(secEn.Current);
                        }
                    }
                    else
                    {
                        ISection section;
                        if (chiffrier.Sections.TryGetValue(part.From, out section))
                        {
                            ret.Add(section);
                        }
                    }
                }
            }
            return ret;
        }

        private static IEnumerable<Part> BuildParts(string listePart)
        {
            // For example, "100-200/150" gives an including part "100-200" and an excluding part
            // "150".
            return listePart.Split(ExcludesSeparators).Select((s, i) => BuildSinglePart(s.Trim(), i > 0));
        }

        private static Part BuildSinglePart(string part, bool excludes)
        {
            // An empty piece, such as one from ",," or a trailing '/', becomes null and is
            // filtered out by the constructor.
            if (string.IsNullOrEmpty(part))
                return null;

            // The 's' is removed from the first bound only, so "s100-200" gives From "100" and To
            // "200". Only the first two pieces split on '-' are used.
            var targetType = part.ToLower().StartsWith(SectionIdentifier) ? TargetTypes.Section : TargetTypes.Row;
            var rangeParts = part.Split(RangeSeparators);
            return new Part(
                targetType == TargetTypes.Section ? rangeParts[0].Substring(1) : rangeParts[0],
                rangeParts.Length > 1 ? rangeParts[1] : targetType == TargetTypes.Section ? rangeParts[0].Substring(1) : rangeParts[0],
                targetType, excludes);
        }

        public static implicit operator ListeLignes(string liste)
        {
            return new ListeLignes(liste);
        }

        /// <summary>
        /// This returns the normalised text saved by the constructor. A null ListeLignes throws
        /// NullReferenceException here.
        /// </summary>
        public static implicit operator string(ListeLignes liste)
        {
            return liste._stringRepresentation;
        }
    }
}
