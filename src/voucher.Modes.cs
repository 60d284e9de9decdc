/*
 * Switches the voucher form between its editing states. It fits header fields, detail grids and
 * menu items to the user's edit right and to the voucher currency, prepares a new voucher row, and
 * decides whether an existing voucher may be edited. All of it works on static state in
 * voucherlib: the current header row drvPh, the form frmVoucher cast back to voucher, and the
 * detail grids ListGridDetails. vCaptionRefresh calls ApplyCurrencyColumns first and then applies
 * rights, so its own settings on shared controls win. AddNew and Edit both rebuild DefaultVoucher
 * from the header's ma_dvcs and the voucher code Ma_Ct, but Edit does so only after two checks
 * pass.
 */
using System;
using System.Data;
using Npgsql;
using FA.Global;
using FA.Form.Base;
using FA.Form.Control;
using C1.Win.C1FlexGrid;
using C1.Win.C1Input;
using C1.Win.C1List;
using System.Windows.Forms;
using System.Collections;
using solib;
using voucherlib;
using Message = FA.Global.Message;

namespace voucher
{
    public partial class voucher : FAForm
    {
        /// <summary>
        /// Re-applies currency layout, menu state and rights to the whole form, then ends with the
        /// two transaction-code refreshes.
        /// </summary>
        public void vCaptionRefresh()
        {
            ApplyCurrencyColumns();

            // The mask has 15 bits and only index 1 is false, so the And clears that one menu
            // item's bit and leaves the other 14 as they were; bits are only cleared here, never
            // set. BitArray.And throws ArgumentException unless curMenuItemEnableState also has
            // exactly 15 bits.
            BitArray b = new BitArray(new[] { true, false, true, true, true, true, true, true, true, true, true, true, true, true, true });
            voucherlib.voucherlib.vlib.curMenuItemEnableState = voucherlib.voucherlib.vlib.curMenuItemEnableState.And(b);
            // Pushes the masked state to both the menu items and the toolbar buttons so the two
            // stay in step.
            voucherlib.voucherlib.vlib.frmVoucher_Refresh_Menu(voucherlib.voucherlib.vlib.curMenuItemEnableState, voucherlib.voucherlib.vlib.MenuItems, voucherlib.voucherlib.vlib.ToolBarButtons);

            // Without the edit right, every listed header control and cboAction is disabled. With
            // it, they are re-enabled, with two exceptions: txtNgay_Ct is enabled only when
            // boDmct.M_Ngay_Ct == 1, and txtTy_Gia only when Ma_Nt differs from the base currency
            // option M_MA_NT0. Because this runs after ApplyCurrencyColumns, it overrides the
            // txtTy_Gia state set there.
            if (!voucherlib.voucherlib.CheckRights("edit"))
            {
                ((voucher)voucherlib.voucherlib.frmVoucher).txtMa_Kh.Enabled = false;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtOng_Ba.Enabled = false;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtDien_giai.Enabled = false;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtMa_Gd.Enabled = false;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtSo_Ct.Enabled = false;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtNgay_Lct.Enabled = false;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtNgay_Ct.Enabled = false;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtTy_Gia.Enabled = false;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtMa_Nt.Enabled = false;
                ((voucher)voucherlib.voucherlib.frmVoucher).cboAction.Enabled = false;

                ((voucher)voucherlib.voucherlib.frmVoucher).txtMa_vtn.Enabled = false;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtDvtn.Enabled = false;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtMa_khon.Enabled = false;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtSo_luongn.Enabled = false;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtGia_vtn_nt.Enabled = false;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtTk_vtn.Enabled = false;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtMa_nx.Enabled = false;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtT_cp_nt.Enabled = false;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtT_cp.Enabled = false;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtHa_kho_yn.Enabled = false;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtMa_kieu.Enabled = false;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtpo_khsx.Enabled = false;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtdau_tuan.Enabled = false;

                // Every detail grid, not just the first, loses add, edit and delete, so the lines
                // become read-only too.
                for (int i = 0; i < voucherlib.voucherlib.ListGridDetails.Length; i++)
                {
                    voucherlib.voucherlib.ListGridDetails[i].AllowAddNew = false;
                    voucherlib.voucherlib.ListGridDetails[i].AllowEditing = false;
                    voucherlib.voucherlib.ListGridDetails[i].AllowDelete = false;
                }
            }
            else
            {
                ((voucher)voucherlib.voucherlib.frmVoucher).txtMa_Kh.Enabled = true;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtOng_Ba.Enabled = true;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtDien_giai.Enabled = true;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtMa_Gd.Enabled = true;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtSo_Ct.Enabled = true;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtNgay_Lct.Enabled = true;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtNgay_Ct.Enabled = voucherlib.voucherlib.boDmct.M_Ngay_Ct == 1;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtTy_Gia.Enabled = voucherlib.voucherlib.Ma_Nt != Options.Str("M_MA_NT0");
                ((voucher)voucherlib.voucherlib.frmVoucher).txtMa_Nt.Enabled = true;
                ((voucher)voucherlib.voucherlib.frmVoucher).cboAction.Enabled = true;

                ((voucher)voucherlib.voucherlib.frmVoucher).txtMa_vtn.Enabled = true;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtDvtn.Enabled = true;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtMa_khon.Enabled = true;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtSo_luongn.Enabled = true;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtGia_vtn_nt.Enabled = true;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtTk_vtn.Enabled = true;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtMa_nx.Enabled = true;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtT_cp_nt.Enabled = true;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtT_cp.Enabled = true;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtHa_kho_yn.Enabled = true;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtMa_kieu.Enabled = true;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtpo_khsx.Enabled = true;
                ((voucher)voucherlib.voucherlib.frmVoucher).txtdau_tuan.Enabled = true;

                // With the edit right, every detail grid gets add, edit and delete back.
                for (int i = 0; i < voucherlib.voucherlib.ListGridDetails.Length; i++)
                {
                    voucherlib.voucherlib.ListGridDetails[i].AllowAddNew = true;
                    voucherlib.voucherlib.ListGridDetails[i].AllowEditing = true;
                    voucherlib.voucherlib.ListGridDetails[i].AllowDelete = true;
                }
            }
            // These run last, after all the enable states above, so nothing in this method
            // overwrites what they set.
            Ma_Gd_Refresh();
            Ma_Gd_Refresh2();
        }

        /// <summary>
        /// Lays out the first detail grid and the total boxes for the header's currency:
        /// base-currency amounts only, or foreign plus base amounts side by side.
        /// </summary>
        public void ApplyCurrencyColumns()
        {
            // Does nothing when there is no current header row or the header currency manager has
            // no rows, since drvPh["ma_nt"] is read below.
            if (voucherlib.voucherlib.drvPh == null || voucherlib.voucherlib.cmPh.Count <= 0) return;

            // Compares the header's ma_nt with the base currency option. For example, when both
            // are the same code, the _nt columns take the base styles GIA and TIEN and the base
            // captions.
            if (Public.Get_String(voucherlib.voucherlib.drvPh["ma_nt"]) == Options.Str("M_MA_NT0"))
            {
                ((voucher)voucherlib.voucherlib.frmVoucher).txtTy_Gia.Enabled = false;

                // Only ListGridDetails[0] is restyled. Any other detail grids keep their columns
                // as they are.
                voucherlib.voucherlib.ListGridDetails[0].Cols["gia_nt"].Style = voucherlib.voucherlib.ListGridDetails[0].Styles["GIA"];
                voucherlib.voucherlib.ListGridDetails[0].Cols["gia_nt"].Caption = Message.Str("024");
                voucherlib.voucherlib.ListGridDetails[0].Cols["tien_nt"].Style = voucherlib.voucherlib.ListGridDetails[0].Styles["TIEN"];
                voucherlib.voucherlib.ListGridDetails[0].Cols["tien_nt"].Caption = Message.Str("018");
                voucherlib.voucherlib.ListGridDetails[0].Cols["cp_nt"].Style = voucherlib.voucherlib.ListGridDetails[0].Styles["GIA"];
                voucherlib.voucherlib.ListGridDetails[0].Cols["cp_nt"].Caption = Message.Str("033");

                // In base currency the _nt columns already hold the base amounts, so the separate
                // base columns gia, tien and cp are hidden.
                voucherlib.voucherlib.ListGridDetails[0].Cols["gia"].Visible = false;
                voucherlib.voucherlib.ListGridDetails[0].Cols["tien"].Visible = false;
                voucherlib.voucherlib.ListGridDetails[0].Cols["cp"].Visible = false;

                ((voucher)voucherlib.voucherlib.frmVoucher).txtT_Tien_Nt.CustomFormat = Options.Str("FORMAT_TIEN");
                ((voucher)voucherlib.voucherlib.frmVoucher).txtT_Tien.Visible = false;

                ((voucher)voucherlib.voucherlib.frmVoucher).txtT_cp_nt.CustomFormat = Options.Str("FORMAT_TIEN");
                ((voucher)voucherlib.voucherlib.frmVoucher).txtT_cp.Visible = false;
            }
            else
            {
                ((voucher)voucherlib.voucherlib.frmVoucher).txtTy_Gia.Enabled = true;

                // Foreign currency branch: the _nt columns get the GIA_NT and TIEN_NT styles.
                voucherlib.voucherlib.ListGridDetails[0].Cols["gia_nt"].Style = voucherlib.voucherlib.ListGridDetails[0].Styles["GIA_NT"];
                // The caption template's {0} is replaced with the header currency code. For
                // example, ma_nt "USD" puts "USD" into the price caption.
                voucherlib.voucherlib.ListGridDetails[0].Cols["gia_nt"].Caption = Message.Str("025").Replace("{0}", Public.Get_String(voucherlib.voucherlib.drvPh["ma_nt"]));
                voucherlib.voucherlib.ListGridDetails[0].Cols["tien_nt"].Style = voucherlib.voucherlib.ListGridDetails[0].Styles["TIEN_NT"];
                voucherlib.voucherlib.ListGridDetails[0].Cols["tien_nt"].Caption = Message.Str("019").Replace("{0}", Public.Get_String(voucherlib.voucherlib.drvPh["ma_nt"]));
                voucherlib.voucherlib.ListGridDetails[0].Cols["cp_nt"].Style = voucherlib.voucherlib.ListGridDetails[0].Styles["GIA_NT"];
                voucherlib.voucherlib.ListGridDetails[0].Cols["cp_nt"].Caption = Message.Str("034").Replace("{0}", Public.Get_String(voucherlib.voucherlib.drvPh["ma_nt"]));

                // The base columns are shown again under the base captions, so each line shows
                // both the foreign and the base amount.
                voucherlib.voucherlib.ListGridDetails[0].Cols["gia"].Visible = true;
                voucherlib.voucherlib.ListGridDetails[0].Cols["gia"].Caption = Message.Str("024");
                voucherlib.voucherlib.ListGridDetails[0].Cols["tien"].Visible = true;
                voucherlib.voucherlib.ListGridDetails[0].Cols["tien"].Caption = Message.Str("018");
                voucherlib.voucherlib.ListGridDetails[0].Cols["cp"].Visible = true;
                voucherlib.voucherlib.ListGridDetails[0].Cols["cp"].Caption = Message.Str("033");

                ((voucher)voucherlib.voucherlib.frmVoucher).txtT_Tien_Nt.CustomFormat = Options.Str("FORMAT_TIEN_NT");
                ((voucher)voucherlib.voucherlib.frmVoucher).txtT_Tien.Visible = true;

                ((voucher)voucherlib.voucherlib.frmVoucher).txtT_cp_nt.CustomFormat = Options.Str("FORMAT_TIEN_NT");
                ((voucher)voucherlib.voucherlib.frmVoucher).txtT_cp.Visible = false;
            }
        }

        /// <summary>
        /// Prepares the current header row for a new voucher. It assumes drvPh already points at
        /// that row.
        /// </summary>
        public void AddNew()
        {
            // Defaults are built per unit (ma_dvcs) and voucher code. Edit rebuilds them the same
            // way.
            DefaultVoucher = new VoucherDefault(Public.Get_String(voucherlib.voucherlib.drvPh["ma_dvcs"]), voucherlib.voucherlib.Ma_Ct);

            // The chained assignment sets CurrentLineNo and the row's ln to the same value,
            // short.MinValue (-32768).
            voucherlib.voucherlib.drvPh["ln"] = CurrentLineNo = short.MinValue;

            int ma_gd = Public.Get_Int(voucherlib.voucherlib.drvPh["ma_gd"]);
            // Ma_Ct goes through SqlText before being quoted into the filter. ma_gd is an int, so
            // it is concatenated as a number. For example, ma_gd 2 gives "ma_ct = '...' AND ma_gd
            // = 2".
            string ma_ct = SqlText(voucherlib.voucherlib.Ma_Ct);
            string ten_gd = Public.Get_String(Sql.GetValue(Public.syscn, "dmmagd", "ten_gd", "ma_ct = '" + ma_ct + "' AND ma_gd = " + ma_gd));
            // The chained assignment sets the control's Value first and then stores the same value
            // in the row, keeping control and row in step. ten_gd is handled the same way on the
            // next line.
            voucherlib.voucherlib.drvPh["ma_gd"] = ((voucher)voucherlib.voucherlib.frmVoucher).txtMa_Gd.Value = ma_gd;
            voucherlib.voucherlib.drvPh["ten_gd"] = ((voucher)voucherlib.voucherlib.frmVoucher).txtTen_gd.Value = ten_gd;
        }

        /// <summary>
        /// Returns true when the current voucher may be edited. When it returns false,
        /// DefaultVoucher is left unchanged.
        /// </summary>
        public bool Edit()
        {
            // The QC check runs before the PNC check. Only the first failing check's message is
            // shown, and the method returns at once.
            if (!Check_QC1())
            {
                MessageBox.Show("Đã có phiếu QC. Xin kiểm tra lại !");
                return false;
            }
            if (!Check_PNC())
            {
                MessageBox.Show("Đã có phiếu nhập tiền chi phí. Xin kiểm tra lại !");
                return false;
            }
            // Runs only after both checks pass, so a refused edit never rebuilds the defaults.
            DefaultVoucher = new VoucherDefault(Public.Get_String(voucherlib.voucherlib.drvPh["ma_dvcs"]), voucherlib.voucherlib.Ma_Ct);
            return true;
        }
    }
}
