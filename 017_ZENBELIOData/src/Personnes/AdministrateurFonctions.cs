/*
 * Combinable bit flags for roles: President | Tresorier gives 9, and Aucune (0) means no role is
 * set.
 */
using System;

namespace ZENBELIO.Data.Personnes
{
    [Flags]
    public enum AdministrateurFonctions
    {
        Aucune = 0,
        President = 1,
        VicePresident = 2,
        Secretaire = 4,
        Tresorier = 8,
        Administrateur = 16,
        Autre = 32
    }
}
