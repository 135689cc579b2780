/*
 * One step of converting an old client. Stage names the step, and Execute applies it using old
 * client, firm and institution data plus the mappings.
 */
using ZENBELIO.Core.Managers;

namespace ZENBELIO.Tools.Converter
{
    public interface IClientConversionStage
    {
        #region Properties

        string Stage { get; }

        #endregion

        #region Methods

        void Execute(ConvertOptions convertOptions, global::Client.Client clientOld, Cabinet.Cabinet cabinetOld, global::Client.InstitutionsFinancieres.Institution[] institutionsOld, ChiffrierMapping chiffrierMapping, EtatMapping etatMapping, IStatusReporter reporter);

        #endregion
    }
}
