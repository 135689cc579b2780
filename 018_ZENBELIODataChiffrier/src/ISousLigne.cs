/*
 * Declares a sub-line that combines line text and amount columns with its own IDetails and its
 * parent ILigne. It has an optional ISousLigneModel, checked with HasModel, and default-value
 * slots for the BalanceVerification and Comparatif columns. The two small interfaces below each
 * pair a nullable default amount with a Use flag for the debit side and the credit side.
 */
using System;
using System.Collections.Generic;
using Commons.Logging;
using Commons.Utils;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier
{
    public interface ISousLigne : ISousLigneInfos, ILigneChiffrier, IEnumerable<IDetail>, ISousLigneBVDefaultValue, ISousLigneComparatifDefaultValue
    {
        uint InstanceID { get; set; }
        string NoSousLigne { get; }
        string NoLigneUnique { get; }
        int Index { get; }

        IDetails Details { get; }
        ILigne Ligne { get; }

        ISousLigneModel Model { get; }
        Log Log { get; }
    
        bool HasModel { get; }
        bool HasLibelle { get; }
    
        bool MustConvertDetailsYear { get; }

        bool IsUserSousLigne();

        void PrepareForDelete();

        event EventHandler SousLigneChanged;

        /// <summary>
        /// Re-declared with a setter; through an ISousLigne reference this settable member hides
        /// the read-only one from ILigneChiffrier, as Comparatif2Credit does below.
        /// </summary>
        Montant Comparatif2Debit { get; set; }

        Montant Comparatif2Credit { get; set; }

        bool IsUpdating { get; }

        /// <summary>
        /// Nullable, so an absent initial comparative amount differs from zero.
        /// </summary>
        Montant? ComparatifInitialDebit { get; set; }
        Montant? ComparatifInitialCredit { get; set; }

        void DecalerAnnee(DateTime dateDebut);

        void ResetCourant();
    }

    public interface ISousLigneBVDefaultValue
    {
        Montant? BVDebitDefault { get;set; }
        Montant? BVCreditDefault { get;set; }

        bool UseBVDebitDefault { get; set; }
        bool UseBVCreditDefault { get; set; }
    }

    public interface ISousLigneComparatifDefaultValue
    {
        Montant? ComparatifDebitDefault { get; set; }
        Montant? ComparatifCreditDefault { get; set; }

        bool UseComparatifDebitDefault { get; set; }
        bool UseComparatifCreditDefault { get; set; }
    }
}
