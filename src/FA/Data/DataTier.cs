using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Npgsql;
using FA.Global;

namespace FA.Data
{
    /// <summary>
    /// Reads and saves one database table. ReadData selects the rows that Where, Group, Order
    /// and First describe, plus the catalogue columns asked for with SetDataRelation (joined at
    /// read time, never written back); SaveData writes a table's added, changed and deleted rows
    /// by the table's primary key. A failed save leaves its error in Exception.
    /// </summary>
    public abstract class DataTier
    {
        private class Relation
        {
            public string[] Fields, AsFields, Keys, ForeignKeys;
            public string Table, Where;
        }

        private readonly List<Relation> relations = new List<Relation>();
        private NpgsqlConnection connection;

        protected string TableName;
        protected NpgsqlDataAdapter DataAdapter;

        public string Where { get; set; }
        public string Order { get; set; }
        public string Group { get; set; }
        /// <summary>Rows to read at most; negative reads all.</summary>
        public int First { get; set; }
        public Exception Exception { get; protected set; }
        public int AffectedRecords { get; protected set; }

        /// <summary>The connection to read and save through; Public.cn unless set.</summary>
        public NpgsqlConnection Connection
        {
            get { return connection ?? Public.cn; }
            set { connection = value; }
        }

        protected DataTier(string tableName)
        {
            TableName = tableName;
            First = -1;
        }

        /// <summary>Prepares DataAdapter to select the rows ReadData reads.</summary>
        protected abstract void ConstructDataAdapter();

        /// <summary>
        /// Adds the catalogue columns fields (named asFields in the result) of table, joined on
        /// keys = foreignKeys (comma-separated column lists of the catalogue and of this table).
        /// </summary>
        public void SetDataRelation(string fields, string asFields, string table, string keys, string relationName, string foreignKeys, string ownerName)
        {
            SetDataRelation(fields, asFields, table, keys, relationName, foreignKeys, ownerName, null, null, false);
        }

        /// <summary>
        /// As above, joining only the catalogue rows that match where. system marks a catalogue
        /// of the system connection; one database serves both connections, so it is joined the
        /// same way. order is not used by a join.
        /// </summary>
        public void SetDataRelation(string fields, string asFields, string table, string keys, string relationName, string foreignKeys, string ownerName, string where, string order, bool system)
        {
            relations.Add(new Relation
            {
                Fields = Split(fields),
                AsFields = Split(asFields),
                Table = table.ToLower(),
                Keys = Split(keys),
                ForeignKeys = Split(foreignKeys),
                Where = where
            });
        }

        private static string[] Split(string list)
        {
            string[] a = list.Split(',');
            for (int i = 0; i < a.Length; i++) a[i] = a[i].Trim();
            return a;
        }

        /// <summary>
        /// The SELECT of ReadData: this table's rows filtered, grouped, ordered and limited in a
        /// subquery, so the filter's plain column names mean this table's columns, then each
        /// relation's catalogue joined to them.
        /// </summary>
        protected string SelectSql()
        {
            StringBuilder inner = new StringBuilder("SELECT * FROM " + TableName.ToLower());
            if (!string.IsNullOrEmpty(Where)) inner.Append(" WHERE " + Where);
            if (!string.IsNullOrEmpty(Group)) inner.Append(" GROUP BY " + Group);
            if (!string.IsNullOrEmpty(Order)) inner.Append(" ORDER BY " + Order);
            if (First >= 0) inner.Append(" LIMIT " + First);
            if (relations.Count == 0) return inner.ToString();

            StringBuilder cols = new StringBuilder("t.*");
            StringBuilder joins = new StringBuilder();
            for (int r = 0; r < relations.Count; r++)
            {
                Relation rel = relations[r];
                string alias = "r" + r;
                StringBuilder sub = new StringBuilder("SELECT ");
                for (int k = 0; k < rel.Keys.Length; k++)
                    sub.Append(rel.Keys[k] + " AS k" + k + ", ");
                for (int f = 0; f < rel.Fields.Length; f++)
                {
                    sub.Append((f > 0 ? ", " : "") + rel.Fields[f] + " AS " + rel.AsFields[f]);
                    cols.Append(", " + alias + "." + rel.AsFields[f]);
                }
                sub.Append(" FROM " + rel.Table);
                if (!string.IsNullOrEmpty(rel.Where)) sub.Append(" WHERE " + rel.Where);
                joins.Append(" LEFT JOIN (" + sub + ") " + alias + " ON ");
                for (int k = 0; k < rel.Keys.Length; k++)
                    joins.Append((k > 0 ? " AND " : "") + alias + ".k" + k + " = t." + rel.ForeignKeys[k]);
            }
            string sql = "SELECT " + cols + " FROM (" + inner + ") t" + joins;
            return string.IsNullOrEmpty(Order) ? sql : sql + " ORDER BY " + Order;
        }

        /// <summary>The rows in a DataTable named as the constructor's table name.</summary>
        public DataTable ReadData()
        {
            DataTable dt = new DataTable(TableName);
            ConstructDataAdapter();
            AffectedRecords = DataAdapter.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Writes the added, changed and deleted rows of dt in one transaction: only the
        /// table's real columns, located by its primary key (original values for changed and
        /// deleted rows). Joined and other in-memory columns are skipped.
        /// </summary>
        public void SaveData(DataTable dt)
        {
            Exception = null;
            AffectedRecords = 0;
            string table = TableName.ToLower();
            try
            {
                Dictionary<string, string> types = new Dictionary<string, string>();
                foreach (DataRow dr in Sql.Query(Connection, "SELECT column_name, data_type FROM information_schema.columns WHERE table_schema = current_schema() AND table_name = @p0", table).Rows)
                    types[(string)dr[0]] = (string)dr[1];
                List<string> keys = new List<string>();
                foreach (DataRow dr in Sql.Query(Connection, "SELECT a.attname::text FROM pg_index i JOIN pg_attribute a ON a.attrelid = i.indrelid AND a.attnum = ANY(i.indkey) WHERE i.indisprimary AND i.indrelid = to_regclass(@p0)", table).Rows)
                    keys.Add((string)dr[0]);
                if (keys.Count == 0) throw new InvalidOperationException("Table " + table + " has no primary key.");
                List<DataColumn> columns = new List<DataColumn>();
                foreach (DataColumn dc in dt.Columns)
                    if (types.ContainsKey(dc.ColumnName.ToLower())) columns.Add(dc);

                using (NpgsqlTransaction tr = Connection.BeginTransaction())
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (dr.RowState == DataRowState.Unchanged)
                            continue;
                        NpgsqlCommand cmd = new NpgsqlCommand("", Connection, tr);
                        List<string> names = new List<string>(), values = new List<string>(), keyTest = new List<string>();
                        if (dr.RowState != DataRowState.Deleted)
                            foreach (DataColumn dc in columns)
                            {
                                names.Add(Quote(dc.ColumnName.ToLower()));
                                values.Add(Parameter(cmd, dr[dc], types[dc.ColumnName.ToLower()]));
                            }
                        if (dr.RowState != DataRowState.Added)
                            foreach (string k in keys)
                                keyTest.Add(Quote(k) + " = " + Parameter(cmd, dr[k, DataRowVersion.Original], types[k]));

                        if (dr.RowState == DataRowState.Added)
                            cmd.CommandText = "INSERT INTO " + table + " (" + string.Join(", ", names) + ") VALUES (" + string.Join(", ", values) + ")";
                        else if (dr.RowState == DataRowState.Deleted)
                            cmd.CommandText = "DELETE FROM " + table + " WHERE " + string.Join(" AND ", keyTest);
                        else
                        {
                            for (int i = 0; i < names.Count; i++) names[i] = names[i] + " = " + values[i];
                            cmd.CommandText = "UPDATE " + table + " SET " + string.Join(", ", names) + " WHERE " + string.Join(" AND ", keyTest);
                        }
                        using (cmd) AffectedRecords += cmd.ExecuteNonQuery();
                    }
                    tr.Commit();
                }
            }
            catch (Exception ex)
            {
                Exception = ex;
                AffectedRecords = 0;
            }
        }

        private static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>Binds value and casts it to the column's type (a text value fits an int column).</summary>
        private static string Parameter(NpgsqlCommand cmd, object value, string type)
        {
            string name = "p" + cmd.Parameters.Count;
            cmd.Parameters.AddWithValue(name, value ?? DBNull.Value);
            return "@" + name + "::" + type;
        }
    }

    /// <summary>A plain table of the company database.</summary>
    public class Table : DataTier
    {
        public Table(string tableName) : base(tableName) { }

        protected override void ConstructDataAdapter()
        {
            DataAdapter = new NpgsqlDataAdapter(SelectSql(), Connection);
        }
    }
}
