-- Stands in for the product's procedure DOC_EDIT on Microsoft SQL Server: a document's tables for its card.
-- Result 0 names the tables (calias, orders); result 1 is the header, result 2 the lines. @nLink = -1 gives a
-- typed template row for a new document (current date from the settings). DOCUMENT_MODE_PRIMARY_IMAGE (a scan) has
-- the header only.
CREATE PROCEDURE DOC_EDIT @nLink int, @cObjCode varchar(100)
AS
DECLARE @cAlias varchar(100)
SELECT @cAlias = value FROM s_obj_props WHERE object = dbo.obj_id(@cObjCode) AND prop_code = 'ALIAS'
IF @cAlias IS NULL
BEGIN
    RAISERROR('#MSG#Объект %s не является документом#', 16, 1, @cObjCode)
    RETURN 1
END
IF @cObjCode = 'DOCUMENT_MODE_PRIMARY_IMAGE'
BEGIN
    SELECT @cAlias AS calias, 1 AS orders
    SELECT link, link_doc, path, filename, note, date FROM s_primary_image WHERE link = @nLink
    RETURN 0
END
SELECT @cAlias AS calias, 1 AS orders
UNION ALL
SELECT @cAlias + '_STR', 2
IF @nLink = -1
    SELECT -1 AS link, CONVERT(varchar(20), '') AS num_doc,
           CONVERT(datetime, dbo.get_val('NASTR_RASH_DATE', 'DATE_VALUE', NULL)) AS date_doc,
           CONVERT(money, 0) AS summa, CONVERT(varchar(210), '') AS note
ELSE
    SELECT link, num_doc, date_doc, summa, note FROM s_doc WHERE link = @nLink
SELECT link, link_up, kbk, summa FROM s_doc_str WHERE link_up = @nLink
RETURN 0
