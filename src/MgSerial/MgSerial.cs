using System;
using System.Data;
using System.Linq;
using FA.Global;
using Lines = MgBatch.MgBatch;

namespace MgSerial
{
    /// <summary>
    /// Serial numbers of a voucher's lines, one serial number to a unit. GetItemSeris gives the lines
    /// whose item is serial-tracked (dmvt.seri_yn = 1) with how many numbers they still lack ("item")
    /// and their serial rows ("seri"), which frmDetail2 shows for editing.
    /// </summary>
    public class MgSerial
    {
        /// <param name="mode">true when the user asks for the serials; false on save, which asks only
        /// while a line has not one serial number to each unit.</param>
        /// <returns>null when no line is serial-tracked, or with mode false when none is open; else the
        /// tables "item" and "seri". Each line has a row for each of its units, blank where no
        /// number is entered yet.</returns>
        public static DataSet GetItemSeris(string maCt, DataView lines, DataView serials, bool mode)
        {
            DataTable item = Lines.Items(lines, "seri_yn");
            if (item == null)
                return null;
            DataTable seri = Lines.Details(serials, item, "seri");
            foreach (DataRow i in item.Rows)
            {
                int have = seri.Rows.Cast<DataRow>().Count(s => Lines.Key(s) == Lines.Key(i));
                for (int n = have; n < Units(i); n++)
                {
                    DataRow s = seri.NewRow();
                    Lines.Fill(s, i);
                    s["so_luong"] = 1;
                    seri.Rows.Add(s);
                }
            }
            Recount(item, seri);
            return Lines.Result(item, seri, mode);
        }

        /// <summary>The line's quantity in whole units (a part unit needs a number too).</summary>
        static decimal Units(DataRow item)
        {
            return decimal.Ceiling(Public.Get_Decimal(item["so_luong"]));
        }

        /// <summary>sl_chon = the serial numbers entered for the line; open while that is not one to a unit.</summary>
        internal static void Recount(DataTable item, DataTable seri)
        {
            Lines.Count(item, seri, s => Public.Get_String(s["so_seri_vt"]) == "" ? 0 : 1, Units);
        }
    }
}
