/*
 * Each test instance gets its own temp folder, created in the constructor and deleted in Dispose.
 * The tests cover SimpleComptable files separated by semicolons with a header and by commas
 * without one, Avantage fixed-width files, an unknown importer id, and a mapping file written and
 * read back.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using ZENBELIO.Core.ImportExport.Import.TrialBalance;

namespace ZENBELIO.Tests.Core
{
    /// <summary>
    /// Import of a trial balance: the importer chosen by its id reads the accounts of the
    /// exported file; the mappings account -> worksheet line are kept in a file between imports.
    /// </summary>
    public class TrialBalanceImportTests : IDisposable
    {
        /// <summary>
        /// Guid.ToString("N") gives 32 hex digits with no dashes, so every instance gets a folder
        /// name of its own.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "zb-bv-" + Guid.NewGuid().ToString("N"));

        public TrialBalanceImportTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private string Write(string name, string text)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void SimpleComptableFileGivesItsAccountsWithoutTheHeader()
        {
            Importer importer = ImporterFactory.Instance.Create("SimpleComptable");
            // The header line must be skipped. Account 1000 has only a debit and account 2100 only
            // a credit, so each assertion below reads only the filled side.
            string file = Write("bv.csv", "GL;Description;Debit;Credit\r\n1000;Encaisse;1500.00;\r\n2100;Fournisseurs;;250.50\r\n");

            var items = importer.Import(file);

            Assert.Equal(new[] { "1000", "2100" }, items.Select(i => i.LedgerBookCode));
            Assert.Equal("Encaisse", items[0].Description);
            Assert.Equal(1500.00, items[0].Debit.Value);
            Assert.Equal(250.50, items[1].Credit.Value);
        }

        [Fact]
        public void SimpleComptableFileWithCommasIsReadWithTheCommaLayout()
        {
            Importer importer = ImporterFactory.Instance.Create("SimpleComptable");
            // This file has no header line and a trailing empty credit field.
            string file = Write("bv.csv", "1000,Encaisse,100,\r\n");

            var item = importer.Import(file).Single();

            Assert.Equal("1000", item.LedgerBookCode);
            Assert.Equal(100.0, item.Debit.Value);
        }

        [Fact]
        public void AvantageFileIsCutByColumnWidths()
        {
            Importer importer = ImporterFactory.Instance.Create("Avantage");
            // The columns are 7 characters for the code, 40 for the description, 15 for the
            // right-aligned debit and 18 blanks for the credit. That is 80 characters in all, so
            // the debit sits at characters 47 to 61.
            string line = "1000".PadRight(7) + "Encaisse".PadRight(40) + "75.25".PadLeft(15) + "".PadLeft(18);
            // The title line, shorter than the code and description columns, is no account.
            string file = Write("bv.txt", "BALANCE DE VERIFICATION AU 31/12/2025\r\n" + line + "\r\n");

            var item = importer.Import(file).Single();

            Assert.Equal("1000", item.LedgerBookCode);
            Assert.Equal("Encaisse", item.Description);
            Assert.Equal(75.25, item.Debit.Value);
        }

        [Fact]
        public void UnknownImporterIdGivesNoImporter()
        {
            // An unknown id must give null rather than throw.
            Assert.Null(ImporterFactory.Instance.Create("Inconnu"));
        }

        [Fact]
        public void SavedMappingIsReadBackWithItsDestinations()
        {
            var mapping = new ItemMappingCollection();
            // The same account 1000 is added twice. The single mapping read back equals the second
            // one, so AddOrReplace must replace the earlier entry rather than keep both.
            mapping.AddOrReplace(new ItemMapping("1000") { NoLigne = "100100", Destination = "100100-1" });
            mapping.AddOrReplace(new ItemMapping("1000") { NoLigne = "100200", Destination = "100200-2" });
            string file = Path.Combine(folder, "BV.gefmap");

            mapping.Save(file);
            var read = ItemMappingCollection.CreateFromFile(file);

            var only = Assert.Single(read);
            // Assert.Equal compares the two mappings with ItemMapping's Equals, so the comparison
            // holds only if that method compares their values.
            Assert.Equal(new ItemMapping("1000") { NoLigne = "100200", Destination = "100200-2" }, only);
        }
    }
}
