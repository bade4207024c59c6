-- Stands in for the product's procedure g_admin_users_groups on Microsoft SQL Server: with @nFlagCode = 7 the users
-- of the database (UID, NAME = login name).
CREATE PROCEDURE g_admin_users_groups @nFlagCode int
AS
IF @nFlagCode = 7
    SELECT uid AS UID, name AS NAME FROM sysusers WHERE uid > 1 ORDER BY name
