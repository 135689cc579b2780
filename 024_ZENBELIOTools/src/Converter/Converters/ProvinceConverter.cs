/*
 * Guesses a Canadian province from free text by its uppercased first letter, with extra letter
 * checks for names starting with N. Null, empty and unrecognised input all give QUEBEC.
 */
using ZENBELIO.Data.Coordonnees.Adresses;
using System;
using System.Linq;

namespace ZENBELIO.Tools.Converter.Converters {
    public static class ProvinceConverter {
        public static Provinces_Canadienne ToProvince(string province) {
            if(!string.IsNullOrEmpty(province)) {
                // Examples: "Ontario" and "on" both give ONTARIO, and "BC" and
                // "Colombie-Britannique" both give COLOMBIE_BRITANNIQUE.
                switch(char.ToUpper(province[0])) {
                    case 'D':
                    case 'E':
                    case 'F':
                    case 'G':
                    case 'H':
                    case 'J':
                    case 'K':
                    case 'L':
                    case 'R':
                        // These letters, and any first character with no case such as a digit,
                        // leave the switch and reach the QUEBEC default at the end.
                        break;
                    case 'B':
                    case 'C':
                        return Provinces_Canadienne.COLOMBIE_BRITANNIQUE;
                    case 'A':
                        return Provinces_Canadienne.ALBERTA;
                    case 'S':
                        return Provinces_Canadienne.SASKATCHEWAN;
                    case 'M':
                        return Provinces_Canadienne.MANITOBA;
                    case 'O':
                        return Provinces_Canadienne.ONTARIO;
                    case 'Q':
                        return Provinces_Canadienne.QUEBEC;
                    case 'I':
                    case 'P':
                        return Provinces_Canadienne.ILE_DU_PRINCE_EDOUARD;
                    case 'Y':
                        return Provinces_Canadienne.TERRITOIRE_DU_YUKON;
                    case 'T':
                        return Provinces_Canadienne.TERRITOIRES_DU_NORD_OUEST;
                    // Names starting with N are told apart by their other letters: B means New
                    // Brunswick, W or the code NT means Northwest Territories, E or S means Nova
                    // Scotia, and otherwise Nunavut. A name with both B and W gives New Brunswick,
                    // since B is checked first.
                    case 'N':
                        // Each test uppercases the whole string, so a letter anywhere counts.
                        // "Nunavut" has no B, W, E or S and gives NUNAVUT, while "NS" gives
                        // NOUVELLE_ECOSSE.
                        if(!province.ToUpper().Contains('B')) {
                            if(!province.ToUpper().Contains('W') && province.Trim().ToUpper() != "NT") {
                                if(!province.ToUpper().Contains('E') && !province.ToUpper().Contains('S')) {
                                    return Provinces_Canadienne.NUNAVUT;
                                }
                                return Provinces_Canadienne.NOUVELLE_ECOSSE;
                            }
                            return Provinces_Canadienne.TERRITOIRES_DU_NORD_OUEST;
                        }
                        return Provinces_Canadienne.NOUVEAU_BRUNSWICK;
                }
            }
            return Provinces_Canadienne.QUEBEC;
        }
    }
}
