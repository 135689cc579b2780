/*
 * Declares one detail entry under an IDetails parent, identified by InstanceID and labelled by
 * CodeGL and Description. It carries read-only debit/credit amounts for the Bilan, Comparatif and
 * Operation columns, and it is IRegularisable, so entry lines can target it.
 */
using System;
using Commons.Logging;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Details
{
    public interface IDetail : IRegularisable
    {
        IDetails Parent { get; }
        uint InstanceID { get; set; }
        string CodeGL { get; set; }
        string Description { get; set; }
        ZENBELIO.Data.Types.Montant BilanDebit { get; }
        ZENBELIO.Data.Types.Montant BilanCredit { get; }
        ZENBELIO.Data.Types.Montant ComparatifDebit { get; }
        ZENBELIO.Data.Types.Montant ComparatifCredit { get; }
        ZENBELIO.Data.Types.Montant OperationDebit { get; }
        ZENBELIO.Data.Types.Montant OperationCredit { get; }
        Log Log { get; }

        void Remove();
        bool isEmpty();
        event EventHandler DetailChanged;

        void DecalerAnnee(DateTime dateDebut);
    }
}
