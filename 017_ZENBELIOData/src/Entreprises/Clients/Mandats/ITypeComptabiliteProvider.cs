/*
 * A read-only accounting type, with an event that signals when it changes.
 */
using System;

namespace ZENBELIO.Data.Entreprises.Clients.Mandats
{
    public interface ITypeComptabiliteProvider
    {
        TypeComptabilite TypeComptabilite { get; }
        event EventHandler TypeComptabiliteChanged;
    }
}
