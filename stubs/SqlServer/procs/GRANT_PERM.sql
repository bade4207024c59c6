-- Stands in for the product's procedure GRANT_PERM on Microsoft SQL Server, which grants the users' roles the rights on
-- the database's objects of a kind (@cType 'p' = procedures). The stand-in keeps no rights: there is nothing to grant.
CREATE PROCEDURE GRANT_PERM @cType varchar(10)
AS
RETURN 0
