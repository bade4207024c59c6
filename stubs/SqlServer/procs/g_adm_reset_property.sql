-- Stands in for the product's procedure g_adm_reset_property on Microsoft SQL Server: drops a user's own value of an
-- object's property (and the records of a reference property), so the common value holds for the user again.
CREATE PROCEDURE g_adm_reset_property @cObj varchar(100), @cProp varchar(100), @nUser int
AS
DELETE FROM s_settings WHERE object = dbo.obj_id(@cObj) AND field = @cProp AND users = @nUser
DELETE FROM s_settings_rec WHERE object = dbo.obj_id(@cObj) AND field = @cProp AND users = @nUser
