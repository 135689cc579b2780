/*
 * Bit flags that choose which kinds of chiffrier items to return; All is 0x19 and AllWithOptional
 * is 0x1B, and neither includes LignesAvecSousLignes.
 */
using System;
namespace ZENBELIO.Data.Chiffrier {
    [Flags]
    public enum ChiffrierItemFlags : Int32 {
        Sections = 0x1,
        LignesOptionelles = 0x2,
        LignesAvecSousLignes = 0x4,
        SousLignes = 0x8,
        Details = 0x10,
        All = 0x1 + 0x8 + 0x10,
        AllWithOptional = 0x1 + 0x2 + 0x8 + 0x10,
    }
}
