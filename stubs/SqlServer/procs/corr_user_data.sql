-- Stands in for the product's function dbo.corr_user_data on Microsoft SQL Server: the personal accounts the current
-- user may work with (ACCOUNT = link of the account, CACCOUNT = its number).
CREATE FUNCTION dbo.corr_user_data ()
RETURNS TABLE
AS
RETURN (SELECT link AS ACCOUNT, account AS CACCOUNT FROM s_pers_account)
