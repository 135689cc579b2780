/*
 * A view control with a settable item list, a selected item and a selection-change event.
 */
using System;
namespace ZENBELIO.Data.Controllers.Common
{
    public interface IComboBoxControl : IControl
    {
        object[] Items { get; set; }
        object SelectedItem { get; set; }
        
        event EventHandler SelectedItemChanged;
    }
}
