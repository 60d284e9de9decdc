using System;
using System.Data;
using FA.Global;

namespace voucherlib
{
    /// <summary>The defaults of a voucher type in a unit: its vdefault row (zeros when none).</summary>
    public class VoucherDefault
    {
        /// <summary>Default credit account of the header and lines.</summary>
        public string ma_nx = "";
        /// <summary>0 no stock check, 1 block an issue beyond stock, other values warn.</summary>
        public int allow_xuat_am;
        /// <summary>1 recomputes the stock balance before reading it.</summary>
        public int st_recalc;
        /// <summary>0 makes a failed serial or lot step block the save.</summary>
        public int check_seri;

        public VoucherDefault(string ma_dvcs, string ma_ct)
        {
            DataTable dt = Sql.Query(Public.cn, "SELECT * FROM vdefault WHERE ma_dvcs = @p0 AND ma_ct = @p1", ma_dvcs, ma_ct);
            if (dt.Rows.Count == 0) return;
            ma_nx = Public.Get_String(dt.Rows[0]["ma_nx"]);
            allow_xuat_am = Public.Get_Int(dt.Rows[0]["allow_xuat_am"]);
            st_recalc = Public.Get_Int(dt.Rows[0]["st_recalc"]);
            check_seri = Public.Get_Int(dt.Rows[0]["check_seri"]);
        }
    }
}
