/*
 * Parses free-form date strings from legacy data into DateTime. Both methods first try
 * DateTime.TryParse with the current culture. If that fails, they split the text on '-', '/' or
 * '.' into three integers; the year is the first one above 1900, and the month is whichever of the
 * other two is 12 or less. TryParse reports failure by returning false, while ToDate asks the user
 * for a replacement through RecuperationDateDialog.
 */
using ZENBELIO.Tools.Converter.Recuperations;
using System;

namespace ZENBELIO.Tools.Converter.Converters {
    public static class OldDateConverter {

        /// <summary>
        /// Blank or whitespace-only input counts as success with DateTime.MinValue. Null input
        /// throws in Trim, which is caught, so the method returns false.
        /// </summary>
        public static bool TryParse(string oldDate, out DateTime dateTime) {
            dateTime = DateTime.MinValue;
            try {
                if(string.IsNullOrEmpty(oldDate.Trim())) {
                    return true;
                }
                if(!DateTime.TryParse(oldDate, out dateTime)) {
                    // An eight-digit run is read as 4-2-2 digits: one hyphen goes after the fourth
                    // character and, once it is in, another after the seventh, so the split below
                    // yields three parts.
                    if(oldDate.Length == 8 && int.TryParse(oldDate.Trim(), out int _)) {
                        oldDate = oldDate.Insert(4, "-");
                        oldDate = oldDate.Insert(7, "-");
                    }
                    string[] dates = oldDate.Trim().Split(new char[] { '-', '/', '.' }, StringSplitOptions.RemoveEmptyEntries);
                    var y1 = int.Parse(dates[0]);
                    var y2 = int.Parse(dates[1]);
                    var y3 = int.Parse(dates[2]);
                    #region AAAA
                    // Example: parts 5, 20 and 2001 skip this branch and the next. In the last
                    // branch 20 is above 12, so the result is year 2001, month 5, day 20.
                    if(y1 > 1900) {
                        if(y2 <= 12 && y3 > 12) {
                            dateTime = new DateTime(y1, y2, y3);
                            return true;
                        }
                        // When both remaining numbers are 12 or less and differ, or both exceed
                        // 12, no test holds and the method ends with false. Equal values are
                        // accepted because their order does not matter.
                        if(y2 > 12 && y3 <= 12 || y2 == y3) {
                            dateTime = new DateTime(y1, y3, y2);
                            return true;
                        }
                    }
                    #endregion
                    #region MMYYYY
                    else if(y2 > 1900) {
                        if(y1 <= 12 && y3 > 12) {
                            dateTime = new DateTime(y2, y1, y3);
                            return true;
                        }
                        if(y1 > 12 && y3 <= 12 || y1 == y3) {
                            dateTime = new DateTime(y2, y3, y1);
                            return true;
                        }
                    }
                    #endregion
                    #region DDMMYYYY
                    else if(y3 > 1900) {
                        if(y1 <= 12 && y2 > 12) {
                            dateTime = new DateTime(y3, y1, y2);
                            return true;
                        }
                        if(y1 > 12 && y2 <= 12 || y1 == y2) {
                            dateTime = new DateTime(y3, y2, y1);
                            return true;
                        }
                    }
                    #endregion
                }
                // This is also reached when a year branch matches but both of its inner tests
                // fail, because the else-if chain never tries the other layouts.
                return false;
            }
            catch {
                return false;
            }
        }


        /// <summary>
        /// Applies the same rules as TryParse, but blank input returns MinValue. Any failure,
        /// including the FormatException when no layout fits, opens a modal dialog that names the
        /// use argument and shows the text, after any hyphen insertion, as the previous value. OK
        /// returns the entered date; any other result gives MinValue.
        /// </summary>
        private static DateTime ToDate(string oldDate, string use) {
            try {
                if(string.IsNullOrEmpty(oldDate.Trim())) {
                    return DateTime.MinValue;
                }
                if(!DateTime.TryParse(oldDate, out DateTime dateTime)) {
                    if(oldDate.Length == 8 && int.TryParse(oldDate.Trim(), out int _)) {
                        oldDate = oldDate.Insert(4, "-");
                        oldDate = oldDate.Insert(7, "-");
                    }
                    string[] dates = oldDate.Trim().Split(new char[] { '-', '/', '.' }, StringSplitOptions.RemoveEmptyEntries);
                    var y1 = int.Parse(dates[0]);
                    var y2 = int.Parse(dates[1]);
                    var y3 = int.Parse(dates[2]);
                    #region AAAA
                    if(y1 > 1900) {
                        if(y2 <= 12 && y3 > 12) {
                            return new DateTime(y1, y2, y3);
                        }
                        if(y2 > 12 && y3 <= 12 || y2 == y3) {
                            return new DateTime(y1, y3, y2);
                        }
                    }
                    #endregion
                    #region MMYYYY
                    else if(y2 > 1900) {
                        if(y1 <= 12 && y3 > 12) {
                            return new DateTime(y2, y1, y3);
                        }
                        if(y1 > 12 && y3 <= 12 || y1 == y3) {
                            return new DateTime(y2, y3, y1);
                        }
                    }
                    #endregion
                    #region DDMMYYYY
                    else if(y3 > 1900) {
                        if(y1 <= 12 && y2 > 12) {
                            return new DateTime(y3, y1, y2);
                        }
                        if(y1 > 12 && y2 <= 12 || y1 == y2) {
                            return new DateTime(y3, y2, y1);
                        }
                    }
                    #endregion
                    throw new FormatException();
                }
                return dateTime;
            }
            catch {
                using(RecuperationDateDialog rdd = new RecuperationDateDialog()) {
                    rdd.Description = "Veuillez remplacer la date de '" + use + "'";
                    rdd.ValeurPrecedente = oldDate;
                    if(rdd.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                        return rdd.NouvelleValeur;
                    }
                    return DateTime.MinValue;
                }
            }
        }
    }
}
