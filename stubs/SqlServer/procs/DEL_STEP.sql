-- Stands in for the product's procedure DEL_STEP on Microsoft SQL Server: deletes the rows of @cTable whose @cField is in
-- the temporary table @cTempTable, with what hangs on them, as M_DEL_STEP does.
CREATE PROCEDURE DEL_STEP @cTable varchar(100), @cField varchar(100), @cTempTable varchar(100)
AS
EXECUTE M_DEL_STEP @cTable, @cField, @cTempTable
RETURN 0
