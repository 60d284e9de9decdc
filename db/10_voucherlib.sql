-- Tables of the voucher framework (voucherlib, FA.Form.MenuLib): grid layouts, the commands a
-- subsystem adds to its form's menu, the users' rights per voucher type and the status and
-- action lists. bar is the Vietnamese text, bar2 the English one.

-- Numbers of the voucher keys (stt_rec) that voucherlib gives new vouchers.
CREATE SEQUENCE stt_rec_seq;

-- Grid layout (voucherlib.SetGridDefine): the columns of a voucher type's table in display
-- order. style names a gridstyle row (the column's number format); locked columns take no
-- typing; nb marks a column that a line must not leave empty.
CREATE TABLE griddef (
    ma_ct text, tablename text, stt int, field text, bar text, bar2 text, width int DEFAULT 80,
    style text DEFAULT '', format text DEFAULT '', visible int DEFAULT 1, locked int DEFAULT 0, nb int DEFAULT 0,
    PRIMARY KEY (ma_ct, tablename, field));
CREATE TABLE gridstyle (style text PRIMARY KEY, format text);

INSERT INTO gridstyle (style, format) VALUES
    ('SL', '#,##0.###'), ('GIA', '#,##0.##'), ('GIA_NT', '#,##0.####'),
    ('TIEN', '#,##0'), ('TIEN_NT', '#,##0.00'), ('TY_LE', '#,##0.##');

INSERT INTO griddef (ma_ct, tablename, stt, field, bar, bar2, width, style, format, visible, locked, nb) VALUES
    ('PNE', 'ct88', 1, 'ma_vt', 'Mã vật tư', 'Item', 90, '', '', 1, 0, 1),
    ('PNE', 'ct88', 2, 'ten_vt', 'Tên vật tư', 'Item name', 200, '', '', 1, 1, 0),
    ('PNE', 'ct88', 3, 'dvt', 'Đvt', 'Unit', 50, '', '', 1, 1, 0),
    ('PNE', 'ct88', 4, 'ma_kho', 'Mã kho', 'Warehouse', 70, '', '', 1, 0, 0),
    ('PNE', 'ct88', 5, 'so_luong', 'Số lượng', 'Quantity', 80, 'SL', '', 1, 0, 0),
    ('PNE', 'ct88', 6, 'ty_le', 'Tỷ lệ (%)', 'Rate (%)', 70, 'TY_LE', '', 1, 0, 0),
    ('PNE', 'ct88', 7, 'gia_nt', 'Giá', 'Price', 90, 'GIA_NT', '', 1, 0, 0),
    ('PNE', 'ct88', 8, 'tien_nt', 'Tiền', 'Amount', 100, 'TIEN_NT', '', 1, 0, 0),
    ('PNE', 'ct88', 9, 'cp_nt', 'Chi phí', 'Cost', 90, 'TIEN_NT', '', 1, 1, 0),
    ('PNE', 'ct88', 10, 'gia', 'Giá', 'Price', 90, 'GIA', '', 1, 0, 0),
    ('PNE', 'ct88', 11, 'tien', 'Tiền', 'Amount', 100, 'TIEN', '', 1, 0, 0),
    ('PNE', 'ct88', 12, 'cp', 'Chi phí', 'Cost', 90, 'TIEN', '', 1, 1, 0),
    ('PNE', 'ct88', 13, 'tk_vt', 'Tk vt', 'Item account', 70, '', '', 1, 0, 0),
    ('PNE', 'ct88', 14, 'ma_nx', 'Tk có', 'Credit account', 70, '', '', 1, 0, 0),
    ('PNE', 'ctlo', 1, 'ma_vt', 'Mã vật tư', 'Item', 90, '', '', 1, 1, 0),
    ('PNE', 'ctlo', 2, 'ma_kho', 'Mã kho', 'Warehouse', 70, '', '', 1, 1, 0),
    ('PNE', 'ctlo', 3, 'ma_lo', 'Số lô', 'Lot', 110, '', '', 1, 0, 0),
    ('PNE', 'ctlo', 4, 'ma_vi_tri', 'Vị trí', 'Location', 70, '', '', 1, 0, 0),
    ('PNE', 'ctlo', 5, 'so_luong', 'Số lượng', 'Quantity', 80, 'SL', '', 1, 0, 0),
    ('PNE', 'ctlo', 6, 'ngay_sx', 'Ngày sản xuất', 'Made on', 90, '', 'dd/MM/yyyy', 1, 0, 0),
    ('PNE', 'ctlo', 7, 'ngay_hhsd', 'Hạn sử dụng', 'Expires on', 90, '', 'dd/MM/yyyy', 1, 0, 0);

-- Commands a subsystem adds to its form's menu (FA.Form.MenuLib): method is the name of the
-- form's public method the item runs.
CREATE TABLE menudef (
    sysid text, stt int, method text, bar text, bar2 text, PRIMARY KEY (sysid, method));
INSERT INTO menudef (sysid, stt, method, bar, bar2) VALUES
    ('ISAssembly', 1, 'RetrieveItemsFromREW', 'Lấy hàng từ phiếu Sorting/Rework', 'Items from a sorting/rework voucher'),
    ('ISAssembly', 2, 'RetrieveItemsFromHKG', 'Lấy hàng từ phiếu hạ khổ', 'Items from a width-reduction request'),
    ('ISAssembly', 3, 'ItemAvailabilityByPeriod', 'Tồn kho theo kỳ', 'Stock by period'),
    ('ISAssembly', 4, 'ItemAvailabilityByWarehouse', 'Tồn kho theo kho', 'Stock by warehouse'),
    ('ISAssembly', 5, 'ItemPhysicalAvailabilityByWarehouse', 'Tồn kho thực tế theo kho', 'Physical stock by warehouse');

-- Rights of the users who are not administrators (administrators have them all): one row per
-- right (new, edit, delete) a user has on a voucher type.
CREATE TABLE voucherrights (
    user_id int, ma_ct text, right_id text, PRIMARY KEY (user_id, ma_ct, right_id));

-- The status list (txtStatus) and the action list (cboAction) of a voucher type; df marks the
-- value a new voucher takes.
CREATE TABLE voucherlist (
    ma_ct text, list text, stt int, value text, bar text, bar2 text, df int DEFAULT 0,
    PRIMARY KEY (ma_ct, list, value));
INSERT INTO voucherlist (ma_ct, list, stt, value, bar, bar2, df) VALUES
    ('PNE', 'status', 1, '0', 'Lập chứng từ', 'Draft', 0),
    ('PNE', 'status', 2, '2', 'Chuyển vào sổ cái', 'Posted', 1),
    ('PNE', 'action', 1, '1', 'Sử dụng', 'In use', 1);
