-- Stands in for the product's procedure SET_TFD on Microsoft SQL Server: changes the records of a setting's table
-- field for a user: removes the records listed in #TMP_DEL_LINKS, adds those in #TMP_INS_LINKS (links of rows of the
-- dictionary @cDictionary).
CREATE PROCEDURE SET_TFD @cObj varchar(100), @cField varchar(100), @cDictionary varchar(100), @nUser int
AS
DELETE FROM s_settings_rec
WHERE object = dbo.obj_id(@cObj) AND field = @cField AND users = @nUser AND record IN (SELECT record FROM #TMP_DEL_LINKS)
INSERT INTO s_settings_rec (object, field, users, record)
SELECT dbo.obj_id(@cObj), @cField, @nUser, record FROM #TMP_INS_LINKS
