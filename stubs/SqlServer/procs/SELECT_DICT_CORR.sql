-- Stands in for the product's procedure SELECT_DICT_CORR on Microsoft SQL Server: the counterparties (s_corr, alias c)
-- of the kinds @cKinds (a list of quoted kinds), with the extra column expressions @cColumns.
CREATE PROCEDURE SELECT_DICT_CORR @nPar1 int = 0, @nPar2 int = 0, @cPar3 varchar(100) = NULL, @cPar4 varchar(100) = '',
  @cColumns varchar(4000) = '', @cPar6 varchar(100) = '', @cPar7 varchar(100) = '', @cPar8 varchar(100) = '', @cKinds varchar(1000) = ''
AS
DECLARE @cSql varchar(8000)
SET @cSql = 'SELECT CONVERT(int, NULL) AS CHECKED, c.link AS LINK, c.inn AS INN, c.name AS NAME'
IF ISNULL(@cColumns, '') <> ''
    SET @cSql = @cSql + ', ' + @cColumns
SET @cSql = @cSql + ' FROM s_corr c'
IF ISNULL(@cKinds, '') <> ''
    SET @cSql = @cSql + ' WHERE c.kind IN (' + @cKinds + ')'
EXEC (@cSql + ' ORDER BY c.name')
RETURN 0
