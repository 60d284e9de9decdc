/*
 * Loads one kind of voucher into a single DataSet and saves it back. The master table ph88 is
 * loaded together with its detail table ct88 and three child tables: Ctserial, Ctlo and Ctvitri.
 * Every read builds the master query from the inherited PhWhere, PhOrder, PhGroup and First
 * values, then repeats that filter as an stt_rec subquery, so each child table only fetches rows
 * that belong to the selected masters. ReadData_old loads lookup tables and copies their names
 * into added columns, while ReadData has the data tier join those fields. SaveData writes each
 * changed table through its own tier, adds up AffectedRecords, and then calls PostIE.Post. The
 * static helpers run SQL directly on Public.cn.
 */
using System;
using System.Data;
using FA.Global;

namespace FA.Business
{
    /// <summary>
    /// ReadData builds its queries from the inherited PhWhere, PhOrder, PhGroup, CtOrder, CtGroup
    /// and First members, so a caller sets those before reading. Failures are reported through
    /// Exception and AffectedRecords instead of being thrown.
    /// </summary>
    public class Inctpxe : BusinessTier
    {
        public Inctpxe()
        {
        }

        /// <summary>
        /// Builds nine tables: master, details, the dmtk, dmkh, dmvt and dmmagd lookups, and the
        /// three child tables. It links them with relations and then fills display columns from
        /// parent rows. On any exception it returns whatever dataset was built so far, with
        /// Exception set.
        /// </summary>
        public System.Data.DataSet ReadData_old()
        {
            System.Data.DataSet dataset = new System.Data.DataSet("Inctpxe");
            System.Data.DataRelation ctRelation, dmtk_ct, vt_ct, vt_phRelation, gd_phRelation;
            System.Data.DataTable dtMaster;
            Data.DataTier phTier;
            System.Data.DataTable dtDetails;
            Data.DataTier ctTier;
            System.Data.DataTable dtdmTk;
            Data.DataTier dmtkTier;
            System.Data.DataTable dtdmMaVt;
            Data.DataTier dmmvtTier;
            System.Data.DataTable dtdmMaKh;
            Data.DataTier dmmakhTier;
            System.Data.DataTable dtdmMaGd;
            Data.DataTier tktchckTier;

            System.Data.DataTable dtSerialDetails, dtLoDetails, vitriDetails;
            Data.DataTier ctSerialTier, loTier, vitriTier;

            try
            {

                // Exception is cleared first so that an error left over from an earlier call is
                // not reported for this one, since callers inspect Exception rather than catching.
                this.Exception = null;

                phTier = new Data.Table("ph88");
                phTier.Group = this.PhGroup;
                phTier.Order = this.PhOrder;
                phTier.Where = this.PhWhere;
                // First caps the number of master rows. The branches below add a LIMIT clause only
                // when First >= 0, so a negative value reads every matching row.
                phTier.First = this.First;

                dtMaster = phTier.ReadData();

                // The relations added later use stt_rec as the parent key, which must be unique.
                // This primary key also lets master rows be found by stt_rec.
                dtMaster.PrimaryKey = new DataColumn[] { dtMaster.Columns["Stt_Rec"] };

                ctTier = new Data.Table("ct88");
                ctTier.Group = this.CtGroup;
                ctTier.Order = this.CtOrder;

                // The detail subquery repeats the master filter and order, so that with LIMIT it
                // selects the same vouchers. For example, First = 10 yields "... ORDER BY
                // <PhOrder> LIMIT 10", and only the lines of those ten masters are loaded.
                if (phTier.First >= 0)
                {
                    // The chained assignment also stores the subquery in this.CtWhere, which the
                    // item filter further down reuses inside its own subquery.
                    ctTier.Where = this.CtWhere = " stt_rec IN (SELECT stt_rec from ph88 where " + this.PhWhere + " ORDER BY " + phTier.Order + " LIMIT " + phTier.First + ")";
                }
                else
                {
                    ctTier.Where = this.CtWhere = " stt_rec IN (SELECT stt_rec from ph88 where " + this.PhWhere + " ORDER BY " + phTier.Order + ")";
                }


                dtDetails = ctTier.ReadData();
                // Stt_Rec plus Ln identifies one line of a voucher, so duplicate line numbers
                // within a voucher would break this key.
                dtDetails.PrimaryKey = new DataColumn[] { dtDetails.Columns["Stt_Rec"], dtDetails.Columns["Ln"] };

                dmtkTier = new Data.Table("dmtk");

                // dmtk has no Where and is read whole, because detail ma_nx values are matched
                // against its tk column.
                dtdmTk = dmtkTier.ReadData();
                dtdmTk.PrimaryKey = new DataColumn[] { dtdmTk.Columns["tk"] };

                dmmakhTier = new Data.Table("dmkh");

                // Customers are limited to the ma_kh values of the selected masters, using the
                // same LIMIT rule as the details.
                if (phTier.First >= 0)
                {
                    dmmakhTier.Where = " ma_kh IN (SELECT ma_kh FROM ph88 WHERE " + this.PhWhere + " ORDER BY " + phTier.Order + " LIMIT " + phTier.First + ")";
                }
                else
                {
                    dmmakhTier.Where = " ma_kh IN (SELECT ma_kh FROM ph88 WHERE " + this.PhWhere + " ORDER BY " + phTier.Order + ")";
                }

                dtdmMaKh = dmmakhTier.ReadData();
                dtdmMaKh.PrimaryKey = new DataColumn[] { dtdmMaKh.Columns["ma_kh"] };

                dmmvtTier = new Data.Table("dmvt");

                // Items are wanted from two places: the ma_vt of detail lines and the ma_vtn of
                // masters. Joining both subqueries with OR fetches them in one read.
                string wh1 = " ma_vt IN (SELECT ma_vt FROM ct88 WHERE " + this.CtWhere + ")";
                string wh2 = " ma_vt IN (SELECT ma_vtn FROM ph88 WHERE " + this.PhWhere + ")";
                dmmvtTier.Where = "(" + wh2 + " or " + wh1 + ")";

                dtdmMaVt = dmmvtTier.ReadData();
                dtdmMaVt.PrimaryKey = new DataColumn[] { dtdmMaVt.Columns["ma_vt"] };

                // This lookup is read over Public.syscn rather than the tier's default connection.
                // It is filtered to the voucher code held in voucherlib.voucherlib.Ma_Ct.
                tktchckTier = new Data.Table("dmmagd");
                tktchckTier.Where = "ma_ct = '" + voucherlib.voucherlib.Ma_Ct + "'";
                tktchckTier.Connection = Public.syscn;

                dtdmMaGd = tktchckTier.ReadData();
                dtdmMaGd.PrimaryKey = new DataColumn[] { dtdmMaGd.Columns["ma_gd"] };

                ctSerialTier = new Data.Table("Ctserial");
                if (phTier.First >= 0)
                {
                    ctSerialTier.Where = " stt_rec IN ( SELECT stt_rec FROM ph88 WHERE " + this.PhWhere + " ORDER BY " + phTier.Order + " LIMIT " + phTier.First + ")";
                }
                else
                {
                    ctSerialTier.Where = " stt_rec IN ( SELECT stt_rec FROM ph88 WHERE " + this.PhWhere + " ORDER BY " + phTier.Order + ")";
                }

                dtSerialDetails = ctSerialTier.ReadData();
                // The three child tables share a key of Stt_Rec, Ln_Item and Ln, so one voucher
                // can hold many rows, told apart by the last two columns.
                dtSerialDetails.PrimaryKey = new DataColumn[] { dtSerialDetails.Columns["Stt_Rec"], dtSerialDetails.Columns["Ln_Item"], dtSerialDetails.Columns["Ln"] };

                loTier = new Data.Table("Ctlo");
                if (phTier.First >= 0)
                {
                    loTier.Where = " stt_rec IN ( SELECT stt_rec FROM ph88 WHERE " + this.PhWhere + " ORDER BY " + phTier.Order + " LIMIT " + phTier.First + ")";
                }
                else
                {
                    loTier.Where = "stt_rec IN ( SELECT stt_rec FROM ph88 WHERE " + this.PhWhere + " ORDER BY " + phTier.Order + ")";
                }

                dtLoDetails = loTier.ReadData();
                dtLoDetails.PrimaryKey = new DataColumn[] { dtLoDetails.Columns["Stt_Rec"], dtLoDetails.Columns["Ln_Item"], dtLoDetails.Columns["Ln"] };

                vitriTier = new Data.Table("Ctvitri");
                if (phTier.First >= 0)
                {
                    vitriTier.Where = " stt_rec IN ( SELECT stt_rec FROM ph88 WHERE " + this.PhWhere + " ORDER BY " + phTier.Order + " LIMIT " + phTier.First + ")";
                }
                else
                {
                    vitriTier.Where = "stt_rec IN ( SELECT stt_rec FROM ph88 WHERE " + this.PhWhere + " ORDER BY " + phTier.Order + ")";
                }

                vitriDetails = vitriTier.ReadData();
                vitriDetails.PrimaryKey = new DataColumn[] { vitriDetails.Columns["Stt_Rec"], vitriDetails.Columns["Ln_Item"], vitriDetails.Columns["Ln"] };


                // All tables are added before any relation, because a DataRelation can only be
                // added to a DataSet that already contains both of its tables.
                dataset.Tables.Add(dtDetails);
                dataset.Tables.Add(dtMaster);
                dataset.Tables.Add(dtdmMaVt);
                dataset.Tables.Add(dtdmTk);
                dataset.Tables.Add(dtdmMaKh);
                dataset.Tables.Add(dtdmMaGd);
                dataset.Tables.Add(dtSerialDetails);
                dataset.Tables.Add(dtLoDetails);
                dataset.Tables.Add(vitriDetails);

                // The stt_rec relations keep the default constraints, so every detail or child
                // stt_rec must exist in the master. The same subquery filter guarantees this. The
                // lookup relations pass false, so a code missing from a lookup table does not make
                // Relations.Add throw.
                ctRelation = new DataRelation("Ph_Ct", dtMaster.Columns["stt_rec"], dtDetails.Columns["stt_rec"]);
                // Despite the variable name, this relation links customers (dtdmMaKh.ma_kh) to the
                // master's ma_kh.
                dmtk_ct = new DataRelation("ma_kh", dtdmMaKh.Columns["ma_kh"], dtMaster.Columns["ma_kh"], false);
                DataRelation nxRelation = new DataRelation("ma_nx", dtdmTk.Columns["tk"], dtDetails.Columns["ma_nx"], false);
                vt_ct = new DataRelation("vt_i", dtdmMaVt.Columns["ma_vt"], dtDetails.Columns["ma_vt"], false);
                vt_phRelation = new DataRelation("vt_in", dtdmMaVt.Columns["ma_vt"], dtMaster.Columns["ma_vtn"], false);
                gd_phRelation = new DataRelation("ma_gd", dtdmMaGd.Columns["ma_gd"], dtMaster.Columns["ma_gd"], false);
                DataRelation psserial = new DataRelation("Ph_Serial", dtMaster.Columns["stt_rec"], dtSerialDetails.Columns["stt_rec"]);
                DataRelation phlo = new DataRelation("Ph_Lo", dtMaster.Columns["stt_rec"], dtLoDetails.Columns["stt_rec"]);
                DataRelation phvitri = new DataRelation("Ph_Vitri", dtMaster.Columns["stt_rec"], vitriDetails.Columns["stt_rec"]);


                dataset.Relations.Add(ctRelation);
                dataset.Relations.Add(dmtk_ct);
                dataset.Relations.Add(nxRelation);
                dataset.Relations.Add(vt_ct);
                dataset.Relations.Add(vt_phRelation);
                dataset.Relations.Add(gd_phRelation);
                dataset.Relations.Add(psserial);
                dataset.Relations.Add(phlo);
                dataset.Relations.Add(phvitri);


                #region thêm creatcolumns

                // These columns do not exist in ct88 as read. They are added here and filled from
                // the item row of each line.
                dtDetails.Columns.Add("ten_vt", typeof(string));
                dtDetails.Columns.Add("gia_ton", typeof(int));
                dtDetails.Columns.Add("sua_tk_vt", typeof(bool));
                dtDetails.Columns.Add("weight", typeof(double));
                dtDetails.Columns.Add("volume", typeof(double));
                dtDetails.Columns.Add("lo_yn", typeof(bool));

                foreach (DataRow drDetails in dtDetails.Rows)
                {

                    // GetParentRow returns null when no item matches. Indexing it then throws, and
                    // the catch fills defaults: empty ten_vt, gia_ton 1, weight and volume 0, and
                    // both flags false.
                    try
                    {

                        drDetails["ten_vt"] = drDetails.GetParentRow(vt_ct)["ten_vt"];
                        drDetails["gia_ton"] = drDetails.GetParentRow(vt_ct)["gia_ton"];
                        drDetails["weight"] = drDetails.GetParentRow(vt_ct)["weight"];
                        drDetails["volume"] = drDetails.GetParentRow(vt_ct)["volume"];
                        drDetails["lo_yn"] = drDetails.GetParentRow(vt_ct)["lo_yn"];
                        drDetails["sua_tk_vt"] = drDetails.GetParentRow(vt_ct)["sua_tk_vt"];
                    }
                    catch
                    {
                        drDetails["ten_vt"] = "";
                        drDetails["gia_ton"] = 1;
                        drDetails["weight"] = 0;
                        drDetails["volume"] = 0;
                        drDetails["lo_yn"] = false;
                        drDetails["sua_tk_vt"] = false;
                    }
                }

                dtMaster.Columns.Add("ten_kh", typeof(string));
                dtMaster.Columns.Add("ten_vtn", typeof(string));

                foreach (DataRow drMaster in dtMaster.Rows)
                {
                    try
                    {
                        // dia_chi is not added here, so it must already be a ph88 column. Any
                        // failure blanks both dia_chi and ten_vtn, even when the customer lookup
                        // succeeded. ten_kh keeps whatever was assigned, or DBNull if nothing was.
                        drMaster["ten_kh"] = drMaster.GetParentRow(dmtk_ct)["ten_kh"];
                        drMaster["dia_chi"] = drMaster.GetParentRow(dmtk_ct)["dia_chi"];
                        drMaster["ten_vtn"] = drMaster.GetParentRow(vt_phRelation)["ten_vt"];
                    }
                    catch
                    {
                        drMaster["dia_chi"] = "";
                        drMaster["ten_vtn"] = "";
                    }
                }

                // ten_gd is filled in its own loop, so a missing transaction code does not disturb
                // the customer and item fields set above.
                dtMaster.Columns.Add("ten_gd", typeof(string));

                foreach (DataRow drMaster in dtMaster.Rows)
                {
                    try
                    {
                        drMaster["ten_gd"] = drMaster.GetParentRow(gd_phRelation)["ten_gd"];
                    }
                    catch
                    {
                        drMaster["ten_gd"] = "";
                    }
                }
                #endregion

                // Only the master tier's count is reported, so detail and child rows are not
                // included.
                this.AffectedRecords = phTier.AffectedRecords;
                // Accepting changes here keeps the columns filled above from showing as pending
                // edits. Otherwise SaveData would see HasChanges and write them.
                dataset.AcceptChanges();
                return dataset;
            }
            catch (Exception ex)
            {
                // The dataset returned here may hold only some of the tables, so callers must test
                // Exception before using it.
                this.Exception = ex;
                this.AffectedRecords = 0;
                return dataset;
            }
            finally
            {
                // Clearing these locals does not affect the returned dataset, which still
                // references the tables.
                ctTier = null; dtDetails = null; phTier = null; dtMaster = null; dtDetails = null; dtdmMaVt = null; dmmvtTier = null; dtdmTk = null; dmtkTier = null;
                dtdmMaKh = null; dmmakhTier = null;
            }

        }

        /// <summary>
        /// Reads the same master, detail and child rows as ReadData_old, but the lookup fields
        /// arrive as columns joined by the data tier. The result therefore holds only five tables
        /// and the four stt_rec relations.
        /// </summary>
        public override System.Data.DataSet ReadData()
        {
            System.Data.DataSet ds = new System.Data.DataSet("Inctpxe");
            System.Data.DataRelation ctRelation;
            System.Data.DataTable dtMaster;
            Data.DataTier phTier;
            System.Data.DataTable dtDetails;
            Data.DataTier ctTier;

            System.Data.DataTable dtSerialDetails, dtLoDetails, vitriDetails;
            Data.DataTier ctSerialTier, loTier, vitriTier;

            try
            {


                this.Exception = null;

                phTier = new Data.Table("ph88");
                phTier.Group = this.PhGroup;
                phTier.Order = this.PhOrder;
                phTier.Where = this.PhWhere;
                phTier.First = this.First;
                // Read all table dmkh, and dmvt as a related table
                phTier.SetDataRelation("ten_kh, dia_chi", "ten_kh, dia_chi", "dmkh", "ma_kh", "dmkh", "ma_kh", "Ph88");
                // The pairs ten_vt/ten_vtn and ma_vt/ma_vtn mirror ReadData_old, where the item's
                // ten_vt was copied into the master's ten_vtn through ma_vtn.
                phTier.SetDataRelation("ten_vt", "ten_vtn", "dmvt", "ma_vt", "dmvt", "ma_vtn", "Ph88");

                // Read all table dmmagd related table
                phTier.SetDataRelation("ten_gd", "ten_gd", "dmmagd", "ma_gd, ma_ct", "dmmagd", "ma_gd, ma_ct", "Ph88", "ma_ct = '" + voucherlib.voucherlib.Ma_Ct + "'", null, true);

                dtMaster = phTier.ReadData();

                dtMaster.PrimaryKey = new DataColumn[] { dtMaster.Columns["Stt_Rec"] };

                ctTier = new Data.Table("ct88");
                ctTier.Group = this.CtGroup;
                ctTier.Order = this.CtOrder;
                // This uses the same LIMIT rule as the master read, and again keeps this.CtWhere
                // equal to the detail filter.
                if (phTier.First >= 0)
                {
                    ctTier.Where = this.CtWhere = " stt_rec IN (SELECT stt_rec from ph88 where " + this.PhWhere + " ORDER BY " + phTier.Order + " LIMIT " + phTier.First + ")";
                }
                else
                {
                    ctTier.Where = this.CtWhere = " stt_rec IN (SELECT stt_rec from ph88 where " + this.PhWhere + " ORDER BY " + phTier.Order + ")";
                }

                // Detail lines receive the item fields that ReadData_old copied by hand, plus
                // ten_kho from dmkho, which the older method never loaded.
                ctTier.SetDataRelation("ten_vt, gia_ton, sua_tk_vt, weight, volume, lo_yn", "ten_vt, gia_ton, sua_tk_vt, weight, volume, lo_yn", "dmvt", "ma_vt", "dmvt", "ma_vt", "Ct88");
                ctTier.SetDataRelation("ten_kho", "ten_kho", "dmkho", "ma_kho", "dmkho", "ma_kho", "Ct88");

                dtDetails = ctTier.ReadData();
                dtDetails.PrimaryKey = new DataColumn[] { dtDetails.Columns["Stt_Rec"], dtDetails.Columns["Ln"] };

                ctSerialTier = new Data.Table("Ctserial");
                if (phTier.First >= 0)
                {
                    ctSerialTier.Where = " stt_rec IN ( SELECT stt_rec FROM ph88 WHERE " + this.PhWhere + " ORDER BY " + phTier.Order + " LIMIT " + phTier.First + ")";
                }
                else
                {
                    ctSerialTier.Where = " stt_rec IN ( SELECT stt_rec FROM ph88 WHERE " + this.PhWhere + " ORDER BY " + phTier.Order + ")";
                }

                dtSerialDetails = ctSerialTier.ReadData();
                dtSerialDetails.PrimaryKey = new DataColumn[] { dtSerialDetails.Columns["Stt_Rec"], dtSerialDetails.Columns["Ln_Item"], dtSerialDetails.Columns["Ln"] };

                loTier = new Data.Table("Ctlo");
                if (phTier.First >= 0)
                {
                    loTier.Where = " stt_rec IN ( SELECT stt_rec FROM ph88 WHERE " + this.PhWhere + " ORDER BY " + phTier.Order + " LIMIT " + phTier.First + ")";
                }
                else
                {
                    loTier.Where = "stt_rec IN ( SELECT stt_rec FROM ph88 WHERE " + this.PhWhere + " ORDER BY " + phTier.Order + ")";
                }

                dtLoDetails = loTier.ReadData();
                dtLoDetails.PrimaryKey = new DataColumn[] { dtLoDetails.Columns["Stt_Rec"], dtLoDetails.Columns["Ln_Item"], dtLoDetails.Columns["Ln"] };

                vitriTier = new Data.Table("Ctvitri");
                if (phTier.First >= 0)
                {
                    vitriTier.Where = " stt_rec IN ( SELECT stt_rec FROM ph88 WHERE " + this.PhWhere + " ORDER BY " + phTier.Order + " LIMIT " + phTier.First + ")";
                }
                else
                {
                    vitriTier.Where = "stt_rec IN ( SELECT stt_rec FROM ph88 WHERE " + this.PhWhere + " ORDER BY " + phTier.Order + ")";
                }

                vitriDetails = vitriTier.ReadData();
                vitriDetails.PrimaryKey = new DataColumn[] { vitriDetails.Columns["Stt_Rec"], vitriDetails.Columns["Ln_Item"], vitriDetails.Columns["Ln"] };


                // The lookup data now lives in columns of these tables, so no separate lookup
                // tables or lookup relations are added.
                ds.Tables.Add(dtDetails);
                ds.Tables.Add(dtMaster);
                ds.Tables.Add(dtSerialDetails);
                ds.Tables.Add(dtLoDetails);
                ds.Tables.Add(vitriDetails);

                // These relations keep their constraints, so a child row whose stt_rec has no
                // master would make Relations.Add throw.
                ctRelation = new DataRelation("Ph_Ct", dtMaster.Columns["stt_rec"], dtDetails.Columns["stt_rec"]);
                DataRelation psserial = new DataRelation("Ph_Serial", dtMaster.Columns["stt_rec"], dtSerialDetails.Columns["stt_rec"]);
                DataRelation phlo = new DataRelation("Ph_Lo", dtMaster.Columns["stt_rec"], dtLoDetails.Columns["stt_rec"]);
                DataRelation phvitri = new DataRelation("Ph_Vitri", dtMaster.Columns["stt_rec"], vitriDetails.Columns["stt_rec"]);



                ds.Relations.Add(ctRelation);
                ds.Relations.Add(psserial);
                ds.Relations.Add(phlo);
                ds.Relations.Add(phvitri);

                this.AffectedRecords = phTier.AffectedRecords;
                // As in ReadData_old, accepting changes leaves the loaded dataset with nothing
                // pending, so only later user edits reach SaveData.
                ds.AcceptChanges();
                return ds;
            }
            catch (Exception ex)
            {
                this.Exception = ex;
                this.AffectedRecords = 0;
                return ds;
            }
            finally
            {
                ctTier = null; dtDetails = null; phTier = null; dtMaster = null; dtDetails = null;
            }
        }

        /// <summary>
        /// Writes the pending rows of the five tables through their own tiers, accepts them in the
        /// caller's dataset, and posts the voucher. It returns nothing, and errors are reported
        /// only through Exception.
        /// </summary>
        public override void SaveData(System.Data.DataSet dsDataSet)
        {
            System.Data.DataTable dtPh;
            Data.DataTier phTier;
            System.Data.DataTable dtCt;
            Data.DataTier ctTier;

            try
            {
                this.Exception = null;
                // A null dataset, or one without changes, is left untouched. Exception stays null
                // and AffectedRecords keeps its previous value.
                if ((dsDataSet != null) && dsDataSet.HasChanges())
                {
                    // GetChanges returns null when a table has no pending rows, and each tier
                    // below is only asked to save a non-null change set.
                    dtPh = dsDataSet.Tables["ph88"].GetChanges();
                    dtCt = dsDataSet.Tables["ct88"].GetChanges();
                    DataTable dtCtSerial = dsDataSet.Tables["Ctserial"].GetChanges();
                    Data.DataTier ctSerialTier;
                    DataTable dtLo = dsDataSet.Tables["Ctlo"].GetChanges();
                    Data.DataTier loTier;
                    DataTable dtvitri = dsDataSet.Tables["Ctvitri"].GetChanges();

                    if ((dtCt != null) || (dtPh != null) || dtCtSerial != null || dtLo != null || dtvitri != null)
                    {
                        ctTier = new Data.Table("ct88");
                        phTier = new Data.Table("ph88");
                        ctSerialTier = new Data.Table("Ctserial");
                        loTier = new Data.Table("Ctlo");
                        Data.DataTier vitriTier = new Data.Table("Ctvitri");

                        // The master is written before its details, then serial, lot and position
                        // rows. All five saves run before any Exception is inspected, so a failure
                        // in one table does not stop later tables from being written.
                        if (dtPh != null) phTier.SaveData(dtPh);
                        if (dtCt != null) ctTier.SaveData(dtCt);
                        if (dtCtSerial != null) ctSerialTier.SaveData(dtCtSerial);
                        if (dtLo != null) loTier.SaveData(dtLo);
                        if (dtvitri != null) vitriTier.SaveData(dtvitri);

                        // Each tier's error resets AffectedRecords to 0 and is rethrown into the
                        // outer catch. AcceptChanges runs only for tables checked before the
                        // failing one, so the rest keep their pending rows.
                        if (ctTier.Exception != null)
                        {
                            this.AffectedRecords = 0;
                            throw ctTier.Exception;
                        }
                        else
                        {
                            // The detail count is assigned rather than added, which restarts the
                            // total. For example, 3 detail rows, 1 master, 2 serial rows and no
                            // lot or position rows give 6.
                            this.AffectedRecords = ctTier.AffectedRecords;
                            dsDataSet.Tables["ct88"].AcceptChanges();
                            if (phTier.Exception != null)
                            {
                                this.AffectedRecords = 0;
                                throw phTier.Exception;
                            }
                            else
                            {
                                this.AffectedRecords += phTier.AffectedRecords;
                                dsDataSet.Tables["ph88"].AcceptChanges();
                            }
                        }
                        // save serial table
                        if (ctSerialTier.Exception != null)
                        {
                            this.AffectedRecords = 0;
                            throw ctSerialTier.Exception;
                        }
                        else
                        {
                            this.AffectedRecords += ctSerialTier.AffectedRecords;
                            dsDataSet.Tables["Ctserial"].AcceptChanges();
                        }
                        // save lo
                        if (loTier.Exception != null)
                        {
                            this.AffectedRecords = 0;
                            throw loTier.Exception;
                        }
                        else
                        {
                            this.AffectedRecords += loTier.AffectedRecords;
                            dsDataSet.Tables["Ctlo"].AcceptChanges();
                        }
                        // save vitri
                        if (vitriTier.Exception != null)
                        {
                            this.AffectedRecords = 0;
                            throw vitriTier.Exception;
                        }
                        else
                        {
                            this.AffectedRecords += vitriTier.AffectedRecords;
                            dsDataSet.Tables["Ctvitri"].AcceptChanges();
                        }
                        // The voucher is posted once every table has saved; a change of its
                        // details alone posts it by their stt_rec.
                        Data.PostIE.Post(dtPh ?? dtCt ?? dtLo ?? dtCtSerial ?? dtvitri);
                    }
                }
            }
            catch (Exception ex)
            {
                // When one of the tiers raised the error, AffectedRecords is already 0. Any other
                // exception, such as a missing table name, leaves it as it was.
                this.Exception = ex;
            }
            finally
            {
                dtPh = null; phTier = null; dtCt = null; ctTier = null;
            }
        }

        #region static methods
        /// <summary>
        /// Hàm kiểm tra việc chuyển vào có được không dựa trên số lượng đã chuyển và số lượng yêu cầu.
        /// </summary>
        public static int PostISDetailsCheck(DataRowView drv)
        {
            // Values are read from the row through the Public converters and passed as arguments
            // to a database function.
            string stt_rec = Public.Get_String(drv["stt_rec"]);
            int ln = Public.Get_Int(drv["ln"]);
            decimal so_luong = Public.Get_Decimal(drv["so_luong"]);
            string stt_rec_pd1 = Public.Get_String(drv["stt_rec_pd1"]);
            int ln_tp_pd1 = Public.Get_Int(drv["ln_tp_pd1"]);
            // Text arguments go inside quotes with each single quote doubled, so stt_rec A'1
            // becomes 'A''1'. The numeric arguments are formatted directly into the statement.
            string stStr = "select PostISDetailsCheck('{0}', {1}, {2}, '{3}', {4})";
            string str = string.Format(stStr, (stt_rec ?? "").Replace("'", "''"), ln, so_luong, (stt_rec_pd1 ?? "").Replace("'", "''"), ln_tp_pd1);
            // The integer comes straight from the PostISDetailsCheck database function, which
            // decides what each value means.
            int result = Public.Get_Int(Sql.SQLExecuteScalar(Public.cn, str));
            return result;

        }

        /// <summary>
        /// Hàm lấy những component từ lệnh sản xuất đá duyệt.
        /// Các component có số lượng chuyển xuất > 0.
        /// </summary>
        public static System.Data.DataView GetProductionOrderComponent(string stt_rec, string ma_dvcs, string ma_kh, DateTime ngay_ct)
        {
            System.Data.DataView dv;
            // Selects ph87 vouchers whose status is in the list '3' and whose date is on or before
            // ngay_ct. The date is formatted through Public.Convert_to_en_US before it is
            // embedded.
            String str1 = string.Format("select stt_rec from ph87 where inlist(status, '3') and ngay_ct <= '{0}'", Public.Convert_to_en_US(ngay_ct));
            // Limits components to warehouses belonging to the unit ma_dvcs.
            String str2 = string.Format("select ma_kho from dmkho where ma_dvcs = '{0}'", (ma_dvcs ?? "").Replace("'", "''"));
            String stStr = "select 0 as tag, ct87.stt_rec, ct87.ln, ct87.ngay_ct, ct87.so_ct, ct87.ma_vt, ct87.dvt, ct87.ma_kho, ";
            stStr += " ct87.so_luong_yeu_cau as so_luong, ct87.so_luong0_yeu_cau as so_luong0, ct87.he_so, ct87.ma_vv,";
            // Quantities already placed on this voucher's own ct88 lines are subtracted from the
            // transferred totals, so that while editing they count as still available. For
            // example, 10 requested and 7 transferred, of which 3 are on this voucher, shows 4
            // transferred.
            stStr += " ct87.so_luong_da_chuyen - COALESCE(ct88.so_luong, 0) as so_luong_da_chuyen, ";
            stStr += " ct87.so_luong0_da_chuyen - COALESCE(ct88.so_luong0, 0) as so_luong0_da_chuyen, ";
            stStr += " COALESCE(dmvt.ten_vt, '') as ten_vt, COALESCE(dmvt.ten_vt2, '') as ten_vt2, COALESCE(dmvt.weight, 0) as weight, COALESCE(dmvt.volume, 0) as volume, ";
            stStr += " COALESCE(dmvt.tk_vt, '') as tk_vt";
            stStr += " from  ct87 left join dmvt on (ct87.ma_vt = dmvt.ma_vt) ";
            // Only ct88 rows of the voucher being edited are joined, and they are linked by
            // stt_rec_pd1 and ln_tp_pd1. For a new voucher nothing matches, and COALESCE turns the
            // missing quantities into 0.
            stStr += string.Format(" left join (select * from ct88 where stt_rec = '{0}') ct88 on (ct88.stt_rec_pd1 = ct87.stt_rec and ct88.ln_tp_pd1 = ct87.ln)", (stt_rec ?? "").Replace("'", "''"));
            stStr += string.Format(" where ct87.stt_rec in ({0})", str1);
            stStr += string.Format("   and ct87.ma_kho in ({0})", str2);
            // The row from the earlier example gives 10 - 7 + 3 = 6 and is kept. A component whose
            // remainder is exactly 0 is dropped, while negative remainders still pass.
            stStr += "   and ct87.so_luong_yeu_cau - ct87.so_luong_da_chuyen + COALESCE(ct88.so_luong, 0) <> 0";
            System.Data.DataSet ds = new System.Data.DataSet();
            Sql.SQLRetrieve(Public.cn, stStr, "ct87", ref ds);
            // The rows are loaded into a table named ct87 inside a new DataSet, and the view wraps
            // that table.
            dv = new System.Data.DataView(ds.Tables["ct87"]);
            // Sorting is applied to the view, so the underlying table keeps the order returned by
            // the query.
            dv.Sort = "ngay_ct, so_ct";
            return dv;
        }

        #endregion static methods

    }
}

namespace FA.Data {
    /// <summary>
    /// A DataTier subclass whose shown use is the static Post method. It constructs no data
    /// adapter.
    /// </summary>
    public class PostIE : FA.Data.DataTier
    {
        #region constructor

        /// <summary>
        /// The table name is simply handed to the DataTier base constructor.
        /// </summary>
        public PostIE(string tablename) : base(tablename) { }

        #endregion constructor

        #region properties

        /// <summary>
        /// Left empty, so no data adapter is built for a PostIE instance.
        /// </summary>
        protected override void ConstructDataAdapter() { }

        #endregion properties

        #region methods

        /// <summary>
        /// Runs postie once per row of the given table, in row order. The table must not be null,
        /// because its Rows are read directly.
        /// </summary>
        public static void Post(System.Data.DataTable dtPh)
        {
            string stt_rec = "";

            foreach (System.Data.DataRow drPh in dtPh.Rows)
            {
                // A deleted row throws if its current values are read, so its stt_rec is taken
                // from the Original version. Every changed row triggers its own call, so three
                // edited lines of one voucher post that stt_rec three times.
                stt_rec = System.Convert.ToString(drPh["stt_rec", drPh.RowState == System.Data.DataRowState.Deleted ? System.Data.DataRowVersion.Original : System.Data.DataRowVersion.Default]);
                Sql.SQLExecute(Public.cn, string.Format("SELECT postie('{0}')", (stt_rec ?? "").Replace("'", "''")));
            }
        }
        #endregion methods

    }

}
