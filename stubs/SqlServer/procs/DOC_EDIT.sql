-- Stands in for the product's procedure DOC_EDIT on Microsoft SQL Server: a document's tables for its card.
-- Result 0 names the tables (calias, orders); result 1 is the header (link_up - the parent document, corr - the
-- correspondent and its attributes, the extra attributes), result 2 the lines (with their budget account and
-- operation), result 3 the basis lines; a card with a grid on <alias>_CAND also gets result 4, the candidate lines,
-- empty until the card fills them. @nLink = -1 gives a typed template row for a new document (current date from the
-- settings). DOCUMENT_MODE_PRIMARY_IMAGE (a scan) has the header only.
CREATE PROCEDURE DOC_EDIT @nLink int, @cObjCode varchar(100)
AS
DECLARE @cAlias varchar(100), @nCand int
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
SELECT @nCand = COUNT(*) FROM s_obj_controls
WHERE object = dbo.obj_id(@cObjCode) AND asp_type = 'grid' AND field_alias = @cAlias + '_CAND'
IF @nCand = 0
    SELECT @cAlias AS calias, 1 AS orders
    UNION ALL
    SELECT @cAlias + '_STR', 2
    UNION ALL
    SELECT 'basis', 3
ELSE
    SELECT @cAlias AS calias, 1 AS orders
    UNION ALL
    SELECT @cAlias + '_STR', 2
    UNION ALL
    SELECT 'basis', 3
    UNION ALL
    SELECT @cAlias + '_CAND', 4
IF @nLink = -1
    SELECT -1 AS link, CONVERT(int, NULL) AS link_up, CONVERT(varchar(20), '') AS num_doc,
           CONVERT(datetime, dbo.get_val('NASTR_RASH_DATE', 'DATE_VALUE', NULL)) AS date_doc,
           CONVERT(money, 0) AS summa, CONVERT(varchar(210), '') AS note,
           CONVERT(int, NULL) AS corr, CONVERT(varchar(250), NULL) AS corr_name, CONVERT(varchar(13), NULL) AS corr_inn,
           CONVERT(varchar(254), NULL) AS boss, CONVERT(varchar(254), NULL) AS buh_fio, CONVERT(varchar(254), NULL) AS isp_fio,
           CONVERT(varchar(254), NULL) AS isp_dol, CONVERT(varchar(254), NULL) AS isp_phone,
           CONVERT(varchar(2), NULL) AS status_sost, CONVERT(varchar(11), NULL) AS oktmo, CONVERT(varchar(2), NULL) AS osn_plat,
           CONVERT(datetime, NULL) AS date_nal_doc
ELSE
    SELECT d.link, d.link_up, d.num_doc, d.date_doc, d.summa, d.note, d.corr, d.corr_name, d.corr_inn, d.boss, d.buh_fio,
           d.isp_fio, d.isp_dol, d.isp_phone, a.status_sost, a.oktmo, a.osn_plat, a.date_nal_doc
    FROM s_doc d LEFT JOIN s_doc_attr a ON a.link = d.link WHERE d.link = @nLink
SELECT s.link, s.link_up, s.kbk, s.summa, t.baccount, c.bcorr, t.oper, o.oper_sname, o.cdebit, o.ccredit
FROM s_doc_str s
LEFT JOIN s_doc_str_attr t ON t.link_str = s.link
LEFT JOIN s_baccount c ON c.link = t.baccount
LEFT JOIN s_oper_prov o ON o.oper = t.oper
WHERE s.link_up = @nLink
SELECT link, link_up, number, [date], cbasis FROM s_doc_basis WHERE link_up = @nLink
IF @nCand > 0
    SELECT link, link_up, kbk, summa FROM s_doc_str WHERE 1 = 0
RETURN 0
