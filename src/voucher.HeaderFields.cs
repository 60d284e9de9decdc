/*
 * Handles the Validated events of a voucher form's header fields, keeping the shared header row
 * voucherlib.drvPh, the form's text boxes and the detail rows in voucherlib.ListDataViews[1] in
 * step. Most handlers return at once when voucherlib.M_MODE is 'U'. Otherwise, when the field
 * changed or is empty, they open a LookUpLib over a catalog table and copy the picked row into
 * both drvPh and the matching text boxes through chained assignments. The transaction code ma_gd
 * decides label texts, the ty_le column, the right-click menus and whether header quantity or
 * price changes are spread as amounts over the detail rows. The item lookup stores the unit factor
 * he_son, which the quantity handler later passes to Add_Ctlo.
 */
namespace voucher
{
	using System;
	using System.Windows.Forms;
    using System.Data;

	using FA.Global;
    using FA.Form.Control;
    using voucherlib;
    using solib;
    
    public partial class voucher : FAForm
	{	
        # region Form 's events
        /// <summary>
        /// Picks a customer from the dmkh lookup and copies its code, name and ong_ba value into
        /// the header row and text boxes. If drvReturn is null, the header keeps its previous
        /// values.
        /// </summary>
        private void txtMa_Kh_Validated(object sender, System.EventArgs e)
        {
            # region Code riêng.
                if (voucherlib.M_MODE == 'U') return;
                string strMa_kh = FA.Global.Public.Get_String(this.txtMa_Kh.Value);
                string strOldMa_Kh = FA.Global.Public.Get_String(this.txtMa_Kh.OldValue);
                // The lookup opens when the code differs from the value held before editing, or
                // when the box is empty. For example, re-validating an unchanged code "A01" opens
                // nothing, while clearing the box opens the lookup with an empty search.
                if (string.Compare(strMa_kh, strOldMa_Kh) != 0 || strMa_kh == string.Empty)
                {
                    FA.Form.LookUpLib frmLookUp = new FA.Form.LookUpLib(strMa_kh, true, true, "dmkh");
                    if (frmLookUp.drvReturn != null)
                    {
                        strMa_kh = FA.Global.Public.Get_String(frmLookUp.drvReturn["ma_kh"]);
                        string strTen_kh = FA.Global.Public.Get_String(frmLookUp.drvReturn["ten_kh"]);
                        string ong_ba = FA.Global.Public.Get_String(frmLookUp.drvReturn["ong_ba"]);
                        voucherlib.drvPh["ong_ba"] = this.txtOng_Ba.Value = ong_ba;
                        voucherlib.drvPh["ma_kh"] = ((voucher)voucherlib.frmVoucher).txtMa_Kh.Value = strMa_kh;
                        voucherlib.drvPh["ten_kh"] = ((voucher)voucherlib.frmVoucher).txtTen_Kh.Value = strTen_kh;
                    }
                }
            # endregion
        }
        /// <summary>
        /// Picks a transaction code from dmgd, limited to rows whose ma_ct matches this voucher's
        /// Ma_Ct. It then refreshes labels, detail flags and context menus from the header ma_gd,
        /// even when no lookup was opened.
        /// </summary>
        private void txtMa_Gd_Validated(object sender, EventArgs e)
        {
            #region Code riêng.
            if (voucherlib.M_MODE == 'U') return;
            string val = FA.Global.Public.Get_String(this.txtMa_Gd.Value);
            string valOld = FA.Global.Public.Get_String(this.txtMa_Gd.OldValue);
            if (string.Compare(val, valOld) != 0 || val == string.Empty)
            {
                FA.Form.LookUpLib frmLookUp = new FA.Form.LookUpLib(val, true, true, "ma_ct = '" + voucherlib.Ma_Ct + "'", "dmgd");
                if (frmLookUp.drvReturn != null)
                {
                    val = FA.Global.Public.Get_String(frmLookUp.drvReturn["ma_gd"]);
                    string ten_val = FA.Global.Public.Get_String(frmLookUp.drvReturn["ten_gd"]);
                    voucherlib.drvPh["ma_gd"] = ((voucher)voucherlib.frmVoucher).txtMa_Gd.Value = val;
                    voucherlib.drvPh["ten_gd"] = ((voucher)voucherlib.frmVoucher).txtTen_gd.Value = ten_val;
                }
            }
            // Runs after the lookup so the labels and the ty_le column follow the code now held in
            // drvPh, not the one typed.
            Ma_Gd_Refresh();
            // Update giá vật tư phụ sau khi chọn Mã giao dịch.
            if (FA.Global.Public.Get_Int(voucherlib.drvPh["ma_gd"]) == 1)
            {
                // For transaction code 1, every detail row gets px_gia_dd = 1. Each row is wrapped
                // in BeginEdit/EndEdit so the change is committed row by row.
                foreach (System.Data.DataRowView drvDetails in voucherlib.ListDataViews[1])
                {
                    drvDetails.BeginEdit();
                    drvDetails["px_gia_dd"] = 1;
                    drvDetails.EndEdit();
                }
            }
            # region Right Click
            // The menus are rebuilt on every validation and replace the form's and the first
            // grid's previous menus, so the Ctrl+F1 and Ctrl+F2 handlers always match the current
            // ma_gd.
            System.Windows.Forms.ContextMenu ctmenu = new System.Windows.Forms.ContextMenu();
            if (voucherlib.drvPh != null)
            {
                System.Windows.Forms.MenuItem mnuDetailBatchInfo;

                // On the form menu, Ctrl+F1 runs ShowDetailBatch3 for code 1 and ShowDetailBatch4
                // for any other code. Both items use the same caption text, M12.
                if (FA.Global.Public.Get_Int(voucherlib.drvPh["ma_gd"]) == 1)
                    mnuDetailBatchInfo = new System.Windows.Forms.MenuItem(FA.Global.SysMessage.Str("M12"), new System.EventHandler(this.ShowDetailBatch3), System.Windows.Forms.Shortcut.CtrlF1);
                else
                    mnuDetailBatchInfo = new System.Windows.Forms.MenuItem(FA.Global.SysMessage.Str("M12"), new System.EventHandler(this.ShowDetailBatch4), System.Windows.Forms.Shortcut.CtrlF1);
                ctmenu.MenuItems.Add(mnuDetailBatchInfo);
                voucherlib.frmVoucher.ContextMenu = ctmenu;

                System.Windows.Forms.ContextMenu ctmenu2 = new System.Windows.Forms.ContextMenu();

                // On the first detail grid, Ctrl+F2 runs ShowDetailBatch for code 2 and
                // ShowDetailBatch2 otherwise. With code 1, for example, the form gets
                // ShowDetailBatch3 and the grid gets ShowDetailBatch2.
                if (FA.Global.Public.Get_Int(voucherlib.drvPh["ma_gd"]) == 2)
                    mnuDetailBatchInfo = new System.Windows.Forms.MenuItem(FA.Global.SysMessage.Str("M12"), new System.EventHandler(this.ShowDetailBatch), System.Windows.Forms.Shortcut.CtrlF2);
                else
                    mnuDetailBatchInfo = new System.Windows.Forms.MenuItem(FA.Global.SysMessage.Str("M12"), new System.EventHandler(this.ShowDetailBatch2), System.Windows.Forms.Shortcut.CtrlF2);
                ctmenu2.MenuItems.Add(mnuDetailBatchInfo);
                voucherlib.ListGridDetails[0].ContextMenu = ctmenu2;
            }
            #endregion
            #endregion
        }
        #endregion
        #region Other function
        #region M_CALL - Duoc goi.
        /// <summary>
        /// Sets the captions of the item, name, quantity, price and account labels to their
        /// outgoing texts when header ma_gd is 1, and to their incoming texts otherwise. It does
        /// nothing while there is no header row.
        /// </summary>
        private void Ma_Gd_Refresh()
        {
            if (voucherlib.drvPh == null) return;
            if (FA.Global.Public.Get_Int(voucherlib.drvPh["ma_gd"]) == 1)
            {
                ((voucher)voucherlib.frmVoucher).lblMa_vt.Value = "Mã hàng xuất";
                ((voucher)voucherlib.frmVoucher).lblTen_vt.Value = "Tên hàng xuất";
                ((voucher)voucherlib.frmVoucher).faLabel14.Value = "Sl xuất";
                ((voucher)voucherlib.frmVoucher).faLabel17.Value = "Giá xuất";
                ((voucher)voucherlib.frmVoucher).faLabel18.Value = "Tk vt xuất";
                // The ty_le grid column is shown only for transaction code 1 and hidden for every
                // other code.
                voucherlib.ListGridDetails[0].Cols["ty_le"].Visible = true;
            }
            else
            {
                ((voucher)voucherlib.frmVoucher).lblMa_vt.Value = "Mã hàng nhập";
                ((voucher)voucherlib.frmVoucher).lblTen_vt.Value = "Tên hàng nhập";
                ((voucher)voucherlib.frmVoucher).faLabel14.Value = "Sl nhập";
                ((voucher)voucherlib.frmVoucher).faLabel17.Value = "Giá nhập";
                ((voucher)voucherlib.frmVoucher).faLabel18.Value = "Tk vt nhâp";
                voucherlib.ListGridDetails[0].Cols["ty_le"].Visible = false;
            }
        }
        /// <summary>
        /// Sets the visibility of the width-reduction, split-type and document boxes from ma_gd and
        /// the tick box. It returns without change while there is no header row.
        /// </summary>
        private void Ma_Gd_Refresh2()
        {
            if (voucherlib.drvPh == null) return;
            // The width-reduction tick belongs to transaction 1: ticked, it shows the split type and
            // the width-reduction document; unticked, the rework document.
            bool gd1 = FA.Global.Public.Get_Int(voucherlib.drvPh["ma_gd"]) == 1, hkg = gd1 && txtHa_kho_yn.Checked;
            // With ma_gd = 2, gd1 and hkg are both false, so the tick box and all three document
            // and type pairs are hidden. With ma_gd = 1 and the box unticked, only the rework
            // document pair shows.
            txtHa_kho_yn.Visible = gd1;
            lblMa_kieu.Visible = txtMa_kieu.Visible = lblSo_ct_hkg.Visible = txtSo_ct_hkg.Visible = hkg;
            lblSo_ct_rew.Visible = txtSo_ct_rew.Visible = gd1 && !hkg;
        }
        #endregion
        #region M_CALL - Validate

        #region Ma_vtn - Mã vật tư.
        /// <summary>
        /// Picks the header item from dmvt and fills its name, unit, unit factor, account,
        /// warehouse and opening stock. It then clears the split type, recreates batch lines
        /// through Add_Ctlo and rebuilds the secondary materials from the item's BOM.
        /// </summary>
        private void txtMa_Vtn_Validated(object sender, System.EventArgs e)
        {
            #region Code riêng.
            if (voucherlib.M_MODE == 'U') return;
            string val = FA.Global.Public.Get_String(this.txtMa_vtn.Value);
            string valOld = FA.Global.Public.Get_String(this.txtMa_vtn.OldValue);
            // ma_kieu, po_khsx and dau_tuan are read from the header before the lookup, so
            // Add_Ctlo receives the values held before this item was chosen.
            string Ma_kieu = FA.Global.Public.Get_String(voucherlib.drvPh["ma_kieu"]);
            string m_po_khsx = FA.Global.Public.Get_String(voucherlib.drvPh["po_khsx"]);
            string dau_tuan_c = FA.Global.Public.Get_String(voucherlib.drvPh["dau_tuan"]);
            if (string.Compare(val, valOld) != 0 || val == string.Empty)
            {
                FA.Form.LookUpLib frmLookUp = new FA.Form.LookUpLib(val, true, true, "dmvt");
                if (frmLookUp.drvReturn != null)
                {
                    val = FA.Global.Public.Get_String(frmLookUp.drvReturn["ma_vt"]);
                    string ten_vt = FA.Global.Public.Get_String(frmLookUp.drvReturn["ten_vt"]);
                    string tk_vt = FA.Global.Public.Get_String(frmLookUp.drvReturn["tk_vt"]);
                    string dvt_vt = FA.Global.Public.Get_String(frmLookUp.drvReturn["dvt"]);
                    // The unit factor comes from dmqddvt for the trimmed item code and its default
                    // unit. Get_Decimal turns the returned value into he_son, which the quantity
                    // handler later passes back to Add_Ctlo.
                    decimal he_son_vt = FA.Global.Public.Get_Decimal(FA.Global.Sql.GetValue(FA.Global.Public.cn, "dmqddvt", "he_so", string.Format("trim(ma_vt) = '{0}' and trim(dvt) = '{1}'", SqlText(FA.Global.Strings.Trim(val)), SqlText(FA.Global.Strings.Trim(dvt_vt)))));
                    // The item's default warehouse from dmvt is used to read the opening stock
                    // ton13. The same value is also written to ma_khon.
                    string New_KhoXuat = FA.Global.Public.Get_String(FA.Global.Sql.GetValue(FA.Global.Public.cn, "dmvt", "ma_kho", "ma_vt = '" + SqlText(val) + "'"));
                    voucherlib.drvPh["ma_vtn"] = ((voucher)voucherlib.frmVoucher).txtMa_vtn.Value = val;
                    voucherlib.drvPh["ten_vtn"] = ((voucher)voucherlib.frmVoucher).txtTen_vtn.Value = ten_vt;
                    voucherlib.drvPh["dvtn"] = ((voucher)voucherlib.frmVoucher).txtDvtn.Value = dvt_vt;
                    voucherlib.drvPh["he_son"] = he_son_vt;
                    voucherlib.drvPh["tk_vtn"] = ((voucher)voucherlib.frmVoucher).txtTk_vtn.Value = tk_vt;
                    // ma_nx is reset to the voucher default whenever a new item is picked,
                    // replacing any code entered earlier.
                    voucherlib.drvPh["ma_nx"] = ((voucher)voucherlib.frmVoucher).txtMa_nx.Value = DefaultVoucher.ma_nx;
                    voucherlib.drvPh["ma_khon"] = ((voucher)voucherlib.frmVoucher).txtMa_khon.Value = FA.Global.Public.Get_String(FA.Global.Sql.GetValue(FA.Global.Public.cn, "dmvt", "ma_kho", "ma_vt = '" + SqlText(val) + "'"));
                    // The stock figure is computed for the new warehouse and item. The last
                    // argument is true only when DefaultVoucher.st_recalc equals 1.
                    voucherlib.drvPh["ton13"] = ((voucher)voucherlib.frmVoucher).txtton13.Value = Stock.Get_Ton13(New_KhoXuat, val, DefaultVoucher.st_recalc == 1);
                    // A split type chosen for the previous item is cleared in the header row, the
                    // text box and the local variable, so Ma_kieu is empty from here on.
                    if (!Ma_kieu.Equals(string.Empty))
                    {
                        voucherlib.drvPh["ma_kieu"] = ((voucher)voucherlib.frmVoucher).txtMa_kieu.Value = Ma_kieu = "";
                    }

                    // Selects the BOM structure of the item whose validity range ngay_hl1 to
                    // ngay_hl2 contains the voucher date. The date is passed in en-US form and
                    // cast to date, and limit 1 keeps only one row when several ranges match.
                    string sqlbom = "SELECT ma_cau_truc FROM dmbom WHERE ma_sp = '" + SqlText(val) + "' AND ('" + FA.Global.Public.Convert_to_en_US(voucherlib.drvPh["ngay_ct"]) + "'::date between ngay_hl1 AND ngay_hl2) limit 1";
                    string ma_cau_truc = FA.Global.Public.Get_String(FA.Global.Sql.SQLExecuteScalar(FA.Global.Public.cn, sqlbom));
                    // Add_Ctlo receives the new item, the current header quantity and the factor
                    // just read. CreateBom then works from the structure code found above, which
                    // may be empty when no BOM row matched.
                    Add_Ctlo(val, FA.Global.Public.Get_Decimal(voucherlib.drvPh["so_luongn"]), he_son_vt, m_po_khsx, dau_tuan_c);
                    //Description: Cap nhat vat tu phu.
                    CreateBom(ma_cau_truc, voucherlib.drvPh);
                    
                }
            }
            #endregion
        }
        #endregion

        #region Ma_Kho - Mã kho
        /// <summary>
        /// Picks the header warehouse from dmkho, limited to warehouses whose ma_dvcs2 equals the
        /// voucher's ma_dvcs, and recomputes ton13 for that warehouse and the current item.
        /// </summary>
        private void txtMa_khon_Validated(object sender, System.EventArgs e)
        {
            #region Code riêng.
            if (voucherlib.M_MODE == 'U') return;
            string valOld = FA.Global.Public.Get_String(this.txtMa_khon.OldValue);
            string val = FA.Global.Public.Get_String(this.txtMa_khon.Value);
            string val_Ma_vt = FA.Global.Public.Get_String(this.txtMa_vtn.Value);
            // ma_gd is read before the lookup. The batch-number call below runs only when the code
            // is 1 and a warehouse was actually picked.
            int ma_gd_sl = FA.Global.Public.Get_Int(voucherlib.drvPh["ma_gd"]);
            if (string.Compare(val, valOld) != 0 || val == string.Empty)
            {
                FA.Form.LookUpLib frmLookUp = new FA.Form.LookUpLib(val, true, true, "ma_dvcs2 = '" + SqlText(FA.Global.Public.Get_String(voucherlib.drvPh["ma_dvcs"])) + "'", "dmkho");
                if (frmLookUp.drvReturn != null)
                {
                    val = FA.Global.Public.Get_String(frmLookUp.drvReturn["ma_kho"]);
                    voucherlib.drvPh["ma_khon"] = ((voucher)voucherlib.frmVoucher).txtMa_khon.Value = val;
                    voucherlib.drvPh["ton13"] = ((voucher)voucherlib.frmVoucher).txtton13.Value = Stock.Get_Ton13(val, val_Ma_vt, DefaultVoucher.st_recalc == 1);
                    if (ma_gd_sl == 1)
                    {
                        this.DeleteBatchNo(short.MinValue);
                    }
                }
            }
            #endregion
        }
        #endregion

        #region Ma_NX - Mã nhập xuất
        /// <summary>
        /// Validates the ma_nx box against the dmnx lookup. When a row is picked, its tk value is
        /// stored as ma_nx in the header and the box.
        /// </summary>
        private void txtMa_nx_Validated(object sender, System.EventArgs e)
        {
            #region Code riêng.
            if (voucherlib.M_MODE == 'U') return;
            string valOld = FA.Global.Public.Get_String(this.txtMa_nx.OldValue);
            string val = FA.Global.Public.Get_String(this.txtMa_nx.Value);

            if (string.Compare(val, valOld) != 0 || val == string.Empty)
            {
                FA.Form.LookUpLib frmLookUp = new FA.Form.LookUpLib(val, true, true, "dmnx");
                if (frmLookUp.drvReturn != null)
                {
                    val = FA.Global.Public.Get_String(frmLookUp.drvReturn["tk"]);
                    voucherlib.drvPh["ma_nx"] = ((voucher)voucherlib.frmVoucher).txtMa_nx.Value = val;
                }
            }
            #endregion
        }
        #endregion

        #region Tk_vt
        /// <summary>
        /// Validates the item account against the same dmnx lookup and stores the picked row's tk
        /// in tk_vtn.
        /// </summary>
        private void txtTk_vtn_Validated(object sender, System.EventArgs e)
        {
            #region Code riêng.
            if (voucherlib.M_MODE == 'U') return;
            string val = FA.Global.Public.Get_String(this.txtTk_vtn.Value);
            string valOld = FA.Global.Public.Get_String(this.txtTk_vtn.OldValue);
            if (string.Compare(val, valOld) != 0 || val == string.Empty)
            {
                FA.Form.LookUpLib frmLookUp = new FA.Form.LookUpLib(val, true, true, "dmnx");
                if (frmLookUp.drvReturn != null)
                {
                    val = FA.Global.Public.Get_String(frmLookUp.drvReturn["tk"]);
                    voucherlib.drvPh["tk_vtn"] = ((voucher)voucherlib.frmVoucher).txtTk_vtn.Value = val;
                }
            }
            #endregion
        }
        #endregion

        #region Dvt
        /// <summary>
        /// Picks a unit for the header item from dmqddvt, limited to rows for the current ma_vtn.
        /// The unit and its he_so are stored together so later quantity conversions use the
        /// matching factor.
        /// </summary>
        private void txtDvtn_Validated(object sender, System.EventArgs e)
        {
            #region Code riêng.
            if (voucherlib.M_MODE == 'U') return;
            string val = FA.Global.Public.Get_String(this.txtDvtn.Value);
            string valOld = FA.Global.Public.Get_String(this.txtDvtn.OldValue);
            if (string.Compare(val, valOld) != 0 || val == string.Empty)
            {
                FA.Form.LookUpLib frmLookUp = new FA.Form.LookUpLib(val, true, true, "ma_vt = '" + SqlText(FA.Global.Public.Get_String(voucherlib.drvPh["ma_vtn"])) + "'", "dmqddvt");
                if (frmLookUp.drvReturn != null)
                {
                    val = FA.Global.Public.Get_String(frmLookUp.drvReturn["dvt"]);
                    decimal he_so = FA.Global.Public.Get_Decimal(frmLookUp.drvReturn["he_so"]);
                    voucherlib.drvPh["dvtn"] = ((voucher)voucherlib.frmVoucher).txtDvtn.Value = val;
                    voucherlib.drvPh["he_son"] = he_so;
                }
            }
            #endregion
        }
        #endregion
        #region Sl_vtn

        /// <summary>
        /// Applies a new header quantity. For transaction 1 it caps the quantity against the
        /// approved amount, rescales detail quantities, spreads the total amount over the details
        /// by tyle when the quantity changed, and recreates batch lines.
        /// </summary>
        private void txtSo_luongn_Validated(object sender, System.EventArgs e)
        {

            #region Code riêng.
                if (voucherlib.M_MODE == 'U') return;
                //Update giá và tiền detail khi mã gd=1.
                decimal decSo_luongn = FA.Global.Public.Get_Decimal(this.txtSo_luongn.Value);

                string stt_rec_hkg = FA.Global.Public.Get_String(voucherlib.drvPh["stt_rec_hkg"]);
                string po_khsx = FA.Global.Public.Get_String(voucherlib.drvPh["po_khsx"]);
                string dau_tuan = FA.Global.Public.Get_String(voucherlib.drvPh["dau_tuan"]);
                int ln_hkg = FA.Global.Public.Get_Int(voucherlib.drvPh["ln_hkg"]);

                // The cap applies only for transaction 1 on a voucher linked to a width-reduction
                // request, that is, when stt_rec_hkg is not empty.
                if (FA.Global.Public.Get_Int(this.txtMa_Gd.Value) == 1 && stt_rec_hkg != "")
                {
                    // Sums so_luongn of other ph88 vouchers with status not '0' that point to the
                    // same request line. The current voucher is excluded so its own earlier
                    // quantity is not counted twice.
                    string sqlSoLuongBan = "SELECT sum(so_luongn) FROM ph88 WHERE stt_rec <> '" + voucherlib.curVoucherID + "' AND status <> '0' AND stt_rec_hkg = '" + SqlText(stt_rec_hkg) + "' AND ln_hkg = " + ln_hkg;
                    decimal decSL_ban = FA.Global.Public.Get_Decimal(FA.Global.Sql.SQLExecuteScalar(FA.Global.Public.cn, sqlSoLuongBan));

                    string sqlSLDuyet = "SELECT sum(sl_duyet) FROM cthkg WHERE stt_rec = '" + SqlText(stt_rec_hkg) + "' AND ln = " + ln_hkg + " AND EXISTS(SELECT 1 FROM phhkg WHERE cthkg.stt_rec = stt_rec AND status <> '0')";
                    decimal decSLDuyet = FA.Global.Public.Get_Decimal(FA.Global.Sql.SQLExecuteScalar(FA.Global.Public.cn, sqlSLDuyet));
                    // Example: approved 100 and already used 70. Entering 40 gives 110 > 100, so
                    // an alert is shown and the quantity becomes 30. Entering 25 passes unchanged.
                    if ((decSo_luongn + decSL_ban) > decSLDuyet)
                    {//bao loi neu vuot qua sl trong yeu cau.
                        FA.Global.Msg.Alert("Số lượng không được lớn hơn sl duyệt trên phiếu yêu cầu !");
                        voucherlib.drvPh["so_luongn"] = ((voucher)voucherlib.frmVoucher).txtSo_luongn.Value = decSLDuyet - decSL_ban;
                    }
                }


                // Reads the quantity back from the header row so a capped value is used.
                // so_luongn0 holds the previous quantity and is overwritten at once, so the next
                // call scales from today's value.
                decimal decSl_vtn = FA.Global.Public.Get_Decimal(voucherlib.drvPh["so_luongn"]);
                decimal decSo_luongn0 = FA.Global.Public.Get_Decimal(voucherlib.drvPh["so_luongn0"]);
                int ha_kho_yn = FA.Global.Public.Get_Int(voucherlib.drvPh["ha_kho_yn"]);

                voucherlib.drvPh["so_luongn0"] = decSl_vtn;

                foreach (System.Data.DataRowView drvDetail in voucherlib.ListDataViews[1])
                {
                    drvDetail.BeginEdit();
                    // Rows with a per-product rate sl_sp get so_luong = sl_sp × header quantity,
                    // for example 2 × 15 = 30. The ratio step below overwrites this when a
                    // previous quantity exists.
                    if (FA.Global.Public.Get_Decimal(drvDetail["sl_sp"]) != 0)
                    {
                        drvDetail["so_luong"] = FA.Global.Public.Get_Decimal(drvDetail["sl_sp"]) * FA.Global.Public.Get_Decimal(voucherlib.drvPh["so_luongn"]);
                    }

                    // When there was a previous quantity, each row is scaled by new/old. Example:
                    // old 10, new 15, so_luong0 4 gives 6.
                    if (decSo_luongn0 != 0)
                    {
                        decimal decSL_Detail = FA.Global.Public.Get_Decimal(drvDetail["so_luong0"]);
                        drvDetail["so_luong"] = decSL_Detail * (decSo_luongn0 != 0 ? decSl_vtn / decSo_luongn0 : decSl_vtn);
                        drvDetail["so_luong0"] = drvDetail["so_luong"];
                        // With ha_kho_yn = 1 the shown quantity is floored while so_luong0 keeps
                        // the exact value. For example, 4 × 13 / 10 = 5.2 shows 5 and stores 5.2
                        // as the base for the next rescale.
                        if (ha_kho_yn == 1) drvDetail["so_luong"] = System.Math.Floor(FA.Global.Public.Get_Decimal(drvDetail["so_luong"]));
                    }
                    drvDetail.EndEdit();
                }

                // Amounts are redistributed only for transaction 1, and only when the quantity
                // differs from the value before editing.
                if (FA.Global.Public.Get_String(this.txtMa_Gd.Value).Equals("1"))
                {
                    decimal decSl = FA.Global.Public.Get_Decimal(this.txtSo_luongn.Value);
                    decimal decGia = FA.Global.Public.Get_Decimal(this.txtGia_vtn_nt.Value);
                    decimal decOldSoLuongN = FA.Global.Public.Get_Decimal(this.txtSo_luongn.OldValue);
                    decimal decSo_luong = 0;
                    if (decSl != decOldSoLuongN)
                    {
                        // Total = quantity × unit price. Each row gets total × tyle. Example: 10 ×
                        // 5 = 50, and tyle 0.4 gives 20.
                        decimal decTongTien = decSl * decGia;
                        for (int i = 0; i < voucherlib.ListDataViews[1].Count; i++)
                        {
                            System.Data.DataRowView drvDetail = voucherlib.ListDataViews[1][i];
                            decimal decTyLe = FA.Global.Public.Get_Decimal(drvDetail["tyle"]);
                            decSo_luong = FA.Global.Public.Get_Decimal(drvDetail["so_luong"]);
                            decimal decTien, decTien_nt;

                            // In the base currency, tien and tien_nt are equal and rounded with
                            // M_ROUND_TIEN. Otherwise tien is also multiplied by Ty_Gia, for
                            // example 20 × 23000 = 460000, while tien_nt uses M_ROUND_TIEN_NT.
                            if (voucherlib.Ma_Nt == FA.Global.Public.Get_String(FA.Global.Options.Str("M_MA_NT0")))
                            {
                                drvDetail["tien"] = drvDetail["tien_nt"] = decTien_nt =
                                decTien = FA.Global.Math.Round(decTongTien * decTyLe, FA.Global.Options.Int("M_ROUND_TIEN"));
                            }
                            else
                            {
                                drvDetail["tien"] = decTien = FA.Global.Math.Round(decTongTien * voucherlib.Ty_Gia * decTyLe, FA.Global.Options.Int("M_ROUND_TIEN"));
                                drvDetail["tien_nt"] = decTien_nt = FA.Global.Math.Round(decTongTien * decTyLe, FA.Global.Options.Int("M_ROUND_TIEN_NT"));
                            }
                            // Unit prices are derived as amount / row quantity and skipped for
                            // zero-quantity rows, which keep their old prices. Example: 20 / 4 =
                            // 5.
                            if (decSo_luong != 0)
                            {
                                drvDetail["gia"] = FA.Global.Math.Round(decTien / decSo_luong, FA.Global.Options.Int("M_ROUND_GIA"));
                                drvDetail["gia_nt"] = FA.Global.Math.Round(decTien_nt / decSo_luong, FA.Global.Options.Int(voucherlib.Ma_Nt == FA.Global.Public.Get_String(FA.Global.Options.Str("M_MA_NT0")) ? "M_ROUND_GIA" : "M_ROUND_GIA_NT"));
                            }
                        }
                    }
                }

                // Batch lines are recreated from the header item, the quantity after capping, the
                // stored unit factor and the po_khsx and dau_tuan values read at the start.
                Add_Ctlo(FA.Global.Public.Get_String(voucherlib.drvPh["ma_vtn"]), decSl_vtn, FA.Global.Public.Get_Decimal(voucherlib.drvPh["he_son"]), po_khsx, dau_tuan);
            
            #endregion
        }
        #endregion
        #region Gia_Ban_Nt
        /// <summary>
        /// For transaction 1, a changed header unit price is spread over the detail rows the same
        /// way as a changed quantity: quantity × price × tyle per row, then price = amount / row
        /// quantity.
        /// </summary>
        private void txtGia_vtn_nt_Validated(object sender, System.EventArgs e)
        {
            #region Code riêng.
            if (voucherlib.M_MODE == 'U') return;
            if (FA.Global.Public.Get_String(this.txtMa_Gd.Value).Equals("1"))
            {
                decimal decSl = FA.Global.Public.Get_Decimal(this.txtSo_luongn.Value);
                decimal decGia = FA.Global.Public.Get_Decimal(this.txtGia_vtn_nt.Value);
                decimal decOldGia = FA.Global.Public.Get_Decimal(this.txtGia_vtn_nt.OldValue);
                decimal decSo_luong = 0;
                // Nothing is recalculated when the price equals the value held before editing, so
                // leaving the box unchanged keeps manually edited detail amounts.
                if (decGia != decOldGia)
                {
                    decimal decTongTien = decSl * decGia;
                    for (int i = 0; i < voucherlib.ListDataViews[1].Count; i++)
                    {
                        System.Data.DataRowView drvDetail = voucherlib.ListDataViews[1][i];
                        decimal decTyLe = FA.Global.Public.Get_Decimal(drvDetail["tyle"]);
                        decSo_luong = FA.Global.Public.Get_Decimal(drvDetail["so_luong"]);
                        decimal decTien, decTien_nt;

                        if (voucherlib.Ma_Nt == FA.Global.Public.Get_String(FA.Global.Options.Str("M_MA_NT0")))
                        {
                            drvDetail["tien"] = drvDetail["tien_nt"] = decTien_nt =
                            decTien = FA.Global.Math.Round(decTongTien * decTyLe, FA.Global.Options.Int("M_ROUND_TIEN"));
                        }
                        else
                        {
                            drvDetail["tien"] = decTien = FA.Global.Math.Round(decTongTien * voucherlib.Ty_Gia * decTyLe, FA.Global.Options.Int("M_ROUND_TIEN"));
                            drvDetail["tien_nt"] = decTien_nt = FA.Global.Math.Round(decTongTien * decTyLe, FA.Global.Options.Int("M_ROUND_TIEN_NT"));
                        }
                        if (decSo_luong != 0)
                        {
                            drvDetail["gia"] = FA.Global.Math.Round(decTien / decSo_luong, FA.Global.Options.Int("M_ROUND_GIA"));
                            drvDetail["gia_nt"] = FA.Global.Math.Round(decTien_nt / decSo_luong, FA.Global.Options.Int(voucherlib.Ma_Nt == FA.Global.Public.Get_String(FA.Global.Options.Str("M_MA_NT0")) ? "M_ROUND_GIA" : "M_ROUND_GIA_NT"));
                        }
                    }
                }
            }
            #endregion
        }
        #endregion
        # region Tien_cp, Tien_cp_nt
        /// <summary>
        /// Derives t_cp from t_cp_nt. In the base currency both are equal; otherwise t_cp = t_cp_nt
        /// × Ty_Gia rounded to M_ROUND_TIEN, for example 100 × 23000 = 2300000.
        /// </summary>
        private void txtT_cp_nt_Validated(object sender, System.EventArgs e)
        {
            #region Code riêng.
            if (voucherlib.M_MODE == 'U') return;
            decimal decT_cp = FA.Global.Public.Get_Decimal(voucherlib.drvPh["t_cp"]);
            decimal decT_cp_nt = FA.Global.Public.Get_Decimal(voucherlib.drvPh["t_cp_nt"]);
            if (voucherlib.Ma_Nt == FA.Global.Public.Get_String(FA.Global.Options.Str("M_MA_NT0")))
            {
                voucherlib.drvPh["t_cp"] = ((voucher)voucherlib.frmVoucher).txtT_cp.Value = decT_cp = decT_cp_nt;
            }
            else
            {
                voucherlib.drvPh["t_cp"] = ((voucher)voucherlib.frmVoucher).txtT_cp.Value = decT_cp = FA.Global.Math.Round(decT_cp_nt * voucherlib.Ty_Gia, FA.Global.Public.M_ROUND_TIEN);
            }
            #endregion
        }
        #endregion
        /// <summary>
        /// Derives t_cp_nt from t_cp, the reverse of the handler above. In a foreign currency it
        /// divides by Ty_Gia and rounds to M_ROUND_TIEN_NT.
        /// </summary>
        private void txtT_cp_Validated(object sender, System.EventArgs e)
        {
            #region Code riêng.
            if (voucherlib.M_MODE == 'U') return;
            decimal decT_cp = FA.Global.Public.Get_Decimal(voucherlib.drvPh["t_cp"]);
            decimal decT_cp_nt = FA.Global.Public.Get_Decimal(voucherlib.drvPh["t_cp_nt"]);
            if (voucherlib.Ma_Nt == FA.Global.Public.Get_String(FA.Global.Options.Str("M_MA_NT0")))
            {
                voucherlib.drvPh["t_cp_nt"] = ((voucher)voucherlib.frmVoucher).txtT_cp_nt.Value = decT_cp_nt = decT_cp;
            }
            else if (voucherlib.Ty_Gia != 0)
            {
                voucherlib.drvPh["t_cp_nt"] = ((voucher)voucherlib.frmVoucher).txtT_cp_nt.Value = decT_cp_nt = FA.Global.Math.Round(decT_cp / voucherlib.Ty_Gia, FA.Global.Public.M_ROUND_TIEN_NT);
            }
            #endregion
        }
        #endregion
        # region ShowDetailBatch
        /// <summary>
        /// Ctrl+F2 handler for the first detail grid when ma_gd is 2. It calls AddBatchNo with
        /// true.
        /// </summary>
        private void ShowDetailBatch(object sender, EventArgs e)
        {
            this.AddBatchNo(true);
        }
        # endregion
        # endregion
    }
}
