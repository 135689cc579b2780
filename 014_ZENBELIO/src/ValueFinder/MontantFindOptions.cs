/*
 * Combinable amount search options: each value is a distinct bit, so Negatif | Arrondis equals 5.
 */
using System;

namespace ZENBELIO.ValueFinder
{
    [Flags]
    public enum MontantFindOptions
    {
        Aucun = 0,
        Negatif = 1,
        Double = 2,
        Arrondis = 4,
        Moitie = 8
    }
}
