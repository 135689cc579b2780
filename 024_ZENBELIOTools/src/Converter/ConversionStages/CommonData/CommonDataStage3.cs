/*
 * Registers each legacy supplier of the firm with the shared Cabinet through FournisseurBuilder,
 * after posting a status message when a reporter is given.
 */
using Cabinet;
using ZENBELIO.Core.Managers;
using ZENBELIO.Tools.Converter.Builders;
using System;

namespace ZENBELIO.Tools.Converter.ConversionStages.CommonData {
    public sealed class CommonDataStage3 : ICommonDataConversionStage {
        readonly ZENBELIO.Core.Managers.ICommonDataManager commonDataManager;

        public CommonDataStage3(ICommonDataManager commonDataManager) {
            if(commonDataManager is null) {
                throw new ArgumentNullException(nameof(commonDataManager));
            }
            this.commonDataManager = commonDataManager;
        }
        public string Stage => "3";

        public void Execute(Cabinet.Cabinet cabinetOld, global::Client.InstitutionsFinancieres.Institution[] institutionsOld, IStatusReporter reporter) {
            reporter?.SetStatus("Conversion des fournisseurs");
            // GetFournisseur's return value is discarded, so only the call matters. Enumerating a
            // null fournisseurs or Items throws NullReferenceException.
            foreach(Fournisseur ancienFournisseur in cabinetOld.fournisseurs.Items) {
                FournisseurBuilder.GetFournisseur(commonDataManager.Cabinet, ancienFournisseur);
            }
        }
    }
}
