/*
 * Manages the lot (batch) and serial detail rows of the voucher being edited. These rows live in
 * the Ctlo and Ctserial tables of voucherlib.voucherlib.dsVoucher and are keyed by
 * voucherlib.voucherlib.curVoucherID. AddBatchNo4 and AddSerialNumber get item and detail data
 * from MgBatch or MgSerial, pass it to an editor form through static fields, and on an OK result
 * replace the stored rows with the edited ones. The Validated handlers for the kind, production
 * order and week fields update header fields in voucherlib.voucherlib.drvPh and rebuild a single
 * generated lot row through Add_Ctlo. Check_QC1 and Check_PNC query the database for other
 * vouchers that refer to this one.
 */
using System;
using System.Data;
using System.Windows.Forms;
using FA.Global;
using FA.Form;
using solib;

namespace voucher
{
    public partial class voucher : FA.Form.Control.FAForm //VoucherForm
    {
        #region AddBatchNo
        /// <summary>
        /// Opens the batch editor for the header item of the current voucher line and, on OK,
        /// replaces that line's Ctlo rows. Returns true when MgBatch yields no data, or when the
        /// editor is OK and t_opened sums to zero over the item rows. Returns false when the editor
        /// is not OK or t_opened sums to non-zero. v_mode is passed straight to
        /// MgBatch.MgBatch.GetItemBatch.
        /// </summary>
        private bool AddBatchNo4(bool v_mode)
        {
            // ma_gd and so_ct_rew come from the header row. AddBatchAuto2 runs only for ma_gd 2
            // with a non-empty so_ct_rew, and it runs before the editor data is built.
            int ma_gd = FA.Global.Public.Get_Int(voucherlib.voucherlib.drvPh["ma_gd"]);
            string so_ct_rew = FA.Global.Public.Get_String(voucherlib.voucherlib.drvPh["so_ct_rew"]);
            // Add batch auto
            if(ma_gd == 2 && !so_ct_rew.Equals(string.Empty))
            {
                AddBatchAuto2();
            }
            // The header table holds the item fields under header-specific names (ma_vtn,
            // so_luongn, t_tien and so on). They are renamed to the detail names only for the
            // GetItemBatch call, so every rename here must have a mirror in the block that
            // restores them.
            DataTable dtPh = voucherlib.voucherlib.ListDataTables[0];
            dtPh.Columns["ma_vtn"].ColumnName = "ma_vt";
            dtPh.Columns["ten_vtn"].ColumnName = "ten_vt";
            dtPh.Columns["ma_khon"].ColumnName = "ma_kho";
            dtPh.Columns["dvtn"].ColumnName = "dvt";
            dtPh.Columns["he_son"].ColumnName = "he_so";
            dtPh.Columns["so_luongn"].ColumnName = "so_luong";
            dtPh.Columns["gia_vtn_nt"].ColumnName = "gia_nt";
            dtPh.Columns["gia_vtn"].ColumnName = "gia";
            dtPh.Columns["t_tien_nt"].ColumnName = "tien_nt";
            dtPh.Columns["t_tien"].ColumnName = "tien";
            DataView dv = dtPh.DefaultView;
            // Limits the header view passed to GetItemBatch to the current voucher.
            dv.RowFilter = "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "'";
            
            DataTable dtLo = voucherlib.voucherlib.dsVoucher.Tables["Ctlo"];
            DataView dvLo = new DataView(dtLo);
            // The header's ln value picks the line whose lots are loaded; for example, ln 3 gives
            // the filter ln_item = '3'.
            CurrentLineNo = FA.Global.Public.Get_Int(voucherlib.voucherlib.drvPh["ln"]);
            dvLo.RowFilter = "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "' AND ln_item = '" + CurrentLineNo + "'";

            DataSet ds = MgBatch.MgBatch.GetItemBatch(voucherlib.voucherlib.Ma_Ct, dv, dvLo, v_mode);

            // Restores the header-specific names before the null check, so the header table keeps
            // its own column names whether or not data came back.
            dtPh.Columns["ma_vt"].ColumnName = "ma_vtn";
            dtPh.Columns["ten_vt"].ColumnName = "ten_vtn";
            dtPh.Columns["ma_kho"].ColumnName = "ma_khon";
            dtPh.Columns["dvt"].ColumnName = "dvtn";
            dtPh.Columns["he_so"].ColumnName = "he_son";
            dtPh.Columns["so_luong"].ColumnName = "so_luongn";
            dtPh.Columns["gia_nt"].ColumnName = "gia_vtn_nt";
            dtPh.Columns["gia"].ColumnName = "gia_vtn";
            dtPh.Columns["tien_nt"].ColumnName = "t_tien_nt";
            dtPh.Columns["tien"].ColumnName = "t_tien";

            // No data from MgBatch counts as success, and Ctlo is left untouched.
            if (ds == null)
                return true;

            DataTable dtItem = ds.Tables["item"];
            DataTable dtBatch = ds.Tables["batch"];
            DataView _dv = new DataView(dtItem);
            DataView _dvBatch = new DataView(dtBatch);
            // The editor reads its views, grid ids and mode from static fields, so these must be
            // set before the form is constructed and shown.
            MgBatch.frmDetail.dv = _dv;
            MgBatch.frmDetail.dvCt = _dvBatch;
            MgBatch.frmDetail.gridid = "ItemLo";
            MgBatch.frmDetail.grididCt = "ItemLoCt";
            MgBatch.frmDetail.M_MODE = voucherlib.voucherlib.M_MODE;

            MgBatch.frmDetail _frm = new MgBatch.frmDetail();
            _frm.StartPosition = FormStartPosition.CenterParent;
            _frm.Width = (voucherlib.voucherlib.frmVoucher as voucher).Width;
            _frm.Height = (voucherlib.voucherlib.frmVoucher as voucher).Height;
            _frm.Show();
            // The result is read from DialogResult right after Show. Only OK goes on to rewrite
            // the lot rows; any other value returns false.
            if (_frm.DialogResult == DialogResult.OK)
            {
                // Widens the filter to the whole voucher. The loop then deletes only the rows
                // whose stt_rec and ln_item match the current voucher and header line.
                dvLo.RowFilter = "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "'";
                
                // Any exception raised while deleting inside this loop is swallowed, and the code
                // goes on to add the new rows.
                try
                {
                    foreach (DataRowView drv in dvLo)
                    {
                        string pstt_rec = FA.Global.Public.Get_String(drv["stt_rec"]);
                        int pln_item = FA.Global.Public.Get_Int(drv["ln_item"]);
                        CurrentLineNo = FA.Global.Public.Get_Int(voucherlib.voucherlib.drvPh["ln"]);
                        if (pstt_rec == voucherlib.voucherlib.curVoucherID && pln_item == CurrentLineNo)
                        {
                            // Xóa record
                            drv.Delete();
                        }
                    }
                }
                catch
                {
                }

                int nxt = 1;
                CurrentLineNo = FA.Global.Public.Get_Int(voucherlib.voucherlib.drvPh["ln"]);
                // New lot lines are numbered from the header line plus 4, in steps of 4, and a
                // number is used up only when a row is added. For example, with ln 3 and three
                // kept rows, they get 7, 11 and 15.
                int ln = CurrentLineNo + 4;
                _dvBatch.RowFilter = "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "' and ln_item = '" + CurrentLineNo + "'";
                // Rows are taken with Table.Select on the editor's batch table, so the
                // voucher-and-line condition is applied to the table directly rather than through
                // _dvBatch.
                DataRow[] foundRows1 = _dvBatch.Table.Select("stt_rec = '" + voucherlib.voucherlib.curVoucherID + "' and ln_item = '" + CurrentLineNo + "'");
                foreach (DataRow drLo in foundRows1)
                {
                    // Each editor row becomes a Ctlo row with nxt 1. Voucher number, date,
                    // customer and warehouse come from the header row; item, lot, unit, quantity,
                    // prices, usage dates and location come from the editor row.
                    DataRow dr = voucherlib.voucherlib.dsVoucher.Tables["Ctlo"].NewRow();
                    dr["stt_rec"] = voucherlib.voucherlib.curVoucherID;
                    dr["ln_item"] = drLo["ln_item"];
                    dr["ln"] = ln;
                    dr["nxt"] = nxt;
                    dr["ma_gd"] = voucherlib.voucherlib.drvPh["ma_gd"];
                    dr["ma_ct"] = strMa_ct;
                    dr["so_ct"] = voucherlib.voucherlib.drvPh["so_ct"];
                    dr["ngay_ct"] = voucherlib.voucherlib.drvPh["ngay_ct"];
                    // The warehouse is taken from the header's ma_khon, not from the editor row.
                    dr["ma_kho"] = voucherlib.voucherlib.drvPh["ma_khon"];
                    string pma_vt = FA.Global.Public.Get_String(drLo["ma_vt"]);
                    dr["ma_vt"] = pma_vt;
                    string pma_lo = FA.Global.Public.Get_String(drLo["ma_lo"]);
                    dr["ma_lo"] = pma_lo;
                    dr["dvt"] = drLo["dvt"];
                    dr["he_so"] = drLo["he_so"];
                    decimal pso_luong = FA.Global.Public.Get_Decimal(drLo["so_luong"]);
                    dr["so_luong"] = pso_luong;
                    dr["gia_nt"] = drLo["gia_nt"];
                    dr["gia"] = drLo["gia"];
                    dr["tien_nt"] = drLo["tien_nt"];
                    dr["tien"] = drLo["tien"];
                    dr["ma_kh"] = voucherlib.voucherlib.drvPh["ma_kh"];
                    dr["ngay_nhap"] = voucherlib.voucherlib.drvPh["ngay_ct"];
                    dr["ngay_bdsd"] = drLo["ngay_bdsd"];
                    dr["ngay_hhsd"] = drLo["ngay_hhsd"];
                    dr["ngay_sx"] = drLo["ngay_sx"];
                    dr["ton13"] = drLo["ton13"];
                    dr["po_khsx"] = drLo["po_khsx"];
                    dr["dau_tuan"] = drLo["dau_tuan"];
                    string ma_vi_tri = FA.Global.Public.Get_String(drLo["ma_vi_tri"]);
                    dr["ma_vi_tri"] = ma_vi_tri;

                    // Kiểm tra ma_vt != empty()
                    if (pma_vt != "" && (pma_lo != "" || ma_vi_tri != "") && pso_luong != 0)
                    {
                        // Reached only when the row has an item code, a lot or location code, and
                        // a non-zero quantity. Dropped rows do not advance ln.
                        voucherlib.voucherlib.dsVoucher.Tables["Ctlo"].Rows.Add(dr);
                        ln = ln + 4;
                    }
                }
            }
            else
            {
                return false;
            }


            // Even after OK, a non-zero sum of t_opened over the editor's item rows makes the
            // result false; for example, one item with t_opened 1 gives false.
            if (FA.Global.Public.Get_Int(dtItem.Compute("SUM(t_opened)", "1=1")) != 0)
                return false;

            return true;
        }

        /// <summary>
        /// Deletes each Ctlo row of the current voucher whose ma_vt Strings.InList does not find in
        /// the comma-joined item codes of ListDataViews[1]. For example, detail items A and B give
        /// "A,B", and a lot row for C is removed.
        /// </summary>
        public void DeleteBatchNotInList()
        {
            string lstItem = "";
            foreach (DataRowView drv in voucherlib.voucherlib.ListDataViews[1])
            {
                if (lstItem == "")
                    lstItem = FA.Global.Public.Get_String(drv["ma_vt"]);
                else
                    lstItem = lstItem + "," + FA.Global.Public.Get_String(drv["ma_vt"]);
            }

            // A new view over Ctlo is used, so the filters on the form's own views stay as they
            // are.
            DataView dv = new DataView(voucherlib.voucherlib.dsVoucher.Tables["Ctlo"]);
            dv.RowFilter = "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "'";

            foreach (DataRowView drv in dv)
            {
                string pstt_rec = FA.Global.Public.Get_String(drv["stt_rec"]);
                string pma_vt = FA.Global.Public.Get_String(drv["ma_vt"]);
                if (pstt_rec == voucherlib.voucherlib.curVoucherID && !Strings.InList(lstItem, pma_vt))
                {
                    drv.Delete();
                }
            }
        }

        /// <summary>
        /// Deletes the current voucher's Ctlo rows that have an empty lot code or a zero quantity,
        /// whatever line they belong to.
        /// </summary>
        private void DeleteBlankRows()
        {
            DataView dv = new DataView(voucherlib.voucherlib.dsVoucher.Tables["Ctlo"]);
            dv.RowFilter = "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "'";
            foreach (DataRowView drv in dv)
            {
                string pstt_rec = FA.Global.Public.Get_String(drv["stt_rec"]);
                string pma_lo = FA.Global.Public.Get_String(drv["ma_lo"]);
                decimal pso_luong = FA.Global.Public.Get_Decimal(drv["so_luong"]);
                if (pstt_rec == voucherlib.voucherlib.curVoucherID && (pma_lo == "" || pso_luong == 0))
                {
                    // Xóa record
                    drv.Delete();
                }
            }
        }

        #endregion

        #region Serial
        /// <summary>
        /// Event handler that opens the serial editor with v_mode true; the returned result is not
        /// used.
        /// </summary>
        private void ShowDetailSerial(object sender, System.EventArgs e)
        {
            AddSerialNumber(true);
        }

        /// <summary>
        /// Serial counterpart of AddBatchNo4. The whole detail view and all of the voucher's
        /// Ctserial rows go to MgSerial.MgSerial.GetItemSeris, and on OK every Ctserial row of the
        /// voucher is replaced, not just one line's. Returns true on no data, or on OK with
        /// t_opened summing to zero; returns false otherwise.
        /// </summary>
        private bool AddSerialNumber(bool v_mode)
        {
            DataView _dv = voucherlib.voucherlib.ListDataViews[1];
            DataTable dtSerial = voucherlib.voucherlib.dsVoucher.Tables["Ctserial"];
            DataView dv = new DataView(dtSerial);
            dv.RowFilter = "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "'";
            
            DataSet ds = MgSerial.MgSerial.GetItemSeris(voucherlib.voucherlib.Ma_Ct, _dv, dv, v_mode);
            if (ds == null)
                return true;

            DataTable dtItem = ds.Tables["item"];
            DataTable dtSeri = ds.Tables["seri"];
            DataView dvItem = new DataView(dtItem);
            DataView dvSeri = new DataView(dtSeri);
            // These static fields feed the serial editor and must be set before it is constructed.
            MgSerial.frmDetail2.dv = dvItem;
            MgSerial.frmDetail2.dvCt = dvSeri;
            MgSerial.frmDetail2.gridid = "ItemSeri";
            MgSerial.frmDetail2.grididCt = "ItemSeriCt";
            MgSerial.frmDetail2.M_MODE = voucherlib.voucherlib.M_MODE;

            MgSerial.frmDetail2 _frm = new MgSerial.frmDetail2();
            _frm.StartPosition = FormStartPosition.CenterParent;
            _frm.Width = (voucherlib.voucherlib.frmVoucher as voucher).Width;
            _frm.Height = (voucherlib.voucherlib.frmVoucher as voucher).Height;
            _frm.Show();
            if (_frm.DialogResult == DialogResult.OK)
            {
                // Delete all old records
                dv.RowFilter = "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "'";
                // As in the batch path, any exception from deleting inside the loop is ignored.
                try
                {
                    foreach (DataRowView drv in dv)
                    {
                        string pstt_rec = FA.Global.Public.Get_String(drv["stt_rec"]);

                        if (pstt_rec == voucherlib.voucherlib.curVoucherID)
                        {
                            // Xóa record
                            drv.Delete();
                        }
                    }
                }
                catch
                {
                }

                // Serial rows get nxt 2. ln starts at short.MinValue and rises by 4 for each added
                // row: -32768, -32764, -32760.
                int nxt = 2;
                
                int ln = short.MinValue;
                dvSeri.RowFilter = "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "'";
                DataRow[] foundRows1 = dvSeri.Table.Select("stt_rec = '" + voucherlib.voucherlib.curVoucherID + "'");
                foreach (DataRow drLo in foundRows1)
                {
                    // Each serial row holds one unit (so_luong 1). It takes item, unit and
                    // warehouse from the editor row, and the voucher fields from the header.
                    DataRow dr = voucherlib.voucherlib.dsVoucher.Tables["Ctserial"].NewRow();
                    dr["stt_rec"] = voucherlib.voucherlib.curVoucherID;
                    dr["ln_item"] = drLo["ln_item"];
                    dr["ln"] = ln;
                    dr["nxt"] = nxt;
                    dr["ma_gd"] = voucherlib.voucherlib.drvPh["ma_gd"];
                    dr["ma_dvcs"] = voucherlib.voucherlib.drvPh["ma_dvcs"];
                    dr["ma_kh"] = voucherlib.voucherlib.drvPh["ma_kh"];
                    dr["ma_ct"] = voucherlib.voucherlib.drvPh["ma_ct"];
                    dr["so_ct"] = voucherlib.voucherlib.drvPh["so_ct"];
                    dr["ngay_ct"] = voucherlib.voucherlib.drvPh["ngay_ct"];
                    dr["so_luong"] = 1;
                    string pma_vt = FA.Global.Public.Get_String(drLo["ma_vt"]);
                    dr["ma_vt"] = pma_vt;
                    dr["dvt"] = FA.Global.Public.Get_String(drLo["dvt"]);
                    dr["ma_kho"] = FA.Global.Public.Get_String(drLo["ma_kho"]);
                    string pso_seri_vt = FA.Global.Public.Get_String(drLo["so_seri_vt"]);
                    dr["so_seri_vt"] = pso_seri_vt;
                    // Rows with an empty serial number are dropped and do not use up an ln value.
                    if (string.Compare(pso_seri_vt, string.Empty) != 0)
                    {
                        voucherlib.voucherlib.dsVoucher.Tables["Ctserial"].Rows.Add(dr);
                        ln = ln + 4;
                    }
                }
            }
            else
            {
                return false;
            }


            // A non-zero total of t_opened still returns false after OK.
            if (FA.Global.Public.Get_Int(dtItem.Compute("SUM(t_opened)", "1=1")) != 0)
                return false;

            return true;
        }

        /// <summary>
        /// Deletes the current voucher's Ctserial rows tied to detail line pln_item.
        /// </summary>
        public void DeleteItemSeri(int pln_item)
        {
            DataView dv = new DataView(voucherlib.voucherlib.dsVoucher.Tables["Ctserial"]);
            dv.RowFilter = "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "'";

            foreach (DataRowView drv in dv)
            {
                int ln_item = FA.Global.Public.Get_Int(drv["ln_item"]);
                string pstt_rec1 = FA.Global.Public.Get_String(drv["stt_rec"]);                
                if (ln_item == pln_item && pstt_rec1 == voucherlib.voucherlib.curVoucherID)
                {
                    drv.Delete();                    
                }
            }
        }
        #endregion 
       

       
        /// <summary>
        /// Does nothing when M_MODE is 'U'. When the kind code has changed or is empty, it opens a
        /// lookup on dmxuattach limited to rows whose ngay_hl1 to ngay_hl2 range contains the
        /// voucher date. A chosen row sets the kind and the item. If the item is found in dmvt, its
        /// name, account, unit, warehouse and conversion factor fill the header and its text boxes,
        /// and Add_Ctlo rebuilds the generated lot row.
        /// </summary>
        private void txtMa_kieu_Validated(object sender, EventArgs e)
        {
            if (voucherlib.voucherlib.M_MODE == 'U') return;

            string pma_kieu = FA.Global.Public.Get_String(txtMa_kieu.Value);
            string ma_kieu_old = FA.Global.Public.Get_String(txtMa_kieu.OldValue);
            string ma_vt = FA.Global.Public.Get_String(txtMa_vtn.Value);
            string po_khsx = FA.Global.Public.Get_String(txtpo_khsx.Value);
            string dau_tuan = FA.Global.Public.Get_String(txtdau_tuan.Value);
            DateTime ngay_ct = FA.Global.Public.Get_DateTime(txtNgay_Ct.Value);

            if (string.Compare(pma_kieu, ma_kieu_old) != 0 || pma_kieu == string.Empty)
            {
                // The voucher date is written with Convert_to_en_US so it can be compared inside
                // the lookup's filter text.
                FA.Form.LookUpLib _lk1 = new FA.Form.LookUpLib(pma_kieu, true, true, "'" + FA.Global.Public.Convert_to_en_US(ngay_ct) + "' BETWEEN ngay_hl1 AND ngay_hl2", "dmxuattach");
                if (_lk1.drvReturn != null)
                {
                    pma_kieu = FA.Global.Public.Get_String(_lk1.drvReturn["ma_kieu"]);
                    // The chained assignment first puts the code in the text box, then stores the
                    // same value in the header row.
                    voucherlib.voucherlib.drvPh["ma_kieu"] = (voucherlib.voucherlib.frmVoucher as voucher).txtMa_kieu.Value = pma_kieu;

                    ma_vt = FA.Global.Public.Get_String(_lk1.drvReturn["ma_vt"]);
                    DataRow dataRow = FA.Global.Sql.GetRow(FA.Global.Public.cn, "dmvt", "ma_vt = '" + SqlText(ma_vt) + "'");
                    if (dataRow != null)
                    {
                        // Tên vật tư, tài khoản vật tư, đơn vị tính, mã kho
                        string pten_vt = FA.Global.Public.Get_String(dataRow["ten_vt"]);
                        string ptk_vt = FA.Global.Public.Get_String(dataRow["tk_vt"]);
                        string pdvt = FA.Global.Public.Get_String(dataRow["dvt"]);
                        string pma_kho = FA.Global.Public.Get_String(dataRow["ma_kho"]);
                        // he_so is read from dmqddvt for the trimmed item code and unit pair.
                        decimal phe_so = FA.Global.Public.Get_Decimal(FA.Global.Sql.GetValue(FA.Global.Public.cn, "dmqddvt", "he_so", string.Format("trim(ma_vt) = '{0}' and trim(dvt) = '{1}'", SqlText(FA.Global.Strings.Trim(ma_vt)), SqlText(FA.Global.Strings.Trim(pdvt))))); 

                        voucherlib.voucherlib.drvPh["ma_vtn"] = (voucherlib.voucherlib.frmVoucher as voucher).txtMa_vtn.Value = ma_vt;
                        voucherlib.voucherlib.drvPh["ten_vtn"] = (voucherlib.voucherlib.frmVoucher as voucher).txtTen_vtn.Value = pten_vt;
                        voucherlib.voucherlib.drvPh["dvtn"] = (voucherlib.voucherlib.frmVoucher as voucher).txtDvtn.Value = pdvt;
                        voucherlib.voucherlib.drvPh["he_son"] = phe_so;
                        voucherlib.voucherlib.drvPh["tk_vtn"] = (voucherlib.voucherlib.frmVoucher as voucher).txtTk_vtn.Value = ptk_vt;
                        // ma_nx is reset to DefaultVoucher.ma_nx whenever a new item is taken from
                        // the kind.
                        voucherlib.voucherlib.drvPh["ma_nx"] = (voucherlib.voucherlib.frmVoucher as voucher).txtMa_nx.Value = DefaultVoucher.ma_nx;
                        voucherlib.voucherlib.drvPh["ma_khon"] = (voucherlib.voucherlib.frmVoucher as voucher).txtMa_khon.Value = pma_kho;

                        // LOT
                        // The lot row is rebuilt with the header quantity and the current
                        // production order and week.
                        Add_Ctlo(ma_vt, FA.Global.Public.Get_Decimal(voucherlib.voucherlib.drvPh["so_luongn"]), phe_so, po_khsx, dau_tuan);
                    }
                }
            }
            // Runs on every validation outside 'U' mode, even when the kind did not change or the
            // lookup returned nothing; in those cases it uses the item and kind from the text
            // boxes.
            this.CreateXuatTach(ma_vt, pma_kieu);
        }

        /// <summary>
        /// Outside 'U' mode, a changed or empty week rebuilds the generated lot row. It uses the
        /// header item and factor, the quantity text box and the current production order.
        /// </summary>
        private void txtdau_tuan_Validated(object sender, EventArgs e)
        {
            if (voucherlib.voucherlib.M_MODE == 'U') return;

            decimal so_luongn = FA.Global.Public.Get_Decimal(txtSo_luongn.Value);
            string po_khsx = FA.Global.Public.Get_String(txtpo_khsx.Value);
            string dau_tuan = FA.Global.Public.Get_String(txtdau_tuan.Value);
            string dau_tuan_old = FA.Global.Public.Get_String(txtdau_tuan.OldValue);

            if (string.Compare(dau_tuan, dau_tuan_old) != 0 || dau_tuan == string.Empty)
                Add_Ctlo(FA.Global.Public.Get_String(voucherlib.voucherlib.drvPh["ma_vtn"]), so_luongn, FA.Global.Public.Get_Decimal(voucherlib.voucherlib.drvPh["he_son"]), po_khsx, dau_tuan);
        }

        /// <summary>
        /// Outside 'U' mode, a changed or empty production order opens a dmpokhsx lookup, and a
        /// chosen row replaces the typed value in the header and the text box. Add_Ctlo then runs
        /// with the resulting value whether or not the lookup returned a row.
        /// </summary>
        private void txtpo_khsx_Validated(object sender, EventArgs e)
        {
            if (voucherlib.voucherlib.M_MODE == 'U') return;
            
            decimal so_luongn = FA.Global.Public.Get_Decimal(txtSo_luongn.Value);
            string dau_tuan = FA.Global.Public.Get_String(txtdau_tuan.Value);
            string po_khsx = FA.Global.Public.Get_String(txtpo_khsx.Value);
            string po_khsx_old = FA.Global.Public.Get_String(txtpo_khsx.OldValue);

            if (string.Compare(po_khsx, po_khsx_old) != 0 || po_khsx == string.Empty)
            {
                FA.Form.LookUpLib _lk1 = new FA.Form.LookUpLib(po_khsx, false, true, "dmpokhsx");
                if (_lk1.drvReturn != null)
                {
                    po_khsx = FA.Global.Public.Get_String(_lk1.drvReturn["po_khsx"]);
                    voucherlib.voucherlib.drvPh["po_khsx"] = (voucherlib.voucherlib.frmVoucher as voucher).txtpo_khsx.Value = po_khsx;
                }

                Add_Ctlo(FA.Global.Public.Get_String(voucherlib.voucherlib.drvPh["ma_vtn"]), so_luongn, FA.Global.Public.Get_Decimal(voucherlib.voucherlib.drvPh["he_son"]), po_khsx, dau_tuan);
            }
        }

        /// <summary>
        /// A mouse click and the space key (see KeyUp below) both refresh through Ma_Gd_Refresh2.
        /// </summary>
        private void txtHa_kho_yn_MouseClick(object sender, MouseEventArgs e)
        {            
            this.Ma_Gd_Refresh2();
        }

        private void txtHa_kho_yn_KeyUp(object sender, KeyEventArgs e)
        {
            // The space bar toggles a check box, so it gets the same refresh as a mouse click.
            if(e.KeyCode == Keys.Space){
                this.Ma_Gd_Refresh2();
            }            
        }

        /// <summary>
        /// Returns false when the scalar query returns 1, which happens when a ctqc row with
        /// stt_rec_pxe equal to the current voucher joins a phqc header whose status is not '0'.
        /// Returns true for any other result, including no row.
        /// </summary>
        public bool Check_QC1()
        {
            // Kiểm tra phiếu PXE đã có trong phiếu kiểm nghiệm chất lượng chưa
            String sql = "SELECT 1 FROM ctqc a left join phqc b ON a.stt_rec = b.stt_rec WHERE b.status <> '0' AND stt_rec_pxe = '" + SqlText(voucherlib.voucherlib.curVoucherID) + "'";
            int result = FA.Global.Public.Get_Int(FA.Global.Sql.SQLExecuteScalar(FA.Global.Public.cn, sql));
            if (result == 1)
                return false;

            return true;
        }
        /// <summary>
        /// Same test as Check_QC1, run against ct73 and ph73: false when a voucher there with a
        /// status other than '0' refers to this one through stt_rec_pxe.
        /// </summary>
        public bool Check_PNC()
        {
            String sql = "SELECT 1 FROM ct73 a left join ph73 b ON a.stt_rec = b.stt_rec WHERE b.status <> '0' AND stt_rec_pxe = '" + SqlText(voucherlib.voucherlib.curVoucherID) + "'";
            int result = FA.Global.Public.Get_Int(FA.Global.Sql.SQLExecuteScalar(FA.Global.Public.cn, sql));
            if (result == 1)
                return false;

            return true;
        }

        /// <summary>
        /// Builds or refreshes the generated lot row for the header item; items whose dmvt lo_yn is
        /// 0 get none. If Ctlo already has a row of this voucher with ln short.MinValue and ln_item
        /// equal to the header line, matching rows are updated in place. Otherwise, one new row is
        /// added with both ln and ln_item set to short.MinValue.
        /// </summary>
        private void Add_Ctlo(string _ma_vt, decimal _so_luong, decimal _he_so, string po_khsx, string dau_tuan)
        {            
            int lo_yn = FA.Global.Public.Get_Int(FA.Global.Sql.GetValue(FA.Global.Public.cn, "dmvt", "lo_yn", "ma_vt = '" + SqlText(_ma_vt) + "'"));
            int pma_gd = FA.Global.Public.Get_Int(voucherlib.voucherlib.drvPh["ma_gd"]);

            if (lo_yn == 0)
            {
                return;
            }

            String pcurVoucher_ID = voucherlib.voucherlib.curVoucherID;

            CurrentLineNo = FA.Global.Public.Get_Int(voucherlib.voucherlib.drvPh["ln"]);
            // Counts the voucher's rows with ln short.MinValue, the value this method gives the
            // rows it adds, for the header's line.
            int _count = FA.Global.Public.Get_Int(voucherlib.voucherlib.dsVoucher.Tables["Ctlo"].Compute("COUNT(stt_rec)", "stt_rec = '" + pcurVoucher_ID + "' AND ln = " + short.MinValue + " AND ln_item =  '" + CurrentLineNo + "'"));
            if (_count > 0)
            {
                // The filter narrows ListDataViews[2], and the loop then updates only rows whose
                // ln and ln_item both equal short.MinValue. Afterwards the filter is reset to the
                // whole voucher.
                voucherlib.voucherlib.ListDataViews[2].RowFilter = "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "' AND ln = " + short.MinValue + " AND ln_item = '" + CurrentLineNo + "'";                 
                foreach (DataRowView drv in voucherlib.voucherlib.ListDataViews[2])
                {
                    if (FA.Global.Public.Get_String(drv["stt_rec"]) == pcurVoucher_ID && FA.Global.Public.Get_Int(drv["ln"]) == short.MinValue && FA.Global.Public.Get_Int(drv["ln_item"]) == short.MinValue)
                    {
                        // The lot code joins production order and week with a hyphen: "PO7" and
                        // "W12" give "PO7-W12", and "PO7" alone gives "PO7-". When both are empty,
                        // the voucher number is used instead.
                        if (po_khsx != "" || dau_tuan != "")
                        {
                            drv["ma_lo"] = po_khsx + "-" + dau_tuan;
                        }
                        else
                        {
                            drv["ma_lo"] = FA.Global.Public.Get_String(voucherlib.voucherlib.drvPh["so_ct"]);
                        }
                        drv["ma_vt"] = _ma_vt;
                        drv["so_luong"] = _so_luong;
                        drv["ma_kho"] = FA.Global.Public.Get_String(voucherlib.voucherlib.drvPh["ma_khon"]);
                        drv["dvt"] = FA.Global.Public.Get_String(voucherlib.voucherlib.drvPh["dvtn"]);
                        drv["gia_nt"] = FA.Global.Public.Get_Decimal(voucherlib.voucherlib.drvPh["gia_vtn_nt"]);
                        drv["gia"] = FA.Global.Public.Get_Decimal(voucherlib.voucherlib.drvPh["gia_vtn"]);
                        // Amounts are the quantity times the header prices; for example, 10 × 2.5
                        // gives 25. he_so is not changed in this branch.
                        drv["tien_nt"] = _so_luong * FA.Global.Public.Get_Decimal(voucherlib.voucherlib.drvPh["gia_vtn_nt"]);
                        drv["tien"] = _so_luong * FA.Global.Public.Get_Decimal(voucherlib.voucherlib.drvPh["gia_vtn"]);
                        // The po_khsx and dau_tuan columns are read from the header row, while
                        // ma_lo above was built from the parameters.
                        drv["po_khsx"] = FA.Global.Public.Get_String(voucherlib.voucherlib.drvPh["po_khsx"]);
                        drv["dau_tuan"] = FA.Global.Public.Get_String(voucherlib.voucherlib.drvPh["dau_tuan"]);
                    }
                }
                voucherlib.voucherlib.ListDataViews[2].RowFilter = "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "'";
            }
            else
            {
                // A new row uses short.MinValue for both ln and ln_item, which is the pair the
                // update branch's loop looks for.
                int ln = short.MinValue;
                DataRow dr = voucherlib.voucherlib.ListDataTables[2].NewRow();
                dr["stt_rec"] = pcurVoucher_ID;
                dr["ln"] = ln;
                dr["ln_item"] = ln;
                if (po_khsx != "" || dau_tuan != "")
                {
                    dr["ma_lo"] = po_khsx + "-" + dau_tuan;
                }
                else
                {
                    dr["ma_lo"] = FA.Global.Public.Get_String(voucherlib.voucherlib.drvPh["so_ct"]);
                }
                dr["ma_gd"] = FA.Global.Public.Get_Int(voucherlib.voucherlib.drvPh["ma_gd"]);
                dr["ngay_ct"] = FA.Global.Public.Get_DateTime(voucherlib.voucherlib.drvPh["ngay_ct"]);
                dr["so_ct"] = FA.Global.Public.Get_String(voucherlib.voucherlib.drvPh["so_ct"]);
                dr["ma_kh"] = FA.Global.Public.Get_String(voucherlib.voucherlib.drvPh["ma_kh"]);
                dr["ten_kh"] = FA.Global.Public.Get_String(voucherlib.voucherlib.drvPh["ten_kh"]);
                dr["ma_nt"] = FA.Global.Public.Get_String(voucherlib.voucherlib.drvPh["ma_nt"]);
                dr["ty_gia"] = FA.Global.Public.Get_Decimal(voucherlib.voucherlib.drvPh["ty_gia"]);
                dr["ngay_nhap"] = FA.Global.Public.Get_DateTime(voucherlib.voucherlib.drvPh["ngay_ct"]);
                dr["lo_yn"] = 1;
                dr["ma_kho"] = FA.Global.Public.Get_String(voucherlib.voucherlib.drvPh["ma_khon"]);
                dr["ma_vt"] = _ma_vt;
                dr["dvt"] = FA.Global.Public.Get_String(voucherlib.voucherlib.drvPh["dvtn"]);
                dr["he_so"] = _he_so;
                dr["so_luong"] = _so_luong;
                dr["gia_nt"] = FA.Global.Public.Get_Decimal(voucherlib.voucherlib.drvPh["gia_vtn_nt"]);
                dr["gia"] = FA.Global.Public.Get_Decimal(voucherlib.voucherlib.drvPh["gia_vtn"]);
                dr["tien_nt"] = _so_luong * FA.Global.Public.Get_Decimal(voucherlib.voucherlib.drvPh["gia_vtn_nt"]);
                dr["tien"] = _so_luong * FA.Global.Public.Get_Decimal(voucherlib.voucherlib.drvPh["gia_vtn"]);
                // ma_gd 1 gives nxt 2 and ma_ct "PXE"; any other ma_gd gives nxt 1 and "PNE".
                if (pma_gd == 1)
                {
                    dr["nxt"] = 2;
                    dr["ma_ct"] = "PXE";                   
                }
                else
                {
                    dr["nxt"] = 1;                    
                    dr["ma_ct"] = "PNE";
                }             
                voucherlib.voucherlib.ListDataTables[2].Rows.Add(dr);
            }
        }

        #region Overrides

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base form is disposed whether or not disposing is true.
            base.Dispose(disposing);
        }
        #endregion
    }
}
