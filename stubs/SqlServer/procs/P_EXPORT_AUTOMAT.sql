-- Stands in for the product's procedure P_EXPORT_AUTOMAT on Microsoft SQL Server: the rows of an automaton's operations
-- as the 33 tables of an automaton's export, in the web service's order (object_var, object_var_values,
-- object_var_records, s_oper, ..., s_obj, t_prov_dict, t_obj_var, s_users, users_groups, proj_ver). The operations are
-- those of the document @cDoc, or those listed in the temporary table @cTable (LINK); with them go the functions and
-- conditions under them, the fields the conditions name, and the operations' dictionary rows (as s_oper). Objects are
-- named by code, so that P_IMPORT_AUTOMAT can load them into another document. Tables of the product this stand-in does
-- not hold are given empty.
CREATE PROCEDURE P_EXPORT_AUTOMAT @cAutomat varchar(100), @cDoc varchar(100), @cTable varchar(100)
AS
CREATE TABLE #exp_ops (link int)
IF ISNULL(@cTable, '') <> ''
    EXEC ('INSERT INTO #exp_ops (link) SELECT LINK FROM ' + @cTable)
ELSE
    INSERT INTO #exp_ops (link)
    SELECT v.link FROM object_var v JOIN t_obj_var t ON t.object_var = v.link WHERE t.object = dbo.obj_id(@cDoc)
DELETE FROM #exp_ops WHERE link NOT IN (SELECT link FROM object_var WHERE object = dbo.obj_id(@cAutomat))
CREATE TABLE #exp_rows (link int)
INSERT INTO #exp_rows (link) SELECT link FROM #exp_ops
WHILE EXISTS (SELECT 1 FROM object_var WHERE link_self IN (SELECT link FROM #exp_rows) AND link NOT IN (SELECT link FROM #exp_rows))
    INSERT INTO #exp_rows (link)
    SELECT link FROM object_var WHERE link_self IN (SELECT link FROM #exp_rows) AND link NOT IN (SELECT link FROM #exp_rows)
INSERT INTO #exp_rows (link)
SELECT DISTINCT link_state FROM object_var
WHERE link IN (SELECT link FROM #exp_rows) AND object = dbo.obj_id('AUTO_EXPR') AND link_state NOT IN (SELECT link FROM #exp_rows)
-- object_var, object_var_values, object_var_records
SELECT v.link AS LINK, o.code AS OBJ_CODE, v.name AS NAME, v.orders AS ORDERS, v.link_self AS LINK_SELF, v.link_state AS LINK_STATE
FROM object_var v JOIN s_objects o ON o.link = v.object WHERE v.link IN (SELECT link FROM #exp_rows) ORDER BY v.link
SELECT x.link_up AS LINK_UP, p.code AS PROP_CODE, x.value AS VALUE
FROM object_var_values x JOIN s_objects p ON p.link = x.property WHERE x.link_up IN (SELECT link FROM #exp_rows)
SELECT link_up AS LINK_UP, record AS RECORD FROM object_var_records WHERE link_up IN (SELECT link FROM #exp_rows)
-- s_oper: the operations' dictionary rows
SELECT r.link AS LINK, r.code AS CODE, r.name AS NAME FROM s_dict_rules r
WHERE r.link IN (SELECT record FROM object_var_records WHERE link_up IN (SELECT link FROM #exp_ops))
-- t_oper_dict ... t_kbk: the 23 tables this stand-in does not hold, empty
DECLARE @nEmpty int
SET @nEmpty = 0
WHILE @nEmpty < 23
BEGIN
    SELECT CONVERT(int, NULL) AS LINK WHERE 1 = 0
    SET @nEmpty = @nEmpty + 1
END
-- s_obj: the objects the rows belong to; t_prov_dict; t_obj_var: the documents of the operations
SELECT DISTINCT o.link AS LINK, o.code AS CODE FROM s_objects o
WHERE o.link IN (SELECT object FROM object_var WHERE link IN (SELECT link FROM #exp_rows))
   OR o.link IN (SELECT object FROM t_obj_var WHERE object_var IN (SELECT link FROM #exp_rows))
SELECT CONVERT(int, NULL) AS LINK WHERE 1 = 0
SELECT t.object_var AS OBJECT_VAR, o.code AS OBJ_CODE FROM t_obj_var t JOIN s_objects o ON o.link = t.object
WHERE t.object_var IN (SELECT link FROM #exp_rows)
-- s_users, users_groups: no rights go with the operations; proj_ver
SELECT CONVERT(int, NULL) AS UID, CONVERT(bigint, NULL) AS R_SELECT, CONVERT(bigint, NULL) AS R_INSERT,
       CONVERT(bigint, NULL) AS R_UPDATE, CONVERT(bigint, NULL) AS R_DELETE, CONVERT(varchar(250), NULL) AS NAME,
       CONVERT(varchar(256), NULL) AS LOGINAME, CONVERT(varchar(50), NULL) AS NOTE, CONVERT(int, NULL) AS GID WHERE 1 = 0
SELECT CONVERT(int, NULL) AS LINK WHERE 1 = 0
SELECT dbo.get_val('PROJECT', 'RELEASE_NUMBER', 0) AS VERSION
