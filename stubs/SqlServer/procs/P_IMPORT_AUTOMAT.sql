-- Stands in for the product's procedure P_IMPORT_AUTOMAT on Microsoft SQL Server: loads the operations of an
-- automaton's export (the temporary tables #object_var, #object_var_values, #object_var_records the export's script
-- makes) into the automaton @cAutomat of the document @cDoc: with @nReplace = 1 in place of its operations, else after
-- them, numbered on from them. A field goes to the document's field of the same kind and name, or is added; every other row is added anew.
CREATE PROCEDURE P_IMPORT_AUTOMAT @cAutomat varchar(100), @cDoc varchar(100), @nReplace int = 0
AS
DECLARE @nAuto int, @nDoc int, @nOld int, @nOrders int
SET @nAuto = dbo.obj_id(@cAutomat)
SET @nDoc = dbo.obj_id(@cDoc)
IF @nAuto IS NULL OR @nDoc IS NULL
BEGIN
    RAISERROR('#MSG#Не найден автомат %s документа %s#', 16, 1, @cAutomat, @cDoc)
    RETURN 1
END
IF @nReplace = 1
BEGIN
    CREATE TABLE #imp_del (link int)
    INSERT INTO #imp_del (link)
    SELECT v.link FROM object_var v JOIN t_obj_var t ON t.object_var = v.link WHERE v.object = @nAuto AND t.object = @nDoc
    EXECUTE M_DEL_STEP 'object_var', 'link', '#imp_del'
    DROP TABLE #imp_del
END
SET @nOrders = ISNULL((SELECT MAX(v.orders) FROM object_var v JOIN t_obj_var t ON t.object_var = v.link
                       WHERE v.object = @nAuto AND t.object = @nDoc), 0)
CREATE TABLE #imp_map (old int, new int, ins int)
INSERT INTO #imp_map (old, new, ins)
SELECT i.LINK, MIN(f.link), 0 FROM #object_var i
JOIN object_var f ON f.object = dbo.obj_id(i.OBJ_CODE) AND f.name = i.NAME
JOIN t_obj_var t ON t.object_var = f.link AND t.object = @nDoc
WHERE i.OBJ_CODE LIKE 'AUTO_FIELD%'
GROUP BY i.LINK
-- each row once the rows it names (its parent, a condition's field) are in
WHILE EXISTS (SELECT 1 FROM #object_var i WHERE i.LINK NOT IN (SELECT old FROM #imp_map)
              AND (i.LINK_SELF IS NULL OR i.LINK_SELF IN (SELECT old FROM #imp_map))
              AND (i.LINK_STATE IS NULL OR i.LINK_STATE IN (SELECT old FROM #imp_map) OR i.LINK_STATE NOT IN (SELECT LINK FROM #object_var)))
BEGIN
    SELECT @nOld = MIN(i.LINK) FROM #object_var i WHERE i.LINK NOT IN (SELECT old FROM #imp_map)
              AND (i.LINK_SELF IS NULL OR i.LINK_SELF IN (SELECT old FROM #imp_map))
              AND (i.LINK_STATE IS NULL OR i.LINK_STATE IN (SELECT old FROM #imp_map) OR i.LINK_STATE NOT IN (SELECT LINK FROM #object_var))
    INSERT INTO object_var (object, name, code, orders, users, link_self, link_state)
    SELECT dbo.obj_id(i.OBJ_CODE), i.NAME, '', CASE WHEN i.OBJ_CODE = @cAutomat
           THEN @nOrders + (SELECT COUNT(*) FROM #object_var j WHERE j.OBJ_CODE = @cAutomat AND j.ORDERS <= i.ORDERS) ELSE i.ORDERS END, NULL,
           (SELECT new FROM #imp_map WHERE old = i.LINK_SELF), ISNULL((SELECT new FROM #imp_map WHERE old = i.LINK_STATE), i.LINK_STATE)
    FROM #object_var i WHERE i.LINK = @nOld
    INSERT INTO #imp_map (old, new, ins) VALUES (@nOld, (SELECT MAX(link) FROM object_var), 1)
END
INSERT INTO object_var_values (link_up, property, value, users)
SELECT m.new, dbo.PROP_ID(i.PROP_CODE), i.VALUE, NULL FROM #object_var_values i JOIN #imp_map m ON m.old = i.LINK_UP WHERE m.ins = 1
INSERT INTO object_var_records (link_up, record)
SELECT m.new, i.RECORD FROM #object_var_records i JOIN #imp_map m ON m.old = i.LINK_UP WHERE m.ins = 1
INSERT INTO t_obj_var (object_var, object)
SELECT m.new, @nDoc FROM #imp_map m JOIN #object_var i ON i.LINK = m.old WHERE m.ins = 1 AND i.LINK_SELF IS NULL
RETURN 0
