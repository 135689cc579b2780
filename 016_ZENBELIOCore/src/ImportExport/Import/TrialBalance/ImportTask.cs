/*
 * Holds one trial-balance import: its configuration, the items that the chosen Importer reads from
 * the ledger file, and two mappings of item codes to destinations (the current one and the last
 * imported one). Setting Config builds a new importer through ImporterFactory when the importer id
 * changes, and reloads the items when the file name changes. The constructor sets Config before
 * loading mappings because the mapping file names come from it. The mapping files live at paths
 * supplied by the ImportManager, and GetItemState compares the two mappings for each item. Mapping
 * edits go through the manager, and Notify raises MappingChanged with the item's row index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Types;
using ZENBELIO.Core.ImportExport.Import.TrialBalance.Ledger.Generic;
using ZENBELIO.Core.ImportExport.Import.TrialBalance.Ledger.QuickBooks;
using ZENBELIO.Core.ImportExport.Import.TrialBalance.Ledger.SimpleComptable;
using Avantage = ZENBELIO.Core.ImportExport.Import.TrialBalance.Ledger.Avantage.Avantage;

namespace ZENBELIO.Core.ImportExport.Import.TrialBalance
{
    public class ImportTask
    {

        public event EventHandler<MappingChangedEventArgs> MappingChanged;
        private ImportTaskConfig config = new ImportTaskConfig();

        /// <summary>
        /// Replaced as a whole by LoadItems; it stays empty until a file is loaded while an
        /// importer is set.
        /// </summary>
        private List<Item> items = new List<Item>();

        /// <summary>
        /// Working mapping: LoadMapping, LoadItems and the Mapping setter replace it, and
        /// SaveMapping writes it to the importer-specific mapping file.
        /// </summary>
        private ItemMappingCollection currentMapping = new ItemMappingCollection();

        /// <summary>
        /// Null until a non-empty ImporterId arrives through Config; while it is null, LoadItems
        /// leaves the items unchanged.
        /// </summary>
        private Importer importer = null;
        private readonly ImportManager importManager = null;
        private readonly string systemId;

        /// <summary>
        /// Snapshot taken by BackupMapping or read from the last-mapping file; when it is
        /// non-empty, GetItemState switches to its rules that compare against the previous import.
        /// </summary>
        private ItemMappingCollection lastImportedMapping = new ItemMappingCollection();

        internal ImportTask(ImportTaskConfig config, ImportManager importManager)
        {
            this.importManager = importManager;
            if (this.importManager != null)
            {
                // Built from the number of configs the manager holds at construction, so two
                // configs give "ImportTask2"; it stays null when there is no manager.
                systemId = "ImportTask" + importManager.ImportTaskConfigs.Count;
            }
            // Runs the setter, so the importer is created and the items are loaded before
            // LoadMapping, which then overwrites the mapping that LoadItems reset.
            Config = config;
            if (this.importManager != null)
            {
                // Skipped when there is no manager, because every mapping path comes from it.
                LoadMapping();
            }
        }




        /// <summary>
        ///     Represents the Configuration of the ImportTask.
        ///     It's a Clone so you can't modify the Config directly like that Task.Config.TrialBalanceFile == "something".
        ///     Instead you should assign a Clone of the Config like currentTask.Config = task.Config.Clone()
        ///     This is needed to avoid some side effects with XML 
        ///     Serialization/Deserialization (not serializable properties).
        /// </summary>
        public ImportTaskConfig Config
        {
            get { return config.Clone(); }
            set
            {
                // An empty id keeps whatever importer was already in place.
                if (config.ImporterId != value.ImporterId && !string.IsNullOrEmpty(value.ImporterId))
                {
                    // User Changed Importer/SoftwareType.
                    importer = ImporterFactory.Instance.Create(value.ImporterId);
                }

                // The importer is created above first, so LoadItems parses with the new one;
                // clearing the name keeps the items already loaded.
                if (config.TrialBalanceFileName != value.TrialBalanceFileName && !string.IsNullOrEmpty(value.TrialBalanceFileName))
                {
                    // TrialBalance File Name changed. We should load that item list.
                    LoadItems(value.TrialBalanceFileName);
                }

                // Stored as a clone, so later changes to the caller's object never reach this
                // task.
                config = value.Clone();
            }
        }

        public List<Item> Items
        {
            get { return items; }
        }

        public Montant TotalCredit
        {
            get
            {
                // Sums every item's credit and rounds to two decimals, with Math.Round's default
                // to-even rule at midpoints; for example, 10.004 and 20.007 give 30.011, returned
                // as 30.01.
                return (Montant)Math.Round(Items.Sum(i => i.Credit.Value), 2);
            }
        }

        public Montant TotalDebit
        {
            get
            {
                // Rounded the same way as TotalCredit, so Balance and IsBalanced work on
                // two-decimal totals.
                return (Montant)Math.Round(Items.Sum(i => i.Debit.Value), 2);
            }
        }

        /// <summary>
        ///     Montant représentant la balance (total débit - total crédit)
        /// </summary>
        public Montant Balance
        {
            get
            {
                // Debits of 150.00 and credits of 120.50 give 29.50; the result is negative when
                // credits are larger.
                return TotalDebit - TotalCredit;
            }
        }

        public bool IsBalanced
        {
            get
            {
                // This is false when debits and credits differ, for example 100.00 against 99.99.
                return (Montant)Math.Abs(TotalDebit.Value - TotalCredit.Value) > Montant.Zero ? false : true;
            }
        }

        [XmlIgnore]
        internal string SystemId
        {
            get { return systemId; }
        }

        public ItemMappingCollection Mapping
        {
            get { return currentMapping; }
            // Swaps the whole collection without notifying listeners or saving.
            set { currentMapping = value; }
        }

        public ItemMappingCollection LastImportedMapping
        {
            get { return lastImportedMapping; }
        }

        /// <summary>
        ///     Adds or Replace the Source->Destination Mapping of an Imported Item (itemMapping.ImportItemId).
        /// </summary>
        /// <param name="itemMapping"></param>
        public void AddOrReplace(ItemMapping itemMapping)
        {
            // Hands both the task and the mapping to the manager; this method does not edit
            // currentMapping itself.
            importManager.AddOrReplaceMapping(this, itemMapping);
        }

        internal void Notify(ItemMapping itemMapping)
        {
            // Internal entry point for raising MappingChanged for a given mapping.
            OnMappingChanged(itemMapping);
        }

        /// <summary>
        ///     Returns the Current State of the Imported Item associated to the given Item Id.
        ///     This compares the current mapping to the last imported one (if any).
        /// </summary>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public BVImportItemState GetItemState(string itemId)
        {
            // Uses the first item whose LedgerBookCode equals itemId.
            return GetItemState(items.Find(i => i.LedgerBookCode == itemId));
        }

        /// <summary>
        ///     Returns the Current State of the Given Imported Item.
        ///     This compares the current mapping to the last imported one (if any)
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public BVImportItemState GetItemState(Item item)
        {
            // Two rule sets apply. With a last mapping, a mapped item counts as Assigned only when
            // its mapping differs from the last imported one. Without one, any non-empty
            // destination counts as Assigned.
            if (LastImportedMapping.Count > 0)
            {
                // Note: If we have a last imported mapping, then the Trial Balance File
                // is the right one (mapping was succesful in the past)
                if (currentMapping.Count == 0)
                {
                    return BVImportItemState.Missing;
                }

                ItemMapping curMapping = currentMapping.FirstOrDefault(i => i.ImportItemID.Equals(item.LedgerBookCode));


                if (curMapping == null || String.IsNullOrEmpty(curMapping.Destination))
                {
                    return BVImportItemState.Missing;
                }

                ItemMapping lastMapping =
                    lastImportedMapping.FirstOrDefault(i => i.ImportItemID.Equals(item.LedgerBookCode));

                // Uses ItemMapping's Equals, so a mapping left unchanged since the last import
                // reads as Unassigned rather than Assigned.
                if (curMapping.Equals(lastMapping))
                {
                    return BVImportItemState.Unassigned;
                }

                return BVImportItemState.Assigned;
            }
            else
            {
                // With no history and no mapping, no item is Missing; every item is Unassigned.
                if (Mapping.Count == 0)
                {
                    return BVImportItemState.Unassigned;
                }

                ItemMapping curMapping = currentMapping.FirstOrDefault(i => i.ImportItemID.Equals(item.LedgerBookCode));

                if (curMapping != null && !String.IsNullOrEmpty(curMapping.Destination))
                {
                    return BVImportItemState.Assigned;
                }

                return BVImportItemState.Unassigned;
            }
        }

        private void LoadItems(string fileName)
        {
            // A file that has disappeared clears the stored name and keeps the old items.
            if (!File.Exists(fileName))
            {
                // If it does not exist, maybe it was removed. Then no need to re-set it till the user change it, again.
                config.TrialBalanceFileName = string.Empty;
                return;
            }

            // Without an importer, the file is not read and the mapping is left as it is.
            if (importer != null)
            {
                items = importer.Import(fileName);

                // A new file discards unsaved edits: the mapping restarts from a clone of the last
                // imported one, which is empty if none has been loaded yet.
                currentMapping = lastImportedMapping.Clone();
            }
        }

        private void LoadMapping()
        {
            // Priority is the importer-specific mapping file, then the default ".Unknown" file; if
            // neither exists, currentMapping keeps its value.
            string mappingFilename = GetMappingFilename();
            string defaultMappingFilename = GetDefaultMappingFilename();
            if (File.Exists(mappingFilename))
            {
                currentMapping = ItemMappingCollection.CreateFromFile(mappingFilename);
            }
            else if (File.Exists(defaultMappingFilename))
            {
                currentMapping = ItemMappingCollection.CreateFromFile(defaultMappingFilename);
            }

            string lastMappingFilename = GetLastMappingFilename();

            // Without a last-mapping file, lastImportedMapping keeps its value and GetItemState
            // uses its rules for a task with no history.
            if (!File.Exists(lastMappingFilename))
            {
                return;
            }

            lastImportedMapping = ItemMappingCollection.CreateFromFile(lastMappingFilename);

            // When neither mapping file supplied entries, start from the last imported mapping.
            if (currentMapping.Count == 0)
            {
                currentMapping = lastImportedMapping.Clone();
            }
        }

        private string GetDefaultMappingFilename()
        {
            return importManager.GetMappingPath(config.DefaultMappingFilename);
        }

        internal void SaveMapping()
        {
            // GetMappingFilename may first copy the file over from the old path.
            currentMapping.Save(GetMappingFilename());
        }

        private string GetMappingFilename()
        {
            // One-time migration: if the file exists only at the old path, it is copied to the new
            // path; the new path is returned in either case.
            if (!File.Exists(importManager.GetMappingPath(config.MappingFilename)) && File.Exists(importManager.GetOldMappingPath(config.MappingFilename)))
            {
                File.Copy(importManager.GetOldMappingPath(config.MappingFilename), importManager.GetMappingPath(config.MappingFilename));
            }
            return importManager.GetMappingPath(config.MappingFilename);
        }

        private string GetLastMappingFilename()
        {
            // Same migration as GetMappingFilename, applied to the last-mapping file.
            if (!File.Exists(importManager.GetMappingPath(config.LastMappingFilename)) && File.Exists(importManager.GetOldMappingPath(config.LastMappingFilename)))
            {
                File.Copy(importManager.GetOldMappingPath(config.LastMappingFilename), importManager.GetMappingPath(config.LastMappingFilename));
            }
            return importManager.GetMappingPath(config.LastMappingFilename);
        }

        public void BackupMapping()
        {
            string lastMappingFilename = GetLastMappingFilename();
            currentMapping.Save(lastMappingFilename);
            // Keeps a clone in memory, so later edits to currentMapping do not alter the snapshot
            // that GetItemState compares against.
            lastImportedMapping = currentMapping.Clone();
        }

        protected virtual void OnMappingChanged(ItemMapping itemMapping)
        {
            if (MappingChanged != null)
            {
                // MappingIndex is the row of the first item with that code, or -1 from FindIndex
                // when no item has it; with no handler attached, no arguments are built.
                MappingChanged(this,
                               new MappingChangedEventArgs()
                               {
                                   ItemMapping = itemMapping,
                                   MappingIndex =
                                       items.FindIndex(
                                           (Item i) =>
                                           { return i.LedgerBookCode == itemMapping.ImportItemID; })
                               });
            }

        }

        public int MissingMappingCount
        {
            get
            {
                // Counts the items whose first matching mapping is absent or has an empty
                // destination. For example, three items with two mappings, one of them with an
                // empty destination, give 2. Mappings for codes not in Items are never counted.
                return Items.Select(currentItem => currentMapping.FirstOrDefault(mapping => (mapping.ImportItemID == currentItem.LedgerBookCode))).Count(currentItemMapping => (currentItemMapping == null || String.IsNullOrEmpty(currentItemMapping.Destination)));
            }
        }

        public void Delete()
        {
            // Deletes the file named by UserId alone, without an importer suffix; File.Delete does
            // not throw when that file is absent.
            File.Delete(importManager.GetMappingPath(config.UserId));
        }
    }
}
