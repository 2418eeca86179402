/*
 * Keeps records in a SQLite file: reflection on each record class's public fields gives the table
 * layout, Load fills the tables from shipped CSV text once per data version, SelectAll reads rows
 * back, and Update writes one record. The connection and the current transaction are shared state.
 * Command attaches tx to every statement, so statements issued inside Load join its transaction.
 * The static column cache fixes one field order, which table creation, reads and writes all rely
 * on. Load is the only method that creates tables.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using Microsoft.Data.Sqlite;

namespace jalriNor.Datas.Sqlites.Orm
{
    /// <summary>
    /// SQLite store of records: a table per record class (named after it), a column per public
    /// instance field not marked Ignore, the IsPrimaryKey field as key. Rows keep their insertion
    /// order.
    /// </summary>
    public class SqliteOrm
    {
        private readonly SqliteConnection conn;
        private SqliteTransaction tx;

        public SqliteOrm(string databasePath)
        {
            // GetFullPath gives a bare file name a directory too; CreateDirectory makes any
            // missing parents and does nothing when the directory exists.
            string dir = Path.GetDirectoryName(Path.GetFullPath(databasePath));
            Directory.CreateDirectory(dir);
            conn = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = databasePath }.ToString());
            conn.Open();
        }

        /// <summary>
        /// Creates the tables; when version differs from the one kept in the "version" row of
        /// versionRowType (fields key and value), loads each type's shipped CSV: new rows are
        /// inserted whole, existing rows take only their Upgrade columns. Then keeps version.
        /// </summary>
        public void Load(int version, Type versionRowType, IEnumerable<Type> recordTypes, Func<Type, string> shippedCsv)
        {
            // Materialised because the types are walked twice, once to create tables and once to
            // load them.
            List<Type> types = recordTypes.ToList();
            // The version table is created first because the version query below needs it.
            CreateTable(versionRowType);
            foreach (Type t in types)
            {
                CreateTable(t);
            }
            string table = Quote(versionRowType.Name);
            using (SqliteCommand get = Command("SELECT \"value\" FROM " + table + " WHERE \"key\" = 'version'"))
            {
                // Compared as text, so version 3 matches a stored "3"; on a first run there is no
                // row, the scalar is null and the data loads.
                if (version.ToString(CultureInfo.InvariantCulture).Equals(get.ExecuteScalar()))
                {
                    return;
                }
            }
            // tx is set so Command puts every statement in this transaction; if anything throws
            // before Commit, disposing it discards the whole load and the version is not stored.
            using (tx = conn.BeginTransaction())
            {
                foreach (Type t in types)
                {
                    // The first row is the header. Empty CSV text gives no rows, and rows[0] then
                    // throws.
                    List<string[]> rows = ParseCsv(shippedCsv(t));
                    // Header cells map to fields by exact trimmed name; for "id, name, extra" this
                    // gives [id, name, null], and cells under a null header are skipped.
                    FieldInfo[] fields = rows[0].Select(h => Columns(t).FirstOrDefault(f => f.Name == h.Trim())).ToArray();
                    // The key is never in the update set. Only Upgrade fields overwrite existing
                    // rows; other columns keep their stored values.
                    FieldInfo[] upgrade = Columns(t).Where(f => Attr(f) != null && Attr(f).Upgrade && !Attr(f).IsPrimaryKey).ToArray();
                    foreach (string[] row in rows.Skip(1))
                    {
                        object record = Activator.CreateInstance(t);
                        // A short row leaves its remaining fields at their defaults; extra cells
                        // are ignored.
                        for (int i = 0; i < fields.Length && i < row.Length; i++)
                        {
                            if (fields[i] != null)
                            {
                                fields[i].SetValue(record, FromText(row[i], fields[i].FieldType));
                            }
                        }
                        Upsert(record, upgrade);
                    }
                }
                // The ON CONFLICT clause needs the version type's key field to be its primary key;
                // it keeps a single row keyed 'version'.
                using (SqliteCommand set = Command("INSERT INTO " + table + " (\"key\", \"value\") VALUES ('version', @v) ON CONFLICT(\"key\") DO UPDATE SET \"value\" = excluded.\"value\""))
                {
                    set.Parameters.AddWithValue("@v", version.ToString(CultureInfo.InvariantCulture));
                    set.ExecuteNonQuery();
                }
                tx.Commit();
            }
            // Cleared so later commands are not attached to the finished transaction.
            tx = null;
        }

        public List<T> SelectAll<T>() where T : new()
        {
            FieldInfo[] cols = Columns(typeof(T));
            List<T> list = new List<T>();
            // The SELECT lists the columns in cache order, so reader index i matches cols[i];
            // rowid order is insertion order.
            using (SqliteCommand cmd = Command("SELECT " + string.Join(", ", cols.Select(f => Quote(f.Name))) + " FROM " + Quote(typeof(T).Name) + " ORDER BY rowid"))
            using (SqliteDataReader r = cmd.ExecuteReader())
            {
                while (r.Read())
                {
                    T record = new T();
                    for (int i = 0; i < cols.Length; i++)
                    {
                        // A NULL cell leaves the field at its default.
                        if (!r.IsDBNull(i))
                        {
                            // SQLite returns long, double or string, so ChangeType turns, for
                            // example, long 1 into an int or a bool true.
                            cols[i].SetValue(record, Convert.ChangeType(r.GetValue(i), cols[i].FieldType, CultureInfo.InvariantCulture));
                        }
                    }
                    list.Add(record);
                }
            }
            return list;
        }

        /// <summary>
        /// Writes every column of the row with the record's key, inserting it if missing.
        /// </summary>
        public void Update<T>(T record)
        {
            // Every non-key column is overwritten, unlike Load, which overwrites only Upgrade
            // columns.
            Upsert(record, Columns(record.GetType()).Where(f => Attr(f) == null || !Attr(f).IsPrimaryKey).ToArray());
        }

        /// <summary>
        /// Inserts the record whole; if its key exists, sets only the given columns.
        /// </summary>
        private void Upsert(object record, FieldInfo[] onConflict)
        {
            Type t = record.GetType();
            FieldInfo[] cols = Columns(t);
            StringBuilder sql = new StringBuilder("INSERT INTO " + Quote(t.Name) + " (");
            sql.Append(string.Join(", ", cols.Select(f => Quote(f.Name)))).Append(") VALUES (");
            sql.Append(string.Join(", ", cols.Select((f, i) => "@p" + i))).Append(") ON CONFLICT(").Append(Quote(Key(t).Name)).Append(")");
            // An empty update list becomes DO NOTHING, because DO UPDATE SET needs at least one
            // assignment.
            sql.Append(onConflict.Length == 0 ? " DO NOTHING"
                : " DO UPDATE SET " + string.Join(", ", onConflict.Select(f => Quote(f.Name) + " = excluded." + Quote(f.Name))));
            using (SqliteCommand cmd = Command(sql.ToString()))
            {
                for (int i = 0; i < cols.Length; i++)
                {
                    // A null field value is bound as SQL NULL.
                    cmd.Parameters.AddWithValue("@p" + i, cols[i].GetValue(record) ?? DBNull.Value);
                }
                cmd.ExecuteNonQuery();
            }
        }

        private void CreateTable(Type t)
        {
            FieldInfo key = Key(t);
            // IF NOT EXISTS leaves an existing table as it is, so a field added later gets no
            // column in it.
            using (SqliteCommand cmd = Command("CREATE TABLE IF NOT EXISTS " + Quote(t.Name) + " (" + string.Join(", ", Columns(t).Select(f =>
                Quote(f.Name) + " " + SqlType(f.FieldType) + (f == key ? " PRIMARY KEY" : ""))) + ")"))
            {
                cmd.ExecuteNonQuery();
            }
        }

        private SqliteCommand Command(string sql)
        {
            SqliteCommand cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            // tx is null outside Load, so these commands run on their own.
            cmd.Transaction = tx;
            return cmd;
        }

        private static readonly Dictionary<Type, FieldInfo[]> sColumns = new Dictionary<Type, FieldInfo[]>();

        private static FieldInfo[] Columns(Type t)
        {
            FieldInfo[] cols;
            if (!sColumns.TryGetValue(t, out cols))
            {
                // Only fields are read, so ColumnAttribute on a property has no effect here.
                cols = t.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => Attr(f) == null || !Attr(f).Ignore).ToArray();
                sColumns[t] = cols;
            }
            return cols;
        }

        private static ColumnAttribute Attr(FieldInfo f)
        {
            return f.GetCustomAttribute<ColumnAttribute>();
        }

        private static FieldInfo Key(Type t)
        {
            // First throws when no field is marked IsPrimaryKey, so every record type and the
            // version type need one.
            return Columns(t).First(f => Attr(f) != null && Attr(f).IsPrimaryKey);
        }

        private static string Quote(string name)
        {
            // Quoting lets field names such as key or value be used as identifiers.
            return "\"" + name + "\"";
        }

        private static string SqlType(Type t)
        {
            if (t == typeof(float) || t == typeof(double))
            {
                return "REAL";
            }
            // Every other type, bool and int among them, is stored as INTEGER.
            return t == typeof(string) ? "TEXT" : "INTEGER";
        }

        /// <summary>
        /// A CSV cell as the field's type: empty is the type's default (string ""); bools take
        /// true/false or 1/0.
        /// </summary>
        private static object FromText(string s, Type t)
        {
            if (t == typeof(string))
            {
                // Strings are not trimmed, so their spaces are kept.
                return s;
            }
            s = s.Trim();
            if (s.Length == 0)
            {
                // Gives the type's default value, such as 0 or false.
                return Activator.CreateInstance(t);
            }
            if (t == typeof(bool))
            {
                // "TRUE" and "1" are true; "yes" and "0" are false.
                return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            // Invariant culture makes "1.5" parse the same whatever the device locale.
            return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Rows of comma separated cells; a quoted cell may hold commas, line breaks and doubled
        /// quotes. Blank lines are skipped.
        /// </summary>
        private static List<string[]> ParseCsv(string text)
        {
            List<string[]> rows = new List<string[]>();
            List<string> row = new List<string>();
            StringBuilder cell = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c != '"')
                    {
                        cell.Append(c);
                    }
                    else if (i + 1 < text.Length && text[i + 1] == '"')
                    {
                        // A doubled quote inside quotes is one literal quote: "a ""b"", c" reads
                        // as a "b", c.
                        cell.Append('"');
                        i++;
                    }
                    else
                    {
                        // Characters after the closing quote are still added to the same cell.
                        quoted = false;
                    }
                }
                else if (c == '"')
                {
                    // A quote opens quoting anywhere in a cell, not only at its start.
                    quoted = true;
                }
                else if (c == ',')
                {
                    row.Add(cell.ToString());
                    cell.Clear();
                }
                else if (c == '\n')
                {
                    // A newline inside quotes never reaches this branch and stays in the cell.
                    EndRow(rows, row, cell);
                }
                else if (c != '\r' && c != '\uFEFF')
                {
                    // Dropping \r lets CRLF text parse like LF text, and dropping the byte order
                    // mark lets the first header match its field name.
                    cell.Append(c);
                }
            }
            // A last row with no trailing newline is still kept.
            EndRow(rows, row, cell);
            return rows;
        }

        private static void EndRow(List<string[]> rows, List<string> row, StringBuilder cell)
        {
            row.Add(cell.ToString());
            cell.Clear();
            // A line that is a single empty cell counts as blank and is skipped; a line of only
            // commas is kept, with empty cells.
            if (row.Count > 1 || row[0].Length > 0)
            {
                rows.Add(row.ToArray());
            }
            row.Clear();
        }
    }
}
