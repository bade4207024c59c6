-- Stands in for the product's procedure GET_OBJECT_FIELDS on Microsoft SQL Server: the fields of an object's forms
-- as four result sets (view, edit, select, property); with @nVisible = 0 only the properties (PROP_CODE, VALUE).
CREATE PROCEDURE GET_OBJECT_FIELDS @cObj varchar(100), @nVisible int = NULL
AS
DECLARE @nObj int
SET @nObj = dbo.obj_id(@cObj)
IF @nVisible = 0
BEGIN
    SELECT prop_code AS PROP_CODE, value AS VALUE FROM s_obj_props WHERE object = @nObj
    RETURN 0
END
SELECT field_data AS FIELD_DATA, visible AS VISIBLE, title AS TITLE, data_type AS DATA_TYPE, width AS WIDTH
FROM s_obj_fields WHERE object = @nObj AND kind = 'view' ORDER BY orders
SELECT obj_code AS OBJ_CODE, asp_type AS ASP_TYPE, field_alias AS FIELD_ALIAS, field_data AS FIELD_DATA, field_key AS FIELD_KEY,
       title AS TITLE, visible AS VISIBLE, read_only AS READ_ONLY, dictionary_code AS DICTIONARY_CODE,
       dictionary_column_list AS DICTIONARY_COLUMN_LIST, dictionary_fields_list AS DICTIONARY_FIELDS_LIST
FROM s_obj_controls WHERE object = @nObj ORDER BY orders
SELECT field_data AS FIELD_DATA, visible AS VISIBLE, title AS TITLE, data_type AS DATA_TYPE, width AS WIDTH
FROM s_obj_fields WHERE object = @nObj AND kind = 'select' ORDER BY orders
SELECT prop_code AS PROP_CODE, value AS VALUE FROM s_obj_props WHERE object = @nObj
RETURN 0
