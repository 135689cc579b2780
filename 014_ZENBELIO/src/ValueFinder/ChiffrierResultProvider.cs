/*
 * Offers every amount in the worksheet as a search candidate. GetAvailableValues flattens the
 * sub-lines of all lines and yields twelve results for each one, a credit and a debit for each of
 * six columns. Each result carries the amount, a "Colonne …" label and the number of the sub-line
 * it came from. The iterator is lazy, so the worksheet is read while the caller enumerates the
 * results, not when the method is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Types;

namespace ZENBELIO.ValueFinder
{
    internal class ChiffrierResultProvider : IResultProvider<Montant>
    {
        private readonly IChiffrierManager _chiffrierManager;

        public ChiffrierResultProvider(IChiffrierManager chiffrierManager)
        {
            // Rejecting null here means GetAvailableValues never has to check the manager.
            if (chiffrierManager == null)
                throw new ArgumentNullException("chiffrierManager");

            _chiffrierManager = chiffrierManager;
        }

        public IEnumerable<Result<Montant>> GetAvailableValues()
        {
            // Only sub-lines are visited. Amounts held directly on a Ligne are never yielded.
            var souslignes = _chiffrierManager.Chiffrier.Lignes.SelectMany(l => l.SousLignes);
            foreach(var sousligne in souslignes)
            {
                yield return Result(sousligne.BilanCredit, "bilan au crédit", sousligne);
                yield return Result(sousligne.BilanDebit, "bilan au débit", sousligne);
                yield return Result(sousligne.OperationCredit, "opération au crédit", sousligne);
                yield return Result(sousligne.OperationDebit, "opération au débit", sousligne);
                yield return Result(sousligne.BalanceVerificationCredit, "balance de vérification au crédit", sousligne);
                yield return Result(sousligne.BalanceVerificationDebit, "balance de vérification au débit", sousligne);
                yield return Result(sousligne.RegulCredit, "régularisation au crédit", sousligne);
                yield return Result(sousligne.RegulDebit, "régularisation au débit", sousligne);
                yield return Result(sousligne.CourantCredit, "courant au crédit", sousligne);
                yield return Result(sousligne.CourantDebit, "courant au débit", sousligne);
                yield return Result(sousligne.ComparatifCredit, "comparatif au crédit", sousligne);
                yield return Result(sousligne.ComparatifDebit, "comparatif au débit", sousligne);
            }
        }

        /// <summary>
        /// For example, colonne "bilan au débit" gives the description "Colonne bilan au débit",
        /// and the source is the sub-line's NoLigne.
        /// </summary>
        private static Result<Montant> Result(Montant value, string colonne, IChiffrierItem ligne)
        {
            return new Result<Montant>(value, string.Format("Colonne {0}", colonne), ligne.NoLigne);
        }
    }
}
