-- Stands in for the product's procedure set_val on Microsoft SQL Server: stores a setting's value (field of an
-- object) for a user (0 or NULL = everyone), replacing the value stored before.
CREATE PROCEDURE set_val @cObj varchar(100), @cField varchar(100), @nUser int, @cValue varchar(4000)
AS
SET @nUser = ISNULL(@nUser, 0)
IF EXISTS (SELECT 1 FROM s_settings WHERE object = dbo.obj_id(@cObj) AND field = @cField AND users = @nUser)
    UPDATE s_settings SET value = @cValue WHERE object = dbo.obj_id(@cObj) AND field = @cField AND users = @nUser
ELSE
    INSERT INTO s_settings (object, field, users, value) VALUES (dbo.obj_id(@cObj), @cField, @nUser, @cValue)
