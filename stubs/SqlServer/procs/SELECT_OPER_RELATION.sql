-- Stands in for the product's procedure SELECT_OPER_RELATION on Microsoft SQL Server: the tree of an operation
-- (FormOperationTree): level 0 the operation of DICTIONARY_OPER_PROV, level 1 the documents whose lines carry it.
-- LINK_SELF is the 1-based place of the parent node in the order the rows come; LINK@CODE opens the journal.
CREATE PROCEDURE SELECT_OPER_RELATION @cOper varchar(10), @nMode int = 0
AS
IF NOT EXISTS (SELECT 1 FROM s_oper_prov WHERE oper = @cOper)
BEGIN
    RAISERROR('#MSG#Операция %s не найдена#', 16, 1, @cOper)
    RETURN 1
END
SELECT 0 AS LEVELS, 0 AS LINK_SELF, o.link AS LINK, 'DICTIONARY_OPER_PROV' AS CODE, 1 AS IMAGE_ID,
       N'Операция ' + o.oper + ' ' + o.oper_sname + N' (Дт ' + o.cdebit + N', Кт ' + o.ccredit + ')' AS NAME
FROM s_oper_prov o WHERE o.oper = @cOper
UNION ALL
SELECT 1, 1, d.link, ob.code, 4,
       ob.name + N' № ' + d.num_doc + N' от ' + CONVERT(varchar(10), CONVERT(datetime, d.date_doc), 104) + N' на сумму '
       + CONVERT(varchar(20), SUM(s.summa))
FROM s_doc_str_attr t
JOIN s_doc_str s ON s.link = t.link_str
JOIN s_doc d ON d.link = s.link_up
JOIN s_objects ob ON ob.link = d.object
WHERE t.oper = @cOper
GROUP BY d.link, ob.code, ob.name, d.num_doc, d.date_doc
RETURN 0
