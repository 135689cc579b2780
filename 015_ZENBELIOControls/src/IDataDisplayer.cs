/*
 * A generic contract for a display that holds a model of type T and shows a given instance.
 */
using System.Windows.Forms;

using ZENBELIO.Data.Validators;

using DevComponents.DotNetBar;
using ZENBELIO.Data;

namespace ZENBELIO.Controls
{
    public interface IDataDisplayer <T>
    {
        T DataModel { get; set; }

        void ShowData(T _obj);
    }
}
