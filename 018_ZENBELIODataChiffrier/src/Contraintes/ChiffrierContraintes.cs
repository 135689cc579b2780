/*
 * Flags enumeration of constraint bits, grouped into option pairs, entity kinds and account kinds,
 * with a mask for each group that ORs its members together.
 */
using System;

namespace ZENBELIO.Data.Chiffrier.Contraintes
{
    [Flags]
    public enum ChiffrierContraintes : int
    {
        Aucune                    = 0x00000000,
        /// <summary>
        /// -1 has all 32 bits set, so it contains every flag, named or not.
        /// </summary>
        Tous                      = -1,

        CMV                       = 0x00000001,
        NotCMV                    = 0x00000002,
        /// <summary>
        /// 3 = CMV | NotCMV; DefaultResultatsEtendus is likewise 0x4 | 0x8 = 0xC.
        /// </summary>
        DefaultCMV                = 0x00000003,

        ResultatsEtendus          = 0x00000004,
        NotResultatsEtendus       = 0x00000008,
        DefaultResultatsEtendus   = 0x0000000C,

        //Types d'entité
        Particulier               = 0x00000100,
        Societe                   = 0x00000200,
        CapitalAction             = 0x00000400,
        /// <summary>
        /// Shares Societe's bit, as do the next two; Fiducie and Succession reuse 0x400 and 0x100
        /// the same way, so a flag test cannot tell these names apart.
        /// </summary>
        CoExploitation            = 0x00000200,
        Participation             = 0x00000200,
        NomCollectif              = 0x00000200,
        Commandite                = 0x00000200,
        Fiducie                   = 0x00000400,
        Succession                = 0x00000100,
        OSBL                      = 0x00000800, //Organisation Sans But Lucratif

        /// <summary>
        /// 0x100 | 0x200 | 0x400 | 0x800 = 0xF00.
        /// </summary>
        ToutesEntites             = 0x00000F00,

        //Type de compte
        Agricole                  = 0x00100000,
        Entreprise                = 0x00200000,
        Location                  = 0x00400000,

        /// <summary>
        /// 0x100000 | 0x200000 | 0x400000 = 0x700000.
        /// </summary>
        TouteNature               = 0x00700000
    }
}
