/*
 * Implements the save, delete, print and stock-lookup commands of a voucher form whose header row
 * (drvPh), detail views and tables, mode flag and current voucher ID live as shared state on
 * voucherlib.voucherlib. Save runs a chain of checks on accounts, warehouse, kind, quantities,
 * amount balance, warehouse rights, stock on hand, serials and batches, and returns false at the
 * first one that fails. It then persists dsVoucher through boVoucher and sets M_MODE to 'U' when
 * records were affected. Delete checks lot stock and dependent documents and asks for
 * confirmation. It then rolls back approved quantities on the linked document through a database
 * function and removes the current header before saving. Print reloads the voucher by curVoucherID
 * into a fresh business object for the report, and the three ItemAvailability methods launch
 * external executables with arguments taken from the detail rows.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using FA.Global;
using FA.Business;
using FA.Form.Control;
using C1.Win.C1Input;
using C1.Win.C1List;
using C1.Win.C1FlexGrid;
using Npgsql;


namespace voucher
{
    public partial class voucher : FAForm
    {
        /// <summary>
        /// Returns true after the dataset has been saved and false when a check fails or the user
        /// cancels a stock warning; the checks run in a fixed order, and a later check can assume
        /// the earlier ones passed.
        /// </summary>
        public bool Save()
        {
            // Moves each detail grid's cursor to cell (1,1) before any data is read; an exception
            // from any grid is ignored, so validation still runs even when a grid cannot be
            // selected.
            try
            {
                for (int i = 0; i < voucherlib.voucherlib.ListGridDetails.Length; i++)
                {
                    voucherlib.voucherlib.ListGridDetails[i].Select(1, 1);
                }
            }
            catch
            {
            }

            // Kiem tra tai khoan
            string tk  = Public.Get_String(voucherlib.voucherlib.drvPh["tk_vtn"]);
            // Warehouse and account codes are read from the header row; each one is later quoted
            // by doubling single quotes, so a code such as A'B is sent as 'A''B'.
            string _makhoNhap = Public.Get_String(voucherlib.voucherlib.drvPh["ma_khon"]);
            string _manxNhap = Public.Get_String(voucherlib.voucherlib.drvPh["ma_nx"]);
            // The tk_vtn account must exist in the tk column of dmnx; when the scalar converts to
            // 0 the user is alerted and focus goes to that text box so it can be corrected.
            int check_tk = Public.Get_Int(Sql.SQLExecuteScalar(Public.cn, "SELECT 1 FROM dmnx WHERE tk = '" + tk.Replace("'", "''") + "'"));
            if (check_tk == 0)
            {
                Msg.Alert("Tài khoản vt không có trong hệ thống!");
                ((voucher)voucherlib.voucherlib.frmVoucher).txtTk_vtn.Focus();
                return false;
            }
            // Check mã kho nhập
            int check_MaKhoNhap = Public.Get_Int(Sql.GetValue(Public.cn, "dmkho", "status", "ma_kho = '" + _makhoNhap.Replace("'", "''") + "'"));
            // The receiving warehouse passes only when its dmkho status is exactly 1; any other
            // value, including a warehouse that is not found, rejects the save.
            if (check_MaKhoNhap != 1)
            {
                Msg.Alert("Mã kho nhập đang không sử dụng!");
                ((voucher)voucherlib.voucherlib.frmVoucher).txtMa_khon.Focus();
                return false;
            }
            // Check tài khoản nhập
            int check_manxnhap = Public.Get_Int(Sql.SQLExecuteScalar(Public.cn, "SELECT 1 FROM dmnx WHERE tk = '" + _manxNhap.Replace("'", "''") + "'"));
            if (check_manxnhap == 0)
            {
                Msg.Alert("Tài khoản có không có trong hệ thống!");
                ((voucher)voucherlib.voucherlib.frmVoucher).txtMa_nx.Focus();
                return false;
            }

            //check ma_kieu
            if (Public.Get_String(voucherlib.voucherlib.drvPh["ma_kieu"]) == "" && Public.Get_Int(voucherlib.voucherlib.drvPh["ha_kho_yn"]) == 1)
            {
                Msg.Alert("Không được để trống Mã kiểu hạ khổ!");
                ((voucher)voucherlib.voucherlib.frmVoucher).txtMa_kieu.Focus();
                return false;
            }

            // A header quantity of exactly zero blocks saving; this check does not stop a negative
            // value.
            if (Public.Get_Decimal(voucherlib.voucherlib.drvPh["so_luongn"]) == 0)
            {
                Msg.Alert("Số lượng bằng 0, không lưu được!");
                return false;
            }

            // Every detail row must have a non-zero so_luong, and the first zero row stops the
            // save.
            foreach (DataRowView drv in voucherlib.voucherlib.ListDataViews[1])
            {
                if (Public.Get_Decimal(drv["so_luong"]) == 0)
                {
                    Msg.Alert("Số lượng bằng 0, không lưu được!");
                    return false;
                }
            }

            // CheckRowColEmpty reports the problem itself, so this method only returns false.
            if (!voucherlib.voucherlib.CheckRowColEmpty())
            {
                return false;
            }

            // Totals are recomputed here, so the txtT_Tien_Nt value read below matches the current
            // detail rows.
            UpdateTotal();
            
            // For transaction type 1, the sum of detail tien_nt for the current voucher must equal
            // the total text box exactly. For example, rows of 100 and 50 pass against a total of
            // 150 and fail against 149.99.
            if (Public.Get_Int(voucherlib.voucherlib.drvPh["ma_gd"]) == 1)
            {
                //Check tien nhap va tien xuat
                decimal tien_nhap = Public.Get_Decimal(voucherlib.voucherlib.ListDataTables[1].Compute("SUM(tien_nt)", "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "'"));
                decimal tien_xuat = Public.Get_Decimal(((voucher)voucherlib.voucherlib.frmVoucher).txtT_Tien_Nt.Value);
                if (tien_nhap != tien_xuat)
                {
                    Msg.Alert("Tiền nhập và tiền xuất không bằng nhau!");
                    return false;
                }

            }

            // Check kho có phân quyền hay không
            if (!Session.Is_Admin)
            {
                // Non-admin users may only touch the warehouses in their userrights stocks list;
                // an empty list means no restriction, so every comparison below is skipped.
                string _noti = "";
                string _warehouse = Public.Get_String(Sql.SQLExecuteScalar(Public.cn, "select stocks from userrights where user_id = " + Session.CurrUserId));

                // Warehouse codes missing from the list are appended to _noti with a trailing ",
                // ". The header warehouse and every detail warehouse are gathered into one message
                // rather than stopping at the first.
                if (!Strings.InList(_warehouse, Public.Get_String(voucherlib.voucherlib.drvPh["ma_khon"])) &&
                    !_warehouse.Equals(string.Empty))
                {
                    _noti = _noti + Public.Get_String(voucherlib.voucherlib.drvPh["ma_khon"])+", ";
                }

                foreach(DataRowView drv in voucherlib.voucherlib.ListDataViews[1])
                {
                    if (!Strings.InList(_warehouse, Public.Get_String(drv["ma_kho"])) &&
                        !_warehouse.Equals(string.Empty))
                    {
                        _noti = _noti + Public.Get_String(drv["ma_kho"]) + ", ";
                    }
                }

                // One alert names all the unauthorised warehouses found, and the save then stops.
                if (!_noti.Equals(string.Empty))
                {
                    Msg.Alert(string.Format("Kho: {0} chưa được phân quyền!", _noti));
                    return false;
                }
            }

            // Check ton kho
            if (Public.Get_Int(voucherlib.voucherlib.drvPh["ma_gd"]) == 2)
            {
                // Stock checks run only when allow_xuat_am is non-zero. A value of 1 blocks the
                // save with an OK box, and any other non-zero value shows OK/Cancel and goes on
                // unless the user cancels. For type 2 each detail item is checked; otherwise the
                // header item ma_vtn is checked.
                if (DefaultVoucher.allow_xuat_am != 0)
                {
                    foreach (DataRowView drv in voucherlib.voucherlib.ListDataViews[1])
                    {
                        string ma_kho = Public.Get_String(drv["ma_kho"]);
                        string ma_vt = Public.Get_String(drv["ma_vt"]);
                        // Items whose dmvt vt_ton_kho flag converts to 0 are not stock-tracked and
                        // are skipped.
                        int vt_ton_kho = Public.Get_Int(Sql.SQLExecuteScalar(Public.cn, "select vt_ton_kho from dmvt where ma_vt = '" + ma_vt.Replace("'", "''") + "'"));
                        if (vt_ton_kho == 0) continue; // ko kiem tra ton kho

                        // The quantity is summed over all detail rows of the current voucher with
                        // the same ma_vt. An item split across several rows is therefore compared
                        // in total, and the check repeats for each of those rows.
                        decimal sl_xuat = Public.Get_Decimal(voucherlib.voucherlib.ListDataTables[1].Compute("SUM(so_luong)", "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "' AND ma_vt = '" + ma_vt.Replace("'", "''") + "'")); // tong sl xuat theo ma_vt
                        int ln = Public.Get_Int(drv["ln"]);
                        // Stock on hand for this warehouse and item is rounded to M_ROUND_SL
                        // decimals before comparing; st_recalc equal to 1 is passed to Get_Ton13
                        // as its flag.
                        decimal ton13 = FA.Global.Math.Round(solib.Stock.Get_Ton13(ma_kho, ma_vt, DefaultVoucher.st_recalc == 1), Public.M_ROUND_SL);

                        // In add mode the whole issued quantity must not exceed the stock on hand.
                        if (voucherlib.voucherlib.M_MODE == 'A')
                        {
                            if (sl_xuat > ton13)
                            {
                                if (DefaultVoucher.allow_xuat_am == 1)
                                {
                                    MessageBox.Show(string.Format("Không cho phép xuất âm kho! \n\n - Kiểm tra lại mã hàng:{0} \n - Số lượng tồn kho:{1} ", ma_vt, ton13.ToString(Options.Str("FORMAT_SL"))), "Cảnh báo",
                                                                    MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                                    return false;
                                }
                                else
                                {
                                    DialogResult rs = MessageBox.Show(string.Format("Không cho phép xuất âm kho! \n\n - Kiểm tra lại mã hàng:{0} \n - Số lượng tồn kho:{1} ", ma_vt, ton13.ToString(Options.Str("FORMAT_SL"))), "Cảnh báo",
                                                                    MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                                    if (rs == DialogResult.Cancel)
                                        return false;
                                }
                            }
                        }

                        // In edit mode only the increase over the quantity already saved counts.
                        // For example, with 10 saved, 15 now and a stock of 3, the increase of 5
                        // exceeds 3 and the warning appears; lowering the quantity to 8 raises no
                        // warning.
                        if (voucherlib.voucherlib.M_MODE == 'E')
                        {
                            // The saved quantity comes from the ct88 detail table for this voucher
                            // and item.
                            decimal sl_cu = Public.Get_Decimal(Sql.SQLExecuteScalar(Public.cn, "SELECT SUM(so_luong) FROM ct88 WHERE stt_rec = '" + voucherlib.voucherlib.curVoucherID + "' and ma_vt = '" + ma_vt.Replace("'", "''") + "'"));
                            if (sl_xuat - sl_cu > ton13 && sl_xuat > sl_cu)
                            {
                                if (DefaultVoucher.allow_xuat_am == 1)
                                {
                                    MessageBox.Show(string.Format("Không cho phép xuất âm kho! \n\n - Kiểm tra lại mã hàng:{0} \n - Số lượng tồn kho:{1} ", ma_vt, ton13.ToString(Options.Str("FORMAT_SL"))), "Cảnh báo",
                                                                MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                                    return false;
                                }
                                else
                                {
                                    DialogResult rs = MessageBox.Show(string.Format("Không cho phép xuất âm kho! \n\n - Kiểm tra lại mã hàng:{0} \n - Số lượng tồn kho:{1} ", ma_vt, ton13.ToString(Options.Str("FORMAT_SL"))), "Cảnh báo",
                                                                MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                                    if (rs == DialogResult.Cancel)
                                        return false;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // When the type is not 2, the header item, quantity so_luongn and warehouse
                // ma_khon are checked instead. Here the item is checked only when vt_ton_kho is
                // exactly 1.
                if (DefaultVoucher.allow_xuat_am != 0)
                {
                    string ma_vt = Public.Get_String(voucherlib.voucherlib.drvPh["ma_vtn"]);
                    int vt_ton_kho1 = Public.Get_Int(Sql.SQLExecuteScalar(Public.cn, "select vt_ton_kho from dmvt where ma_vt = '" + ma_vt.Replace("'", "''") + "'"));
                    if (vt_ton_kho1 == 1)
                    {
                        decimal sl_xuat1 = Public.Get_Decimal(voucherlib.voucherlib.drvPh["so_luongn"]);
                        string ma_kho1 = Public.Get_String(voucherlib.voucherlib.drvPh["ma_khon"]);
                        decimal ton13 = FA.Global.Math.Round(solib.Stock.Get_Ton13(ma_kho1, ma_vt, DefaultVoucher.st_recalc == 1), Public.M_ROUND_SL);

                        if (voucherlib.voucherlib.M_MODE == 'A')
                        {
                            if (sl_xuat1 > ton13)
                            {
                                if (DefaultVoucher.allow_xuat_am == 1)
                                {
                                    MessageBox.Show(string.Format("Không cho phép xuất âm kho! \n\n - Kiểm tra lại mã hàng:{0} \n - Số lượng tồn kho:{1} ", ma_vt, ton13.ToString(Options.Str("FORMAT_SL"))), "Cảnh báo",
                                                                    MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                                    return false;
                                }
                                else
                                {
                                    DialogResult rs = MessageBox.Show(string.Format("Không cho phép xuất âm kho! \n\n - Kiểm tra lại mã hàng:{0} \n - Số lượng tồn kho:{1} ", ma_vt, ton13.ToString(Options.Str("FORMAT_SL"))), "Cảnh báo",
                                                                    MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                                    if (rs == DialogResult.Cancel)
                                        return false;
                                }
                            }
                        }

                        if (voucherlib.voucherlib.M_MODE == 'E')
                        {
                            // The previously saved header quantity is read from ph88, so as above
                            // only an increase is compared with stock.
                            decimal sl_cu = Public.Get_Decimal(Sql.GetValue(Public.cn, "ph88", "so_luongn", "stt_rec = '"+ voucherlib.voucherlib.curVoucherID +"'"));
                            if (sl_xuat1 - sl_cu > ton13 && sl_xuat1 > sl_cu)
                            {
                                if (DefaultVoucher.allow_xuat_am == 1)
                                {
                                    MessageBox.Show(string.Format("Không cho phép xuất âm kho! \n\n - Kiểm tra lại mã hàng:{0} \n - Số lượng tồn kho:{1} ", ma_vt, ton13.ToString(Options.Str("FORMAT_SL"))), "Cảnh báo",
                                                                    MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                                    return false;
                                }
                                else
                                {
                                    DialogResult rs = MessageBox.Show(string.Format("Không cho phép xuất âm kho! \n\n - Kiểm tra lại mã hàng:{0} \n - Số lượng tồn kho:{1} ", ma_vt, ton13.ToString(Options.Str("FORMAT_SL"))), "Cảnh báo",
                                                                    MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                                    if (rs == DialogResult.Cancel)
                                        return false;
                                }
                            }
                        }
                    }
                }
            }

            // Insert serialnumber
            bool _serialInsert = AddSerialNumber(false);

            if (!_serialInsert)
                if (Public.Get_Int(DefaultVoucher.check_seri) == 0)
                {
                    voucherlib.voucherlib.SetNotify(SysMessage.Str("M22"));
                    return false;
                }
            

            // Batch data is written through AddBatchNo and AddBatchNo4 for type 2, and through
            // AddBatchNo2 and AddBatchNo3 for other types when the header status is non-zero.
            if (Public.Get_Int(voucherlib.voucherlib.drvPh["ma_gd"]) == 2)
            {
                bool chk_lo_yn = false; // kiem tra mat hang tren ctxe co so lo hay chua?
                // kiem tra ctrewx
                if (Public.Get_Int (voucherlib.voucherlib.drvPh["status"]) != 0)
                {
                    int lo_yn = 0;
                    foreach (DataRowView drv in voucherlib.voucherlib.ListDataViews[1])
                    {
                        lo_yn = Public.Get_Int(Sql.GetValue(Public.cn, "dmvt", "lo_yn", "ma_vt = '" + Public.Get_String(drv["ma_vt"]).Replace("'", "''") + "'"));
                        if (lo_yn != 0)
                        {
                            chk_lo_yn = true;
                            break;
                        }
                    }
                }
                chk_lo_yn = false;
                //Insert Batch
                bool _batchInsert = AddBatchNo(chk_lo_yn);


                bool chk_lo_yn1 = false; // kiem tra mat hang tren ctxe co so lo hay chua?
                // The header item ma_vtn's lo_yn flag is read from dmvt here.
                int lo_yn1 = Public.Get_Int(Sql.GetValue(Public.cn, "dmvt", "lo_yn", "ma_vt = '" + Public.Get_String(voucherlib.voucherlib.drvPh["ma_vtn"]).Replace("'", "''") + "'"));
                if (lo_yn1 != 0)
                {
                    chk_lo_yn1 = true;
                }
                chk_lo_yn1 = false;
                bool _batchInsert4 = AddBatchNo4(chk_lo_yn1);


                // A failure of either batch step stops the save only when check_seri converts to
                // 0.
                if (!_batchInsert || !_batchInsert4)
                    if (Public.Get_Int(DefaultVoucher.check_seri) == 0)
                    {
                        voucherlib.voucherlib.SetNotify(SysMessage.Str("M22"));
                        return false;
                    }
            }
            else
            {
                bool chk_lo_yn = false;
                // With a header status of 0, the non-type-2 path skips both batch steps and goes
                // straight to saving.
                int status = Public.Get_Int(voucherlib.voucherlib.drvPh["status"]);
                if (status != 0)
                {
                    // The header item's lot flag is read from dmvt before AddBatchNo2; the detail
                    // items are examined before AddBatchNo3.
                    int lo_yn = Public.Get_Int(Sql.GetValue(Public.cn, "dmvt", "lo_yn", "ma_vt = '" + Public.Get_String(voucherlib.voucherlib.drvPh["ma_vtn"]).Replace("'", "''") + "'"));
                    if (lo_yn != 0)
                    {
                        chk_lo_yn = true;
                    }
                    chk_lo_yn = false;
                    bool _batchInsert = AddBatchNo2(chk_lo_yn);



                    bool chk_lo_yn1 = false;
                    if (status != 0)
                    {
                        int lo_yn1 = 0;
                        foreach (DataRowView drv in voucherlib.voucherlib.ListDataViews[1])
                        {
                            lo_yn1 = Public.Get_Int(Sql.GetValue(Public.cn, "dmvt", "lo_yn", "ma_vt = '" + Public.Get_String(drv["ma_vt"]).Replace("'", "''") + "'"));
                            if (lo_yn1 != 0)
                            {
                                chk_lo_yn1 = true;
                                break;
                            }
                        }
                    }        
                    chk_lo_yn1 = false;
                    bool _batchInsert3 = AddBatchNo3(chk_lo_yn1);
                    // As in the type 2 branch, batch failure blocks only when check_seri converts
                    // to 0.
                    if (!_batchInsert || !_batchInsert3)
                        if (Public.Get_Int(DefaultVoucher.check_seri) == 0)
                        {
                            voucherlib.voucherlib.SetNotify(SysMessage.Str("M22"));
                            return false;
                        }
                }
            }

   
            // The processing notice stays on the form while the voucher is saved and is cleared
            // just before returning.
            voucherlib.voucherlib.SetNotify(Options.Str("m_process"));

            // Set CTS
            FA.Business.DmCt.CheckSaveVoucher();

            // SaveData writes the whole voucher dataset; the checks above are what keep invalid
            // data out of this call.
            voucherlib.voucherlib.boVoucher.SaveData(voucherlib.voucherlib.dsVoucher);

            // The mode becomes 'U' only when the save affected records; otherwise the mode is left
            // as it was, yet the method still returns true.
            if (voucherlib.voucherlib.boVoucher.AffectedRecords > 0)
            {
                voucherlib.voucherlib.M_MODE = 'U';
            }

            voucherlib.voucherlib.SetNotify("");
            return true;

        }

        /// <summary>
        /// Returns false when a check blocks deletion. It also returns true when the user declines
        /// the confirmation, even though nothing is removed in that case.
        /// </summary>
        public bool Delete()
        {
            // Kiểm tra lô có tồn hay không ?
            foreach (DataRowView drv in voucherlib.voucherlib.ListDataViews[1])
            {
                // Asks the incdlo database function for the lot's closing stock, using today as
                // both dates. Item and warehouse codes sit in a filter string inside a string
                // literal, so their quotes are doubled twice: O'K becomes O''''K in this text,
                // O''K in the filter, and O'K once the filter runs. CHR(39) supplies the quotes
                // around the value inside the filter.
                string _sql1 = "SELECT ton_cuoi FROM incdlo ('" + Public.Convert_to_en_US(DateTime.Now) + "', '" + Public.Convert_to_en_US(DateTime.Now) + "', 'ma_vt in (select ma_vt from dmvt where ma_vt = ' || CHR(39) || '" + Public.Get_String(drv["ma_vt"]).Replace("'", "''''") + "' || CHR(39) || ' )', '1=1', 'ma_kho in (select ma_kho from dmkho where ma_kho = ' || CHR(39) || '" + Public.Get_String(drv["ma_kho"]).Replace("'", "''''") + "' || CHR(39) ||')', '1=1', '3', '0') where ma_lo = '" + Public.Get_String(drv["ma_lo"]).Replace("'", "''") + "'";
                decimal _results = Public.Get_Decimal(Sql.SQLExecuteScalar(Public.cn, _sql1));
                // Deletion is blocked when a row's quantity exceeds the lot's closing stock, for
                // example 10 against 6; rows with an empty lot code are not checked.
                if (Public.Get_Decimal(drv["so_luong"]) > _results && Public.Get_String(drv["ma_lo"]) != "")
                {
                    string s = "Tồn lô " + drv["ma_lo"] + " của vật tư " + drv["ma_vt"] + " nhỏ hơn số lượng muốn xóa. Xin kiểm tra lại!";
                    string s1 = "This command: Have aready assembler.\n Please check again!";
                    // The message language follows M_LAN: "V" selects the Vietnamese text and any
                    // other value the English one.
                    String _st = Public.M_LAN == "V" ? s : s1;
                    Msg.Alert(_st);
                    return false;
                }
            }

            // Check_QC1 and Check_PNC each return false when a dependent document exists, and
            // deletion then stops with a message box.
            if (Check_QC1() == false)
            {
                MessageBox.Show("Đã có phiếu QC. Xin kiểm tra lại !");
                return false;
            }
            if (Check_PNC() == false)
            {
                MessageBox.Show("Đã có phiếu nhập tiền chi phí. Xin kiểm tra lại !");
                return false;
            }

            // Deletion goes ahead only when the question returns 1.
            if (Msg.Question(Options.Str("M_SURE_DELE"), 2) == 1)
            {
                voucherlib.voucherlib.SetNotify(Options.Str("m_process"));

                // Khi xóa thì trả lại số lượng đã duyệt của phiếu rew
                string _Sql = "SELECT updatestatus('phrew','ctrew','sl_duyet','ph88','ph88','so_luongn','stt_rec_rew','ln_rew','" + voucherlib.voucherlib.curVoucherID + "','DEL','3','4','2');";
                // The approved quantities on the linked document are restored by updatestatus in
                // DEL mode. This runs before the header row is removed, while curVoucherID still
                // names the voucher being deleted.
                Sql.SQLExecuteNonQuery(Public.cn, _Sql);


                // Removing the header at posPh and then saving the dataset deletes the voucher
                // from the database.
                voucherlib.voucherlib.cmPh.RemoveAt(voucherlib.voucherlib.posPh);
                voucherlib.voucherlib.boVoucher.SaveData(voucherlib.voucherlib.dsVoucher);

                if (voucherlib.voucherlib.cmPh.Count > 0)
                {
                    // After removal the cursor moves to a neighbouring voucher: from position 0 it
                    // goes to 1, from any other position back one, so position 3 becomes 2.
                    voucherlib.voucherlib.cmPh.Position = (voucherlib.voucherlib.cmPh.Position == 0) ? voucherlib.voucherlib.cmPh.Position + 1 : voucherlib.voucherlib.cmPh.Position - 1;
                }

                voucherlib.voucherlib.SetNotify("");
                // The form returns to 'U' mode after a confirmed delete.
                voucherlib.voucherlib.M_MODE = 'U';
            }

            return true;
        }

        /// <summary>
        /// Opens the print dialog with the title chosen by language and the default number of
        /// copies, then builds the report from a fresh read of the current voucher.
        /// </summary>
        public void Print()
        {
            print f_print = new print();
            f_print.txtTitle.Value = (Public.M_LAN == "V") ? voucherlib.voucherlib.boDmct.Tieu_De_Ct : voucherlib.voucherlib.boDmct.Tieu_De_Ct2;
            f_print.txtSo_Lien.Value = voucherlib.voucherlib.boDmct.So_Lien;

            reportlib.InitComboReport(f_print.cboMau_Bao_Cao, Public.SysID);

            DialogResult dr = f_print.ShowDialog();

            // Cancelling the dialog, or asking for zero or fewer copies, prints nothing.
            if (dr == DialogResult.Cancel || Public.Get_Int(f_print.txtSo_Lien.Value) <= 0)
                return;

            // A separate Inctpxe business object reads only the current voucher, filtered by
            // stt_rec and using the form's default header and detail orders, so the shared
            // boVoucher is left untouched.
            BusinessTier boVoucher = new Inctpxe();

            boVoucher.PhWhere = string.Format("stt_rec = '{0}'", voucherlib.voucherlib.curVoucherID);
            boVoucher.PhOrder = voucherlib.voucherlib.PhOrderDefault;
            boVoucher.CtOrder = voucherlib.voucherlib.CtOrderDefault;

            DataSet dts = boVoucher.ReadData();

            // The selected combo index picks the row of dtReports, whose rep_file gives the .rpt
            // file under Rpts_Path.
            string report_file = Public.Get_String(reportlib.dtReports.Rows[f_print.cboMau_Bao_Cao.SelectedIndex]["rep_file"]);
            report_file = Public.Rpts_Path + report_file + ".rpt";

            // khởi tạo report        
            reportlib inReport = new reportlib(f_print, report_file, dts);
            // The report also receives the header DataRow directly for its own fields.
            reportlib.drReportData = voucherlib.voucherlib.drvPh.Row;

            // thiết lập tham số cho report            
            DateTime ngay_ct = Public.Get_DateTime(voucherlib.voucherlib.drvPh["ngay_ct"]);
            // Message templates 401, 402 and 403 are filled with the voucher date's day, month and
            // year, the voucher number, and the total in words.
            string t_Date = FA.Global.Message.Str("401");
            t_Date = string.Format(t_Date, ngay_ct.Day, ngay_ct.Month, ngay_ct.Year);

            string t_Number = FA.Global.Message.Str("402");
            t_Number = string.Format(t_Number, Public.Get_String(voucherlib.voucherlib.drvPh["so_ct"]));

            string s_byword = FA.Global.Message.Str("403");
            s_byword = string.Format(s_byword, reportlib.Num2Words(voucherlib.voucherlib.drvPh["t_tien"]));

            int so_ct_goc = Public.Get_Int(f_print.txtSo_Ct_Goc.Value);

            string m_rep_id = Public.Get_String(reportlib.dtReports.Rows[f_print.cboMau_Bao_Cao.SelectedIndex]["rep_id"]);

            reportlib.SetReportVar("title", f_print.txtTitle.Value);
            reportlib.SetReportVar("t_Date", t_Date);
            reportlib.SetReportVar("t_Number", t_Number);
            // hide_yn is 1 only for report ID "002".
            reportlib.SetReportVar("hide_yn", (m_rep_id == "002") ? 1 : 0);
            // When the original-document count converts to 0, 0 is sent; otherwise the text box
            // value is sent as entered.
            reportlib.SetReportVar("so_ct_goc", (Public.Get_Int(f_print.txtSo_Ct_Goc.Value) == 0) ? 0 : f_print.txtSo_Ct_Goc.Value);
            reportlib.SetReportVar("s_byword", s_byword);

            reportlib.SetReportVar("f_kh", Public.Get_String(voucherlib.voucherlib.drvPh["ma_kh"]) + " - " + Public.Get_String(voucherlib.voucherlib.drvPh["ten_kh"]));
            reportlib.SetReportVar("f_dia_chi", Public.Get_String(voucherlib.voucherlib.drvPh["dia_chi"]));

            reportlib.SetReportVar("f_ong_ba", Public.Get_String(voucherlib.voucherlib.drvPh["ong_ba"]));
            reportlib.SetReportVar("f_dien_giai", Public.Get_String(voucherlib.voucherlib.drvPh["dien_giai"]));
            // The total is sent as a single-precision number for the report's nTotal variable.
            reportlib.SetReportVar("nTotal", Public.Get_Single(voucherlib.voucherlib.drvPh["t_tien"]));

            reportlib.SetReportVar("so_ct_goc", so_ct_goc);

            // Further report variables are set from the system ID after the voucher-specific ones.
            reportlib.SetReportVars(FA.Global.Public.SysID);

            int so_lien = Public.Get_Int(f_print.txtSo_Lien.Value);
            // A Yes result previews the report on screen; any other non-cancel result prints
            // so_lien copies, so OK with 2 copies calls PrintReport(2).
            if (dr == DialogResult.Yes) reportlib.ShowReport();
            else reportlib.PrintReport(so_lien);
        }

        /// <summary>
        /// Xem tồn theo kỳ
        /// Tồn kho đơn vị + Nhập đơn vị - Xuất đơn vị + Chung loại đơn vị = Tồn hiện tại.
        /// </summary>
        public void ItemAvailabilityByPeriod()
        {

            // Works on the row under the cursor of the first detail grid; it does nothing when
            // that row is not bound to a DataRowView, when there is no header, or when the item
            // code is empty.
            int _pos = voucherlib.voucherlib.ListGridDetails[0].Row;
            DataRowView drv = voucherlib.voucherlib.ListGridDetails[0].Rows[_pos].DataSource as DataRowView;
            if (drv == null) return;
            if (voucherlib.voucherlib.drvPh == null) return;

            string ma_vt = Public.Get_String(drv["ma_vt"]);
            if (ma_vt == "") return;
            string ma_kho = Public.Get_String(drv["ma_kho"]);
            // An empty warehouse code or the default date 1900-01-01 is sent as "#", so the
            // external program always receives three positional arguments.
            if (ma_kho == "") ma_kho = "#";
            string ngay_ct = Public.Convert_to_en_US(voucherlib.voucherlib.drvPh["ngay_ct"]);
            if (ngay_ct == "1900-01-01") ngay_ct = "#";

            object[] _args = { ma_vt, ma_kho, ngay_ct };

            string exeName = "insd5.exe";

            // The lookup program is started from AppPath only when the file exists; otherwise the
            // command silently does nothing.
            if (Public.FileExists(Public.AppPath + exeName))
            {
                Process proc = new Process();
                proc.StartInfo.FileName = Public.AppPath + exeName;
                proc.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                // Arguments are joined with single spaces in the order item, warehouse, date.
                proc.StartInfo.Arguments = string.Format("{0} {1} {2}", _args);
                proc.Start();
            }
        }

        /// <summary>
        /// Hiển thị biểu đồ tồn kho.
        /// </summary>
        public void ItemAvailabilityByWarehouse()
        {
            // Same row lookup as the by-period view, but with no warehouse, so only the item code
            // and the voucher date (or "#") are sent.
            int _pos = voucherlib.voucherlib.ListGridDetails[0].Row;
            DataRowView drv = voucherlib.voucherlib.ListGridDetails[0].Rows[_pos].DataSource as DataRowView;
            if (drv == null) return;

            if (voucherlib.voucherlib.drvPh == null) return;

            string ma_vt = Public.Get_String(drv["ma_vt"]);
            if (ma_vt == "") return;

            string ngay_ct = Public.Convert_to_en_US(voucherlib.voucherlib.drvPh["ngay_ct"]);
            if (ngay_ct == "1900-01-01") ngay_ct = "#";

            object[] _args = { ma_vt, ngay_ct };

            string exeName = "insd6.exe";
            if (Public.FileExists(Public.AppPath + exeName))
            {
                Process proc = new Process();
                proc.StartInfo.FileName = Public.AppPath + exeName;
                proc.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                // The two arguments are the item code and the date, separated by a space.
                proc.StartInfo.Arguments = string.Format("{0} {1}", _args);
                proc.Start();
            }
        }

        /// <summary>
        /// Kiểm tra các vật tư được chọn có đang được sử dụng (đã nhập/xuất kho hay chưa).
        /// </summary>
        public void ItemPhysicalAvailabilityByWarehouse()
        {
            // Builds four parallel comma-separated lists from the detail rows: item, unit, factor
            // and the header date repeated once per row, so every list has the same number of
            // entries.
            string _ma_vt = "";
            string _dvt = "";
            string _he_so = "";
            string _ngay_ct = "";

            // Lưu thông tin
            foreach (DataRowView drv in voucherlib.voucherlib.ListDataViews[1])
            {
                _ma_vt = _ma_vt + Public.Get_String(drv["ma_vt"]) + ",";
                _dvt = _dvt + Public.Get_String(drv["dvt"]) + ",";
                _he_so = _he_so + Public.Get_String(drv["he_so"]) + ",";
                _ngay_ct = _ngay_ct + Public.Convert_to_en_US(voucherlib.voucherlib.drvPh["ngay_ct"]) + ","; // ngay_ct is master field                
            }

            // Every row appends at least a comma, so an empty item list means there are no detail
            // rows.
            if (_ma_vt == "") return;

            // The trailing comma is cut from each list, so rows A and B give "A,B".
            _ma_vt = _ma_vt.Substring(0, _ma_vt.Length - 1);
            _dvt = _dvt.Substring(0, _dvt.Length - 1);
            _he_so = _he_so.Substring(0, _he_so.Length - 1);
            _ngay_ct = _ngay_ct.Substring(0, _ngay_ct.Length - 1);

            object[] _args = { _ma_vt, _dvt, _he_so, _ngay_ct };

            string exeName = "insd7.exe";
            if (Public.FileExists(Public.AppPath + exeName))
            {
                Process proc = new Process();
                proc.StartInfo.FileName = Public.AppPath + exeName;
                proc.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                // The four lists are passed as separate space-separated arguments to insd7.exe.
                proc.StartInfo.Arguments = string.Format("{0} {1} {2} {3}", _args);
                proc.Start();
            }
        }
    }
}
