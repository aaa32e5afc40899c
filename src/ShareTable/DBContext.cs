/*
 * A thin layer over PostgreSQL through Npgsql. DBFunc runs parameterised SQL on a new connection
 * per call and maps DataTable rows to objects by column name. DBTable<T> is a small unit of work
 * on top: Find snapshots a row's property values, Add and Del queue entities, and Save issues
 * INSERTs, then DELETEs, then UPDATEs of only the columns that differ from each snapshot. Table
 * and column names are joined into the SQL text, while values go through @p parameters.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Reflection;
using Npgsql;

namespace ShareTable.Models.DBContext
{
    /// <summary>
    /// The module's database calls. Each opens, uses and closes its own connection, so that inside
    /// a TransactionScope all of them run in one enlisted transaction.
    /// </summary>
    public static class DBFunc
    {
        private static string ConnectionString
        {
            // Throws when no connection string named TrlCodeMaintain is configured, as the indexer
            // returns null.
            get { return ConfigurationManager.ConnectionStrings["TrlCodeMaintain"].ConnectionString; }
        }

        public static DataTable GetDataTable(string sql, params object[] values)
        {
            using (var conn = new NpgsqlConnection(ConnectionString))
            using (var adapter = new NpgsqlDataAdapter(Command(sql, conn, values)))
            {
                var table = new DataTable();
                // Fill opens and closes the connection itself, so no Open call is made here.
                adapter.Fill(table);
                return table;
            }
        }

        public static object GetScalar(string sql, params object[] values)
        {
            using (var conn = new NpgsqlConnection(ConnectionString))
            {
                conn.Open();
                // null when the query returns no row; callers pass it to Convert, which turns it
                // into 0 or "".
                return Command(sql, conn, values).ExecuteScalar();
            }
        }

        public static int Execute(string sql, params object[] values)
        {
            using (var conn = new NpgsqlConnection(ConnectionString))
            {
                conn.Open();
                return Command(sql, conn, values).ExecuteNonQuery();
            }
        }

        /// <summary>The values are the parameters @p0, @p1 … of the SQL, in order.</summary>
        private static NpgsqlCommand Command(string sql, NpgsqlConnection conn, object[] values)
        {
            var cmd = new NpgsqlCommand(sql, conn);
            // Parameters are named p0, p1… to match the @p markers, and null is sent as
            // DBNull.Value. GetScalar(sql, 115, "T001") binds @p0 = 115 and @p1 = "T001".
            for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
            return cmd;
        }

        /// <summary>
        /// Each row as a T: a column fills the property of its name, case ignored, converted to the
        /// property's type; DBNull leaves the property null.
        /// </summary>
        public static IList<T> ToIList<T>(DataTable table) where T : new()
        {
            PropertyInfo[] props = typeof(T).GetProperties();
            var list = new List<T>();
            foreach (DataRow row in table.Rows)
            {
                T item = new T();
                foreach (DataColumn column in table.Columns)
                {
                    // A column with no matching property, such as an alias like AcodCodeVer, is
                    // skipped.
                    PropertyInfo prop = props.FirstOrDefault(p => string.Equals(p.Name, column.ColumnName, StringComparison.OrdinalIgnoreCase));
                    if (prop == null || row[column] == DBNull.Value) continue;
                    // Converts to the type beneath Nullable: an int column read into a short?
                    // property becomes a short, and a value outside short's range throws
                    // OverflowException.
                    prop.SetValue(item, Convert.ChangeType(row[column], Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType));
                }
                list.Add(item);
            }
            return list;
        }
    }

    /// <summary>
    /// A table whose columns are T's properties. Save writes the rows added, the rows deleted, and
    /// the changed columns of the rows that Find returned.
    /// </summary>
    public abstract class DBTable<T> : IDisposable where T : class, new()
    {
        /// <summary>
        /// One fixed property order indexes every array here: Values, the snapshots in loaded and
        /// the INSERT column list.
        /// </summary>
        private static readonly PropertyInfo[] props = typeof(T).GetProperties();
        private readonly string table;
        private readonly string[] keys;
        private readonly List<T> added = new List<T>();
        private readonly List<T> deleted = new List<T>();
        /// <summary>
        /// Snapshot of each tracked entity's values, keyed by the instance itself.
        /// </summary>
        private readonly Dictionary<T, object[]> loaded = new Dictionary<T, object[]>();

        protected DBTable(string table, params string[] keys)
        {
            this.table = table;
            this.keys = keys;
        }

        protected T Find(params object[] keyValues)
        {
            // Where(0) numbers the keys from @p0, so keyValues follow the constructor's key order;
            // only the first row is kept.
            T entity = DBFunc.ToIList<T>(DBFunc.GetDataTable("SELECT * FROM " + table + " WHERE " + Where(0), keyValues)).FirstOrDefault();
            if (entity != null) loaded[entity] = Values(entity);
            return entity;
        }

        public void Add(T entity) { added.Add(entity); }

        public void Del(T entity) { deleted.Add(entity); }

        public void Save()
        {
            foreach (T entity in added)
            {
                // The column list and the @p list both follow props: three properties give (A, B,
                // C) VALUES (@p0, @p1, @p2).
                DBFunc.Execute("INSERT INTO " + table + " (" + string.Join(", ", props.Select(p => p.Name)) + ") VALUES (" +
                               string.Join(", ", props.Select((p, i) => "@p" + i)) + ")", Values(entity));
                // Tracked after the insert, so a later change followed by Save becomes an UPDATE.
                loaded[entity] = Values(entity);
            }
            foreach (T entity in deleted)
            {
                // Uses the key from the snapshot when the entity is tracked, so a changed key
                // still finds the stored row.
                DBFunc.Execute("DELETE FROM " + table + " WHERE " + Where(0), KeyValues(entity));
                // Untracked so the UPDATE pass below does not write to the deleted row.
                loaded.Remove(entity);
            }
            // ToList copies the keys before the loop writes to loaded.
            foreach (T entity in loaded.Keys.ToList())
            {
                object[] now = Values(entity);
                // object.Equals compares boxed values by value, so a bgtMoney of 5000 read back as
                // 5000 counts as unchanged.
                int[] changed = Enumerable.Range(0, props.Length).Where(i => !Equals(now[i], loaded[entity][i])).ToArray();
                if (changed.Length == 0) continue;
                // The n changed columns take @p0 to @p(n-1) and Where(n) numbers the keys after
                // them. Two changed columns give SET x = @p0, y = @p1 WHERE bgtNo = @p2 AND
                // bgtYear = @p3, bound to the two new values and then the keys from the snapshot.
                DBFunc.Execute("UPDATE " + table + " SET " + string.Join(", ", changed.Select((c, i) => props[c].Name + " = @p" + i)) +
                               " WHERE " + Where(changed.Length), changed.Select(c => now[c]).Concat(KeyValues(entity)).ToArray());
                // A new snapshot, so a second Save with no further change writes nothing.
                loaded[entity] = now;
            }
            // Reached only when every statement succeeded; if one throws, the queues keep their
            // entries.
            added.Clear();
            deleted.Clear();
        }

        public void Dispose()
        {
            added.Clear();
            deleted.Clear();
            // Drops pending work without writing it, so Save has to come before Dispose.
            loaded.Clear();
        }

        private string Where(int firstParameter)
        {
            return string.Join(" AND ", keys.Select((k, i) => k + " = @p" + (firstParameter + i)));
        }

        private object[] Values(T entity)
        {
            return props.Select(p => p.GetValue(entity)).ToArray();
        }

        /// <summary>The key as it was read, so that a row is found even when its key was changed.</summary>
        private object[] KeyValues(T entity)
        {
            object[] values = loaded.ContainsKey(entity) ? loaded[entity] : Values(entity);
            // Each key name must be a property name of T, compared ignoring case.
            return keys.Select(k => values[Array.FindIndex(props, p => string.Equals(p.Name, k, StringComparison.OrdinalIgnoreCase))]).ToArray();
        }
    }
}

namespace shareFunction01
{
    public static class DataToEntity
    {
        public static IList<T> ToList<T>(System.Data.DataTable table) where T : new()
        {
            // Same mapping as DBFunc.ToIList, reached from another namespace.
            return ShareTable.Models.DBContext.DBFunc.ToIList<T>(table);
        }
    }
}
