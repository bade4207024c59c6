-- Stands in for the product's procedure g_adm_sys_events on Microsoft SQL Server: the system journal. Mode 9 gives the
-- events of record @nLink of object @nObj (FormOperationJournal), oldest first.
CREATE PROCEDURE g_adm_sys_events @nMode int, @nLink int, @cFilter varchar(255) = NULL, @nObj int = NULL
AS
IF @nMode <> 9
BEGIN
    RAISERROR('#MSG#Режим журнала %d не поддерживается#', 16, 1, @nMode)
    RETURN 1
END
SELECT e.date_event AS DATE_EVENT, u.name AS USER_NAME, e.event AS EVENT
FROM s_sys_events e LEFT JOIN s_users u ON u.uid = e.users
WHERE e.object = @nObj AND e.record = @nLink
ORDER BY e.date_event, e.link
RETURN 0
