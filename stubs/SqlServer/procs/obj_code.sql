-- Stands in for the product's function dbo.obj_code on Microsoft SQL Server: the code of an object by its link.
CREATE FUNCTION dbo.obj_code (@nLink int)
RETURNS varchar(100)
AS
BEGIN
    RETURN (SELECT code FROM s_objects WHERE link = @nLink)
END
