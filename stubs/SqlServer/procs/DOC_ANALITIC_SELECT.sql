-- Stands in for the product's procedure DOC_ANALITIC_SELECT on Microsoft SQL Server: the analytic signs of the object
-- @cCode for the documents in the temp table named @cTable (LINK). checked: 1 all of them carry the sign, 0 none, 2 some;
-- note: the sign's link; cnote: its name.
CREATE PROCEDURE DOC_ANALITIC_SELECT @cTable varchar(100), @cCode varchar(100)
AS
DECLARE @nDocs int
CREATE TABLE #analitic_links (link int)
EXEC('INSERT INTO #analitic_links (link) SELECT LINK FROM ' + @cTable)
SELECT @nDocs = COUNT(*) FROM #analitic_links
SELECT CAST(CASE (SELECT COUNT(*) FROM s_doc_analitic d JOIN #analitic_links l ON l.link = d.link_doc WHERE d.analitic = a.link)
            WHEN 0 THEN 0 WHEN @nDocs THEN 1 ELSE 2 END AS int) AS checked,
       a.link AS note, a.name AS cnote
FROM s_analitic a
WHERE a.object = dbo.obj_id(@cCode)
ORDER BY a.link
DROP TABLE #analitic_links
