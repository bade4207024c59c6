-- Stands in for the product's procedure web_eod_form_text on Microsoft SQL Server: the text of the EOD file
-- ("посылка") of the documents of object @cDocCode whose links are in the table @cTable (#eodlinks of GetEodFileTxt).
-- Result 0 is the text: a title line "ПОСЫЛКА|code|count", then one line per document
-- "num_doc|dd.MM.yyyy|summa|note" (by date and link); @filename is PP<yyMMdd of the current date>.txt. When the
-- object is no document or none of the links is its document, the result is the error text and the return value 1.
CREATE PROCEDURE web_eod_form_text @cDocCode varchar(30), @cTable varchar(100), @filename varchar(12) OUTPUT
AS
DECLARE @nObj int, @nCount int, @cText varchar(max), @cLf varchar(1)
SET @cLf = '
'
SET @nObj = dbo.obj_id(@cDocCode)
IF NOT EXISTS (SELECT 1 FROM s_obj_props WHERE object = @nObj AND prop_code = 'ALIAS')
BEGIN
    SELECT N'Объект ' + ISNULL(@cDocCode, '') + N' не является документом' AS text
    RETURN 1
END
CREATE TABLE #eod_links (link int)
EXEC('INSERT INTO #eod_links (link) SELECT link FROM ' + @cTable)
SELECT @nCount = COUNT(*) FROM s_doc WHERE object = @nObj AND link IN (SELECT link FROM #eod_links)
IF @nCount = 0
BEGIN
    DROP TABLE #eod_links
    SELECT N'Документы ' + @cDocCode + N' для выгрузки не найдены' AS text
    RETURN 1
END
SET @cText = N'ПОСЫЛКА|' + @cDocCode + '|' + CONVERT(varchar(10), @nCount) + @cLf
SELECT @cText = @cText + num_doc + '|' + CONVERT(varchar(10), CONVERT(datetime, date_doc), 104) + '|'
       + CONVERT(varchar(20), CONVERT(money, summa)) + '|' + ISNULL(note, '') + @cLf
FROM s_doc
WHERE object = @nObj AND link IN (SELECT link FROM #eod_links)
ORDER BY date_doc, link
DROP TABLE #eod_links
SET @filename = 'PP' + SUBSTRING(CONVERT(varchar(8), CONVERT(datetime, dbo.get_val('NASTR_RASH_DATE', 'DATE_VALUE', NULL)), 112), 3, 6) + '.txt'
SELECT @cText AS text
RETURN 0
