-- Stands in for the product's procedure DOC_CONTROL on Microsoft SQL Server: checks the document the client sent in
-- the temp tables #<alias> (header) and #<alias>_str (lines), alias = the object's ALIAS property, before SAVE_DOC.
-- Result 0 is the control protocol (htmlcode), result 1 the state chk (int): 1 passed, 2 warnings only (soft
-- control), 3 errors.
-- With @cTableEodLinks (electronic intake) it checks the intake's documents whose links (numbers in the file) are in
-- that table, after CONVERT_ALIAS_FROM_EOD has turned the intake tables into #<alias>/#<alias>_STR, and accepts the
-- ones without errors into s_doc/s_doc_str: result 0 is the intake protocol (htmlcode), result 1 the links (the new
-- document's link, or minus the number in the file of a document not accepted).
CREATE PROCEDURE DOC_CONTROL @cObjCode varchar(100), @cTableEodLinks varchar(100) = NULL
AS
DECLARE @cAlias varchar(100), @nChk int, @cErrors nvarchar(4000), @cWarnings nvarchar(4000), @mSumma money
SELECT @cAlias = value FROM s_obj_props WHERE object = dbo.obj_id(@cObjCode) AND prop_code = 'ALIAS'
IF @cTableEodLinks IS NOT NULL
BEGIN
    DECLARE @nObj int, @nEod int, @nNew int, @cEod varchar(20), @cNew varchar(20), @cRows nvarchar(max), @nAccepted int,
        @cNum varchar(20), @dDate datetime, @mLines money
    SET @nObj = dbo.obj_id(@cObjCode)
    EXEC CONVERT_ALIAS_FROM_EOD @cObjCode, 0
    CREATE TABLE #doc_control_eod (link int, num_doc varchar(20), date_doc datetime, summa money, note varchar(210),
        corr int, corr_name varchar(250), corr_inn varchar(13), lines money, errors nvarchar(1000), new_link int)
    EXEC('INSERT INTO #doc_control_eod (link, num_doc, date_doc, summa, note, corr, corr_name, corr_inn, lines) '
       + 'SELECT h.link, h.num_doc, h.date_doc, h.summa, h.note, h.corr, h.corr_name, h.corr_inn, '
       + '(SELECT SUM(s.summa) FROM #' + @cAlias + '_STR s WHERE s.link_up = h.link) FROM #' + @cAlias + ' h '
       + 'WHERE h.link IN (SELECT link FROM ' + @cTableEodLinks + ')')
    UPDATE #doc_control_eod SET errors =
          CASE WHEN ISNULL(LTRIM(RTRIM(num_doc)), '') = '' THEN N'Не указан номер документа. ' ELSE '' END
        + CASE WHEN date_doc IS NULL THEN N'Не указана дата документа. ' ELSE '' END
        + CASE WHEN ISNULL(summa, 0) <= 0 THEN N'Сумма документа должна быть больше нуля. ' ELSE '' END
        + CASE WHEN EXISTS (SELECT 1 FROM s_doc d WHERE d.object = @nObj AND d.num_doc = #doc_control_eod.num_doc
                            AND d.date_doc = #doc_control_eod.date_doc) THEN N'Документ с этим номером и датой уже есть. ' ELSE '' END
    SET @cRows = ''
    SET @nAccepted = 0
    SELECT @nEod = MIN(link) FROM #doc_control_eod
    WHILE @nEod IS NOT NULL
    BEGIN
        IF EXISTS (SELECT 1 FROM #doc_control_eod WHERE link = @nEod AND errors = '')
        BEGIN
            INSERT INTO s_doc (object, num_doc, date_doc, summa, note, corr, corr_name, corr_inn, users)
            SELECT @nObj, num_doc, date_doc, summa, note, corr, corr_name, corr_inn, user_id() FROM #doc_control_eod WHERE link = @nEod
            SET @nNew = SCOPE_IDENTITY()
            UPDATE #doc_control_eod SET new_link = @nNew WHERE link = @nEod
            SET @cEod = CONVERT(varchar(20), @nEod)
            SET @cNew = CONVERT(varchar(20), @nNew)
            EXEC('INSERT INTO s_doc_str (link_up, kbk, summa) SELECT ' + @cNew + ', kbk, summa FROM #' + @cAlias + '_STR WHERE link_up = ' + @cEod)
            SET @nAccepted = @nAccepted + 1
        END
        SELECT @cNum = num_doc, @dDate = date_doc, @mSumma = summa, @mLines = lines, @cErrors = errors, @nNew = new_link
        FROM #doc_control_eod WHERE link = @nEod
        SET @cRows = @cRows + N'<tr><td>' + ISNULL(@cNum, '') + N'</td><td>' + ISNULL(CONVERT(varchar(10), @dDate, 104), '')
             + N'</td><td>' + ISNULL(CONVERT(varchar(30), @mSumma), '') + N'</td><td>'
             + CASE WHEN @nNew IS NULL THEN N'Не принят: ' + @cErrors ELSE N'Принят'
                    + CASE WHEN @mLines IS NOT NULL AND @mLines <> @mSumma THEN N'. Сумма строк расшифровки не равна сумме документа' ELSE '' END END
             + N'</td></tr>'
        SELECT @nEod = MIN(link) FROM #doc_control_eod WHERE link > @nEod
    END
    SELECT N'<html><body><h3>Протокол электронного приема</h3><table border="1"><tr><th>Номер</th><th>Дата</th><th>Сумма</th>'
         + N'<th>Результат</th></tr>' + @cRows + N'</table><p>Принято документов: ' + CONVERT(varchar(10), @nAccepted)
         + N' из ' + CONVERT(varchar(10), (SELECT COUNT(*) FROM #doc_control_eod)) + N'</p></body></html>' AS htmlcode
    SELECT ISNULL(new_link, -link) AS link FROM #doc_control_eod ORDER BY link
    DROP TABLE #doc_control_eod
    RETURN 0
END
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
