/*
 * FormDescriptor holds the fixed recipe for one mission form: the embedded resource name, the
 * Document type used as the lookup key, the id, a default section, a shortcut and a provider. Its
 * Provider, CanCopyValues and CopyValues properties read straight through to that provider, so a
 * null provider makes each of them throw.
 */
using System;
using System.Collections.Generic;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Documents.MissionExamen.Formulas;

namespace ZENBELIO.Documents.MissionExamen
{
    internal class FormDescriptor
    {
        public readonly string File;
        public readonly Document Type;

        public FormulasProvider Provider
        {
            get { return provider.FormulasProvider; }
        }

        public bool CanCopyValues
        {
            get { return provider.CanCopyValues; }
        }

        public Action CopyValues
        {
            get { return provider.CopyValues; }
        }
   
        public string DefaultSection { get; set; }

        public int Id { get; private set; }

        public string Shortcut { get; set; }

        public IList<Document> Dependencies { get; set; }

        public readonly IMissionExamenFormulasProvider provider;

        /// <summary>
        /// Dependencies start as a new empty list, so descriptors built with this overload never
        /// hold null there.
        /// </summary>
        public FormDescriptor(int id, string file, Document type, IMissionExamenFormulasProvider provider) : this(id, file, type, provider, new List<Document>())
        {
        }

        public FormDescriptor(int id, string file, Document type, IMissionExamenFormulasProvider provider, List<Document> dependencies)
        {
            Id = id;
            File = file;
            Type = type;
            this.provider = provider;
            Dependencies = dependencies;
        }
    }
}
