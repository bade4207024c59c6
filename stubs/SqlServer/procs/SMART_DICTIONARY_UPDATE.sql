-- Stands in for the product's procedure SMART_DICTIONARY_UPDATE on Microsoft SQL Server: 'getlist' gives the
-- dictionaries the client caches (CODE, NAME); 'getdict' gives the rows of one dictionary (@cObj).
CREATE PROCEDURE SMART_DICTIONARY_UPDATE @cMode varchar(20), @cObj varchar(100) = NULL, @nAccess int = NULL
AS
IF @cMode = 'getlist'
BEGIN
    SELECT code AS CODE, name AS NAME FROM s_objects WHERE object = dbo.obj_id('DICTIONARY_CLASS') ORDER BY code
    RETURN 0
END
IF @cObj = 'DICTIONARY_KBK'
    SELECT CONVERT(int, NULL) AS CHECKED, link AS LINK, code AS CODE, name AS NAME FROM s_kbk ORDER BY code
ELSE IF @cObj = 'DICTIONARY_PERSONAL_ACCOUNT'
    SELECT CONVERT(int, NULL) AS CHECKED, link AS LINK, link AS ACCOUNT, account AS CACCOUNT, name AS NAME
    FROM s_pers_account ORDER BY account
ELSE IF @cObj = 'DICTIONARY_CORR'
    SELECT CONVERT(int, NULL) AS CHECKED, link AS LINK, name AS NAME, inn AS INN FROM s_corr ORDER BY name
ELSE IF @cObj = 'DICTIONARY_KBK_ALL'
    SELECT CONVERT(int, NULL) AS CHECKED, link AS LINK, code AS CODE, name AS NAME FROM s_kbk
    UNION ALL
    SELECT CONVERT(int, NULL), link, code, name FROM s_kbk_income ORDER BY CODE
ELSE IF @cObj = '28n_baccount'
    EXECUTE select_dict_baccount 0, 0, '', '', '', '', ''
ELSE IF @cObj = '28n_ate'
    EXECUTE SELECT_DICT_ATE 0, 0, NULL, '', '', '', '', ''
ELSE IF @cObj = '28n_imns'
    EXECUTE SELECT_DICT_CORR 0, 0, NULL, '', '', '', '', '', '''IMNS'''
ELSE IF @cObj = 'DICTIONARY_BASIS'
    SELECT CONVERT(int, NULL) AS CHECKED, link AS LINK, cbasis AS CBASIS, name AS NAME FROM s_basis ORDER BY link
ELSE IF @cObj = 'DICTIONARY_ACCOUNT'
    SELECT CONVERT(int, NULL) AS CHECKED, a.link AS LINK, a.link AS ACCOUNT, a.link AS BACCOUNT, a.caccount AS CACCOUNT,
           a.name AS NAME, a.bcorr AS BCORR, p.name AS CORR_NAME
    FROM s_baccount a LEFT JOIN s_pers_account p ON p.link = a.bcorr ORDER BY a.caccount
ELSE IF @cObj = 'DICTIONARY_OPER_PROV'
    SELECT CONVERT(int, NULL) AS CHECKED, link AS LINK, oper AS OPER, oper_sname AS OPER_SNAME, cdebit AS CDEBIT,
           ccredit AS CCREDIT
    FROM s_oper_prov ORDER BY oper
ELSE IF @cObj = 'DICTIONARY_RULES'
    EXEC SELECT_DICT_RULES ''
ELSE IF @cObj = 'DICTIONARY_SETTINGS_LOGICAL'
    SELECT CONVERT(int, NULL) AS CHECKED, CODE, dbo.OBJ_NAME(LINK) AS NAME FROM dbo.OBJ_CLASS_ID_M('AUTO_OPERATOR_CLASS')
ELSE IF @cObj = 'DICTIONARY_FMTQUERY'
    SELECT CONVERT(int, NULL) AS CHECKED, name AS NAME, code AS CODE FROM object_var
    WHERE object = dbo.obj_id('SQUERY_USER') AND code LIKE 'SYS_%' ORDER BY name
ELSE
    RAISERROR('#MSG#Справочник %s не найден#', 16, 1, @cObj)
RETURN 0
