-- Stands in for the product's procedure m_get_squery_objects on Microsoft SQL Server: the rows of a query for its
-- settings window. Result 0: the query itself (class_code SQUERY_CLASS), its settings and filters, and the rows of
-- the user's own filter set (SQUERY_USER_OTBOR, link_state = the filter); result 1: their properties (the user's
-- own values and the common ones).
CREATE PROCEDURE m_get_squery_objects @nLink int, @nUser int
AS
CREATE TABLE #sq_rows (link int)
INSERT INTO #sq_rows (link) SELECT link FROM object_var WHERE link = @nLink OR link_self = @nLink
INSERT INTO #sq_rows (link)
SELECT link FROM object_var WHERE users = @nUser AND object = dbo.obj_id('SQUERY_USER_OTBOR')
  AND link_self IN (SELECT link FROM object_var WHERE link_self = @nLink AND users = @nUser AND object = dbo.obj_id('SQUERY_FILTER'))
SELECT ov.link, ov.name, o.code AS obj_code, c.code AS class_code, CONVERT(varchar(30), NULL) AS asp_type, ov.users,
       ov.link_self, ISNULL(ov.link_state, 0) AS link_state, ISNULL(ov.orders, 0) AS orders, ov.name AS title,
       CONVERT(varchar(100), NULL) AS dictionary, CONVERT(varchar(100), NULL) AS dictionary_links
FROM object_var ov
JOIN s_objects o ON o.link = ov.object
LEFT JOIN s_objects c ON c.link = o.object
WHERE ov.link IN (SELECT link FROM #sq_rows) AND ov.object <> dbo.obj_id('SQUERY_USER_VARIANT')
ORDER BY ov.orders, ov.link
SELECT v.link_up, p.code AS prop_code, v.value, v.users
FROM object_var_values v
JOIN s_objects p ON p.link = v.property
WHERE v.link_up IN (SELECT link FROM #sq_rows) AND (v.users IS NULL OR v.users = @nUser)
DROP TABLE #sq_rows
