-- Stands in for the product's procedure DOC_EDIT on Microsoft SQL Server: a document's tables for its card.
-- Result 0 names the tables (calias, orders); result 1 is the header (with its extra attributes), result 2 the lines
-- (with their budget account and operation), result 3 the basis lines. @nLink = -1 gives a typed template row for a
-- new document (current date from the settings).
CREATE PROCEDURE DOC_EDIT @nLink int, @cObjCode varchar(100)
AS
DECLARE @cAlias varchar(100)
SELECT @cAlias = value FROM s_obj_props WHERE object = dbo.obj_id(@cObjCode) AND prop_code = 'ALIAS'
IF @cAlias IS NULL
BEGIN
    RAISERROR('#MSG#Объект %s не является документом#', 16, 1, @cObjCode)
    RETURN 1
END
SELECT @cAlias AS calias, 1 AS orders
UNION ALL
SELECT @cAlias + '_STR', 2
UNION ALL
SELECT 'basis', 3
IF @nLink = -1
    SELECT -1 AS link, CONVERT(varchar(20), '') AS num_doc,
           CONVERT(datetime, dbo.get_val('NASTR_RASH_DATE', 'DATE_VALUE', NULL)) AS date_doc,
           CONVERT(money, 0) AS summa, CONVERT(varchar(210), '') AS note, CONVERT(varchar(2), NULL) AS status_sost,
           CONVERT(varchar(11), NULL) AS oktmo, CONVERT(varchar(2), NULL) AS osn_plat, CONVERT(datetime, NULL) AS date_nal_doc
ELSE
    SELECT d.link, d.num_doc, d.date_doc, d.summa, d.note, a.status_sost, a.oktmo, a.osn_plat, a.date_nal_doc
    FROM s_doc d LEFT JOIN s_doc_attr a ON a.link = d.link WHERE d.link = @nLink
SELECT s.link, s.link_up, s.kbk, s.summa, t.baccount, c.bcorr, t.oper, o.oper_sname, o.cdebit, o.ccredit
FROM s_doc_str s
LEFT JOIN s_doc_str_attr t ON t.link_str = s.link
LEFT JOIN s_account c ON c.link = t.baccount
LEFT JOIN s_oper_prov o ON o.oper = t.oper
WHERE s.link_up = @nLink
SELECT link, link_up, number, [date], cbasis FROM s_doc_basis WHERE link_up = @nLink
RETURN 0
