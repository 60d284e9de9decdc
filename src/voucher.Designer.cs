using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.C1List;
using C1.Win.C1Input;


namespace voucher
{
    public partial class voucher : FA.Form.Control.FAForm
    {

        /// <summary>
        /// Lays out the voucher form; all settings are inside BeginInit/EndInit so properties apply
        /// together.
        /// </summary>
        void InitializeComponent()
        {
            C1.Win.C1List.Style style1 = new C1.Win.C1List.Style();
            C1.Win.C1List.Style style2 = new C1.Win.C1List.Style();
            C1.Win.C1List.Style style3 = new C1.Win.C1List.Style();
            C1.Win.C1List.Style style4 = new C1.Win.C1List.Style();
            C1.Win.C1List.Style style5 = new C1.Win.C1List.Style();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(voucher));
            FA.Form.Control.FAList faList1 = new FA.Form.Control.FAList();
            C1.Win.C1List.Style style6 = new C1.Win.C1List.Style();
            FA.Form.Control.FAList faList2 = new FA.Form.Control.FAList();
            C1.Win.C1List.Style style7 = new C1.Win.C1List.Style();
            C1.Win.C1List.Style style8 = new C1.Win.C1List.Style();
            C1.Win.C1List.Style style9 = new C1.Win.C1List.Style();
            C1.Win.C1List.Style style10 = new C1.Win.C1List.Style();
            C1.Win.C1List.Style style11 = new C1.Win.C1List.Style();
            C1.Win.C1List.Style style12 = new C1.Win.C1List.Style();
            C1.Win.C1List.Style style13 = new C1.Win.C1List.Style();
            FA.Form.Control.FAList faList3 = new FA.Form.Control.FAList();
            C1.Win.C1List.Style style14 = new C1.Win.C1List.Style();
            FA.Form.Control.FAList faList4 = new FA.Form.Control.FAList();
            C1.Win.C1List.Style style15 = new C1.Win.C1List.Style();
            C1.Win.C1List.Style style16 = new C1.Win.C1List.Style();
            this.cboAction = new FA.Form.Control.FACombo();
            this.faLabel6 = new FA.Form.Control.FALabel();
            this.txtStatus = new FA.Form.Control.FACombo();
            this.faLabel5 = new FA.Form.Control.FALabel();
            this.txtTy_Gia = new FA.Form.Control.FANumericTyGia();
            this.txtMa_Nt = new FA.Form.Control.FATextBox();
            this.faLabel4 = new FA.Form.Control.FALabel();
            this.txtNgay_Ct = new FA.Form.Control.FADateTime();
            this.faLabel3 = new FA.Form.Control.FALabel();
            this.txtNgay_Lct = new FA.Form.Control.FADateTime();
            this.faLabel2 = new FA.Form.Control.FALabel();
            this.txtSo_Ct = new FA.Form.Control.FATextBoxPadL();
            this.faLabel1 = new FA.Form.Control.FALabel();
            this.tabCt = new FA.Form.Control.FATabControl();
            this.tabPageCt = new System.Windows.Forms.TabPage();
            this.faLabel7 = new FA.Form.Control.FALabel();
            this.faLabel8 = new FA.Form.Control.FALabel();
            this.faLabel9 = new FA.Form.Control.FALabel();
            this.txtMa_Kh = new FA.Form.Control.FATextBox();
            this.txtOng_Ba = new FA.Form.Control.FATextBox();
            this.txtDien_giai = new FA.Form.Control.FATextBox();
            this.txtTen_Kh = new FA.Form.Control.FALabel();
            this.txtT_Tien = new FA.Form.Control.FANumericTien();
            this.txtT_Tien_Nt = new FA.Form.Control.FANumericTienNt();
            this.txtT_So_Luong = new FA.Form.Control.FANumericSoLuong();
            this.faLabel12 = new FA.Form.Control.FALabel();
            this.txtMa_khon = new FA.Form.Control.FATextBox();
            this.faLabel13 = new FA.Form.Control.FALabel();
            this.faLabel14 = new FA.Form.Control.FALabel();
            this.txtSo_luongn = new FA.Form.Control.FANumericSoLuong();
            this.lblMa_vt = new FA.Form.Control.FALabel();
            this.txtMa_vtn = new FA.Form.Control.FATextBox();
            this.faLabel16 = new FA.Form.Control.FALabel();
            this.txtDvtn = new FA.Form.Control.FATextBox();
            this.txtGia_vtn_nt = new FA.Form.Control.FANumericGiaNt();
            this.faLabel17 = new FA.Form.Control.FALabel();
            this.faLabel18 = new FA.Form.Control.FALabel();
            this.txtTk_vtn = new FA.Form.Control.FATextBox();
            this.txtTen_vtn = new FA.Form.Control.FATextBox();
            this.faLabel10 = new FA.Form.Control.FALabel();
            this.txtMa_nx = new FA.Form.Control.FATextBox();
            this.lblTen_vt = new FA.Form.Control.FALabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.faLabel15 = new FA.Form.Control.FALabel();
            this.faLabel22 = new FA.Form.Control.FALabel();
            this.faLabel21 = new FA.Form.Control.FALabel();
            this.txtton13 = new FA.Form.Control.FANumericSoLuong();
            this.txtdau_tuan = new FA.Form.Control.FATextBox();
            this.txtpo_khsx = new FA.Form.Control.FATextBox();
            this.faLabel11 = new FA.Form.Control.FALabel();
            this.txtTen_gd = new FA.Form.Control.FALabel();
            this.txtMa_Gd = new FA.Form.Control.FANumeric();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblDvcd = new FA.Form.Control.FALabel();
            this.txtMa_dvcs = new FA.Form.Control.FATextBox();
            this.faLabel20 = new FA.Form.Control.FALabel();
            this.txtSo_ct_rew = new FA.Form.Control.FATextBoxPadL();
            this.lblSo_ct_rew = new FA.Form.Control.FALabel();
            this.faLabel19 = new FA.Form.Control.FALabel();
            this.txtT_cp = new FA.Form.Control.FANumericTien();
            this.txtT_cp_nt = new FA.Form.Control.FANumericTienNt();
            this.lblMa_kieu = new FA.Form.Control.FALabel();
            this.txtMa_kieu = new FA.Form.Control.FATextBox();
            this.txtHa_kho_yn = new FA.Form.Control.FACheckBox();
            this.txtSo_ct_hkg = new FA.Form.Control.FATextBoxPadL();
            this.lblSo_ct_hkg = new FA.Form.Control.FALabel();
            ((System.ComponentModel.ISupportInitialize)(this.cboAction)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTy_Gia)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMa_Nt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNgay_Ct)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNgay_Lct)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSo_Ct)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel1)).BeginInit();
            this.tabCt.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMa_Kh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOng_Ba)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDien_giai)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTen_Kh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtT_Tien)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtT_Tien_Nt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtT_So_Luong)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMa_khon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel14)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSo_luongn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblMa_vt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMa_vtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDvtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtGia_vtn_nt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel17)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel18)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTk_vtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTen_vtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMa_nx)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblTen_vt)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel15)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel22)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel21)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtton13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtdau_tuan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtpo_khsx)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTen_gd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMa_Gd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblDvcd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMa_dvcs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel20)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSo_ct_rew)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSo_ct_rew)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel19)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtT_cp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtT_cp_nt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblMa_kieu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMa_kieu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSo_ct_hkg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSo_ct_hkg)).BeginInit();
            this.SuspendLayout();
            // 
            // cboAction
            // 
            this.cboAction.AddItemSeparator = ';';
            this.cboAction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboAction.Caption = "";
            this.cboAction.CaptionHeight = 17;
            this.cboAction.CaptionStyle = style1;
            this.cboAction.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.cboAction.ColumnFooterHeight = 17;
            this.cboAction.ColumnCaptionHeight = 17;
            this.cboAction.ContentHeight = 15;
            this.cboAction.DeadAreaBackColor = System.Drawing.Color.Empty;
            this.cboAction.EditorBackColor = System.Drawing.SystemColors.Window;
            this.cboAction.EditorFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboAction.EditorForeColor = System.Drawing.SystemColors.WindowText;
            this.cboAction.EditorHeight = 15;
            this.cboAction.EvenRowStyle = style2;
            this.cboAction.FooterStyle = style3;
            this.cboAction.HeadingStyle = style4;
            this.cboAction.HighLightRowStyle = style5;
            this.cboAction.Images.Add(((System.Drawing.Image)(resources.GetObject("cboAction.Images"))));
            this.cboAction.ItemHeight = 15;
            this.cboAction.ItemsString = null;
            faList1.Display = "Sử dụng";
            faList1.Value = "1";
            this.cboAction.List = new FA.Form.Control.FAList[] {
        faList1};
            this.cboAction.Location = new System.Drawing.Point(762, 168);
            this.cboAction.MatchEntryTimeout = ((long)(2000));
            this.cboAction.MaxDropDownItems = ((short)(5));
            this.cboAction.MaxLength = 32767;
            this.cboAction.MouseCursor = System.Windows.Forms.Cursors.Default;
            this.cboAction.Name = "cboAction";
            this.cboAction.OddRowStyle = style6;
            this.cboAction.OldValue = null;
            this.cboAction.RowDivider.Color = System.Drawing.Color.DarkGray;
            this.cboAction.RowDivider.Style = C1.Win.C1List.LineStyleEnum.None;
            this.cboAction.RowSubDividerColor = System.Drawing.Color.DarkGray;
            faList2.Display = "Sử dụng";
            faList2.Value = "1";
            this.cboAction.select = faList2;
            this.cboAction.SelectedStyle = style7;
            this.cboAction.Size = new System.Drawing.Size(138, 21);
            this.cboAction.Style = style8;
            this.cboAction.TabIndex = 16;
            this.cboAction.TabStop = false;
            this.cboAction.Text = "faCombo2";
            this.cboAction.PropBag = resources.GetString("cboAction.PropBag");
            // 
            // faLabel6
            // 
            this.faLabel6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.faLabel6.AutoSize = true;
            this.faLabel6.Location = new System.Drawing.Point(681, 172);
            this.faLabel6.Name = "faLabel6";
            this.faLabel6.Size = new System.Drawing.Size(48, 13);
            this.faLabel6.TabIndex = 10;
            this.faLabel6.Tag = "#LS033#";
            this.faLabel6.Value = "Xu ly";
            // 
            // txtStatus
            // 
            this.txtStatus.AddItemSeparator = ';';
            this.txtStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtStatus.Caption = "";
            this.txtStatus.CaptionHeight = 17;
            this.txtStatus.CaptionStyle = style9;
            this.txtStatus.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtStatus.ColumnFooterHeight = 17;
            this.txtStatus.ColumnCaptionHeight = 17;
            this.txtStatus.ContentHeight = 15;
            this.txtStatus.DeadAreaBackColor = System.Drawing.Color.Empty;
            this.txtStatus.Enabled = false;
            this.txtStatus.EditorBackColor = System.Drawing.SystemColors.Window;
            this.txtStatus.EditorFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtStatus.EditorForeColor = System.Drawing.SystemColors.WindowText;
            this.txtStatus.EditorHeight = 15;
            this.txtStatus.EvenRowStyle = style10;
            this.txtStatus.FooterStyle = style11;
            this.txtStatus.HeadingStyle = style12;
            this.txtStatus.HighLightRowStyle = style13;
            this.txtStatus.Images.Add(((System.Drawing.Image)(resources.GetObject("txtStatus.Images"))));
            this.txtStatus.ItemHeight = 15;
            this.txtStatus.ItemsString = null;
            faList3.Display = "Sử dụng";
            faList3.Value = "1";
            this.txtStatus.List = new FA.Form.Control.FAList[] {
        faList3};
            this.txtStatus.Location = new System.Drawing.Point(762, 144);
            this.txtStatus.MatchEntryTimeout = ((long)(2000));
            this.txtStatus.MaxDropDownItems = ((short)(5));
            this.txtStatus.MaxLength = 32767;
            this.txtStatus.MouseCursor = System.Windows.Forms.Cursors.Default;
            this.txtStatus.Name = "txtStatus";
            this.txtStatus.OddRowStyle = style14;
            this.txtStatus.OldValue = null;
            this.txtStatus.RowDivider.Color = System.Drawing.Color.DarkGray;
            this.txtStatus.RowDivider.Style = C1.Win.C1List.LineStyleEnum.None;
            this.txtStatus.RowSubDividerColor = System.Drawing.Color.DarkGray;
            faList4.Display = "Sử dụng";
            faList4.Value = "1";
            this.txtStatus.select = faList4;
            this.txtStatus.SelectedStyle = style15;
            this.txtStatus.Size = new System.Drawing.Size(138, 21);
            this.txtStatus.Style = style16;
            this.txtStatus.TabIndex = 15;
            this.txtStatus.Text = "faCombo1";
            this.txtStatus.PropBag = resources.GetString("txtStatus.PropBag");
            // 
            // faLabel5
            // 
            this.faLabel5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.faLabel5.AutoSize = true;
            this.faLabel5.Location = new System.Drawing.Point(681, 148);
            this.faLabel5.Name = "faLabel5";
            this.faLabel5.Size = new System.Drawing.Size(48, 13);
            this.faLabel5.TabIndex = 8;
            this.faLabel5.Tag = "#LS011#";
            this.faLabel5.Value = "Trang thai";
            // 
            // txtTy_Gia
            // 
            this.txtTy_Gia.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTy_Gia.FormatType = C1.Win.C1Input.FormatTypeEnum.NumericNormal;
            this.txtTy_Gia.Location = new System.Drawing.Point(797, 121);
            this.txtTy_Gia.Name = "txtTy_Gia";
            this.txtTy_Gia.OldValue = null;
            this.txtTy_Gia.Size = new System.Drawing.Size(103, 20);
            this.txtTy_Gia.TabIndex = 14;
            this.txtTy_Gia.Tag = "#NB#";
            this.txtTy_Gia.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTy_Gia.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            // 
            // txtMa_Nt
            // 
            this.txtMa_Nt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMa_Nt.AttachInGrid = false;
            this.txtMa_Nt.BorderColor = System.Drawing.Color.Gray;
            this.txtMa_Nt.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtMa_Nt.Items = null;
            this.txtMa_Nt.Location = new System.Drawing.Point(762, 121);
            this.txtMa_Nt.MaxLength = 0;
            this.txtMa_Nt.Name = "txtMa_Nt";
            this.txtMa_Nt.OldValue = null;
            this.txtMa_Nt.PostValidation.Validation = C1.Win.C1Input.PostValidationTypeEnum.LooseMatchEditText;
            this.txtMa_Nt.PreValidation.Inherit = ((C1.Win.C1Input.PreValidationInheritFlags)(((C1.Win.C1Input.PreValidationInheritFlags.PreValidationType | C1.Win.C1Input.PreValidationInheritFlags.Required) 
            | C1.Win.C1Input.PreValidationInheritFlags.EditMask)));
            this.txtMa_Nt.PreValidation.Validation = C1.Win.C1Input.PreValidationTypeEnum.AllText;
            this.txtMa_Nt.Size = new System.Drawing.Size(32, 20);
            this.txtMa_Nt.TabIndex = 13;
            this.txtMa_Nt.Tag = "#NB#";
            // 
            // faLabel4
            // 
            this.faLabel4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.faLabel4.AutoSize = true;
            this.faLabel4.Location = new System.Drawing.Point(681, 125);
            this.faLabel4.Name = "faLabel4";
            this.faLabel4.Size = new System.Drawing.Size(48, 13);
            this.faLabel4.TabIndex = 7;
            this.faLabel4.Tag = "#L=009#";
            this.faLabel4.Value = "Ty gia";
            // 
            // txtNgay_Ct
            // 
            this.txtNgay_Ct.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtNgay_Ct.AttachInGrid = false;
            this.txtNgay_Ct.EmptyAsNull = true;
            this.txtNgay_Ct.FormatType = C1.Win.C1Input.FormatTypeEnum.ShortDateLongTime;
            this.txtNgay_Ct.Location = new System.Drawing.Point(797, 98);
            this.txtNgay_Ct.Name = "txtNgay_Ct";
            this.txtNgay_Ct.OldValue = null;
            this.txtNgay_Ct.Size = new System.Drawing.Size(103, 20);
            this.txtNgay_Ct.TabIndex = 12;
            this.txtNgay_Ct.Tag = "#NB#";
            this.txtNgay_Ct.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.DropDown;
            // 
            // faLabel3
            // 
            this.faLabel3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.faLabel3.AutoSize = true;
            this.faLabel3.Location = new System.Drawing.Point(681, 102);
            this.faLabel3.Name = "faLabel3";
            this.faLabel3.Size = new System.Drawing.Size(48, 13);
            this.faLabel3.TabIndex = 5;
            this.faLabel3.Tag = "#L=008#";
            this.faLabel3.Value = "Ngay hach toan";
            // 
            // txtNgay_Lct
            // 
            this.txtNgay_Lct.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtNgay_Lct.AttachInGrid = false;
            this.txtNgay_Lct.EmptyAsNull = true;
            this.txtNgay_Lct.FormatType = C1.Win.C1Input.FormatTypeEnum.ShortDateLongTime;
            this.txtNgay_Lct.Location = new System.Drawing.Point(797, 75);
            this.txtNgay_Lct.Name = "txtNgay_Lct";
            this.txtNgay_Lct.OldValue = null;
            this.txtNgay_Lct.Size = new System.Drawing.Size(103, 20);
            this.txtNgay_Lct.TabIndex = 11;
            this.txtNgay_Lct.Tag = "#NB#";
            this.txtNgay_Lct.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.DropDown;
            // 
            // faLabel2
            // 
            this.faLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.faLabel2.AutoSize = true;
            this.faLabel2.Location = new System.Drawing.Point(681, 79);
            this.faLabel2.Name = "faLabel2";
            this.faLabel2.Size = new System.Drawing.Size(48, 13);
            this.faLabel2.TabIndex = 3;
            this.faLabel2.Tag = "#L=007#";
            this.faLabel2.Value = "Ngay lap chung tu";
            // 
            // txtSo_Ct
            // 
            this.txtSo_Ct.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSo_Ct.AttachInGrid = false;
            this.txtSo_Ct.BorderColor = System.Drawing.Color.Gray;
            this.txtSo_Ct.Items = null;
            this.txtSo_Ct.Location = new System.Drawing.Point(797, 52);
            this.txtSo_Ct.MaxLength = 0;
            this.txtSo_Ct.Name = "txtSo_Ct";
            this.txtSo_Ct.OldValue = null;
            this.txtSo_Ct.PostValidation.Validation = C1.Win.C1Input.PostValidationTypeEnum.LooseMatchEditText;
            this.txtSo_Ct.PreValidation.Inherit = ((C1.Win.C1Input.PreValidationInheritFlags)(((C1.Win.C1Input.PreValidationInheritFlags.PreValidationType | C1.Win.C1Input.PreValidationInheritFlags.Required) 
            | C1.Win.C1Input.PreValidationInheritFlags.EditMask)));
            this.txtSo_Ct.PreValidation.Validation = C1.Win.C1Input.PreValidationTypeEnum.AllText;
            this.txtSo_Ct.Size = new System.Drawing.Size(103, 20);
            this.txtSo_Ct.TabIndex = 10;
            this.txtSo_Ct.Tag = "#NB#";
            this.txtSo_Ct.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSo_Ct.TrimStart = true;
            // 
            // faLabel1
            // 
            this.faLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.faLabel1.AutoSize = true;
            this.faLabel1.Location = new System.Drawing.Point(681, 56);
            this.faLabel1.Name = "faLabel1";
            this.faLabel1.Size = new System.Drawing.Size(48, 13);
            this.faLabel1.TabIndex = 1;
            this.faLabel1.Tag = "#L=006#";
            this.faLabel1.Value = "So chung tu";
            // 
            // tabCt
            // 
            this.tabCt.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabCt.Controls.Add(this.tabPageCt);
            this.tabCt.Location = new System.Drawing.Point(0, 252);
            this.tabCt.Name = "tabCt";
            this.tabCt.SelectedIndex = 0;
            this.tabCt.Size = new System.Drawing.Size(908, 244);
            this.tabCt.TabIndex = 25;
            // 
            // tabPageCt
            // 
            this.tabPageCt.Location = new System.Drawing.Point(4, 22);
            this.tabPageCt.Name = "tabPageCt";
            this.tabPageCt.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageCt.Size = new System.Drawing.Size(900, 218);
            this.tabPageCt.TabIndex = 0;
            this.tabPageCt.Tag = "#L=016#";
            this.tabPageCt.Text = "Chi tiet";
            this.tabPageCt.UseVisualStyleBackColor = true;
            // 
            // faLabel7
            // 
            this.faLabel7.AutoSize = true;
            this.faLabel7.Location = new System.Drawing.Point(10, 56);
            this.faLabel7.Name = "faLabel7";
            this.faLabel7.Size = new System.Drawing.Size(48, 13);
            this.faLabel7.TabIndex = 11;
            this.faLabel7.Tag = "#L=002#";
            this.faLabel7.Value = "Ma Kh";
            // 
            // faLabel8
            // 
            this.faLabel8.AutoSize = true;
            this.faLabel8.Location = new System.Drawing.Point(10, 79);
            this.faLabel8.Name = "faLabel8";
            this.faLabel8.Size = new System.Drawing.Size(48, 13);
            this.faLabel8.TabIndex = 12;
            this.faLabel8.Tag = null;
            this.faLabel8.Value = "Người tạo";
            // 
            // faLabel9
            // 
            this.faLabel9.AutoSize = true;
            this.faLabel9.Location = new System.Drawing.Point(10, 102);
            this.faLabel9.Name = "faLabel9";
            this.faLabel9.Size = new System.Drawing.Size(48, 13);
            this.faLabel9.TabIndex = 13;
            this.faLabel9.Tag = "#L=004#";
            this.faLabel9.Value = "Dien giai";
            // 
            // txtMa_Kh
            // 
            this.txtMa_Kh.AttachInGrid = false;
            this.txtMa_Kh.BorderColor = System.Drawing.Color.Gray;
            this.txtMa_Kh.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtMa_Kh.Items = null;
            this.txtMa_Kh.Location = new System.Drawing.Point(124, 52);
            this.txtMa_Kh.MaxLength = 0;
            this.txtMa_Kh.Name = "txtMa_Kh";
            this.txtMa_Kh.OldValue = null;
            this.txtMa_Kh.PostValidation.Validation = C1.Win.C1Input.PostValidationTypeEnum.LooseMatchEditText;
            this.txtMa_Kh.PreValidation.Inherit = ((C1.Win.C1Input.PreValidationInheritFlags)(((C1.Win.C1Input.PreValidationInheritFlags.PreValidationType | C1.Win.C1Input.PreValidationInheritFlags.Required) 
            | C1.Win.C1Input.PreValidationInheritFlags.EditMask)));
            this.txtMa_Kh.PreValidation.Validation = C1.Win.C1Input.PreValidationTypeEnum.AllText;
            this.txtMa_Kh.Size = new System.Drawing.Size(121, 20);
            this.txtMa_Kh.TabIndex = 1;
            this.txtMa_Kh.Tag = "#NB#";
            this.txtMa_Kh.Validated += new System.EventHandler(this.txtMa_Kh_Validated);
            // 
            // txtOng_Ba
            // 
            this.txtOng_Ba.AttachInGrid = false;
            this.txtOng_Ba.BorderColor = System.Drawing.Color.Gray;
            this.txtOng_Ba.Items = null;
            this.txtOng_Ba.Location = new System.Drawing.Point(124, 75);
            this.txtOng_Ba.MaxLength = 0;
            this.txtOng_Ba.Name = "txtOng_Ba";
            this.txtOng_Ba.OldValue = null;
            this.txtOng_Ba.PostValidation.Validation = C1.Win.C1Input.PostValidationTypeEnum.LooseMatchEditText;
            this.txtOng_Ba.PreValidation.Inherit = ((C1.Win.C1Input.PreValidationInheritFlags)(((C1.Win.C1Input.PreValidationInheritFlags.PreValidationType | C1.Win.C1Input.PreValidationInheritFlags.Required) 
            | C1.Win.C1Input.PreValidationInheritFlags.EditMask)));
            this.txtOng_Ba.PreValidation.Validation = C1.Win.C1Input.PreValidationTypeEnum.AllText;
            this.txtOng_Ba.Size = new System.Drawing.Size(120, 20);
            this.txtOng_Ba.TabIndex = 2;
            this.txtOng_Ba.Tag = null;
            // 
            // txtDien_giai
            // 
            this.txtDien_giai.AcceptsEscape = false;
            this.txtDien_giai.AttachInGrid = false;
            this.txtDien_giai.BorderColor = System.Drawing.Color.Gray;
            this.txtDien_giai.Items = null;
            this.txtDien_giai.Location = new System.Drawing.Point(124, 98);
            this.txtDien_giai.MaxLength = 0;
            this.txtDien_giai.Name = "txtDien_giai";
            this.txtDien_giai.OldValue = null;
            this.txtDien_giai.PostValidation.Validation = C1.Win.C1Input.PostValidationTypeEnum.LooseMatchEditText;
            this.txtDien_giai.PreValidation.Inherit = ((C1.Win.C1Input.PreValidationInheritFlags)(((C1.Win.C1Input.PreValidationInheritFlags.PreValidationType | C1.Win.C1Input.PreValidationInheritFlags.Required) 
            | C1.Win.C1Input.PreValidationInheritFlags.EditMask)));
            this.txtDien_giai.PreValidation.Validation = C1.Win.C1Input.PreValidationTypeEnum.AllText;
            this.txtDien_giai.Size = new System.Drawing.Size(359, 20);
            this.txtDien_giai.TabIndex = 3;
            this.txtDien_giai.Tag = null;
            // 
            // txtTen_Kh
            // 
            this.txtTen_Kh.AutoSize = true;
            this.txtTen_Kh.Location = new System.Drawing.Point(251, 56);
            this.txtTen_Kh.Name = "txtTen_Kh";
            this.txtTen_Kh.Size = new System.Drawing.Size(56, 13);
            this.txtTen_Kh.TabIndex = 21;
            this.txtTen_Kh.Tag = null;
            this.txtTen_Kh.Value = "Ten Khach";
            // 
            // txtT_Tien
            // 
            this.txtT_Tien.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtT_Tien.Enabled = false;
            this.txtT_Tien.FormatType = C1.Win.C1Input.FormatTypeEnum.NumericNormal;
            this.txtT_Tien.Location = new System.Drawing.Point(816, 502);
            this.txtT_Tien.Name = "txtT_Tien";
            this.txtT_Tien.OldValue = null;
            this.txtT_Tien.Size = new System.Drawing.Size(84, 20);
            this.txtT_Tien.TabIndex = 28;
            this.txtT_Tien.Tag = null;
            this.txtT_Tien.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtT_Tien.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            // 
            // txtT_Tien_Nt
            // 
            this.txtT_Tien_Nt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtT_Tien_Nt.Enabled = false;
            this.txtT_Tien_Nt.FormatType = C1.Win.C1Input.FormatTypeEnum.NumericNormal;
            this.txtT_Tien_Nt.Location = new System.Drawing.Point(729, 502);
            this.txtT_Tien_Nt.Name = "txtT_Tien_Nt";
            this.txtT_Tien_Nt.OldValue = null;
            this.txtT_Tien_Nt.Size = new System.Drawing.Size(84, 20);
            this.txtT_Tien_Nt.TabIndex = 27;
            this.txtT_Tien_Nt.Tag = null;
            this.txtT_Tien_Nt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtT_Tien_Nt.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            // 
            // txtT_So_Luong
            // 
            this.txtT_So_Luong.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtT_So_Luong.Enabled = false;
            this.txtT_So_Luong.FormatType = C1.Win.C1Input.FormatTypeEnum.NumericNormal;
            this.txtT_So_Luong.Location = new System.Drawing.Point(642, 502);
            this.txtT_So_Luong.Name = "txtT_So_Luong";
            this.txtT_So_Luong.OldValue = null;
            this.txtT_So_Luong.Size = new System.Drawing.Size(84, 20);
            this.txtT_So_Luong.TabIndex = 26;
            this.txtT_So_Luong.Tag = null;
            this.txtT_So_Luong.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtT_So_Luong.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            // 
            // faLabel12
            // 
            this.faLabel12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.faLabel12.AutoSize = true;
            this.faLabel12.Location = new System.Drawing.Point(570, 506);
            this.faLabel12.Name = "faLabel12";
            this.faLabel12.Size = new System.Drawing.Size(54, 13);
            this.faLabel12.TabIndex = 33;
            this.faLabel12.Tag = "#L=010#";
            this.faLabel12.Value = "Tong cong";
            // 
            // txtMa_khon
            // 
            this.txtMa_khon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMa_khon.AttachInGrid = false;
            this.txtMa_khon.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.txtMa_khon.BorderColor = System.Drawing.Color.Gray;
            this.txtMa_khon.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtMa_khon.Items = null;
            this.txtMa_khon.Location = new System.Drawing.Point(500, 221);
            this.txtMa_khon.MaxLength = 0;
            this.txtMa_khon.Name = "txtMa_khon";
            this.txtMa_khon.OldValue = null;
            this.txtMa_khon.PostValidation.Validation = C1.Win.C1Input.PostValidationTypeEnum.LooseMatchEditText;
            this.txtMa_khon.PreValidation.Inherit = ((C1.Win.C1Input.PreValidationInheritFlags)(((C1.Win.C1Input.PreValidationInheritFlags.PreValidationType | C1.Win.C1Input.PreValidationInheritFlags.Required) 
            | C1.Win.C1Input.PreValidationInheritFlags.EditMask)));
            this.txtMa_khon.PreValidation.Validation = C1.Win.C1Input.PreValidationTypeEnum.AllText;
            this.txtMa_khon.Size = new System.Drawing.Size(54, 20);
            this.txtMa_khon.TabIndex = 8;
            this.txtMa_khon.Tag = "#NB#";
            this.txtMa_khon.Validated += new System.EventHandler(this.txtMa_khon_Validated);
            // 
            // faLabel13
            // 
            this.faLabel13.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.faLabel13.AutoSize = true;
            this.faLabel13.BackColor = System.Drawing.SystemColors.ControlDark;
            this.faLabel13.Location = new System.Drawing.Point(503, 206);
            this.faLabel13.Name = "faLabel13";
            this.faLabel13.Size = new System.Drawing.Size(54, 13);
            this.faLabel13.TabIndex = 39;
            this.faLabel13.Tag = "#L=979#";
            this.faLabel13.Value = "Mã kho";
            // 
            // faLabel14
            // 
            this.faLabel14.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.faLabel14.AutoSize = true;
            this.faLabel14.BackColor = System.Drawing.SystemColors.ControlDark;
            this.faLabel14.Location = new System.Drawing.Point(622, 206);
            this.faLabel14.Name = "faLabel14";
            this.faLabel14.Size = new System.Drawing.Size(54, 13);
            this.faLabel14.TabIndex = 41;
            this.faLabel14.Tag = "#L=932#";
            this.faLabel14.Value = "Số lượng";
            // 
            // txtSo_luongn
            // 
            this.txtSo_luongn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSo_luongn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.txtSo_luongn.FormatType = C1.Win.C1Input.FormatTypeEnum.NumericNormal;
            this.txtSo_luongn.Location = new System.Drawing.Point(611, 221);
            this.txtSo_luongn.Name = "txtSo_luongn";
            this.txtSo_luongn.OldValue = null;
            this.txtSo_luongn.Size = new System.Drawing.Size(81, 20);
            this.txtSo_luongn.TabIndex = 10;
            this.txtSo_luongn.Tag = null;
            this.txtSo_luongn.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSo_luongn.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.txtSo_luongn.Validated += new System.EventHandler(this.txtSo_luongn_Validated);
            // 
            // lblMa_vt
            // 
            this.lblMa_vt.AutoSize = true;
            this.lblMa_vt.BackColor = System.Drawing.SystemColors.ControlDark;
            this.lblMa_vt.Location = new System.Drawing.Point(31, 206);
            this.lblMa_vt.Name = "lblMa_vt";
            this.lblMa_vt.Size = new System.Drawing.Size(47, 13);
            this.lblMa_vt.TabIndex = 43;
            this.lblMa_vt.Tag = null;
            this.lblMa_vt.Value = "Mã hàng nhập";
            // 
            // txtMa_vtn
            // 
            this.txtMa_vtn.AttachInGrid = false;
            this.txtMa_vtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.txtMa_vtn.BorderColor = System.Drawing.Color.Gray;
            this.txtMa_vtn.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtMa_vtn.Items = null;
            this.txtMa_vtn.Location = new System.Drawing.Point(9, 221);
            this.txtMa_vtn.MaxLength = 0;
            this.txtMa_vtn.Name = "txtMa_vtn";
            this.txtMa_vtn.OldValue = null;
            this.txtMa_vtn.PostValidation.Validation = C1.Win.C1Input.PostValidationTypeEnum.LooseMatchEditText;
            this.txtMa_vtn.PreValidation.Inherit = ((C1.Win.C1Input.PreValidationInheritFlags)(((C1.Win.C1Input.PreValidationInheritFlags.PreValidationType | C1.Win.C1Input.PreValidationInheritFlags.Required) 
            | C1.Win.C1Input.PreValidationInheritFlags.EditMask)));
            this.txtMa_vtn.PreValidation.Validation = C1.Win.C1Input.PreValidationTypeEnum.AllText;
            this.txtMa_vtn.Size = new System.Drawing.Size(86, 20);
            this.txtMa_vtn.TabIndex = 4;
            this.txtMa_vtn.Tag = "#NB#";
            this.txtMa_vtn.Validated += new System.EventHandler(this.txtMa_Vtn_Validated);
            // 
            // faLabel16
            // 
            this.faLabel16.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.faLabel16.AutoSize = true;
            this.faLabel16.BackColor = System.Drawing.SystemColors.ControlDark;
            this.faLabel16.Location = new System.Drawing.Point(451, 207);
            this.faLabel16.Name = "faLabel16";
            this.faLabel16.Size = new System.Drawing.Size(54, 13);
            this.faLabel16.TabIndex = 45;
            this.faLabel16.Tag = "#L=931#";
            this.faLabel16.Value = "Đvt";
            // 
            // txtDvtn
            // 
            this.txtDvtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDvtn.AttachInGrid = false;
            this.txtDvtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.txtDvtn.BorderColor = System.Drawing.Color.Gray;
            this.txtDvtn.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtDvtn.Items = null;
            this.txtDvtn.Location = new System.Drawing.Point(452, 221);
            this.txtDvtn.MaxLength = 0;
            this.txtDvtn.Name = "txtDvtn";
            this.txtDvtn.OldValue = null;
            this.txtDvtn.PostValidation.Validation = C1.Win.C1Input.PostValidationTypeEnum.LooseMatchEditText;
            this.txtDvtn.PreValidation.Inherit = ((C1.Win.C1Input.PreValidationInheritFlags)(((C1.Win.C1Input.PreValidationInheritFlags.PreValidationType | C1.Win.C1Input.PreValidationInheritFlags.Required) 
            | C1.Win.C1Input.PreValidationInheritFlags.EditMask)));
            this.txtDvtn.PreValidation.Validation = C1.Win.C1Input.PreValidationTypeEnum.AllText;
            this.txtDvtn.Size = new System.Drawing.Size(45, 20);
            this.txtDvtn.TabIndex = 7;
            this.txtDvtn.Tag = "#NB#";
            this.txtDvtn.Validated += new System.EventHandler(this.txtDvtn_Validated);
            // 
            // txtGia_vtn_nt
            // 
            this.txtGia_vtn_nt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtGia_vtn_nt.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.txtGia_vtn_nt.FormatType = C1.Win.C1Input.FormatTypeEnum.NumericNormal;
            this.txtGia_vtn_nt.Location = new System.Drawing.Point(695, 221);
            this.txtGia_vtn_nt.Name = "txtGia_vtn_nt";
            this.txtGia_vtn_nt.OldValue = null;
            this.txtGia_vtn_nt.Size = new System.Drawing.Size(87, 20);
            this.txtGia_vtn_nt.TabIndex = 11;
            this.txtGia_vtn_nt.Tag = null;
            this.txtGia_vtn_nt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtGia_vtn_nt.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.txtGia_vtn_nt.Validated += new System.EventHandler(this.txtGia_vtn_nt_Validated);
            // 
            // faLabel17
            // 
            this.faLabel17.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.faLabel17.AutoSize = true;
            this.faLabel17.BackColor = System.Drawing.SystemColors.ControlDark;
            this.faLabel17.Location = new System.Drawing.Point(713, 205);
            this.faLabel17.Name = "faLabel17";
            this.faLabel17.Size = new System.Drawing.Size(54, 13);
            this.faLabel17.TabIndex = 47;
            this.faLabel17.Tag = "#L=933#";
            this.faLabel17.Value = "Giá ";
            // 
            // faLabel18
            // 
            this.faLabel18.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.faLabel18.AutoSize = true;
            this.faLabel18.BackColor = System.Drawing.SystemColors.ControlDark;
            this.faLabel18.Location = new System.Drawing.Point(783, 205);
            this.faLabel18.Name = "faLabel18";
            this.faLabel18.Size = new System.Drawing.Size(54, 13);
            this.faLabel18.TabIndex = 49;
            this.faLabel18.Tag = "#L=934#";
            this.faLabel18.Value = "Tk vt";
            // 
            // txtTk_vtn
            // 
            this.txtTk_vtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTk_vtn.AttachInGrid = false;
            this.txtTk_vtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.txtTk_vtn.BorderColor = System.Drawing.Color.Gray;
            this.txtTk_vtn.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtTk_vtn.Items = null;
            this.txtTk_vtn.Location = new System.Drawing.Point(785, 221);
            this.txtTk_vtn.MaxLength = 0;
            this.txtTk_vtn.Name = "txtTk_vtn";
            this.txtTk_vtn.OldValue = null;
            this.txtTk_vtn.PostValidation.Validation = C1.Win.C1Input.PostValidationTypeEnum.LooseMatchEditText;
            this.txtTk_vtn.PreValidation.Inherit = ((C1.Win.C1Input.PreValidationInheritFlags)(((C1.Win.C1Input.PreValidationInheritFlags.PreValidationType | C1.Win.C1Input.PreValidationInheritFlags.Required) 
            | C1.Win.C1Input.PreValidationInheritFlags.EditMask)));
            this.txtTk_vtn.PreValidation.Validation = C1.Win.C1Input.PreValidationTypeEnum.AllText;
            this.txtTk_vtn.Size = new System.Drawing.Size(57, 20);
            this.txtTk_vtn.TabIndex = 12;
            this.txtTk_vtn.Tag = "#NB#";
            this.txtTk_vtn.Validated += new System.EventHandler(this.txtTk_vtn_Validated);
            // 
            // txtTen_vtn
            // 
            this.txtTen_vtn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTen_vtn.AttachInGrid = false;
            this.txtTen_vtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.txtTen_vtn.BorderColor = System.Drawing.Color.Gray;
            this.txtTen_vtn.Enabled = false;
            this.txtTen_vtn.Items = null;
            this.txtTen_vtn.Location = new System.Drawing.Point(101, 221);
            this.txtTen_vtn.MaxLength = 0;
            this.txtTen_vtn.Name = "txtTen_vtn";
            this.txtTen_vtn.OldValue = null;
            this.txtTen_vtn.PostValidation.Validation = C1.Win.C1Input.PostValidationTypeEnum.LooseMatchEditText;
            this.txtTen_vtn.PreValidation.Inherit = ((C1.Win.C1Input.PreValidationInheritFlags)(((C1.Win.C1Input.PreValidationInheritFlags.PreValidationType | C1.Win.C1Input.PreValidationInheritFlags.Required) 
            | C1.Win.C1Input.PreValidationInheritFlags.EditMask)));
            this.txtTen_vtn.PreValidation.Validation = C1.Win.C1Input.PreValidationTypeEnum.AllText;
            this.txtTen_vtn.Size = new System.Drawing.Size(169, 20);
            this.txtTen_vtn.TabIndex = 18;
            this.txtTen_vtn.Tag = null;
            // 
            // faLabel10
            // 
            this.faLabel10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.faLabel10.AutoSize = true;
            this.faLabel10.BackColor = System.Drawing.SystemColors.ControlDark;
            this.faLabel10.Location = new System.Drawing.Point(842, 205);
            this.faLabel10.Name = "faLabel10";
            this.faLabel10.Size = new System.Drawing.Size(54, 13);
            this.faLabel10.TabIndex = 53;
            this.faLabel10.Tag = "#L=935#";
            this.faLabel10.Value = "Tk có";
            // 
            // txtMa_nx
            // 
            this.txtMa_nx.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMa_nx.AttachInGrid = false;
            this.txtMa_nx.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.txtMa_nx.BorderColor = System.Drawing.Color.Gray;
            this.txtMa_nx.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtMa_nx.Items = null;
            this.txtMa_nx.Location = new System.Drawing.Point(845, 221);
            this.txtMa_nx.MaxLength = 0;
            this.txtMa_nx.Name = "txtMa_nx";
            this.txtMa_nx.OldValue = null;
            this.txtMa_nx.PostValidation.Validation = C1.Win.C1Input.PostValidationTypeEnum.LooseMatchEditText;
            this.txtMa_nx.PreValidation.Inherit = ((C1.Win.C1Input.PreValidationInheritFlags)(((C1.Win.C1Input.PreValidationInheritFlags.PreValidationType | C1.Win.C1Input.PreValidationInheritFlags.Required) 
            | C1.Win.C1Input.PreValidationInheritFlags.EditMask)));
            this.txtMa_nx.PreValidation.Validation = C1.Win.C1Input.PreValidationTypeEnum.AllText;
            this.txtMa_nx.Size = new System.Drawing.Size(54, 20);
            this.txtMa_nx.TabIndex = 13;
            this.txtMa_nx.Tag = "#NB#";
            this.txtMa_nx.Validated += new System.EventHandler(this.txtMa_nx_Validated);
            // 
            // lblTen_vt
            // 
            this.lblTen_vt.AutoSize = true;
            this.lblTen_vt.BackColor = System.Drawing.SystemColors.ControlDark;
            this.lblTen_vt.Location = new System.Drawing.Point(130, 4);
            this.lblTen_vt.Name = "lblTen_vt";
            this.lblTen_vt.Size = new System.Drawing.Size(51, 13);
            this.lblTen_vt.TabIndex = 0;
            this.lblTen_vt.Tag = null;
            this.lblTen_vt.Value = "Tên hàng nhập";
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.SystemColors.ControlDark;
            this.panel1.Controls.Add(this.faLabel15);
            this.panel1.Controls.Add(this.faLabel22);
            this.panel1.Controls.Add(this.faLabel21);
            this.panel1.Controls.Add(this.lblTen_vt);
            this.panel1.Location = new System.Drawing.Point(4, 203);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(900, 49);
            this.panel1.TabIndex = 55;
            // 
            // faLabel15
            // 
            this.faLabel15.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.faLabel15.AutoSize = true;
            this.faLabel15.BackColor = System.Drawing.SystemColors.ControlDark;
            this.faLabel15.Location = new System.Drawing.Point(553, 4);
            this.faLabel15.Name = "faLabel15";
            this.faLabel15.Size = new System.Drawing.Size(54, 13);
            this.faLabel15.TabIndex = 243;
            this.faLabel15.Tag = null;
            this.faLabel15.Value = "Tồn kho";
            // 
            // faLabel22
            // 
            this.faLabel22.AutoSize = true;
            this.faLabel22.BackColor = System.Drawing.SystemColors.ControlDark;
            this.faLabel22.Location = new System.Drawing.Point(381, 4);
            this.faLabel22.Name = "faLabel22";
            this.faLabel22.Size = new System.Drawing.Size(54, 13);
            this.faLabel22.TabIndex = 54;
            this.faLabel22.Tag = null;
            this.faLabel22.Value = "Dấu tuần";
            // 
            // faLabel21
            // 
            this.faLabel21.AutoSize = true;
            this.faLabel21.BackColor = System.Drawing.SystemColors.ControlDark;
            this.faLabel21.Location = new System.Drawing.Point(305, 4);
            this.faLabel21.Name = "faLabel21";
            this.faLabel21.Size = new System.Drawing.Size(54, 13);
            this.faLabel21.TabIndex = 54;
            this.faLabel21.Tag = null;
            this.faLabel21.Value = "PO KHSX";
            // 
            // txtton13
            // 
            this.txtton13.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtton13.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.txtton13.FormatType = C1.Win.C1Input.FormatTypeEnum.NumericNormal;
            this.txtton13.Location = new System.Drawing.Point(558, 221);
            this.txtton13.Name = "txtton13";
            this.txtton13.OldValue = null;
            this.txtton13.ReadOnly = true;
            this.txtton13.Size = new System.Drawing.Size(49, 20);
            this.txtton13.TabIndex = 9;
            this.txtton13.Tag = null;
            this.txtton13.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtton13.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            // 
            // txtdau_tuan
            // 
            this.txtdau_tuan.AttachInGrid = false;
            this.txtdau_tuan.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.txtdau_tuan.BorderColor = System.Drawing.Color.Gray;
            this.txtdau_tuan.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtdau_tuan.Items = null;
            this.txtdau_tuan.Location = new System.Drawing.Point(370, 221);
            this.txtdau_tuan.MaxLength = 0;
            this.txtdau_tuan.Name = "txtdau_tuan";
            this.txtdau_tuan.OldValue = null;
            this.txtdau_tuan.PostValidation.Validation = C1.Win.C1Input.PostValidationTypeEnum.LooseMatchEditText;
            this.txtdau_tuan.PreValidation.Inherit = ((C1.Win.C1Input.PreValidationInheritFlags)(((C1.Win.C1Input.PreValidationInheritFlags.PreValidationType | C1.Win.C1Input.PreValidationInheritFlags.Required) 
            | C1.Win.C1Input.PreValidationInheritFlags.EditMask)));
            this.txtdau_tuan.PreValidation.Validation = C1.Win.C1Input.PreValidationTypeEnum.AllText;
            this.txtdau_tuan.Size = new System.Drawing.Size(79, 20);
            this.txtdau_tuan.TabIndex = 6;
            this.txtdau_tuan.Tag = null;
            this.txtdau_tuan.Validated += new System.EventHandler(this.txtdau_tuan_Validated);
            // 
            // txtpo_khsx
            // 
            this.txtpo_khsx.AttachInGrid = false;
            this.txtpo_khsx.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.txtpo_khsx.BorderColor = System.Drawing.Color.Gray;
            this.txtpo_khsx.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtpo_khsx.Items = null;
            this.txtpo_khsx.Location = new System.Drawing.Point(274, 221);
            this.txtpo_khsx.MaxLength = 0;
            this.txtpo_khsx.Name = "txtpo_khsx";
            this.txtpo_khsx.OldValue = null;
            this.txtpo_khsx.PostValidation.Validation = C1.Win.C1Input.PostValidationTypeEnum.LooseMatchEditText;
            this.txtpo_khsx.PreValidation.Inherit = ((C1.Win.C1Input.PreValidationInheritFlags)(((C1.Win.C1Input.PreValidationInheritFlags.PreValidationType | C1.Win.C1Input.PreValidationInheritFlags.Required) 
            | C1.Win.C1Input.PreValidationInheritFlags.EditMask)));
            this.txtpo_khsx.PreValidation.Validation = C1.Win.C1Input.PreValidationTypeEnum.AllText;
            this.txtpo_khsx.Size = new System.Drawing.Size(94, 20);
            this.txtpo_khsx.TabIndex = 5;
            this.txtpo_khsx.Tag = null;
            this.txtpo_khsx.Validated += new System.EventHandler(this.txtpo_khsx_Validated);
            // 
            // faLabel11
            // 
            this.faLabel11.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.faLabel11.AutoSize = true;
            this.faLabel11.Location = new System.Drawing.Point(910, 56);
            this.faLabel11.Name = "faLabel11";
            this.faLabel11.Size = new System.Drawing.Size(54, 13);
            this.faLabel11.TabIndex = 35;
            this.faLabel11.Tag = "#L=005#";
            this.faLabel11.Value = "Loai phieu";
            // 
            // txtTen_gd
            // 
            this.txtTen_gd.AutoSize = true;
            this.txtTen_gd.Location = new System.Drawing.Point(166, 33);
            this.txtTen_gd.Name = "txtTen_gd";
            this.txtTen_gd.Size = new System.Drawing.Size(55, 13);
            this.txtTen_gd.TabIndex = 36;
            this.txtTen_gd.Tag = null;
            this.txtTen_gd.Value = "Ten Gd";
            // 
            // txtMa_Gd
            // 
            this.txtMa_Gd.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtMa_Gd.FormatType = C1.Win.C1Input.FormatTypeEnum.NumericNormal;
            this.txtMa_Gd.Location = new System.Drawing.Point(124, 29);
            this.txtMa_Gd.MaxLength = 0;
            this.txtMa_Gd.Name = "txtMa_Gd";
            this.txtMa_Gd.OldValue = null;
            this.txtMa_Gd.PostValidation.Validation = C1.Win.C1Input.PostValidationTypeEnum.LooseMatchEditText;
            this.txtMa_Gd.PreValidation.Inherit = ((C1.Win.C1Input.PreValidationInheritFlags)(((C1.Win.C1Input.PreValidationInheritFlags.PreValidationType | C1.Win.C1Input.PreValidationInheritFlags.Required) 
            | C1.Win.C1Input.PreValidationInheritFlags.EditMask)));
            this.txtMa_Gd.PreValidation.Validation = C1.Win.C1Input.PreValidationTypeEnum.AllText;
            this.txtMa_Gd.Size = new System.Drawing.Size(36, 20);
            this.txtMa_Gd.TabIndex = 0;
            this.txtMa_Gd.Tag = "#NB#";
            this.txtMa_Gd.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtMa_Gd.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.txtMa_Gd.Validated += new System.EventHandler(this.txtMa_Gd_Validated);
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.Location = new System.Drawing.Point(910, 33);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(192, 389);
            this.panel2.TabIndex = 56;
            // 
            // lblDvcd
            // 
            this.lblDvcd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDvcd.AutoSize = true;
            this.lblDvcd.Location = new System.Drawing.Point(682, 33);
            this.lblDvcd.Name = "lblDvcd";
            this.lblDvcd.Size = new System.Drawing.Size(43, 13);
            this.lblDvcd.TabIndex = 232;
            this.lblDvcd.Tag = "#L=951#";
            this.lblDvcd.Value = "Đơn vị";
            // 
            // txtMa_dvcs
            // 
            this.txtMa_dvcs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMa_dvcs.AttachInGrid = false;
            this.txtMa_dvcs.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.txtMa_dvcs.BorderColor = System.Drawing.Color.Gray;
            this.txtMa_dvcs.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtMa_dvcs.Enabled = false;
            this.txtMa_dvcs.Items = null;
            this.txtMa_dvcs.Location = new System.Drawing.Point(797, 29);
            this.txtMa_dvcs.MaxLength = 0;
            this.txtMa_dvcs.Name = "txtMa_dvcs";
            this.txtMa_dvcs.OldValue = null;
            this.txtMa_dvcs.PostValidation.Validation = C1.Win.C1Input.PostValidationTypeEnum.LooseMatchEditText;
            this.txtMa_dvcs.PreValidation.Inherit = ((C1.Win.C1Input.PreValidationInheritFlags)(((C1.Win.C1Input.PreValidationInheritFlags.PreValidationType | C1.Win.C1Input.PreValidationInheritFlags.Required) 
            | C1.Win.C1Input.PreValidationInheritFlags.EditMask)));
            this.txtMa_dvcs.PreValidation.Validation = C1.Win.C1Input.PreValidationTypeEnum.AllText;
            this.txtMa_dvcs.ReadOnly = true;
            this.txtMa_dvcs.Size = new System.Drawing.Size(103, 20);
            this.txtMa_dvcs.TabIndex = 9;
            this.txtMa_dvcs.Tag = "#NB#";
            // 
            // faLabel20
            // 
            this.faLabel20.AutoSize = true;
            this.faLabel20.Location = new System.Drawing.Point(10, 33);
            this.faLabel20.Name = "faLabel20";
            this.faLabel20.Size = new System.Drawing.Size(54, 13);
            this.faLabel20.TabIndex = 11;
            this.faLabel20.Tag = "#L=005#";
            this.faLabel20.Value = "Ma Kh";
            // 
            // txtSo_ct_rew
            // 
            this.txtSo_ct_rew.AttachInGrid = false;
            this.txtSo_ct_rew.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.txtSo_ct_rew.BorderColor = System.Drawing.Color.Gray;
            this.txtSo_ct_rew.Items = null;
            this.txtSo_ct_rew.Location = new System.Drawing.Point(123, 123);
            this.txtSo_ct_rew.MaxLength = 0;
            this.txtSo_ct_rew.Name = "txtSo_ct_rew";
            this.txtSo_ct_rew.OldValue = null;
            this.txtSo_ct_rew.PostValidation.Validation = C1.Win.C1Input.PostValidationTypeEnum.LooseMatchEditText;
            this.txtSo_ct_rew.PreValidation.Inherit = ((C1.Win.C1Input.PreValidationInheritFlags)(((C1.Win.C1Input.PreValidationInheritFlags.PreValidationType | C1.Win.C1Input.PreValidationInheritFlags.Required) 
            | C1.Win.C1Input.PreValidationInheritFlags.EditMask)));
            this.txtSo_ct_rew.PreValidation.Validation = C1.Win.C1Input.PreValidationTypeEnum.AllText;
            this.txtSo_ct_rew.ReadOnly = true;
            this.txtSo_ct_rew.Size = new System.Drawing.Size(121, 20);
            this.txtSo_ct_rew.TabIndex = 6;
            this.txtSo_ct_rew.Tag = null;
            this.txtSo_ct_rew.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSo_ct_rew.TrimStart = true;
            this.txtSo_ct_rew.Visible = false;
            // 
            // lblSo_ct_rew
            // 
            this.lblSo_ct_rew.AutoSize = true;
            this.lblSo_ct_rew.Location = new System.Drawing.Point(9, 127);
            this.lblSo_ct_rew.Name = "lblSo_ct_rew";
            this.lblSo_ct_rew.Size = new System.Drawing.Size(68, 13);
            this.lblSo_ct_rew.TabIndex = 233;
            this.lblSo_ct_rew.Tag = "#L=936#";
            this.lblSo_ct_rew.Value = "Phiếu Sorting/Rework";
            this.lblSo_ct_rew.Visible = false;
            // 
            // faLabel19
            // 
            this.faLabel19.AutoSize = true;
            this.faLabel19.Location = new System.Drawing.Point(253, 125);
            this.faLabel19.Name = "faLabel19";
            this.faLabel19.Size = new System.Drawing.Size(54, 13);
            this.faLabel19.TabIndex = 237;
            this.faLabel19.Tag = "#L=937#";
            this.faLabel19.Value = "Tong cong";
            this.faLabel19.Visible = false;
            // 
            // txtT_cp
            // 
            this.txtT_cp.FormatType = C1.Win.C1Input.FormatTypeEnum.NumericNormal;
            this.txtT_cp.Location = new System.Drawing.Point(454, 121);
            this.txtT_cp.Name = "txtT_cp";
            this.txtT_cp.OldValue = null;
            this.txtT_cp.Size = new System.Drawing.Size(84, 20);
            this.txtT_cp.TabIndex = 5;
            this.txtT_cp.Tag = null;
            this.txtT_cp.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtT_cp.Visible = false;
            this.txtT_cp.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.txtT_cp.Validated += new System.EventHandler(this.txtT_cp_Validated);
            // 
            // txtT_cp_nt
            // 
            this.txtT_cp_nt.FormatType = C1.Win.C1Input.FormatTypeEnum.NumericNormal;
            this.txtT_cp_nt.Location = new System.Drawing.Point(367, 121);
            this.txtT_cp_nt.Name = "txtT_cp_nt";
            this.txtT_cp_nt.OldValue = null;
            this.txtT_cp_nt.Size = new System.Drawing.Size(84, 20);
            this.txtT_cp_nt.TabIndex = 4;
            this.txtT_cp_nt.Tag = null;
            this.txtT_cp_nt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtT_cp_nt.Visible = false;
            this.txtT_cp_nt.VisibleButtons = C1.Win.C1Input.DropDownControlButtonFlags.None;
            this.txtT_cp_nt.Validated += new System.EventHandler(this.txtT_cp_nt_Validated);
            // 
            // lblMa_kieu
            // 
            this.lblMa_kieu.AutoSize = true;
            this.lblMa_kieu.BackColor = System.Drawing.SystemColors.Control;
            this.lblMa_kieu.Location = new System.Drawing.Point(249, 151);
            this.lblMa_kieu.Name = "lblMa_kieu";
            this.lblMa_kieu.Size = new System.Drawing.Size(58, 13);
            this.lblMa_kieu.TabIndex = 239;
            this.lblMa_kieu.Tag = null;
            this.lblMa_kieu.Value = "Mã hàng nhập";
            this.lblMa_kieu.Visible = false;
            // 
            // txtMa_kieu
            // 
            this.txtMa_kieu.AttachInGrid = false;
            this.txtMa_kieu.BorderColor = System.Drawing.Color.Gray;
            this.txtMa_kieu.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtMa_kieu.Items = null;
            this.txtMa_kieu.Location = new System.Drawing.Point(337, 147);
            this.txtMa_kieu.MaxLength = 0;
            this.txtMa_kieu.Name = "txtMa_kieu";
            this.txtMa_kieu.OldValue = null;
            this.txtMa_kieu.PostValidation.Validation = C1.Win.C1Input.PostValidationTypeEnum.LooseMatchEditText;
            this.txtMa_kieu.PreValidation.Inherit = ((C1.Win.C1Input.PreValidationInheritFlags)(((C1.Win.C1Input.PreValidationInheritFlags.PreValidationType | C1.Win.C1Input.PreValidationInheritFlags.Required) 
            | C1.Win.C1Input.PreValidationInheritFlags.EditMask)));
            this.txtMa_kieu.PreValidation.Validation = C1.Win.C1Input.PreValidationTypeEnum.AllText;
            this.txtMa_kieu.Size = new System.Drawing.Size(100, 20);
            this.txtMa_kieu.TabIndex = 8;
            this.txtMa_kieu.Tag = null;
            this.txtMa_kieu.Visible = false;
            this.txtMa_kieu.Validated += new System.EventHandler(this.txtMa_kieu_Validated);
            // 
            // txtHa_kho_yn
            // 
            this.txtHa_kho_yn.AutoSize = true;
            this.txtHa_kho_yn.Enabled = false;
            this.txtHa_kho_yn.Location = new System.Drawing.Point(123, 147);
            this.txtHa_kho_yn.Name = "txtHa_kho_yn";
            this.txtHa_kho_yn.Size = new System.Drawing.Size(92, 17);
            this.txtHa_kho_yn.TabIndex = 7;
            this.txtHa_kho_yn.Tag = "";
            this.txtHa_kho_yn.Text = "txtHa_kho_yn";
            this.txtHa_kho_yn.UseVisualStyleBackColor = true;
            this.txtHa_kho_yn.Visible = false;
            this.txtHa_kho_yn.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtHa_kho_yn_KeyUp);
            this.txtHa_kho_yn.MouseClick += new System.Windows.Forms.MouseEventHandler(this.txtHa_kho_yn_MouseClick);
            // 
            // txtSo_ct_hkg
            // 
            this.txtSo_ct_hkg.AttachInGrid = false;
            this.txtSo_ct_hkg.BorderColor = System.Drawing.Color.Gray;
            this.txtSo_ct_hkg.Items = null;
            this.txtSo_ct_hkg.Location = new System.Drawing.Point(123, 123);
            this.txtSo_ct_hkg.MaxLength = 0;
            this.txtSo_ct_hkg.Name = "txtSo_ct_hkg";
            this.txtSo_ct_hkg.OldValue = null;
            this.txtSo_ct_hkg.PostValidation.Validation = C1.Win.C1Input.PostValidationTypeEnum.LooseMatchEditText;
            this.txtSo_ct_hkg.PreValidation.Inherit = ((C1.Win.C1Input.PreValidationInheritFlags)(((C1.Win.C1Input.PreValidationInheritFlags.PreValidationType | C1.Win.C1Input.PreValidationInheritFlags.Required) 
            | C1.Win.C1Input.PreValidationInheritFlags.EditMask)));
            this.txtSo_ct_hkg.PreValidation.Validation = C1.Win.C1Input.PreValidationTypeEnum.AllText;
            this.txtSo_ct_hkg.ReadOnly = true;
            this.txtSo_ct_hkg.Size = new System.Drawing.Size(121, 20);
            this.txtSo_ct_hkg.TabIndex = 240;
            this.txtSo_ct_hkg.Tag = null;
            this.txtSo_ct_hkg.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSo_ct_hkg.TrimStart = true;
            this.txtSo_ct_hkg.Visible = false;
            // 
            // lblSo_ct_hkg
            // 
            this.lblSo_ct_hkg.AutoSize = true;
            this.lblSo_ct_hkg.Location = new System.Drawing.Point(9, 128);
            this.lblSo_ct_hkg.Name = "lblSo_ct_hkg";
            this.lblSo_ct_hkg.Size = new System.Drawing.Size(69, 13);
            this.lblSo_ct_hkg.TabIndex = 241;
            this.lblSo_ct_hkg.Tag = null;
            this.lblSo_ct_hkg.Value = "Phiếu Sorting/Rework";
            this.lblSo_ct_hkg.Visible = false;
            // 
            // voucher
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(906, 551);
            this.Controls.Add(this.txtSo_ct_hkg);
            this.Controls.Add(this.txtton13);
            this.Controls.Add(this.lblSo_ct_hkg);
            this.Controls.Add(this.txtHa_kho_yn);
            this.Controls.Add(this.lblMa_kieu);
            this.Controls.Add(this.txtMa_kieu);
            this.Controls.Add(this.txtdau_tuan);
            this.Controls.Add(this.faLabel19);
            this.Controls.Add(this.txtpo_khsx);
            this.Controls.Add(this.txtT_cp);
            this.Controls.Add(this.txtT_cp_nt);
            this.Controls.Add(this.txtSo_ct_rew);
            this.Controls.Add(this.lblSo_ct_rew);
            this.Controls.Add(this.lblDvcd);
            this.Controls.Add(this.txtMa_dvcs);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.faLabel10);
            this.Controls.Add(this.txtMa_nx);
            this.Controls.Add(this.txtTen_vtn);
            this.Controls.Add(this.faLabel18);
            this.Controls.Add(this.txtTk_vtn);
            this.Controls.Add(this.faLabel17);
            this.Controls.Add(this.txtGia_vtn_nt);
            this.Controls.Add(this.faLabel16);
            this.Controls.Add(this.txtDvtn);
            this.Controls.Add(this.lblMa_vt);
            this.Controls.Add(this.txtMa_vtn);
            this.Controls.Add(this.faLabel14);
            this.Controls.Add(this.txtSo_luongn);
            this.Controls.Add(this.faLabel13);
            this.Controls.Add(this.txtMa_khon);
            this.Controls.Add(this.txtTen_gd);
            this.Controls.Add(this.txtMa_Gd);
            this.Controls.Add(this.faLabel11);
            this.Controls.Add(this.faLabel12);
            this.Controls.Add(this.txtT_So_Luong);
            this.Controls.Add(this.txtT_Tien);
            this.Controls.Add(this.txtT_Tien_Nt);
            this.Controls.Add(this.txtTen_Kh);
            this.Controls.Add(this.txtDien_giai);
            this.Controls.Add(this.txtOng_Ba);
            this.Controls.Add(this.txtMa_Kh);
            this.Controls.Add(this.faLabel9);
            this.Controls.Add(this.faLabel20);
            this.Controls.Add(this.faLabel8);
            this.Controls.Add(this.faLabel7);
            this.Controls.Add(this.cboAction);
            this.Controls.Add(this.faLabel6);
            this.Controls.Add(this.txtStatus);
            this.Controls.Add(this.faLabel5);
            this.Controls.Add(this.txtTy_Gia);
            this.Controls.Add(this.txtMa_Nt);
            this.Controls.Add(this.faLabel4);
            this.Controls.Add(this.txtNgay_Ct);
            this.Controls.Add(this.faLabel3);
            this.Controls.Add(this.txtNgay_Lct);
            this.Controls.Add(this.faLabel2);
            this.Controls.Add(this.txtSo_Ct);
            this.Controls.Add(this.faLabel1);
            this.Controls.Add(this.tabCt);
            this.Controls.Add(this.panel1);
            this.Name = "voucher";
            this.Text = "voucher";
            this.Load += new System.EventHandler(this.voucher_Load);
            ((System.ComponentModel.ISupportInitialize)(this.cboAction)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTy_Gia)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMa_Nt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNgay_Ct)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNgay_Lct)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSo_Ct)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel1)).EndInit();
            this.tabCt.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.faLabel7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMa_Kh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOng_Ba)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDien_giai)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTen_Kh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtT_Tien)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtT_Tien_Nt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtT_So_Luong)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMa_khon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSo_luongn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblMa_vt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMa_vtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDvtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtGia_vtn_nt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel17)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel18)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTk_vtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTen_vtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMa_nx)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblTen_vt)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel15)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel22)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel21)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtton13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtdau_tuan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtpo_khsx)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTen_gd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMa_Gd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblDvcd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMa_dvcs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel20)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSo_ct_rew)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSo_ct_rew)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.faLabel19)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtT_cp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtT_cp_nt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblMa_kieu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMa_kieu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSo_ct_hkg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSo_ct_hkg)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
