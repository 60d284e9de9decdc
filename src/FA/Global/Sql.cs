using System;
using System.Data;
using Npgsql;

namespace FA.Global
{
    /// <summary>
    /// SQL helpers over a connection of Public. The first group runs SQL text as the program
    /// built it; Query, Scalar and Execute bind their values to @p0, @p1, ...
    /// </summary>
    public static class Sql
    {
        /// <summary>The field of the first row of the table that matches where, or null.</summary>
        public static object GetValue(NpgsqlConnection conn, string table, string field, string where)
        {
            return Scalar(conn, "SELECT " + field + " FROM " + table + " WHERE " + where + " LIMIT 1");
        }

        /// <summary>The first row of the table that matches where, or null.</summary>
        public static DataRow GetRow(NpgsqlConnection conn, string table, string where)
        {
            DataTable dt = Query(conn, "SELECT * FROM " + table + " WHERE " + where + " LIMIT 1");
            return dt.Rows.Count == 0 ? null : dt.Rows[0];
        }

        public static object SQLExecuteScalar(NpgsqlConnection conn, string sql)
        {
            return Scalar(conn, sql);
        }

        public static int SQLExecuteNonQuery(NpgsqlConnection conn, string sql)
        {
            return Execute(conn, sql);
        }

        public static int SQLExecute(NpgsqlConnection conn, string sql)
        {
            return Execute(conn, sql);
        }

        /// <summary>Adds the result to ds as a table named tableName.</summary>
        public static void SQLRetrieve(NpgsqlConnection conn, string sql, string tableName, ref DataSet ds)
        {
            DataTable dt = Query(conn, sql);
            dt.TableName = tableName;
            ds.Tables.Add(dt);
        }

        public static DataTable Query(NpgsqlConnection conn, string sql, params object[] args)
        {
            DataTable dt = new DataTable();
            using (NpgsqlDataAdapter da = new NpgsqlDataAdapter(Command(conn, sql, args)))
            {
                da.Fill(dt);
            }
            return dt;
        }

        /// <summary>The first cell of the result, or null when there is no row.</summary>
        public static object Scalar(NpgsqlConnection conn, string sql, params object[] args)
        {
            using (NpgsqlCommand cmd = Command(conn, sql, args))
            {
                return cmd.ExecuteScalar();
            }
        }

        public static int Execute(NpgsqlConnection conn, string sql, params object[] args)
        {
            using (NpgsqlCommand cmd = Command(conn, sql, args))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        internal static NpgsqlCommand Command(NpgsqlConnection conn, string sql, object[] args)
        {
            NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
            for (int i = 0; i < args.Length; i++)
                cmd.Parameters.AddWithValue("p" + i, args[i] ?? DBNull.Value);
            return cmd;
        }
    }
}
