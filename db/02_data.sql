-- The program's own tables and the rows it reads to run.

-- Settings (FA.Global.Options): one value per key.
CREATE TABLE options (name text PRIMARY KEY, val text);
INSERT INTO options (name, val) VALUES
    ('M_MA_NT0', 'VND'),
    ('M_LAN', 'V'),
    ('M_ROUND_SL', '3'),
    ('M_ROUND_GIA', '2'),
    ('M_ROUND_GIA_NT', '4'),
    ('M_ROUND_TIEN', '0'),
    ('M_ROUND_TIEN_NT', '2'),
    ('FORMAT_TIEN', '#,##0'),
    ('FORMAT_TIEN_NT', '#,##0.00'),
    ('FORMAT_SL', '#,##0.###'),
    ('M_DATE_FORMAT', 'dd/MM/yyyy'),
    ('M_RPTS_PATH', 'Reports'),
    ('M_SURE_DELE', 'Có chắc chắn xóa chứng từ này không?'),
    ('m_process', 'Đang xử lý, xin chờ...');

-- Texts by subsystem (FA.Global.Message for Public.SysID, SysMessage for 'SYS');
-- bar is Vietnamese, bar2 English.
CREATE TABLE messages (sysid text, id text, bar text, bar2 text, PRIMARY KEY (sysid, id));
INSERT INTO messages (sysid, id, bar, bar2) VALUES
    ('ISAssembly', '000', 'Phiếu lắp ráp, tháo dỡ', 'Assembly and disassembly voucher'),
    ('ISAssembly', '002', 'Mã khách', 'Customer'),
    ('ISAssembly', '004', 'Diễn giải', 'Description'),
    ('ISAssembly', '005', 'Loại phiếu', 'Transaction'),
    ('ISAssembly', '006', 'Số chứng từ', 'Voucher number'),
    ('ISAssembly', '007', 'Ngày lập chứng từ', 'Issue date'),
    ('ISAssembly', '008', 'Ngày hạch toán', 'Posting date'),
    ('ISAssembly', '009', 'Tỷ giá', 'Exchange rate'),
    ('ISAssembly', '010', 'Tổng cộng', 'Total'),
    ('ISAssembly', '016', 'Chi tiết', 'Details'),
    ('ISAssembly', '018', 'Tiền', 'Amount'),
    ('ISAssembly', '019', 'Tiền {0}', 'Amount {0}'),
    ('ISAssembly', '024', 'Giá', 'Price'),
    ('ISAssembly', '025', 'Giá {0}', 'Price {0}'),
    ('ISAssembly', '033', 'Chi phí', 'Cost'),
    ('ISAssembly', '034', 'Chi phí {0}', 'Cost {0}'),
    ('ISAssembly', '401', 'Ngày {0} tháng {1} năm {2}', 'Date {0}/{1}/{2}'),
    ('ISAssembly', '402', 'Số: {0}', 'No.: {0}'),
    ('ISAssembly', '403', 'Bằng chữ: {0}', 'In words: {0}'),
    ('ISAssembly', '931', 'Đvt', 'Unit'),
    ('ISAssembly', '932', 'Số lượng', 'Quantity'),
    ('ISAssembly', '933', 'Giá', 'Price'),
    ('ISAssembly', '934', 'Tk vt', 'Item account'),
    ('ISAssembly', '935', 'Tk có', 'Credit account'),
    ('ISAssembly', '936', 'Phiếu Sorting/Rework', 'Sorting/Rework voucher'),
    ('ISAssembly', '937', 'Tổng cộng', 'Total'),
    ('ISAssembly', '951', 'Đơn vị', 'Unit'),
    ('ISAssembly', '979', 'Mã kho', 'Warehouse'),
    ('SYS', '011', 'Trạng thái', 'Status'),
    ('SYS', '033', 'Xử lý', 'Action'),
    ('SYS', '122', 'Tìm kiếm chứng từ', 'Find vouchers'),
    ('SYS', 'M12', 'Thông tin lô', 'Batch details'),
    ('SYS', 'M22', 'Chưa nhập đủ số serial hoặc số lô, không lưu được!', 'Serial or batch numbers are incomplete; the voucher was not saved!');

-- Voucher definitions (FA.Business.DmCt). m_sl_ct0: vouchers loaded at start, -1 all.
CREATE TABLE dmct (
    ma_ct text PRIMARY KEY, m_ngay_ct int DEFAULT 1, m_sl_ct0 int DEFAULT -1,
    tieu_de_ct text, tieu_de_ct2 text, so_lien int DEFAULT 1);
INSERT INTO dmct (ma_ct, m_ngay_ct, m_sl_ct0, tieu_de_ct, tieu_de_ct2, so_lien) VALUES
    ('PNE', 1, -1, 'PHIẾU LẮP RÁP, THÁO DỠ', 'ASSEMBLY AND DISASSEMBLY VOUCHER', 2);

-- Transaction codes per voucher type: 1 issues the header item and receives the components,
-- 2 receives the header item and issues the components.
CREATE TABLE dmmagd (ma_ct text, ma_gd int, ten_gd text, PRIMARY KEY (ma_ct, ma_gd));
INSERT INTO dmmagd (ma_ct, ma_gd, ten_gd) VALUES
    ('PNE', 1, 'Tháo dỡ: xuất hàng, nhập thành phần'),
    ('PNE', 2, 'Lắp ráp: nhập hàng, xuất thành phần');

-- Defaults of a voucher type in a unit (voucherlib.VoucherDefault).
CREATE TABLE vdefault (
    ma_dvcs text, ma_ct text, ma_nx text, allow_xuat_am int DEFAULT 0, st_recalc int DEFAULT 0,
    check_seri int DEFAULT 1, PRIMARY KEY (ma_dvcs, ma_ct));

INSERT INTO dmdvcs (ma_dvcs, ten_dvcs, ten_dvcs2) VALUES ('CTY', 'Công ty', 'Company');
INSERT INTO vdefault (ma_dvcs, ma_ct, ma_nx, allow_xuat_am, st_recalc, check_seri) VALUES ('CTY', 'PNE', '154', 0, 0, 1);

-- Users (FA.Systems.Security). password: pbkdf2$iterations$salt$hash (PBKDF2-HMAC-SHA1, base 64).
CREATE TABLE users (
    user_id int PRIMARY KEY, user_name text UNIQUE NOT NULL, password text NOT NULL, is_admin int DEFAULT 0);
INSERT INTO users (user_id, user_name, password, is_admin) VALUES
    (1, 'admin', 'pbkdf2$10000$glOd052ETIV+kcRDHia1iA==$k0YGBqV3YoZHJFk2zruRGvHdxkg=', 1);
