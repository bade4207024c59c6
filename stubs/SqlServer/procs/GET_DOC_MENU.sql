-- Stands in for the product's procedure GET_DOC_MENU on Microsoft SQL Server: the toolbar of an object (GetToolbar).
-- @code - menu code (object code or MAIN_MENU_WEB), @visibility1/@visibility2 - where the tools are shown,
-- @nLinkObjVar - object_var of the navigator gate (tools of one query variant), NULL for all.
CREATE PROCEDURE GET_DOC_MENU @code varchar(100), @visibility1 int = NULL, @visibility2 int = NULL, @nLinkObjVar varchar(100) = NULL
AS
SELECT m.tool_key AS TOOL_KEY, m.parent_key AS PARENT_KEY, m.caption AS CAPTION, m.tool_type AS TOOL_TYPE,
       m.tag AS TAG, m.icon AS ICON, m.access AS ACCESS, m.first_in_group AS FIRST_IN_GROUP
FROM doc_menu m
WHERE m.code = @code
  AND m.visibility IN (@visibility1, @visibility2)
  AND (m.object_var IS NULL OR CAST(m.object_var AS varchar(100)) = @nLinkObjVar)
ORDER BY m.orders
