-- Stands in for the product's procedure SET_GET_PRIMARY_IMAGE on Microsoft SQL Server: the scans (primary images) of
-- documents. @cTable names a temp table of links (link int): @cMode 'list' gives the scans of the documents listed
-- there (link, path, filename, note, date), 'del' removes the scans listed there.
CREATE PROCEDURE SET_GET_PRIMARY_IMAGE @cMode varchar(10), @cTable varchar(100)
AS
IF @cMode = 'list'
    EXEC('SELECT link, path, filename, note, date FROM s_primary_image WHERE link_doc IN (SELECT link FROM ' + @cTable + ') ORDER BY date, link')
IF @cMode = 'del'
    EXEC('DELETE s_primary_image WHERE link IN (SELECT link FROM ' + @cTable + ')')
RETURN 0
