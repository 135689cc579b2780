/*
 * Supplies the current chiffrier and signals when it changes.
 */
using System;
namespace ZENBELIO.Data.Chiffrier {
    public interface IChiffrierProvider {
        IChiffrier Chiffrier { get; }
        event EventHandler ChiffrierChanged;
    }
}
