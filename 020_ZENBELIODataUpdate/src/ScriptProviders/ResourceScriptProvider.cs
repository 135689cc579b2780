/*
 * Supplies script text read from a resource embedded in this assembly, loading it on the first
 * ScriptContent read and caching it afterwards.
 */
using System;
using System.IO;
using System.Reflection;

namespace ZENBELIO.Data.Update.ScriptProviders
{
    internal sealed class ResourceScriptProvider : IScriptProvider
    {
        private readonly string _resourceName;
        private string _scriptContent;

        public ResourceScriptProvider(string resourceName)
        {
            if (string.IsNullOrEmpty(resourceName))
            {
                throw new ArgumentNullException("resourceName");
            }

            _resourceName = resourceName;
            _scriptContent = null;
        }

        public string ScriptContent
        {
            get
            {
                // Only null triggers a load, so an empty resource is cached as well. A name with
                // no matching resource makes GetManifestResourceStream return null, and the
                // StreamReader constructor then throws.
                return _scriptContent ?? (_scriptContent = LoadScriptContent());
            }
        }

        private string LoadScriptContent()
        {
            using (StreamReader reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream(_resourceName)))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
