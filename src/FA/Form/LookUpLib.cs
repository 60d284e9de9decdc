using System.Data;
using System.Windows.Forms;
using FA.Global;

namespace FA.Form
{
    /// <summary>
    /// Looks a typed code up in a catalogue. The lookup name maps to a table, a key column and a
    /// name column through the lookups table (db/20_lookup.sql). A code equal to the key of exactly
    /// one row (under the filter) is taken without a window; otherwise a pick list opens, and
    /// drvReturn is the row chosen there, or null when the list is cancelled.
    /// </summary>
    public class LookUpLib
    {
        public DataRowView drvReturn;

        public LookUpLib(string value, bool bLike, bool bShowList, string lookupId)
            : this(value, bLike, bShowList, "1=1", lookupId)
        {
        }

        /// <param name="bLike">The pick list holds the rows whose key starts with the value (true) or every row (false).</param>
        /// <param name="bShowList">Open the pick list when the value is not a single exact match.</param>
        /// <param name="where">SQL filter on the catalogue, written by the caller.</param>
        public LookUpLib(string value, bool bLike, bool bShowList, string where, string lookupId)
        {
            DataRow def = Sql.Query(Public.cn, "SELECT * FROM lookups WHERE lookup_id = @p0", lookupId).Rows[0];
            string key = Public.Get_String(def["key_col"]);
            string sql = "SELECT * FROM " + def["table_name"] + " WHERE (" + where + ") AND trim(" + key + "::text) ";
            value = Public.Get_String(value).Trim();

            DataTable rows = Sql.Query(Public.cn, sql + "= @p0", value);
            if (rows.Rows.Count == 1)
            {
                drvReturn = rows.DefaultView[0];
                return;
            }
            if (!bShowList) return;

            sql += "LIKE @p0 ORDER BY " + key;
            rows = Sql.Query(Public.cn, sql, bLike ? value + "%" : "%");
            // A code that starts no row lists the whole catalogue, so the user can still pick.
            if (rows.Rows.Count == 0)
                rows = Sql.Query(Public.cn, sql, "%");
            using (frmList f = new frmList(Public.Get_Lan(def, "title"), rows.DefaultView, new string[] { key, Public.Get_String(def["name_col"]) }))
            {
                if (f.ShowDialog() == DialogResult.OK)
                    drvReturn = f.Current;
            }
        }
    }
}
