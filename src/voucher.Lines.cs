/*
 * Manages the detail lines of a voucher form. It can import one item from a selected list into the
 * header, number new grid rows, recompute line amounts after a cell edit, spread header cost
 * totals over lines by quantity, and rescale local amounts when the exchange rate changes. All
 * state is shared through static members of voucherlib.voucherlib: drvPh is the header row,
 * ListDataViews[1] and ListDataTables[1] hold the detail lines, and curVoucherID selects the
 * current voucher's rows. Edits and imports end in UpdateTotal, which runs AllocateBy for cp and
 * cp_nt first and only then sums tien, so header totals include the allocated costs.
 */
using System;
using System.Data;
using System.Windows.Forms;

using FA.Form;
using Global = FA.Global;

namespace voucher
{
	public partial class voucher : FA.Form.Control.FAForm
	{
		/// <summary>
		/// For each tagged row of frmList.dv, copies the first tagged detail line of that row into
		/// the header fields and their text boxes. If several rows are tagged, each later one
		/// overwrites the header, so the last tagged row's item remains.
		/// </summary>
		public void ImportItemHKG()
		{
			try
			{
				// Removes every existing detail line before importing; any exception here is
				// swallowed, so the import continues even if clearing stops partway.
				foreach (DataRowView drv in voucherlib.voucherlib.ListDataViews[1])
					drv.Delete();
			}
			catch { }
			ImportView = FA.Form.frmList.dv;
			for (int i = 0; i < ImportView.Count; i++)
			{
				if (FA.Global.Public.Get_Int(ImportView[i]["tag"]) == 0) continue;
				string stt_rec = FA.Global.Public.Get_String(ImportView[i]["stt_rec"]);
				string so_ct = FA.Global.Public.Get_String(ImportView[i]["so_ct"]);
				// Narrows ImportDetailView to lines of this header row; the filter is left in
				// place after the method returns.
				ImportDetailView.RowFilter = "stt_rec = '" + stt_rec + "'";
				int k = 0;
				for (int j = 0; j < ImportDetailView.Count; j++)
				{
					if (FA.Global.Public.Get_Int(ImportDetailView[j]["tag"]) == 0) continue;
					// k turns to 1 after the first tagged detail line, so every later tagged line
					// of the same header row is skipped.
					if (k > 0) continue;
					k = 1;
					voucherlib.voucherlib.drvPh["ln"] = CurrentLineNo = short.MinValue;
					voucherlib.voucherlib.drvPh["stt_rec_hkg"] = stt_rec;
					voucherlib.voucherlib.drvPh["so_ct_hkg"] = ((voucher)voucherlib.voucherlib.frmVoucher).txtSo_ct_hkg.Value = so_ct;
					voucherlib.voucherlib.drvPh["ln_hkg"] =  FA.Global.Public.Get_Int(ImportDetailView[j]["ln"]);
					string ma_vt = FA.Global.Public.Get_String(ImportDetailView[j]["ma_vt"]);
					voucherlib.voucherlib.drvPh["ma_vtn"] = ((voucher)voucherlib.voucherlib.frmVoucher).txtMa_vtn.Value = ma_vt;
					voucherlib.voucherlib.drvPh["ten_vtn"] = ((voucher)voucherlib.voucherlib.frmVoucher).txtTen_vtn.Value = ImportDetailView[j]["ten_vt"];
					voucherlib.voucherlib.drvPh["dvtn"] = ((voucher)voucherlib.voucherlib.frmVoucher).txtDvtn.Value = ImportDetailView[j]["dvt"];
					voucherlib.voucherlib.drvPh["he_son"] = ImportDetailView[j]["he_so"];
					voucherlib.voucherlib.drvPh["tk_vtn"] = ((voucher)voucherlib.voucherlib.frmVoucher).txtTk_vtn.Value = ImportDetailView[j]["tk_vt"];
					voucherlib.voucherlib.drvPh["ma_nx"] = ((voucher)voucherlib.voucherlib.frmVoucher).txtMa_nx.Value = DefaultVoucher.ma_nx;
					voucherlib.voucherlib.drvPh["so_luongn"] = ((voucher)voucherlib.voucherlib.frmVoucher).txtSo_luongn.Value = FA.Global.Public.Get_Decimal(ImportDetailView[j]["so_luong"]);
					// The warehouse is not taken from the import but read from dmvt for the item,
					// with single quotes doubled so the code can sit inside the SQL literal.
					voucherlib.voucherlib.drvPh["ma_khon"] = ((voucher)voucherlib.voucherlib.frmVoucher).txtMa_khon.Value = FA.Global.Public.Get_String(FA.Global.Sql.GetValue(FA.Global.Public.cn, "dmvt", "ma_kho", "ma_vt = '" + ma_vt.Replace("'", "''") + "'"));
					voucherlib.voucherlib.drvPh["ma_kieu"] = ((voucher)voucherlib.voucherlib.frmVoucher).txtMa_kieu.Value = FA.Global.Public.Get_String(ImportDetailView[j]["ma_kieu"]);
					// Empty strings go where edits in GridCt_AfterEdit pass po_khsx and dau_tuan.
					Add_Ctlo(ma_vt, FA.Global.Public.Get_Decimal(ImportDetailView[j]["so_luong"]), FA.Global.Public.Get_Decimal(ImportDetailView[j]["he_so"]), "", "");
					CreateXuatTach(ma_vt, FA.Global.Public.Get_String(ImportDetailView[j]["ma_kieu"]));
				}
			}
			// Totals are recomputed once, after all rows have been handled.
			UpdateTotal();
		}

		/// <summary>
		/// Returns ma_version of the active (status '1') dmbom2 row for ma_cau_truc whose ngay_hl1
		/// is the latest one not after ngay_ct. With one version effective before the voucher date
		/// and one after, the earlier is chosen. A null code is treated as empty, and any exception
		/// yields "".
		/// </summary>
		string GetLatestVersion(string ma_cau_truc, DateTime ngay_ct)
		{
			try
			{
				string str = string.Format("ma_cau_truc = '{0}' and ngay_hl1 = (select max(ngay_hl1) from dmbom2 where ma_cau_truc = '{0}' and ngay_hl1 <= '{1}' and status = '1' group by ma_cau_truc) and status = '1'", (ma_cau_truc ?? "").Replace("'", "''"), Global.Public.Convert_to_en_US(ngay_ct));
				string version = Global.Public.Get_String(Global.Sql.GetValue(Global.Public.cn, "dmbom2", "ma_version", str));
				return version;
			}
			catch { return ""; }
		}

		/// <summary>
		/// Gives a new grid row a line number 8 above the current voucher's highest ln. With an
		/// empty view max_ln stays at short.MinValue (-32768), so the first row gets -32760; a
		/// computed maximum of 0 also maps to -32760. For example, a maximum of -32752 gives
		/// -32744. Exceptions are swallowed.
		/// </summary>
		private void GridCt_AfterAddRow(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			try
			{
				FA.Form.Control.FAGrid grid = (FA.Form.Control.FAGrid)sender;
				DataRowView drv = (DataRowView)grid.Rows[e.Row].DataSource;
				int max_ln = short.MinValue;
				if (voucherlib.voucherlib.ListDataViews[1].Count != 0)
					max_ln = Global.Public.Get_Int(voucherlib.voucherlib.ListDataTables[1].Compute("MAX(ln)",
					"stt_rec = '" + voucherlib.voucherlib.curVoucherID + "'"));
				if (max_ln == 0)
					drv["ln"] = -32760;
				else drv["ln"] = max_ln + 8;
				// In transaction type 1, each new line is flagged with px_gia_dd = 1.
				if (Global.Public.Get_Int(voucherlib.voucherlib.drvPh["ma_gd"]) == 1)
					drv["px_gia_dd"] = 1;

			}
			catch { }
		}

		/// <summary>
		/// Reads the line number while the row still exists, then removes the serial and batch
		/// entries keyed by that number, so they do not outlive their line.
		/// </summary>
		private void GridCt_BeforeDeleteRow(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			try
			{
				FA.Form.Control.FAGrid grid = (FA.Form.Control.FAGrid)sender;
				DataRowView drv = (DataRowView)grid.Rows[e.Row].DataSource;
				int current_ln = Global.Public.Get_Int(drv["ln"]);
				DeleteItemSeri(current_ln);
				DeleteBatchNo(current_ln);
			}
			catch { }
		}
		/// <summary>
		/// Recomputes header totals once the row is gone.
		/// </summary>
		private void GridCt_AfterDeleteRow(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			UpdateTotal();
		}
		/// <summary>
		/// For the edited cell, grid.Tag holds its value from before the edit. Each case returns
		/// early when the value did not change, so unchanged cells do not trigger recalculation or
		/// lookups.
		/// </summary>
		private void GridCt_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			FA.Form.Control.FAGrid grid = (FA.Form.Control.FAGrid)sender;
			DataRowView drv = (DataRowView)grid.Rows[e.Row].DataSource;
			string ma_vt = Global.Public.Get_String(drv["ma_vt"]);
			string dau_tuan = Global.Public.Get_String(voucherlib.voucherlib.drvPh["dau_tuan"]);
			string po_khsx = Global.Public.Get_String(voucherlib.voucherlib.drvPh["po_khsx"]);
			string ma_kho = Global.Public.Get_String(drv["ma_kho"]);
			decimal so_luong = Global.Public.Get_Decimal(drv["so_luong"]);
			decimal gia = Global.Public.Get_Decimal(drv["gia"]);
			decimal gia_nt = Global.Public.Get_Decimal(drv["gia_nt"]);
			decimal tien = Global.Public.Get_Decimal(drv["tien"]);
			decimal tien_nt = Global.Public.Get_Decimal(drv["tien_nt"]);
			int ln = Global.Public.Get_Int(drv["ln"]);
			int ma_gd = Global.Public.Get_Int(voucherlib.voucherlib.drvPh["ma_gd"]);

			// Column names are compared in lower case; columns not listed fall to the default case
			// and change nothing.
			switch (grid.Cols[e.Col].Name.ToLower())
			{
				case "ma_vt":
					if (ma_vt == Global.Public.Get_String(grid.Tag)) return;
					// Opens the item lookup; if it returns no row, the typed code stays and the
					// name, unit and account are left as they were.
					LookUpLib f = new LookUpLib(ma_vt, true, true, "dmvt");
					if (f.drvReturn != null)
					{
						drv["ma_vt"] = ma_vt = Global.Public.Get_String(f.drvReturn["ma_vt"]);
						drv["ten_vt"] = Global.Public.Get_String(f.drvReturn["ten_vt"]);
						drv["dvt"] = Global.Public.Get_String(f.drvReturn["dvt"]);
						drv["tk_vt"] = Global.Public.Get_String(f.drvReturn["tk_vt"]);
						drv["ma_nx"] = DefaultVoucher.ma_nx;
					}
					break;
				// Sets the line amount to a percentage of the header value: header quantity ×
				// header foreign price × ty_le / 100, and the price to that amount ÷ line quantity
				// (0 when quantity is 0). Example: 10 × 5 × 40 / 100 = 20; with quantity 4 the
				// price is 5. This case does not check grid.Tag and does not call UpdateTotal.
				case "ty_le":
					{
						decimal so_luongn = decimal.Parse(txtSo_luongn.Value.ToString());
						decimal gia_vtn_nt = decimal.Parse(txtGia_vtn_nt.Value.ToString());
						decimal ty_le_conlai = decimal.Parse(drv["ty_le"].ToString());
						decimal tien_dong = so_luongn * gia_vtn_nt * ty_le_conlai / 100;
						decimal soluong = decimal.Parse(drv["so_luong"].ToString());
						decimal gia_dong = soluong == 0 ? 0 : tien_dong / soluong;
						if (gia_dong * voucherlib.voucherlib.Ty_Gia != 0)
						{
							drv["gia_nt"] = Global.Math.Round(gia_dong, Global.Options.Int("M_ROUND_GIA_NT"));
							drv["gia"] = gia_dong = Global.Math.Round(gia_dong * voucherlib.voucherlib.Ty_Gia, Global.Options.Int("M_ROUND_GIA"));
							drv["tien_nt"] = tien_dong = Global.Math.Round(tien_dong, Global.Options.Int("M_ROUND_TIEN_NT"));
							drv["tien"] = Global.Math.Round(tien_dong * voucherlib.voucherlib.Ty_Gia, Global.Options.Int("M_ROUND_TIEN"));
						}
						// In the base currency (M_MA_NT0), foreign and local columns are made
						// equal, with local rounding applied to the amount.
						if (voucherlib.voucherlib.Ma_Nt == Global.Public.Get_String(Global.Options.Str("M_MA_NT0")))
						{
							drv["gia_nt"] = gia_dong;
							drv["tien_nt"] = tien_dong = Global.Math.Round(tien_dong, Global.Options.Int("M_ROUND_TIEN"));
							drv["tien"] = tien_dong;
						}
						break;
					}
				case "ma_kho":
					if (ma_kho == Global.Public.Get_String(grid.Tag)) return;
					LookUpLib f1 = new LookUpLib(ma_kho, true, true, "dmkho");
					if (f1.drvReturn != null)
					{
						drv["ma_kho"] = ma_kho = Global.Public.Get_String(f1.drvReturn["ma_kho"]);
					}
					// In transaction type 2, changing the warehouse drops the batch numbers
					// already recorded for this line.
					if (ma_gd == 2)
					{
						DeleteBatchNo(ln);
					}
					break;
				case "so_luong":
					if (so_luong == Global.Public.Get_Decimal(grid.Tag))
						return;
					// Rebuilds both amounts from quantity × price. In the base currency tien_nt is
					// redone with local rounding.
					drv["tien"] = tien = Global.Math.Round(so_luong * gia, Global.Options.Int("M_ROUND_TIEN"));
					drv["tien_nt"] = tien_nt = Global.Math.Round(so_luong * gia_nt, Global.Options.Int("M_ROUND_TIEN_NT"));
					if (voucherlib.voucherlib.Ma_Nt == Global.Public.Get_String(Global.Options.Str("M_MA_NT0")))
						drv["tien_nt"] = tien_nt = Global.Math.Round(so_luong * gia_nt, Global.Options.Int("M_ROUND_TIEN"));
					UpdateTotal();
					// After the totals, Add_Ctlo is called again with the header item, quantity
					// and factor, together with the header po_khsx and dau_tuan.
					Add_Ctlo(Global.Public.Get_String(voucherlib.voucherlib.drvPh["ma_vtn"]), Global.Public.Get_Decimal(voucherlib.voucherlib.drvPh["so_luongn"]), Global.Public.Get_Decimal(voucherlib.voucherlib.drvPh["he_son"]), po_khsx, dau_tuan);
					break;
				case "gia_nt":
					if (gia_nt == Global.Public.Get_Decimal(grid.Tag))
						return;
					// Local price and both amounts follow the foreign price through Ty_Gia. The
					// guard skips this when the price or the rate is zero, so those values stay as
					// they were.
					if (gia_nt * voucherlib.voucherlib.Ty_Gia != 0)
					{
						drv["gia"] = gia = Global.Math.Round(gia_nt * voucherlib.voucherlib.Ty_Gia, Global.Options.Int("M_ROUND_GIA"));
						drv["tien_nt"] = tien_nt = Global.Math.Round(gia_nt * so_luong, Global.Options.Int("M_ROUND_TIEN_NT"));
						drv["tien"] = tien = Global.Math.Round(gia * so_luong, Global.Options.Int("M_ROUND_TIEN"));
					}
					if (voucherlib.voucherlib.Ma_Nt == Global.Public.Get_String(Global.Options.Str("M_MA_NT0")))
					{
						drv["gia"] = gia = gia_nt;
						drv["tien_nt"] = tien_nt = Global.Math.Round(gia_nt * so_luong, Global.Options.Int("M_ROUND_TIEN"));
						drv["tien"] = tien = tien_nt;
					}
					UpdateTotal();
					Add_Ctlo(Global.Public.Get_String(voucherlib.voucherlib.drvPh["ma_vtn"]), Global.Public.Get_Decimal(voucherlib.voucherlib.drvPh["so_luongn"]), Global.Public.Get_Decimal(voucherlib.voucherlib.drvPh["he_son"]), po_khsx, dau_tuan);
					break;
				case "gia":
					if (gia == Global.Public.Get_Decimal(grid.Tag))
						return;
					// Only the local amount follows a local price change; tien_nt and gia_nt are
					// left unchanged.
					drv["tien"] = tien = Global.Math.Round(gia * so_luong, Global.Options.Int("M_ROUND_TIEN"));
					UpdateTotal();
					Add_Ctlo(Global.Public.Get_String(voucherlib.voucherlib.drvPh["ma_vtn"]), Global.Public.Get_Decimal(voucherlib.voucherlib.drvPh["so_luongn"]), Global.Public.Get_Decimal(voucherlib.voucherlib.drvPh["he_son"]), po_khsx, dau_tuan);
					break;
				case "tien_nt":
					if (tien_nt == Global.Public.Get_Decimal(grid.Tag))
						return;
					// The local amount follows tien_nt × Ty_Gia unless that product is zero; in
					// the base currency it is copied directly.
					if (tien_nt * voucherlib.voucherlib.Ty_Gia != 0)
					{
						drv["tien"] = tien = Global.Math.Round(tien_nt * voucherlib.voucherlib.Ty_Gia, Global.Options.Int("M_ROUND_TIEN"));
					}
					if (voucherlib.voucherlib.Ma_Nt == Global.Public.Get_String(Global.Options.Str("M_MA_NT0")))
						drv["tien"] = tien = tien_nt;
					UpdateTotal();
					Add_Ctlo(Global.Public.Get_String(voucherlib.voucherlib.drvPh["ma_vtn"]), Global.Public.Get_Decimal(voucherlib.voucherlib.drvPh["so_luongn"]), Global.Public.Get_Decimal(voucherlib.voucherlib.drvPh["he_son"]), po_khsx, dau_tuan);
					break;
				// This case has no old-value check, so every edit of tien recomputes totals and
				// calls Add_Ctlo.
				case "tien":
					UpdateTotal();
					Add_Ctlo(Global.Public.Get_String(voucherlib.voucherlib.drvPh["ma_vtn"]), Global.Public.Get_Decimal(voucherlib.voucherlib.drvPh["so_luongn"]), Global.Public.Get_Decimal(voucherlib.voucherlib.drvPh["he_son"]), po_khsx, dau_tuan);
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// Sets header totals from the current voucher's detail lines. It first splits t_cp and
		/// t_cp_nt over lines by quantity, then sums tien and tien_nt, and finally derives either
		/// the header foreign total or the header unit price depending on ma_gd.
		/// </summary>
		public void UpdateTotal()
		{

			voucherlib.voucherlib.drvPh["t_so_luong"] = ((voucher)voucherlib.voucherlib.frmVoucher).txtT_So_Luong.Value = voucherlib.voucherlib.ListDataTables[1].Compute("SUM(so_luong)",
				"stt_rec = '" + voucherlib.voucherlib.curVoucherID + "'");
			decimal t_cp = Global.Public.Get_Decimal(voucherlib.voucherlib.drvPh["t_cp"]);
			decimal t_cp_nt = Global.Public.Get_Decimal(voucherlib.voucherlib.drvPh["t_cp_nt"]);
			string column_tien_allocated = "cp";
			string column_tien_nt_allocated = "cp_nt";
			string column_TQ = "so_luong";
			string column_TQ_nt = "so_luong";
			decimal nTQ = Global.Public.Get_Decimal(voucherlib.voucherlib.drvPh["t_so_luong"]);
			decimal tqnt = Global.Public.Get_Decimal(voucherlib.voucherlib.drvPh["t_so_luong"]);

			// Both costs are spread using the same quantity total. cp_nt uses local rounding in
			// the base currency and foreign rounding otherwise.
			AllocateBy(t_cp, nTQ, column_TQ, column_tien_allocated, Global.Public.M_ROUND_TIEN);
			if (voucherlib.voucherlib.Ma_Nt == Global.Public.Get_String(Global.Options.Str("M_MA_NT0")))
				AllocateBy(t_cp_nt, tqnt, column_TQ_nt, column_tien_nt_allocated, Global.Public.M_ROUND_TIEN);
			else
				AllocateBy(t_cp_nt, tqnt, column_TQ_nt, column_tien_nt_allocated, Global.Public.M_ROUND_TIEN_NT);

			// Tính các tổng trong mục chi tiết
			decimal t_tien = Global.Public.Get_Decimal(voucherlib.voucherlib.ListDataTables[1].Compute("SUM(tien)",
				"stt_rec = '" + voucherlib.voucherlib.curVoucherID + "'"));
			voucherlib.voucherlib.drvPh["t_tien"] = ((voucher)voucherlib.voucherlib.frmVoucher).txtT_Tien.Value = t_tien;
			
			decimal t_tien_nt = Global.Public.Get_Decimal(voucherlib.voucherlib.ListDataTables[1].Compute("SUM(tien_nt)",
				"stt_rec = '" + voucherlib.voucherlib.curVoucherID + "'"));

			decimal so_luongn = Global.Public.Get_Decimal(voucherlib.voucherlib.drvPh["so_luongn"]);
			decimal gia_vtn_nt = Global.Public.Get_Decimal(((voucher)voucherlib.voucherlib.frmVoucher).txtGia_vtn_nt.Value);
			// In transaction type 1 the header price drives the foreign total (gia_vtn_nt ×
			// so_luongn), so the summed t_tien_nt is not used. In other types the header prices
			// are derived from the sums. Example: t_tien_nt 200 over so_luongn 8 gives gia_vtn_nt
			// 25; if either value is zero, the price is set to 0 and no division is done.
			if (Global.Public.Get_Int(voucherlib.voucherlib.drvPh["ma_gd"]) == 1)
				voucherlib.voucherlib.drvPh["t_tien_nt"] = ((voucher)voucherlib.voucherlib.frmVoucher).txtT_Tien_Nt.Value =
					Global.Math.Round(gia_vtn_nt * so_luongn, Global.Options.Int("M_ROUND_TIEN_NT"));
			else
			{
				if (so_luongn * t_tien_nt != 0)
					voucherlib.voucherlib.drvPh["gia_vtn_nt"] = ((voucher)voucherlib.voucherlib.frmVoucher).txtGia_vtn_nt.Value =
						Global.Math.Round(t_tien_nt / so_luongn, Global.Options.Int("M_ROUND_GIA_NT"));
				else
					voucherlib.voucherlib.drvPh["gia_vtn_nt"] = ((voucher)voucherlib.voucherlib.frmVoucher).txtGia_vtn_nt.Value = 0;
				if (so_luongn * t_tien != 0)
					voucherlib.voucherlib.drvPh["gia_vtn"] = Global.Math.Round(t_tien / so_luongn, Global.Options.Int("M_ROUND_GIA"));
				else
					voucherlib.voucherlib.drvPh["gia_vtn"] = 0;
			}
		}
		/// <summary>
		/// Gives each detail line a share of nAmount in cField equal to nAmount × line cQ ÷ nTQ,
		/// rounded to nRound. Example: 100 over quantities 1 and 2 (nTQ 3) at 2 decimals gives
		/// 33.33 and 66.67. No rounding remainder is pushed onto any line. Returns at once when nTQ
		/// is 0, which avoids division by zero and leaves every share as it was.
		/// </summary>
		private void AllocateBy(decimal nAmount, decimal nTQ, string cQ, string cField, int nRound)
		{
			if (nTQ == 0) return;
			for (int i = 0; i < voucherlib.voucherlib.ListDataViews[1].Count; i++)
			{
				DataRowView drv = voucherlib.voucherlib.ListDataViews[1][i];

				decimal nQ = Global.Public.Get_Decimal(drv[cQ]) / nTQ;
				// True when the line held a share before or receives a nonzero one now; this is
				// evaluated before cField is overwritten.
				bool bShare = Global.Public.Get_Decimal(drv[cField]) != 0 || Global.Math.Round(nAmount * nQ, nRound) != 0;
				drv[cField] = Global.Math.Round(nAmount * nQ, nRound);
				decimal so_luong = Global.Public.Get_Decimal(drv["so_luong"]);
				decimal gia = Global.Public.Get_Decimal(drv["gia"]);
				decimal gia_nt = Global.Public.Get_Decimal(drv["gia_nt"]);
				decimal tien = Global.Math.Round(so_luong * gia, Global.Options.Int("M_ROUND_TIEN"));
				decimal tien_nt = Global.Math.Round(so_luong * gia_nt, Global.Options.Int("M_ROUND_TIEN_NT"));
				if (voucherlib.voucherlib.Ma_Nt == Global.Public.Get_String(Global.Options.Str("M_MA_NT0")))
					tien_nt = Global.Math.Round(so_luong * gia_nt, Global.Options.Int("M_ROUND_TIEN"));

				// A line with a share, now or before, has tien and tien_nt rebuilt from quantity ×
				// price plus the cost share, so running the allocation again replaces the old share
				// instead of adding to it. A line with none keeps the amounts as entered.
				if (bShare)
				{
					// Both cp and cp_nt are added whichever column is being allocated. As a
					// result, after the cp call tien_nt still contains the earlier cp_nt, and the
					// cp_nt call that follows refreshes it.
					drv["tien"] = tien + Global.Public.Get_Decimal(drv["cp"]);
					drv["tien_nt"] = tien_nt + Global.Public.Get_Decimal(drv["cp_nt"]);
				}
				// Commits the row edit so later Compute calls over the table see the new values.
				drv.EndEdit();
			}
		}

		#region formFunctions
		/// <summary>
		/// Creates the search dialog on first use, stores it in voucherlib.frmSearch, and reuses
		/// that instance for each later modal showing.
		/// </summary>
		public void Search()
		{
			if (voucherlib.voucherlib.frmSearch == null)
			{
				search f = new search();
				f.Text = FA.Global.SysMessage.Str("122");
				voucherlib.voucherlib.frmSearch = f;
				voucherlib.voucherlib.frmSearch.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
				voucherlib.voucherlib.frmSearch.MaximizeBox = false;
				voucherlib.voucherlib.frmSearch.MinimizeBox = false;
			}
			voucherlib.voucherlib.frmSearch.ShowDialog();
		}

		/// <summary>
		/// Binds the header view to the form's "txt" controls. Detail grid 0 is bound to view 1
		/// with the "ct88" layout, and grid 1 to view 2 with the "ctlo" layout.
		/// </summary>
		public void SetDBindings()
		{
			FA.Form.DBindings.Set("txt", voucherlib.voucherlib.frmVoucher, voucherlib.voucherlib.ListDataViews[0]);
			voucherlib.voucherlib.ListGridDetails[0].SetDataBinding(voucherlib.voucherlib.ListDataViews[1], null, false);
			voucherlib.voucherlib.SetGridDefine(voucherlib.voucherlib.Ma_Ct, "ct88", voucherlib.voucherlib.ListGridDetails[0]);
			voucherlib.voucherlib.ListGridDetails[1].SetDataBinding(voucherlib.voucherlib.ListDataViews[2], null, false);
			voucherlib.voucherlib.SetGridDefine(voucherlib.voucherlib.Ma_Ct, "ctlo", voucherlib.voucherlib.ListGridDetails[1]);
		}
		#endregion
		#region Rate and old values
		/// <summary>
		/// Runs only when the rate differs from its OldValue. For each line it recomputes local
		/// price, amount and cost from their foreign values times the new rate (e.g. gia_nt 2.5 at
		/// rate 4 gives gia 10), then does the same for header t_tien and t_cp. It does not call
		/// UpdateTotal.
		/// </summary>
		public void vFCRate()
		{
			if (voucherlib.voucherlib.txtTy_Gia.Value == voucherlib.voucherlib.txtTy_Gia.OldValue)
				return;
			decimal ty_gia = Global.Public.Get_Decimal(voucherlib.voucherlib.txtTy_Gia.Value);
			for (int i = 0; i < voucherlib.voucherlib.ListDataViews[1].Count; i++)
			{
				DataRowView drv = voucherlib.voucherlib.ListDataViews[1][i];

				decimal gia_nt = Global.Public.Get_Decimal(drv["gia_nt"]);
				drv["gia"] = Global.Math.Round(gia_nt * ty_gia, Global.Options.Int("M_ROUND_GIA"));

				decimal tien_nt = Global.Public.Get_Decimal(drv["tien_nt"]);
				drv["tien"] = Global.Math.Round(tien_nt * ty_gia, Global.Options.Int("M_ROUND_TIEN"));

				decimal cp_nt = Global.Public.Get_Decimal(drv["cp_nt"]);
				drv["cp"] = Global.Math.Round(cp_nt * ty_gia, Global.Options.Int("M_ROUND_TIEN"));
			}
			decimal t_tien_nt = Global.Public.Get_Decimal(voucherlib.voucherlib.drvPh["t_tien_nt"]);
			((voucher)voucherlib.voucherlib.frmVoucher).txtT_Tien.Value = voucherlib.voucherlib.drvPh["t_tien"] = Global.Math.Round(t_tien_nt * ty_gia, Global.Options.Int("M_ROUND_TIEN"));
			decimal t_cp_nt = Global.Public.Get_Decimal(voucherlib.voucherlib.drvPh["t_cp_nt"]);
			((voucher)voucherlib.voucherlib.frmVoucher).txtT_cp.Value = voucherlib.voucherlib.drvPh["t_cp"] = Global.Math.Round(t_cp_nt * ty_gia, Global.Options.Int("M_ROUND_TIEN"));
		}

		/// <summary>
		/// Makes the current customer, currency and transaction-type values the baseline, so later
		/// old-versus-new checks on these three fields see no change.
		/// </summary>
		public void vTextRefresh()
		{
			((voucher)voucherlib.voucherlib.frmVoucher).txtMa_Kh.OldValue = ((voucher)voucherlib.voucherlib.frmVoucher).txtMa_Kh.Value;
			((voucher)voucherlib.voucherlib.frmVoucher).txtMa_Nt.OldValue = ((voucher)voucherlib.voucherlib.frmVoucher).txtMa_Nt.Value;
			((voucher)voucherlib.voucherlib.frmVoucher).txtMa_Gd.OldValue = ((voucher)voucherlib.voucherlib.frmVoucher).txtMa_Gd.Value;
		}
		#endregion
    }
}
