-- Lookup definitions for FA.Form.LookUpLib: the name the form passes, the table it reads,
-- the key column a typed code is matched on, the name column shown beside it in the pick
-- list, and the pick list's title.
CREATE TABLE lookups (
    lookup_id text PRIMARY KEY, table_name text NOT NULL, key_col text NOT NULL, name_col text NOT NULL,
    title text, title2 text);
INSERT INTO lookups (lookup_id, table_name, key_col, name_col, title, title2) VALUES
    ('dmkh', 'dmkh', 'ma_kh', 'ten_kh', 'Danh mục khách hàng', 'Customers'),
    ('dmgd', 'dmmagd', 'ma_gd', 'ten_gd', 'Danh mục mã giao dịch', 'Transaction codes'),
    ('dmvt', 'dmvt', 'ma_vt', 'ten_vt', 'Danh mục vật tư', 'Items'),
    ('dmkho', 'dmkho', 'ma_kho', 'ten_kho', 'Danh mục kho', 'Warehouses'),
    ('dmnx', 'dmnx', 'tk', 'ten_tk', 'Danh mục tài khoản nhập xuất', 'Accounts'),
    ('dmqddvt', 'dmqddvt', 'dvt', 'he_so', 'Danh mục quy đổi đơn vị tính', 'Unit conversions'),
    ('dmxuattach', 'dmxuattach', 'ma_kieu', 'ma_vt', 'Danh mục kiểu xuất tách', 'Split types'),
    ('dmpokhsx', 'dmpokhsx', 'po_khsx', 'ten_po_khsx', 'Danh mục PO kế hoạch sản xuất', 'Production plan orders');
