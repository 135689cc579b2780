/*
 * Supplies PDFsharp with font files. The constructor scans the font folders once, reads each .ttf
 * file's family and style names from its name table, and maps a key to the first file found for
 * it; a key is the lower-case family, "|", then "b" for bold and "i" for italic. ResolveTypeface
 * turns a requested family into one of these keys, trying the family itself, then its listed
 * substitutes, then the general sans fallbacks. GetFont returns the bytes of the file behind a
 * key. Register puts one instance into PDFsharp's global settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using PdfSharp.Fonts;

namespace Commons.Print.Printers
{
    /// <summary>
    /// Gives PDFsharp the TrueType fonts installed on the machine (the system font folders),
    /// found by the family and style names inside each font file. Windows families missing here
    /// fall back to their metric-compatible Liberation faces, anything else to a sans face.
    /// </summary>
    public class PdfFontResolver : IFontResolver
    {
        /// <summary>
        /// Each row starts with a requested family in lower case, followed by the faces tried in
        /// order when that family is missing. The first row's fallbacks are also the last resort
        /// for any family.
        /// </summary>
        private static readonly string[][] Substitutes =
        {
            new[] { "arial", "liberation sans", "arimo", "dejavu sans" },
            new[] { "helvetica", "liberation sans", "arimo", "dejavu sans" },
            new[] { "times new roman", "liberation serif", "tinos", "dejavu serif" },
            new[] { "courier new", "liberation mono", "cousine", "dejavu sans mono" },
        };

        private readonly Dictionary<string, string> files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public PdfFontResolver()
        {
            // Folders that do not exist are skipped. Subfolders are searched too, and only files
            // ending in .ttf are read.
            foreach (string folder in FontFolders().Where(Directory.Exists))
            {
                foreach (string file in Directory.GetFiles(folder, "*.*", SearchOption.AllDirectories)
                                                 .Where(f => f.EndsWith(".ttf", StringComparison.OrdinalIgnoreCase)))
                {
                    string family, style;
                    if (ReadNames(file, out family, out style))
                    {
                        // Bold and italic come from the style name: "Bold Italic" gives family|bi,
                        // and "Oblique" counts as italic.
                        string key = Key(family, style.IndexOf("bold", StringComparison.OrdinalIgnoreCase) >= 0,
                                         style.IndexOf("italic", StringComparison.OrdinalIgnoreCase) >= 0 || style.IndexOf("oblique", StringComparison.OrdinalIgnoreCase) >= 0);
                        // The first file found for a key wins, so the order of FontFolders decides
                        // between duplicates.
                        if (!files.ContainsKey(key))
                        {
                            files[key] = file;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Installs the resolver once, unless PDFsharp already has one.
        /// </summary>
        public static void Register()
        {
            // The lock makes the check and the assignment one step, so concurrent callers of
            // Register build only one resolver.
            lock (Substitutes)
            {
                if (GlobalFontSettings.FontResolver == null)
                {
                    GlobalFontSettings.FontResolver = new PdfFontResolver();
                }
            }
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            // Example: "Times New Roman" in bold tries times new roman|b, then liberation serif|b,
            // tinos|b and dejavu serif|b, then the sans fallbacks.
            string name = (familyName ?? string.Empty).Trim().ToLowerInvariant();
            var candidates = new List<string> { name };
            candidates.AddRange(Substitutes.Where(s => s[0] == name).SelectMany(s => s.Skip(1)));
            // The sans fallbacks are appended for every family, even one already listed, so a
            // candidate may simply be tried twice.
            candidates.AddRange(Substitutes[0].Skip(1));

            foreach (string candidate in candidates)
            {
                // An exact style match for the candidate comes first. Otherwise its regular face
                // is returned with the bold and italic flags, which asks PDFsharp to simulate the
                // style.
                if (files.ContainsKey(Key(candidate, bold, italic)))
                {
                    return new FontResolverInfo(Key(candidate, bold, italic));
                }

                if (files.ContainsKey(Key(candidate, false, false)))
                {
                    return new FontResolverInfo(Key(candidate, false, false), bold, italic);
                }
            }

            // When no candidate is installed, any face found is used with simulated style. The
            // result is null only when no font was found at all.
            string any = files.Keys.FirstOrDefault();
            return any == null ? null : new FontResolverInfo(any, bold, italic);
        }

        public byte[] GetFont(string faceName)
        {
            string file;
            // The file is read again on each call; an unknown face name gives null.
            return files.TryGetValue(faceName, out file) ? File.ReadAllBytes(file) : null;
        }

        private static string Key(string family, bool bold, bool italic)
        {
            // Example: ("DejaVu Sans", true, false) gives "dejavu sans|b", and regular gives
            // "dejavu sans|".
            return family.ToLowerInvariant() + (bold ? "|b" : "|") + (italic ? "i" : string.Empty);
        }

        private static IEnumerable<string> FontFolders()
        {
            yield return "/usr/share/fonts";
            yield return "/usr/local/share/fonts";
            yield return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".fonts");
            yield return Path.Combine(Environment.GetEnvironmentVariable("WINDIR") ?? "C:\\Windows", "Fonts");
        }

        /// <summary>
        /// Reads the family (name id 1) and style (name id 2) from the font's 'name' table.
        /// </summary>
        private static bool ReadNames(string file, out string family, out string style)
        {
            // A read error, a short file or an offset out of range lands in the catch, and the
            // file is skipped.
            family = null;
            style = null;
            try
            {
                using (var stream = File.OpenRead(file))
                {
                    // Offset table: the table count is the 16-bit value at byte 4, and one 16-byte
                    // directory record per table follows from byte 12. Each record holds a tag, a
                    // checksum, an offset and a length.
                    byte[] header = Read(stream, 0, 12);
                    int tables = U16(header, 4);
                    byte[] records = Read(stream, 12, 16 * tables);
                    for (int t = 0; t < tables; t++)
                    {
                        if (Encoding.ASCII.GetString(records, 16 * t, 4) != "name")
                        {
                            continue;
                        }

                        // The record's offset at +8 and length at +12 locate the name table in the
                        // file.
                        byte[] data = Read(stream, U32(records, 16 * t + 8), (int)U32(records, 16 * t + 12));
                        // Name table header: record count at 2 and string storage offset at 4. The
                        // 12-byte name records start at 6, with the platform at +0, the name id at
                        // +6, the length at +8 and the string offset at +10.
                        int count = U16(data, 2);
                        int strings = U16(data, 4);
                        for (int n = 0; n < count; n++)
                        {
                            int entry = 6 + 12 * n;
                            int platform = U16(data, entry);
                            int nameId = U16(data, entry + 6);
                            // Only the family (1) and style (2) names are read, and only from
                            // platforms 3 and 1.
                            if ((nameId != 1 && nameId != 2) || (platform != 3 && platform != 1))
                            {
                                continue;
                            }

                            int length = U16(data, entry + 8);
                            int offset = strings + U16(data, entry + 10);
                            // Platform 3 strings are read as UTF-16 big-endian and platform 1
                            // strings as ASCII.
                            string value = platform == 3
                                ? Encoding.BigEndianUnicode.GetString(data, offset, length)
                                : Encoding.ASCII.GetString(data, offset, length);
                            // A platform 3 name replaces any earlier one, so the last platform 3
                            // record wins. A platform 1 name is kept only when nothing has been
                            // read yet.
                            if (nameId == 1 && (family == null || platform == 3))
                            {
                                family = value;
                            }
                            else if (nameId == 2 && (style == null || platform == 3))
                            {
                                style = value;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            // A key needs both names, so a file missing either one is not registered.
            return family != null && style != null;
        }

        private static byte[] Read(Stream stream, long position, int length)
        {
            var buffer = new byte[length];
            // Seeks first, so the stream must be seekable. It loops because Read may return fewer
            // bytes than asked.
            stream.Position = position;
            int read = 0;
            while (read < length)
            {
                int n = stream.Read(buffer, read, length - read);
                if (n == 0)
                {
                    // A file that ends early throws here, and ReadNames turns that into false.
                    throw new EndOfStreamException();
                }

                read += n;
            }

            return buffer;
        }

        private static int U16(byte[] data, int offset)
        {
            // Font tables are big-endian: the first byte is the high byte.
            return (data[offset] << 8) | data[offset + 1];
        }

        private static uint U32(byte[] data, int offset)
        {
            // Returns uint so that a value with the top bit set stays positive; Read takes the
            // offset as a long.
            return ((uint)U16(data, offset) << 16) | (uint)U16(data, offset + 2);
        }
    }
}
