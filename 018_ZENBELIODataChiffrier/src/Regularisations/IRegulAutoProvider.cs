/*
 * Per-line automatic regularisation settings keyed by a ligneID string; they are enumerable,
 * indexable and toggled with Enable, Disable and IsEnabled.
 */
using System.Collections.Generic;

namespace ZENBELIO.Data.Chiffrier.Regularisations
{
    public interface IRegulAutoProvider
    {
       IEnumerable<RegulAutoSetting> Items { get; }

       RegulAutoSetting this[string ligneID] { get; }

       void Enable(string ligneID);
       void Disable(string ligneID);
       bool IsEnabled(string ligneID);
    }
}
