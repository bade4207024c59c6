-- Stands in for the product's procedure M_DEL_STEP on Microsoft SQL Server: deletes the rows of @cTable whose @cField
-- is in the temporary table @cTempTable (column of the same name); for object_var also the rows nested under them
-- (link_self) and the properties, records and document ties (t_obj_var) of all of them.
CREATE PROCEDURE M_DEL_STEP @cTable varchar(100), @cField varchar(100), @cTempTable varchar(100)
AS
CREATE TABLE #del_step (link int)
EXEC ('INSERT INTO #del_step (link) SELECT ' + @cField + ' FROM ' + @cTempTable)
IF UPPER(@cTable) = 'OBJECT_VAR'
BEGIN
    WHILE EXISTS (SELECT 1 FROM object_var WHERE link_self IN (SELECT link FROM #del_step) AND link NOT IN (SELECT link FROM #del_step))
        INSERT INTO #del_step (link)
        SELECT link FROM object_var WHERE link_self IN (SELECT link FROM #del_step) AND link NOT IN (SELECT link FROM #del_step)
    DELETE object_var_values WHERE link_up IN (SELECT link FROM #del_step)
    DELETE object_var_records WHERE link_up IN (SELECT link FROM #del_step)
    DELETE t_obj_var WHERE object_var IN (SELECT link FROM #del_step)
END
EXEC ('DELETE FROM ' + @cTable + ' WHERE ' + @cField + ' IN (SELECT link FROM #del_step)')
DROP TABLE #del_step
RETURN 0
