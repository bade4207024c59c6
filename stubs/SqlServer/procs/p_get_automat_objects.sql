-- Stands in for the product's procedure p_get_automat_objects on Microsoft SQL Server: an automaton's operations for a
-- document (LINK, OPER = the operation's dictionary row, ORDERS), the functions and conditions under them (LINK,
-- LINK_SELF, CODE = the kind, LINK_STATE = a condition's field), the properties of these and of the document's fields
-- (link_up, prop_code, prop_value) and the records the conditions chose (LINK_UP, RECORD).
CREATE PROCEDURE p_get_automat_objects @cAutomat varchar(100), @cDoc varchar(100)
AS
CREATE TABLE #auto_ops (link int)
INSERT INTO #auto_ops (link)
SELECT v.link FROM object_var v JOIN t_obj_var t ON t.object_var = v.link
WHERE v.object = dbo.obj_id(@cAutomat) AND t.object = dbo.obj_id(@cDoc)
CREATE TABLE #auto_tree (link int)
INSERT INTO #auto_tree (link) SELECT link FROM object_var WHERE link_self IN (SELECT link FROM #auto_ops)
WHILE EXISTS (SELECT 1 FROM object_var WHERE link_self IN (SELECT link FROM #auto_tree) AND link NOT IN (SELECT link FROM #auto_tree))
    INSERT INTO #auto_tree (link)
    SELECT link FROM object_var WHERE link_self IN (SELECT link FROM #auto_tree) AND link NOT IN (SELECT link FROM #auto_tree)
SELECT v.link AS LINK, (SELECT MAX(r.record) FROM object_var_records r WHERE r.link_up = v.link) AS OPER, v.orders AS ORDERS
FROM object_var v WHERE v.link IN (SELECT link FROM #auto_ops) ORDER BY v.orders
SELECT v.link AS LINK, v.link_self AS LINK_SELF, o.code AS CODE, v.link_state AS LINK_STATE
FROM object_var v JOIN s_objects o ON o.link = v.object WHERE v.link IN (SELECT link FROM #auto_tree) ORDER BY v.link
SELECT x.link_up, p.code AS prop_code, x.value AS prop_value
FROM object_var_values x JOIN s_objects p ON p.link = x.property
WHERE x.link_up IN (SELECT link FROM #auto_tree)
   OR x.link_up IN (SELECT f.link FROM object_var f JOIN t_obj_var t ON t.object_var = f.link
                    WHERE f.object = dbo.obj_id(REPLACE(@cAutomat, 'AUTOMAT_', 'AUTO_FIELD_')) AND t.object = dbo.obj_id(@cDoc))
SELECT link_up AS LINK_UP, record AS RECORD FROM object_var_records WHERE link_up IN (SELECT link FROM #auto_tree)
