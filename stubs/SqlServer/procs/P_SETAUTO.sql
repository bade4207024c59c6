-- Stands in for the product's procedure P_SETAUTO on Microsoft SQL Server: runs the automat @cAutomat over the documents
-- of #TABLE_FOR_AUTOMAT (LINK): each rule of s_analitic_rule that a document meets gives it the rule's sign (auto = 1).
CREATE PROCEDURE P_SETAUTO @cAutomat varchar(100)
AS
INSERT INTO s_doc_analitic (link_doc, analitic, auto)
SELECT DISTINCT d.link, r.analitic, 1
FROM #TABLE_FOR_AUTOMAT t
JOIN s_doc d ON d.link = t.LINK
JOIN s_analitic a ON a.object = d.object
JOIN s_analitic_rule r ON r.analitic = a.link
WHERE r.automat = @cAutomat
  AND (r.min_summa IS NULL OR d.summa >= r.min_summa)
  AND (r.note_like IS NULL OR d.note LIKE r.note_like)
  AND NOT EXISTS (SELECT 1 FROM s_doc_analitic x WHERE x.link_doc = d.link AND x.analitic = r.analitic)
