-- Stands in for the product's procedure select_dict_baccount on Microsoft SQL Server: the rows of the budget accounts'
-- dictionary (DICTIONARY_BACCOUNT in s_account, alias a) that satisfy the condition @cWhere, all when it is empty.
CREATE PROCEDURE select_dict_baccount @nPar1 int = 0, @nPar2 int = 0, @cPar3 varchar(100) = '', @cPar4 varchar(100) = '',
  @cPar5 varchar(100) = '', @cPar6 varchar(100) = '', @cWhere varchar(4000) = ''
AS
IF ISNULL(@cWhere, '') = ''
    SET @cWhere = '1 = 1'
EXEC ('SELECT CONVERT(int, NULL) AS CHECKED, a.link AS LINK, a.account AS ACCOUNT, a.name AS NAME FROM s_account a '
  + 'WHERE a.object = dbo.obj_id(''DICTIONARY_BACCOUNT'') AND (' + @cWhere + ') ORDER BY a.account')
RETURN 0
