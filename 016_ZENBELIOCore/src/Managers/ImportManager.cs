/*
 * Keeps the import tasks and their configs for the open client year and writes imported
 * trial-balance amounts into the worksheet held by the chiffrier manager. Load reads the config
 * list from ImportTasks.xml in the year's Import folder and builds a task for every config that
 * names a trial balance file. Save rebuilds the configs from the tasks, saves each task's mapping,
 * then writes the XML. Import first resets the balance defaults of the worksheet's sub-lines, then
 * for each task takes out its previous import and writes each item's debit and credit into a
 * detail and into the target sub-line's totals. Both lists are shared state, guarded by a lock on
 * the manager itself.
 */
using System;
using System.Linq;
using System.Data;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using Commons.Serialization;
using ZENBELIO.Data;
using ZENBELIO.Data.Types;
using ZENBELIO.Data.Dao;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Core.ImportExport.Import.TrialBalance;
using Commons;
using ZENBELIO.Data.Chiffrier.Details;
using System.Windows.Forms;

namespace ZENBELIO.Core.Managers
{
    /// <summary>
    /// Every ImportTask built here gets this manager passed to its constructor, and most public
    /// members lock on this instance.
    /// </summary>
    public class ImportManager : ManagerBase
    {
        #region Constants
        /// <summary>
        /// Legacy folder under the client data directory, still read by Load and GetOldMappingPath.
        /// </summary>
        const string MappingFolder = "Mappings";
        /// <summary>
        /// Current folder under the client's year directory, where the task list and mapping files
        /// are written.
        /// </summary>
        const string ImportFolder = "Import";
        /// <summary>
        /// Appended to mapping names; ImportLastYearMapping copies only files whose extension
        /// equals this exactly.
        /// </summary>
        const string MappingFileExt = ".gefmap";
        /// <summary>
        /// Also the SystemId that Create puts at index 0 of importTasks, the slot whose GL codes
        /// get no suffix.
        /// </summary>
        const string DefaultUserIdPrefix = "BV";
        const string ImportTaskFileName = "ImportTasks.xml";
        #endregion Constants

        #region Fields
        /// <summary>
        /// Only chiffrierManager is null-checked; every path helper reads the client directories
        /// from this field.
        /// </summary>
        IClientManager clientManager;
        IChiffrierManager chiffrierManager;

        /// <summary>
        /// Yields "BV" for the first task and "BV-n", where n starts at the number of configs plus
        /// one and skips ids already used by a config, once a task already uses "BV"; e.g. with two
        /// configs the next id is "BV-3" unless that id is taken.
        /// </summary>
        public string DefaultUserId
        {
            get
            {
                if (importTaskConfigs.Count == 0)
                {
                    return DefaultUserIdPrefix;
                }
                // The first check counts configs, but this lookup searches tasks, so a config with
                // id "BV" and no task still lets "BV" be returned.
                var task = importTasks.Find(it => it.Config.UserId == DefaultUserIdPrefix);
                if (task == null)
                {
                    return DefaultUserIdPrefix;
                }
                // With configs "BV" and "BV-3" and a task using "BV", n starts at 3, finds "BV-3"
                // taken, and returns "BV-4".
                int n = importTaskConfigs.Count + 1;
                while (importTaskConfigs.Exists(c => c.UserId == String.Format("{0}-{1}", DefaultUserIdPrefix, n)))
                {
                    n++;
                }
                return String.Format("{0}-{1}", DefaultUserIdPrefix, n);
            }
        }
        /// <summary>
        /// Order matters: index 0 keeps plain GL codes in Import and CleanUpWorkSheet, and the
        /// other tasks get a user id suffix.
        /// </summary>
        List<ImportTask> importTasks = new List<ImportTask>();

        /// <summary>
        /// Can hold configs that have no task (blank trial balance name after Delete or
        /// DecalerAnnee); Save drops those because it rebuilds this list from the tasks.
        /// </summary>
        List<ImportTaskConfig> importTaskConfigs = new List<ImportTaskConfig>();
        #endregion Fields

        #region Constructors
        public ImportManager(IClientManager clientManager, IChiffrierManager chiffrierManager)
        {
            if (chiffrierManager == null)
            {
                throw new ArgumentNullException("chiffrierManager");
            }
            this.clientManager = clientManager;
            this.chiffrierManager = chiffrierManager;
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Get the config of import tasks for current lot file list
        /// </summary>
        public List<ImportTaskConfig> ImportTaskConfigs
        {
            get
            {
                // The lock covers only reading the reference; callers get the live list and use it
                // outside the lock.
                lock (this)
                {
                    return importTaskConfigs;
                }
            }
        }
        /// <summary>
        /// Get the lot file import tasks for current lot file list
        /// </summary>
        public List<ImportTask> ImportTasks
        {
            get
            {
                lock (this)
                {
                    return importTasks;
                }
            }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Reset manager instance
        /// </summary>
        public void New()
        {
            // Empties the in-memory state only; no file is read or written.
            lock (this)
            {
                importTasks.Clear();
                importTaskConfigs.Clear();
            }
        }

        /// <summary>
        /// Load manager instance from file system
        /// </summary>
        public void Load()
        {
            lock (this)
            {
                // Cleared first so that when no task file exists the manager ends up empty.
                importTasks.Clear();
                importTaskConfigs.Clear();

                string old_mapping_file_path = Path.Combine(GetMappingFolderPath(), ImportTaskFileName);
                string new_mapping_file_path = Path.Combine(GetImportFolderPath(), ImportTaskFileName);
                // If the year's Import folder has no task file, the legacy one from the Mapping
                // folder is copied there, leaving the original in place; if neither exists, Load
                // returns with empty lists.
                if (!File.Exists(new_mapping_file_path))
                {
                    if (!File.Exists(old_mapping_file_path))
                    {
                        return;
                    }
                    File.Copy(old_mapping_file_path, new_mapping_file_path);
                }
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<ImportTaskConfig>));
                // FileShare.None makes the open fail while another handle has the file open.
                using (FileStream source = new FileStream(new_mapping_file_path, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    // Assigns a new list object, so a reference taken earlier from
                    // ImportTaskConfigs no longer sees the loaded configs.
                    importTaskConfigs = (List<ImportTaskConfig>)xmlSerializer.Deserialize(source);
                }

                foreach (ImportTaskConfig c in importTaskConfigs)
                {
                    // Configs without a trial balance file stay in the list and keep their user id
                    // taken for DefaultUserId, but get no task.
                    if (!string.IsNullOrEmpty(c.TrialBalanceFileName))
                    {
                        importTasks.Add(new ImportTask(c, this));
                    }
                }
            }
        }

        /// <summary>
        /// Save manager instance to file system
        /// </summary>
        public void Save()
        {
            lock (this)
            {
                // Rebuilt from the tasks, in task order, so the saved XML lists only configs that
                // have a task.
                importTaskConfigs.Clear();
                importTaskConfigs.Clear();
                foreach (var task in importTasks)
                {
                    importTaskConfigs.Add(task.Config);
                    // Each task writes its own mapping file before the task list itself is
                    // written.
                    task.SaveMapping();
                }

                string new_mapping_file_path = Path.Combine(GetImportFolderPath(), ImportTaskFileName);
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<ImportTaskConfig>));
                // FileMode.Create overwrites any existing task file.
                using (FileStream source = new FileStream(new_mapping_file_path, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    xmlSerializer.Serialize(source, importTaskConfigs);
                }
            }

        }

        /// <summary>
        /// Close manager instance
        /// </summary>
        public void Close()
        {
            lock (this)
            {
                importTasks.Clear();
                importTaskConfigs.Clear();
            }
        }

        /// <summary>
        /// Moves to a new year: copies last year's mapping files into this year's Import folder,
        /// blanks every config's trial balance name and drops all tasks; a Save after this writes
        /// an empty task list.
        /// </summary>
        public void DecalerAnnee()
        {
            lock (this)
            {
                ImportLastYearMapping();
                foreach (ImportTaskConfig task in importTaskConfigs)
                {
                    task.TrialBalanceFileName = string.Empty;
                }
                importTasks.Clear();
            }
        }


        /// <summary>
        /// Repairs destinations that no longer name an existing item: the mapping falls back to its
        /// line when that line allows dynamic sub-lines, otherwise its destination is cleared.
        /// </summary>
        public void SyncMappingWithWorkSheet()
        {
            lock (this)
            {
                foreach (ImportTask importTask in ImportTasks)
                {
                    foreach (ItemMapping itemMapping in importTask.Mapping)
                    {
                        ItemMapping currentItemMapping = itemMapping;
                        // Searches sub-lines, optional lines and lines with sub-lines for one
                        // whose full sub-line number equals the stored destination; the same
                        // search is used in Import and OrganizeMapping.
                        IChiffrierItem target = chiffrierManager.Chiffrier.GetItems(ChiffrierItemFlags.SousLignes | ChiffrierItemFlags.LignesOptionelles | ChiffrierItemFlags.LignesAvecSousLignes,
                                                                                    (c) => c.NoSousLigneComplet == currentItemMapping.Destination)
                                               .FirstOrDefault();
                        if (target == null)
                        {
                            // A line number that gives no line, or a line without dynamic
                            // sub-lines, leaves the mapping with an empty destination.
                            ILigne line = chiffrierManager.Chiffrier.Lignes[currentItemMapping.NoLigne];
                            if (line != null && line.AllowDynamic)
                            {
                                currentItemMapping.Destination = line.NoLigne;
                            }
                            else
                            {
                                currentItemMapping.Destination = string.Empty;
                            }
                        }
                    }
                }
            }
        }

        #region Task
        public ImportTask Create(ImportTaskConfig importTaskConfig)
        {
            // Creates the task without a source mapping, so the task keeps its own.
            return Create(importTaskConfig, null);
        }
        /// <summary>
        /// Create import task from a task config
        /// </summary>
        public ImportTask Create(ImportTaskConfig importTaskConfig, ItemMappingCollection sourceMapping)
        {
            lock (this)
            {
                // Configs are keyed by UserId: a match is replaced at its current position,
                // otherwise the config is appended; the task list gets the new task either way.
                var conf = importTaskConfigs.Find(c => c.UserId == importTaskConfig.UserId);
                if (conf == null)
                {
                    importTaskConfigs.Add(importTaskConfig);
                }
                else
                {
                    importTaskConfigs[importTaskConfigs.IndexOf(conf)] = importTaskConfig;
                }
                ImportTask task = new ImportTask(importTaskConfig, this);
                // The "BV" task is put first so its GL codes stay without suffix during Import.
                if (task.SystemId == DefaultUserIdPrefix)
                {
                    importTasks.Insert(0, task);
                }
                else
                {
                    importTasks.Add(task);
                }
                // When a source mapping is given, it is reconciled with the worksheet, the task's
                // last mapping file is deleted, and the source mapping then replaces the task's
                // own mapping.
                if (sourceMapping != null)
                {
                    OrganizeMapping(sourceMapping);
                    // The path is built in the current Import folder, which GetImportFolderPath
                    // creates if needed.
                    File.Delete(GetMappingPath(importTaskConfig.LastMappingFilename));
                    task.Mapping = sourceMapping;
                }
                return task;
            }
        }
        /// <summary>
        /// Delete import task from a task config
        /// </summary>
        public void Delete(ImportTask importTask)
        {
            lock (this)
            {
                // Order matters: the task's last amounts are subtracted from the worksheet before
                // its config is blanked and the task is removed.
                importTask.Delete();
                CleanUpWorkSheet(importTask, true);
                ImportTaskConfig taskConfig = importTask.Config;
                taskConfig.TrialBalanceFileName = string.Empty;
                // The index is read before Remove; the config at the task's index in importTasks
                // is overwritten with the task's blanked config, which Save then drops.
                importTaskConfigs[importTasks.IndexOf(importTask)] = taskConfig;
                importTasks.Remove(importTask);
            }
        }
        #endregion Task

        #region Import
        /// <summary>
        /// Rewrites every task's items into the worksheet, undoing earlier imports first so amounts
        /// do not pile up across runs.
        /// </summary>
        public void Import()
        {
            lock (this)
            {
                // Zeroes and enables the default debit and credit on the listed sub-line kinds
                // across the whole worksheet before any task writes.
                CleanUpWorkSheet();

                // GL codes get a task suffix only when more than one task exists.
                var flagCalc = importTasks.Count > 1;
                foreach (ImportTask importTask in importTasks)
                {
                    // With substractAmount false the sub-line totals are not reduced, as the first
                    // pass already zeroed them; only matching details from the last import are
                    // cleared.
                    CleanUpWorkSheet(importTask, false);

                    foreach (Item item in importTask.Items)
                    {
                        ItemMapping currentMapping = importTask.Mapping.Get(item);

                        string LedgerBookCode = item.LedgerBookCode;
                        // For item code "4100" in the task at index 1 with user id "BV-2", the
                        // code becomes "4100-BV-2"; the task at index 0 keeps "4100".
                        if (flagCalc && importTasks.IndexOf(importTask) > 0)
                            LedgerBookCode = String.Format(String.Format("{0}-{1}", item.LedgerBookCode, importTask.Config.UserId));
                        IChiffrierItem target = chiffrierManager.Chiffrier.GetItems(ChiffrierItemFlags.SousLignes | ChiffrierItemFlags.LignesOptionelles | ChiffrierItemFlags.LignesAvecSousLignes,
                                                                                    (c) => c.NoSousLigneComplet == currentMapping.Destination)
                                               .FirstOrDefault();

                        if (target == null)
                        {
                            // With no sub-line matching the destination, the item falls back to
                            // the line named by the mapping's NoLigne.
                            target = chiffrierManager.Chiffrier.Lignes.FirstOrDefault(l => l.NoLigne == currentMapping.NoLigne);
                        }

                        // if target is a sous ligne, we set its ledgerBook code
                        // else if target is a line D&A, we create a sous ligne with item descritpion and set its ledgerBook code
                        ISousLigne importationTarget = null;
                        if (target is ISousLigne)
                        {
                            importationTarget = (ISousLigne)target;
                            currentMapping.NoLigne = importationTarget.Ligne.NoLigne;
                        }
                        else if (target is ILigne)
                        {
                            ILigne l = target as ILigne;
                            // A line with dynamic sub-lines gets a new sub-line named after the
                            // item's description on each import; otherwise the line's first
                            // sub-line is used.
                            importationTarget = l.AllowDynamic ? l.CreateSousLigne(item.Description) : l.FirstOrDefault();
                            currentMapping.NoLigne = l.NoLigne;
                            // The mapping is rewritten to the chosen sub-line so that later
                            // cleanups and backups find it by full number.
                            currentMapping.Destination = importationTarget.NoSousLigneComplet;
                        }

                        if (importationTarget != null)
                        {

                            bool rmdetail = false;
                            // A detail already carrying this GL code is reused, so reimporting
                            // updates it in place.
                            var detaildf = importationTarget.Details.Where(d => d.CodeGL == LedgerBookCode).ToList();
                            IDetail detail = null;

                            if (detaildf.Count > 0)
                            {
                                detail = detaildf[0];
                            }
                            else
                            {
                                // A freshly created detail is flagged for removal at the end
                                // unless one of the branches below writes a balance into it.
                                rmdetail = true;
                                detaildf.ForEach(d => importationTarget.Details.Remove(d));
                                detail = importationTarget.Details.CreateDetail();
                                detaildf.ForEach(d => importationTarget.Details.Add(d));
                            }
                            if (detail != null)
                            {
                                detail.CodeGL = LedgerBookCode;

                                // Only plain balance details take the description, debit and
                                // credit; share and short-term debt details are left as they are.
                                if ((detail is DetailDefault)
                                    &&
                                    (!(detail is DetailActions))
                                    &&
                                    (!(detail is DetailDetteCourtTerme)))
                                {
                                    DetailDefault detail_default = ObjectUtils.Cast<DetailDefault>(detail);
                                    detail_default.Description = item.Description;
                                    detail_default.Debit = item.Debit;
                                    detail_default.Credit = item.Credit;
                                    rmdetail = false;
                                }

                                if (detail is DetailDetteLongTerme)
                                {
                                    DetailDetteLongTerme di = (DetailDetteLongTerme)detail;

                                    // With no opening balance a positive credit is a new loan;
                                    // otherwise the repaid capital is the opening balance minus
                                    // the amount, floored at zero, e.g. opening 10000 and credit
                                    // 2500 give 7500.
                                    if (di.SoldeAnP == Montant.Zero)
                                    {
                                        if (item.Credit > 0.0f)
                                            di.NewEmprunt = item.Credit;
                                    }
                                    else if (item.Credit >= Montant.Zero)
                                    {
                                        di.CapitalRembourse = (Montant)Math.Max(0.0, di.SoldeAnP.Value - item.Credit.Value);
                                    }
                                    else if (item.Debit >= Montant.Zero)
                                    {
                                        di.CapitalRembourse = (Montant)Math.Max(0.0, di.SoldeAnP.Value - item.Debit.Value);
                                    }
                                    rmdetail = false;
                                }
                            }

                            // When several items share a sub-line, it keeps the GL code of the
                            // last one written.
                            importationTarget.CodeGL = LedgerBookCode;
                            // Manual balance-check entries are removed and the defaults switched
                            // on, so the imported totals are the ones used.
                            if (importationTarget.IsBalanceVerificationDebitManual())
                            {
                                importationTarget.DeleteBalanceVerificationDebit();
                            }
                            if (importationTarget.IsBalanceVerificationCreditManual())
                            {
                                importationTarget.DeleteBalanceVerificationCredit();
                            }
                            importationTarget.UseBVCreditDefault = true;
                            importationTarget.UseBVDebitDefault = true;
                            // Amounts accumulate per sub-line: after the reset to zero, credits of
                            // 100 and 250 mapped to the same sub-line give 350.
                            if (item.Credit > Montant.Zero)
                            {
                                if (importationTarget.BVCreditDefault != null)
                                {
                                    importationTarget.BVCreditDefault += item.Credit;
                                }
                                else
                                {
                                    importationTarget.BVCreditDefault = item.Credit;
                                }
                            }
                            if (item.Debit > Montant.Zero)
                            {

                                // A null default, possible on sub-line kinds the first pass does
                                // not reset, is set rather than added to.
                                if (importationTarget.BVDebitDefault != null)
                                {
                                    importationTarget.BVDebitDefault += item.Debit;
                                }
                                else
                                {
                                    importationTarget.BVDebitDefault = item.Debit;
                                }
                            }

                            if (rmdetail)
                            {
                                // Drops the detail created above when no branch took a balance
                                // into it.
                                importationTarget.Details.Remove(detail);
                            }
                        }
                    }

                    // Runs once per task, after all of its items are written.
                    importTask.BackupMapping();
                }
            }
        }

        public bool IsMappingCompleted()
        {
            lock (this)
            {
                // True when every task has no missing mapping, and also when there are no tasks.
                return importTasks.All((importTask => importTask.MissingMappingCount == 0));
            }
        }
        #endregion Import

        #region Mapping
        /// <summary>
        /// Does not take the manager lock; the collection decides whether the mapping is new or
        /// replaces one.
        /// </summary>
        internal void AddOrReplaceMapping(ImportTask importTask, ItemMapping itemMapping)
        {
            importTask.Mapping.AddOrReplace(itemMapping);
        }
        #endregion Mapping
        #endregion Methods

        #region *** NEW *** Private Methods
        /// <summary>
        /// Only the listed sub-line kinds are reset; all others keep their manual entries and
        /// defaults.
        /// </summary>
        private void CleanUpWorkSheet()
        {
            foreach (var ligne in chiffrierManager.Chiffrier.Lignes)
            {
                foreach (var sousligne in ligne.SousLignes)
                {
                    if (sousligne is SousLigneStandard ||
                        sousligne is SousLigneUser ||
                        sousligne is SousLigneAcImmo ||
                        sousligne is SousLigneSoldeDebutActionnaires ||
                        sousligne is SousLigneSoldeDebutAssocies ||
                        sousligne is SousLigneSoldeDebutParticulier ||
                        sousligne is SousLignePrelevement
                        )
                    {
                        sousligne.DeleteBalanceVerificationCredit();
                        sousligne.DeleteBalanceVerificationDebit();
                        sousligne.BVDebitDefault = Montant.Zero;
                        sousligne.UseBVDebitDefault = true;
                        sousligne.BVCreditDefault = Montant.Zero;
                        sousligne.UseBVCreditDefault = true;
                    }
                }
            }
        }

        /// <summary>
        /// Undoes a task's last import, found through its last imported mapping and matched to
        /// items by ledger code.
        /// </summary>
        private void CleanUpWorkSheet(ImportTask importTask, bool substractAmount)
        {
            foreach (ItemMapping mapping in importTask.LastImportedMapping)
            {
                ItemMapping currentMapping = mapping;
                IChiffrierItem target = chiffrierManager.Chiffrier.GetItems(ChiffrierItemFlags.SousLignes | ChiffrierItemFlags.LignesOptionelles | ChiffrierItemFlags.LignesAvecSousLignes,
                                                                            (c) => c.NoSousLigneComplet == currentMapping.Destination)
                                       .FirstOrDefault();

                if (target == null)
                {
                    // Unlike Import, this fallback looks up the line by the destination value, and
                    // only a sub-line target is processed further.
                    target = chiffrierManager.Chiffrier.Lignes.FirstOrDefault(l => l.NoLigne == currentMapping.Destination);
                }

                if (target is ISousLigne)
                {
                    ISousLigne importationTarget = (ISousLigne)target;

                    Item item = importTask.Items.Find(i => i.LedgerBookCode == currentMapping.ImportItemID);
                    if (item != null)
                    {
                        // With substractAmount true, a default debit of 350 less an item debit of
                        // 100 leaves 250; reaching exactly zero turns the default off and clears
                        // it.
                        if (item.Debit > Montant.Zero && importationTarget.BVDebitDefault != null && substractAmount)
                        {
                            importationTarget.BVDebitDefault -= item.Debit;
                            if (importationTarget.BVDebitDefault == Montant.Zero)
                            {
                                importationTarget.UseBVDebitDefault = false;
                                importationTarget.BVDebitDefault = null;
                            }
                        }

                        if (item.Credit > Montant.Zero && importationTarget.BVCreditDefault != null && substractAmount)
                        {
                            importationTarget.BVCreditDefault -= item.Credit;
                            if (importationTarget.BVCreditDefault == Montant.Zero)
                            {
                                importationTarget.UseBVCreditDefault = false;
                                importationTarget.BVCreditDefault = null;
                            }
                        }

                        // The suffix rule matches Import: index 0 keeps the plain code; every
                        // later index gets "-" and the user id.
                        int taskId = importTasks.IndexOf(importTask);
                        string LedgerBookCode = currentMapping.ImportItemID;
                        if (taskId > 0)
                            LedgerBookCode = currentMapping.ImportItemID + "-" + importTask.Config.UserId;
                        var subline = chiffrierManager.Chiffrier.GetItems(ChiffrierItemFlags.SousLignes,
                                                                    (c) => c.NoSousLigneComplet == currentMapping.Destination);
                        // Agricultural stock details are never cleared, even when their GL code
                        // matches.
                        var detaildf = importationTarget.Details.Where(d => d.CodeGL == LedgerBookCode && (!(d is DetailStockAgricole))).ToList();
                        // Only the balance-carrying details whose GL code matches are zeroed; a
                        // debt detail is cleared in the same field Import
                        // would have set, based on whether it has an opening balance.
                        foreach (var detail in detaildf)
                        {
                            if (detail is DetailDefault &&
                                !(detail is DetailActions) &&
                                !(detail is DetailDetteCourtTerme))
                            {
                                DetailDefault df = (DetailDefault)detail;
                                df.Debit = Montant.Zero;
                                df.Credit = Montant.Zero;
                            }
                            else if (detail is DetailDetteLongTerme)
                            {
                                DetailDetteLongTerme di = (DetailDetteLongTerme)detail;
                                if (di.SoldeAnP == Montant.Zero)
                                {
                                    di.NewEmprunt = Montant.Zero;
                                }
                                else
                                {
                                    di.CapitalRembourse = Montant.Zero;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves each destination of a source mapping against the current worksheet and drops
        /// the ones that cannot be placed.
        /// </summary>
        private void OrganizeMapping(ItemMappingCollection sourceMapping)
        {
            List<ItemMapping> unmapableItem = new List<ItemMapping>();
            foreach (var item in sourceMapping)
            {
                ItemMapping currentItemMapping = item;
                IChiffrierItem target = chiffrierManager.Chiffrier.GetItems(ChiffrierItemFlags.SousLignes | ChiffrierItemFlags.LignesOptionelles | ChiffrierItemFlags.LignesAvecSousLignes,
                                                                            (c) => c.NoSousLigneComplet == currentItemMapping.Destination)
                                       .FirstOrDefault();

                if (target == null)
                {
                    target = chiffrierManager.Chiffrier.Lignes.FirstOrDefault(l => l.NoLigne == currentItemMapping.Destination);
                }

                if (target == null)
                {
                    // in some case, we could have a mapping with line / sousligne
                    string[] temp = item.Destination.Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                    if (temp.Length > 0)
                    {
                        target = chiffrierManager.Chiffrier.Lignes.FirstOrDefault(l => l.NoLigne == temp[0]);
                    }
                    if (target == null)
                    {
                        unmapableItem.Add(item);
                        continue;
                    }
                    else
                    {
                        item.Destination = target.NoLigne;
                    }
                }

                if (target is ISousLigne)
                {
                    ISousLigne importationTarget = (ISousLigne)target;
                    ILigne importationTargetLigne = importationTarget.Ligne;
                    //the mapped sub line holds no balance value field, so the mapping goes to its line
                    bool balanceFieldFound =
                        importationTarget.Details.Any(detail => ((detail is DetailDefault && !(detail is DetailActions) && !(detail is DetailDetteCourtTerme)) || detail is DetailCout));
                    if (!balanceFieldFound)
                        item.Destination = importationTargetLigne.NoLigne;
                    continue;
                }
            }
            //remove unmapable items for further processing
            unmapableItem.ForEach((i) => { sourceMapping.Remove(i); });
        }
        #endregion Private Methods

        #region Methods - Path
        internal string GetOldMappingPath(string mappingName)
        {
            // Path in the legacy Mapping folder, e.g. name "BV" gives "…/Mappings/BV.gefmap".
            return GetMappingFolderPath() + Path.DirectorySeparatorChar + mappingName + ImportManager.MappingFileExt;
        }
        internal string GetMappingPath(string mappingName)
        {
            // Same file name, but in the current year's Import folder.
            return GetImportFolderPath() + Path.DirectorySeparatorChar + mappingName + ImportManager.MappingFileExt;
        }
        String GetImportFolderPath()
        {
            // Creates the folder on demand, so every caller gets a directory that exists.
            if (!Directory.Exists(clientManager.ClientDataYearDirectory + Path.DirectorySeparatorChar + ImportFolder))
            {
                Directory.CreateDirectory(clientManager.ClientDataYearDirectory + Path.DirectorySeparatorChar + ImportFolder);
            }

            return clientManager.ClientDataYearDirectory + Path.DirectorySeparatorChar + ImportFolder;
        }
        String GetLastYearImportFolderPath()
        {
            // Created even when last year has no data, so ImportLastYearMapping always has a
            // folder to scan.
            if (!Directory.Exists(clientManager.ClientDataLastYearDirectory + Path.DirectorySeparatorChar + ImportFolder))
            {
                Directory.CreateDirectory(clientManager.ClientDataLastYearDirectory + Path.DirectorySeparatorChar + ImportFolder);
            }

            return clientManager.ClientDataLastYearDirectory + Path.DirectorySeparatorChar + ImportFolder;
        }
        private String GetMappingFolderPath()
        {
            if (!Directory.Exists(clientManager.ClientDataDirectory + Path.DirectorySeparatorChar + MappingFolder))
            {
                Directory.CreateDirectory(clientManager.ClientDataDirectory + Path.DirectorySeparatorChar + MappingFolder);
            }

            return clientManager.ClientDataDirectory + Path.DirectorySeparatorChar + MappingFolder;
        }
        private void ImportLastYearMapping()
        {
            string sourceFolder = GetLastYearImportFolderPath();
            string destFolder = GetImportFolderPath();
            if (!Directory.Exists(destFolder))
            {
                Directory.CreateDirectory(destFolder);
            }
            foreach (string file in Directory.GetFiles(sourceFolder, "*.*", System.IO.SearchOption.AllDirectories))
            {
                // Searches subfolders too; each target path replaces the source folder in the
                // file's path with the destination folder, and existing files are overwritten.
                if (Path.GetExtension(file) == MappingFileExt)
                {
                    File.Copy(file, file.Replace(sourceFolder, destFolder), true);
                }
            }
        }

        #endregion Methods - Path
    }
}
