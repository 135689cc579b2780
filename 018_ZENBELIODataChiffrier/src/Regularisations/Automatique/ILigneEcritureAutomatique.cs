/*
 * An ILigneEcriture with settable Func<Montant> delegates for its debit and credit.
 */
using System;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Regularisations.Automatique
{
    public interface ILigneEcritureAutomatique : ILigneEcriture
    {
        Func<Montant> FctDebit { get; set; }
        Func<Montant> FctCredit { get; set; }
    }
}
