-- Stands in for the product's procedure admin_Obj_Prop_Value on Microsoft SQL Server: the properties of an object
-- (all, or @CodeProperty) with their values, per property the common value first (USERS NULL), then the users' own
-- values (USERS = uid): of all users for the administrator's view (@Adm = 1, no user), else of @User_id.
-- VALUE of CASE/MCASE: the chosen value, then the options ('#'-separated); OBJ_DICT: the dictionary of a REFER.
CREATE PROCEDURE admin_Obj_Prop_Value @LinkClass int, @CodeObject varchar(100), @CodeProperty varchar(100) = '',
  @User_id int = NULL, @Adm int = 0
AS
DECLARE @nObj int
SET @nObj = dbo.obj_id(@CodeObject)
SELECT p.name AS NAME, p.code AS CODE, p.data_type AS DATA_TYPE, CONVERT(int, NULL) AS USERS, p.allow AS ALLOW,
       ISNULL(s.value, '') + CASE WHEN p.options IS NULL THEN '' ELSE '#' + p.options END AS VALUE, p.obj_dict AS OBJ_DICT
FROM s_obj_prop_desc p
LEFT JOIN s_settings s ON s.object = p.object AND s.field = p.code AND s.users = 0
WHERE p.object = @nObj AND (ISNULL(@CodeProperty, '') = '' OR p.code = @CodeProperty)
UNION ALL
SELECT p.name, p.code, p.data_type, s.users, p.allow,
       ISNULL(s.value, '') + CASE WHEN p.options IS NULL THEN '' ELSE '#' + p.options END, p.obj_dict
FROM s_obj_prop_desc p
JOIN s_settings s ON s.object = p.object AND s.field = p.code AND s.users > 0
WHERE p.object = @nObj AND (ISNULL(@CodeProperty, '') = '' OR p.code = @CodeProperty)
  AND ((@User_id IS NULL AND @Adm = 1) OR s.users = @User_id)
ORDER BY CODE, USERS
