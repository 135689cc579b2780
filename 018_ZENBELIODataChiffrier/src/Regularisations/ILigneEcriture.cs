/*
 * One line of an IEcriture that targets an IRegularisable. It holds Debit/Credit amounts beside
 * nullable InputDebit/InputCredit, so a missing input is distinct from zero, and it offers Delete
 * and a change event.
 */
using System;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Regularisations
{
    public interface ILigneEcriture
    {
        IEcriture Ecriture { get; }
        IRegularisable Regularisable { get; set; }

        Montant Debit { get;set; }
        Montant Credit { get;set; }

        Nullable<Montant> InputDebit { get; set; }
        Nullable<Montant> InputCredit { get; set; }

        bool IsEmpty { get; }
        bool IsLigneEcritureAuto { get; }

        void Delete();

        event EventHandler LigneEcritureChanged;
        }
}
