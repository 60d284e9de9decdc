using FA.Global;

namespace solib
{
    public static class Stock
    {
        /// <summary>
        /// Stock on hand of an item in a warehouse: receipts less issues in the stock ledger, in
        /// the item's base unit. With recalc the vouchers that move the item are posted again first.
        /// </summary>
        public static decimal Get_Ton13(string ma_kho, string ma_vt, bool recalc)
        {
            if (recalc)
                Sql.Execute(Public.cn, "SELECT postie(stt_rec) FROM ph88 WHERE ma_vtn = @p0 OR stt_rec IN (SELECT stt_rec FROM ct88 WHERE ma_vt = @p0)", ma_vt);
            return Public.Get_Decimal(Sql.Scalar(Public.cn,
                "SELECT sum(CASE nxt WHEN 1 THEN so_luong ELSE -so_luong END) FROM ledger_stock WHERE ma_kho = @p0 AND ma_vt = @p1", ma_kho, ma_vt));
        }
    }
}
