/*
 * Serial-number detail dialog. It passes shared static settings to DetailForm, gives each new row
 * a quantity of 1, and recounts through MgSerial.Recount.
 */
using System;
using System.Data;
using FA.Global;

namespace MgSerial
{
    /// <summary>The serial dialog (AddSerialNumber): the lines and one serial number to each unit.</summary>
    public class frmDetail2 : global::MgBatch.DetailForm
    {
        /// <summary>
        /// These are static because the base call reads them. Assign all five before each new
        /// frmDetail2.
        /// </summary>
        public static DataView dv;
        public static DataView dvCt;
        public static string gridid;
        public static string grididCt;
        public static char M_MODE;

        public frmDetail2()
            : base(dv, dvCt, gridid, grididCt, M_MODE, Public.M_LAN == "V" ? "Số serial" : "Serial numbers")
        {
        }

        protected override void NewRow(DataRow row, DataRow line)
        {
            base.NewRow(row, line);
            row["so_luong"] = 1;
        }

        protected override void Recount()
        {
            MgSerial.Recount(items.Table, details.Table);
        }
    }
}
