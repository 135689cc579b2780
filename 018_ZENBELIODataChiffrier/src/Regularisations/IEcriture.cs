/*
 * Declares an entry made of ILigneEcriture lines, each targeting an IRegularisable. Create makes a
 * line for a target, optionally with debit and credit given as doubles. Totals, IsZero and
 * IsBalanced summarise the lines. Separate events are declared for changes to the entry, changes
 * to any line, and lines added or removed.
 */
using System;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Regularisations
{
    public interface IEcriture
    {
        int NoEcriture { get; }
        int noEcriturePrint { get; set; }
        string Description { get; set; }
        EcritureType EcritureType { get; set; }
        LigneEcritureCollection LignesEcriture { get; }
        Montant TotalDebit { get; }
        Montant TotalCredit { get; }
        bool IsZero { get; }
        bool IsBalanced { get; }
        bool IsRegulAutomatique { get; }

        bool Conserver { get; set; }
        bool IsReverse { get; set; }
        ILigneEcriture Create(IRegularisable _Regularisable);
        ILigneEcriture Create(IRegularisable _Regularisable, double _Debit, double _Credit);

        event EventHandler EcritureChanged;

        event EventHandler LigneEcritureChanged;
        event EventHandler<LigneEcritureEventArgs> LigneEcritureAdded;
        event EventHandler<LigneEcritureEventArgs> LigneEcritureRemoved;
    }
}
