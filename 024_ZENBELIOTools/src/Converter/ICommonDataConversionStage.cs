/*
 * One step that converts shared data, using only the old firm, its institutions and a status
 * reporter.
 */
using ZENBELIO.Core.Managers;

namespace ZENBELIO.Tools.Converter
{
    public interface ICommonDataConversionStage
    {
        #region Properties

        string Stage { get; }

        #endregion

        #region Methods

        void Execute(Cabinet.Cabinet cabinetOld, global::Client.InstitutionsFinancieres.Institution[] institutionsOld, IStatusReporter reporter);

        #endregion
    }
}
