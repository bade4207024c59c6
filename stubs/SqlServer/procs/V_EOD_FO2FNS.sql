-- Stands in for the product's procedure V_EOD_FO2FNS on Microsoft SQL Server: the export files for the tax service
-- (28n) of the income documents of type @nType dated @cFrom..@cTo (dd.mm.yyyy or yyyymmdd). Each filter is a link of
-- an object_var row whose object_var_records hold the chosen records, '0' = all: @cImns tax inspections, @cAte OKATO,
-- @cIncome income codes, @cBudget budget accounts. One file per tax inspection: T0<type><SONO><last digit of the
-- year>.txt, a header line and a line per document; @nNotEmpty = 1 leaves out the inspections without documents.
CREATE PROCEDURE V_EOD_FO2FNS @nType int, @cFrom varchar(20), @cTo varchar(20), @cImns varchar(20), @cAte varchar(20),
  @cIncome varchar(20), @cBudget varchar(20), @cToday varchar(20), @nNotEmpty int = 0
AS
DECLARE @dFrom datetime, @dTo datetime, @nImns int, @cSono varchar(4), @cText varchar(8000), @nCount int, @cCrLf varchar(2)
SET @cCrLf = '
'
SET @dFrom = CONVERT(datetime, @cFrom)
SET @dTo = CONVERT(datetime, @cTo)
CREATE TABLE #fo2fns_doc (imns int, date_doc datetime, num_doc varchar(20), line varchar(500))
INSERT INTO #fo2fns_doc (imns, date_doc, num_doc, line)
SELECT d.imns, d.date_doc, d.num_doc,
       d.num_doc + ';' + CONVERT(varchar(10), d.date_doc, 104) + ';' + a.account + ';' + t.code + ';' + k.code + ';'
       + CONVERT(varchar(20), d.summa) + ';' + d.payer + @cCrLf
FROM s_doc_income d
JOIN s_account a ON a.link = d.account
JOIN s_ate t ON t.link = d.ate
JOIN s_kbk_income k ON k.link = d.kbk
WHERE d.doc_type = @nType AND d.date_doc BETWEEN @dFrom AND @dTo
  AND (@cImns = '0' OR d.imns IN (SELECT record FROM object_var_records WHERE link_up = CONVERT(int, @cImns)))
  AND (@cAte = '0' OR d.ate IN (SELECT record FROM object_var_records WHERE link_up = CONVERT(int, @cAte)))
  AND (@cIncome = '0' OR d.kbk IN (SELECT record FROM object_var_records WHERE link_up = CONVERT(int, @cIncome)))
  AND (@cBudget = '0' OR d.account IN (SELECT record FROM object_var_records WHERE link_up = CONVERT(int, @cBudget)))
CREATE TABLE #fo2fns_file (cNameFile varchar(50), cText varchar(8000))
SET @nImns = 0
WHILE EXISTS (SELECT 1 FROM s_corr WHERE kind = 'IMNS' AND link > @nImns)
BEGIN
    SELECT @nImns = MIN(link) FROM s_corr WHERE kind = 'IMNS' AND link > @nImns
    SELECT @nCount = COUNT(*) FROM #fo2fns_doc WHERE imns = @nImns
    IF (@nCount > 0 OR @nNotEmpty = 0)
       AND (@cImns = '0' OR @nImns IN (SELECT record FROM object_var_records WHERE link_up = CONVERT(int, @cImns)))
    BEGIN
        SET @cSono = ISNULL((SELECT TOP 1 value FROM s_corr_app WHERE link_up = @nImns AND object = dbo.obj_id('COLUMN_DICT_IMNS_SONO')), '0000')
        SET @cText = 'FO2FNS;' + CONVERT(varchar(1), @nType) + ';' + @cSono + ';' + CONVERT(varchar(10), @dFrom, 104) + ';'
            + CONVERT(varchar(10), @dTo, 104) + ';' + @cToday + ';' + CONVERT(varchar(10), @nCount) + @cCrLf
        SELECT @cText = @cText + line FROM #fo2fns_doc WHERE imns = @nImns ORDER BY date_doc, num_doc
        INSERT INTO #fo2fns_file (cNameFile, cText)
        VALUES ('T0' + CONVERT(varchar(1), @nType) + @cSono + SUBSTRING(CONVERT(varchar(10), @dTo, 104), 10, 1) + '.txt', @cText)
    END
END
SELECT cNameFile, cText FROM #fo2fns_file ORDER BY cNameFile
DROP TABLE #fo2fns_doc
DROP TABLE #fo2fns_file
RETURN 0
