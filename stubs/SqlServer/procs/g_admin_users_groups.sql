-- Stands in for the product's procedure g_admin_users_groups on Microsoft SQL Server: with @nFlagCode = 7 the users
-- of the database (UID, NAME = login name); with 1 their rights (NAME, ADM_SYS, ADM_ARM; s_user_roles).
CREATE PROCEDURE g_admin_users_groups @nFlagCode int, @cParam varchar(100) = NULL
AS
IF @nFlagCode = 7
    SELECT uid AS UID, name AS NAME FROM sysusers WHERE uid > 1 ORDER BY name
IF @nFlagCode = 1
    SELECT u.name AS NAME, ISNULL(r.adm_sys, 0) AS ADM_SYS, ISNULL(r.adm_arm, 0) AS ADM_ARM
    FROM sysusers u LEFT JOIN s_user_roles r ON r.uid = u.uid
    WHERE u.uid > 1 ORDER BY u.name
