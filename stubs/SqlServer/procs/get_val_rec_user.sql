-- Stands in for the product's function dbo.get_val_rec_user on Microsoft SQL Server: the records (links of dictionary
-- rows) stored in a table field of a setting for a user (@nUser 0 = the current user, NULL = the common records),
-- one row per record.
CREATE FUNCTION dbo.get_val_rec_user (@cObj varchar(100), @cField varchar(100), @nUser int)
RETURNS TABLE
AS
RETURN (SELECT record AS RECORD FROM s_settings_rec
        WHERE object = dbo.obj_id(@cObj) AND field = @cField
          AND users = CASE WHEN @nUser IS NULL THEN 0 WHEN @nUser = 0 THEN user_id() ELSE @nUser END)
