/*
 * Extends the base address contract with a zip code and a US state, and requires cloning.
 */
using System;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Coordonnees.Adresses
{
    public interface IAdresseUS : IAdresse,
                                   ICloneable
    {
        ZipCode ZipCode { get; set; }
        Etats_EtatsUnis Etat { get; set; }
    }
}
