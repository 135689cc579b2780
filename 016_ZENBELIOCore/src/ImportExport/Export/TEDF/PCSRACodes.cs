/*
 * Translates TEDF codes into PCSRA codes through a fixed string-to-string table that the static
 * constructor builds once. GetPCSRA looks up a code and returns the mapped code, or "0" when the
 * code is not in the table. Nothing outside the static constructor writes to the table, so after
 * type initialization it is only read.
 */
using ZENBELIO.Data.Types;
using System;
using System.Collections.Specialized;

namespace ZENBELIO.Core.ImportExport.Export.TEDF
{
	/// <summary>
	/// Static, with no state apart from the table, so callers use GetPCSRA directly without
	/// creating an instance.
	/// </summary>
	public static class PCSRACodes
	{
        #region Champs

        /// <summary>
        /// Keys are TEDF codes and values are PCSRA codes, both kept as strings. StringDictionary
        /// stores keys lower-cased and compares them case-insensitively, which has no effect on
        /// these digit and comma keys.
        /// </summary>
        private static StringDictionary _Equivalences;
        #endregion

        #region Constructeurs

		/// <summary>
		/// Constructeur
		/// </summary>
        static PCSRACodes() {
            // Runs once, before the first use of the class. StringDictionary.Add throws
            // ArgumentException on a key that is already present. That would make the type
            // initializer fail, and every later call to GetPCSRA would then throw
            // TypeInitializationException. A new entry must therefore use a key not listed
            // anywhere below, whereas a repeated value is allowed.
            _Equivalences = new StringDictionary();
            
            // Entries are not in strict key order (for example, 6321 comes before 6311 and 7011
            // comes last). Order does not matter, because lookups go through the dictionary by
            // key, not by position.
            _Equivalences.Add("1111", "20");
            _Equivalences.Add("1112", "21");
            _Equivalences.Add("1113", "58");
            _Equivalences.Add("1114", "19");
            _Equivalences.Add("1115", "18");
            _Equivalences.Add("1121", "50");
            _Equivalences.Add("1122", "47");
            _Equivalences.Add("1123", "48");
            _Equivalences.Add("1124", "270");
            _Equivalences.Add("1125", "7");
            _Equivalences.Add("1126", "49");
            _Equivalences.Add("1127", "55");
            _Equivalences.Add("1128", "37");
            _Equivalences.Add("1129", "36");
            _Equivalences.Add("1141", "57");
            _Equivalences.Add("1142", "12");
            _Equivalences.Add("1143", "10");
            _Equivalences.Add("1144", "40");
            _Equivalences.Add("1145", "42");
            _Equivalences.Add("1151", "6");
            _Equivalences.Add("1152", "8");
            _Equivalences.Add("1153", "14");
            _Equivalences.Add("1154", "44");
            _Equivalences.Add("1155", "38");
            _Equivalences.Add("1156", "54");
            _Equivalences.Add("1201", "15");
            _Equivalences.Add("1210", "264");
            _Equivalences.Add("1221", "24");
            _Equivalences.Add("1231", "267");
            _Equivalences.Add("1232", "43");
            _Equivalences.Add("1251", "30");
            _Equivalences.Add("1310", "1");
            _Equivalences.Add("1320", "5");
            _Equivalences.Add("2111", "64");
            _Equivalences.Add("2112", "67");
            _Equivalences.Add("2120", "68");
            _Equivalences.Add("2131", "73");
            _Equivalences.Add("2132", "75");
            _Equivalences.Add("2140", "71");
            _Equivalences.Add("2151", "83");
            _Equivalences.Add("2152", "88");
            _Equivalences.Add("2191", "74");
            _Equivalences.Add("2192", "65");
            _Equivalences.Add("2193", "66");
            _Equivalences.Add("2194", "70");
            _Equivalences.Add("2211", "60");
            _Equivalences.Add("2212", "61");
            _Equivalences.Add("2221", "72");
            _Equivalences.Add("2222", "92");
            _Equivalences.Add("2223", "95");
            _Equivalences.Add("2224", "97");
            _Equivalences.Add("2225", "96");
            _Equivalences.Add("2240", "140");
            _Equivalences.Add("2310", "131");
            _Equivalences.Add("2320", "100");
            _Equivalences.Add("2330", "269");
            _Equivalences.Add("2410", "500");
            _Equivalences.Add("2430", "141");
            _Equivalences.Add("3000", "143");
            _Equivalences.Add("3010", "51");
            _Equivalences.Add("3110", "171");
            _Equivalences.Add("3120", "201");
            _Equivalences.Add("3131", "184");
            _Equivalences.Add("3132", "235");
            _Equivalences.Add("3210", "165");
            _Equivalences.Add("3221", "151");
            _Equivalences.Add("3222", "166");
            _Equivalences.Add("3223", "170");
            _Equivalences.Add("3311", "305");
            _Equivalences.Add("3312", "203");
            _Equivalences.Add("3410", "161");
            _Equivalences.Add("3420", "194");
            _Equivalences.Add("3510", "218");
            _Equivalences.Add("3521", "4");
            _Equivalences.Add("3522", "232");
            _Equivalences.Add("3523", "210");
            _Equivalences.Add("3531", "223");
            _Equivalences.Add("3532", "22");
            _Equivalences.Add("3533", "23");
            _Equivalences.Add("3540", "41");
            _Equivalences.Add("3610", "192");
            _Equivalences.Add("3621", "175");
            _Equivalences.Add("3622", "234");
            _Equivalences.Add("3630", "221");
            _Equivalences.Add("3640", "202");
            _Equivalences.Add("3650", "185");
            _Equivalences.Add("3710", "176");
            _Equivalences.Add("3721", "191");
            _Equivalences.Add("3722", "236");
            _Equivalences.Add("3731", "207");
            _Equivalences.Add("3732", "237");
            _Equivalences.Add("3811", "162");
            _Equivalences.Add("3812", "268");
            _Equivalences.Add("3820", "169");
            _Equivalences.Add("3830", "197");
            _Equivalences.Add("3840", "187");
            _Equivalences.Add("3850", "190");
            _Equivalences.Add("3860", "183");
            _Equivalences.Add("3871", "150");
            _Equivalences.Add("3872", "147");
            _Equivalences.Add("3873", "148");
            _Equivalences.Add("3880", "193");
            _Equivalences.Add("3980", "214");
            _Equivalences.Add("3990", "239");
            _Equivalences.Add("4000", "727");
            _Equivalences.Add("4010", "359");
            _Equivalences.Add("4110", "319");
            _Equivalences.Add("4121", "723");
            // The mapping is many-to-one: 4121 and 4122 both give 723, and 4000, 4124 and 4125 all
            // give 727. Likewise 7004, 7451, 7452, 7772 and 7780 all give 15390, so a PCSRA code
            // cannot be turned back into a single TEDF code.
            _Equivalences.Add("4122", "723");
            _Equivalences.Add("4123", "719");
            _Equivalences.Add("4124", "727");
            _Equivalences.Add("4125", "727");
            _Equivalences.Add("4126", "726");
            _Equivalences.Add("4127", "725");
            _Equivalences.Add("4128", "724");
            _Equivalences.Add("4210", "721");
            _Equivalences.Add("4220", "722");
            _Equivalences.Add("4230", "720");
            _Equivalences.Add("4240", "704");
            _Equivalences.Add("4250", "705");
            _Equivalences.Add("4311", "740");
            _Equivalences.Add("4312", "735");
            _Equivalences.Add("4320", "354");
            _Equivalences.Add("4411", "345");
            _Equivalences.Add("4421", "345");
            _Equivalences.Add("4431", "346");
            _Equivalences.Add("4501", "366");
            _Equivalences.Add("4511", "377");
            _Equivalences.Add("4512", "378");
            _Equivalences.Add("4521", "332");
            _Equivalences.Add("4522", "333");
            _Equivalences.Add("4531", "342");
            _Equivalences.Add("4532", "334");
            _Equivalences.Add("4541", "371");
            _Equivalences.Add("4542", "373");
            _Equivalences.Add("4543", "372");
            _Equivalences.Add("4551", "338");
            _Equivalences.Add("4552", "341");
            _Equivalences.Add("4561", "343");
            _Equivalences.Add("4562", "344");
            _Equivalences.Add("4563", "363");
            _Equivalences.Add("4564", "360");
            _Equivalences.Add("4565", "374");
            _Equivalences.Add("4610", "316");
            _Equivalences.Add("4620", "15103");
            _Equivalences.Add("4700", "356");
            _Equivalences.Add("4710", "356");
            _Equivalences.Add("4810", "350");
            _Equivalences.Add("4821", "352");
            _Equivalences.Add("4822", "353");
            _Equivalences.Add("4823", "357");
            _Equivalences.Add("4830", "238");
            _Equivalences.Add("4840", "358");
            _Equivalences.Add("4850", "355");
            _Equivalences.Add("4860", "370");
            _Equivalences.Add("4910", "142");
            _Equivalences.Add("5110", "130");
            _Equivalences.Add("5120", "138");
            _Equivalences.Add("5130", "15100");
            _Equivalences.Add("5200", "15101");
            _Equivalences.Add("6002", "9600");
            _Equivalences.Add("6003", "46");
            _Equivalences.Add("6101", "999999");
            _Equivalences.Add("6102", "15306");
            _Equivalences.Add("6310", "468");
            _Equivalences.Add("6321", "407");
            _Equivalences.Add("6311", "579");
            _Equivalences.Add("6312", "582");
            _Equivalences.Add("6330", "846");
            _Equivalences.Add("6391", "469");
            _Equivalences.Add("6393", "473");
            _Equivalences.Add("6394", "479");
            _Equivalences.Add("6392", "9545");
            _Equivalences.Add("6399", "9540");
            _Equivalences.Add("6411", "9614");
            _Equivalences.Add("6412", "9660");
            _Equivalences.Add("6419", "9613");
            _Equivalences.Add("6420", "9601");
            _Equivalences.Add("6430", "9610");
            _Equivalences.Add("6501", "9574");
            _Equivalences.Add("6502", "9575");
            _Equivalences.Add("6505", "9605");
            _Equivalences.Add("6506", "9607");
            _Equivalences.Add("6508", "9612");
            _Equivalences.Add("6509", "9539");
            _Equivalences.Add("6510", "9605");
            _Equivalences.Add("6610", "9600");
            _Equivalences.Add("7002", "9897");
            _Equivalences.Add("7003", "9827");
            _Equivalences.Add("7004", "15390");
            _Equivalences.Add("7005", "15091");
            // Keys containing commas are matched as whole strings, because GetPCSRA does not split
            // them. So "7005,3,1" yields 15090, while both plain "7005" and "7005,3,2" yield
            // 15091, and a caller must build the exact composite text to reach these entries.
            _Equivalences.Add("7005,3,1", "15090");
            _Equivalences.Add("7005,3,2", "15091");
            _Equivalences.Add("7006", "15091");
            _Equivalences.Add("7110", "9666");
            _Equivalences.Add("7120", "9661");
            _Equivalences.Add("7130", "9662");
            _Equivalences.Add("7140", "9663");
            _Equivalences.Add("7150", "9822");
            _Equivalences.Add("7201", "9798");
            _Equivalences.Add("7211", "9830");
            _Equivalences.Add("7219", "9714");
            _Equivalences.Add("7221", "9713");
            _Equivalences.Add("7228", "15201");
            _Equivalences.Add("7301", "9798");
            _Equivalences.Add("7310", "9764");
            _Equivalences.Add("7451", "15390");
            _Equivalences.Add("7452", "15390");
            _Equivalences.Add("7455", "9662");
            _Equivalences.Add("7510", "9802");
            _Equivalences.Add("7520", "9799");
            _Equivalences.Add("7611", "9816");
            _Equivalences.Add("7612", "9816");
            _Equivalences.Add("7620", "9815");
            _Equivalences.Add("7701", "15202");
            _Equivalences.Add("7710", "9801");
            _Equivalences.Add("7761", "9665");
            _Equivalences.Add("7772", "15390");
            _Equivalences.Add("7780", "15390");
            // Added last and out of numeric order; like every key here, it must stay unique across
            // the whole table or type initialization fails.
            _Equivalences.Add("7011", "15300");
        }
        #endregion

        #region Méthodes

        /// <summary>
        /// The lookup is exact on the string passed in, so a code with surrounding spaces or
        /// another format, such as "01111" instead of "1111", is not found. A null argument makes
        /// ContainsKey throw ArgumentNullException rather than return "0".
        /// </summary>
        public static String GetPCSRA(String _TEDF) {
            // The key is tested before indexing because the StringDictionary indexer returns null
            // for a missing key instead of throwing; testing first lets the method return "0"
            // instead of null.
            if (_Equivalences.ContainsKey(_TEDF))
            {
                return _Equivalences[_TEDF];
            }
            // No value in the table is "0", so this result always means the code was not found,
            // and callers can compare against "0" to detect an unknown code as long as no entry is
            // added that maps to "0".
            return "0";
        }
        #endregion
    }
}
