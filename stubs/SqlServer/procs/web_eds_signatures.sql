-- Stands in for the product's procedure web_eds_signatures on Microsoft SQL Server: electronic signatures of the
-- documents of object @cObjCode whose links (and signatures) are in the temp table named by @cTable (link, sign).
-- 'list': result 0 these documents with their stored signatures, if any (link hidden), result 1 the rows to sign
-- (link, text: the document as text, what the client signs). A scan (DOCUMENT_MODE_PRIMARY_IMAGE) is described from
-- its row of s_primary_image (file name, date, note) as a document is from s_doc. 'set': stores the signatures (the user's earlier
-- signature of a document is replaced) and returns the HTML report (htmlcode) naming the signed documents. (The
-- dates go through CONVERT(datetime, ...) before the style 104 text: the stand-in knows a value's type there, not a
-- column's.)
CREATE PROCEDURE web_eds_signatures @cMode varchar(10), @cObjCode varchar(100), @cTable varchar(100)
AS
DECLARE @cHtml nvarchar(4000), @nCount int
CREATE TABLE #eds_in (orders int IDENTITY(1, 1), link int, sign varchar(max))
EXEC('INSERT INTO #eds_in (link, sign) SELECT link, sign FROM ' + @cTable)
IF @cMode = 'set'
BEGIN
    DELETE FROM s_eds_sign WHERE obj_code = @cObjCode AND users = user_id()
        AND doc_link IN (SELECT link FROM #eds_in WHERE ISNULL(sign, '') <> '')
    INSERT INTO s_eds_sign (obj_code, doc_link, sign, users, date_sign)
    SELECT @cObjCode, link, sign, user_id(), getdate() FROM #eds_in WHERE ISNULL(sign, '') <> '' ORDER BY orders
    SET @cHtml = ''
    SELECT @cHtml = @cHtml + N'<li>№ ' + COALESCE(d.num_doc, p.filename, CONVERT(varchar(20), e.link))
         + ISNULL(N' от ' + CONVERT(varchar(10), CONVERT(datetime, COALESCE(d.date_doc, p.date)), 104), '') + '</li>'
    FROM #eds_in e LEFT JOIN s_doc d ON d.link = e.link AND d.object = dbo.obj_id(@cObjCode)
        LEFT JOIN s_primary_image p ON p.link = e.link AND @cObjCode = 'DOCUMENT_MODE_PRIMARY_IMAGE'
    WHERE ISNULL(e.sign, '') <> '' ORDER BY e.orders
    SELECT @nCount = COUNT(*) FROM #eds_in WHERE ISNULL(sign, '') <> ''
    SELECT N'<html><body><h3>Установка ЭЦП</h3><p>Подписано документов: ' + CONVERT(varchar(10), @nCount) + '</p><ul>'
         + @cHtml + N'</ul></body></html>' AS htmlcode
END
ELSE
BEGIN
    SELECT e.link, COALESCE(d.num_doc, p.filename, CONVERT(varchar(20), e.link)) AS [Документ],
           COALESCE(d.date_doc, p.date) AS [Дата документа], u.name AS [Подписал], s.date_sign AS [Дата подписи], s.sign AS [Подпись]
    FROM #eds_in e LEFT JOIN s_doc d ON d.link = e.link AND d.object = dbo.obj_id(@cObjCode)
        LEFT JOIN s_primary_image p ON p.link = e.link AND @cObjCode = 'DOCUMENT_MODE_PRIMARY_IMAGE'
        LEFT JOIN s_eds_sign s ON s.obj_code = @cObjCode AND s.doc_link = e.link
        LEFT JOIN s_users u ON u.uid = s.users
    ORDER BY e.orders, s.date_sign
    SELECT e.link, COALESCE(o.name + N' № ' + d.num_doc + N' от ' + CONVERT(varchar(10), CONVERT(datetime, d.date_doc), 104)
           + N' на сумму ' + CONVERT(varchar(30), d.summa) + N': ' + ISNULL(d.note, ''), N'Первичный документ ' + p.filename
           + ISNULL(N' от ' + CONVERT(varchar(10), CONVERT(datetime, p.date), 104), '') + N': ' + ISNULL(p.note, ''),
           CONVERT(varchar(20), e.link)) AS text
    FROM #eds_in e LEFT JOIN s_doc d ON d.link = e.link AND d.object = dbo.obj_id(@cObjCode)
        LEFT JOIN s_primary_image p ON p.link = e.link AND @cObjCode = 'DOCUMENT_MODE_PRIMARY_IMAGE'
        LEFT JOIN s_objects o ON o.link = d.object
    ORDER BY e.orders
END
DROP TABLE #eds_in
RETURN 0
