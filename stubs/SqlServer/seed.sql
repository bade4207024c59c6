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

-- ===== The jobs' seed blocks go below this line (one block per job) =====

-- ===== client core: navigator tree (web_navigator) and toolbars (GET_DOC_MENU) =====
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

-- ===== client core: dictionaries, BK fields, document deletion =====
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

-- ===== client document engine: document card, edit-window toolbar =====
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
-- Tools of the payment orders' list for the document jobs: copy and transfer of drafts to the server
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

-- ===== settings window: default personal account =====
-- The default personal account is a table field (USED_VALUES_02) of the setting NASTR_DEFAULT_PERSONAL_ACCOUNT: its
-- records are links of DICTIONARY_PERSONAL_ACCOUNT rows, per user (get_val_rec_user, SET_TFD)
INSERT INTO s_objects (link, code, name, object, type) VALUES
 (36, 'NASTR_DEFAULT_PERSONAL_ACCOUNT', N'Лицевой счет по умолчанию', 3, 'NASTR')
CREATE TABLE s_settings_rec (object int, field varchar(100), users int, record int)
INSERT INTO s_settings_rec (object, field, users, record) VALUES (36, 'USED_VALUES_02', 5, 1)

-- ===== registry print and EOD file =====
-- Tool of the payment orders' list: the EOD file ("посылка") of the chosen orders
INSERT INTO doc_menu (code, orders, tool_key, parent_key, caption, tool_type, tag, icon, access, first_in_group, visibility, object_var) VALUES
 ('DOCUMENTS_PP', 1600, 'DOC_EOD_TXT', NULL, N'Посылка', 'BUTTON', 'SmartBudget.GetEodFileTxt(DOC_SCHEMA, LINK, LINKS,DOC_LIST)', NULL, 1, 1, 1, NULL)

-- ===== analytic signs and break reasons =====
-- Analytic signs: the kinds a document object has (s_analitic), the signs a document carries (s_doc_analitic; auto = 1
-- when the automat set it, so its undo takes only those back) and the automat's rules (s_analitic_rule: the sign goes to
-- the object's documents whose sum reaches min_summa and whose purpose is like note_like, each where given)
CREATE TABLE s_analitic (link int, object int, name varchar(255))
INSERT INTO s_analitic (link, object, name) VALUES
 (2201, 10, N'Крупный платеж'),
 (2202, 10, N'Расходы на связь'),
 (2203, 10, N'Проверено казначейством'),
 (2204, 11, N'Первоочередная заявка')
CREATE TABLE s_doc_analitic (link_doc int, analitic int, auto int)
INSERT INTO s_doc_analitic (link_doc, analitic, auto) VALUES (1, 2203, 0), (3, 2203, 0)
CREATE TABLE s_analitic_rule (automat varchar(100), analitic int, min_summa money, note_like varchar(100))
INSERT INTO s_analitic_rule (automat, analitic, min_summa, note_like) VALUES
 ('AUTOMAT_ANALITIC', 2201, 10000, NULL),
 ('AUTOMAT_ANALITIC', 2202, NULL, N'%связи%')
-- Break reasons of documents: who (s_users.uid) and when
CREATE TABLE s_doc_break (link_doc int, reason varchar(255), users int, date_break datetime)
INSERT INTO s_doc_break (link_doc, reason, users, date_break) VALUES
 (2, N'Превышен лимит бюджетных обязательств', 5, '2026-02-11'),
 (3, N'Неверный код бюджетной классификации', 6, '2026-03-02'),
 (3, N'Не указано основание платежа', 5, '2026-03-03')
INSERT INTO doc_menu (code, orders, tool_key, parent_key, caption, tool_type, tag, icon, access, first_in_group, visibility, object_var) VALUES
 ('DOCUMENTS_PP', 2200, 'DOC_ANALITIC', NULL, N'Аналитические признаки', 'POPUP', NULL, NULL, 0, 1, 1, NULL),
 ('DOCUMENTS_PP', 2201, 'DOC_ANALITIC_SET', 'DOC_ANALITIC', N'Установить признаки', 'BUTTON', 'SmartBudget.SetAnaliticSigns(LINK, LINKS, FORM, CODE)', NULL, 2, 0, 1, NULL),
 ('DOCUMENTS_PP', 2202, 'DOC_ANALITIC_RUN', 'DOC_ANALITIC', N'Проставить автоматически', 'BUTTON', 'SmartBudget.RunAnaliticSigns(LINK, LINKS, FORM, DOC_LIST)', NULL, 2, 0, 1, NULL),
 ('DOCUMENTS_PP', 2203, 'DOC_ANALITIC_UNDO', 'DOC_ANALITIC', N'Отменить автоматическую простановку', 'BUTTON', 'SmartBudget.UndoAnaliticSigns(LINK, LINKS, FORM, DOC_LIST)', NULL, 2, 0, 1, NULL),
 ('DOCUMENTS_PP', 2204, 'DOC_ANALITIC_RESET', 'DOC_ANALITIC', N'Сбросить признаки', 'BUTTON', 'SmartBudget.ResetAnaliticSigns(LINK, LINKS, FORM, DOC_LIST)', NULL, 2, 0, 1, NULL),
 ('DOCUMENTS_PP', 2205, 'DOC_BREAK_REASON', NULL, N'Причины браковки', 'BUTTON', 'SmartBudget.ViewBreakReason(LINK, LINKS)', NULL, 1, 0, 1, NULL)

-- ===== document settings: window, users, settings tree, simple and reference properties =====
-- The list's and the report's "Настройка" tools carry the tag FormDocumentList / FormNewReport turn into the document
-- settings; the navigator offers the settings of single NASTR objects too.
UPDATE doc_menu SET tag = 'SmartBudget.Settings' WHERE tool_key IN ('DOC_SETTINGS', 'REP_SETTINGS')
INSERT INTO gate (link, object, object_var, name) VALUES
 (2401, 31, NULL, N'Текущая дата'),
 (2402, 36, NULL, N'Лицевой счет по умолчанию')
INSERT INTO web_nav (link, link_up, name, orders) VALUES (2401, 3, NULL, 2401), (2402, 3, NULL, 2402)
-- Rights of the users: system administrator (adm_sys), administrator of the workplace (adm_arm)
CREATE TABLE s_user_roles (uid int, adm_sys int, adm_arm int)
INSERT INTO s_user_roles (uid, adm_sys, adm_arm) VALUES (5, 1, 1), (6, 0, 0)
-- Fields of the payment order with settings of their own: children of the document in its settings tree
INSERT INTO s_objects (link, code, name, object, type) VALUES
 (2410, 'COLUMN_DOC_PP_NUM_DOC', N'Номер', 10, 'COLUMN'),
 (2411, 'COLUMN_DOC_PP_SUMMA', N'Сумма', 10, 'COLUMN')
-- Property descriptions (admin_Obj_Prop_Value): code = the field its values have in s_settings (users 0 = the
-- common value), type (VARCHAR, INT, BIT, DATETIME, CASE with its '#'-separated options, REFER with the dictionary
-- object obj_dict), allow 2 = a common value only, 4 = users may have their own; grp = the group it is shown under
CREATE TABLE s_obj_prop_desc (object int, code varchar(100), name varchar(255), data_type varchar(30), options varchar(1000),
  obj_dict int, allow int, grp varchar(255))
INSERT INTO s_obj_prop_desc (object, code, name, data_type, options, obj_dict, allow, grp) VALUES
 (10, 'NUM_PREFIX', N'Префикс номера', 'VARCHAR', NULL, NULL, 4, NULL),
 (10, 'PRINT_COPIES', N'Число экземпляров', 'INT', NULL, NULL, 4, N'Печать'),
 (10, 'SIGN_MODE', N'Подписи', 'CASE', N'Одна подпись#Две подписи', NULL, 4, N'Печать'),
 (2410, 'AUTO_NUMBER', N'Нумеровать автоматически', 'BIT', NULL, NULL, 2, NULL),
 (2411, 'REQUIRED', N'Обязательное поле', 'BIT', NULL, NULL, 2, NULL),
 (31, 'DATE_VALUE', N'Текущая дата', 'DATETIME', NULL, NULL, 4, NULL),
 (34, 'BIT_VALUE', N'Менять текущую дату', 'BIT', NULL, NULL, 2, NULL),
 (36, 'USED_VALUES_02', N'Лицевые счета', 'REFER', NULL, 41, 4, NULL)
INSERT INTO s_settings (object, field, users, value) VALUES
 (10, 'PRINT_COPIES', 0, '2'),
 (10, 'SIGN_MODE', 0, '2'),
 (2410, 'AUTO_NUMBER', 0, '1'),
 (2411, 'REQUIRED', 0, '1'),
 (41, 'CLOSE_CODE', 0, 'LINK'),
 (41, 'MSG_SEL_NONE', 0, N'"Не выбрано"'),
 (41, 'MSG_SEL_ONE', 0, N'caccount+[ ]+name'),
 (41, 'MSG_SEL_SOME', 0, N'"Выбрано счетов: "'),
 (41, 'MSG_SEL_ALL', 0, N'"Все счета"')
-- The personal accounts as a reference property shows them: the fields with flag 8, the tick first
UPDATE s_obj_fields SET visible = 9 WHERE object = 41 AND kind = 'view'
INSERT INTO s_obj_fields (object, kind, orders, field_data, title, visible, data_type, width) VALUES
 (41, 'view', 0, 'CHECKED', '', 8, 'int', 30)

-- ===== reports and queries, printing a document =====
-- Kinds of query rows and their properties: object_var rows of a query (link_self = the query) are settings
-- (SQUERY_NASTR), filters (SQUERY_OTBOR), a user's filter set (SQUERY_FILTER with SQUERY_USER_OTBOR rows, link_state
-- = the filter) and variants (SQUERY_USER_VARIANT); their properties are object_var_values rows, the records a
-- filter holds are object_var_records rows. SQUERY_SQL is the query's text: {1}, {2}, ... stand for the values
-- M_EXEC_SQUERY gets in order (the settings sorted by code, then one user filter link per filter, 0 = none chosen).
INSERT INTO s_objects (link, code, name, object, type) VALUES
 (1700, 'SQUERY_FILTER', N'Пользовательский фильтр', NULL, 'PROPERTY'),
 (1701, 'SQUERY_OTBOR', N'Отбор запроса', NULL, 'PROPERTY'),
 (1702, 'SQUERY_USER_OTBOR', N'Отбор пользователя', NULL, 'PROPERTY'),
 (1703, 'SQUERY_OTBOR_CHECK', N'Отбор задан', NULL, 'PROPERTY'),
 (1704, 'SQUERY_OTBOR_VALUE', N'Значение отбора', NULL, 'PROPERTY'),
 (1705, 'SQUERY_USER_VARIANT', N'Вариант запроса', NULL, 'PROPERTY'),
 (1706, 'SQUERY_USE_VARIANT', N'Использовать варианты', NULL, 'PROPERTY'),
 (1707, 'SQUERY_REPORT', N'Шаблон отчета', NULL, 'PROPERTY'),
 (1708, 'QUERY_REPORT', N'Шаблон отчета (старый конструктор)', NULL, 'PROPERTY'),
 (1709, 'SQUERY_NASTR', N'Настройка запроса', NULL, 'PROPERTY'),
 (1710, 'SQUERY_NASTR_CODE', N'Параметр настройки', NULL, 'PROPERTY'),
 (1711, 'SQUERY_NASTR_OBJECT', N'Элемент настройки', NULL, 'PROPERTY'),
 (1712, 'SQUERY_NASTR_VALUE', N'Значение настройки', NULL, 'PROPERTY'),
 (1713, 'SQUERY_NASTR_SAVE', N'Сохранять значение', NULL, 'PROPERTY'),
 (1714, 'SQUERY_KEY', N'Параметр отбора', NULL, 'PROPERTY'),
 (1715, 'SQUERY_OTBOR_DICTIONARY', N'Справочник отбора', NULL, 'PROPERTY'),
 (1716, 'SQUERY_SQL', N'Текст запроса', NULL, 'PROPERTY'),
 (1717, 'SQUERY_FIELD_CODE', N'Поле группировки', NULL, 'PROPERTY'),
 (1720, 'QUERY_PP_REGISTRY', N'Реестр платежных поручений', 2, 'QUERY')

-- Balances of the personal accounts by budget classification code: the data of the query "Остатки на счетах"
CREATE TABLE s_rest (account int, kbk varchar(20), date_rest datetime, summa money)
INSERT INTO s_rest (account, kbk, date_rest, summa) VALUES
 (1, '90101040000000000244', '2026-01-01', 120000), (1, '90101040000000000244', '2026-02-03', -1500.50),
 (1, '90101040000000000112', '2026-01-01', 45000), (1, '90101040000000000112', '2026-03-01', -780.25),
 (2, '90101130000000000852', '2026-01-01', 8000), (2, '90101040000000000244', '2026-02-10', 60000)

-- The queries: the two of the navigator's "Запросы" get their rows here, and a third one is reached by a QUERY leaf
-- (gate 1700, its object_var's code is the leaf's code) and by printing payment orders
INSERT INTO object_var (object, name, code, orders, users, link_self, link_state) VALUES
 (20, N'Реестр платежных поручений', 'QUERY_PP_REGISTRY', 3, NULL, NULL, NULL)
INSERT INTO gate (link, object, object_var, name) SELECT 1700, 1720, link, N'Реестр платежных поручений' FROM object_var WHERE code = 'QUERY_PP_REGISTRY'
INSERT INTO object_var (object, name, code, orders, users, link_self, link_state)
SELECT k.object, k.name, k.code, k.orders, NULL, q.link, NULL
FROM object_var q JOIN (
 SELECT 'SYS_REST' AS q, 1709 AS object, N'На дату' AS name, 'REST_DATE' AS code, 1 AS orders
 UNION ALL SELECT 'SYS_REST', 1701, N'Лицевой счет', 'REST_ACC', 2
 UNION ALL SELECT 'SYS_REST', 1701, N'КБК', 'REST_KBK', 3
 UNION ALL SELECT 'USER_PAYMENTS', 1709, N'Начало периода', 'PAY_BEG', 1
 UNION ALL SELECT 'USER_PAYMENTS', 1709, N'Конец периода', 'PAY_END', 2
 UNION ALL SELECT 'USER_PAYMENTS', 1701, N'КБК', 'PAY_KBK', 3
 UNION ALL SELECT 'QUERY_PP_REGISTRY', 1709, N'Начало периода', 'REG_BEG', 1
 UNION ALL SELECT 'QUERY_PP_REGISTRY', 1709, N'Конец периода', 'REG_END', 2
 UNION ALL SELECT 'QUERY_PP_REGISTRY', 1701, N'КБК', 'REG_KBK', 3) k ON k.q = q.code
CREATE TABLE object_var_values (link_up int, property int, value varchar(7900), users int)
CREATE TABLE object_var_records (link_up int, record int)
CREATE TABLE object_var_tree (link int IDENTITY(1, 1), link_up int, name varchar(254), record int, link_self int, orders int, checked int)
INSERT INTO object_var_values (link_up, property, value, users)
SELECT v.link, p.link, x.value, NULL
FROM object_var v JOIN (
 SELECT 'SYS_REST' AS v, 'SQUERY_REPORT' AS p, '"rest.xls"' AS value
 UNION ALL SELECT 'SYS_REST', 'SQUERY_SQL', 'SELECT a.account AS caccount, a.name AS acc_name, r.kbk, SUM(r.summa) AS summa FROM s_rest r JOIN s_pers_account a ON a.link = r.account '
  + 'WHERE r.date_rest <= CONVERT(datetime, {1}) AND r.account IN (SELECT record FROM object_var_records WHERE link_up = {2}) '
  + 'AND ({3} = 0 OR r.kbk IN (SELECT k.code FROM s_kbk k JOIN object_var_records o ON o.record = k.link WHERE o.link_up = {3})) '
  + 'GROUP BY a.account, a.name, r.kbk ORDER BY a.account, r.kbk'
 UNION ALL SELECT 'REST_DATE', 'SQUERY_NASTR_CODE', '@date_rest'
 UNION ALL SELECT 'REST_DATE', 'SQUERY_NASTR_OBJECT', 'DATEBOX'
 UNION ALL SELECT 'REST_DATE', 'SQUERY_NASTR_VALUE', N'Расчетная дата'
 UNION ALL SELECT 'REST_ACC', 'SQUERY_KEY', '@acc'
 UNION ALL SELECT 'REST_ACC', 'SQUERY_OTBOR_DICTIONARY', 'DICTIONARY_PERSONAL_ACCOUNT'
 UNION ALL SELECT 'REST_KBK', 'SQUERY_KEY', '@kbk'
 UNION ALL SELECT 'REST_KBK', 'SQUERY_OTBOR_DICTIONARY', 'DICTIONARY_KBK'
 UNION ALL SELECT 'USER_PAYMENTS', 'SQUERY_REPORT', '"payments.xls"'
 UNION ALL SELECT 'USER_PAYMENTS', 'SQUERY_USE_VARIANT', '1'
 UNION ALL SELECT 'USER_PAYMENTS', 'SQUERY_SQL', 'SELECT d.num_doc, d.date_doc, s.kbk, s.summa, d.note FROM s_doc d JOIN s_doc_str s ON s.link_up = d.link '
  + 'WHERE d.object = 10 AND d.date_doc BETWEEN CONVERT(datetime, {1}) AND CONVERT(datetime, {2}) '
  + 'AND ({3} = 0 OR s.kbk IN (SELECT k.code FROM s_kbk k JOIN object_var_records o ON o.record = k.link WHERE o.link_up = {3})) ORDER BY d.date_doc, d.num_doc'
 UNION ALL SELECT 'PAY_BEG', 'SQUERY_NASTR_CODE', '@date_beg'
 UNION ALL SELECT 'PAY_BEG', 'SQUERY_NASTR_OBJECT', 'DATEBOX'
 UNION ALL SELECT 'PAY_BEG', 'SQUERY_NASTR_VALUE', N'Начало периода'
 UNION ALL SELECT 'PAY_END', 'SQUERY_NASTR_CODE', '@date_end'
 UNION ALL SELECT 'PAY_END', 'SQUERY_NASTR_OBJECT', 'DATEBOX'
 UNION ALL SELECT 'PAY_END', 'SQUERY_NASTR_VALUE', N'Конец периода'
 UNION ALL SELECT 'PAY_KBK', 'SQUERY_KEY', '@kbk'
 UNION ALL SELECT 'PAY_KBK', 'SQUERY_OTBOR_DICTIONARY', 'DICTIONARY_KBK'
 UNION ALL SELECT 'QUERY_PP_REGISTRY', 'SQUERY_REPORT', '"pp_registry.xls"'
 UNION ALL SELECT 'QUERY_PP_REGISTRY', 'SQUERY_SQL', 'SELECT d.link, d.num_doc, d.date_doc, d.summa, d.note FROM s_doc d '
  + 'WHERE d.object = 10 AND d.date_doc BETWEEN CONVERT(datetime, {1}) AND CONVERT(datetime, {2}) AND ({3} = 0 OR EXISTS (SELECT 1 FROM s_doc_str s '
  + 'JOIN s_kbk k ON k.code = s.kbk JOIN object_var_records o ON o.record = k.link WHERE s.link_up = d.link AND o.link_up = {3})) ORDER BY d.date_doc, d.num_doc'
 UNION ALL SELECT 'REG_BEG', 'SQUERY_NASTR_CODE', '@date_beg'
 UNION ALL SELECT 'REG_BEG', 'SQUERY_NASTR_OBJECT', 'DATEBOX'
 UNION ALL SELECT 'REG_BEG', 'SQUERY_NASTR_VALUE', N'Начало периода'
 UNION ALL SELECT 'REG_END', 'SQUERY_NASTR_CODE', '@date_end'
 UNION ALL SELECT 'REG_END', 'SQUERY_NASTR_OBJECT', 'DATEBOX'
 UNION ALL SELECT 'REG_END', 'SQUERY_NASTR_VALUE', N'Конец периода'
 UNION ALL SELECT 'REG_KBK', 'SQUERY_KEY', '@kbk'
 UNION ALL SELECT 'REG_KBK', 'SQUERY_OTBOR_DICTIONARY', 'DICTIONARY_KBK') x ON x.v = v.code
JOIN s_objects p ON p.code = x.p

-- The navigator: the QUERY leaf under "Запросы", and a group "Справочники" with the KBK dictionary as a list
INSERT INTO gate (link, object, object_var, name) VALUES (1701, 40, NULL, N'Коды бюджетной классификации')
INSERT INTO web_nav (link, link_up, name, orders) VALUES
 (1700, 2, NULL, 1700),
 (1702, NULL, N'Справочники', 1701),
 (1701, 1702, NULL, 1702)

-- Printing: payment orders print through the registry query, spending requests by their own select and template
INSERT INTO s_settings (object, field, users, value) VALUES
 (10, 'PRINT_OBJECT_METHOD', 0, 'm_print_sq([m.TempTable],"QUERY_PP_REGISTRY")'),
 (11, 'PRINT_SELECT_RECORDS_SQL', 0, 'select d.link, d.num_doc, d.date_doc, d.summa, d.note, s.kbk, s.summa AS str_summa '
  + 'from [m.TempTable] t join s_doc d on d.link = t.link left join s_doc_str s on s.link_up = d.link order by t.REC_ORDER, s.link'),
 (11, 'NASTR_XL_SHABLON', 0, '[zr.xls]')
INSERT INTO doc_menu (code, orders, tool_key, parent_key, caption, tool_type, tag, icon, access, first_in_group, visibility, object_var) VALUES
 ('DOCUMENTS_PP', 1700, 'DOC_PRINT', NULL, N'Печать', 'BUTTON', 'SmartBudget.PrintDocument(CODE, LINK, GRID, FORM, LINKS)', NULL, 1, 1, 1, NULL),
 ('DOCUMENTS_ZR', 1701, 'DOC_MARK_ALL', NULL, N'Отметить все', 'BUTTON', 'SmartBudget.GridSelectAll(GRID)', NULL, 0, 1, 1, NULL),
 ('DOCUMENTS_ZR', 1702, 'DOC_PRINT', NULL, N'Печать', 'BUTTON', 'SmartBudget.PrintDocument(CODE, LINK, GRID, FORM, LINKS)', NULL, 1, 0, 1, NULL),
 ('DICTIONARY_KBK', 1703, 'DOC_MARK_ALL', NULL, N'Отметить все', 'BUTTON', 'SmartBudget.GridSelectAll(GRID)', NULL, 0, 0, 1, NULL),
 ('DICTIONARY_KBK', 1704, 'DOC_PRINT', NULL, N'Печать', 'BUTTON', 'SmartBudget.PrintDocument(CODE, LINK, GRID, FORM, LINKS)', NULL, 0, 1, 1, NULL),
 ('QUERY_PP_REGISTRY', 1705, 'REP_PRINT', NULL, N'Сформировать', 'BUTTON', 'SmartBudget.PrintReport(FORM)', NULL, 0, 0, 1, NULL)

-- ===== signing documents =====
-- Electronic signature settings: NASTR_USE_EDS (CASE_VALUE starting with 1 = signing on, FormCrypto enables
-- "Подписать"), the key (certificate) id and the crypto provider (GetCryptoSettings). An empty key id = the user
-- picks the certificate (XCrypt10.ocx SelectCertificate)
INSERT INTO s_objects (link, code, name, object, type) VALUES
 (2100, 'NASTR_USE_EDS', N'Использовать ЭЦП', 3, 'NASTR'),
 (2101, 'NASTR_EDS_CERT_ID', N'Идентификатор ключа ЭЦП', 3, 'NASTR'),
 (2102, 'NASTR_EDS_PROVIDER', N'Криптопровайдер ЭЦП', 3, 'NASTR')
INSERT INTO s_settings (object, field, users, value) VALUES
 (2100, 'CASE_VALUE', 0, '1'),
 (2101, 'CHAR_VALUE', 0, ''),
 (2102, 'CHAR_VALUE', 0, '75')
-- Signatures of documents (web_eds_signatures): the document's object code and link, the signature, who and when
CREATE TABLE s_eds_sign (link int IDENTITY(1, 1), obj_code varchar(100), doc_link int, sign varchar(max), users int, date_sign datetime)
-- The signing tool of the payment orders' list and of the primary images' list (DOCUMENT_MODE_PRIMARY_IMAGE)
INSERT INTO doc_menu (code, orders, tool_key, parent_key, caption, tool_type, tag, icon, access, first_in_group, visibility, object_var) VALUES
 ('DOCUMENTS_PP', 2100, 'DOC_SIGN', NULL, N'Подписать ЭЦП', 'BUTTON', 'SmartBudget.SignDocumentList(DOC_SCHEMA, LINK, LINKS, DOC_LIST, FORM)', NULL, 4, 1, 1, NULL),
 ('DOCUMENT_MODE_PRIMARY_IMAGE', 2100, 'DOC_SIGN', NULL, N'Подписать ЭЦП', 'BUTTON', 'SmartBudget.SignDocumentList(DOC_SCHEMA, LINK, LINKS, DOC_LIST, FORM)', NULL, 4, 1, 1, NULL)

-- ===== child documents and the edit window's tools =====
-- Document header columns: link_up - the parent document (a child document made from a list), corr - the
-- correspondent (DICTIONARY_CORR) with its name and INN, and the extra attributes of the correspondent that the
-- edit window's SetAddAttr fills (BOSS, BUH_FIO from s_corr_app; ISP_* from the NASTR_REPORT_USER_* settings: the
-- executor's name from _MAKER and the position from _DOL, as the reports read them)
ALTER TABLE s_doc ADD link_up int, corr int, corr_name varchar(250), corr_inn varchar(13), boss varchar(254),
  buh_fio varchar(254), isp_fio varchar(254), isp_dol varchar(254), isp_phone varchar(254)
-- Correspondents and their application values (s_corr_app: value of the column object for the correspondent link_up)
INSERT INTO s_objects (link, code, name, object, type) VALUES
 (1500, 'DOCUMENTS_UT', N'Уведомление об уточнении', 1, 'DOCUMENT'),
 (1501, 'DICTIONARY_CORR', N'Корреспонденты', 4, 'DICTIONARY'),
 (1502, 'COLUMN_DICT_CORR_FIO_BOSS', N'Руководитель', NULL, 'COLUMN'),
 (1503, 'COLUMN_DICT_CORR_FIO_BUH', N'Главный бухгалтер', NULL, 'COLUMN'),
 (1504, 'NASTR_REPORT_USER_DOL', N'Должность исполнителя', 3, 'NASTR'),
 (1505, 'NASTR_REPORT_USER_MAKER', N'Исполнитель', 3, 'NASTR'),
 (1506, 'NASTR_REPORT_USER_PHONE', N'Телефон исполнителя', 3, 'NASTR')
CREATE TABLE s_corr (link int, name varchar(254), inn varchar(13), kind varchar(10))
INSERT INTO s_corr (link, name, inn, kind) VALUES
 (1501, N'ООО "Связьинформ"', '7202123456', 'CORR'),
 (1502, N'АО "Снабсервис"', '7203654321', 'CORR')
CREATE TABLE s_corr_app (link_up int, value varchar(7900), object int)
INSERT INTO s_corr_app (link_up, value, object) VALUES
 (1501, N'Петров Сергей Иванович', 1502), (1501, N'Кузнецова Анна Павловна', 1503),
 (1502, N'Сидоров Олег Викторович', 1502), (1502, N'Орлова Мария Андреевна', 1503)
INSERT INTO s_settings (object, field, users, value) VALUES
 (1504, 'CHAR_VALUE', 0, N'Главный специалист'),
 (1505, 'CHAR_VALUE', 0, N'Иванова Наталья Петровна'),
 (1506, 'CHAR_VALUE', 0, '(3452) 12-34-56')
INSERT INTO s_obj_methods (object, select_sql, remove_sql, close_code, access) VALUES
 (1500, 'select link, num_doc, date_doc, summa, note from s_doc where object = dbo.obj_id(''DOCUMENTS_UT'')',
      'delete s_doc_str where link_up in (select link from #t_doc_links) delete s_doc where link in (select link from #t_doc_links) '
      + 'select t.link, CASE WHEN EXISTS (select 1 from s_doc d where d.link = t.link) THEN 0 ELSE 1 END AS del from #t_doc_links t '
      + 'select N''<html><body>Удалено документов: '' + CONVERT(varchar(10), (select count(*) from #t_doc_links)) + N''</body></html>'' AS htmlcode',
      'LINK', 15),
 (1501, NULL, NULL, 'LINK', 0)
INSERT INTO s_obj_fields (object, kind, orders, field_data, title, visible, data_type, width) VALUES
 (1500, 'view', 1, 'NUM_DOC', N'Номер', 1, 'varchar', 80),
 (1500, 'view', 2, 'DATE_DOC', N'Дата', 1, 'datetime', 90),
 (1500, 'view', 3, 'SUMMA', N'Сумма', 1, 'money', 120),
 (1500, 'view', 4, 'NOTE', N'Основание', 1, 'varchar', 300),
 (1500, 'view', 5, 'LINK', N'Ссылка', 0, 'int', 0),
 (1500, 'select', 1, 'NUM_DOC', N'Номер', 1, 'varchar', 80),
 (1501, 'view', 1, 'NAME', N'Наименование', 1, 'varchar', 300),
 (1501, 'view', 2, 'INN', N'ИНН', 1, 'varchar', 120)
INSERT INTO s_obj_props (object, prop_code, value) VALUES
 (1500, 'TITLE', N'Уведомление об уточнении'), (1500, 'ALIAS', 'UT')
-- The notices' list in the navigator
INSERT INTO gate (link, object, object_var, name) VALUES (1500, 1500, NULL, N'Уведомления об уточнении')
INSERT INTO web_nav (link, link_up, name, orders) VALUES (1500, 1, NULL, 1500)
-- Cards: the correspondent (picked from DICTIONARY_CORR: name shown, link in CORR) and its INN on the payment order
-- and the spending request, the parent document on the payment order, the extra attributes on the spending request;
-- the notice has two grids: the candidate lines (UT_CAND) and its own lines (UT_STR)
INSERT INTO s_obj_controls (object, orders, obj_code, asp_type, field_alias, field_data, field_key, title, visible, read_only,
  dictionary_code, dictionary_column_list, dictionary_fields_list) VALUES
 (10, 1501, 'column_doc_pp_corr', 'textbox', 'plat', 'CORR_NAME', 'CORR', N'Получатель', 1, 0, 'DICTIONARY_CORR', '', 'NAME'),
 (10, 1502, 'column_doc_pp_corr_inn', 'textbox', 'plat', 'CORR_INN', '', N'ИНН получателя', 1, 0, '', '', ''),
 (10, 1503, 'column_doc_pp_link_up', 'textbox', 'plat', 'LINK_UP', '', N'Родительский документ', 1, 1, '', '', ''),
 (11, 1510, 'column_doc_zr_corr', 'textbox', 'zr', 'CORR_NAME', 'CORR', N'Получатель', 1, 0, 'DICTIONARY_CORR', '', 'NAME'),
 (11, 1511, 'column_doc_zr_corr_inn', 'textbox', 'zr', 'CORR_INN', '', N'ИНН получателя', 1, 0, '', '', ''),
 (11, 1512, 'column_doc_zr_boss', 'textbox', 'zr', 'BOSS', '', N'Руководитель получателя', 1, 0, '', '', ''),
 (11, 1513, 'column_doc_zr_buh_fio', 'textbox', 'zr', 'BUH_FIO', '', N'Главный бухгалтер получателя', 1, 0, '', '', ''),
 (11, 1514, 'column_doc_zr_isp_fio', 'textbox', 'zr', 'ISP_FIO', '', N'Исполнитель', 1, 0, '', '', ''),
 (11, 1515, 'column_doc_zr_isp_dol', 'textbox', 'zr', 'ISP_DOL', '', N'Должность исполнителя', 1, 0, '', '', ''),
 (11, 1516, 'column_doc_zr_isp_phone', 'textbox', 'zr', 'ISP_PHONE', '', N'Телефон исполнителя', 1, 0, '', '', ''),
 (1500, 1, 'column_doc_ut_num_doc', 'textbox', 'ut', 'NUM_DOC', '', N'Номер', 1, 0, '', '', ''),
 (1500, 2, 'column_doc_ut_date_doc', 'datetime', 'ut', 'DATE_DOC', '', N'Дата', 1, 0, '', '', ''),
 (1500, 3, 'column_doc_ut_summa', 'moneybox', 'ut', 'SUMMA', '', N'Сумма', 1, 0, '', '', ''),
 (1500, 4, 'column_doc_ut_note', 'textbox', 'ut', 'NOTE', '', N'Основание', 1, 0, '', '', ''),
 (1500, 5, 'column_doc_ut_corr', 'textbox', 'ut', 'CORR_NAME', 'CORR', N'Получатель', 1, 0, 'DICTIONARY_CORR', '', 'NAME'),
 (1500, 6, 'grid_doc_ut_cand', 'grid', 'ut_cand', '', '', N'Строки платежных поручений получателя', 1, 0, '', '', ''),
 (1500, 7, 'column_doc_ut_cand_kbk', 'gc_textbox', 'ut_cand', 'KBK', '', N'КБК', 1, 1, '', '', ''),
 (1500, 8, 'column_doc_ut_cand_summa', 'gc_moneybox', 'ut_cand', 'SUMMA', '', N'Сумма', 1, 1, '', '', ''),
 (1500, 9, 'grid_doc_ut_str', 'grid', 'ut_str', '', '', N'Уточняемые строки', 1, 0, '', '', ''),
 (1500, 10, 'column_doc_ut_str_kbk', 'gc_textbox', 'ut_str', 'KBK', '', N'КБК', 1, 0, '', '', ''),
 (1500, 11, 'column_doc_ut_str_summa', 'gc_moneybox', 'ut_str', 'SUMMA', '', N'Сумма', 1, 0, '', '', '')
-- Correspondents of the seed's payment orders, and one notice
UPDATE s_doc SET corr = 1501, corr_name = N'ООО "Связьинформ"' WHERE object = 10 AND num_doc IN ('1', '3')
UPDATE s_doc SET corr = 1502, corr_name = N'АО "Снабсервис"' WHERE object = 10 AND num_doc = '2'
INSERT INTO s_doc (object, num_doc, date_doc, summa, note, users, corr, corr_name) VALUES
 (1500, N'У-1', '2026-03-10', 780.25, N'Уточнение КБК командировочных расходов', 5, 1501, N'ООО "Связьинформ"')
-- Tools: a child document on the payment orders' list; in the edit windows the lines' KBK from the dictionary
-- (EditDocAlias), deleting a line of a named grid (DelDocAlias), the INN from the correspondent's dictionary row
-- (BindDictDS), the correspondent's attributes (SetAddAttr), the candidate lines of the correspondent (BindGrid)
-- and moving lines between the notice's grids (MoveCandidates)
INSERT INTO doc_menu (code, orders, tool_key, parent_key, caption, tool_type, tag, icon, access, first_in_group, visibility, object_var) VALUES
 ('DOCUMENTS_PP', 1500, 'DOC_NEW_CHILD', NULL, N'Создать подчиненный', 'BUTTON', 'SmartBudget.NewChildNodeDocument(DOC_SCHEMA,DOC_LIST,LINK)', 'doc', 2, 0, 1, NULL),
 ('DOCUMENTS_UT', 1501, 'DOC_NEW', NULL, N'Создать', 'BUTTON', 'SmartBudget.NewDocument(DOC_SCHEMA,DOC_LIST)', 'doc', 2, 0, 1, NULL),
 ('DOCUMENTS_UT', 1502, 'DOC_EDIT', NULL, N'Открыть', 'BUTTON', 'SmartBudget.EditDocument(DOC_SCHEMA,LINK,DOC_LIST)', 'edit', 4, 0, 1, NULL),
 ('DOCUMENTS_UT', 1503, 'DOC_DELETE', NULL, N'Удалить', 'BUTTON', 'SmartBudget.DeleteDocuments(DOC_SCHEMA,LINK,LINKS,DOC_LIST,FORM)', 'doc_del', 8, 0, 1, NULL),
 ('DOCUMENTS_UT', 1504, 'DOC_TRANSFER', NULL, N'Передать на сервер', 'BUTTON', 'SmartBudget.TransferToServer(DOC_SCHEMA, LINK, LINKS, GRID, FORM, DOC_LIST)', NULL, 2, 1, 1, NULL),
 ('DOCUMENTS_UT', 1505, 'DOC_REFRESH', NULL, N'Обновить', 'BUTTON', 'SmartBudget.GetServerDocumentsList(FORM)', NULL, 1, 0, 1, NULL),
 ('DOCUMENTS_PP', 1510, 'EDIT_EDIT_KBK', NULL, N'КБК строки из справочника', 'BUTTON', 'SmartBudget.EditDocAlias(grid_doc_pp_str, DICTIONARY_KBK, KBK, CODE, , )', NULL, 0, 1, 2, NULL),
 ('DOCUMENTS_PP', 1511, 'EDIT_DEL_ALIAS', NULL, N'Удалить строку КБК', 'BUTTON', 'SmartBudget.DelDocAlias(grid_doc_pp_str)', NULL, 0, 0, 2, NULL),
 ('DOCUMENTS_PP', 1512, 'EDIT_CORR_INN', NULL, N'ИНН получателя', 'BUTTON', 'SmartBudget.BindDictDS(DICTIONARY_CORR, plat, CORR_INN, INN, LINK={column_doc_pp_corr})', NULL, 0, 1, 2, NULL),
 ('DOCUMENTS_ZR', 1520, 'EDIT_CORR_INN', NULL, N'ИНН получателя', 'BUTTON', 'SmartBudget.BindDictDS(DICTIONARY_CORR, zr, CORR_INN, INN, LINK={column_doc_zr_corr})', NULL, 0, 1, 2, NULL),
 ('DOCUMENTS_ZR', 1521, 'EDIT_ADD_ATTR', NULL, N'Подписи получателя', 'BUTTON', 'SmartBudget.SetAddAttr(column_doc_zr_corr, zr)', NULL, 0, 0, 2, NULL),
 ('DOCUMENTS_UT', 1530, 'EDIT_SAVE', NULL, N'Сохранить', 'BUTTON', 'SmartBudget.SaveDocument(FORM)', NULL, 0, 0, 2, NULL),
 ('DOCUMENTS_UT', 1531, 'EDIT_EXECUTE', NULL, N'Сохранить и закрыть', 'BUTTON', 'SmartBudget.ExecuteDocument(FORM)', NULL, 0, 0, 2, NULL),
 ('DOCUMENTS_UT', 1532, 'EDIT_CAND', NULL, N'Строки получателя', 'BUTTON', 'SmartBudget.BindGrid(grid_doc_ut_cand, select s.* from s_doc_str s join s_doc d on d.link = s.link_up where d.object = dbo.obj_id(''DOCUMENTS_PP'') and d.corr = {column_doc_ut_corr})', NULL, 0, 1, 2, NULL),
 ('DOCUMENTS_UT', 1533, 'EDIT_MOVE_IN', NULL, N'Включить строки', 'BUTTON', 'SmartBudget.MoveCandidates(grid_doc_ut_cand, grid_doc_ut_str)', NULL, 0, 0, 2, NULL),
 ('DOCUMENTS_UT', 1534, 'EDIT_MOVE_OUT', NULL, N'Исключить строки', 'BUTTON', 'SmartBudget.MoveCandidates(grid_doc_ut_str, grid_doc_ut_cand)', NULL, 0, 0, 2, NULL),
 ('DOCUMENTS_UT', 1535, 'EDIT_EDIT_KBK', NULL, N'КБК строки из справочника', 'BUTTON', 'SmartBudget.EditDocAlias(grid_doc_ut_str, DICTIONARY_KBK, KBK, CODE, , )', NULL, 0, 1, 2, NULL),
 ('DOCUMENTS_UT', 1536, 'EDIT_DEL_ALIAS', NULL, N'Удалить строку', 'BUTTON', 'SmartBudget.DelDocAlias(grid_doc_ut_str)', NULL, 0, 0, 2, NULL),
 ('DOCUMENTS_UT', 1537, 'EDIT_CLOSE', NULL, N'Закрыть', 'BUTTON', 'SmartBudget.CloseDocument(FORM)', NULL, 0, 1, 2, NULL)

-- ===== the payment orders' "Отметка" popup: ticks between, from the start, till the end =====
INSERT INTO doc_menu (code, orders, tool_key, parent_key, caption, tool_type, tag, icon, access, first_in_group, visibility, object_var) VALUES
 ('DOCUMENTS_PP', 1400, 'DOC_MARK_BETWEEN', 'DOC_MARK', N'Отметить между отмеченными', 'BUTTON', 'SmartBudget.GridCheckBeetwenSelected(GRID)', NULL, 0, 1, 1, NULL),
 ('DOCUMENTS_PP', 1401, 'DOC_MARK_TILL_CURRENT', 'DOC_MARK', N'Отметить с первой до текущей', 'BUTTON', 'SmartBudget.GridCheckFromStartTillCurrent(GRID)', NULL, 0, 0, 1, NULL),
 ('DOCUMENTS_PP', 1402, 'DOC_MARK_FROM_CURRENT', 'DOC_MARK', N'Отметить с текущей до последней', 'BUTTON', 'SmartBudget.GridCheckFromCurrenttTillEnd(GRID)', NULL, 0, 0, 1, NULL)

-- ===== export for the tax service, 28n =====
-- The navigator leaf of the export, and the dictionaries of its filters: the budget accounts (s_account; those sorted
-- as income accounts by t_acc_dict), the administrative-territorial units (s_ate), all budget classification codes
-- (s_kbk and the income codes of s_kbk_income) and the tax inspections (s_corr of kind IMNS, their SONO codes in
-- s_corr_app)
INSERT INTO s_objects (link, code, name, object, type) VALUES
 (1800, 'PROTOCOLS_EOD_TAX_OUT', N'Выгрузка для налоговых органов (28н)', 1, 'PROTOCOLS'),
 (1801, '28n_baccount', N'Счета бюджета (28н)', 4, 'DICTIONARY'),
 (1802, '28n_ate', N'ОКАТО (28н)', 4, 'DICTIONARY'),
 (1803, 'DICTIONARY_KBK_ALL', N'Коды бюджетной классификации (все)', 4, 'DICTIONARY'),
 (1804, '28n_imns', N'Налоговые инспекции (28н)', 4, 'DICTIONARY'),
 (1805, 'DICTIONARY_ACCOUNT_SORT', N'Виды счетов', NULL, 'DICTIONARY'),
 (1806, 'REFERENCE_ACC_SORT', N'Вид счета', NULL, 'REFERENCE'),
 (1807, 'COLUMN_DICT_IMNS_SONO', N'Код СОНО', NULL, 'PROPERTY'),
 (1808, 'DICTIONARY_BACCOUNT', N'Счета бюджета', NULL, 'DICTIONARY')
INSERT INTO gate (link, object, object_var, name) VALUES (1800, 1800, NULL, N'Выгрузка для налоговых органов (28н)')
INSERT INTO web_nav (link, link_up, name, orders) VALUES (1800, 1, NULL, 1800)
CREATE TABLE s_account (link int, object int, account varchar(20), name varchar(254))
INSERT INTO s_account (link, object, account, name) VALUES
 (1801, 1808, '40101810100000010001', N'Доходы, распределяемые органами Федерального казначейства'),
 (1802, 1808, '40101810100000010002', N'Доходы бюджета муниципального образования'),
 (1803, 1808, '40302810000000000003', N'Средства во временном распоряжении'),
 (1804, 1805, 'INCOME_ACCOUNT_REG', N'Счет учета доходов'),
 (1805, 1805, 'INCOME_EXPEND_ACC', N'Счет доходов и расходов')
CREATE TABLE t_acc_dict (object int, account int, account_dict int)
INSERT INTO t_acc_dict (object, account, account_dict) VALUES (1806, 1801, 1804), (1806, 1802, 1805)
CREATE TABLE s_ate (link int, code varchar(11), name varchar(254))
INSERT INTO s_ate (link, code, name) VALUES (1801, '45268000000', N'Муниципальный район'), (1802, '45263000000', N'Городской округ')
CREATE TABLE s_kbk_income (link int, code varchar(20), name varchar(254))
INSERT INTO s_kbk_income (link, code, name) VALUES
 (1801, '18210102010011000110', N'Налог на доходы физических лиц'),
 (1802, '18210601020041000110', N'Налог на имущество физических лиц'),
 (1803, '18210606032041000110', N'Земельный налог')
INSERT INTO s_corr (link, kind, inn, name) VALUES
 (1801, 'IMNS', '7701000001', N'ИФНС России № 1'), (1802, 'IMNS', '7702000002', N'ИФНС России № 2'),
 (1803, 'CORR', '7700000000', N'ООО Поставщик')
INSERT INTO s_corr_app (link_up, object, value) VALUES (1801, 1807, '0001'), (1802, 1807, '0002')
-- Income documents on the budget accounts the export reports (doc_type 1 credited, 5 refunded)
CREATE TABLE s_doc_income (link int, doc_type int, num_doc varchar(20), date_doc datetime, account int, imns int, ate int,
  kbk int, summa money, payer varchar(254))
INSERT INTO s_doc_income (link, doc_type, num_doc, date_doc, account, imns, ate, kbk, summa, payer) VALUES
 (1801, 1, '101', '2026-02-05', 1801, 1801, 1801, 1801, 12500, N'ООО Ромашка'),
 (1802, 1, '102', '2026-02-20', 1801, 1802, 1802, 1802, 3400, N'Иванов И.И.'),
 (1803, 1, '103', '2026-03-10', 1802, 1801, 1801, 1803, 870, N'Петров П.П.'),
 (1804, 5, '501', '2026-03-12', 1801, 1801, 1801, 1801, 500, N'ООО Ромашка'),
 (1805, 5, '502', '2026-04-02', 1802, 1802, 1802, 1802, 150, N'Иванов И.И.'),
 (1806, 1, '100', '2025-12-28', 1801, 1801, 1801, 1801, 9000, N'ООО Ромашка')

-- ===== electronic intake from a file, scanner input =====
-- Tools of the payment orders' list: intake of a .PP*/.ZS* file and of orders read by the scanner
INSERT INTO doc_menu (code, orders, tool_key, parent_key, caption, tool_type, tag, icon, access, first_in_group, visibility, object_var) VALUES
 ('DOCUMENTS_PP', 1900, 'DOC_EDE_LOAD', NULL, N'Электронный прием', 'BUTTON', 'SmartBudget.EDELoadDocument(DOC_SCHEMA, FORM)', NULL, 2, 1, 1, NULL),
 ('DOCUMENTS_PP', 1901, 'DOC_SCANNER_INPUT', NULL, N'Ввод со сканера', 'BUTTON', 'SmartBudget.ScannerInput(FORM)', NULL, 2, 0, 1, NULL)

-- ===== primary documents: view and attach scans =====
-- The document type of scans (primary images) of a document: its header (alias PRIMARY_IMAGE) holds the document the
-- scan belongs to (link_doc), the file's stored name on the server (path), the original file name, a note and a date
INSERT INTO s_objects (link, code, name, object, type) VALUES
 (2000, 'DOCUMENT_MODE_PRIMARY_IMAGE', N'Первичные документы', 1, 'DOCUMENT')
INSERT INTO s_obj_methods (object, select_sql, remove_sql, close_code, access) VALUES
 (2000, NULL, NULL, 'link', 15)
INSERT INTO s_obj_props (object, prop_code, value) VALUES
 (2000, 'TITLE', N'Первичные документы'), (2000, 'ALIAS', 'PRIMARY_IMAGE')
INSERT INTO s_obj_fields (object, kind, orders, field_data, title, visible, data_type, width) VALUES
 (2000, 'view', 1, 'filename', N'Файл', 1, 'varchar', 300),
 (2000, 'view', 2, 'note', N'Примечание', 1, 'varchar', 200),
 (2000, 'view', 3, 'date', N'Дата', 1, 'datetime', 120),
 (2000, 'view', 4, 'path', N'Файл на сервере', 0, 'varchar', 0),
 (2000, 'view', 5, 'link', N'Ссылка', 0, 'int', 0)
INSERT INTO s_obj_controls (object, orders, obj_code, asp_type, field_alias, field_data, field_key, title, visible, read_only,
  dictionary_code, dictionary_column_list, dictionary_fields_list) VALUES
 (2000, 1, 'column_primary_filename', 'textbox', 'primary_image', 'filename', '', N'Файл', 1, 1, '', '', ''),
 (2000, 2, 'column_primary_note', 'textbox', 'primary_image', 'note', '', N'Примечание', 1, 0, '', '', ''),
 (2000, 3, 'column_primary_date', 'datetime', 'primary_image', 'date', '', N'Дата', 1, 0, '', '', ''),
 (2000, 4, 'column_primary_path', 'textbox', 'primary_image', 'path', '', N'Файл на сервере', 0, 1, '', '', '')
CREATE TABLE s_primary_image (link int IDENTITY(1, 1), link_doc int, path varchar(255), filename varchar(255), note varchar(255), date datetime)
-- Tools: the scans of a payment order and attaching files; on the scans' list: viewing and transfer
INSERT INTO doc_menu (code, orders, tool_key, parent_key, caption, tool_type, tag, icon, access, first_in_group, visibility, object_var) VALUES
 ('DOCUMENTS_PP', 2000, 'DOC_PRIMARY_VIEW', NULL, N'Первичные документы', 'BUTTON', 'SmartBudget.ViewPrimaryDocument(DOC_SCHEMA, LINK, FORM)', NULL, 1, 1, 1, NULL),
 ('DOCUMENTS_PP', 2001, 'DOC_PRIMARY_ADD', NULL, N'Прикрепить', 'BUTTON', 'SmartBudget.AddMultiPrimary(DOC_LIST)', NULL, 2, 0, 1, NULL),
 ('DOCUMENT_MODE_PRIMARY_IMAGE', 2002, 'DOC_PRIMARY_VIEW', NULL, N'Просмотр', 'BUTTON', 'SmartBudget.ViewPrimaryDocument(DOC_SCHEMA, LINK, FORM)', NULL, 1, 0, 1, NULL),
 ('DOCUMENT_MODE_PRIMARY_IMAGE', 2003, 'DOC_TRANSFER', NULL, N'Передать на сервер', 'BUTTON', 'SmartBudget.TransferToServer(DOC_SCHEMA, LINK, LINKS, GRID, FORM, DOC_LIST)', NULL, 2, 1, 1, NULL)

-- ===== edit-window viewers, account state and obligations =====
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
CREATE TABLE s_baccount (link int, caccount varchar(20), name varchar(255), bcorr int)
INSERT INTO s_baccount (link, caccount, name, bcorr) VALUES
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

-- ===== document settings: document automation and print formats =====
-- Automatons (objects of AUTOMAT_CLASS; AUTOMAT_DICTIONARY = the dictionary of their operations). An automaton's
-- operations for a document are object_var rows of the automaton (orders = the number; object_var_records.record = the
-- operation's row of the dictionary), tied to the document by t_obj_var; under an operation (link_self) its functions
-- (AUTO_OPERATOR_AND/OR/NOT, property AUTO_OPERATOR_CODE) and conditions (AUTO_EXPR, link_state = the field; properties
-- AUTO_EXPR_OPERATOR, AUTO_EXPR_VALUE). The fields a document offers are object_var rows of AUTO_FIELD_<x> tied to it
-- by t_obj_var: AUTO_FIELD_CODE = the column of s_doc, AUTO_FIELD_SOURCE_TYPE = the kind of value.
INSERT INTO s_objects (link, code, name, object, type) VALUES
 (2500, 'AUTOMAT_CLASS', N'Автоматы', NULL, 'CLASS'),
 (2501, 'AUTOMAT_OPER', N'Автомат операций', 2500, 'AUTOMAT'),
 (2502, 'AUTO_FIELD_OPER', N'Поле автомата операций', NULL, 'PROPERTY'),
 (2513, 'AUTO_OPERATOR_CLASS', N'Логические функции', NULL, 'CLASS'),
 (2503, 'AUTO_OPERATOR_AND', N'И', 2513, 'OPERATOR'),
 (2504, 'AUTO_OPERATOR_OR', N'ИЛИ', 2513, 'OPERATOR'),
 (2505, 'AUTO_OPERATOR_NOT', N'НЕ', 2513, 'OPERATOR'),
 (2506, 'AUTO_EXPR', N'Условие', NULL, 'PROPERTY'),
 (2507, 'AUTO_OPERATOR_CODE', N'Функция', NULL, 'PROPERTY'),
 (2508, 'AUTO_FIELD_CODE', N'Поле документа', NULL, 'PROPERTY'),
 (2509, 'AUTO_FIELD_SOURCE_TYPE', N'Вид значения поля', NULL, 'PROPERTY'),
 (2510, 'AUTO_FIELD_SOURCE', N'Значения поля', NULL, 'PROPERTY'),
 (2511, 'AUTO_EXPR_OPERATOR', N'Оператор условия', NULL, 'PROPERTY'),
 (2512, 'AUTO_EXPR_VALUE', N'Значение условия', NULL, 'PROPERTY'),
 (2520, 'DICTIONARY_RULES', N'Правила операций', 4, 'DICTIONARY'),
 (2521, 'DICTIONARY_SETTINGS_LOGICAL', N'Логические функции', NULL, 'DICTIONARY'),
 (2522, 'DICTIONARY_FMTQUERY', N'Запросы полей формата', NULL, 'DICTIONARY'),
 (2530, 'DOCUMENTS_0401003', N'Платежное поручение (ф. 0401003)', 1, 'DOCUMENT'),
 (2531, 'DOCUMENTS_0401002', N'Заявка на кассовый расход (ф. 0401002)', 1, 'DOCUMENT'),
 (2532, 'DOCUMENTS_7700118_N', N'Платежное поручение (ф. 7700118)', 1, 'DOCUMENT'),
 (2533, 'DOCUMENTS_7700116', N'Распоряжение (ф. 7700116)', 1, 'DOCUMENT')
-- The operations' dictionary (SELECT_DICT_RULES) and the dictionaries of the editors (the web service selects the
-- logical functions as the objects of AUTO_OPERATOR_CLASS, the format's queries as the SYS_ queries of SQUERY_USER)
CREATE TABLE s_dict_rules (link int, code varchar(20), name varchar(80))
INSERT INTO s_dict_rules (link, code, name) VALUES
 (1, '101', N'Кассовый расход по мелким платежам'),
 (2, '102', N'Кассовый расход по договорам'),
 (3, '103', N'Восстановление кассового расхода')
INSERT INTO s_obj_methods (object, select_sql, remove_sql, close_code, access) VALUES
 (2520, NULL, NULL, 'LINK', 0), (2521, NULL, NULL, 'CODE', 0), (2522, NULL, NULL, 'CODE', 0)
INSERT INTO s_obj_fields (object, kind, orders, field_data, title, visible, data_type, width) VALUES
 (2520, 'view', 1, 'CODE', N'Код', 1, 'varchar', 60), (2520, 'view', 2, 'NAME', N'Наименование', 1, 'varchar', 300),
 (2521, 'view', 1, 'NAME', N'Функция', 1, 'varchar', 200),
 (2522, 'view', 1, 'CODE', N'Код', 1, 'varchar', 150), (2522, 'view', 2, 'NAME', N'Наименование', 1, 'varchar', 250)
INSERT INTO s_settings (object, field, users, value) VALUES
 (2501, 'AUTOMAT_DICTIONARY', 0, 'DICTIONARY_RULES'),
 (2520, 'MSG_SEL_ONE', 0, 'NAME'),
 (2520, 'CLOSE_CODE', 0, 'LINK')
-- The payment order's automation and print format (group "Автоматизация"), and an operation property of the spending
-- request whose code names no automaton
INSERT INTO s_obj_prop_desc (object, code, name, data_type, options, obj_dict, allow, grp) VALUES
 (10, 'AUTOMAT_OPERATION', N'Операции документа', 'OPERATION', NULL, NULL, 2, N'Автоматизация'),
 (10, 'NASTR_FMT_PLAT', N'Формат строки платежа', 'FMT_PRIM', NULL, NULL, 4, N'Автоматизация'),
 (11, 'AUTOMAT_RASH', N'Операции заявки', 'OPERATION', NULL, NULL, 2, NULL)
INSERT INTO s_settings (object, field, users, value) VALUES
 (10, 'AUTOMAT_OPERATION', 0, N'Операции по правилам'),
 (11, 'AUTOMAT_RASH', 0, N'Операции по правилам')
-- The payment order's fields and operations: 1 - rule 102 when the sum is at least 10000 and the purpose is given,
-- 2 - rule 101 when the sum is below 10000
CREATE TABLE t_obj_var (object_var int, object int)
INSERT INTO object_var (object, name, code, orders, users, link_self, link_state) VALUES
 (2502, N'Сумма', 'PP_FIELD_SUMMA', 1, NULL, NULL, NULL),
 (2502, N'Назначение платежа', 'PP_FIELD_NOTE', 2, NULL, NULL, NULL),
 (2502, N'Номер', 'PP_FIELD_NUM_DOC', 3, NULL, NULL, NULL),
 (2501, NULL, 'PP_OPER_1', 1, NULL, NULL, NULL),
 (2501, NULL, 'PP_OPER_2', 2, NULL, NULL, NULL)
INSERT INTO object_var (object, name, code, orders, users, link_self, link_state)
SELECT 2503, 'AND', 'PP_OPER_1_AND', NULL, NULL, link, NULL FROM object_var WHERE code = 'PP_OPER_1'
INSERT INTO object_var (object, name, code, orders, users, link_self, link_state)
SELECT 2506, N'Условие', x.code, NULL, NULL, p.link, f.link
FROM (SELECT 'PP_OPER_1_SUMMA' AS code, 'PP_OPER_1_AND' AS parent, 'PP_FIELD_SUMMA' AS field
      UNION ALL SELECT 'PP_OPER_1_NOTE', 'PP_OPER_1_AND', 'PP_FIELD_NOTE'
      UNION ALL SELECT 'PP_OPER_2_SUMMA', 'PP_OPER_2', 'PP_FIELD_SUMMA') x
JOIN object_var p ON p.code = x.parent JOIN object_var f ON f.code = x.field
INSERT INTO t_obj_var (object_var, object)
SELECT link, 10 FROM object_var WHERE code IN ('PP_FIELD_SUMMA', 'PP_FIELD_NOTE', 'PP_FIELD_NUM_DOC', 'PP_OPER_1', 'PP_OPER_2')
INSERT INTO object_var_records (link_up, record)
SELECT link, CASE code WHEN 'PP_OPER_1' THEN 2 ELSE 1 END FROM object_var WHERE code IN ('PP_OPER_1', 'PP_OPER_2')
INSERT INTO object_var_values (link_up, property, value, users)
SELECT v.link, p.link, x.value, NULL
FROM (SELECT 'PP_FIELD_SUMMA' AS v, 'AUTO_FIELD_CODE' AS p, 'SUMMA' AS value
      UNION ALL SELECT 'PP_FIELD_SUMMA', 'AUTO_FIELD_SOURCE_TYPE', N'Числовое значение'
      UNION ALL SELECT 'PP_FIELD_NOTE', 'AUTO_FIELD_CODE', 'NOTE'
      UNION ALL SELECT 'PP_FIELD_NOTE', 'AUTO_FIELD_SOURCE_TYPE', N'Строковое значение'
      UNION ALL SELECT 'PP_FIELD_NUM_DOC', 'AUTO_FIELD_CODE', 'NUM_DOC'
      UNION ALL SELECT 'PP_FIELD_NUM_DOC', 'AUTO_FIELD_SOURCE_TYPE', N'Строковое значение'
      UNION ALL SELECT 'PP_OPER_1_AND', 'AUTO_OPERATOR_CODE', 'AND'
      UNION ALL SELECT 'PP_OPER_1_SUMMA', 'AUTO_EXPR_OPERATOR', '>='
      UNION ALL SELECT 'PP_OPER_1_SUMMA', 'AUTO_EXPR_VALUE', '10000'
      UNION ALL SELECT 'PP_OPER_1_NOTE', 'AUTO_EXPR_OPERATOR', 'IS NOT NULL'
      UNION ALL SELECT 'PP_OPER_1_NOTE', 'AUTO_EXPR_VALUE', ''
      UNION ALL SELECT 'PP_OPER_2_SUMMA', 'AUTO_EXPR_OPERATOR', '<'
      UNION ALL SELECT 'PP_OPER_2_SUMMA', 'AUTO_EXPR_VALUE', '10000') x
JOIN object_var v ON v.code = x.v JOIN s_objects p ON p.code = x.p
-- Print formats: <X>_<Y>_FMT / <X>_<Y>_<other> (the lines shown, one a line), with <X>_<Y>_FLD|_FIELD (their
-- conditions, '$'-separated per line) and <X>_<Y>_STR|_PRIM (the lines' field formats), <X>_FMT_SELECT (the query of the
-- fields offered), <X>_<Y>_EXP; the forms ExportFmtPrim writes out have them for sending, receiving and printing
INSERT INTO s_settings (object, field, users, value)
SELECT o.link, x.field, 0, x.value
FROM s_objects o, (
 SELECT 'NASTR_FMT_PLAT' AS field, N'Номер документа' + CHAR(13) + CHAR(10) + N'Сумма платежа' AS value
 UNION ALL SELECT 'NASTR_FMT_FIELD', '$#$#$'
 UNION ALL SELECT 'NASTR_FMT_PRIM', '$#1######2##2###$#3######2##2###$'
 UNION ALL SELECT 'NASTR_FMT_SELECT', 'SYS_REST'
 UNION ALL SELECT 'NASTR_FMT_EXP', 'TXT'
 UNION ALL SELECT 'NASTR_SEND_FMT', N'Номер документа'
 UNION ALL SELECT 'NASTR_SEND_FLD', '$#$'
 UNION ALL SELECT 'NASTR_SEND_STR', '$#1######2##2###$'
 UNION ALL SELECT 'NASTR_SEND_EXP', 'XML'
 UNION ALL SELECT 'NASTR_RECV_FMT', N'Сумма платежа'
 UNION ALL SELECT 'NASTR_RECV_FLD', '$#$'
 UNION ALL SELECT 'NASTR_RECV_STR', '$#3######2##2###$'
 UNION ALL SELECT 'NASTR_RECV_EXP', 'XML') x
WHERE o.code IN ('DOCUMENTS_PP', 'DOCUMENTS_0401003', 'DOCUMENTS_0401002', 'DOCUMENTS_7700118_N', 'DOCUMENTS_7700116')
  AND NOT (o.code = 'DOCUMENTS_PP' AND x.field = 'NASTR_FMT_SELECT')

-- ===== report settings: the Excel template of the user queries =====
-- The template a report of SQUERY_USER opens (reportData.GetTemplName reads the common values, NASTR_XL_USER_SHABLON
-- first): set in the document settings of SQUERY_USER (a report's "Настройка"), a file of NEW_REP such as rest.xls;
-- unset, each query's own SQUERY_REPORT
INSERT INTO s_obj_prop_desc (object, code, name, data_type, options, obj_dict, allow, grp) VALUES
 (20, 'NASTR_XL_USER_SHABLON', N'Шаблон отчета пользователя', 'VARCHAR', NULL, NULL, 2, N'Шаблон Excel'),
 (20, 'NASTR_XL_SHABLON', N'Шаблон отчета', 'VARCHAR', NULL, NULL, 2, N'Шаблон Excel')
