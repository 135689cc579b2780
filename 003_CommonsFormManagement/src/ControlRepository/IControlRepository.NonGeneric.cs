using System.Windows.Forms;

namespace Commons.FormManagement.ControlRepository
{
    /// <summary>
    /// Control repository for plain controls.
    /// </summary>
    public interface IControlRepository : IControlRepository<Control>
    {
    }
}
