/*
 * Grid cell editor for DateTime values: text is valid when DateTime.TryParse accepts it, and
 * GetEditedValue parses the current Value into a DateTime.
 */
using Commons.SourceGridExtensions.Cells.Editors;

namespace ZENBELIO.Controls.Chiffrier.Editors
{
    public class DateTimeEditor : TextBoxXEditor
    {
        public DateTimeEditor()
            : base(typeof(System.DateTime))
        {
        }

        protected override bool Validate(string p)
        {
            System.DateTime time;
            return System.DateTime.TryParse(p, out time);
        }

        public override object GetEditedValue()
        {
            return System.DateTime.Parse(this.Value);
        }
    }
}
