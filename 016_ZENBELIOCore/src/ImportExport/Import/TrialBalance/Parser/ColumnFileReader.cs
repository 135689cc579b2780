using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Core.ImportExport.Import.TrialBalance.Parser
{
    /// <summary>
    /// Reads the accounts of a trial balance text file laid out as the configuration says, after
    /// the header lines. Each column is cut at its separator, in order, or by its width when the
    /// columns have fixed widths (the last one then takes the rest of the line; a column is found
    /// when the line reaches its start). A line becomes an account when every column is
    /// found, the account code is not empty and each amount is empty or a number; other lines
    /// (titles, headers, totals) are skipped. A DebitCreditItem column holds a signed balance:
    /// positive is a debit, negative a credit.
    /// </summary>
    public class ColumnFileReader
    {
        /// <summary>
        /// Files without a byte order mark are read as Windows ANSI, as the accounting programs
        /// write them.
        /// </summary>
        private const int AnsiCodePage = 1252;

        private readonly ColumnFileReaderConfiguration configuration;

        public ColumnFileReader(ColumnFileReaderConfiguration configuration)
        {
            if (configuration == null)
                throw new ArgumentNullException(nameof(configuration));
            this.configuration = configuration;
        }

        public List<Item> ReadAll(string fileName)
        {
            var items = new List<Item>();
            using (var reader = new StreamReader(fileName, Encoding.GetEncoding(AnsiCodePage), true))
            {
                string line;
                for (int i = 0; i < configuration.HeaderRowCount && reader.ReadLine() != null; i++)
                {
                }
                while ((line = reader.ReadLine()) != null)
                {
                    Item item = ReadLine(line);
                    if (item != null)
                        items.Add(item);
                }
            }
            return items;
        }

        private Item ReadLine(string line)
        {
            var item = new Item { Debit = Montant.Zero, Credit = Montant.Zero };
            int position = 0;
            for (int i = 0; i < configuration.ColumnInfos.Count; i++)
            {
                ColumnInfo column = configuration.ColumnInfos[i];
                bool last = i == configuration.ColumnInfos.Count - 1;
                if (position > line.Length)
                    return null;
                string text;
                if (configuration.HasFixedColumnWidth)
                {
                    int width = last ? line.Length - position : Math.Min(column.Width, line.Length - position);
                    text = line.Substring(position, width);
                    position += column.Width;
                }
                else
                {
                    int end = line.IndexOf(column.Separator, position, StringComparison.Ordinal);
                    if (end < 0)
                    {
                        if (!last)
                            return null;
                        end = line.Length;
                    }
                    text = line.Substring(position, end - position);
                    position = end + column.Separator.Length;
                }
                text = text.Trim().Trim('"').Trim();

                if (!SetValue(item, column.Type, text))
                    return null;
            }
            return string.IsNullOrEmpty(item.LedgerBookCode) ? null : item;
        }

        private static bool SetValue(Item item, ColumnType type, string text)
        {
            switch (type)
            {
                case ColumnType.LedgeBookCode:
                    item.LedgerBookCode = text;
                    return true;
                case ColumnType.Description:
                    item.Description = text;
                    return true;
                case ColumnType.DebitItem:
                case ColumnType.CreditItem:
                case ColumnType.DebitCreditItem:
                    Montant montant = Montant.Zero;
                    if (text.Length > 0 && !Montant.TryParse(text, out montant))
                        return false;
                    if (type == ColumnType.DebitItem)
                        item.Debit = montant;
                    else if (type == ColumnType.CreditItem)
                        item.Credit = montant;
                    else if (montant >= Montant.Zero)
                        item.Debit = montant;
                    else
                        item.Credit = -montant;
                    return true;
                default:
                    return true;
            }
        }
    }
}
