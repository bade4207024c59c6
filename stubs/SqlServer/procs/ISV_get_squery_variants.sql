-- Stands in for the product's procedure ISV_get_squery_variants on Microsoft SQL Server: a variant of a query
-- (@nVariant) with the filter rows kept in it. Result 0: the variant (SQUERY_USER_VARIANT, users = its owner) and its
-- rows (obj_code, users, link, link_state); result 1: their properties.
CREATE PROCEDURE ISV_get_squery_variants @nLink int, @nUser int = NULL, @nVariant int = NULL
AS
SELECT ov.link, ov.name, o.code AS obj_code, ov.users, ov.link_self, ISNULL(ov.link_state, 0) AS link_state, ov.orders
FROM object_var ov
JOIN s_objects o ON o.link = ov.object
WHERE (ov.link = @nVariant AND ov.link_self = @nLink) OR ov.link_self = @nVariant
ORDER BY ov.orders, ov.link
SELECT v.link_up, p.code AS prop_code, v.value, v.users
FROM object_var_values v
JOIN s_objects p ON p.link = v.property
WHERE v.link_up = @nVariant OR v.link_up IN (SELECT link FROM object_var WHERE link_self = @nVariant)
