-- Stands in for the product's procedure CONVERT_ALIAS_FROM_EOD on Microsoft SQL Server: turns the electronic intake's
-- tables #PP (orders) and #PPST (their lines), made by the client's parser, into the document's tables #<alias> and
-- #<alias>_STR (alias = the object's ALIAS property; link = the order's number in the file). The format's sums
-- (SUM_ZVK, SUM_STR) are in kopecks, the documents' in rubles. The recipient (NAME_RCP, INN_RCP) becomes the
-- document's corr_name and corr_inn, and corr the correspondent of that INN where there is one. With @isShowList = 1 it
-- also returns the list the intake window shows (link first) and in @cText the list's name and its column captions,
-- separated by '&'.
CREATE PROCEDURE CONVERT_ALIAS_FROM_EOD @cObjCode varchar(30), @isShowList tinyint = 0, @cText varchar(8000) = NULL OUTPUT
AS
DECLARE @cAlias varchar(100)
SELECT @cAlias = value FROM s_obj_props WHERE object = dbo.obj_id(@cObjCode) AND prop_code = 'ALIAS'
IF @cAlias IS NULL
BEGIN
    RAISERROR('#MSG#Объект %s не является документом#', 16, 1, @cObjCode)
    RETURN 1
END
EXEC('DELETE FROM #' + @cAlias + '_STR DELETE FROM #' + @cAlias)
EXEC('INSERT INTO #' + @cAlias + ' (link, num_doc, date_doc, summa, note, corr, corr_name, corr_inn) '
   + 'SELECT p.link, LEFT(LTRIM(RTRIM(p.NUM_ZVK)), 20), CONVERT(datetime, p.DATE_ZVK, 104), p.SUM_ZVK / 100.0, LEFT(p.PURPOSE, 210), '
   + '(SELECT MIN(c.link) FROM s_corr c WHERE c.inn = LTRIM(RTRIM(p.INN_RCP))), NULLIF(LEFT(LTRIM(RTRIM(p.NAME_RCP)), 250), ''''), '
   + 'NULLIF(LEFT(LTRIM(RTRIM(p.INN_RCP)), 13), '''') FROM #PP p')
EXEC('INSERT INTO #' + @cAlias + '_STR (link, link_up, kbk, summa) '
   + 'SELECT link, link_up, NULLIF(ISNULL(GLAVA, '''') + ISNULL(RAZDEL, '''') + ISNULL(STATIA, '''') + ISNULL(VID, '''') + ISNULL(E_KLASS, ''''), ''''), SUM_STR / 100.0 FROM #PPST')
IF @isShowList = 1
BEGIN
    SET @cText = @cAlias + N'&Номер&Дата&Сумма&Плательщик&Получатель&Назначение платежа'
    SELECT link, NUM_ZVK, CONVERT(datetime, DATE_ZVK, 104) AS DATE_ZVK, SUM_ZVK / 100.0 AS SUM_ZVK, NAME_PAY, NAME_RCP, PURPOSE FROM #PP ORDER BY link
END
RETURN 0
