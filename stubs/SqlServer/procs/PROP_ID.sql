-- Stands in for the product's function dbo.PROP_ID on Microsoft SQL Server: link of a property by its code.
CREATE FUNCTION dbo.PROP_ID (@cCode varchar(100))
RETURNS int
AS
BEGIN
    RETURN (SELECT link FROM s_objects WHERE code = @cCode)
END
