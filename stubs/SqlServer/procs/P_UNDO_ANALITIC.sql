-- Stands in for the product's procedure P_UNDO_ANALITIC on Microsoft SQL Server: takes back the signs the automat set
-- (auto = 1) on the documents of #TABLE_FOR_AUTOMAT (LINK).
CREATE PROCEDURE P_UNDO_ANALITIC
AS
DELETE FROM s_doc_analitic WHERE auto = 1 AND link_doc IN (SELECT LINK FROM #TABLE_FOR_AUTOMAT)
