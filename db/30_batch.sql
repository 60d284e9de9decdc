-- Layouts of the lot and serial dialogs (MgBatch.frmDetail/frmDetail2, MgSerial.frmDetail2):
-- ItemLo/ItemSeri the lines above (sl_chon what is entered so far), ItemLoCt/ItemSeriCt the
-- rows of the current line below.
INSERT INTO griddef (ma_ct, tablename, stt, field, bar, bar2, width, style, format, visible, locked, nb) VALUES
    ('PNE', 'ItemLo', 1, 'ma_vt', 'Mã vật tư', 'Item', 90, '', '', 1, 1, 0),
    ('PNE', 'ItemLo', 2, 'ten_vt', 'Tên vật tư', 'Item name', 200, '', '', 1, 1, 0),
    ('PNE', 'ItemLo', 3, 'ma_kho', 'Mã kho', 'Warehouse', 70, '', '', 1, 1, 0),
    ('PNE', 'ItemLo', 4, 'dvt', 'Đvt', 'Unit', 50, '', '', 1, 1, 0),
    ('PNE', 'ItemLo', 5, 'so_luong', 'Số lượng', 'Quantity', 80, 'SL', '', 1, 1, 0),
    ('PNE', 'ItemLo', 6, 'sl_chon', 'Đã chọn lô', 'In lots', 80, 'SL', '', 1, 1, 0),
    ('PNE', 'ItemLoCt', 1, 'ma_kho', 'Mã kho', 'Warehouse', 70, '', '', 1, 1, 0),
    ('PNE', 'ItemLoCt', 2, 'ma_lo', 'Số lô', 'Lot', 110, '', '', 1, 0, 0),
    ('PNE', 'ItemLoCt', 3, 'ma_vi_tri', 'Vị trí', 'Location', 70, '', '', 1, 0, 0),
    ('PNE', 'ItemLoCt', 4, 'so_luong', 'Số lượng', 'Quantity', 80, 'SL', '', 1, 0, 0),
    ('PNE', 'ItemLoCt', 5, 'ton13', 'Tồn lô', 'Lot stock', 80, 'SL', '', 1, 1, 0),
    ('PNE', 'ItemLoCt', 6, 'ngay_sx', 'Ngày sản xuất', 'Made on', 90, '', 'dd/MM/yyyy', 1, 0, 0),
    ('PNE', 'ItemLoCt', 7, 'ngay_hhsd', 'Hạn sử dụng', 'Expires on', 90, '', 'dd/MM/yyyy', 1, 0, 0),
    ('PNE', 'ItemSeri', 1, 'ma_vt', 'Mã vật tư', 'Item', 90, '', '', 1, 1, 0),
    ('PNE', 'ItemSeri', 2, 'ten_vt', 'Tên vật tư', 'Item name', 200, '', '', 1, 1, 0),
    ('PNE', 'ItemSeri', 3, 'ma_kho', 'Mã kho', 'Warehouse', 70, '', '', 1, 1, 0),
    ('PNE', 'ItemSeri', 4, 'so_luong', 'Số lượng', 'Quantity', 80, 'SL', '', 1, 1, 0),
    ('PNE', 'ItemSeri', 5, 'sl_chon', 'Đã nhập số', 'Numbered', 80, 'SL', '', 1, 1, 0),
    ('PNE', 'ItemSeriCt', 1, 'ma_vt', 'Mã vật tư', 'Item', 90, '', '', 1, 1, 0),
    ('PNE', 'ItemSeriCt', 2, 'so_seri_vt', 'Số serial', 'Serial number', 160, '', '', 1, 0, 0);
