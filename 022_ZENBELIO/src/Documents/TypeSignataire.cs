/*
 * Bit flags that combine with |, e.g. Associe | Actionnaire is 6; Tous is -1, with every bit set.
 */
using System;

namespace ZENBELIO.Documents
{
    [Flags]
    public enum TypeSignataire
    {
        Aucun = 0,
        ProprietaireUnique = 1,
        Associe = 2,
        Actionnaire = 4,
        Tous = -1
    }
}
