/*
 * Flags enum in which AE equals A combined with E (1 | 2 = 3).
 */
using System;

namespace ZENBELIO.Core.ImportExport.Export.TEDF
{
  [Flags]
  public enum TEDFDataType
  {
    A = 1,
    E = 2,
    AE = 3
  };
}
