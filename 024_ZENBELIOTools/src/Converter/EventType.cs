/*
 * Severity levels for converter event log entries: error, warning or information.
 */
using ZENBELIO.Core.Managers;

namespace ZENBELIO.Tools.Converter
{
    public enum EventType
    {
        Error,
        Warning,
        Information
    }
}
