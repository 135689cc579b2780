using System.Collections.Generic;
using ZENBELIO.Documents;

namespace ZENBELIO.Tools.Converter
{
    public partial class EtatMapping
    {
        /// <summary>
        /// Builds the two tables the lookups read: statement document → old statement number, and
        /// old statement number → (new row, new cell) → old line and column. The old platform's
        /// statement numbers and cell positions are not in this code base, so the tables start
        /// empty: ClientStage7 then skips every statement (Contains is false) and ClientStage8
        /// finds no note for an old number, leaving the new defaults in place.
        /// </summary>
        private void Initialize()
        {
            etatMapping = new Dictionary<Document, NoEtat>();
            _RowCellMapping = new Dictionary<int, Dictionary<RowCellID, OldCellID>>();
        }
    }
}
