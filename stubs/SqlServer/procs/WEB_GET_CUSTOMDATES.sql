-- Stands in for the product's procedure WEB_GET_CUSTOMDATES on Microsoft SQL Server: the user's accounting period
-- as one JSON text {"current":"yyyymmdd","begin":"yyyymmdd","end":"yyyymmdd","cded":0|1,"list":n}.
CREATE PROCEDURE WEB_GET_CUSTOMDATES
AS
SELECT '{"current":"' + CONVERT(varchar(8), CONVERT(datetime, dbo.get_val('NASTR_RASH_DATE', 'DATE_VALUE', NULL)), 112)
     + '","begin":"' + CONVERT(varchar(8), CONVERT(datetime, dbo.get_val('NASTR_BEGIN_DATE', 'DATE_VALUE', NULL)), 112)
     + '","end":"' + CONVERT(varchar(8), CONVERT(datetime, dbo.get_val('NASTR_END_DATE', 'DATE_VALUE', NULL)), 112)
     + '","cded":' + ISNULL(dbo.get_val('NASTR_RASH_CHANGE_DATE', 'BIT_VALUE', NULL), '0')
     + ',"list":' + ISNULL(dbo.get_val('NASTR_SHOW_DOC_SPISOK', 'CASE_VALUE', NULL), '0') + '}'
