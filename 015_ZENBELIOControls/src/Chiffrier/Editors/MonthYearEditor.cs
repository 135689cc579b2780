using System;
using Commons.SourceGridExtensions.Cells.Editors;

namespace ZENBELIO.Controls.Chiffrier.Editors
{
    public class MonthYearEditor : TextBoxXEditor
    {
        public MonthYearEditor()
            : base(typeof(string))
        {
        }

        /// <summary>
        /// Empty input is valid; otherwise the text must be month then year, split on "-" or the
        /// current culture's date separator, such as "3-2024" or "3/2024".
        /// </summary>
        protected override bool Validate(string p)
        {
            if (String.IsNullOrEmpty(p))
                return true;

            string[] arr = p.Split(("-" + System.Globalization.DateTimeFormatInfo.CurrentInfo.DateSeparator).ToCharArray());

            // Parts after the second are ignored, so "3/2024/9" still passes.
            if (arr.Length < 2)
                return false;

            int month;
            int year;

            if (!Int32.TryParse(arr[0], out month))
                return false;

            if (!Int32.TryParse(arr[1], out year))
                return false;

            // The DateTime constructor rejects month 13 or year 0, so a valid text names a real
            // month.
            try
            {
                new System.DateTime(year, month, 1);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public override object GetEditedValue()
        {
            // The text is returned as typed, with no conversion to a date.
            return this.Value;
        }
    }
}
