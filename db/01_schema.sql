-- Catalogue and document tables of the company database (the user's data; no rows shipped).
-- Columns the form joins at read time (ten_kh, dia_chi, ten_vtn, ten_gd on ph88; ten_vt,
-- gia_ton, sua_tk_vt, weight, volume, lo_yn, ten_kho on ct88) are not stored.

CREATE TABLE dmdvcs (ma_dvcs text PRIMARY KEY, ten_dvcs text, ten_dvcs2 text);

-- lo_yn 1 asks for a lot to each voucher line of the item (MgBatch.GetItemBatch), seri_yn 1 for
-- one serial number to each unit (MgSerial.GetItemSeris).
CREATE TABLE dmvt (
    ma_vt text PRIMARY KEY, ten_vt text, ten_vt2 text, dvt text, tk_vt text, ma_kho text,
    lo_yn int DEFAULT 0, seri_yn int DEFAULT 0, vt_ton_kho int DEFAULT 1, gia_ton int DEFAULT 1, sua_tk_vt int DEFAULT 0,
    weight numeric DEFAULT 0, volume numeric DEFAULT 0);
CREATE TABLE dmkh (ma_kh text PRIMARY KEY, ten_kh text, dia_chi text, ong_ba text);
CREATE TABLE dmkho (ma_kho text PRIMARY KEY, ten_kho text, status int DEFAULT 1, ma_dvcs text, ma_dvcs2 text);
CREATE TABLE dmnx (tk text PRIMARY KEY, ten_tk text);
CREATE TABLE dmtk (tk text PRIMARY KEY, ten_tk text);
CREATE TABLE dmqddvt (ma_vt text, dvt text, he_so numeric, PRIMARY KEY (ma_vt, dvt));
CREATE TABLE dmpokhsx (po_khsx text PRIMARY KEY, ten_po_khsx text);
CREATE TABLE dmbom (ma_cau_truc text PRIMARY KEY, ma_sp text, ngay_hl1 date, ngay_hl2 date);
CREATE TABLE dmbom1 (
    ma_cau_truc text, ma_vt text, status text DEFAULT '1', dvt text, sl_sp numeric, he_so numeric,
    so_luong numeric, so_luong_hao_hut numeric, thoi_gian_th numeric, PRIMARY KEY (ma_cau_truc, ma_vt));
CREATE TABLE dmxuattach (
    ma_kieu text, ma_vt text, ngay_hl1 date, ngay_hl2 date, so_luong numeric, PRIMARY KEY (ma_kieu, ma_vt, ngay_hl1));
CREATE TABLE dmxuattach1 (
    ma_kieu text, ma_vt text, ngay_hl1 date, ngay_hl2 date, ma_vt1 text, dvt text, so_luong numeric, tyle numeric,
    PRIMARY KEY (ma_kieu, ma_vt, ngay_hl1, ma_vt1));
-- Warehouses a user may use: comma-separated codes, empty for all.
CREATE TABLE userrights (user_id int PRIMARY KEY, stocks text DEFAULT '');

-- The production voucher: header (one item produced or taken apart), component lines,
-- lots, serials and locations. No foreign keys: lines are saved after the header and the
-- header is deleted first.
CREATE TABLE ph88 (
    stt_rec text PRIMARY KEY, ma_ct text, so_ct text, ngay_ct date, ngay_lct date, ma_dvcs text, status text,
    ma_kh text, ong_ba text, dien_giai text, ma_gd int, ma_nt text, ty_gia numeric, ln int,
    ma_vtn text, dvtn text, he_son numeric, tk_vtn text, ma_nx text, ma_khon text,
    so_luongn numeric, so_luongn0 numeric, gia_vtn_nt numeric, gia_vtn numeric,
    t_so_luong numeric, t_tien numeric, t_tien_nt numeric, t_cp numeric, t_cp_nt numeric, ton13 numeric,
    stt_rec_rew text, so_ct_rew text, ln_rew int, stt_rec_hkg text, so_ct_hkg text, ln_hkg int,
    ma_kieu text, ha_kho_yn int, po_khsx text, dau_tuan text);
CREATE TABLE ct88 (
    stt_rec text, ln int, ma_vt text, dvt text, he_so numeric, tk_vt text, ma_nx text, ma_kho text,
    so_luong numeric, so_luong0 numeric, gia numeric, gia_nt numeric, tien numeric, tien_nt numeric,
    cp numeric, cp_nt numeric, ty_le numeric, tyle numeric, sl_sp numeric, px_gia_dd int,
    ma_lo text, po_khsx text, dau_tuan text, stt_rec_pd1 text, ln_tp_pd1 int,
    PRIMARY KEY (stt_rec, ln));
CREATE TABLE ctlo (
    stt_rec text, ln_item int, ln int, ma_ct text, so_ct text, ngay_ct date, ma_kh text, ten_kh text,
    ma_nt text, ty_gia numeric, ma_gd int, nxt int, ma_kho text, ma_vt text, ma_lo text, dvt text, he_so numeric,
    so_luong numeric, gia_nt numeric, gia numeric, tien_nt numeric, tien numeric, ton13 numeric, ton14 numeric,
    ton_lk numeric, lo_yn int, ok_yn int, ma_vi_tri text, po_khsx text, dau_tuan text,
    ngay_nhap date, ngay_bdsd date, ngay_hhsd date, ngay_sx date,
    PRIMARY KEY (stt_rec, ln_item, ln));
CREATE TABLE ctserial (
    stt_rec text, ln_item int, ln int, ma_dvcs text, ma_kh text, ma_ct text, so_ct text, ngay_ct date,
    ma_gd int, nxt int, ma_vt text, dvt text, ma_kho text, so_seri_vt text, so_luong numeric,
    PRIMARY KEY (stt_rec, ln_item, ln));
CREATE TABLE ctvitri (stt_rec text, ln_item int, ln int, PRIMARY KEY (stt_rec, ln_item, ln));

-- Source and downstream documents.
CREATE TABLE phrew (stt_rec text PRIMARY KEY, so_ct text, ngay_ct date, ma_dvcs text, status text, ma_kh text);
CREATE TABLE ctrew (
    stt_rec text, ln int, ma_vt text, dvt text, he_so numeric, so_luong numeric, sl_duyet numeric,
    PRIMARY KEY (stt_rec, ln));
CREATE TABLE phhkg (stt_rec text PRIMARY KEY, so_ct text, ngay_ct date, ma_dvcs text, status text, ma_kh text);
CREATE TABLE cthkg (
    stt_rec text, ln int, ma_vt text, dvt text, he_so numeric, so_luong numeric, sl_duyet numeric, ma_kieu text,
    PRIMARY KEY (stt_rec, ln));
CREATE TABLE phqc (stt_rec text PRIMARY KEY, status text);
CREATE TABLE ctqc (stt_rec text, ln int, stt_rec_pxe text, PRIMARY KEY (stt_rec, ln));
CREATE TABLE ph73 (stt_rec text PRIMARY KEY, status text);
CREATE TABLE ct73 (stt_rec text, ln int, stt_rec_pxe text, PRIMARY KEY (stt_rec, ln));
CREATE TABLE ph87 (stt_rec text PRIMARY KEY, so_ct text, ngay_ct date, status text);
CREATE TABLE ct87 (
    stt_rec text, ln int, ngay_ct date, so_ct text, ma_vt text, dvt text, ma_kho text, ma_vv text,
    so_luong_yeu_cau numeric, so_luong0_yeu_cau numeric, he_so numeric, so_luong_da_chuyen numeric,
    so_luong0_da_chuyen numeric, PRIMARY KEY (stt_rec, ln));
