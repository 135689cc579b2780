// Part of the SQL Server Compact stand-in: turns the SQL CE dialect the project writes into SQLite
// (INFORMATION_SCHEMA.TABLES, ISNULL, CONVERT, IDENTITY, N'' literals), registers the SQL CE
// functions SQLite lacks (NEWID, GETDATE) and maps SQL CE column types to the .NET types SQL CE
// returns.
using System.Collections.Generic;
using System.Data.SQLite;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Data.SqlServerCe
{
    internal static class SqlCeDialect
    {
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;

        private static readonly Regex Literal = new Regex(@"N?'(?:[^']|'')*'", Options);
        private static readonly Regex LiteralMark = new Regex("\u0001(\\d+)\u0001");
        private static readonly Regex InformationSchemaTables = new Regex(@"\bINFORMATION_SCHEMA\s*\.\s*TABLES\b", Options);
        private static readonly Regex IsNull = new Regex(@"\bISNULL\s*\(", Options);
        private static readonly Regex Convert = new Regex(@"\bCONVERT\s*\(", Options);
        private static readonly Regex Identity = new Regex(
            @"\b(?:BIG|SMALL)?INT\s+(?:NOT\s+NULL\s+)?IDENTITY\s*(?:\(\s*\d+\s*,\s*\d+\s*\))?(?:\s+NOT\s+NULL)?(?:\s+PRIMARY\s+KEY)?",
            Options);

        /// <summary>The table list SQL CE shows as INFORMATION_SCHEMA.TABLES.</summary>
        private const string TablesView =
            "(SELECT name AS TABLE_NAME, 'TABLE' AS TABLE_TYPE FROM sqlite_master " +
            "WHERE type = 'table' AND name NOT LIKE 'sqlite%')";

        private static readonly object registerLock = new object();
        private static bool registered;

        public static string Translate(string sql)
        {
            if (string.IsNullOrEmpty(sql))
                return sql;

            // String literals are set aside so that nothing inside them is rewritten.
            var literals = new List<string>();
            string text = Literal.Replace(sql, m =>
            {
                string literal = m.Value[0] == '\'' ? m.Value : m.Value.Substring(1);
                literals.Add(literal);
                return "\u0001" + (literals.Count - 1) + "\u0001";
            });

            text = InformationSchemaTables.Replace(text, TablesView);
            text = IsNull.Replace(text, "IFNULL(");
            text = Identity.Replace(text, "INTEGER PRIMARY KEY AUTOINCREMENT");
            text = RewriteConvert(text);

            return LiteralMark.Replace(text, m => literals[int.Parse(m.Groups[1].Value)]);
        }

        public static bool ReadsSchema(string sql)
        {
            return sql != null && InformationSchemaTables.IsMatch(sql);
        }

        /// <summary>CONVERT(type, expression[, style]) becomes CAST(expression AS type).</summary>
        private static string RewriteConvert(string text)
        {
            Match match;
            while ((match = Convert.Match(text)).Success)
            {
                int start = match.Index + match.Length;
                var parts = new List<string>();
                int depth = 0, partStart = start, end = -1;
                for (int i = start; i < text.Length && end < 0; i++)
                {
                    char c = text[i];
                    if (c == '(')
                        depth++;
                    else if (c == ')' && depth > 0)
                        depth--;
                    else if (c == ')' || (c == ',' && depth == 0))
                    {
                        parts.Add(text.Substring(partStart, i - partStart).Trim());
                        partStart = i + 1;
                        if (c == ')')
                            end = i;
                    }
                }
                if (end < 0 || parts.Count < 2)
                    throw new ArgumentException("CONVERT needs a type and an expression: " + text);

                string type = parts[0], expression = parts[1];
                // SQLite keeps dates as text; a cast to a "datetime" (numeric) type would spoil them.
                string replacement = type.StartsWith("datetime", StringComparison.OrdinalIgnoreCase)
                    ? "(" + expression + ")"
                    : "CAST(" + expression + " AS " + type + ")";
                text = text.Substring(0, match.Index) + replacement + text.Substring(end + 1);
            }
            return text;
        }

        public static string QuoteName(string name)
        {
            string bare = name.Trim();
            if (bare.Length > 1 && bare[0] == '[' && bare[bare.Length - 1] == ']')
                bare = bare.Substring(1, bare.Length - 2);
            return "\"" + bare.Replace("\"", "\"\"") + "\"";
        }

        public static void RegisterFunctions()
        {
            lock (registerLock)
            {
                if (registered)
                    return;
                SQLiteFunction.RegisterFunction(typeof(NewIdFunction));
                SQLiteFunction.RegisterFunction(typeof(GetDateFunction));
                registered = true;
            }
        }

        /// <summary>
        /// Values come back as the .NET types SQL CE gives for its column types where SQLite's own
        /// choice differs: real is a Single, and an IDENTITY column (declared INTEGER here) an Int32.
        /// </summary>
        public static void AddTypeMappings(SQLiteConnection connection)
        {
            connection.AddTypeMapping("INTEGER", DbType.Int32, false);
            connection.AddTypeMapping("REAL", DbType.Single, false);
        }

        /// <summary>NEWID(): a new uniqueidentifier, stored as SQLite keeps Guid parameters.</summary>
        [SQLiteFunction(Name = "NEWID", Arguments = 0, FuncType = FunctionType.Scalar)]
        private sealed class NewIdFunction : SQLiteFunction
        {
            public override object Invoke(object[] args)
            {
                return Guid.NewGuid().ToByteArray();
            }
        }

        /// <summary>GETDATE(): the local date and time.</summary>
        [SQLiteFunction(Name = "GETDATE", Arguments = 0, FuncType = FunctionType.Scalar)]
        private sealed class GetDateFunction : SQLiteFunction
        {
            public override object Invoke(object[] args)
            {
                return DateTime.Now;
            }
        }
    }
}
