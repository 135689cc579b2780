/*
 * Declares the amount columns of a chiffrier line on top of its text fields: Bilan, Operation,
 * BalanceVerification, Regul, Courant and two Comparatif sets. Each is a debit/credit pair, and
 * Courant and the Comparatif sets also have net and Inverse readings. Settable columns come with
 * Delete and Is…Manual methods, so a manually entered value can be detected and removed.
 */
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier
{
    public interface ILigneChiffrier:ILigneChiffrierInfos, IChiffrierItem
    {
        Montant BilanDebit { get; }
        Montant BilanCredit { get; }
        Montant OperationDebit { get; set; }
        Montant OperationCredit { get; set; }
        Montant BalanceVerificationDebit { get; set; }
        Montant BalanceVerificationCredit { get; set; }
        Montant RegulDebit { get; }
        Montant RegulCredit { get; }
        Montant CourantDebit { get; }
        Montant CourantCredit { get; }
        Montant Courant { get; }
        Montant CourantInverse { get; }
        Montant ComparatifDebit { get; }
        Montant ComparatifCredit { get; }
        Montant Comparatif2Debit { get; }
        Montant Comparatif2Credit { get; }
        /// <summary>
        /// Nullable, so a missing manual comparative amount is distinct from an entered zero.
        /// </summary>
        Montant? ComparatifManuelDebit { get; set; }
        Montant? ComparatifManuelCredit { get; set; }
        Montant Comparatif { get; }
        Montant Comparatif2 { get; }
        Montant ComparatifInverse { get; }
        Montant Comparatif2Inverse { get; }

        void DeleteBalanceVerificationDebit();
        void DeleteBalanceVerificationCredit();
        void DeleteOperationDebit();
        void DeleteOperationCredit();
        void DeleteComparatifDebit();
        void DeleteComparatifCredit();

        bool IsBalanceVerificationDebitManual();
        bool IsBalanceVerificationCreditManual();
        bool IsOperationDebitManual();
        bool IsOperationCreditManual();
        bool IsComparatifDebitManual();
        bool IsComparatifCreditManual();

        bool IsEmpty();

        /// <summary>
        /// Read-only here; ILigneModel is where PosteInverse is settable.
        /// </summary>
        bool PosteInverse { get; }
        CategorieAmortissement DefaultCategorieAmortissement { get; }
    }
}
