using ZENBELIO.Data.Types;
using System;

namespace ZENBELIO.Tools.Converter.Converters {
    public static class OldTelephoneConverter {
        private const string OldEmptyTelephone = "   .   .";

        public static bool TryParse(string oldTelephone, out Telephone telephone) {
            telephone = Telephone.Empty;
            try {
                // The legacy blank pattern yields Telephone.Empty; any other value is
                // passed to the Telephone conversion.
                if(oldTelephone == OldEmptyTelephone) {
                    telephone = Telephone.Empty;
                    return true;
                }
                telephone = oldTelephone;
                return true;
            }
            catch {
                return false;
            }
        }
    }
}
