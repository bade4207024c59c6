-- Stands in for the product's procedure DOC_CONTROL on Microsoft SQL Server: checks the document the client sent in
-- the temp tables #<alias> (header) and #<alias>_str (lines), alias = the object's ALIAS property, before SAVE_DOC.
-- Result 0 is the control protocol (htmlcode), result 1 the state chk (int): 1 passed, 2 warnings only (soft
-- control), 3 errors.
CREATE PROCEDURE DOC_CONTROL @cObjCode varchar(100), @cTableEodLinks varchar(100) = NULL
AS
DECLARE @cAlias varchar(100), @nChk int, @cErrors nvarchar(4000), @cWarnings nvarchar(4000), @mSumma money
SELECT @cAlias = value FROM s_obj_props WHERE object = dbo.obj_id(@cObjCode) AND prop_code = 'ALIAS'
CREATE TABLE #doc_control_hdr (num_doc varchar(20), date_doc datetime, summa money)
CREATE TABLE #doc_control_lines (summa money)
EXEC('INSERT INTO #doc_control_hdr (num_doc, date_doc, summa) SELECT num_doc, date_doc, summa FROM #' + @cAlias)
EXEC('INSERT INTO #doc_control_lines (summa) SELECT summa FROM #' + @cAlias + '_STR')
SET @nChk = 1
SET @cErrors = ''
SET @cWarnings = ''
IF (SELECT COUNT(*) FROM #doc_control_hdr) <> 1
    SET @cErrors = @cErrors + N'<li>Нет заголовка документа</li>'
IF EXISTS (SELECT 1 FROM #doc_control_hdr WHERE ISNULL(LTRIM(RTRIM(num_doc)), '') = '')
    SET @cErrors = @cErrors + N'<li>Не указан номер документа</li>'
IF EXISTS (SELECT 1 FROM #doc_control_hdr WHERE date_doc IS NULL)
    SET @cErrors = @cErrors + N'<li>Не указана дата документа</li>'
IF EXISTS (SELECT 1 FROM #doc_control_hdr WHERE ISNULL(summa, 0) <= 0)
    SET @cErrors = @cErrors + N'<li>Сумма документа должна быть больше нуля</li>'
SELECT @mSumma = SUM(summa) FROM #doc_control_lines
IF @mSumma IS NOT NULL AND @mSumma <> (SELECT ISNULL(summa, 0) FROM #doc_control_hdr)
    SET @cWarnings = @cWarnings + N'<li>Сумма строк расшифровки не равна сумме документа</li>'
DROP TABLE #doc_control_hdr
DROP TABLE #doc_control_lines
IF @cWarnings <> ''
    SET @nChk = 2
IF @cErrors <> ''
    SET @nChk = 3
SELECT N'<html><body><h3>Протокол контроля</h3>'
     + CASE WHEN @cErrors + @cWarnings = '' THEN N'<p>Документ прошел контроль</p>'
            ELSE N'<ul>' + @cErrors + @cWarnings + N'</ul>' END
     + N'</body></html>' AS htmlcode
SELECT @nChk AS chk
RETURN 0
