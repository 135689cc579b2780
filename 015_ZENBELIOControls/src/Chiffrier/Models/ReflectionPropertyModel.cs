/*
 * Binds a grid cell to one named public property of any object through reflection, reading or
 * writing that property on each call.
 */
using System.Reflection;
using SourceGrid3;
using SourceGrid3.Cells.Models;

namespace ZENBELIO.Controls.Chiffrier.Models
{
    public class ReflectionPropertyModel : IValueModel
    {
        private object target;
        private PropertyInfo info;

        public ReflectionPropertyModel(object target, string propertyName)
        {
            this.target = target;
            // The property is looked up once, on the runtime type. An unknown name leaves info
            // null, so every later GetValue or SetValue call throws.
            info = target.GetType().GetProperty(propertyName);
        }

        public object GetValue(CellContext cellContext)
        {
            return info.GetValue(target, null);
        }

        public void SetValue(CellContext cellContext, object p_Value)
        {
            info.SetValue(target, p_Value, null);
        }
    }
}
