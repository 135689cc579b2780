/*
 * Base for the column formula groups, which stores a required identifier that each subclass passes
 * through its constructor.
 */
using System;

namespace ZENBELIO.Core.Documents.Etats.Formulas.Chiffrier
{
    public abstract class ColonnesWrapper
    {
        private readonly string identifier;

        public ColonnesWrapper(string identifier)
        {
            // Assigns the field and tests it in one step, so a null or an empty identifier both
            // throw ArgumentNullException.
            if (String.IsNullOrEmpty(this.identifier = identifier))
            {
                throw new ArgumentNullException("identifier");
            }
        }

        public string Identifier
        {
            get { return identifier; }
        }
    }
}
