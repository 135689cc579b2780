/*
 * Shared base of every control interface: Enabled, plus InvokeRequired and Invoke in the Windows
 * Forms shape.
 */
using System;

namespace ZENBELIO.Data.Controllers
{
    public interface IControl
    {
        bool Enabled { get; set; }
        bool InvokeRequired { get; }
        object Invoke(Delegate method);
    }
}
