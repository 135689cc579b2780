/*
 * Declares an item that entry lines can target. It exposes the lines that hit it and where it
 * appears: section, line number, label, code and index. It also gives its Regul debit and credit
 * and its resume totals, both plain and filtered.
 */
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Regularisations
{
    public interface IRegularisable : IChiffrierItem
    {
        LigneEcritureCollection LignesEcriture { get; }

        ISection RegulSection { get; }
        string RegulNoLigne { get; }
        string RegulLibelle { get; }
        string RegulCodeGL { get; }
        int RegulIndex { get; }

        Montant RegulDebit { get; }
        Montant RegulCredit { get; }

        Montant RegulResumeDebit { get;}
        Montant RegulResumeCredit { get;}
        Montant RegulResumeFiltreDebit { get;}
        Montant RegulResumeFiltreCredit { get;}
        
        bool IsUpdating { get; }
    }
}
