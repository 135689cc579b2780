/*
 * Exposes the text of an update script to be run.
 */
namespace ZENBELIO.Data.Update
{
    internal interface IScriptProvider
    {
        string ScriptContent { get; }
    }
}
