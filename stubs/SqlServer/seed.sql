-- Stands in for the product's Microsoft SQL Server database: tables and data of a small complex.
-- Loaded at start by the stand-in's own T-SQL engine (stubs/SqlServer), then procs/*.sql.

-- Server logins (stand-in for SQL Server's logins) and database users (SQL Server's sysusers view).
CREATE TABLE sys_logins (name sysname, password sysname)
INSERT INTO sys_logins (name, password) VALUES ('admin', 'admin'), ('buh', 'buh')
CREATE TABLE sysusers (uid int, gid int, name sysname)
INSERT INTO sysusers (uid, gid, name) VALUES (1, 0, 'dbo'), (5, 0, 'admin'), (6, 0, 'buh')
CREATE TABLE s_users (uid int, loginame varchar(128), name varchar(128))
INSERT INTO s_users (uid, loginame, name) VALUES (5, 'admin', N'Администратор'), (6, 'buh', N'Бухгалтер')

-- Objects of the complex (classes, documents, queries, settings) and their properties
CREATE TABLE s_objects (link int, code varchar(100), name varchar(255), object int, type varchar(30))
INSERT INTO s_objects (link, code, name, object, type) VALUES
 (1, 'DOCUMENT_CLASS', N'Документы', NULL, 'CLASS'),
 (2, 'SQUERY_CLASS', N'Запросы', NULL, 'CLASS'),
 (3, 'NASTR_CLASS', N'Настройки', NULL, 'CLASS'),
 (10, 'DOCUMENTS_PP', N'Платежное поручение', 1, 'DOCUMENT'),
 (11, 'DOCUMENTS_ZR', N'Заявка на расход', 1, 'DOCUMENT'),
 (20, 'SQUERY_USER', N'Пользовательские запросы', 2, 'SQUERY'),
 (30, 'PROJECT', N'Проект', 3, 'NASTR'),
 (31, 'NASTR_RASH_DATE', N'Текущая дата', 3, 'NASTR'),
 (32, 'NASTR_BEGIN_DATE', N'Начало периода', 3, 'NASTR'),
 (33, 'NASTR_END_DATE', N'Конец периода', 3, 'NASTR'),
 (34, 'NASTR_RASH_CHANGE_DATE', N'Менять текущую дату', 3, 'NASTR'),
 (35, 'NASTR_SHOW_DOC_SPISOK', N'Показывать список документов', 3, 'NASTR')

-- Object methods: the SQL the client runs to select and remove records of a document object
CREATE TABLE s_obj_methods (object int, select_sql varchar(4000), remove_sql varchar(4000), close_code varchar(100), access int)
INSERT INTO s_obj_methods (object, select_sql, remove_sql, close_code, access) VALUES
 (10, 'select link, num_doc, date_doc, summa, note from s_doc where object = dbo.obj_id(''DOCUMENTS_PP'')',
      'delete s_doc_str where link_up in (select link from #t_doc_links) delete s_doc where link in (select link from #t_doc_links)', 'LINK', 15),
 (11, 'select link, num_doc, date_doc, summa, note from s_doc where object = dbo.obj_id(''DOCUMENTS_ZR'')',
      'delete s_doc where link in (select link from #t_doc_links)', 'LINK', 15)

-- Fields of an object as its forms show them: kind 'view' (list), 'edit' (card), 'select' (choice)
CREATE TABLE s_obj_fields (object int, kind varchar(10), orders int, field_data varchar(100), title varchar(255), visible int, data_type varchar(30), width int)
INSERT INTO s_obj_fields (object, kind, orders, field_data, title, visible, data_type, width) VALUES
 (10, 'view', 1, 'NUM_DOC', N'Номер', 1, 'varchar', 80),
 (10, 'view', 2, 'DATE_DOC', N'Дата', 1, 'datetime', 90),
 (10, 'view', 3, 'SUMMA', N'Сумма', 1, 'money', 120),
 (10, 'view', 4, 'NOTE', N'Назначение платежа', 1, 'varchar', 300),
 (10, 'view', 5, 'LINK', N'Ссылка', 0, 'int', 0),
 (10, 'edit', 1, 'NUM_DOC', N'Номер', 1, 'varchar', 80),
 (10, 'edit', 2, 'DATE_DOC', N'Дата', 1, 'datetime', 90),
 (10, 'edit', 3, 'SUMMA', N'Сумма', 1, 'money', 120),
 (10, 'edit', 4, 'NOTE', N'Назначение платежа', 1, 'varchar', 300),
 (10, 'select', 1, 'NUM_DOC', N'Номер', 1, 'varchar', 80),
 (11, 'view', 1, 'NUM_DOC', N'Номер', 1, 'varchar', 80),
 (11, 'view', 2, 'SUMMA', N'Сумма', 1, 'money', 120),
 (11, 'edit', 1, 'NUM_DOC', N'Номер', 1, 'varchar', 80),
 (11, 'select', 1, 'NUM_DOC', N'Номер', 1, 'varchar', 80),
 (30, 'view', 1, 'VALUE', N'Значение', 1, 'varchar', 200)

-- Properties of an object (GET_OBJECT_FIELDS' fourth set)
CREATE TABLE s_obj_props (object int, prop_code varchar(100), value varchar(255))
INSERT INTO s_obj_props (object, prop_code, value) VALUES
 (10, 'TITLE', N'Платежное поручение'), (10, 'ALIAS', 'PLAT'),
 (11, 'TITLE', N'Заявка на расход'), (11, 'ALIAS', 'ZR'),
 (30, 'TITLE', N'Бюджет муниципального образования')

-- Settings: a value per object, field and user (0 = everyone)
CREATE TABLE s_settings (object int, field varchar(100), users int, value varchar(4000))
INSERT INTO s_settings (object, field, users, value) VALUES
 (30, 'RELEASE_NUMBER', 0, '7.12.3'),
 (31, 'DATE_VALUE', 0, '2026-03-15'),
 (32, 'DATE_VALUE', 0, '2026-01-01'),
 (33, 'DATE_VALUE', 0, '2026-12-31'),
 (34, 'BIT_VALUE', 0, '1'),
 (35, 'CASE_VALUE', 0, '1')

-- Query variants and the navigator's gates (tree leaves pointing at objects or query variants)
CREATE TABLE object_var (link int IDENTITY(1, 1), object int, name varchar(255), code varchar(100), orders int, users int, link_self int, link_state int)
INSERT INTO object_var (object, name, code, orders, users, link_self, link_state) VALUES
 (20, N'Остатки на счетах', 'SYS_REST', 1, NULL, NULL, NULL),
 (20, N'Мой отчет по платежам', 'USER_PAYMENTS', 2, 5, NULL, NULL)
CREATE TABLE gate (link int, object int, object_var int, name varchar(255))
INSERT INTO gate (link, object, object_var, name) VALUES
 (100, 10, NULL, N'Платежные поручения'),
 (101, 11, NULL, N'Заявки на расход'),
 (102, 20, 1, N'Остатки на счетах'),
 (103, 20, 2, N'Мой отчет по платежам')

-- Documents and their lines
CREATE TABLE s_doc (link int IDENTITY(1, 1), object int, num_doc varchar(20), date_doc datetime, summa money, note varchar(210), users int)
INSERT INTO s_doc (object, num_doc, date_doc, summa, note, users) VALUES
 (10, '1', '2026-02-03', 1500.50, N'Оплата услуг связи', 5),
 (10, '2', '2026-02-10', 23000, N'Оплата по договору поставки', 5),
 (10, '3', '2026-03-01', 780.25, N'Командировочные расходы', 6),
 (11, '1', '2026-02-01', 50000, N'Заявка на финансирование', 5)
CREATE TABLE s_doc_str (link int IDENTITY(1, 1), link_up int, kbk varchar(20), summa decimal(17, 2))
INSERT INTO s_doc_str (link_up, kbk, summa) VALUES
 (1, '90101040000000000244', 1500.50), (2, '90101040000000000244', 23000), (3, '90101040000000000112', 780.25)

-- ===== Seed blocks added by later issues go below this line (one block per job, marked with its issue) =====

-- ===== issue 7 (client core): navigator tree (web_navigator) and toolbars (GET_DOC_MENU) =====
-- Navigator nodes: groups have their own links (1..99), leaves use the link of their gate (name from the gate).
INSERT INTO gate (link, object, object_var, name) VALUES (104, 3, NULL, N'Настройки документов')
CREATE TABLE web_nav (link int, link_up int, name varchar(255), orders int)
INSERT INTO web_nav (link, link_up, name, orders) VALUES
 (1, NULL, N'Документы', 1),
 (100, 1, NULL, 2),
 (101, 1, NULL, 3),
 (2, NULL, N'Запросы', 4),
 (102, 2, NULL, 5),
 (103, 2, NULL, 6),
 (3, NULL, N'Настройки', 7),
 (104, 3, NULL, 8)
-- Toolbar tools: TAG is the plugin call string, ACCESS the rights a tool needs (bits of the object's access mask),
-- visibility 1 = the object's toolbar.
CREATE TABLE doc_menu (code varchar(100), orders int, tool_key varchar(50), parent_key varchar(50), caption varchar(100),
  tool_type varchar(10), tag varchar(200), icon varchar(50), access int, first_in_group int, visibility int, object_var int)
INSERT INTO doc_menu (code, orders, tool_key, parent_key, caption, tool_type, tag, icon, access, first_in_group, visibility, object_var) VALUES
 ('MAIN_MENU_WEB', 1, 'NAV_SETTINGS', NULL, N'Настройки', 'BUTTON', 'SmartBudget.Settings()', 'edit', 0, 0, 1, NULL),
 ('MAIN_MENU_WEB', 2, 'NAV_EXIT', NULL, N'Выход из комплекса', 'BUTTON', 'SmartBudget.ExitComplecs(FORM)', 'exit', 0, 1, 1, NULL),
 ('DOCUMENTS_PP', 1, 'DOC_NEW', NULL, N'Создать', 'BUTTON', 'SmartBudget.NewDocument(DOC_SCHEMA,DOC_LIST)', 'doc', 2, 0, 1, NULL),
 ('DOCUMENTS_PP', 2, 'DOC_EDIT', NULL, N'Открыть', 'BUTTON', 'SmartBudget.EditDocument(DOC_SCHEMA,LINK,DOC_LIST)', 'edit', 4, 0, 1, NULL),
 ('DOCUMENTS_PP', 3, 'DOC_DELETE', NULL, N'Удалить', 'BUTTON', 'SmartBudget.DeleteDocuments(DOC_SCHEMA,LINK,LINKS,DOC_LIST,FORM)', 'doc_del', 8, 0, 1, NULL),
 ('DOCUMENTS_PP', 4, 'DOC_MARK', NULL, N'Отметка', 'POPUP', NULL, NULL, 0, 1, 1, NULL),
 ('DOCUMENTS_PP', 5, 'DOC_MARK_ALL', 'DOC_MARK', N'Отметить все', 'BUTTON', 'SmartBudget.GridSelectAll(GRID)', NULL, 0, 0, 1, NULL),
 ('DOCUMENTS_PP', 6, 'DOC_UNMARK_ALL', 'DOC_MARK', N'Снять отметку', 'BUTTON', 'SmartBudget.GridUnSelectAll(GRID)', NULL, 0, 0, 1, NULL),
 ('DOCUMENTS_PP', 7, 'DOC_MARK_INVERSE', 'DOC_MARK', N'Инвертировать отметку', 'BUTTON', 'SmartBudget.GridSelectInverse(GRID)', NULL, 0, 0, 1, NULL),
 ('DOCUMENTS_PP', 8, 'DOC_REESTR', NULL, N'Реестр', 'BUTTON', 'SmartBudget.PrintReestr(LINK,LINKS,DOC_SCHEMA)', NULL, 1, 1, 1, NULL),
 ('DOCUMENTS_PP', 9, 'DOC_EXCEL', NULL, N'В Excel', 'BUTTON', 'SmartBudget.ExportListToExcell(GRID,DOC_SCHEMA)', NULL, 1, 0, 1, NULL),
 ('DOCUMENTS_PP', 10, 'DOC_SAVE_VIEW', NULL, N'Сохранить вид', 'BUTTON', 'SmartBudget.SaveGridSettings(GRID,CODE)', NULL, 0, 0, 1, NULL),
 ('DOCUMENTS_PP', 11, 'DOC_REFRESH', NULL, N'Обновить', 'BUTTON', 'SmartBudget.GetServerDocumentsList(FORM)', NULL, 1, 1, 1, NULL),
 ('DOCUMENTS_PP', 12, 'DOC_SETTINGS', NULL, N'Настройка', 'BUTTON', 'SmartBudget.Settings()', NULL, 0, 0, 1, NULL),
 ('DOCUMENTS_ZR', 1, 'DOC_NEW', NULL, N'Создать', 'BUTTON', 'SmartBudget.NewDocument(DOC_SCHEMA,DOC_LIST)', 'doc', 2, 0, 1, NULL),
 ('DOCUMENTS_ZR', 2, 'DOC_EDIT', NULL, N'Открыть', 'BUTTON', 'SmartBudget.EditDocument(DOC_SCHEMA,LINK,DOC_LIST)', 'edit', 4, 0, 1, NULL),
 ('DOCUMENTS_ZR', 3, 'DOC_DELETE', NULL, N'Удалить', 'BUTTON', 'SmartBudget.DeleteDocuments(DOC_SCHEMA,LINK,LINKS,DOC_LIST,FORM)', 'doc_del', 8, 0, 1, NULL),
 ('DOCUMENTS_ZR', 4, 'DOC_REFRESH', NULL, N'Обновить', 'BUTTON', 'SmartBudget.GetServerDocumentsList(FORM)', NULL, 1, 1, 1, NULL),
 ('DOCUMENTS_ZR', 5, 'DOC_SETTINGS', NULL, N'Настройка', 'BUTTON', 'SmartBudget.Settings()', NULL, 0, 0, 1, NULL),
 ('SQUERY_USER', 1, 'REP_PRINT', NULL, N'Сформировать', 'BUTTON', 'SmartBudget.PrintReport(FORM)', NULL, 0, 0, 1, NULL),
 ('SQUERY_USER', 2, 'REP_SETTINGS', NULL, N'Настройка', 'BUTTON', 'SmartBudget.Settings()', NULL, 0, 1, 1, NULL)

-- ===== issue 8 (client core: dictionaries, BK fields, document deletion): begin =====
-- Dictionaries the client caches (SMART_DICTIONARY_UPDATE) and opens as pickers; each is an object with a schema
INSERT INTO s_objects (link, code, name, object, type) VALUES
 (4, 'DICTIONARY_CLASS', N'Справочники', NULL, 'CLASS'),
 (40, 'DICTIONARY_KBK', N'Коды бюджетной классификации', 4, 'DICTIONARY'),
 (41, 'DICTIONARY_PERSONAL_ACCOUNT', N'Лицевые счета', 4, 'DICTIONARY')
INSERT INTO s_obj_methods (object, select_sql, remove_sql, close_code, access) VALUES
 (40, NULL, NULL, 'LINK', 0),
 (41, NULL, NULL, 'LINK', 0)
INSERT INTO s_obj_fields (object, kind, orders, field_data, title, visible, data_type, width) VALUES
 (40, 'view', 1, 'CODE', N'Код', 1, 'varchar', 160),
 (40, 'view', 2, 'NAME', N'Наименование', 1, 'varchar', 300),
 (41, 'view', 1, 'CACCOUNT', N'Лицевой счет', 1, 'varchar', 120),
 (41, 'view', 2, 'NAME', N'Наименование', 1, 'varchar', 300)
CREATE TABLE s_kbk (link int, code varchar(20), name varchar(255))
INSERT INTO s_kbk (link, code, name) VALUES
 (1, '90101040000000000112', N'Прочие выплаты персоналу'),
 (2, '90101040000000000244', N'Прочая закупка товаров, работ и услуг'),
 (3, '90101130000000000852', N'Уплата прочих налогов, сборов')
CREATE TABLE s_pers_account (link int, account varchar(20), name varchar(255))
INSERT INTO s_pers_account (link, account, name) VALUES
 (1, '03901000010', N'Администрация муниципального образования'),
 (2, '03901000020', N'Финансовое управление')

-- Budget classification fields (get_bk_fields): the KBK column of the payment order's lines
CREATE TABLE s_bk_fields (tab int, orders int, obj_code varchar(100), field_alias varchar(100), field_data varchar(100), title varchar(255), asp_type varchar(30), dictionary_code varchar(100), dictionary_column_list varchar(255), dictionary_fields_list varchar(255))
INSERT INTO s_bk_fields (tab, orders, obj_code, field_alias, field_data, title, asp_type, dictionary_code, dictionary_column_list, dictionary_fields_list) VALUES
 (0, 1, 'COLUMN_BK_KBK', 'PLAT_STR', 'kbk', N'КБК', 'gc_textbox', 'DICTIONARY_KBK', 'kbk', 'CODE'),
 (0, 2, 'COLUMN_BK_SUMMA', 'PLAT_STR', 'summa', N'Сумма', 'gc_moneybox', NULL, NULL, NULL)

-- Deleting documents (DeleteDocuments): the removal SQL also reports per link whether it was deleted (del) and an
-- HTML report (htmlcode)
UPDATE s_obj_methods SET remove_sql =
 'delete s_doc_str where link_up in (select link from #t_doc_links) delete s_doc where link in (select link from #t_doc_links) '
 + 'select t.link, CASE WHEN EXISTS (select 1 from s_doc d where d.link = t.link) THEN 0 ELSE 1 END AS del from #t_doc_links t '
 + 'select N''<html><body>Удалено документов: '' + CONVERT(varchar(10), (select count(*) from #t_doc_links)) + N''</body></html>'' AS htmlcode'
WHERE object IN (10, 11)
-- ===== issue 8: end =====

-- ===== issue 9 (client document engine: document card, edit-window toolbar): begin =====
-- Controls of a document card (GET_OBJECT_FIELDS "edit" set, in display order): ASP_TYPE textbox/datetime/moneybox/
-- checkbox/combobox/grid, gc_* = a column of the grid with the same FIELD_ALIAS (a DOC_EDIT table); the value is
-- FIELD_DATA of that table (FIELD_KEY takes the link picked from DICTIONARY_CODE); pp/zr = the header (DOC_EDIT's ALIAS)
CREATE TABLE s_obj_controls (object int, orders int, obj_code varchar(100), asp_type varchar(30), field_alias varchar(100),
  field_data varchar(100), field_key varchar(100), title varchar(255), visible int, read_only int, dictionary_code varchar(255),
  dictionary_column_list varchar(1000), dictionary_fields_list varchar(1000))
INSERT INTO s_obj_controls (object, orders, obj_code, asp_type, field_alias, field_data, field_key, title, visible, read_only,
  dictionary_code, dictionary_column_list, dictionary_fields_list) VALUES
 (10, 1, 'column_doc_pp_num_doc', 'textbox', 'plat', 'NUM_DOC', '', N'Номер', 1, 0, '', '', ''),
 (10, 2, 'column_doc_pp_date_doc', 'datetime', 'plat', 'DATE_DOC', '', N'Дата', 1, 0, '', '', ''),
 (10, 3, 'column_doc_pp_summa', 'moneybox', 'plat', 'SUMMA', '', N'Сумма', 1, 0, '', '', ''),
 (10, 4, 'column_doc_pp_note', 'textbox', 'plat', 'NOTE', '', N'Назначение платежа', 1, 0, '', '', ''),
 (10, 5, 'grid_doc_pp_str', 'grid', 'plat_str', '', '', N'Расшифровка', 1, 0, '', '', ''),
 (10, 6, 'column_doc_pp_str_kbk', 'gc_textbox', 'plat_str', 'KBK', '', N'КБК', 1, 0, '', '', ''),
 (10, 7, 'column_doc_pp_str_summa', 'gc_moneybox', 'plat_str', 'SUMMA', '', N'Сумма', 1, 0, '', '', ''),
 (11, 1, 'column_doc_zr_num_doc', 'textbox', 'zr', 'NUM_DOC', '', N'Номер', 1, 0, '', '', ''),
 (11, 2, 'column_doc_zr_date_doc', 'datetime', 'zr', 'DATE_DOC', '', N'Дата', 1, 0, '', '', ''),
 (11, 3, 'column_doc_zr_summa', 'moneybox', 'zr', 'SUMMA', '', N'Сумма', 1, 0, '', '', ''),
 (11, 4, 'column_doc_zr_note', 'textbox', 'zr', 'NOTE', '', N'Основание', 1, 0, '', '', ''),
 (11, 5, 'grid_doc_zr_str', 'grid', 'zr_str', '', '', N'Расшифровка', 1, 0, '', '', ''),
 (11, 6, 'column_doc_zr_str_kbk', 'gc_textbox', 'zr_str', 'KBK', '', N'КБК', 1, 0, '', '', ''),
 (11, 7, 'column_doc_zr_str_summa', 'gc_moneybox', 'zr_str', 'SUMMA', '', N'Сумма', 1, 0, '', '', '')
-- Tools of the payment orders' list for the document jobs: copy (J12) and transfer of drafts to the server (J13)
INSERT INTO doc_menu (code, orders, tool_key, parent_key, caption, tool_type, tag, icon, access, first_in_group, visibility, object_var) VALUES
 ('DOCUMENTS_PP', 13, 'DOC_COPY', NULL, N'Копировать', 'BUTTON', 'SmartBudget.CopyDocuments(FORM, LINK)', NULL, 2, 1, 1, NULL),
 ('DOCUMENTS_PP', 14, 'DOC_COPY_DRAFT', NULL, N'Копировать в черновики', 'BUTTON', 'SmartBudget.CopyToDraft(LINK, LINKS, FORM)', NULL, 2, 0, 1, NULL),
 ('DOCUMENTS_PP', 15, 'DOC_TRANSFER', NULL, N'Передать на сервер', 'BUTTON', 'SmartBudget.TransferToServer(DOC_SCHEMA, LINK, LINKS, GRID, FORM, DOC_LIST)', NULL, 2, 0, 1, NULL)
-- Tools of the document edit window (FormEdit asks GET_DOC_MENU with visibility 2, 32)
INSERT INTO doc_menu (code, orders, tool_key, parent_key, caption, tool_type, tag, icon, access, first_in_group, visibility, object_var) VALUES
 ('DOCUMENTS_PP', 101, 'EDIT_SAVE', NULL, N'Сохранить', 'BUTTON', 'SmartBudget.SaveDocument(FORM)', NULL, 0, 0, 2, NULL),
 ('DOCUMENTS_PP', 102, 'EDIT_EXECUTE', NULL, N'Сохранить и закрыть', 'BUTTON', 'SmartBudget.ExecuteDocument(FORM)', NULL, 0, 0, 2, NULL),
 ('DOCUMENTS_PP', 103, 'EDIT_ADD_LINE', NULL, N'Добавить строку', 'BUTTON', 'SmartBudget.AddLine(DOCUMENT)', NULL, 0, 1, 2, NULL),
 ('DOCUMENTS_PP', 104, 'EDIT_DEL_LINE', NULL, N'Удалить строку', 'BUTTON', 'SmartBudget.DelLine(DOCUMENT)', NULL, 0, 0, 2, NULL),
 ('DOCUMENTS_PP', 105, 'EDIT_ADD_KBK', NULL, N'КБК из справочника', 'BUTTON', 'SmartBudget.AddDocAlias(grid_doc_pp_str, DICTIONARY_KBK, KBK, CODE, , )', NULL, 0, 0, 2, NULL),
 ('DOCUMENTS_PP', 106, 'EDIT_BK', NULL, N'Бюджетная классификация', 'BUTTON', 'SmartBudget.ShowBK(1, 1)', NULL, 0, 1, 2, NULL),
 ('DOCUMENTS_PP', 107, 'EDIT_CLOSE', NULL, N'Закрыть', 'BUTTON', 'SmartBudget.CloseDocument(FORM)', NULL, 0, 1, 2, NULL),
 ('DOCUMENTS_ZR', 101, 'EDIT_SAVE', NULL, N'Сохранить', 'BUTTON', 'SmartBudget.SaveDocument(FORM)', NULL, 0, 0, 2, NULL),
 ('DOCUMENTS_ZR', 102, 'EDIT_EXECUTE', NULL, N'Сохранить и закрыть', 'BUTTON', 'SmartBudget.ExecuteDocument(FORM)', NULL, 0, 0, 2, NULL),
 ('DOCUMENTS_ZR', 103, 'EDIT_ADD_LINE', NULL, N'Добавить строку', 'BUTTON', 'SmartBudget.AddLine(DOCUMENT)', NULL, 0, 1, 2, NULL),
 ('DOCUMENTS_ZR', 104, 'EDIT_DEL_LINE', NULL, N'Удалить строку', 'BUTTON', 'SmartBudget.DelLine(DOCUMENT)', NULL, 0, 0, 2, NULL),
 ('DOCUMENTS_ZR', 105, 'EDIT_CLOSE', NULL, N'Закрыть', 'BUTTON', 'SmartBudget.CloseDocument(FORM)', NULL, 0, 1, 2, NULL)
-- ===== issue 9: end =====

-- ===== issue 11 (settings window: default personal account): begin =====
-- The default personal account is a table field (USED_VALUES_02) of the setting NASTR_DEFAULT_PERSONAL_ACCOUNT: its
-- records are links of DICTIONARY_PERSONAL_ACCOUNT rows, per user (get_val_rec_user, SET_TFD)
INSERT INTO s_objects (link, code, name, object, type) VALUES
 (36, 'NASTR_DEFAULT_PERSONAL_ACCOUNT', N'Лицевой счет по умолчанию', 3, 'NASTR')
CREATE TABLE s_settings_rec (object int, field varchar(100), users int, record int)
INSERT INTO s_settings_rec (object, field, users, record) VALUES (36, 'USED_VALUES_02', 5, 1)
-- ===== issue 11: end =====

-- ===== issue 23 (edit-window viewers J27, account state and obligations J28): begin =====
-- Dictionaries of the edit-window viewers (SMART_DICTIONARY_UPDATE), the budget-account card FORM_BUDGET_MODE, the
-- extra attributes DOCUMENTS_EXTRA_ATTR_EDIT and the state windows ACC_STATE / BO_EXEC (FormState)
INSERT INTO s_objects (link, code, name, object, type) VALUES
 (2300, 'DICTIONARY_BASIS', N'Основания', 4, 'DICTIONARY'),
 (2301, 'DICTIONARY_ACCOUNT', N'Счета бюджета', 4, 'DICTIONARY'),
 (2302, 'DICTIONARY_OPER_PROV', N'Операции', 4, 'DICTIONARY'),
 (2303, 'FORM_BUDGET_MODE', N'Счет бюджета', NULL, 'FORM'),
 (2304, 'DOCUMENTS_EXTRA_ATTR_EDIT', N'Дополнительные реквизиты', NULL, 'FORM'),
 (2305, 'ACC_STATE', N'Состояние лицевого счета', NULL, 'FORM'),
 (2306, 'BO_EXEC', N'Выполнение бюджетных обязательств', NULL, 'FORM')
-- FormState substitutes [control.text] / [control.value] into the select SQL (lower-cased) and runs it (GetState)
INSERT INTO s_obj_methods (object, select_sql, remove_sql, close_code, access) VALUES
 (2300, NULL, NULL, 'LINK', 0), (2301, NULL, NULL, 'LINK', 0), (2302, NULL, NULL, 'LINK', 0),
 (2303, NULL, NULL, 'LINK', 0), (2304, NULL, NULL, 'LINK', 0),
 (2305, 'exec WEB_ACC_STATE [acc_state_account.value], [acc_state_date.text]', NULL, 'LINK', 1),
 (2306, 'exec WEB_BO_EXEC [column_doc_bo_exec_account.value]', NULL, 'LINK', 1)
-- The extra attributes' window: its columns are the edit set (prop - the attribute's name, read-only), its rows the
-- select set (document fields by FIELD_DATA)
INSERT INTO s_obj_fields (object, kind, orders, field_data, title, visible, data_type, width) VALUES
 (2300, 'view', 1, 'CBASIS', N'Основание', 1, 'varchar', 120),
 (2300, 'view', 2, 'NAME', N'Наименование', 1, 'varchar', 300),
 (2301, 'view', 1, 'CACCOUNT', N'Счет', 1, 'varchar', 160),
 (2301, 'view', 2, 'NAME', N'Наименование', 1, 'varchar', 300),
 (2302, 'view', 1, 'OPER', N'Операция', 1, 'varchar', 60),
 (2302, 'view', 2, 'OPER_SNAME', N'Наименование', 1, 'varchar', 300),
 (2304, 'select', 1, 'STATUS_SOST', N'Статус составителя (101)', 1, 'varchar', 0),
 (2304, 'select', 2, 'OKTMO', N'Код ОКТМО (105)', 1, 'varchar', 0),
 (2304, 'select', 3, 'OSN_PLAT', N'Основание платежа (106)', 1, 'varchar', 0),
 (2304, 'select', 4, 'DATE_NAL_DOC', N'Дата документа (109)', 1, 'datetime', 0)
INSERT INTO s_obj_props (object, prop_code, value) VALUES
 (2305, 'OBJECT_CODE', 'ACC_STATE_KBK')
INSERT INTO s_obj_controls (object, orders, obj_code, asp_type, field_alias, field_data, field_key, title, visible, read_only,
  dictionary_code, dictionary_column_list, dictionary_fields_list) VALUES
 (10, 2300, 'column_doc_pp_account', 'gc_textbox', 'plat_str', 'BACCOUNT', '', N'Счет бюджета', 1, 1, '', '', ''),
 (10, 2301, 'column_doc_pp_str_oper', 'gc_textbox', 'plat_str', 'OPER', '', N'Операция', 1, 1, '', '', ''),
 (10, 2302, 'column_doc_pp_str_oper_sname', 'gc_textbox', 'plat_str', 'OPER_SNAME', '', N'Наименование операции', 1, 1, '', '', ''),
 (2303, 1, 'column_doc_budg_account', 'textbox', '', 'CACCOUNT', 'BACCOUNT', N'Счет бюджета', 1, 1, 'DICTIONARY_ACCOUNT',
  'column_doc_budg_account_h,column_doc_budg_account,column_doc_budg_name,column_doc_budg_bname', 'BACCOUNT,CACCOUNT,NAME,BCORR'),
 (2303, 2, 'column_doc_budg_name', 'textbox', '', 'NAME', '', N'Наименование счета', 1, 1, '', '', ''),
 (2303, 3, 'column_doc_budg_ccorr', 'textbox', '', 'CORR_NAME', 'CORR', N'Владелец счета', 1, 1, 'DICTIONARY_PERSONAL_ACCOUNT',
  'column_doc_budg_ccorr_h,column_doc_budg_ccorr', 'LINK,NAME'),
 (2303, 4, 'column_doc_budg_bname', 'textbox', '', 'BCORR', '', N'Код владельца', 1, 1, '', '', ''),
 (2304, 1, 'extra_attr_prop', 'textbox', '', 'prop', '', N'Реквизит', 1, 1, '', '', ''),
 (2304, 2, 'extra_attr_value', 'textbox', '', 'value', '', N'Значение', 1, 0, '', '', ''),
 (2305, 1, 'acc_state_account', 'textbox', 'st', 'CACCOUNT', 'ACCOUNT', N'Лицевой счет', 1, 0, 'DICTIONARY_PERSONAL_ACCOUNT',
  'acc_state_account,acc_state_account_h,acc_state_corr', 'CACCOUNT,LINK,NAME'),
 (2305, 2, 'acc_state_corr', 'textbox', 'st', 'CORR_NAME', '', N'Организация', 1, 1, '', '', ''),
 (2305, 3, 'acc_state_date', 'datetime', 'st', 'DATE_STATE', '', N'Дата', 1, 0, '', '', ''),
 (2305, 4, 'acc_state_kbk', 'gc_textbox', 'st_grid', 'KBK', '', N'КБК', 1, 1, '', '', ''),
 (2305, 5, 'acc_state_kbk_name', 'gc_textbox', 'st_grid', 'NAME', '', N'Наименование', 1, 1, '', '', ''),
 (2305, 6, 'acc_state_limit', 'gc_moneybox', 'st_grid', 'SUMMA_LIMIT', '', N'Лимиты', 1, 1, '', '', ''),
 (2305, 7, 'acc_state_pay', 'gc_moneybox', 'st_grid', 'SUMMA_PAY', '', N'Кассовый расход', 1, 1, '', '', ''),
 (2305, 8, 'acc_state_rest', 'gc_moneybox', 'st_grid', 'SUMMA_REST', '', N'Остаток', 1, 1, '', '', ''),
 (2306, 1, 'column_doc_bo_exec_account', 'textbox', 'st', 'CACCOUNT', 'ACCOUNT', N'Лицевой счет', 1, 0, 'DICTIONARY_PERSONAL_ACCOUNT',
  'column_doc_bo_exec_account,column_doc_bo_exec_account_h', 'CACCOUNT,LINK'),
 (2306, 2, 'column_doc_bo_exec_caccount', 'gc_textbox', 'bo', 'CACCOUNT', '', N'Лицевой счет', 1, 1, '', '', ''),
 (2306, 3, 'column_doc_bo_exec_corr', 'gc_textbox', 'bo', 'CORR_NAME', '', N'Организация', 1, 1, '', '', ''),
 (2306, 4, 'column_doc_bo_exec_num', 'gc_textbox', 'bo', 'NUM_BO', '', N'Номер БО', 1, 1, '', '', ''),
 (2306, 5, 'column_doc_bo_exec_date', 'gc_datetime', 'bo', 'DATE_BO', '', N'Дата БО', 1, 1, '', '', ''),
 (2306, 6, 'column_doc_bo_exec_kbk', 'gc_textbox', 'bo', 'KBK', '', N'КБК', 1, 1, '', '', ''),
 (2306, 7, 'column_doc_bo_exec_contractor', 'gc_textbox', 'bo', 'CONTRACTOR', '', N'Контрагент', 1, 1, '', '', ''),
 (2306, 8, 'column_doc_bo_exec_summa', 'gc_moneybox', 'bo', 'SUMMA_BO', '', N'Сумма БО', 1, 1, '', '', ''),
 (2306, 9, 'column_doc_bo_exec_pay', 'gc_moneybox', 'bo', 'SUMMA_PAY', '', N'Исполнено', 1, 1, '', '', ''),
 (2306, 10, 'column_doc_bo_exec_rest', 'gc_moneybox', 'bo', 'SUMMA_REST', '', N'Остаток', 1, 1, '', '', '')

-- Dictionary rows: kinds of basis, budget accounts (bcorr - the personal account holding it), operations
CREATE TABLE s_basis (link int, cbasis varchar(50), name varchar(255))
INSERT INTO s_basis (link, cbasis, name) VALUES
 (1, N'Договор', N'Договор (контракт)'),
 (2, N'Счет', N'Счет на оплату'),
 (3, N'Акт', N'Акт выполненных работ, оказанных услуг'),
 (4, N'Приказ', N'Приказ о командировании')
CREATE TABLE s_account (link int, caccount varchar(20), name varchar(255), bcorr int)
INSERT INTO s_account (link, caccount, name, bcorr) VALUES
 (1, '40204810000000000101', N'Счет бюджета администрации', 1),
 (2, '40204810000000000102', N'Счет бюджета финансового управления', 2),
 (3, '40204810000000000103', N'Счет администрации для выплат персоналу', 1)
CREATE TABLE s_oper_prov (link int, oper varchar(10), oper_sname varchar(255), cdebit varchar(20), ccredit varchar(20))
INSERT INTO s_oper_prov (link, oper, oper_sname, cdebit, ccredit) VALUES
 (1, '101', N'Оплата услуг связи', '1 302 21 000', '1 201 11 000'),
 (2, '102', N'Оплата по договору поставки', '1 302 34 000', '1 201 11 000'),
 (3, '103', N'Выплата командировочных расходов', '1 208 12 000', '1 201 11 000')

-- Document data the viewers show (DOC_EDIT): basis lines, extra header attributes, a line's budget account and operation
CREATE TABLE s_doc_basis (link int IDENTITY(1, 1), link_up int, number varchar(20), [date] datetime, cbasis varchar(50))
INSERT INTO s_doc_basis (link_up, number, [date], cbasis)
SELECT link, N'К-01/2026', '2026-01-10', N'Договор' FROM s_doc WHERE object = 10 AND num_doc = '1'
INSERT INTO s_doc_basis (link_up, number, [date], cbasis)
SELECT link, N'Д-15/2026', '2026-01-20', N'Договор' FROM s_doc WHERE object = 10 AND num_doc = '2'
INSERT INTO s_doc_basis (link_up, number, [date], cbasis)
SELECT link, '145', '2026-02-05', N'Счет' FROM s_doc WHERE object = 10 AND num_doc = '2'
CREATE TABLE s_doc_attr (link int, status_sost varchar(2), oktmo varchar(11), osn_plat varchar(2), date_nal_doc datetime)
INSERT INTO s_doc_attr (link, status_sost, oktmo, osn_plat, date_nal_doc)
SELECT link, '08', '46701000', N'ТП', '2026-01-31' FROM s_doc WHERE object = 10 AND num_doc = '1'
CREATE TABLE s_doc_str_attr (link_str int, baccount int, oper varchar(10))
INSERT INTO s_doc_str_attr (link_str, baccount, oper)
SELECT s.link, CASE d.num_doc WHEN '1' THEN 1 WHEN '2' THEN 2 ELSE 3 END, CASE d.num_doc WHEN '1' THEN '101' WHEN '2' THEN '102' ELSE '103' END
FROM s_doc_str s JOIN s_doc d ON d.link = s.link_up WHERE d.object = 10

-- The system journal (g_adm_sys_events): events of a record of an object
CREATE TABLE s_sys_events (link int IDENTITY(1, 1), object int, record int, date_event datetime, users int, event varchar(255))
INSERT INTO s_sys_events (object, record, date_event, users, event)
SELECT object, link, date_doc, users, N'Документ создан' FROM s_doc WHERE object = 10
INSERT INTO s_sys_events (object, record, date_event, users, event)
SELECT object, link, date_doc, 5, N'Документ подписан' FROM s_doc WHERE object = 10 AND num_doc IN ('1', '2')
INSERT INTO s_sys_events (object, record, date_event, users, event)
SELECT 2302, link, '2026-01-01', 5, N'Операция добавлена в справочник' FROM s_oper_prov

-- Limits of the personal accounts by KBK (account state) and the budget obligations (contracts) they pay
CREATE TABLE s_limit (account int, kbk varchar(20), summa money)
INSERT INTO s_limit (account, kbk, summa) VALUES
 (1, '90101040000000000244', 100000), (1, '90101040000000000112', 50000),
 (2, '90101040000000000244', 200000), (2, '90101130000000000852', 10000)
CREATE TABLE s_bo (link int, account int, kbk varchar(20), num_bo varchar(30), date_bo datetime, summa money, contractor varchar(255))
INSERT INTO s_bo (link, account, kbk, num_bo, date_bo, summa, contractor) VALUES
 (1, 1, '90101040000000000244', N'К-01/2026', '2026-01-10', 18000, N'ПАО "Телеком"'),
 (2, 1, '90101040000000000112', N'П-3', '2026-02-20', 5000, N'Командировки сотрудников'),
 (3, 2, '90101040000000000244', N'Д-15/2026', '2026-01-20', 60000, N'ООО "Снабжение"')

-- Tools of the payment order's edit window (visibility 2) and of the navigator (MAIN_MENU_WEB)
INSERT INTO doc_menu (code, orders, tool_key, parent_key, caption, tool_type, tag, icon, access, first_in_group, visibility, object_var) VALUES
 ('DOCUMENTS_PP', 2300, 'EDIT_BASIS', NULL, N'Основания', 'BUTTON', 'SmartBudget.ViewBasis()', NULL, 0, 1, 2, NULL),
 ('DOCUMENTS_PP', 2301, 'EDIT_BUDGET_MODE', NULL, N'Счет бюджета', 'BUTTON', 'SmartBudget.ViewBudgetMode(ACCOUNT, 2)', NULL, 0, 0, 2, NULL),
 ('DOCUMENTS_PP', 2302, 'EDIT_EXTRA_ATTR', NULL, N'Доп. реквизиты', 'BUTTON', 'SmartBudget.AdditionalEntries()', NULL, 0, 0, 2, NULL),
 ('DOCUMENTS_PP', 2303, 'EDIT_OPER', NULL, N'Операции', 'POPUP', NULL, NULL, 0, 1, 2, NULL),
 ('DOCUMENTS_PP', 2304, 'EDIT_OPER_TREE', 'EDIT_OPER', N'Дерево операций', 'BUTTON', 'SmartBudget.ViewOperationTree()', NULL, 0, 0, 2, NULL),
 ('DOCUMENTS_PP', 2305, 'EDIT_OPER_CHANGE', 'EDIT_OPER', N'Изменить операцию строки', 'BUTTON', 'SmartBudget.OperationTreeChange()', NULL, 0, 1, 2, NULL),
 ('DOCUMENTS_PP', 2306, 'EDIT_OPER_CHANGE_ALL', 'EDIT_OPER', N'Изменить операцию всех строк', 'BUTTON', 'SmartBudget.OperationTreeChangeAll()', NULL, 0, 0, 2, NULL),
 ('DOCUMENTS_PP', 2307, 'EDIT_OPER_RESET', 'EDIT_OPER', N'Сбросить операцию строки', 'BUTTON', 'SmartBudget.OperationTreeReset()', NULL, 0, 1, 2, NULL),
 ('DOCUMENTS_PP', 2308, 'EDIT_OPER_RESET_ALL', 'EDIT_OPER', N'Сбросить операцию всех строк', 'BUTTON', 'SmartBudget.OperationTreeResetAll()', NULL, 0, 0, 2, NULL),
 ('MAIN_MENU_WEB', 2300, 'NAV_EXEC_LS', NULL, N'Состояние лицевого счета', 'BUTTON', 'SmartBudget.ExecLS()', NULL, 0, 1, 1, NULL),
 ('MAIN_MENU_WEB', 2301, 'NAV_EXEC_BO', NULL, N'Выполнение БО', 'BUTTON', 'SmartBudget.ExecBO()', NULL, 0, 0, 1, NULL)
-- ===== issue 23: end =====
