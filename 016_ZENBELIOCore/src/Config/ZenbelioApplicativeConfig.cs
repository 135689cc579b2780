/*
 * Holds a single settable SignatureNumeriqueActivated flag, with no persistence logic.
 */
using ZENBELIO.Core.ImportExport.Import.TrialBalance;

namespace ZENBELIO.Core.Config
{
   public class ZenbelioApplicativeConfig
    {
        public bool SignatureNumeriqueActivated { get; set; }
    }
}
