/*
 * One trial-balance row (ledger code, description, debit and credit) whose equality and hash use
 * the ledger code alone.
 */
using ZENBELIO.Data.Types;

namespace ZENBELIO.Core.ImportExport.Import.TrialBalance
{
    public class Item
    {
        private string ledgerBookCode;

        private string description;

        private Montant debit;

        private Montant credit;

        public Item() { }
        public Item(string ledgerBookCode, string description, Montant debit, Montant credit)
        {
            this.ledgerBookCode = ledgerBookCode;
            this.description = description;
            this.debit = debit;
            this.credit = credit;
        }

        public string LedgerBookCode
        {
            get { return ledgerBookCode; }
            set { ledgerBookCode = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public Montant Debit
        {
            get { return debit; }
            set { debit = value; }
        }

        public Montant Credit
        {
            get { return credit; }
            set { credit = value; }
        }

        public override string ToString()
        {
            // Joins the four fields with semicolons, in the same order as the constructor's
            // parameters.
            return this.ledgerBookCode + ";" + this.description + ";" + this.debit.ToString() + ";" +
                   this.credit.ToString();
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Exact type check, so an instance of a subclass never equals a plain Item.
            if (obj.GetType() != typeof(Item)) return false;
            return Equals((Item)obj);
        }

        public bool Equals(Item other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Only the code is compared, so two rows with the same code but different amounts or
            // descriptions are equal; the static object.Equals also treats two null codes as
            // equal.
            return Equals(other.ledgerBookCode, ledgerBookCode);
        }

        public override int GetHashCode()
        {
            // A null code hashes to 0, which stays consistent with null codes comparing equal.
            return this.ledgerBookCode?.GetHashCode() ?? 0;
        }
    }
}
