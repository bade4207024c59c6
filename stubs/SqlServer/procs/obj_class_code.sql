-- Stands in for the product's function dbo.obj_class_code on Microsoft SQL Server: the code of an object's class.
CREATE FUNCTION dbo.obj_class_code (@cCode varchar(100))
RETURNS varchar(100)
AS
BEGIN
    RETURN (SELECT c.code FROM s_objects o JOIN s_objects c ON c.link = o.object WHERE o.code = @cCode)
END
