/*
 * Grid cell editor for Montant values, built on TextBoxXEditor. Left and right arrows are passed
 * on through InvokePreviewKeyDown instead of the base key handling. Conversion turns the entered
 * text into a Montant and restores the previous value when it does not parse.
 */
using ZENBELIO.Data.Types;
using Commons.SourceGridExtensions.Cells.Editors;
using DevAge.ComponentModel;
using System.Windows.Forms;

namespace ZENBELIO.Controls.Chiffrier.Editors
{
    public class MontantEditor : TextBoxXEditor
    {
        public MontantEditor()
            : base(typeof(Montant))
        {
        }

#region override
        protected override void EditorPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Left:
                case Keys.Right:
                    //pour gérer le | les flêches doivent aller au textbox correspondant
                    InvokePreviewKeyDown(e);
                    return;
                default:
                    break;
            }
            base.EditorPreviewKeyDown(sender, e);
        }

        protected override void OnConvertingObjectToValue(ConvertingObjectEventArgs e)
        {
            e.ConvertingStatus = ConvertingStatus.Standard;
            Montant result;
            if (e.Value != null && Montant.TryParse(e.Value.ToString(), out result))
            {
                e.Value = result;
                e.ConvertingStatus = ConvertingStatus.Completed;
            }
            else
            {
                // Null or unparsable input is undone instead of rejected, and both branches report
                // Completed, so this conversion never sets an error status.
                UndoEditValue();
                e.ConvertingStatus = ConvertingStatus.Completed;
            }

        }
#endregion
    }
}
