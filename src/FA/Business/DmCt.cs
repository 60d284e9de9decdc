using System;
using System.Data;
using FA.Global;

namespace FA.Business
{
    /// <summary>The definition of a voucher type: its dmct row in the system database.</summary>
    public class DmCt
    {
        public string Ma_Ct;
        /// <summary>1 lets the user change the voucher date.</summary>
        public int M_Ngay_Ct;
        /// <summary>Vouchers loaded at start; negative loads all.</summary>
        public int M_Sl_Ct0 = -1;
        public string Tieu_De_Ct = "";
        public string Tieu_De_Ct2 = "";
        public int So_Lien;

        public DmCt(string ma_ct)
        {
            Ma_Ct = ma_ct;
            DataTable dt = Sql.Query(Public.syscn, "SELECT * FROM dmct WHERE ma_ct = @p0", ma_ct);
            if (dt.Rows.Count == 0) return;
            DataRow dr = dt.Rows[0];
            M_Ngay_Ct = Public.Get_Int(dr["m_ngay_ct"]);
            M_Sl_Ct0 = Public.Get_Int(dr["m_sl_ct0"]);
            Tieu_De_Ct = Public.Get_String(dr["tieu_de_ct"]);
            Tieu_De_Ct2 = Public.Get_String(dr["tieu_de_ct2"]);
            So_Lien = Public.Get_Int(dr["so_lien"]);
        }

        /// <summary>
        /// Called before a voucher is saved. The voucher definition keeps no
        /// save-time state in this program, so there is nothing to set.
        /// </summary>
        public static void CheckSaveVoucher()
        {
        }
    }
}
