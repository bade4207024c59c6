-- Stands in for the product's procedure DocumentList on Microsoft SQL Server: the documents of the object that a
-- navigator gate points at, in the period of the user's settings; for a gate of a dictionary (DICTIONARY_KBK) its rows.
CREATE PROCEDURE DocumentList @nLink int
AS
IF (SELECT o.code FROM gate g JOIN s_objects o ON o.link = g.object WHERE g.link = @nLink) = 'DICTIONARY_KBK'
BEGIN
    SELECT link AS LINK, code AS CODE, name AS NAME FROM s_kbk ORDER BY code
    RETURN 0
END
SELECT d.link AS LINK, d.num_doc AS NUM_DOC, d.date_doc AS DATE_DOC, d.summa AS SUMMA, d.note AS NOTE
FROM s_doc d
WHERE d.object = (SELECT object FROM gate WHERE link = @nLink)
  AND d.date_doc BETWEEN CONVERT(datetime, dbo.get_val('NASTR_BEGIN_DATE', 'DATE_VALUE', NULL))
                     AND CONVERT(datetime, dbo.get_val('NASTR_END_DATE', 'DATE_VALUE', NULL))
ORDER BY d.date_doc, d.link
