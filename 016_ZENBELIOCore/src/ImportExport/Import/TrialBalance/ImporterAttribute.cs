/*
 * Attribute pairing a string identifier with an importer Type; both are set once by the
 * constructor and only exposed for reading.
 */
using System;

namespace ZENBELIO.Core.ImportExport.Import.TrialBalance
{
  public class ImporterAttribute : Attribute
  {
    private readonly string uniqueId = string.Empty;
    private readonly Type importerType;

    public ImporterAttribute(string id, Type type)
    {
      this.uniqueId = id;
      this.importerType = type;
    }

    public string UniqueId
    {
      get { return uniqueId; }
    }

    public Type ImporterType
    {
      get { return importerType; }
    }
  }
}
