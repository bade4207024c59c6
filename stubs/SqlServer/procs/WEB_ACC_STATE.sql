-- Stands in for the product's procedure WEB_ACC_STATE on Microsoft SQL Server: the state of personal account @nAccount
-- on @dDate (FormState "ACC_STATE"). Result 0 describes the grid's columns (gc_* controls), result 1 the properties
-- (OBJECT_CODE names the saved grid layout), result 2 per KBK the year's limits, the cash spent by payment orders from
-- the start of the date's year up to the date (lines whose budget account belongs to the personal account), the rest.
CREATE PROCEDURE WEB_ACC_STATE @nAccount int, @dDate datetime
AS
DECLARE @nObj int
SET @nObj = dbo.obj_id('ACC_STATE')
IF NOT EXISTS (SELECT 1 FROM s_pers_account WHERE link = @nAccount)
BEGIN
    RAISERROR('#MSG#Лицевой счет %d не найден#', 16, 1, @nAccount)
    RETURN 1
END
SELECT obj_code AS OBJ_CODE, asp_type AS ASP_TYPE, field_alias AS FIELD_ALIAS, field_data AS FIELD_DATA, title AS TITLE,
       visible AS VISIBLE, read_only AS READ_ONLY
FROM s_obj_controls WHERE object = @nObj AND SUBSTRING(asp_type, 1, 3) = 'gc_' ORDER BY orders
SELECT prop_code AS PROP_CODE, value AS VALUE FROM s_obj_props WHERE object = @nObj
CREATE TABLE #acc_state (kbk varchar(20), summa_limit money, summa_pay money)
INSERT INTO #acc_state (kbk, summa_limit, summa_pay)
SELECT kbk, summa, 0 FROM s_limit WHERE account = @nAccount
INSERT INTO #acc_state (kbk, summa_limit, summa_pay)
SELECT s.kbk, 0, s.summa
FROM s_doc_str s
JOIN s_doc d ON d.link = s.link_up
JOIN s_doc_str_attr t ON t.link_str = s.link
JOIN s_baccount a ON a.link = t.baccount
WHERE a.bcorr = @nAccount AND d.date_doc <= @dDate
  AND d.date_doc >= CONVERT(datetime, SUBSTRING(CONVERT(varchar(8), @dDate, 112), 1, 4) + '0101')
SELECT r.kbk AS KBK, k.name AS NAME, SUM(r.summa_limit) AS SUMMA_LIMIT, SUM(r.summa_pay) AS SUMMA_PAY,
       SUM(r.summa_limit) - SUM(r.summa_pay) AS SUMMA_REST
FROM #acc_state r LEFT JOIN s_kbk k ON k.code = r.kbk
GROUP BY r.kbk, k.name
ORDER BY r.kbk
DROP TABLE #acc_state
RETURN 0
