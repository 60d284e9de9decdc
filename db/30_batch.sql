-- Serial-tracked items (MgSerial.GetItemSeris): 1 asks for one serial number to each unit of a
-- voucher line of the item, as lo_yn = 1 asks for its lots (MgBatch.GetItemBatch).
ALTER TABLE dmvt ADD COLUMN IF NOT EXISTS seri_yn int DEFAULT 0;
