using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Formules;

namespace ZENBELIO.Export.NoteComplementaires
{
    /// <summary>
    /// Writes the activated supplementary notes, in their print order, as plain text: the note's
    /// title, then one line a printed row with its cells separated by tabs (check boxes left out),
    /// and a blank line between notes.
    /// </summary>
    public class NCExporter
    {
        private readonly OrderedDocuments _notes;

        public NCExporter(OrderedDocuments notes)
        {
            _notes = notes;
        }

        public void Export(string fileName)
        {
            File.WriteAllText(fileName, GetText(), Encoding.UTF8);
        }

        public void ExportToClipboard()
        {
            string text = GetText();
            if (text.Length > 0)
                Clipboard.SetText(text);
        }

        private string GetText()
        {
            var sb = new StringBuilder();
            if (_notes == null)
                return string.Empty;
            foreach (DocumentEtat note in _notes.Where(n => n.Etat != null && n.Etat.Activated))
            {
                if (sb.Length > 0)
                    sb.AppendLine();
                sb.AppendLine(note.Etat.Titre);
                foreach (Row row in note.Etat.Rows.Where(r => r.IsVisible(VisibleState.PrintVisible)))
                {
                    string line = string.Join("\t", row.Cells.Where(c => !c.IsBooleanValue).Select(c => Format(c.Value))).TrimEnd('\t');
                    if (line.Length > 0)
                        sb.AppendLine(line);
                }
            }
            return sb.ToString();
        }

        private static string Format(object value)
        {
            if (value == null)
                return string.Empty;
            if (value is Montant)
                return ((Montant)value).ToString();
            return Convert.ToString(value);
        }
    }
}
