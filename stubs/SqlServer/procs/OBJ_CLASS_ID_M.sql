-- Stands in for the product's function dbo.OBJ_CLASS_ID_M on Microsoft SQL Server: the objects of the classes named
-- in a comma-separated list of class codes.
CREATE FUNCTION dbo.OBJ_CLASS_ID_M (@cClasses varchar(1000))
RETURNS TABLE
AS
RETURN (SELECT o.link AS LINK, o.code AS CODE, o.name AS NAME FROM s_objects o JOIN s_objects c ON c.link = o.object
        WHERE ',' + REPLACE(@cClasses, ' ', '') + ',' LIKE '%,' + c.code + ',%')
