-- Stands in for the product's function dbo.obj_name on Microsoft SQL Server: the name of an object by its code or link.
CREATE FUNCTION dbo.obj_name (@cObj varchar(100))
RETURNS varchar(255)
AS
BEGIN
    RETURN (SELECT name FROM s_objects WHERE code = @cObj OR CONVERT(varchar(100), link) = @cObj)
END
