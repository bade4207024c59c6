-- Stands in for the product's procedure get_val_1 on Microsoft SQL Server: a setting's value as a one-row result.
CREATE PROCEDURE get_val_1 @cObj varchar(100), @cField varchar(100), @nUser int = NULL
AS
SELECT dbo.get_val(@cObj, @cField, @nUser) AS VALUE
