-- Stands in for the product's procedure SELECT_DICT_ATE on Microsoft SQL Server: the rows of the dictionary of the
-- administrative-territorial units (OKATO codes), those whose code starts with @cCode when it is given.
CREATE PROCEDURE SELECT_DICT_ATE @nPar1 int = 0, @nPar2 int = 0, @cCode varchar(11) = NULL, @cPar4 varchar(100) = '',
  @cPar5 varchar(100) = '', @cPar6 varchar(100) = '', @cPar7 varchar(100) = '', @cPar8 varchar(100) = ''
AS
SELECT CONVERT(int, NULL) AS CHECKED, link AS LINK, code AS CODE, name AS NAME
FROM s_ate WHERE @cCode IS NULL OR code LIKE @cCode + '%' ORDER BY code
RETURN 0
