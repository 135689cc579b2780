/*
 * Base update step: Update receives the INF file name and does nothing unless overridden.
 */
namespace ZENBELIO.Data.Update
{
    public class UpdateAction
    {
        public virtual void Update(string fileName)
        {
        }
    }
}
