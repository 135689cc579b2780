/*
 * Grid cell editor for Pourcentage values: validation and conversion both rely on
 * Pourcentage.TryParse, and GetEditedValue parses the current Value. Unlike MontantEditor, a null
 * or unparsable value sets ConvertingStatus.Error instead of undoing the edit.
 */
using ZENBELIO.Data.Types;
using Commons.SourceGridExtensions.Cells.Editors;
using DevAge.ComponentModel;

namespace ZENBELIO.Controls.Chiffrier.Editors
{
    public class PourcentageEditor : TextBoxXEditor
    {
        public PourcentageEditor()
            : base(typeof(Pourcentage))
        {
        }

        protected override bool Validate(string p)
        {
            Pourcentage r;
            return Pourcentage.TryParse(p, out r);
        }

        public override object GetEditedValue()
        {
            return Pourcentage.Parse(Value);
        }

        protected override void OnConvertingObjectToValue(ConvertingObjectEventArgs e)
        {
            // Null is checked first because the parse below calls ToString on the value.
            if (e.Value == null)
            {
                e.ConvertingStatus = ConvertingStatus.Error;
                return;
            }
            e.ConvertingStatus = ConvertingStatus.Standard;
            Pourcentage result;
            if (Pourcentage.TryParse(e.Value.ToString(), out result))
            {
                e.Value = result;
                e.ConvertingStatus = ConvertingStatus.Completed;
            }
            else
            {
                e.ConvertingStatus = ConvertingStatus.Error;
                return;
            }
        }
    }
}
