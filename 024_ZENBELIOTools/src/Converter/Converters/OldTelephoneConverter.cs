using ZENBELIO.Data.Types;
using System;

namespace ZENBELIO.Tools.Converter.Converters {
    public static class OldTelephoneConverter {
        private const string OldEmptyTelephone = "   .   .";

        public static bool TryParse(string oldTelephone, out Telephone telephone) {
            telephone = Telephone.Empty;
            try {
                // The assignment below always runs afterwards, so the legacy blank pattern is
                // passed to the Telephone conversion like any other value.
                if(oldTelephone == OldEmptyTelephone) {
                    telephone = Telephone.Empty;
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
