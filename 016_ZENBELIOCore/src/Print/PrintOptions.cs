/*
 * Byte flags; ForcePrint combined with GenerateTableOfContentElements by OR gives 3.
 */
using System;

namespace ZENBELIO.Core.Print
{
  [Flags]
  public enum PrintOptions : byte
  { 
    None = 0,
    ForcePrint = 0x01,


    GenerateTableOfContentElements = 0x02
  }
}
