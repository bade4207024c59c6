-- Stands in for the product's procedure P_CREATE_AUTOMAT on Microsoft SQL Server: generates the automaton @cAutomat of
-- the document @cDoc as the procedure <automaton>_<document>, which gives for each document of #TABLE_FOR_AUTOMAT (LINK)
-- the operation (OPER = its dictionary row) of the first operation, by number, whose conditions the document meets.
-- A condition compares the document's field (AUTO_FIELD_CODE of its field) with its value; AND, OR, NOT join them.
CREATE PROCEDURE P_CREATE_AUTOMAT @cAutomat varchar(100), @cDoc varchar(100)
AS
DECLARE @nAuto int, @nDoc int, @nLink int, @cCode varchar(100), @cText varchar(7900), @cWhen varchar(7900), @cName varchar(250)
SET @nAuto = dbo.obj_id(@cAutomat)
SET @nDoc = dbo.obj_id(@cDoc)
IF @nAuto IS NULL OR @nDoc IS NULL
BEGIN
    RAISERROR('#MSG#Не найден автомат %s документа %s#', 16, 1, @cAutomat, @cDoc)
    RETURN 1
END
CREATE TABLE #gen (link int, link_self int, code varchar(100), txt varchar(7900))
INSERT INTO #gen (link, link_self, code)
SELECT v.link, NULL, 'OPERATION' FROM object_var v JOIN t_obj_var t ON t.object_var = v.link WHERE v.object = @nAuto AND t.object = @nDoc
WHILE EXISTS (SELECT 1 FROM object_var WHERE link_self IN (SELECT link FROM #gen) AND link NOT IN (SELECT link FROM #gen))
    INSERT INTO #gen (link, link_self, code)
    SELECT v.link, v.link_self, o.code FROM object_var v JOIN s_objects o ON o.link = v.object
    WHERE v.link_self IN (SELECT link FROM #gen) AND v.link NOT IN (SELECT link FROM #gen)
-- the conditions: d.<field> <operator> <value>, a number as it is, other values quoted
CREATE TABLE #cond (link int, fld varchar(100), kind varchar(100), op varchar(20), val varchar(7900))
INSERT INTO #cond (link, fld, kind, op, val)
SELECT g.link,
       (SELECT x.value FROM object_var_values x WHERE x.link_up = v.link_state AND x.property = dbo.PROP_ID('AUTO_FIELD_CODE')),
       (SELECT x.value FROM object_var_values x WHERE x.link_up = v.link_state AND x.property = dbo.PROP_ID('AUTO_FIELD_SOURCE_TYPE')),
       (SELECT x.value FROM object_var_values x WHERE x.link_up = g.link AND x.property = dbo.PROP_ID('AUTO_EXPR_OPERATOR')),
       (SELECT x.value FROM object_var_values x WHERE x.link_up = g.link AND x.property = dbo.PROP_ID('AUTO_EXPR_VALUE'))
FROM #gen g JOIN object_var v ON v.link = g.link WHERE g.code = 'AUTO_EXPR'
IF EXISTS (SELECT 1 FROM #cond WHERE fld IS NULL OR op IS NULL)
BEGIN
    RAISERROR('#MSG#Условие автомата %s не указывает поле или оператор#', 16, 1, @cAutomat)
    RETURN 1
END
UPDATE #gen SET txt = (SELECT 'd.' + c.fld + ' ' + c.op
                              + CASE WHEN c.op LIKE 'IS %' THEN ''
                                     WHEN c.kind = N'Числовое значение' THEN ' ' + c.val
                                     ELSE ' ''' + REPLACE(c.val, '''', '''''') + '''' END
                       FROM #cond c WHERE c.link = #gen.link)
WHERE code = 'AUTO_EXPR'
-- the functions, each once all its arguments are done
WHILE EXISTS (SELECT 1 FROM #gen WHERE txt IS NULL AND code <> 'OPERATION')
BEGIN
    SELECT @nLink = MIN(g.link) FROM #gen g
    WHERE g.txt IS NULL AND g.code <> 'OPERATION' AND NOT EXISTS (SELECT 1 FROM #gen a WHERE a.link_self = g.link AND a.txt IS NULL)
    SELECT @cCode = code FROM #gen WHERE link = @nLink
    SET @cText = NULL
    SELECT @cText = ISNULL(@cText + CASE WHEN @cCode = 'AUTO_OPERATOR_OR' THEN ' OR ' ELSE ' AND ' END, '') + txt
    FROM #gen WHERE link_self = @nLink ORDER BY link
    UPDATE #gen SET txt = CASE WHEN @cCode = 'AUTO_OPERATOR_NOT' THEN 'NOT ' ELSE '' END + '(' + ISNULL(@cText, '1 = 1') + ')'
    WHERE link = @nLink
END
-- the operations in their order: all the conditions right under an operation must hold
SET @cWhen = ''
DECLARE @nOrders int
SET @nOrders = (SELECT MIN(v.orders) FROM #gen g JOIN object_var v ON v.link = g.link WHERE g.code = 'OPERATION')
WHILE @nOrders IS NOT NULL
BEGIN
    SELECT @nLink = MIN(g.link) FROM #gen g JOIN object_var v ON v.link = g.link WHERE g.code = 'OPERATION' AND v.orders = @nOrders
    SET @cText = NULL
    SELECT @cText = ISNULL(@cText + ' AND ', '') + txt FROM #gen WHERE link_self = @nLink ORDER BY link
    SET @cWhen = @cWhen + ' WHEN ' + ISNULL(@cText, '1 = 1') + ' THEN '
                 + ISNULL((SELECT CONVERT(varchar(20), MAX(record)) FROM object_var_records WHERE link_up = @nLink), 'NULL')
    SET @nOrders = (SELECT MIN(v.orders) FROM #gen g JOIN object_var v ON v.link = g.link WHERE g.code = 'OPERATION' AND v.orders > @nOrders)
END
SET @cName = @cAutomat + '_' + @cDoc
IF object_id(@cName) IS NOT NULL
    EXEC ('DROP PROCEDURE ' + @cName)
EXEC ('CREATE PROCEDURE ' + @cName + ' AS SELECT t.LINK, CASE WHEN 1 = 0 THEN NULL' + @cWhen
      + ' END AS OPER FROM #TABLE_FOR_AUTOMAT t JOIN s_doc d ON d.link = t.LINK ORDER BY t.LINK')
RETURN 0
