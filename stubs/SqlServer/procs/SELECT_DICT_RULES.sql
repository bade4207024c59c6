-- Stands in for the product's procedure SELECT_DICT_RULES on Microsoft SQL Server: the rows of the operations'
-- dictionary DICTIONARY_RULES (all, or the one of code @cCode).
CREATE PROCEDURE SELECT_DICT_RULES @cCode varchar(20) = ''
AS
SELECT CONVERT(int, NULL) AS CHECKED, link AS LINK, code AS CODE, name AS NAME FROM s_dict_rules
WHERE ISNULL(@cCode, '') = '' OR code = @cCode
ORDER BY code
