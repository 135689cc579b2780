/*
 * Declares a source of ChiffrierContraintes whose ContraintesChanged event lets listeners re-read
 * Contraintes.
 */
using System;

namespace ZENBELIO.Data.Chiffrier.Contraintes
{
    public interface IChiffrierContraintesProvider
    {
        ChiffrierContraintes Contraintes { get; }
        event EventHandler ContraintesChanged;
    }
}
