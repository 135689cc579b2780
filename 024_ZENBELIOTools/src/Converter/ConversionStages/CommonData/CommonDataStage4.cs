/*
 * Passes each legacy financial institution from the supplied array to
 * InstitutionFinanciereBuilder.GetInstitution together with the shared Cabinet, after reporting a
 * status message if a reporter exists. The firm record itself is not read.
 */
using Cabinet;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Data.Types;
using ZENBELIO.Tools.Converter.Builders;
using ZENBELIO.Tools.Converter.Converters;
using System;

namespace ZENBELIO.Tools.Converter.ConversionStages.CommonData {
    /// <summary>
    /// Conversion des institutions financières
    /// </summary>
    public sealed class CommonDataStage4 : ICommonDataConversionStage {
        readonly ZENBELIO.Core.Managers.ICommonDataManager commonDataManager;

        public CommonDataStage4(ICommonDataManager commonDataManager) {
            if(commonDataManager is null) {
                throw new ArgumentNullException(nameof(commonDataManager));
            }
            this.commonDataManager = commonDataManager;
        }
        public string Stage => "4";

        public void Execute(Cabinet.Cabinet cabinetOld, global::Client.InstitutionsFinancieres.Institution[] institutionsOld, IStatusReporter reporter) {
            reporter?.SetStatus("Conversion des institutions financières");
            // The array is enumerated directly, so a null institutionsOld throws
            // NullReferenceException and an empty one does nothing. The builder's result is
            // discarded.
            foreach(global::Client.InstitutionsFinancieres.Institution instituion in institutionsOld) {
                InstitutionFinanciereBuilder.GetInstitution(commonDataManager.Cabinet, instituion);
            }
        }
    }
}
