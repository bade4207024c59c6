-- Stands in for the product's procedure obj on Microsoft SQL Server: the properties of an object
-- (one row; the client reads LINK, CODE, NAME, SelectRecordsMethodSQL, RemoveObjectMethodSQL, CloseCode, ObjectAccess).
CREATE PROCEDURE obj @cObj varchar(100)
AS
SELECT o.link AS LINK, o.code AS CODE, o.name AS NAME, o.type AS TYPE, c.code AS CLASS_CODE,
       m.select_sql AS SelectRecordsMethodSQL, m.remove_sql AS RemoveObjectMethodSQL,
       m.close_code AS CloseCode, m.access AS ObjectAccess
FROM s_objects o
LEFT JOIN s_objects c ON c.link = o.object
LEFT JOIN s_obj_methods m ON m.object = o.link
WHERE o.code = @cObj
