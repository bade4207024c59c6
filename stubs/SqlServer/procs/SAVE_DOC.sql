-- Stands in for the product's procedure SAVE_DOC on Microsoft SQL Server: stores the document the client sent in the
-- temp tables #hdr (header; link > 0 updates that document, otherwise a new one) and #<alias>_str (its lines, which
-- replace the stored ones). Result 0 is the document's link, result 1 the save protocol (htmlcode).
CREATE PROCEDURE SAVE_DOC @cObjCode varchar(100)
AS
DECLARE @nObj int, @cAlias varchar(100), @nLink int, @cNum varchar(20), @cLink varchar(20)
SET @nObj = dbo.obj_id(@cObjCode)
SELECT @cAlias = value FROM s_obj_props WHERE object = @nObj AND prop_code = 'ALIAS'
SELECT @nLink = link, @cNum = num_doc FROM #hdr
IF EXISTS (SELECT 1 FROM s_doc WHERE link = @nLink AND object = @nObj)
    UPDATE s_doc SET num_doc = h.num_doc, date_doc = h.date_doc, summa = h.summa, note = h.note
    FROM #hdr h WHERE s_doc.link = @nLink
ELSE
BEGIN
    INSERT INTO s_doc (object, num_doc, date_doc, summa, note, users)
    SELECT @nObj, num_doc, date_doc, summa, note, user_id() FROM #hdr
    SET @nLink = SCOPE_IDENTITY()
END
DELETE s_doc_str WHERE link_up = @nLink
SET @cLink = CONVERT(varchar(20), @nLink)
EXEC('INSERT INTO s_doc_str (link_up, kbk, summa) SELECT ' + @cLink + ', kbk, summa FROM #' + @cAlias + '_STR')
SELECT @nLink AS link
SELECT N'<html><body><h3>Протокол сохранения</h3><p>Документ № ' + ISNULL(@cNum, '') + N' сохранен</p></body></html>' AS htmlcode
RETURN 0
