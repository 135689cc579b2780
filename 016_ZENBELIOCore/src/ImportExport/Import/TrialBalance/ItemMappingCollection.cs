using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace ZENBELIO.Core.ImportExport.Import.TrialBalance
{
    /// <summary>
    /// The mappings of one import task, at most one per account code, saved as an XML file.
    /// </summary>
    [XmlRoot("Mappings")]
    public class ItemMappingCollection : List<ItemMapping>
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(ItemMappingCollection));

        public static ItemMappingCollection CreateFromFile(string fileName)
        {
            using (var stream = File.OpenRead(fileName))
            {
                return (ItemMappingCollection)Serializer.Deserialize(stream);
            }
        }

        public void Save(string fileName)
        {
            using (var stream = File.Create(fileName))
            {
                Serializer.Serialize(stream, this);
            }
        }

        /// <summary>
        /// A deep copy: changing a mapping of the copy leaves this collection as it is.
        /// </summary>
        public ItemMappingCollection Clone()
        {
            var clone = new ItemMappingCollection();
            clone.AddRange(this.Select(m => m.Clone()));
            return clone;
        }

        /// <summary>
        /// Replaces the mapping of the same account code, or adds it when the account has none.
        /// </summary>
        public void AddOrReplace(ItemMapping itemMapping)
        {
            int index = FindIndex(m => m.ImportItemID == itemMapping.ImportItemID);
            if (index < 0)
                Add(itemMapping);
            else
                this[index] = itemMapping;
        }

        /// <summary>
        /// The mapping of the item's account; an account not mapped yet gets an empty mapping,
        /// added to the collection so that a destination set on it is kept.
        /// </summary>
        public ItemMapping Get(Item item)
        {
            ItemMapping mapping = this.FirstOrDefault(m => m.ImportItemID == item.LedgerBookCode);
            if (mapping == null)
            {
                mapping = new ItemMapping(item.LedgerBookCode);
                Add(mapping);
            }
            return mapping;
        }
    }
}
