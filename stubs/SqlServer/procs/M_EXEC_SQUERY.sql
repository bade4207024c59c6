-- Stands in for the product's procedure M_EXEC_SQUERY on Microsoft SQL Server: runs the query @nLink with the
-- values of its settings and filters. @cParams holds them comma-separated in the query's order (settings sorted by
-- code, dates as 'yyyymmdd'; then per filter the link of the user's filter row, whose object_var_records are the
-- chosen records, 0 when nothing is chosen); they take the places {1}, {2}, ... of the query's text (SQUERY_SQL).
CREATE PROCEDURE M_EXEC_SQUERY @nLink int, @cParams varchar(8000), @cPar3 varchar(100) = '', @cPar4 varchar(100) = '',
  @cOtbors varchar(8000) = '', @cTree varchar(8000) = ''
AS
DECLARE @cSql varchar(7900), @cRest varchar(8000), @cValue varchar(8000), @nPos int, @nArg int
SELECT @cSql = value FROM object_var_values WHERE link_up = @nLink AND property = dbo.PROP_ID('SQUERY_SQL')
IF @cSql IS NULL
BEGIN
    RAISERROR('#MSG#Не задан текст запроса %d#', 16, 1, @nLink)
    RETURN 1
END
SET @cRest = @cParams + ','
SET @nArg = 1
WHILE LEN(@cRest) > 0
BEGIN
    SET @nPos = CHARINDEX(',', @cRest)
    SET @cValue = LTRIM(RTRIM(SUBSTRING(@cRest, 1, @nPos - 1)))
    SET @cRest = SUBSTRING(@cRest, @nPos + 1, 8000)
    SET @cSql = REPLACE(@cSql, '{' + CONVERT(varchar(10), @nArg) + '}', @cValue)
    SET @nArg = @nArg + 1
END
EXEC (@cSql)
RETURN 0
