/*
 * Contract holding a raw and a converted value, each with its own presence check and delete, plus
 * a ValueChanged event.
 */
using System;

namespace ZENBELIO.Documents.Etats
{
    public interface IManualValue
    {
        object Value { get; set; }
        object ConvertedValue { get; set; }
        bool HasValue { get; }
        bool HasConvertedValue { get; }
        void DeleteValue();
        void DeleteConvertedValue();
        event EventHandler ValueChanged;
    }
}
