-- Stands in for the product's procedure SAVE_DOC on Microsoft SQL Server: stores the document the client sent in the
-- temp tables #<alias> (header with its parent link_up, correspondent and extra attributes; link of an existing
-- document updates it, otherwise a new one), #<alias>_str (its lines with their budget account and operation) and
-- #basis (its basis lines); lines and basis lines replace the stored ones, alias = the object's ALIAS property.
-- Result 0 is the document's link, result 1 the save protocol (htmlcode). A scan (DOCUMENT_MODE_PRIMARY_IMAGE) is
-- added to s_primary_image.
CREATE PROCEDURE SAVE_DOC @cObjCode varchar(100)
AS
DECLARE @nObj int, @cAlias varchar(100), @nLink int, @cNum varchar(20), @cLink varchar(20), @nLast int
SET @nObj = dbo.obj_id(@cObjCode)
SELECT @cAlias = value FROM s_obj_props WHERE object = @nObj AND prop_code = 'ALIAS'
IF @cObjCode = 'DOCUMENT_MODE_PRIMARY_IMAGE'
BEGIN
    EXEC('INSERT INTO s_primary_image (link_doc, path, filename, note, date) SELECT link_doc, path, filename, note, date FROM #' + @cAlias)
    SET @nLink = @@IDENTITY
    SELECT @nLink AS link
    SELECT N'<html><body><h3>Протокол сохранения</h3><p>Первичный документ сохранен</p></body></html>' AS htmlcode
    RETURN 0
END
CREATE TABLE #save_doc_hdr (link int, link_up int, num_doc varchar(20), date_doc datetime, summa money, note varchar(210),
  corr int, corr_name varchar(250), corr_inn varchar(13), boss varchar(254), buh_fio varchar(254), isp_fio varchar(254),
  isp_dol varchar(254), isp_phone varchar(254), status_sost varchar(2), oktmo varchar(11), osn_plat varchar(2), date_nal_doc datetime)
EXEC('INSERT INTO #save_doc_hdr (link, link_up, num_doc, date_doc, summa, note, corr, corr_name, corr_inn, boss, buh_fio, isp_fio, isp_dol, isp_phone, '
   + 'status_sost, oktmo, osn_plat, date_nal_doc) SELECT link, link_up, num_doc, date_doc, summa, note, corr, corr_name, corr_inn, boss, buh_fio, '
   + 'isp_fio, isp_dol, isp_phone, status_sost, oktmo, osn_plat, date_nal_doc FROM #' + @cAlias)
SELECT @nLink = link, @cNum = num_doc FROM #save_doc_hdr
IF EXISTS (SELECT 1 FROM s_doc WHERE link = @nLink AND object = @nObj)
    UPDATE s_doc SET link_up = h.link_up, num_doc = h.num_doc, date_doc = h.date_doc, summa = h.summa, note = h.note,
           corr = h.corr, corr_name = h.corr_name, corr_inn = h.corr_inn, boss = h.boss, buh_fio = h.buh_fio,
           isp_fio = h.isp_fio, isp_dol = h.isp_dol, isp_phone = h.isp_phone
    FROM #save_doc_hdr h WHERE s_doc.link = @nLink
ELSE
BEGIN
    INSERT INTO s_doc (object, link_up, num_doc, date_doc, summa, note, corr, corr_name, corr_inn, boss, buh_fio, isp_fio,
                       isp_dol, isp_phone, users)
    SELECT @nObj, link_up, num_doc, date_doc, summa, note, corr, corr_name, corr_inn, boss, buh_fio, isp_fio, isp_dol,
           isp_phone, user_id() FROM #save_doc_hdr
    SET @nLink = SCOPE_IDENTITY()
END
DELETE s_doc_attr WHERE link = @nLink
INSERT INTO s_doc_attr (link, status_sost, oktmo, osn_plat, date_nal_doc)
SELECT @nLink, status_sost, oktmo, osn_plat, date_nal_doc FROM #save_doc_hdr
DROP TABLE #save_doc_hdr
DELETE s_doc_str_attr WHERE link_str IN (SELECT link FROM s_doc_str WHERE link_up = @nLink)
DELETE s_doc_str WHERE link_up = @nLink
SET @cLink = CONVERT(varchar(20), @nLink)
CREATE TABLE #save_doc_str (n int IDENTITY(1, 1), kbk varchar(20), summa decimal(17, 2), baccount int, oper varchar(10))
EXEC('INSERT INTO #save_doc_str (kbk, summa, baccount, oper) SELECT kbk, summa, baccount, oper FROM #' + @cAlias + '_STR')
INSERT INTO s_doc_str (link_up, kbk, summa) SELECT @nLink, kbk, summa FROM #save_doc_str ORDER BY n
SET @nLast = SCOPE_IDENTITY()
INSERT INTO s_doc_str_attr (link_str, baccount, oper)
SELECT @nLast - (SELECT COUNT(*) FROM #save_doc_str) + n, baccount, oper FROM #save_doc_str
DROP TABLE #save_doc_str
DELETE s_doc_basis WHERE link_up = @nLink
EXEC('INSERT INTO s_doc_basis (link_up, number, [date], cbasis) SELECT ' + @cLink + ', number, [date], cbasis FROM #basis')
SELECT @nLink AS link
SELECT N'<html><body><h3>Протокол сохранения</h3><p>Документ № ' + ISNULL(@cNum, '') + N' сохранен</p></body></html>' AS htmlcode
RETURN 0
