-- Stands in for the product's function dbo.get_val on Microsoft SQL Server: a setting's value (field of an object)
-- for a user; the user's own value wins over the common one (users = 0). NULL user = the current user.
CREATE FUNCTION dbo.get_val (@cObj varchar(100), @cField varchar(100), @nUser int)
RETURNS varchar(4000)
AS
BEGIN
    RETURN (SELECT TOP 1 value FROM s_settings
            WHERE object = dbo.obj_id(@cObj) AND field = @cField AND users IN (ISNULL(@nUser, user_id()), 0)
            ORDER BY users DESC)
END
