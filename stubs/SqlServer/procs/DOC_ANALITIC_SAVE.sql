-- Stands in for the product's procedure DOC_ANALITIC_SAVE on Microsoft SQL Server: sets (checked 1) or removes (0) the
-- signs of the temp table @cChecks (checked, NOTE = the sign's link) on the documents of the temp table @cTable (LINK);
-- 2 leaves a sign as it is. Errors go out as #MSG#<text>#.
CREATE PROCEDURE DOC_ANALITIC_SAVE @cTable varchar(100), @cCode varchar(100), @cChecks varchar(100)
AS
CREATE TABLE #save_links (link int)
CREATE TABLE #save_checks (checked int, note int)
EXEC('INSERT INTO #save_links (link) SELECT LINK FROM ' + @cTable)
EXEC('INSERT INTO #save_checks (checked, note) SELECT checked, NOTE FROM ' + @cChecks)
IF EXISTS (SELECT 1 FROM #save_links l WHERE NOT EXISTS (SELECT 1 FROM s_doc d WHERE d.link = l.link AND d.object = dbo.obj_id(@cCode)))
BEGIN
    RAISERROR(N'#MSG#Документ не найден среди документов %s#', 16, 1, @cCode)
    RETURN
END
DELETE FROM s_doc_analitic
WHERE link_doc IN (SELECT link FROM #save_links) AND analitic IN (SELECT note FROM #save_checks WHERE checked = 0)
INSERT INTO s_doc_analitic (link_doc, analitic, auto)
SELECT l.link, c.note, 0
FROM #save_links l CROSS JOIN #save_checks c
WHERE c.checked = 1 AND NOT EXISTS (SELECT 1 FROM s_doc_analitic d WHERE d.link_doc = l.link AND d.analitic = c.note)
DROP TABLE #save_links
DROP TABLE #save_checks
