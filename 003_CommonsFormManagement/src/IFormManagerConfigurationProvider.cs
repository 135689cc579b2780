/*
 * Declares a setup step that receives a configurable form manager to register its parts.
 */
namespace Commons.FormManagement
{
    public interface IFormManagerConfigurationProvider
    {
        void Configure(IConfigurableFormManager manager);
    }
}
