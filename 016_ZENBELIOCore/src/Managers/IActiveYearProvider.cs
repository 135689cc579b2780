/*
 * Supplies the active, next and previous year as strings.
 */
using System;

namespace ZENBELIO.Core.Managers
{
  public interface IActiveYearProvider
  {
    String Year { get; }
    String NextYear { get; }
    String LastYear { get; }
  }
}
