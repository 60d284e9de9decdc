-- Stock and lot ledgers, posted from the vouchers by postie and read by the stock balances
-- (solib.Stock.Get_Ton13, incdlo). nxt: 1 received, 2 issued. so_luong is in the item's base
-- unit (quantity times the conversion factor), always positive.
CREATE TABLE ledger_stock (
    stt_rec text, ln int, ma_ct text, ngay_ct date, ma_dvcs text, ma_kho text, ma_vt text,
    nxt int, so_luong numeric, PRIMARY KEY (stt_rec, ln));
CREATE TABLE ledger_lot (
    stt_rec text, ln_item int, ln int, ma_ct text, ngay_ct date, ma_kho text, ma_vt text, ma_lo text,
    nxt int, so_luong numeric, PRIMARY KEY (stt_rec, ln_item, ln));

-- Posts voucher p_stt_rec of ph88, replacing its earlier postings. The header item (ma_vtn at
-- ma_khon, line -32768) and the lines (ma_vt at ma_kho) move in opposite directions: ma_gd 1
-- issues the header and receives the lines, ma_gd 2 receives the header and issues the lines.
-- Its ctlo rows go to the lot ledger with their own nxt. A voucher that no longer exists, or
-- whose status is '0' (not posted) or '*', keeps no postings.
CREATE OR REPLACE FUNCTION postie(p_stt_rec text) RETURNS void LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM ledger_stock WHERE stt_rec = p_stt_rec;
    DELETE FROM ledger_lot WHERE stt_rec = p_stt_rec;

    INSERT INTO ledger_stock (stt_rec, ln, ma_ct, ngay_ct, ma_dvcs, ma_kho, ma_vt, nxt, so_luong)
    SELECT h.stt_rec, -32768, h.ma_ct, h.ngay_ct, h.ma_dvcs, h.ma_khon, h.ma_vtn,
           CASE h.ma_gd WHEN 1 THEN 2 ELSE 1 END,
           COALESCE(h.so_luongn, 0) * COALESCE(NULLIF(h.he_son, 0), 1)
    FROM ph88 h
    WHERE h.stt_rec = p_stt_rec AND h.ma_gd IN (1, 2) AND COALESCE(h.status, '') NOT IN ('0', '*');

    INSERT INTO ledger_stock (stt_rec, ln, ma_ct, ngay_ct, ma_dvcs, ma_kho, ma_vt, nxt, so_luong)
    SELECT c.stt_rec, c.ln, h.ma_ct, h.ngay_ct, h.ma_dvcs, c.ma_kho, c.ma_vt,
           CASE h.ma_gd WHEN 1 THEN 1 ELSE 2 END,
           COALESCE(c.so_luong, 0) * COALESCE(NULLIF(c.he_so, 0), 1)
    FROM ct88 c JOIN ph88 h ON h.stt_rec = c.stt_rec
    WHERE h.stt_rec = p_stt_rec AND h.ma_gd IN (1, 2) AND COALESCE(h.status, '') NOT IN ('0', '*');

    INSERT INTO ledger_lot (stt_rec, ln_item, ln, ma_ct, ngay_ct, ma_kho, ma_vt, ma_lo, nxt, so_luong)
    SELECT l.stt_rec, l.ln_item, l.ln, h.ma_ct, h.ngay_ct, l.ma_kho, l.ma_vt, l.ma_lo, l.nxt,
           COALESCE(l.so_luong, 0) * COALESCE(NULLIF(l.he_so, 0), 1)
    FROM ctlo l JOIN ph88 h ON h.stt_rec = l.stt_rec
    WHERE h.stt_rec = p_stt_rec AND l.nxt IN (1, 2) AND COALESCE(h.status, '') NOT IN ('0', '*');
END $$;

-- Lot balances per warehouse, item and lot from the lot ledger up to p_den_ngay (the program reads
-- ton_cuoi). p_vt, p_vt2, p_kho and p_kho2 are SQL conditions on the ledger's columns (ma_vt,
-- ma_kho, ...), as the program writes them. p_tu_ngay and the last two arguments are accepted as
-- the program passes them and change nothing.
CREATE OR REPLACE FUNCTION incdlo(p_tu_ngay text, p_den_ngay text, p_vt text, p_vt2 text, p_kho text, p_kho2 text,
                                  p_opt1 text, p_opt2 text)
RETURNS TABLE (ma_kho text, ma_vt text, ma_lo text, ton_cuoi numeric)
LANGUAGE plpgsql AS $$
BEGIN
    RETURN QUERY EXECUTE format(
        'SELECT ma_kho, ma_vt, ma_lo, sum(CASE nxt WHEN 1 THEN so_luong ELSE -so_luong END) FROM ledger_lot'
        ' WHERE ngay_ct <= %L::date AND (%s) AND (%s) AND (%s) AND (%s) GROUP BY ma_kho, ma_vt, ma_lo',
        p_den_ngay, p_vt, p_vt2, p_kho, p_kho2);
END $$;

-- Recomputes the status of the source documents (header p_ph_src, lines p_ct_src with approved
-- quantity p_sl_src) that voucher p_stt_rec of p_ct was taken from through its link columns
-- p_link / p_link_ln, from the quantity p_sl that the vouchers (headers p_ph, status not '0'
-- or '*') take. With p_action 'DEL' the voucher itself no longer counts (it is being deleted).
-- The source header gets p_st_none when nothing is taken, p_st_full when every line is taken
-- in full, p_st_partly otherwise.
CREATE OR REPLACE FUNCTION updatestatus(p_ph_src text, p_ct_src text, p_sl_src text, p_ph text, p_ct text, p_sl text,
                                        p_link text, p_link_ln text, p_stt_rec text, p_action text,
                                        p_st_partly text, p_st_full text, p_st_none text)
RETURNS void LANGUAGE plpgsql AS $$
DECLARE
    src text;
    n_open bigint;
    n_taken numeric;
BEGIN
    FOR src IN EXECUTE format('SELECT DISTINCT %1$I FROM %2$I WHERE stt_rec = %3$L AND COALESCE(%1$I, '''') <> ''''',
                              p_link, p_ct, p_stt_rec)
    LOOP
        EXECUTE format(
            'SELECT count(*) FILTER (WHERE COALESCE(t.sl, 0) < COALESCE(s.%1$I, 0)), COALESCE(sum(t.sl), 0)'
            ' FROM %2$I s LEFT JOIN (SELECT c.%3$I AS ln, sum(c.%4$I) AS sl FROM %5$I c JOIN %6$I h ON h.stt_rec = c.stt_rec'
            ' WHERE c.%7$I = %8$L AND COALESCE(h.status, '''') NOT IN (''0'', ''*'') AND (%9$L <> ''DEL'' OR c.stt_rec <> %10$L)'
            ' GROUP BY c.%3$I) t ON t.ln = s.ln WHERE s.stt_rec = %8$L',
            p_sl_src, p_ct_src, p_link_ln, p_sl, p_ct, p_ph, p_link, src, p_action, p_stt_rec)
        INTO n_open, n_taken;
        EXECUTE format('UPDATE %I SET status = %L WHERE stt_rec = %L', p_ph_src,
                       CASE WHEN n_taken = 0 THEN p_st_none WHEN n_open = 0 THEN p_st_full ELSE p_st_partly END, src);
    END LOOP;
END $$;
