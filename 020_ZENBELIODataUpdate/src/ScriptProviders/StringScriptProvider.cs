/*
 * Supplies script text passed in as a string, returned unchanged.
 */
using System;

namespace ZENBELIO.Data.Update.ScriptProviders
{
    internal sealed class StringScriptProvider : IScriptProvider
    {
        private readonly string _scriptContent;

        public StringScriptProvider(string scriptContent)
        {
            // Empty text is rejected as well, with the same ArgumentNullException as null.
            if (string.IsNullOrEmpty(scriptContent))
            {
                throw new ArgumentNullException("scriptContent");
            }

            _scriptContent = scriptContent;
        }

        public string ScriptContent
        {
            get
            {
                return _scriptContent;
            }
        }
    }
}
