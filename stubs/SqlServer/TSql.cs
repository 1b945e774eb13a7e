// The SQL Server stand-in's T-SQL: the forms the app sends, turned into SQLite, and the results sent
// back with each column's SQL Server type (the declared type, or the values' type for expressions).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServer
{
    public static class TSql
    {
        /// <summary>T-SQL to SQLite: three-part names, SCOPE_IDENTITY(), TOP n, '+' on text, IDENTITY and case-insensitive text in DDL.</summary>
        public static string Translate(string sql)
        {
            sql = Regex.Replace(sql, @"\b(\w+)\.dbo\.", "$1.", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bdbo\.", "", RegexOptions.IgnoreCase);
            // last_insert_rowid() comes back as an integer, so the column goes out as int (or
            // bigint). SQL Server types SCOPE_IDENTITY() as numeric(38,0), so readers there get a
            // decimal instead.
            sql = Regex.Replace(sql, @"\bSCOPE_IDENTITY\s*\(\s*\)", "last_insert_rowid()", RegexOptions.IgnoreCase);
            // T-SQL needs no ';' between statements: a SELECT right after a text literal starts a new one.
            sql = Regex.Replace(sql, @"'(\s+)(?=select\b)", "';$1", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"(@\w+)\s*\+\s*'", "$1 || '");
            sql = Regex.Replace(sql, @"'\s*\+\s*(@\w+)", "' || $1");
            sql = Regex.Replace(sql, @"\bint\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)(\s+PRIMARY\s+KEY)?", "integer PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\b(n?varchar\s*\()\s*max\s*\)", "${1}8000)", RegexOptions.IgnoreCase);
            // SQLite's NOCASE folds only ASCII letters, so 'É' and 'é' compare unequal here,
            // unlike under the server's case-insensitive collation. SQLite also enforces no
            // declared length, so text that is too long is stored instead of failing with a
            // truncation error.
            sql = Regex.Replace(sql, @"\b(n?varchar\s*\(\s*\d+\s*\))", "$1 COLLATE NOCASE", RegexOptions.IgnoreCase);
            // A datetime column takes only text that SQL Server converts: ISO 'yyyy-MM-dd HH:mm:ss', us_english 'M/d/yyyy h:mm:ss tt', or '' (1900-01-01).
            sql = Regex.Replace(sql, @"\b(\w+)\s+datetime\b(?=\s*[,)])", "$1 datetime CHECK ($1 IS NULL OR $1 = '' OR datetime($1) IS NOT NULL OR $1 LIKE '%/%/% %:%')", RegexOptions.IgnoreCase);
            for (Match top; (top = Regex.Match(sql, @"\bSELECT\s+TOP\s*\(?\s*(\d+)\s*\)?\s", RegexOptions.IgnoreCase)).Success;)
            {
                var end = EndOfSelect(sql, top.Index + top.Length);
                sql = sql.Substring(0, top.Index) + "SELECT " + sql.Substring(top.Index + top.Length, end - top.Index - top.Length)
                    + " LIMIT " + top.Groups[1].Value + sql.Substring(end);
            }
            return sql;
        }

        /// <summary>Where a SELECT ends: its closing parenthesis, its ';' or the end of the text.</summary>
        static int EndOfSelect(string sql, int at)
        {
            var depth = 0;
            for (var quoted = false; at < sql.Length; at++)
            {
                var c = sql[at];
                if (c == '\'')
                    quoted = !quoted;
                else if (quoted)
                    continue;
                else if (c == '(')
                    depth++;
                else if (c == ')' && depth-- == 0 || c == ';' && depth == 0)
                    return at;
            }
            return at;
        }

        /// <summary>Runs a batch and writes its result sets and row counts, or the error, as SQL Server would.</summary>
        public static void Run(SqliteConnection db, string sql, Dictionary<string, object> parameters, Tds reply, bool rpc)
        {
            byte inner = rpc ? (byte)0xFF : (byte)0xFD;
            try
            {
                using var command = db.CreateCommand();
                command.CommandText = Translate(sql);
                foreach (var (name, value) in parameters ?? new Dictionary<string, object>())
                    command.Parameters.AddWithValue(name, Bind(value));
                using var reader = command.ExecuteReader();
                do
                {
                    if (reader.FieldCount == 0)
                        continue;
                    var rows = new List<object[]>();
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row.Select(v => v is DBNull ? null : v).ToArray());
                    }
                    var columns = Columns(db, reader, rows);
                    reply.Columns(columns);
                    foreach (var row in rows)
                        reply.Row(columns, row.Select((v, i) => Convert(v, columns[i].Kind)).ToArray());
                    reply.Done(Tds.DoneMore, 0xC1, rows.Count, inner);
                } while (reader.NextResult());
                Finish(reply, rpc, 0, reader.RecordsAffected);
            }
            catch (Exception e) when (e is SqliteException || e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                // Every SQLite error is reported as error 102, constraint violations included. SQL
                // Server uses 102 only for syntax errors; there a duplicate key is 2627 and a
                // failed check or foreign key is 547.
                reply.Error(e is SqliteException ? 102 : 245, e.Message);
                Finish(reply, rpc, Tds.DoneError, -1);
            }
        }

        static void Finish(Tds reply, bool rpc, ushort status, long count)
        {
            if (!rpc)
            {
                reply.Done(status, 0xC3, count);
                return;
            }
            reply.Done(status, 0xC3, count, 0xFF);
            reply.ReturnStatus();
            reply.Done(status, 0, -1, 0xFE);
        }

        /// <summary>
        /// Decimal parameters are stored as double, so beyond about 15 significant digits they lose
        /// precision that a SQL Server decimal would keep.
        /// </summary>
        static object Bind(object value) => value switch
        {
            null => DBNull.Value,
            decimal d => (double)d,
            DateTime t => t.ToString(t.Millisecond == 0 ? "yyyy-MM-dd HH:mm:ss" : "yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture),
            bool b => b ? 1 : 0,
            _ => value,
        };

        /// <summary>Each column's type: the declared type of its table's column, else that of its values.</summary>
        static (string Name, Kind Kind, byte Scale, bool Long)[] Columns(SqliteConnection db, SqliteDataReader reader, List<object[]> rows)
        {
            var schema = reader.GetSchemaTable();
            var columns = new (string Name, Kind Kind, byte Scale, bool Long)[reader.FieldCount];
            for (int i = 0; i < columns.Length; i++)
            {
                var values = rows.Select(r => r[i]).Where(v => v != null).ToList();
                var table = schema.Rows[i]["BaseTableName"] as string;
                var declared = string.IsNullOrEmpty(table) ? "" : Declared(db, schema.Rows[i]["BaseSchemaName"] as string, table, (string)schema.Rows[i]["BaseColumnName"]);
                var kind = KindOf(declared, values);
                var scale = Regex.Match(declared, @",\s*(\d+)\)") is { Success: true } m ? byte.Parse(m.Groups[1].Value) : (byte)4;
                var isLong = values.OfType<string>().Any(s => s.Length > 4000);
                columns[i] = (reader.GetName(i), kind, scale, isLong);
            }
            return columns;
        }

        static string Declared(SqliteConnection db, string schemaName, string table, string column)
        {
            using var command = db.CreateCommand();
            command.CommandText = $"SELECT type FROM \"{(string.IsNullOrEmpty(schemaName) ? "main" : schemaName)}\".pragma_table_info($table) WHERE name = $column COLLATE NOCASE";
            command.Parameters.AddWithValue("$table", table);
            command.Parameters.AddWithValue("$column", column);
            return command.ExecuteScalar() as string ?? "";
        }

        static Kind KindOf(string declared, List<object> values)
        {
            switch (Regex.Match(declared.ToLowerInvariant(), @"^\w+").Value)
            {
                case "int": case "integer": case "smallint": case "tinyint": return Kind.Int;
                case "bigint": return Kind.BigInt;
                case "bit": return Kind.Bit;
                case "float": return Kind.Float;
                case "real": return Kind.Real;
                case "decimal": case "numeric": case "money": return Kind.Decimal;
                case "datetime": case "date": case "smalldatetime": case "datetime2": return Kind.DateTime;
                case "image": case "varbinary": case "binary": return Kind.Binary;
                case "": break;
                default: return Kind.NVarChar;
            }
            if (values.Count > 0 && values.All(v => v is long))
                return values.All(v => (long)v >= int.MinValue && (long)v <= int.MaxValue) ? Kind.Int : Kind.BigInt;
            if (values.Count > 0 && values.All(v => v is long || v is double))
                return Kind.Float;
            return values.FirstOrDefault() is byte[] ? Kind.Binary : Kind.NVarChar;
        }

        /// <summary>A stored value as the column's type; text that isn't one fails as SQL Server's conversions do.</summary>
        static object Convert(object value, Kind kind)
        {
            if (value == null)
                return null;
            var invariant = CultureInfo.InvariantCulture;
            return kind switch
            {
                Kind.Int => System.Convert.ToInt32(value is string s ? decimal.Parse(s, invariant) : value, invariant),
                Kind.BigInt => System.Convert.ToInt64(value, invariant),
                Kind.Bit => value is string b ? b == "1" || bool.Parse(b) : System.Convert.ToDouble(value, invariant) != 0,
                Kind.Float => System.Convert.ToDouble(value, invariant),
                Kind.Real => System.Convert.ToSingle(value, invariant),
                Kind.Decimal => System.Convert.ToDecimal(value, invariant),
                Kind.DateTime => (string)value == "" ? new DateTime(1900, 1, 1) : DateTime.Parse((string)value, invariant),
                Kind.Binary => value as byte[] ?? Encoding.UTF8.GetBytes(value.ToString()),
                _ => value is double d ? d.ToString(invariant) : value is byte[] bytes ? Encoding.UTF8.GetString(bytes) : System.Convert.ToString(value, invariant),
            };
        }
    }
}
