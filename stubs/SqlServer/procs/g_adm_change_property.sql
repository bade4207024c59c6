-- Stands in for the product's procedure g_adm_change_property on Microsoft SQL Server: stores the value of an object's
-- property for a user (NULL = the common value); of a CASE/MCASE value only the chosen part before its options.
CREATE PROCEDURE g_adm_change_property @cObj varchar(100), @cProp varchar(100), @cValue varchar(4000), @nUser int = NULL
AS
IF CHARINDEX('#', @cValue) > 0 AND EXISTS (SELECT 1 FROM s_obj_prop_desc WHERE object = dbo.obj_id(@cObj) AND code = @cProp
                                           AND data_type IN ('CASE', 'MCASE'))
    SET @cValue = LEFT(@cValue, CHARINDEX('#', @cValue) - 1)
SET @nUser = ISNULL(@nUser, 0)
EXEC set_val @cObj, @cProp, @nUser, @cValue
