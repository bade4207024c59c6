-- Stands in for the product's procedure DocumentList on Microsoft SQL Server: the documents of the object that a
-- navigator gate points at, in the period of the user's settings.
CREATE PROCEDURE DocumentList @nLink int
AS
SELECT d.link AS LINK, d.num_doc AS NUM_DOC, d.date_doc AS DATE_DOC, d.summa AS SUMMA, d.note AS NOTE
FROM s_doc d
WHERE d.object = (SELECT object FROM gate WHERE link = @nLink)
  AND d.date_doc BETWEEN CONVERT(datetime, dbo.get_val('NASTR_BEGIN_DATE', 'DATE_VALUE', NULL))
                     AND CONVERT(datetime, dbo.get_val('NASTR_END_DATE', 'DATE_VALUE', NULL))
ORDER BY d.date_doc, d.link
