-- Stands in for the product's procedure G_EOD_PREPARE_TABLES on Microsoft SQL Server: @nMode = 6 gives the
-- complex's requisites for print forms (one row: the budget's name and the current date of the settings).
CREATE PROCEDURE G_EOD_PREPARE_TABLES @nMode int, @nPart int = 0
AS
IF @nMode <> 6
    RETURN 1
SELECT (SELECT value FROM s_obj_props WHERE object = dbo.obj_id('PROJECT') AND prop_code = 'TITLE') AS budget_name,
       (SELECT name FROM s_objects WHERE code = 'PROJECT') AS project,
       CONVERT(datetime, dbo.get_val('NASTR_RASH_DATE', 'DATE_VALUE', NULL)) AS rash_date
RETURN 0
