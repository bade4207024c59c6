-- Stands in for the product's procedure IsvSqueryCreateVariant on Microsoft SQL Server: @nMode = 1 makes a new
-- variant of the query @nLink for the user @nUser (named @cName, or after the user), makes it the user's current
-- variant and gives back its link in @nResult.
CREATE PROCEDURE IsvSqueryCreateVariant @nMode int, @nLink int, @nUser int, @cName varchar(254) = NULL,
  @nSource int = NULL, @nResult int = NULL OUTPUT
AS
IF @nMode <> 1
    RETURN 1
INSERT INTO object_var (object, name, orders, users, link_self)
SELECT dbo.obj_id('SQUERY_USER_VARIANT'), ISNULL(@cName, N'Вариант: ' + ISNULL((SELECT name FROM s_users WHERE uid = @nUser), '')),
       (SELECT COUNT(*) + 1 FROM object_var WHERE link_self = @nLink AND object = dbo.obj_id('SQUERY_USER_VARIANT')), @nUser, @nLink
SELECT @nResult = MAX(link) FROM object_var WHERE link_self = @nLink AND users = @nUser AND object = dbo.obj_id('SQUERY_USER_VARIANT')
DELETE object_var_values WHERE link_up = @nLink AND users = @nUser AND property = dbo.obj_id('SQUERY_USER_VARIANT')
INSERT INTO object_var_values (link_up, property, value, users) VALUES (@nLink, dbo.obj_id('SQUERY_USER_VARIANT'), CONVERT(varchar(20), @nResult), @nUser)
RETURN 0
