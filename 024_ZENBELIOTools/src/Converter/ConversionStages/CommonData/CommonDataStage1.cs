/*
 * Copies the legacy firm record's name, email, phone, fax, street line, postal code, province and
 * city onto the Cabinet held by the injected common-data manager, after reporting a status message
 * if a reporter is given. Phone and fax are replaced only when Telephone.TryParse succeeds, so an
 * unparsable legacy value leaves the current number in place. A postal code that fails validation
 * becomes empty instead of stopping the stage.
 */
using Cabinet;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Types;
using ZENBELIO.Tools.Converter.Converters;
using System;

namespace ZENBELIO.Tools.Converter.ConversionStages.CommonData {
    /// <summary>
    /// Conversion du cabinet
    /// </summary>
    public sealed class CommonDataStage1 : ICommonDataConversionStage {
        readonly ZENBELIO.Core.Managers.ICommonDataManager _commonDataManager;

        public CommonDataStage1(ICommonDataManager commonDataManager) {
            if(commonDataManager is null) {
                throw new ArgumentNullException(nameof(commonDataManager));
            }
            _commonDataManager = commonDataManager;
        }
        public string Stage => "1";

        public void Execute(Cabinet.Cabinet cabinetOld, global::Client.InstitutionsFinancieres.Institution[] institutionsOld, IStatusReporter reporter) {
            reporter?.SetStatus("Conversion du cabinet");
            // The manager's Cabinet is edited in place and nothing is returned, so the changes
            // exist only in that shared object.
            ICabinet cabinet = _commonDataManager.Cabinet;
            cabinet.RaisonSociale = cabinetOld.RaisonSociale;
            cabinet.InformationContact.Email = cabinetOld.Courriel ?? string.Empty;

            if(Telephone.TryParse(cabinetOld.Telecopieur, out Telephone telephone)) {
                cabinet.InformationContact.Telecopieur = telephone;
            }
            if(Telephone.TryParse(cabinetOld.Telephone, out telephone)) {
                cabinet.InformationContact.Telephone = telephone;
            }
            cabinet.InformationContact.Adresse.AdresseLigne1 = cabinetOld.Adresse ?? string.Empty;
            // The legacy value goes through CodePostalCanadien's implicit conversion, which can
            // throw ValidationException; catching it keeps the empty default.
            CodePostalCanadien cp = string.Empty;
            try {
                cp = cabinetOld.CodePostal;
            }
            catch(ValidationException) { }
            cabinet.InformationContact.Adresse.CodePostal = cp;
            cabinet.InformationContact.Adresse.Pays = "Canada";
            // ProvinceConverter returns QUEBEC for a missing or unrecognised province.
            cabinet.InformationContact.Adresse.Region = ProvinceConverter.ToProvince(cabinetOld.Province).ToString();
            cabinet.InformationContact.Adresse.Ville = cabinetOld.Ville ?? string.Empty;

        }
    }
}
