-- Stands in for the product's procedure R_EDIT_USLOV on Microsoft SQL Server: the fields of a document a print format's
-- conditions may name (NAME, CODE; EXE names the dictionary of a field chosen from one, in double quotes).
CREATE PROCEDURE R_EDIT_USLOV @cDoc varchar(100)
AS
SELECT f.title AS NAME, f.field_data AS CODE, CONVERT(varchar(200), '') AS EXE
FROM s_obj_fields f WHERE f.object = dbo.obj_id(@cDoc) AND f.kind = 'view' AND f.visible <> 0
UNION ALL
SELECT b.title, b.field_data, 'dictionary("' + b.dictionary_code + '")'
FROM s_bk_fields b JOIN s_obj_props p ON p.object = dbo.obj_id(@cDoc) AND p.prop_code = 'ALIAS' AND b.field_alias = p.value + '_STR'
WHERE b.dictionary_code IS NOT NULL
