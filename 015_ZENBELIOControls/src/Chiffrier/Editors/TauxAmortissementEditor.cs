/*
 * Grid cell editor for TauxAmortissement values: Validate accepts what TauxAmortissement.TryParse
 * accepts, and GetEditedValue parses the current Value with TauxAmortissement.Parse.
 */
using ZENBELIO.Data.Types;
using Commons.SourceGridExtensions.Cells.Editors;

namespace ZENBELIO.Controls.Chiffrier.Editors
{
    public class TauxAmortissementEditor : TextBoxXEditor
    {
        public TauxAmortissementEditor()
            : base(typeof(TauxAmortissement))
        {
        }

        protected override bool Validate(string p)
        {
            TauxAmortissement r;
            return TauxAmortissement.TryParse(p, out r);
        }

        public override object GetEditedValue()
        {
            return TauxAmortissement.Parse(Value);
        }
    }
}
