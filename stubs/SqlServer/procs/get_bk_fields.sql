-- Stands in for the product's procedure get_bk_fields on Microsoft SQL Server: the budget classification fields
-- the BK window edits, one row per grid column (TAB 0 expenses, 1 income, 2 sources), in the shape of a
-- document's edit fields.
CREATE PROCEDURE get_bk_fields
AS
SELECT tab AS TAB, obj_code AS OBJ_CODE, field_alias AS FIELD_ALIAS, field_data AS FIELD_DATA, title AS TITLE,
       asp_type AS ASP_TYPE, dictionary_code AS DICTIONARY_CODE, dictionary_column_list AS DICTIONARY_COLUMN_LIST,
       dictionary_fields_list AS DICTIONARY_FIELDS_LIST
FROM s_bk_fields ORDER BY tab, orders
