-- Stands in for the product's insert trigger on object_var (Microsoft SQL Server): answers an insert with the new
-- rows' links, which the web service reads back as the result of a plain INSERT OBJECT_VAR.
CREATE TRIGGER TR_OBJECT_VAR_INSERT ON object_var AFTER INSERT
AS
SELECT link AS LINK FROM inserted
