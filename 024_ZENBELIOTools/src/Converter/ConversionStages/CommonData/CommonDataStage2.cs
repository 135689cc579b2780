/*
 * Converts each legacy accountant of the firm into an IComptable obtained through ComptableBuilder
 * from the shared common-data manager. It then fills in the title, professional grouping,
 * signature path, the flag for using the firm's contact, postal code, extension, country,
 * province, city and phone. Entries whose name and first name are both null or empty are skipped,
 * and so are those for which ComptableBuilder.TryGet returns false.
 */
using Cabinet;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Data.Types;
using ZENBELIO.Tools.Converter.Builders;
using ZENBELIO.Tools.Converter.Converters;
using System;

namespace ZENBELIO.Tools.Converter.ConversionStages.CommonData {
    /// <summary>
    /// Conversion des comptables
    /// </summary>
    public sealed class CommonDataStage2 : ICommonDataConversionStage {
        readonly ZENBELIO.Core.Managers.ICommonDataManager commonDataManager;

        public CommonDataStage2(ICommonDataManager commonDataManager) {
            if(commonDataManager is null) {
                throw new ArgumentNullException(nameof(commonDataManager));
            }
            this.commonDataManager = commonDataManager;
        }
        public string Stage => "2";

        public void Execute(Cabinet.Cabinet cabinetOld, global::Client.InstitutionsFinancieres.Institution[] institutionsOld, IStatusReporter reporter) {
            reporter?.SetStatus("Conversion des comptables");
            foreach(Cabinet.Comptable ancienComptable in cabinetOld.Comptables) {
                // An accountant with only one of the two names is still converted; the entry is
                // skipped only when both are missing.
                if(!string.IsNullOrEmpty(ancienComptable.Nom) || !string.IsNullOrEmpty(ancienComptable.Prenom)) {
                    if(ComptableBuilder.TryGet(commonDataManager, ancienComptable.Nom, ancienComptable.Prenom, out IComptable comptable)) {
                        // The boolean from AppellationBuilder.TryGet is not checked, so whatever
                        // it places in the out parameter is assigned, even when it returns false.
                        AppellationBuilder.TryGet(commonDataManager, ancienComptable.Appellation, out Appellation appelation);
                        comptable.Appellation = appelation;
                        comptable.RegroupementProfessionnel = ancienComptable.Regroupement ?? string.Empty;
                        comptable.SignatureFilePath = ancienComptable.CheminSignature ?? string.Empty;
                        comptable.UtiliserContactCabinet = ancienComptable.AdresseCabinet;
                        // The firm uses the same pattern: a postal code rejected by the
                        // CodePostalCanadien conversion with ValidationException leaves the code
                        // empty.
                        CodePostalCanadien cp = string.Empty;
                        try {
                            cp = ancienComptable.CodePostal;
                        }
                        catch(ValidationException) { }
                        comptable.InformationContact.Adresse.CodePostal = cp;
                        comptable.InformationContact.TelephonePoste = ancienComptable.Poste ?? string.Empty;
                        comptable.InformationContact.Adresse.Pays = "Canada";
                        // ProvinceConverter gives QUEBEC for null, empty or unrecognised province
                        // text.
                        comptable.InformationContact.Adresse.Region = ProvinceConverter.ToProvince(ancienComptable.Province).ToString();
                        comptable.InformationContact.Adresse.Ville = ancienComptable.Ville ?? string.Empty;
                        // This relies on the implicit string-to-Telephone conversion, unlike the
                        // fax and phone number for the firm, which use TryParse; a bad number is
                        // skipped here.
                        try {
                            comptable.InformationContact.Telephone = ancienComptable.Telephone ?? string.Empty;
                        }
                        catch(ValidationException) { }
                    }
                }
            }
        }
    }
}
