/*
 * Base for importers that read column-based text files: Import passes the file name to
 * ColumnImport, which builds a ColumnFileReader over the shared ReaderConfig and returns every
 * item it reads.
 */
using System.Collections.Generic;
using ZENBELIO.Core.ImportExport.Import.TrialBalance.Parser;

namespace ZENBELIO.Core.ImportExport.Import.TrialBalance
{
  public abstract class ColumnImporter : Importer
  {
    internal const string
      FileFilterCsv = "Fichiers CSV (*.csv)|*.csv";
    internal const string
      SupporterFileTypeCsv = "Fichiers CSV";

    internal const string
      FileFilterTxt = "Fichiers TXT (*.txt)|*.txt";
    internal const string
      SupporterFileTypeTxt = "Fichiers TXT";

    /// <summary>
    /// Joins the two filter pairs with a pipe, so a file dialog offers TXT and CSV as two separate
    /// choices.
    /// </summary>
    internal const string
      FileFilterTxtCsv = FileFilterTxt + "|" + FileFilterCsv;
    internal const string
      SupporterFileTypeTxtCsv = "Fichiers TXT et CSV";

    /// <summary>
    /// Subclasses adjust this single configuration before Import runs; a new reader is built from
    /// it on each call.
    /// </summary>
    protected readonly ColumnFileReaderConfiguration ReaderConfig =
      new ColumnFileReaderConfiguration() ;

    protected virtual List<Item> ColumnImport(string fileName)
    {
      return new ColumnFileReader(ReaderConfig).ReadAll(fileName);

    }
    public override List<Item> Import(string fileName)
    {
      return ColumnImport(fileName);
    }
  }
}
