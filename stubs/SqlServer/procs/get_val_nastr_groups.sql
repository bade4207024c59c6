-- Stands in for the product's procedure get_val_nastr_groups on Microsoft SQL Server: the groups an object's
-- properties are shown under (name and code of the group, option = the code of a property in it).
CREATE PROCEDURE get_val_nastr_groups @cObj varchar(100)
AS
SELECT grp AS name, grp AS code, code AS [option] FROM s_obj_prop_desc WHERE object = dbo.obj_id(@cObj) AND grp IS NOT NULL
