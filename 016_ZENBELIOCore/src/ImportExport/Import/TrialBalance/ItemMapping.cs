using System;

namespace ZENBELIO.Core.ImportExport.Import.TrialBalance
{
    /// <summary>
    /// Where one account of an imported trial balance goes in the worksheet: the account code
    /// (ImportItemID), the line number and the destination (a full sub-line number, or a line
    /// number when the whole line is the target). Two mappings are equal when they send the same
    /// account to the same place; the hash uses the account code only, as the destination changes.
    /// </summary>
    [Serializable]
    public class ItemMapping
    {
        public ItemMapping()
        {
        }

        public ItemMapping(string importItemID)
        {
            ImportItemID = importItemID;
        }

        public string ImportItemID { get; set; }

        public string NoLigne { get; set; }

        public string Destination { get; set; }

        public uint? LigneID { get; set; }

        public uint? SousLigneID { get; set; }

        public uint? DetailID { get; set; }

        public ItemMapping Clone()
        {
            return (ItemMapping)MemberwiseClone();
        }

        public override bool Equals(object obj)
        {
            var other = obj as ItemMapping;
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            return ImportItemID == other.ImportItemID && NoLigne == other.NoLigne && Destination == other.Destination;
        }

        public override int GetHashCode()
        {
            return ImportItemID?.GetHashCode() ?? 0;
        }
    }
}
