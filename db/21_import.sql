-- Open lines of the source documents that a production voucher (ph88) takes its header item
-- from (Processlib.ProcessData): rework lines (phrew/ctrew, RetrieveItemsFromREW) and
-- width-reduction lines (phhkg/cthkg, RetrieveItemsFromHKG). One row per line: the document
-- columns first, then ln and the line columns. so_luong is what is still open: the approved
-- quantity sl_duyet less what other vouchers (status not '0' or '*') already took through the
-- link columns; the voucher p_stt_rec (the one being edited) does not count against it.

CREATE TYPE tranpxe_line AS (
    stt_rec text, so_ct text, ngay_ct date, ma_kh text, ten_kh text, ln int, ma_vt text, ten_vt text,
    dvt text, he_so numeric, tk_vt text, ma_kieu text, sl_duyet numeric, so_luong numeric);

-- The shared body: p_ph/p_ct name the source tables, p_link/p_link_ln the ph88 link columns,
-- p_kieu the expression giving ma_kieu (NULL when the source lines have none).
CREATE OR REPLACE FUNCTION tranpxe_open(p_ph text, p_ct text, p_link text, p_link_ln text, p_kieu text,
                                        p_ma_dvcs text, p_tu_ngay text, p_den_ngay text, p_ma_kh text, p_stt_rec text)
RETURNS SETOF tranpxe_line
LANGUAGE plpgsql STABLE AS $$
BEGIN
    RETURN QUERY EXECUTE format(
        'SELECT * FROM (SELECT a.stt_rec, a.so_ct, a.ngay_ct, a.ma_kh, k.ten_kh, c.ln, c.ma_vt, v.ten_vt, c.dvt, c.he_so,'
        ' v.tk_vt, %5$s::text, c.sl_duyet, COALESCE(c.sl_duyet, 0) - COALESCE((SELECT sum(p.so_luongn) FROM ph88 p'
        '   WHERE p.%3$I = c.stt_rec AND p.%4$I = c.ln AND COALESCE(p.status, '''') NOT IN (''0'', ''*'')'
        '   AND p.stt_rec <> $5), 0) AS so_luong'
        ' FROM %1$I a JOIN %2$I c ON c.stt_rec = a.stt_rec'
        ' LEFT JOIN dmvt v ON v.ma_vt = c.ma_vt LEFT JOIN dmkh k ON k.ma_kh = a.ma_kh'
        ' WHERE a.ma_dvcs = $1 AND COALESCE(a.status, '''') NOT IN (''0'', ''*'')'
        ' AND a.ngay_ct BETWEEN $2::date AND $3::date AND ($4 = '''' OR a.ma_kh = $4)) x'
        ' WHERE x.so_luong > 0 ORDER BY x.ngay_ct, x.so_ct, x.ln',
        p_ph, p_ct, p_link, p_link_ln, p_kieu)
    USING p_ma_dvcs, p_tu_ngay, p_den_ngay, p_ma_kh, p_stt_rec;
END $$;

-- Called as rewtranpxe(ma_dvcs, date from, date to, customer, ma_gd, current voucher); the
-- form only offers it under ma_gd 1, so ma_gd changes nothing.
CREATE OR REPLACE FUNCTION rewtranpxe(p_ma_dvcs text, p_tu_ngay text, p_den_ngay text, p_ma_kh text, p_ma_gd text, p_stt_rec text)
RETURNS SETOF tranpxe_line LANGUAGE sql STABLE AS $$
    SELECT * FROM tranpxe_open('phrew', 'ctrew', 'stt_rec_rew', 'ln_rew', 'NULL', p_ma_dvcs, p_tu_ngay, p_den_ngay, p_ma_kh, p_stt_rec)
$$;

-- Called as hkgtranpxe(ma_dvcs, date from, date to, customer, current voucher).
CREATE OR REPLACE FUNCTION hkgtranpxe(p_ma_dvcs text, p_tu_ngay text, p_den_ngay text, p_ma_kh text, p_stt_rec text)
RETURNS SETOF tranpxe_line LANGUAGE sql STABLE AS $$
    SELECT * FROM tranpxe_open('phhkg', 'cthkg', 'stt_rec_hkg', 'ln_hkg', 'c.ma_kieu', p_ma_dvcs, p_tu_ngay, p_den_ngay, p_ma_kh, p_stt_rec)
$$;
