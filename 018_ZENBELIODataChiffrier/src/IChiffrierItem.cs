/*
 * Identification shared by every chiffrier item: line number, label, full sous-ligne number and GL
 * code.
 */
using System;
namespace ZENBELIO.Data.Chiffrier {
    public interface IChiffrierItem {
        String NoLigne { get; }
        String Libelle { get; }
        String NoSousLigneComplet { get; }
        String CodeGL { get; }
    }
}
