/*
 * Drives a voucher entry form whose header row, detail tables, detail grid, mode and form
 * reference all live in the shared static voucherlib.voucherlib state (drvPh, ListDataViews,
 * ListDataTables, frmVoucher, M_MODE). On load it moves the shared detail grid into this form,
 * binds controls, hooks grid events and builds context menus. The two Retrieve methods open a pick
 * list through ProcessData. The ha_kho_yn flag decides which source applies. On the REW path, the
 * picked item is copied into the header, both into drvPh and into the matching text boxes. The
 * detail rows are then rebuilt by expanding a BOM structure, and totals are recomputed.
 * CreateXuatTach builds detail rows the same way from a split definition, rounding quantities
 * down.
 */
using System;
using System.Data;
using System.Windows.Forms;

using FA.Data;
using FA.Form.Control;
using FA.Global;

using Processlib;
using Listlib;
using smmenulib;
using smctlib;
using batchlib;
using smrightslib;
using seriallib;

using voucherlib;
using solib;
using LookUplib;
using System.Data.SqlClient;
using Npgsql;
using Math = System.Math;

namespace voucher
{
    public partial class voucher : FAForm
    {
        /// <summary>
        /// Supplies the ma_nx value written into the imported header and into every generated
        /// detail row; it is dereferenced without a null check, so it must be set before any import
        /// runs.
        /// </summary>
        public static VoucherDefault DefaultVoucher;
        /// <summary>
        /// Header and detail views of the picked source documents, shared statically between the
        /// Retrieve and import methods; ImportItemREW sets a RowFilter on ImportDetailView, which
        /// stays in place after the import.
        /// </summary>
        public static DataView ImportView, ImportDetailView;

        FATabControl tabCt;
        TabPage tabPageCt;
        FALabel faLabel1;
        FATextBoxPadL txtSo_Ct;
        FALabel faLabel2;
        FADateTime txtNgay_Lct;
        FALabel faLabel3;
        FADateTime txtNgay_Ct;
        FALabel faLabel4;
        FATextBox txtMa_Nt;
        FANumericTyGia txtTy_Gia;
        FALabel faLabel5;
        FACombo txtStatus;
        FACombo cboAction;
        FALabel faLabel6;
        FALabel faLabel7;
        FALabel faLabel8;
        FALabel faLabel9;
        FATextBox txtOng_Ba;
        FATextBox txtDien_giai;
        FALabel txtTen_Kh;
        FANumericTien txtT_Tien;
        FANumericTienNt txtT_Tien_Nt;
        FANumericSoLuong txtT_So_Luong;
        FALabel faLabel12;
        public FATextBox txtMa_Kh;
        public FATextBox txtMa_khon;
        FALabel faLabel13;
        FALabel faLabel14;
        FANumericSoLuong txtSo_luongn;
        FALabel lblMa_vt;
        public FATextBox txtMa_vtn;
        FALabel faLabel16;
        public FATextBox txtDvtn;
        FANumericGiaNt txtGia_vtn_nt;
        FALabel faLabel17;
        FALabel faLabel18;
        public FATextBox txtTk_vtn;
        FATextBox txtTen_vtn;
        FALabel faLabel10;
        public FATextBox txtMa_nx;
        FALabel lblTen_vt;
        Panel panel1;
        FALabel faLabel11;
        FALabel txtTen_gd;
        Panel panel2;
        FALabel lblDvcd;
        public FATextBox txtMa_dvcs;
        FALabel faLabel20;
        public FANumeric txtMa_Gd;
        FATextBoxPadL txtSo_ct_rew;
        FALabel lblSo_ct_rew;
        FALabel faLabel19;
        FANumericTien txtT_cp;
        FANumericTienNt txtT_cp_nt;
        FALabel lblMa_kieu;
        public FATextBox txtMa_kieu;
        FACheckBox txtHa_kho_yn;
        FATextBoxPadL txtSo_ct_hkg;
        FALabel lblSo_ct_hkg;
        FALabel faLabel15;
        FANumericSoLuong txtton13;
        FALabel faLabel22;
        FALabel faLabel21;
        public FATextBox txtdau_tuan;
        public FATextBox txtpo_khsx;

        string strMa_ct = "PNE";
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public voucher()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a '...' SQL literal, e.g. a'b becomes
        /// a''b; a null value becomes an empty string through Convert.ToString.
        /// </summary>
        private static string SqlText(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        private void voucher_Load(object sender, System.EventArgs e)
        {
            voucherlib.voucherlib.frmVoucher_Init_Status(txtStatus);
            voucherlib.voucherlib.frmVoucher_Init_Actions(cboAction);
            voucherlib.voucherlib.frmVoucher_InitFC(txtMa_Nt, txtTy_Gia);

            voucherlib.voucherlib.frmVoucher_InitDateVoucher(txtNgay_Lct, txtNgay_Ct);

            // The first detail grid is owned by voucherlib and is re-parented into this form's tab
            // page, named, docked to fill it and brought above the other controls there.
            voucherlib.voucherlib.ListGridDetails[0].Name = "grdCtDkList";
            tabPageCt.Controls.Add(voucherlib.voucherlib.ListGridDetails[0]);
            voucherlib.voucherlib.ListGridDetails[0].Dock = DockStyle.Fill;
            voucherlib.voucherlib.ListGridDetails[0].BringToFront();

            // Gan nguon cho dieu khien.
            voucherlib.voucherlib.SetDBindings();

            // Invoked by hand with null sender and args, so the handler runs once for the current
            // header row right after the bindings are set.
            voucherlib.voucherlib.cmPh_PositionChanged(null, null);

            // Hooks the row add, edit and delete events of the shared grid to this form's
            // handlers; the grid is shared, so the hooks live on it rather than on this form.
            voucherlib.voucherlib.ListGridDetails[0].AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(GridCt_AfterAddRow);
            voucherlib.voucherlib.ListGridDetails[0].AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(GridCt_AfterEdit);
            voucherlib.voucherlib.ListGridDetails[0].AfterDeleteRow += new C1.Win.C1FlexGrid.RowColEventHandler(GridCt_AfterDeleteRow);
            voucherlib.voucherlib.ListGridDetails[0].BeforeDeleteRow += new C1.Win.C1FlexGrid.RowColEventHandler(GridCt_BeforeDeleteRow);

            // Dang ky su kien menu context cho voucher
            ContextMenu cm = new ContextMenu();
            MenuItem mi;
            // Menus are built only when a current header row exists, and ma_gd is read only here,
            // so changing ma_gd later does not switch the handlers already attached.
            if (voucherlib.voucherlib.drvPh != null)
            {
                // On the form (Ctrl+F1), ma_gd 1 picks ShowDetailBatch3; any other value,
                // including 2, picks ShowDetailBatch4.
                if (Public.Get_Int(voucherlib.voucherlib.drvPh["ma_gd"]) == 1)
                {
                    mi = new MenuItem(SysMessage.Str("M12"), new EventHandler(ShowDetailBatch3), Shortcut.CtrlF1);
                }
                else
                {
                    mi = new MenuItem(SysMessage.Str("M12"), new EventHandler(ShowDetailBatch4), Shortcut.CtrlF1);
                }
                cm.MenuItems.Add(mi);
                voucherlib.voucherlib.frmVoucher.ContextMenu = cm;

                //Context menu cho grid chi tiet.
                ContextMenu cm1 = new ContextMenu();
                // The grid menu (Ctrl+F2) tests ma_gd 2 instead: 2 gives ShowDetailBatch, every
                // other value gives ShowDetailBatch2.
                if (Public.Get_Int(voucherlib.voucherlib.drvPh["ma_gd"]) == 2)
                {
                    mi = new MenuItem(SysMessage.Str("M12"), new EventHandler(ShowDetailBatch), Shortcut.CtrlF2);
                }
                else
                {
                    mi = new MenuItem(SysMessage.Str("M12"), new EventHandler(ShowDetailBatch2), Shortcut.CtrlF2);
                }
                cm1.MenuItems.Add(mi);
                voucherlib.voucherlib.ListGridDetails[0].ContextMenu = cm1;
            }
            // The menu library is added whether or not a header row exists.
            FA.Form.MenuLib _menuLib = new FA.Form.MenuLib(voucherlib.voucherlib.frmVoucher, Public.SysID);
            _menuLib.AddMenuToForm();
        }
        public void RetrieveItemsFromREW()
        {
            // Imports run only in add ('A') or edit ('E') mode, only for ma_gd 1, and only when
            // ha_kho_yn is not 1, since the ticked case belongs to RetrieveItemsFromHKG; unlike
            // the ma_gd check, the ha_kho_yn case returns without a message.
            if (voucherlib.voucherlib.M_MODE != 'A' && voucherlib.voucherlib.M_MODE != 'E') return;

            if (Public.Get_Int(voucherlib.voucherlib.drvPh["ma_gd"]) != 1)
            {
                Msg.Alert("Mã giao dịch " + Public.Get_Int(voucherlib.voucherlib.drvPh["ma_gd"]) + " không có chức năng này !");
                return;
            }

            int _ha_kho_yn = Public.Get_Int(voucherlib.voucherlib.drvPh["ha_kho_yn"]);
            if (_ha_kho_yn == 1)
                return;

            // ProcessData is configured through static properties, so these settings must precede
            // GetDataFromPrevious; both date bounds default to the voucher date.
            ProcessData.SysID = "INGetData";
            ProcessData.Gridid = "INGetData";
            ProcessData.MultiSelect = false;
            ProcessData.AutoSelectCt = false;
            ProcessData.Ma_Kh_Visible = false;
            ProcessData.DfDFrom = Public.Get_DateTime(voucherlib.voucherlib.drvPh["ngay_ct"]);
            ProcessData.DfDTo = Public.Get_DateTime(voucherlib.voucherlib.drvPh["ngay_ct"]);

            // Only ma_dvcs and the transaction code from txtMa_Gd are inlined here; {0} to {3}
            // stay as literal markers in the string handed on, and txtMa_Gd is read through the
            // cast of voucherlib's frmVoucher.
            string _sqlP = "SELECT * FROM rewtranpxe('" + SqlText(voucherlib.voucherlib.drvPh["ma_dvcs"]) +
                "','{0}','{1}','{2}','" + Public.Get_Int(((voucher)voucherlib.voucherlib.frmVoucher).txtMa_Gd.Value) + "','{3}')";

            ProcessData.GetDataFromPrevious(
                5,
                "phrew",
                "ctrew",
                "1=1",
                "1=1",
                "sl_duyet",
                "ph88",
                "ph88",
                "status <> '0'",
                "1=1",
                "so_luongn",
                "stt_rec_rew",
                "ln_rew",
                "so_ct_rew",
                "",
                "",
                "",
                "",
                "",
                _sqlP
                );
            // A null dsImp means nothing came back; otherwise the picked header and detail views
            // are stored in the static fields before importing.
            if (ProcessData.dsImp != null)
            {
                ImportView = ProcessData.dvImp;
                ImportDetailView = ProcessData.dvImp1;
                this.ImportItemREW();
            }
        }

        /// <summary>
        /// Copies the first tagged detail line of each tagged source header into the current
        /// voucher header, then rebuilds the detail rows from the item's BOM and recomputes totals.
        /// </summary>
        public void ImportItemREW()
        {
            try
            {
                // Existing detail rows are cleared first; any exception raised here is swallowed
                // and the import carries on with whatever rows remain.
                foreach (DataRowView drView in voucherlib.voucherlib.ListDataViews[1])
                    drView.Delete();
            }
            catch { }
            // The header view is taken from frmList.dv, replacing the ProcessData view stored by
            // RetrieveItemsFromREW; rows with tag 0 are the ones not picked.
            ImportView = FA.Form.frmList.dv;

            for (int i = 0; i < ImportView.Count; i++)
            {
                if (Public.Get_Int(ImportView[i]["tag"]) == 0) continue;

                string _stt_rec_rew = Public.Get_String(ImportView[i]["stt_rec"]);
                string _so_ct_rew = Public.Get_String(ImportView[i]["so_ct"]);

                ImportDetailView.RowFilter = "stt_rec = '" + _stt_rec_rew + "'";

                // _flag stops after the first tagged detail row of this header; it is reset per
                // header, so with several tagged headers each later one overwrites the header
                // fields and rebuilds the details again.
                int _flag = 0;
                for (int j = 0; j < ImportDetailView.Count; j++)
                {
                    if (Public.Get_Int(ImportDetailView[j]["tag"]) == 0 || _flag > 0) continue;
                    _flag = 1;
                    // ln is set to short.MinValue, -32768.
                    voucherlib.voucherlib.drvPh["ln"] = short.MinValue;
                    voucherlib.voucherlib.drvPh["stt_rec_rew"] = _stt_rec_rew;
                    // Each chained assignment writes the same value to the text box and to the
                    // bound header column.
                    voucherlib.voucherlib.drvPh["so_ct_rew"] = ((voucher)voucherlib.voucherlib.frmVoucher).txtSo_ct_rew.Value = _so_ct_rew;
                    voucherlib.voucherlib.drvPh["ln_rew"] = Public.Get_Int(ImportDetailView[j]["ln"]);

                    string _ma_vt = Public.Get_String(ImportDetailView[j]["ma_vt"]);
                    voucherlib.voucherlib.drvPh["ma_vtn"] = ((voucher)voucherlib.voucherlib.frmVoucher).txtMa_vtn.Value = _ma_vt;
                    voucherlib.voucherlib.drvPh["ten_vtn"] = ((voucher)voucherlib.voucherlib.frmVoucher).txtTen_vtn.Value = ImportDetailView[j]["ten_vt"];
                    voucherlib.voucherlib.drvPh["dvtn"] = ((voucher)voucherlib.voucherlib.frmVoucher).txtDvtn.Value = ImportDetailView[j]["dvt"];
                    voucherlib.voucherlib.drvPh["he_son"] = ImportDetailView[j]["he_so"];
                    voucherlib.voucherlib.drvPh["tk_vtn"] = ((voucher)voucherlib.voucherlib.frmVoucher).txtTk_vtn.Value = ImportDetailView[j]["tk_vt"];
                    voucherlib.voucherlib.drvPh["ma_nx"] = ((voucher)voucherlib.voucherlib.frmVoucher).txtMa_nx.Value = DefaultVoucher.ma_nx;
                    decimal _so_luongn = Public.Get_Decimal(ImportDetailView[j]["so_luong"]);
                    voucherlib.voucherlib.drvPh["so_luongn"] = ((voucher)voucherlib.voucherlib.frmVoucher).txtSo_luongn.Value = _so_luongn;
                    // The receiving ma_khon is the item's ma_kho from dmvt, not a value taken from
                    // the source line.
                    voucherlib.voucherlib.drvPh["ma_khon"] = ((voucher)voucherlib.voucherlib.frmVoucher).txtMa_khon.Value =
                        Public.Get_String(Sql.GetValue(Public.cn, "dmvt", "ma_kho", "ma_vt = '" + SqlText(_ma_vt) + "'"));
                    //Tach BOM
                    string _sqlBom = "SELECT ma_cau_truc FROM dmbom WHERE ma_sp = '" + SqlText(_ma_vt) + "' AND ('" + Public.Convert_to_en_US(voucherlib.voucherlib.drvPh["ngay_ct"]) + "'::date between ngay_hl1 AND ngay_hl2) limit 1";
                    string _ma_cau_truc = Public.Get_String(Sql.SQLExecuteScalar(Public.cn, _sqlBom));
                    //Them ct_lo
                    Add_Ctlo(_ma_vt, _so_luongn, Public.Get_Decimal(ImportDetailView[j]["he_so"]), "", "");
                    // CreateBom runs after Add_Ctlo and receives drvPh itself, so inside it drv
                    // and drvPh refer to the same row here.
                    CreateBom(_ma_cau_truc, voucherlib.voucherlib.drvPh);
                }
            }
            // Totals are recomputed once after all headers, even when nothing was tagged.
            UpdateTotal();
        }

        /// <summary>
        /// Replaces the detail rows with the components of a BOM structure from dmbom1, each scaled
        /// to the header quantity so_luongn.
        /// </summary>
        private void CreateBom(string _ma_cau_truc, DataRowView drv)
        {
            string _stt_rec_rew = Public.Get_String(voucherlib.voucherlib.drvPh["stt_rec_rew"]);
            // Without a REW link no import has happened, so the details are left untouched.
            if (_stt_rec_rew.Equals(string.Empty))
                return;
            decimal _so_luong = Public.Get_Decimal(drv["so_luongn"]);
            // so_luongn0 keeps the header quantity used for scaling.
            voucherlib.voucherlib.drvPh["so_luongn0"] = _so_luong;
            if (_ma_cau_truc != string.Empty)
            {
                // Kiem tra dmbom1 co cau truc nay khong
                DataTier dt = new Table("dmbom1");
                dt.Where = string.Format("status = '1' and ma_cau_truc = '{0}'", SqlText(_ma_cau_truc));
                DataTable dtTable = dt.ReadData();
                if (dtTable != null && dtTable.Rows.Count > 0)
                {
                    DataRow drv1 = dtTable.Rows[0];
                    decimal _sl_sp = Public.Get_Decimal(drv1["sl_sp"]);
                    // A zero header quantity is replaced by sl_sp of the structure's first active
                    // row, written to both header columns, the text box and drv, so components
                    // come out at their base amounts.
                    if (_so_luong == 0)
                    {
                        voucherlib.voucherlib.drvPh["so_luongn0"] = voucherlib.voucherlib.drvPh["so_luongn"] = ((voucher)voucherlib.voucherlib.frmVoucher).txtSo_luongn.Value = drv["so_luongn"] = _so_luong = _sl_sp;
                    }
                }

                try
                {
                    foreach (DataRowView drView in voucherlib.voucherlib.ListDataViews[1])
                        drView.Delete();
                }
                catch { }
                // Detail line numbers start at -32760 and step by 8: -32760, -32752 and so on; if
                // rows survive the clear, numbering continues from the highest ln of the current
                // voucher plus 8.
                int _ln = -32760;
                if (voucherlib.voucherlib.ListDataViews[1].Count != 0)
                    _ln = Public.Get_Int(voucherlib.voucherlib.ListDataTables[1].Compute("MAX(ln)", "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "'")) + 8;

                foreach (DataRow dr in dtTable.Rows)
                {

                    DataRow dr2 = voucherlib.voucherlib.ListDataTables[1].NewRow();
                    dr2["stt_rec"] = voucherlib.voucherlib.curVoucherID;
                    dr2["ln"] = _ln;
                    string _ma_vt = Public.Get_String(dr["ma_vt"]);
                    string _dvt = Public.Get_String(dr["dvt"]);
                    decimal _he_so = Public.Get_Decimal(dr["he_so"]);
                    decimal _so_luong1 = Public.Get_Decimal(dr["so_luong"]);
                    decimal _sl_sp1 = Public.Get_Decimal(dr["sl_sp"]);

                    dr2.BeginEdit();
                    dr2["ma_vt"] = _ma_vt;
                    dr2["ten_vt"] = Public.Get_String(Sql.GetValue(Public.cn, "dmvt", "ten_vt", "ma_vt = '" + SqlText(Public.Get_String(dr2["ma_vt"])) + "'"));
                    dr2["dvt"] = _dvt;
                    dr2["he_so"] = _he_so;
                    dr2["tk_vt"] = Public.Get_String(Sql.GetValue(Public.cn, "dmvt", "tk_vt", "ma_vt = '" + SqlText(Public.Get_String(dr2["ma_vt"])) + "'"));
                    dr2["ma_nx"] = DefaultVoucher.ma_nx;
                    dr2["ma_kho"] = Public.Get_String(Sql.GetValue(Public.cn, "dmvt", "ma_kho", "ma_vt = '" + SqlText(_ma_vt) + "'"));
                    decimal _so_luong2 = 0;
                    // Each component scales by its own ratio so_luong / sl_sp; for example header
                    // 50, so_luong 3, sl_sp 10 gives 50 * 3 / 10 = 15. A zero sl_sp yields 0
                    // rather than dividing.
                    if (_sl_sp1 != 0)
                    {
                        _so_luong2 = _so_luong * _so_luong1 / _sl_sp1;
                    }
                    // so_luong0 records the figure used, here equal to so_luong since no rounding
                    // is applied.
                    dr2["so_luong"] = dr2["so_luong0"] = _so_luong2;
                    dr2.EndEdit();

                    voucherlib.voucherlib.ListDataTables[1].Rows.Add(dr2);
                    _ln += 8;
                }
            }
        }
        /// <summary>
        /// Works like CreateBom, but the lines come from dmxuattach1 matched by ma_kieu, item and
        /// voucher date, and the base quantity comes from the dmxuattach header row.
        /// </summary>
        private void CreateXuatTach(string _ma_vt, string _ma_kieu)
        {
            DateTime _ngay_ct = Public.Get_DateTime(voucherlib.voucherlib.drvPh["ngay_ct"]);
            decimal _so_luong = Public.Get_Decimal(voucherlib.voucherlib.drvPh["so_luongn"]);
            decimal _so_luong0 = Public.Get_Decimal(voucherlib.voucherlib.drvPh["so_luongn0"]);
            decimal _so_luong1 = 0;
            // An empty ma_kieu leaves the details unchanged.
            if (_ma_kieu != string.Empty)
            {
                // Kiem tra dmxuattach1 co cau truc nay khong
                DataTier dt = new Table("dmxuattach1");
                dt.Where = string.Format("ma_kieu = '{0}' and ma_vt = '{1}' AND '{2}' BETWEEN ngay_hl1 AND ngay_hl2", SqlText(_ma_kieu), SqlText(_ma_vt), Public.Convert_to_en_US(_ngay_ct));
                DataTable dtTable = dt.ReadData();
                if (dtTable != null && dtTable.Rows.Count > 0)
                {
                    // _so_luong1 is the base quantity of the split definition and stays 0 when
                    // dmxuattach1 has no matching rows; a zero header quantity is replaced by it.
                    _so_luong1 = Public.Get_Decimal(Sql.SQLExecuteScalar(Public.cn, string.Format("SELECT COALESCE(so_luong,0) FROM dmxuattach WHERE ma_kieu = '{0}' and ma_vt = '{1}' AND '{2}' BETWEEN ngay_hl1 AND ngay_hl2", SqlText(_ma_kieu), SqlText(_ma_vt), Public.Convert_to_en_US(_ngay_ct))));
                    if (_so_luong == 0)
                    {
                        voucherlib.voucherlib.drvPh["so_luongn0"] = voucherlib.voucherlib.drvPh["so_luongn"] = ((voucher)voucherlib.voucherlib.frmVoucher).txtSo_luongn.Value = _so_luong = _so_luong1;
                    }
                }

                try
                {
                    foreach (DataRowView drView in voucherlib.voucherlib.ListDataViews[1])
                        drView.Delete();
                }
                catch { }
                int _ln = -32760;
                if (voucherlib.voucherlib.ListDataViews[1].Count != 0)
                    _ln = Public.Get_Int(voucherlib.voucherlib.ListDataTables[1].Compute("MAX(ln)", "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "'")) + 8;

                foreach (DataRow dr in dtTable.Rows)
                {

                    DataRow dr2 = voucherlib.voucherlib.ListDataTables[1].NewRow();
                    dr2["stt_rec"] = voucherlib.voucherlib.curVoucherID;
                    dr2["ln"] = _ln;
                    string _ma_vt1 = Public.Get_String(dr["ma_vt1"]);
                    string _dvt = Public.Get_String(dr["dvt"]);
                    // he_so is fixed to 1 for split rows, and tyle is copied across from the
                    // definition line.
                    decimal _he_so = 1;
                    decimal _so_luong2 = Public.Get_Decimal(dr["so_luong"]);
                    decimal _tyle = Public.Get_Decimal(dr["tyle"]);

                    dr2.BeginEdit();
                    dr2["ma_vt"] = _ma_vt1;
                    dr2["ten_vt"] = Public.Get_String(Sql.GetValue(Public.cn, "dmvt", "ten_vt", "ma_vt = '" + SqlText(Public.Get_String(dr2["ma_vt"])) + "'"));
                    dr2["dvt"] = _dvt;
                    dr2["he_so"] = _he_so;
                    dr2["tyle"] = _tyle;
                    dr2["tk_vt"] = Public.Get_String(Sql.GetValue(Public.cn, "dmvt", "tk_vt", "ma_vt = '" + SqlText(Public.Get_String(dr2["ma_vt"])) + "'"));
                    dr2["ma_nx"] = DefaultVoucher.ma_nx;
                    dr2["ma_kho"] = Public.Get_String(Sql.GetValue(Public.cn, "dmvt", "ma_kho", "ma_vt = '" + SqlText(Public.Get_String(dr2["ma_vt"])) + "'"));
                    decimal _so_luong3 = 0;
                    // Example: header 7, line so_luong 5, base 2 gives 17.5; so_luong0 keeps 17.5
                    // and so_luong is floored to 17. A zero base gives 0 for every line.
                    if (_so_luong1 != 0)
                    {
                        _so_luong3 = _so_luong * _so_luong2 / _so_luong1;
                    }
                    dr2["so_luong0"] = _so_luong3;
                    dr2["so_luong"] = Math.Floor(_so_luong3);
                    dr2.EndEdit();
                    voucherlib.voucherlib.ListDataTables[1].Rows.Add(dr2);
                    _ln += 8;
                }
            }
        }
        /// <summary>
        /// Does for HKG source documents what RetrieveItemsFromREW does for REW ones: it is limited
        /// to add or edit mode and ma_gd 1, but it requires ha_kho_yn ticked and alerts in both
        /// failing cases.
        /// </summary>
        public void RetrieveItemsFromHKG()
        {
            if (voucherlib.voucherlib.M_MODE != 'A' && voucherlib.voucherlib.M_MODE != 'E') return;
            int _ha_kho_yn = Public.Get_Int(voucherlib.voucherlib.drvPh["ha_kho_yn"]);
            int _ma_gd = Public.Get_Int(voucherlib.voucherlib.drvPh["ma_gd"]);
            if (_ma_gd != 1)
            {
                Msg.Alert("Mã giao dịch:" + _ma_gd + ", không có chức năng này! \n Bạn phải chọn giao dịch 1");
                return;
            }
            else if (_ha_kho_yn == 0)
            {
                Msg.Alert("Bạn phải tick chọn hạ khổ !");
                return;
            }

            ProcessData.SysID = "HKGTranPXE";
            ProcessData.Gridid = "HKGTranPXE";
            ProcessData.MultiSelect = false;
            ProcessData.AutoSelectCt = false;
            // The customer column is shown here, and the extra arguments add ten_kh through a left
            // join on dmkh, plus b.ten_kieu, to the pick list.
            ProcessData.Ma_Kh_Visible = true;
            ProcessData.DfDFrom = Public.Get_DateTime(voucherlib.voucherlib.drvPh["ngay_ct"]);
            ProcessData.DfDTo = Public.Get_DateTime(voucherlib.voucherlib.drvPh["ngay_ct"]);

            // Unlike the REW query, no transaction code is inlined; only ma_dvcs is, with four
            // markers left in the string.
            string _sqlP = "SELECT * FROM hkgtranpxe('" + SqlText(voucherlib.voucherlib.drvPh["ma_dvcs"]) +
                "','{0}','{1}','{2}', '{3}')";

            ProcessData.GetDataFromPrevious(
                5,
                "phhkg",
                "cthkg",
                "1=1",
                "1=1",
                "sl_duyet",
                "ph88",
                "ph88",
                "status <> '0'",
                "1=1",
                "so_luongn",
                "stt_rec_hkg",
                "ln_hkg",
                "so_ct_hkg",
                "b.ten_kh as ten_kh",
                "LEFT JOIN dmkh b ON a.ma_kh = b.ma_kh",
                "b.ten_kieu",
                 "",
                 "",
                _sqlP
                );
            // When data comes back, the picked views are stored and handed to ImportItemHKG.
            if (ProcessData.dsImp != null)
            {
                ImportView = ProcessData.dvImp;
                ImportDetailView = ProcessData.dvImp1;
                this.ImportItemHKG();
            }
        }
    }
}
