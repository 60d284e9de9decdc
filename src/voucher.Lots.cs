/*
 * Manages the batch rows of the voucher's Ctlo table from inside the voucher form. The AddBatchNo
 * variants pass the voucher's lines and existing Ctlo rows to MgBatch.GetItemBatch and hand the
 * returned item and batch tables to an MgBatch detail form through its static fields. When that
 * form reports OK, each variant deletes the matching Ctlo rows and rebuilds them from the batch
 * table. AddBatchNo and AddBatchNo2 work on lines other than the current one, while AddBatchNo3
 * works on the current line and briefly renames columns of the ListDataViews[0] table so they can
 * stand in for a detail line. AddBatchAuto and AddBatchAuto2 add default rows to ListDataTables[2]
 * without any form, and AddBatchNo2 calls AddBatchAuto first when ma_gd is 1. All of these methods
 * share voucherlib's static state (curVoucherID, drvPh, M_MODE, dsVoucher) and the form's
 * CurrentLineNo field.
 */
using System;
using System.Data;
using System.Windows.Forms;
using FA.Global;

namespace voucher
{
		public partial class voucher : FA.Form.Control.FAForm
		{
				/// <summary>
				/// Goes through frmDetail2 and returns false when the form does not report OK.
				/// After an OK, it returns true only if t_opened sums to zero over the item table
				/// and at least one batch row of this voucher has a nonzero ok_yn. v_mode is only
				/// passed on to GetItemBatch.
				/// </summary>
				private bool AddBatchNo(bool v_mode)
				{
						// ListDataViews[1] is the view of voucher lines that AddBatchAuto walks
						// one by one; here it goes to GetItemBatch as a whole.
						System.Data.DataView dvMaster = voucherlib.voucherlib.ListDataViews[1];
						DataTable dt = voucherlib.voucherlib.dsVoucher.Tables["Ctlo"];
						DataView dataview1 = new DataView(dt);

						// CurrentLineNo is read again from drvPh's ln before each pass, so every
						// filter in this method uses the line that drvPh currently points at. The
						// filter keeps this voucher's Ctlo rows for all other lines, with ln_item
						// compared to a quoted number, e.g. ln 3 gives ln_item <> '3'.
						CurrentLineNo = Public.Get_Int(voucherlib.voucherlib.drvPh["ln"]);
						dataview1.RowFilter = "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "' AND ln_item <> '" + CurrentLineNo + "'";

						// The existing rows of the other lines go in through dataview1, so
						// GetItemBatch sees what is already allocated before the form is shown.
						DataSet ds = MgBatch.MgBatch.GetItemBatch(voucherlib.voucherlib.Ma_Ct, dvMaster, dataview1, v_mode);
						// A missing dataset counts as fully allocated.
						if (ds == null)
								return true;

						DataTable mTableItem = ds.Tables["item"];
						DataTable mTableBatch = ds.Tables["batch"];
						DataView mDataViewItem = new DataView(mTableItem);
						DataView mDataViewBatch = new DataView(mTableBatch);

						// These are static fields on frmDetail2, so they must be set before the
						// form is constructed, and every frmDetail2 instance shares them.
						MgBatch.frmDetail2.dv = mDataViewItem;
						MgBatch.frmDetail2.dvCt = mDataViewBatch;
						MgBatch.frmDetail2.gridid = "ItemLo";
						MgBatch.frmDetail2.grididCt = "ItemLoCt";
						MgBatch.frmDetail2.M_MODE = voucherlib.voucherlib.M_MODE;
						MgBatch.frmDetail2 frm1 = new MgBatch.frmDetail2();

						frm1.StartPosition = FormStartPosition.CenterParent;
						// The detail form copies the size of the voucher form reached through
						// voucherlib.frmVoucher and is centred on its parent.
						frm1.Width = (voucherlib.voucherlib.frmVoucher as voucher).Width;
						frm1.Height = (voucherlib.voucherlib.frmVoucher as voucher).Height;
						frm1.Show();
                        // Only an OK result changes Ctlo. Any other result leaves the table as it
                        // was and returns false.
                        if (frm1.DialogResult == DialogResult.OK)
                        {
                            // The filter is widened to every row of the voucher, and the test for
                            // other lines is then made in code inside the loop.
                            dataview1.RowFilter = "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "'";
                            // Any exception raised while deleting during the enumeration is
                            // swallowed, and the rebuild below still runs.
                            try
                            {
                                foreach (System.Data.DataRowView drvCt in dataview1)
                                {
                                    string stt_rec = Public.Get_String(drvCt["stt_rec"]);
                                    int ln_item = Public.Get_Int(drvCt["ln_item"]);

									CurrentLineNo = Public.Get_Int(voucherlib.voucherlib.drvPh["ln"]);
									if (stt_rec == voucherlib.voucherlib.curVoucherID && ln_item != CurrentLineNo)
										{
											drvCt.Delete();
										}
                                }
                            }
                            catch { }

							// New rows all get nxt 2. The short.MinValue start of ln is replaced
							// further down by a value taken from the current line.
							int nxt = 2;
							int ln = short.MinValue;
							CurrentLineNo =  Public.Get_Int(voucherlib.voucherlib.drvPh["ln"]);
							mDataViewBatch.RowFilter = "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "' and ln_item <> '" + CurrentLineNo + "'";
							// Select runs on the batch table itself and picks this voucher's batch
							// rows for all lines except the current one.
							DataRow[] ChiTiet = mDataViewBatch.Table.Select("stt_rec = '" + voucherlib.voucherlib.curVoucherID + "' and ln_item <> '" + CurrentLineNo + "'");
							// Numbering starts four past the current line and steps by four for
							// each added row, e.g. CurrentLineNo 3 gives ln 7, 11, 15.
							ln = CurrentLineNo + 4;
							foreach (System.Data.DataRow Row in ChiTiet)
							{
								System.Data.DataRow NewRow;
								// The voucher-level values ma_gd, ma_ct, so_ct, ngay_ct and ma_kh
								// come from drvPh, and ngay_nhap takes the voucher date. All other
								// values are copied from the batch row.
								NewRow = voucherlib.voucherlib.dsVoucher.Tables["Ctlo"].NewRow();
								NewRow["stt_rec"] = voucherlib.voucherlib.curVoucherID;
								NewRow["ln_item"] = Row["ln_item"];
								NewRow["ln"] = ln;
								NewRow["nxt"] = nxt;
								NewRow["ma_gd"] = voucherlib.voucherlib.drvPh["ma_gd"];
								NewRow["ma_ct"] = voucherlib.voucherlib.drvPh["ma_ct"];
								NewRow["so_ct"] = voucherlib.voucherlib.drvPh["so_ct"];
								NewRow["ngay_ct"] = voucherlib.voucherlib.drvPh["ngay_ct"];
								NewRow["ma_kho"] = Public.Get_String(Row["ma_kho"]);
								string ma_vt = Public.Get_String(Row["ma_vt"]);
								NewRow["ma_vt"] = ma_vt;
								string ma_lo = Public.Get_String(Row["ma_lo"]);
								NewRow["ma_lo"] = ma_lo;
								NewRow["dvt"] = Row["dvt"];
								NewRow["he_so"] = Row["he_so"];
								decimal so_luong = Public.Get_Decimal(Row["so_luong"]);
								NewRow["so_luong"] = so_luong;
								NewRow["gia_nt"] = Row["gia_nt"];
								NewRow["gia"] = Row["gia"];
								NewRow["tien_nt"]= Row["tien_nt"];
								NewRow["tien"] = Row["tien"];
								NewRow["ma_kh"] = voucherlib.voucherlib.drvPh["ma_kh"];
								NewRow["ngay_nhap"] = voucherlib.voucherlib.drvPh["ngay_ct"];
								NewRow["ngay_bdsd"] = Row["ngay_bdsd"];
								NewRow["ngay_hhsd"] = Row["ngay_hhsd"];
								NewRow["ngay_sx"] = Row["ngay_sx"];
								NewRow["ton13"] = Row["ton13"];
								string ma_vi_tri = Public.Get_String(Row["ma_vi_tri"]);
								NewRow["ma_vi_tri"] = ma_vi_tri;
								NewRow["ton14"] = Row["ton14"];
								NewRow["ton_lk"] = Row["ton_lk"];
								NewRow["ok_yn"] = Row["ok_yn"];
								NewRow["po_khsx"] = Row["po_khsx"];
								NewRow["dau_tuan"] = Row["dau_tuan"];
								// A row is kept only if it names an item, has a lot or a position,
								// and has a nonzero quantity. For example, a batch row with blank
								// ma_lo and ma_vi_tri is dropped, and a dropped row does not
								// advance ln.
								if (ma_vt != "" && ( ma_lo != "" || ma_vi_tri != "") && so_luong != 0)
								{
									voucherlib.voucherlib.dsVoucher.Tables["Ctlo"].Rows.Add(NewRow);
									ln += 4;
								}
							}
						}
						else return false;

						// Compute with the filter 1=1 sums t_opened over every item row.
						// MAX(ok_yn) is limited to this voucher's batch rows, so at least one of
						// them must be flagged.
						if (Public.Get_Int(ds.Tables["item"].Compute("SUM(t_opened)", "1=1")) == 0 && Public.Get_Int(ds.Tables["batch"].Compute("MAX(ok_yn)", "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "'")) != 0)
								return true;
						else
								return false;
				}

				/// <summary>
				/// Removes every Ctlo row of the current voucher whose ln_item equals pln_item, for
				/// example all the batch rows of one voucher line. As with DataRowView.Delete, rows
				/// added since the last AcceptChanges disappear at once, while loaded rows are only
				/// marked Deleted.
				/// </summary>
				public void DeleteBatchNo(int pln_item)
				{
						DataView dv = new DataView(voucherlib.voucherlib.dsVoucher.Tables["Ctlo"]);
						dv.RowFilter = "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "'";
						foreach (DataRowView drvCt in dv)
						{
								int ln_item = Public.Get_Int(drvCt["ln_item"]);
								string stt_rec = Public.Get_String(drvCt["stt_rec"]);
								// The stt_rec test matches the view filter, so only the ln_item
								// comparison narrows the rows here.
								if (ln_item == pln_item && stt_rec == voucherlib.voucherlib.curVoucherID)
								{
										drvCt.Delete();
								}
						}
				}

				/// <summary>
				/// Event handler that runs the frmDetail flow with v_mode true and ignores its
				/// boolean result.
				/// </summary>
				void ShowDetailBatch2(object sender, EventArgs e)
				{
						AddBatchNo2(true);
				}

				/// <summary>
				/// Follows the same steps as AddBatchNo but uses frmDetail. It may first add
				/// default rows with AddBatchAuto, rebuilds the rows of the other lines with nxt 1,
				/// and needs only a zero t_opened sum to return true.
				/// </summary>
				private bool AddBatchNo2(bool v_mode)
				{
						int ma_gd = Public.Get_Int(voucherlib.voucherlib.drvPh["ma_gd"]);
						// When ma_gd is 1, AddBatchAuto runs before the batch data is fetched.
						// AddBatchAuto itself returns at once in update mode.
						if (ma_gd == 1)
						{
								AddBatchAuto();
						}

						System.Data.DataView dvMaster = voucherlib.voucherlib.ListDataViews[1];
						DataTable dt = voucherlib.voucherlib.dsVoucher.Tables["Ctlo"];
						DataView dataview1 = new DataView(dt);
						CurrentLineNo = Public.Get_Int(voucherlib.voucherlib.drvPh["ln"]);
						// The filter keeps this voucher's Ctlo rows except those of the current
						// line, the same filter AddBatchNo uses.
						dataview1.RowFilter = "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "' AND ln_item <> '" + CurrentLineNo + "'";

						DataSet ds = MgBatch.MgBatch.GetItemBatch(voucherlib.voucherlib.Ma_Ct, dvMaster, dataview1, v_mode);
						// With no dataset there is nothing to show, and the method reports true
						// without opening the form.
						if (ds == null)
								return true;

						DataTable mTableItem = ds.Tables["item"];
						DataTable mTableBatch = ds.Tables["batch"];
						DataView mDataViewItem = new DataView(mTableItem);
						DataView mDataViewBatch = new DataView(mTableBatch);

						// frmDetail is also set up through static fields, so the assignments must
						// come before the constructor call.
						MgBatch.frmDetail.dv = mDataViewItem;
						MgBatch.frmDetail.dvCt = mDataViewBatch;
						MgBatch.frmDetail.gridid = "ItemLo";
						MgBatch.frmDetail.grididCt = "ItemLoCt";
						MgBatch.frmDetail.M_MODE = voucherlib.voucherlib.M_MODE;
						MgBatch.frmDetail frm1 = new MgBatch.frmDetail();

						frm1.StartPosition = FormStartPosition.CenterParent;
						frm1.Width = (voucherlib.voucherlib.frmVoucher as voucher).Width;
						frm1.Height = (voucherlib.voucherlib.frmVoucher as voucher).Height;
						frm1.Show();
                        // A result other than OK goes to the else branch below, which may refresh
                        // voucherlib.
                        if (frm1.DialogResult == DialogResult.OK)
                        {
                            // The view is widened to the whole voucher, and the line test is then
                            // made inside the loop, as in AddBatchNo.
                            dataview1.RowFilter = "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "'";
                            try
                            {
                                foreach (System.Data.DataRowView drvCt in dataview1)
                                {
                                    string stt_rec = Public.Get_String(drvCt["stt_rec"]);
                                    int ln_item = Public.Get_Int(drvCt["ln_item"]);

									CurrentLineNo = Public.Get_Int(voucherlib.voucherlib.drvPh["ln"]);
									if (stt_rec == voucherlib.voucherlib.curVoucherID && ln_item != CurrentLineNo)
										{
											drvCt.Delete();
										}
                                }
                            }
                            catch { }
                            // Unlike AddBatchNo, ln is not based on the current line. Added rows
                            // get -32768, -32764, -32760 and so on.
                            int nxt = 1;
                            int ln = short.MinValue;
							CurrentLineNo = Public.Get_Int(voucherlib.voucherlib.drvPh["ln"]);
							mDataViewBatch.RowFilter = "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "' and ln_item <> '" + CurrentLineNo + "'";
							// The batch rows of all other lines of this voucher are read straight
							// from the batch table with Select.
							DataRow[] ChiTiet = mDataViewBatch.Table.Select("stt_rec = '" + voucherlib.voucherlib.curVoucherID + "' and ln_item <> '" + CurrentLineNo + "'");
                            foreach (System.Data.DataRow Row in ChiTiet)
                            {
                                System.Data.DataRow NewRow;
                                NewRow = voucherlib.voucherlib.dsVoucher.Tables["Ctlo"].NewRow();
                                NewRow["stt_rec"] = voucherlib.voucherlib.curVoucherID;
                                NewRow["ln_item"] = Row["ln_item"];
                                NewRow["ln"] = ln;
                                NewRow["nxt"] = nxt;
                                NewRow["ma_gd"] = voucherlib.voucherlib.drvPh["ma_gd"];
                                // ma_ct comes from the form's strMa_ct field, whereas the other
                                // two rebuild loops take it from drvPh.
                                NewRow["ma_ct"] = strMa_ct;
                                NewRow["so_ct"] = voucherlib.voucherlib.drvPh["so_ct"];
                                NewRow["ngay_ct"] = voucherlib.voucherlib.drvPh["ngay_ct"];
                                NewRow["ma_kho"] = Public.Get_String(Row["ma_kho"]);
                                string ma_vt = Public.Get_String(Row["ma_vt"]);
                                NewRow["ma_vt"] = ma_vt;
                                string ma_lo = Public.Get_String(Row["ma_lo"]);
                                NewRow["ma_lo"] = ma_lo;
                                NewRow["dvt"] = Row["dvt"];
                                NewRow["he_so"] = Row["he_so"];
                                decimal so_luong = Public.Get_Decimal(Row["so_luong"]);
                                NewRow["so_luong"] = so_luong;
                                NewRow["gia_nt"] = Row["gia_nt"];
                                NewRow["gia"] = Row["gia"];
                                NewRow["tien_nt"] = Row["tien_nt"];
                                NewRow["tien"] = Row["tien"];
                                NewRow["ma_kh"] = voucherlib.voucherlib.drvPh["ma_kh"];
                                NewRow["ngay_nhap"] = voucherlib.voucherlib.drvPh["ngay_ct"];
                                NewRow["ngay_bdsd"] = Row["ngay_bdsd"];
                                NewRow["ngay_hhsd"] = Row["ngay_hhsd"];
                                NewRow["ngay_sx"] = Row["ngay_sx"];
                                // ton14, ton_lk and ok_yn are not copied in this loop, though the
                                // other two rebuild loops copy them.
                                NewRow["ton13"] = Row["ton13"];

								NewRow["po_khsx"] = Row["po_khsx"];
								NewRow["dau_tuan"] = Row["dau_tuan"];

								string ma_vi_tri = Public.Get_String(Row["ma_vi_tri"]);
                                NewRow["ma_vi_tri"] = ma_vi_tri;
								// The same keep rule as in AddBatchNo applies: an item, a lot or a
								// position, and a nonzero quantity. Skipped rows leave ln
								// unchanged.
								if (ma_vt != "" && (ma_lo != "" || ma_vi_tri != "") && so_luong != 0)
                                {
                                    voucherlib.voucherlib.dsVoucher.Tables["Ctlo"].Rows.Add(NewRow);
                                    ln += 4;
                                }
                            }
                        }
                        else
                        {
                            // Phieu NK truong hop huy
								if (voucherlib.voucherlib.M_MODE == 'U'){
                                // In update mode ('U'), a cancelled form makes voucherlib reload
                                // its data before the method returns false.
                                voucherlib.voucherlib.Refresh();
							}
                            return false;
                        }

						// No ok_yn check is made here: a zero t_opened total over all item rows is
						// enough for true.
						if (Public.Get_Int(ds.Tables["item"].Compute("SUM(t_opened)", "1=1")) == 0)
								return true;
						else
								return false;
				}

				/// <summary>
				/// Adds default rows without any form: one row in ListDataTables[2] for each line
				/// of ListDataViews[1] whose item has lo_yn 1 in dmvt and that has no row there
				/// yet. It does nothing when M_MODE is 'U'.
				/// </summary>
				public void AddBatchAuto()
				{
						if (voucherlib.voucherlib.M_MODE == 'U')
								return;

						int recCount = 0;
						int cntlo_yn = 0;
						foreach (System.Data.DataRowView Row in voucherlib.voucherlib.ListDataViews[1])
						{
								// One scalar query runs per line. Single quotes in ma_vt are
								// doubled so the value stays a single SQL string literal, e.g.
								// O'Neil becomes O''Neil.
								cntlo_yn = Public.Get_Int(Sql.SQLExecuteScalar(Public.cn, "SELECT lo_yn FROM dmvt WHERE ma_vt = '" + Public.Get_String(Row["ma_vt"]).Replace("'", "''") + "'"));
								// The count of rows already keyed to this line's ln lets the loop
								// skip lines that already have rows, so repeated calls add no
								// duplicates.
								recCount = Public.Get_Int(voucherlib.voucherlib.ListDataTables[2].Compute("count(stt_rec)", "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "' AND ln_item = " + Public.Get_Int(Row["ln"])));
								if (cntlo_yn != 1 || recCount != 0)
										continue;
								System.Data.DataRow NewRow = voucherlib.voucherlib.ListDataTables[2].NewRow();
								NewRow["stt_rec"] = voucherlib.voucherlib.curVoucherID;
								NewRow["ln_item"] = Public.Get_Int(Row["ln"]);
								// Every row added here has ln short.MinValue and nxt 1; the line
								// it belongs to is carried only in ln_item.
								NewRow["ln"] = short.MinValue;
								NewRow["nxt"] = 1;
								string ma_vt = Public.Get_String(Row["ma_vt"]);
								string dvt = Public.Get_String(Row["dvt"]);
								NewRow["ma_vt"] = ma_vt;
								NewRow["dvt"] = dvt;
								NewRow["he_so"] = Row["he_so"];
								NewRow["ma_kho"] = Row["ma_kho"];
								// ma_lo defaults to the voucher's so_ct. It is replaced below when
								// po_khsx or dau_tuan is filled.
								NewRow["ma_lo"] = Public.Get_String(voucherlib.voucherlib.drvPh["so_ct"]);
								NewRow["po_khsx"] = Row["po_khsx"];
								NewRow["dau_tuan"] = Row["dau_tuan"];

								if (Public.Get_String(Row["po_khsx"]) != "" || Public.Get_String(Row["dau_tuan"]) != "" )
								{
									// Both values are joined with a hyphen even if one is blank,
									// e.g. po_khsx P01 with an empty dau_tuan gives P01-.
									NewRow["ma_lo"] = Public.Get_String(Row["po_khsx"]) + "-" + Public.Get_String(Row["dau_tuan"]);
								}

								decimal so_luong = Public.Get_Decimal(Row["so_luong"]);
								NewRow["so_luong"] = so_luong;
								NewRow["ma_ct"] = voucherlib.voucherlib.Ma_Ct;
								NewRow["ma_gd"] = Public.Get_Int(voucherlib.voucherlib.drvPh["ma_gd"]);
								NewRow["ngay_ct"] = Public.Get_DateTime(voucherlib.voucherlib.drvPh["ngay_ct"]);
								NewRow["so_ct"] = Public.Get_String(voucherlib.voucherlib.drvPh["so_ct"]);
								NewRow["ma_kh"] = Public.Get_String(voucherlib.voucherlib.drvPh["ma_kh"]);
								NewRow["ten_kh"] = Public.Get_String(voucherlib.voucherlib.drvPh["ten_kh"]);
								NewRow["ma_nt"] = Public.Get_String(voucherlib.voucherlib.drvPh["ma_nt"]);
								NewRow["ty_gia"] = Public.Get_Decimal(voucherlib.voucherlib.drvPh["ty_gia"]);
								NewRow["ngay_nhap"] = Public.Get_DateTime(voucherlib.voucherlib.drvPh["ngay_ct"]);
								NewRow["lo_yn"] = 1;
								// Prices and amounts are taken as MAX over the ListDataTables[1]
								// rows with this voucher and this ln, so the aggregate yields a
								// single value for the line.
								NewRow["gia_nt"] = Public.Get_Decimal(voucherlib.voucherlib.ListDataTables[1].Compute("MAX(gia_nt)", "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "' and ln = " + Public.Get_Int(Row["ln"])));
								NewRow["gia"] = Public.Get_Decimal(voucherlib.voucherlib.ListDataTables[1].Compute("MAX(gia)", "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "' and ln = " + Public.Get_Int(Row["ln"])));
								NewRow["tien_nt"] = Public.Get_Decimal(voucherlib.voucherlib.ListDataTables[1].Compute("MAX(tien_nt)", "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "' and ln = " + Public.Get_Int(Row["ln"])));
								NewRow["tien"] = Public.Get_Decimal(voucherlib.voucherlib.ListDataTables[1].Compute("MAX(tien)", "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "' and ln = " + Public.Get_Int(Row["ln"])));
								// A line with zero quantity gets no row, so the count stays zero
								// and a later call will try that line again.
								if (so_luong != 0)
								{
										voucherlib.voucherlib.ListDataTables[2].Rows.Add(NewRow);
								}
						}
				}

				/// <summary>
				/// Adds one default row for the single item held in drvPh's ma_vtn, dvtn, he_son,
				/// ma_khon and so_luongn. It does nothing in update mode, when dmvt's lo_yn for
				/// that item is not 1, or when the row already exists.
				/// </summary>
				public void AddBatchAuto2()
				{
						if (voucherlib.voucherlib.M_MODE == 'U')
								return;
						int recCount = 0;
						int cntlo_yn = 0;
						cntlo_yn = Public.Get_Int(Sql.SQLExecuteScalar(Public.cn, "SELECT lo_yn FROM dmvt WHERE ma_vt = '" + Public.Get_String(voucherlib.voucherlib.drvPh["ma_vtn"]).Replace("'", "''") + "'"));
						// Existing rows are found by ln_item short.MinValue, e.g. the filter ends
						// in ln_item = -32768. That is the same key the new row gets below.
						recCount = Public.Get_Int(voucherlib.voucherlib.ListDataTables[2].Compute("count(stt_rec)", "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "' AND ln_item = " + short.MinValue));
						if (cntlo_yn != 1 || recCount != 0)
								return;
						System.Data.DataRow NewRow = voucherlib.voucherlib.ListDataTables[2].NewRow();
						NewRow["stt_rec"] = voucherlib.voucherlib.curVoucherID;
						NewRow["ln_item"] = short.MinValue;
						NewRow["ln"] = short.MinValue;
						NewRow["nxt"] = 1;
						string ma_vt = Public.Get_String(voucherlib.voucherlib.drvPh["ma_vtn"]);
						string dvt = Public.Get_String(voucherlib.voucherlib.drvPh["dvtn"]);
						NewRow["ma_vt"] = ma_vt;
						NewRow["dvt"] = dvt;
						NewRow["he_so"] = voucherlib.voucherlib.drvPh["he_son"];
						NewRow["ma_kho"] = voucherlib.voucherlib.drvPh["ma_khon"];
						// As in AddBatchAuto, ma_lo starts as the voucher's so_ct, but here it is
						// not replaced by po_khsx or dau_tuan.
						NewRow["ma_lo"] = Public.Get_String(voucherlib.voucherlib.drvPh["so_ct"]);
						decimal so_luong = Public.Get_Decimal(voucherlib.voucherlib.drvPh["so_luongn"]);
						NewRow["so_luong"] = so_luong;
						NewRow["ma_ct"] = voucherlib.voucherlib.Ma_Ct;
						NewRow["ma_gd"] = Public.Get_Int(voucherlib.voucherlib.drvPh["ma_gd"]);
						NewRow["ngay_ct"] = Public.Get_DateTime(voucherlib.voucherlib.drvPh["ngay_ct"]);
						NewRow["so_ct"] = Public.Get_String(voucherlib.voucherlib.drvPh["so_ct"]);
						NewRow["ma_kh"] = Public.Get_String(voucherlib.voucherlib.drvPh["ma_kh"]);
						NewRow["ten_kh"] = Public.Get_String(voucherlib.voucherlib.drvPh["ten_kh"]);
						NewRow["ma_nt"] = Public.Get_String(voucherlib.voucherlib.drvPh["ma_nt"]);
						NewRow["ty_gia"] = Public.Get_Decimal(voucherlib.voucherlib.drvPh["ty_gia"]);
						NewRow["ngay_nhap"] = Public.Get_DateTime(voucherlib.voucherlib.drvPh["ngay_ct"]);
						NewRow["lo_yn"] = 1;
						// Unit prices come from gia_vtn_nt and gia_vtn, and amounts from t_tien_nt
						// and t_tien, all on drvPh rather than on any voucher line.
						NewRow["gia_nt"] = Public.Get_Decimal(voucherlib.voucherlib.drvPh["gia_vtn_nt"]);
						NewRow["gia"] = Public.Get_Decimal(voucherlib.voucherlib.drvPh["gia_vtn"]);
						NewRow["tien_nt"] = Public.Get_Decimal(voucherlib.voucherlib.drvPh["t_tien_nt"]);
						NewRow["tien"] = Public.Get_Decimal(voucherlib.voucherlib.drvPh["t_tien"]);
						// A zero so_luongn adds nothing, and the method leaves ListDataTables[2]
						// unchanged.
						if (so_luong != 0)
						{
								voucherlib.voucherlib.ListDataTables[2].Rows.Add(NewRow);
						}
				}

				/// <summary>
				/// Event handler that runs AddBatchNo3 with v_mode true and ignores its result.
				/// </summary>
				void ShowDetailBatch3(object sender, EventArgs e)
				{
						AddBatchNo3(true);
				}

				/// <summary>
				/// Runs the frmDetail2 flow for the current line itself, passing the
				/// ListDataViews[0] table as the master view. It returns true under the same rule
				/// as AddBatchNo.
				/// </summary>
				private bool AddBatchNo3(bool v_mode)
				{
						// The renames give the n-suffixed columns the names of line columns,
						// ma_vtn to ma_vt and so on, so GetItemBatch can read this table as if it
						// held voucher lines.
						DataTable dtPh = voucherlib.voucherlib.ListDataViews[0].Table;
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
						DataView dvMaster = dtPh.DefaultView;
						// This filter is set on the table's DefaultView and stays in place after
						// the method returns.
						dvMaster.RowFilter = "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "'";

						DataTable dt = voucherlib.voucherlib.dsVoucher.Tables["Ctlo"];
						DataView dataview1 = new DataView(dt);
						CurrentLineNo = Public.Get_Int(voucherlib.voucherlib.drvPh["ln"]);
						// Here the filter keeps the current line's rows (ln_item equal to it), the
						// opposite of AddBatchNo and AddBatchNo2.
						dataview1.RowFilter = "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "' AND ln_item = '" + CurrentLineNo + "'";

						DataSet ds = MgBatch.MgBatch.GetItemBatch(voucherlib.voucherlib.Ma_Ct, dvMaster, dataview1, v_mode);

						// The original names are restored right after GetItemBatch and before the
						// null check, so the ds == null return also leaves the table with its own
						// column names.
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
						if (ds == null)
								return true;

						DataTable mTableItem = ds.Tables["item"];
						DataTable mTableBatch = ds.Tables["batch"];
						DataView mDataViewItem = new DataView(mTableItem);
						DataView mDataViewBatch = new DataView(mTableBatch);

						// The same static frmDetail2 fields as in AddBatchNo are overwritten here,
						// so whichever method ran last decides what a new frmDetail2 shows.
						MgBatch.frmDetail2.dv = mDataViewItem;
						MgBatch.frmDetail2.dvCt = mDataViewBatch;
						MgBatch.frmDetail2.gridid = "ItemLo";
						MgBatch.frmDetail2.grididCt = "ItemLoCt";
						MgBatch.frmDetail2.M_MODE = voucherlib.voucherlib.M_MODE;
						MgBatch.frmDetail2 frm1 = new MgBatch.frmDetail2();

						frm1.StartPosition = FormStartPosition.CenterParent;
						frm1.Width = (voucherlib.voucherlib.frmVoucher as voucher).Width;
						frm1.Height = (voucherlib.voucherlib.frmVoucher as voucher).Height;
						frm1.Show();
                        if (frm1.DialogResult == DialogResult.OK)
                        {
                            dataview1.RowFilter = "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "'";
                            try
                            {
                                foreach (System.Data.DataRowView drvCt in dataview1)
                                {
                                    string stt_rec = Public.Get_String(drvCt["stt_rec"]);
                                    int ln_item = Public.Get_Int(drvCt["ln_item"]);

									CurrentLineNo = Public.Get_Int(voucherlib.voucherlib.drvPh["ln"]);
									// Only the current line's rows are deleted, and the loop below
									// re-adds rows from the batch rows of that same line.
									if (stt_rec == voucherlib.voucherlib.curVoucherID && ln_item == CurrentLineNo)
									{
											drvCt.Delete();
									}
                                }
                            }
                            catch { }
                            // Rows get nxt 2 as in AddBatchNo, but ln starts at -32768 and steps
                            // by 4 for each added row.
                            int nxt = 2;
                            int ln = short.MinValue;
							CurrentLineNo = Public.Get_Int(voucherlib.voucherlib.drvPh["ln"]);
							mDataViewBatch.RowFilter = "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "' and ln_item = '" + CurrentLineNo + "'";
							// Select on the batch table picks this voucher's batch rows whose
							// ln_item equals the current line.
							DataRow[] ChiTiet = mDataViewBatch.Table.Select("stt_rec = '" + voucherlib.voucherlib.curVoucherID + "' and ln_item = '" + CurrentLineNo + "'");
                            foreach (System.Data.DataRow Row in ChiTiet)
                            {
                                System.Data.DataRow NewRow;
                                NewRow = voucherlib.voucherlib.dsVoucher.Tables["Ctlo"].NewRow();
                                NewRow["stt_rec"] = voucherlib.voucherlib.curVoucherID;
                                NewRow["ln_item"] = Row["ln_item"];
                                NewRow["ln"] = ln;
                                NewRow["nxt"] = nxt;
                                NewRow["ma_gd"] = voucherlib.voucherlib.drvPh["ma_gd"];
                                NewRow["ma_ct"] = voucherlib.voucherlib.drvPh["ma_ct"];
                                NewRow["so_ct"] = voucherlib.voucherlib.drvPh["so_ct"];
                                NewRow["ngay_ct"] = voucherlib.voucherlib.drvPh["ngay_ct"];
                                NewRow["ma_kho"] = Public.Get_String(Row["ma_kho"]);
                                string ma_vt = Public.Get_String(Row["ma_vt"]);
                                NewRow["ma_vt"] = ma_vt;
                                string ma_lo = Public.Get_String(Row["ma_lo"]);
                                NewRow["ma_lo"] = ma_lo;
                                NewRow["dvt"] = Row["dvt"];
                                NewRow["he_so"] = Row["he_so"];
                                decimal so_luong = Public.Get_Decimal(Row["so_luong"]);
                                NewRow["so_luong"] = so_luong;
                                NewRow["gia_nt"] = Row["gia_nt"];
                                NewRow["gia"] = Row["gia"];
                                NewRow["tien_nt"] = Row["tien_nt"];
                                NewRow["tien"] = Row["tien"];
                                NewRow["ma_kh"] = voucherlib.voucherlib.drvPh["ma_kh"];
                                NewRow["ngay_nhap"] = voucherlib.voucherlib.drvPh["ngay_ct"];
                                NewRow["ngay_bdsd"] = Row["ngay_bdsd"];
                                NewRow["ngay_hhsd"] = Row["ngay_hhsd"];
                                NewRow["ngay_sx"] = Row["ngay_sx"];
                                NewRow["ton13"] = Row["ton13"];
                                string ma_vi_tri = Public.Get_String(Row["ma_vi_tri"]);
                                NewRow["ma_vi_tri"] = ma_vi_tri;
								NewRow["ton14"] = Row["ton14"];
								NewRow["ton_lk"] = Row["ton_lk"];
								NewRow["ok_yn"] = Row["ok_yn"];
								NewRow["po_khsx"] = Row["po_khsx"];
								NewRow["dau_tuan"] = Row["dau_tuan"];
								// A row needs an item, a lot or a position, and a nonzero quantity
								// to be added. Rejected rows do not use up an ln value.
								if (ma_vt != "" && ( ma_lo != "" || ma_vi_tri != "") && so_luong != 0)
								{
                                     voucherlib.voucherlib.dsVoucher.Tables["Ctlo"].Rows.Add(NewRow);
                                     ln += 4;
                                }
                            }
                        }
                        else return false;

                        // The test matches AddBatchNo: all item rows must have t_opened summing to
                        // zero, and a batch row of this voucher must have a nonzero ok_yn.
                        if (Public.Get_Int(ds.Tables["item"].Compute("SUM(t_opened)", "1=1")) == 0 && Public.Get_Int(ds.Tables["batch"].Compute("MAX(ok_yn)", "stt_rec = '" + voucherlib.voucherlib.curVoucherID + "'")) != 0)
                            return true;
                        else
                            return false;
                    }

                    /// <summary>
                    /// Event handler that passes v_mode true to AddBatchNo4 and discards its
                    /// result.
                    /// </summary>
                    void ShowDetailBatch4(object sender, EventArgs e)
                    {
                        AddBatchNo4(true);
                    }
                }
        }
