-- Stands in for the product's procedure web_eod_save_sample_2_repxml on Microsoft SQL Server: the documents whose
-- links are in the table @cTableLink (#tmpLinks of CreateReestrReport) as one XML text for the registry print
-- (Settings/ppregistry.xslt): <reestr><doc link num_doc date_doc summa note/>...</reestr>, by date and link.
CREATE PROCEDURE web_eod_save_sample_2_repxml @cTableLink varchar(100)
AS
CREATE TABLE #reestr_links (link int)
EXEC('INSERT INTO #reestr_links (link) SELECT link FROM ' + @cTableLink)
SELECT d.link, d.num_doc, d.date_doc, d.summa, d.note
FROM s_doc d
WHERE d.link IN (SELECT link FROM #reestr_links)
ORDER BY d.date_doc, d.link
FOR XML RAW('doc'), ROOT('reestr')
DROP TABLE #reestr_links
RETURN 0
