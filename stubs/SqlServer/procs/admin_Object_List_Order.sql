-- Stands in for the product's procedure admin_Object_List_Order on Microsoft SQL Server: the settings tree of an
-- object (LINK, CODE, NAME, LINK_SELF = the parent node): the object first, then the objects that belong to it.
CREATE PROCEDURE admin_Object_List_Order @CodeObject varchar(100)
AS
DECLARE @nRoot int
SET @nRoot = dbo.obj_id(@CodeObject)
SELECT link AS LINK, code AS CODE, name AS NAME, CONVERT(int, NULL) AS LINK_SELF FROM s_objects WHERE link = @nRoot
UNION ALL
SELECT link, code, name, object FROM s_objects WHERE object = @nRoot
