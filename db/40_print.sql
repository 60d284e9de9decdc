-- Printing and searching vouchers, and the production-order checks of FA.Business.Inctpxe.

-- Report templates of each subsystem (voucher.reportlib.InitComboReport), listed by rep_id:
-- rep_file names the template file in the report folder (without .rpt); title and title2 are
-- its names in Vietnamese and English. Template 002 prints with hide_yn = 1.
CREATE TABLE dmrpt (sysid text, rep_id text, rep_file text, title text, title2 text, PRIMARY KEY (sysid, rep_id));
INSERT INTO dmrpt (sysid, rep_id, rep_file, title, title2) VALUES
    ('ISAssembly', '001', 'inctpxe', 'Phiếu lắp ráp, tháo dỡ', 'Assembly and disassembly voucher'),
    ('ISAssembly', '002', 'inctpxe', 'Phiếu lắp ráp, tháo dỡ (không in giá)', 'Assembly and disassembly voucher (no prices)');

-- Captions of the print and search dialogs.
INSERT INTO messages (sysid, id, bar, bar2) VALUES
    ('SYS', 'P01', 'In chứng từ', 'Print voucher'),
    ('SYS', 'P02', 'Tiêu đề', 'Title'),
    ('SYS', 'P03', 'Số liên', 'Copies'),
    ('SYS', 'P04', 'Số chứng từ gốc kèm theo', 'Original documents attached'),
    ('SYS', 'P05', 'Mẫu in', 'Template'),
    ('SYS', 'P06', 'Xem', 'Preview'),
    ('SYS', 'P07', 'In', 'Print'),
    ('SYS', 'P08', 'Hủy', 'Cancel'),
    ('SYS', 'S01', 'Số chứng từ từ', 'Number from'),
    ('SYS', 'S02', 'đến', 'to'),
    ('SYS', 'S03', 'Ngày từ', 'Date from'),
    ('SYS', 'S04', 'Mã khách', 'Customer'),
    ('SYS', 'S05', 'Mã vật tư', 'Item'),
    ('SYS', 'S06', 'Nhận', 'OK'),
    ('SYS', 'S07', 'Không có chứng từ nào thỏa điều kiện tìm.', 'No voucher meets the search conditions.');

-- Whether value is one of the comma-separated items of list, e.g. inlist(status, '2,3').
CREATE OR REPLACE FUNCTION inlist(p_value text, p_list text) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$
    SELECT trim(p_value) IN (SELECT trim(x) FROM unnest(string_to_array(p_list, ',')) x)
$$;

-- 1 when so_luong may be taken into line (stt_rec, ln) from production-order line
-- (stt_rec_pd1, ln_tp_pd1): it is at most the ordered quantity less what was already taken,
-- counting this line's own saved quantity as not taken. 0 otherwise, or without that order line.
CREATE OR REPLACE FUNCTION postisdetailscheck(p_stt_rec text, p_ln int, p_so_luong numeric, p_stt_rec_pd1 text, p_ln_tp_pd1 int)
RETURNS int LANGUAGE sql STABLE AS $$
    SELECT coalesce((
        SELECT CASE WHEN p_so_luong <= a.so_luong_yeu_cau - a.so_luong_da_chuyen + coalesce(b.so_luong, 0) THEN 1 ELSE 0 END
        FROM ct87 a LEFT JOIN ct88 b ON b.stt_rec = p_stt_rec AND b.ln = p_ln AND b.stt_rec_pd1 = a.stt_rec AND b.ln_tp_pd1 = a.ln
        WHERE a.stt_rec = p_stt_rec_pd1 AND a.ln = p_ln_tp_pd1), 0)
$$;
