-- Stands in for the product's procedure WEB_BO_EXEC on Microsoft SQL Server: execution of the budget obligations
-- (contracts) of personal account @nAccount (FormState "BO_EXEC"): per obligation its sum, what the payment orders of
-- its KBK paid from the account's budget accounts, and the rest.
CREATE PROCEDURE WEB_BO_EXEC @nAccount int
AS
IF NOT EXISTS (SELECT 1 FROM s_pers_account WHERE link = @nAccount)
BEGIN
    RAISERROR('#MSG#Лицевой счет %d не найден#', 16, 1, @nAccount)
    RETURN 1
END
SELECT p.account AS CACCOUNT, p.name AS CORR_NAME, b.num_bo AS NUM_BO, b.date_bo AS DATE_BO, b.kbk AS KBK,
       b.contractor AS CONTRACTOR, b.summa AS SUMMA_BO,
       ISNULL((SELECT SUM(s.summa) FROM s_doc_str s
               JOIN s_doc_str_attr t ON t.link_str = s.link
               JOIN s_baccount a ON a.link = t.baccount
               WHERE a.bcorr = b.account AND s.kbk = b.kbk), 0) AS SUMMA_PAY,
       b.summa - ISNULL((SELECT SUM(s.summa) FROM s_doc_str s
               JOIN s_doc_str_attr t ON t.link_str = s.link
               JOIN s_baccount a ON a.link = t.baccount
               WHERE a.bcorr = b.account AND s.kbk = b.kbk), 0) AS SUMMA_REST
FROM s_bo b JOIN s_pers_account p ON p.link = b.account
WHERE b.account = @nAccount
ORDER BY b.date_bo, b.link
RETURN 0
