-- Stands in for the product's function dbo.obj_id on Microsoft SQL Server: link of an object by its code.
CREATE FUNCTION dbo.obj_id (@cCode varchar(100))
RETURNS int
AS
BEGIN
    RETURN (SELECT link FROM s_objects WHERE code = @cCode)
END
