/*
 * Translates old Chiffrier line numbers into new line identifiers and back. The constructor fills
 * three lookup tables from the fixed list in build(): old number to Mapping, new line string to
 * the first Mapping registered for it, and each distinct Mapping to all old numbers that use it.
 * Numbers outside that list fall back to a tenfold rule, so old 12345 becomes "123450" and
 * "123450" becomes 12345 again. A fourth table is filled by callers through RegisterMap and
 * records which ISousLigne each old Chiffrier.Ligne was turned into, so later steps can find it
 * again.
 */
using System;
using System.Collections.Generic;

using ZENBELIO.Data.Chiffrier;

using Client;

namespace ZENBELIO.Tools.Converter
{
    public class ChiffrierMapping
    {
        /// <summary>
        /// Target description for one or more old lines. Because it is a struct, it has value
        /// equality over all its fields. That equality lets mappingLignes group old numbers that
        /// were built by separate l(...) calls with identical arguments.
        /// </summary>
        public struct Mapping
        {
            private string noLigne;
            public string NoLigne
            {
                get { return noLigne; }
                // Null is stored as empty on assignment, but a Mapping whose NoLigne was never
                // assigned keeps the struct default of null.
                set { noLigne = value ?? string.Empty; }
            }

            private string noSousLigne;
            public string NoSousLigne
            {
                get { return noSousLigne; }
                // Only assignments are normalised. Factories that never set NoSousLigne, such as
                // l(int), leave it null rather than empty, and that null takes part in equality.
                set { noSousLigne = value ?? string.Empty; }
            }

            private bool userSousLigne;
            public bool UserSousLigne
            {
                get { return userSousLigne; }
                set { userSousLigne = value; }
            }

            private bool detailsAsSousLignes;

            public bool DetailsAsSousLignes
            {
                get { return detailsAsSousLignes; }
                set { detailsAsSousLignes = value; }
            }
            
            public string NoLigneFallBack
            {
                set { noLigne = value ?? string.Empty; }
                get => null;
            }
            private bool _ConvertIfNotZero;
            public bool ConvertIfNotZero
            {
                get => _ConvertIfNotZero;
                set => _ConvertIfNotZero = value;
            }

            /// <summary>
            /// Lets build() pass a plain int as the target. For example, add(14400, 144100) stores
            /// l(144100): NoLigne "144100", NoSousLigne null, and all flags false.
            /// </summary>
            public static implicit operator Mapping(int noLigne)
            {
                return l(noLigne);
            }

        }
        
        /// <summary>
        /// Old line number to its Mapping. Keys are unique, so registering the same old number
        /// twice in build() throws ArgumentException from Dictionary.Add and aborts construction.
        /// </summary>
        private Dictionary<int, Mapping> lignes;
        /// <summary>
        /// Target NoLigne string to the first Mapping added for it. Later Mappings with the same
        /// NoLigne but other flags are not stored here.
        /// </summary>
        private Dictionary<string, Mapping> mappings;
        /// <summary>
        /// Reverse index from each distinct Mapping value to the old numbers that map to it, in
        /// build() order. For example, l(170300, true) is built three times in build(), but the
        /// copies are equal, so one list collects 17030, 17031, 17040, 17041, 17050 and 17051.
        /// </summary>
        private Dictionary<Mapping, List<int>> mappingLignes;
        /// <summary>
        /// Old Chiffrier lines to the ISousLigne produced for them; filled only through
        /// RegisterMap.
        /// </summary>
        private Dictionary<Chiffrier.Ligne, ISousLigne> _MappedLignes;

        /// <summary>
        /// Factories used by build(). Each sets every flag explicitly, so equal arguments give
        /// equal Mapping values and land under one key in mappingLignes.
        /// </summary>
        private static Mapping l(int noLigne, int noSousLigne)
        {
            return new Mapping { NoLigne = noLigne.ToString(), NoSousLigne = noSousLigne.ToString(), UserSousLigne = false, DetailsAsSousLignes = false, ConvertIfNotZero = false};
        }

        /// <summary>
        /// Same as l(int, int) but with ConvertIfNotZero set, so the result is a different key in
        /// mappingLignes than the plain variant with the same numbers.
        /// </summary>
        private static Mapping lConvertIfNotZero(int noLigne, int noSousLigne)
        {
            return new Mapping { NoLigne = noLigne.ToString(), NoSousLigne = noSousLigne.ToString(), UserSousLigne = false, DetailsAsSousLignes = false, ConvertIfNotZero = true };
        }

        /// <summary>
        /// NoSousLigne is not assigned here and therefore stays null.
        /// </summary>
        private static Mapping l(int noLigne)
        {
            return new Mapping { NoLigne = noLigne.ToString(), UserSousLigne = false, DetailsAsSousLignes = false, ConvertIfNotZero = false };
        }

        private static Mapping lConvertIfNotZero(int noLigne)
        {
            return new Mapping { NoLigne = noLigne.ToString(), UserSousLigne = false, DetailsAsSousLignes = false, ConvertIfNotZero = true};
        }

        private static Mapping l(int noLigne, bool userSousLigne)
        {
            return new Mapping { NoLigne = noLigne.ToString(), UserSousLigne = userSousLigne, DetailsAsSousLignes = false, ConvertIfNotZero = false};
        }

        private static Mapping l(int noLigne, bool userSousLigne, bool detilsAsSousLignes)
        {
            return new Mapping { NoLigne = noLigne.ToString(), UserSousLigne = userSousLigne, DetailsAsSousLignes = detilsAsSousLignes, ConvertIfNotZero = false};
        }

        private static Mapping l(int noLigne, int noLigneFallBack, bool userSousLigne)
        {
            return new Mapping { NoLigne = noLigne.ToString(), NoLigneFallBack = noLigneFallBack.ToString(), UserSousLigne = userSousLigne, DetailsAsSousLignes = false, ConvertIfNotZero = false};
        }

        /// <summary>
        /// One entry per distinct target NoLigne, taken from the first Mapping registered for it.
        /// </summary>
        public IEnumerable<Mapping> Mappings { get { return mappings.Values; } }

        /// <summary>
        /// build() must run after all dictionaries exist, since add writes into three of them.
        /// </summary>
        public ChiffrierMapping()
        {
            lignes = new Dictionary<int, Mapping>();
            mappings = new Dictionary<string, Mapping>();
            mappingLignes = new Dictionary<Mapping, List<int>>();
            _MappedLignes = new Dictionary<Chiffrier.Ligne, ISousLigne>();
            build();
        }

        /// <summary>
        /// Unknown old numbers are not errors: they get the tenfold default, so 12345 yields
        /// NoLigne "123450" with no flags set.
        /// </summary>
        public Mapping GetMapping(int noLigne)
        {
            Mapping value;
            
            if (!lignes.TryGetValue(noLigne, out value))
            {
                return DefaultLigne(noLigne);
            }

            return value;
        }

        /// <summary>
        /// Inverse of GetMapping(int). A target registered in build() returns every old number
        /// grouped under the first Mapping stored for it. Any other string is assumed to follow the
        /// tenfold rule and is divided by 10 with integer division, so "123450" gives 12345 and
        /// "123455" also gives 12345. A non-numeric unknown string makes int.Parse throw
        /// FormatException.
        /// </summary>
        public IEnumerable<int> GetLignes(string noLigne)
        {
            Mapping value;
            if (!mappings.TryGetValue(noLigne, out value))
            {
                return new List<int> { int.Parse(noLigne) / 10 };
            }
            return getLignesList(mappings[noLigne]);
        }

        public Mapping GetMapping(String noLigne)
        {
            Mapping value;

            if (!mappings.TryGetValue(noLigne, out value))
            {
                // Unknown targets come back with the string as given, NoSousLigne null and
                // ConvertIfNotZero false. Unlike GetMapping(int), no arithmetic is applied.
                return new Mapping { NoLigne = noLigne, UserSousLigne = false, DetailsAsSousLignes = false };
            }

            return value;
        }

        /// <summary>
        /// Records which ISousLigne an old line became. Only the first registration for a given
        /// line is kept, and later calls for the same line are silently ignored.
        /// </summary>
        public void RegisterMap(Chiffrier.Ligne _LigneOld, ISousLigne _SousLigne)
        {
            if (_LigneOld == null) { throw new ArgumentNullException("_LigneOld"); }

            if (_SousLigne == null) { throw new ArgumentNullException("_SousLigne"); }

            if (!_MappedLignes.ContainsKey(_LigneOld))
            {
                _MappedLignes.Add(_LigneOld, _SousLigne);
            }
        }

        /// <summary>
        /// The out value is null whenever the result is false.
        /// </summary>
        public bool TryGetMappedLigne(Chiffrier.Ligne _LigneOld, out ISousLigne _SousLigne)
        {
            // A null _LigneOld is not checked here; the dictionary lookup itself throws
            // ArgumentNullException.
            if (_MappedLignes.ContainsKey(_LigneOld))
            {
                _SousLigne = _MappedLignes[_LigneOld];
                return true;
            }
            else
            {
                _SousLigne = null;
                return false;
            }
        }

        /// <summary>
        /// Fixed table of old-to-new correspondences. Most targets are the old number times ten,
        /// and groups of old lines often collapse into one target with UserSousLigne set. Every old
        /// number in this list must be unique, because lignes rejects duplicates.
        /// </summary>
        private void build()
        {
            add(10100, l(101000, true));
            add(new[] { 10110, 10120, 10130, 10140, 10150, 10160, 10170, 10180, 10190, 10200, 10210, 10220, 10230 }, l(101100, true));
            add(new[] { 10240, 10250, 10260, 10270, 10280 }, l(102600, true));
            add(new[] { 11010, 11020, 11030 }, l(110100, true));
            add(new[] { 11510, 11520, 11530, 11540 }, l(115100, true));
            add(new[] { 11810, 11820 }, l(118100, true));
            add(new[] { 11840, 11850 }, l(118400, true));
            add(new[] { 12340, 12350 }, l(123400, true));
            add(new[] { 12550, 12560, 12570, 12580 }, l(125500, true));
            add(new[] { 12600, 12610 }, l(126000, true));
            add(new[] { 13010, 13020, 13030, 13040, 13050, 13060 }, l(130100, true));
            add(new[] { 13720, 13740, 13760 }, l(137200, true));
            add(14020, l(140200, true, true));
            add(14040, l(140400, true, true));
            add(14060, l(140600, true, true));
            add(14080, l(140800, true, true));
            add(14150, l(141500, true, false));
            add(14200, l(142000, true, false));
            add(14210, l(142100, true, false));
            add(14240, l(142400, true, false));
            add(14250, l(142500, true, false));
            add(14300, l(143000, true, false));
            add(14350, l(143500, true, false));
            add(14400, 144100);
            add(new[] { 14550, 14560, 14570, 14580, 14590, 14600, 14610 }, l(145500, true));
            add(15020, l(150200, true, true));
            add(new[] { 15110, 15120 }, l(151100, true));
            add(15130, l(151300, true));
            add(new[] { 15210, 15220 }, l(152100, true));
            add(15240, l(152400, true));
            add(new[] { 15520, 15530, 15540 }, l(155200, true));
            add(new[] { 15550, 15560 }, l(155500, true));
            add(new[] { 15620, 15630 }, l(156200, true));
            add(new[] { 15680, 15690, 15692, 15694, 15696, 15698 }, l(156800, true));
            add(new[] { 15700, 15710 }, l(157000, true));
            add(new[] { 15720, 15725, 15730 }, l(157200, true));
            add(new[] { 15800, 15810 }, l(158000, true));
            add(new[] { 16510, 16511 }, 165100);
            add(new[] { 16530, 16531 }, l(165300, true));
            add(new[] { 17010, 17011 }, 170100);
            add(new[] { 17020, 17021 }, 170200);
            add(new[] { 17030, 17031 }, l(170300, true));
            add(new[] { 17040, 17041 }, l(170300, true));
            add(new[] { 17050, 17051 }, l(170300, true));
            // Each i and its successor share the target i*10 via the implicit int conversion; for
            // example, 17520 and 17521 both map to "175200".
            foreach (var i in new[] { 17520, 17530, 17550, 17570, 17590, 17610, 17615, 17630, 17650, 17670, 17690, 17695, 17700, 17710, 17730, 17750, 17770, 17775, 17790 })
            {
                add(new[] { i, i + 1 }, i * 10);
            }
            add(new[] { 17830, 17831 }, l(178300, true));
            add(17835, l(178350, true, true));
            foreach (var i in new[] { 17860, 17870, 17880, 17890 })
            {
                add(new[] { i, i + 1 }, i * 10);
            }
            foreach (var i in new[] { 18510, 18530, 18550 })
            {
                add(new[] { i, i + 1 }, i * 10);
            }
            add(new[] { 18570, 18571 }, l(185700, true));
            foreach (var i in new[] { 18574, 18576 })
            {
                add(new[] { i, i + 1 }, i * 10);
            }
            foreach (var i in new[] { 18810, 18830 })
            {
                add(new[] { i, i + 1 }, i * 10);
            }
            add(new[] { 20010, 20030 }, l(200100, true));
            add(new[] { 20100, 20110 }, l(201000, true));
            add(new[] { 20210, 20220 }, l(202000, true));
            add(20200, 203000);
            add(new[] { 20510, 20520 }, l(205100, true));
            add(new[] { 20530, 20540 }, l(205300, true));
            add(new[] { 21150, 21200 }, l(211500, true));
            add(new[] { 21890, 21900 }, l(218900, true));
            add(new[] { 21910, 21920, 21930 }, l(219100, true));
            add(new[] { 21940, 21950, 21960, 21970, 21980 }, l(219400, true));
            add(new[] { 22200, 22210 }, l(222000, true));
            add(new[] { 23050, 23060 }, l(230500, true));
            add(24300, l(243000, true));
            add(new[] { 24510, 24520, 24530 }, l(245100, true));
            add(new[] { 25020, 25040, 25060, 25080, 25100, 25120, 25140, 25160, 25180, 25200, 25220, 25240, 25260, 25280, 25300, 25320 }, l(250200, true));
            add(new[] { 26000, 26020, 26040, 26060, 26080, 26100, 26120, 26140, 26160, 26180 }, l(260000, true));
            add(new[] { 27500, 27520, 27540, 27560, 27580 }, l(275000, true));
            add(new[] { 27600, 27620, 27640, 27660, 27680 }, l(276000, true));
            add(new[] { 27800, 27820, 27840, 27860, 27880 }, l(278600, true));
            add(new[] { 28000, 28020, 28040, 28060 }, l(280000, true));
            add(new[] { 28200, 28220, 28240, 28260, 28280 }, l(282000, true));
            add(new[] { 28400, 28420 }, l(284000, true));
            add(new[] { 28440 }, l(284100, true));
            add(new[] { 28600, 28620, 28640 }, l(286000, true));
            add(28660, l(286600, true));
            add(32700, l(327000, true));
            add(new[] { 33350, 33400 }, l(333500, true));
            add(new[] { 34400, 34500 }, l(344000, true));
            add(40050, l(400500, true));
            add(new[] { 41830, 41840, 41850, 41860 }, l(418300, true));
            add(new[] { 46360, 46380, 46400, 46420, 46440, 46460, 46480, 46500, 46520 }, l(463600, true));
            // Same target as the tenfold rule, but with ConvertIfNotZero set, which makes it a
            // separate Mapping value from l(468000).
            add(new[] { 46800 }, lConvertIfNotZero(468000));
            add(new[] { 46850 }, lConvertIfNotZero(468500));
            add(new[] { 50200, 50220, 50240, 50260, 50280, 50300, 50320, 50340, 50360, 50380, 50400, 50420, 50440, 50460, 50480 }, l(502000, true));
            add(52260, l(522600, true));
            add(new[] { 52600, 52620, 52640, 52680, 52700, 52720, 52740, 52760, 52780, 52800, 52820, 52840, 52860, 52880 }, l(526000, true));
            add(53160, l(531600, true));
            add(new[] { 53360, 53380, 53400 }, l(533600, true));
            add(53660, l(536600, true));
            add(53980, l(539800, true));
            add(new[] { 54220, 54240, 54260 }, l(542200, true));
            add(54360, l(543600, true));
            add(54600, l(546000, true));
            add(54760, l(547600, true));
            add(new[] { 54880, 54900, 54920 }, l(548800, true));
            add(55180, l(551800, true));
            add(new[] { 55260, 55340, 55360 }, l(554000, true));
            add(57080, l(570800, true));
            add(57660, l(576600, true));
            add(new[] { 58020, 58120 }, l(581100, true));
            add(new[] { 60020, 60040, 60060, 60080, 60100, 60120, 60140, 60160, 60180, 60200, 60202, 60204, 60208, 60206, 60210 }, l(600200, true));
            add(new[] { 60260, 60280, 60300 }, l(602600, true));
            add(new[] { 61100, 61120, 61140, 61160, 61180, 61200, 61220, 61240, 61260, 61280, 61290, 61300, 61310, 61320, 61330 }, l(611000, true));
            add(62120, l(621200, true));
            add(new[] { 62460, 62480, 62500, 62520, 62540, 62560, 62580, 62600, 62620 }, l(624600, true));
            add(new[] { 70120, 70140, 70160, 70180, 70200, 70220, 70240, 70260, 70280 }, l(701200, true));
            add(70820, l(708200, true));
            add(71300, l(713100, false));
            add(71220, l(712200, true));
            add(new[] { 72300, 72350 }, l(723000, true));
            add(new[] { 72950, 73000 }, l(729500, true));
            add(new[] { 73050, 73100, 73150, 73200 }, l(730500, true));
            add(76800, l(768000, true));
            add(77500, l(775000, true));
            add(new[] { 79525, 79550 }, l(795250, true));
            add(new[] { 79700, 79725 }, l(797000, true));
            add(new[] { 80020, 80050, 80100 }, l(800200, true));
            add(new[] { 80150, 80200, 80250, 80300, 80350, 80400, 80450, 80500, 80550, 80600, 80650, 80700 }, l(801500, true));
            add(new[] { 82700, 82750, 82800, 82850, 82900 }, l(827000, true));
            add(new[] { 84100, 84200, 84300, 84400, 84500, 84600, 84700, 84800, 84900, 85000, 85100, 85200, 85300, 85400, 85500 }, l(841000, true));
            add(new[] { 86000, 86001, 86050, 86051, 86100, 86101, 86150, 86151, 86200, 86201, 86250, 86251, 86300, 86301, 86350, 86351, 86400, 86401, 86450, 86451, 86500, 86501, 86550, 86551, 86600, 86601, 86650, 86651, 86700, 86701 }, l(860000, true));
            foreach (var i in new[] {86750, 86800, 86850, 86860, 86900, 86950} )
            {
                add(new[] { i, i + 1 }, i * 10);
            }
            add(new[] { 87000, 87001 }, l(870000, true));
            add(90065, l(900650, true));
            add(330500, l(338100, true));
        }

        /// <summary>
        /// Registers one old number in all three tables. lignes.Add runs first, so a duplicate old
        /// number throws before the reverse list or mappings are touched.
        /// </summary>
        private void add(int ligne, Mapping l)
        {
            lignes.Add(ligne, l);
            getLignesList(l).Add(ligne);
            // Keeps the first Mapping for each target string; registering l(170300, true) again
            // leaves the existing entry in place.
            if (!mappings.ContainsKey(l.NoLigne))
            {
                mappings.Add(l.NoLigne, l);
            }
        }

        private void add(IEnumerable<int> ligneList, Mapping l)
        {
            foreach (var i in ligneList)
            {
                add(i, l);
            }
        }

        /// <summary>
        /// Returns the live list for a Mapping, creating and storing an empty one on first request,
        /// so add can append to it directly.
        /// </summary>
        private List<int> getLignesList(Mapping mapping)
        {
            List<int> list;

            if (!mappingLignes.TryGetValue(mapping, out list))
            {
                mappingLignes.Add(mapping, list = new List<int>());
            }

            return list;
        }

        /// <summary>
        /// Tenfold default used when an old number is not in the table; GetLignes(string) reverses
        /// it with a division by 10.
        /// </summary>
        private Mapping DefaultLigne(int noLigneOld)
        {
            return l(noLigneOld * 10);
        }
    }
}
