/*
 * Wraps the implicit string-to-Email conversion: any exception it raises yields false with
 * Email.Empty, otherwise true with the converted value.
 */
using ZENBELIO.Data.Types;
using System;

namespace ZENBELIO.Tools.Converter.Converters {
    public static class OldEmailConverter {
        public static bool TryParse(string email, out Email newEmail) {
            newEmail = Email.Empty;
            try {
                newEmail = email;
                return true;
            }
            catch {
                return false;
            }
        }
    }
}
