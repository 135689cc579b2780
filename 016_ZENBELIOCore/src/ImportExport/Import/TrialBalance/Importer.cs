using System;
using System.Collections.Generic;
using System.Drawing;
using ZENBELIO.Core.ImportExport.Import.TrialBalance.Ledger.Generic;
using ZENBELIO.Core.ImportExport.Import.TrialBalance.Ledger.QuickBooks;
using ZENBELIO.Core.ImportExport.Import.TrialBalance.Ledger.SimpleComptable;
using Avantage = ZENBELIO.Core.ImportExport.Import.TrialBalance.Ledger.Avantage.Avantage;

namespace ZENBELIO.Core.ImportExport.Import.TrialBalance
{
    /// <summary>
    /// Base Class for Trial Balance Importers
    /// </summary>
    public abstract class Importer
    {
        /// <summary>
        /// This id is stored in the task config and used in mapping file names, so changing it
        /// breaks existing saved settings.
        /// </summary>
        public abstract string UniqueId { get; }

        /// <summary>
        /// Ex.: "Avantage", "QuickBooks"
        /// </summary>
        public abstract string AccountingSoftwareName { get; }

        public abstract Image AccountingSoftwareLogo { get; }

        /// <summary>
        /// String[Filter Description + '|' + Filter]
        /// </summary>
        public abstract string FileFilters { get; }

        /// <summary>
        /// /String[Filter Description + '(' + Supported File Type + ')']
        /// </summary>
        public abstract string SupportedFileType { get; }

        protected Importer() { }

        /// <summary>
        /// Returns the accounts read from the file; ImportTask replaces its item list with this
        /// result.
        /// </summary>
        public abstract List<Item> Import(string fileName);

    }
}
