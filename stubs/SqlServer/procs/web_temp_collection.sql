-- Stands in for the product's procedure web_temp_collection on Microsoft SQL Server, over the documents of the temp
-- table named @cTable (LINK): @nMode 1 removes their analytic signs, 3 gives their break reasons (number: the
-- document's number, text: "<reason> (<who>, <date>)").
CREATE PROCEDURE web_temp_collection @nMode int, @cTable varchar(100)
AS
CREATE TABLE #collection_links (link int)
EXEC('INSERT INTO #collection_links (link) SELECT LINK FROM ' + @cTable)
IF @nMode = 1
    DELETE FROM s_doc_analitic WHERE link_doc IN (SELECT link FROM #collection_links)
IF @nMode = 3
    SELECT d.num_doc AS number, b.reason + N' (' + u.name + N', ' + CONVERT(varchar(10), b.date_break, 104) + N')' AS text
    FROM s_doc_break b
    JOIN #collection_links l ON l.link = b.link_doc
    JOIN s_doc d ON d.link = b.link_doc
    LEFT JOIN s_users u ON u.uid = b.users
    ORDER BY d.num_doc, b.date_break
DROP TABLE #collection_links
