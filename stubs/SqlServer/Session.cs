// Stands in for Microsoft SQL Server: one login session running T-SQL statement by statement over SQLite.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using SQLitePCL;

namespace SqlServerStandIn
{
    public sealed class Column
    {
        public string Name;
        public SqlType Type;
    }

    public sealed class Var
    {
        public SqlType Type;
        public object Value;
        public Var(SqlType type, object value) { Type = type; Value = value; }
    }

    public sealed class Scope
    {
        public readonly Dictionary<string, Var> Vars = new Dictionary<string, Var>(StringComparer.OrdinalIgnoreCase);
        public Routine Routine;
        public int ReturnValue;
        public object FunctionResult;
        public readonly List<string> TempTables = new List<string>();
    }

    /// <summary>A stored procedure or function of procs/*.sql.</summary>
    public sealed class Routine
    {
        public string Name;
        public bool IsFunction;
        public List<ProcedureParameter> Params;
        public StatementList Body;
        public SqlType Returns;
        public SelectStatement InlineQuery;
    }

    enum Flow { Next, Return, Break, Continue }

    public sealed partial class Session : IDisposable
    {
        readonly Server server;
        public readonly SqliteConnection Conn;
        readonly sqlite3 db;
        public readonly string User, Database;
        TokenWriter output;
        List<List<object[]>> capture;
        int depth;
        bool noCount;
        long rowCount;
        int lastError;
        internal readonly List<Var> LiveVars = new List<Var>();

        public Session(Server server, string user, string database)
        {
            this.server = server; User = user; Database = database;
            Conn = new SqliteConnection("Data Source=" + server.DbPath + ";Pooling=False");
            Conn.Open();
            db = Conn.Handle;
            // Every session opens the same database file and waits at most ten seconds for a lock
            // before the statement fails, whereas SQL Server by default waits for a lock without
            // limit.
            raw.sqlite3_busy_timeout(db, 10000);
            Exec("PRAGMA journal_mode=WAL");
            RegisterFunctions();
        }

        public void Dispose() => Conn.Dispose();

        /// <summary>What sp_reset_connection does: drops the session's temp tables and SET options.</summary>
        public void Reset()
        {
            foreach (var t in TempTableNames()) Exec("DROP TABLE temp." + Translator.Quote(t));
            // Only SET NOCOUNT goes back to its default here; SQL Server's sp_reset_connection
            // also resets the other SET options and ends any open transaction.
            noCount = false;
        }

        List<string> TempTableNames()
        {
            var names = new List<string>();
            Query("SELECT name FROM sqlite_temp_master WHERE type = 'table' AND name <> 'sqlite_sequence'", null, null, r => names.Add((string)r[0]));
            return names;
        }

        // ---------------- entry points ----------------

        public void RunBatch(string sql, TokenWriter w)
        {
            output = w;
            ushort status = 0;
            try
            {
                RunText(sql, new Scope());
            }
            catch (SqlError e) { WriteError(e); status = TokenWriter.DoneError; }
            catch (Exception e) { WriteError(Internal(e)); status = TokenWriter.DoneError; }
            w.Done(0xFD, status, 0);
        }

        public void RunRpc(string name, List<RpcParam> pars, TokenWriter w)
        {
            output = w;
            ushort status = 0;
            try
            {
                if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                {
                    var scope = new Scope();
                    for (int i = 2; i < pars.Count; i++) scope.Vars[pars[i].Name] = new Var(pars[i].Type, pars[i].Value);
                    try
                    {
                        RunText((string)pars[0].Value, scope);
                    }
                    finally
                    {
                        for (int i = 2; i < pars.Count; i++)
                            if (pars[i].Output) w.ReturnValue(i, pars[i].Name, pars[i].Type, scope.Vars[pars[i].Name].Value);
                    }
                }
                else
                {
                    Routine r = FindRoutine(name);
                    var args = pars.Select(p => new Arg { Name = p.Name, Value = p.Value, Output = p.Output }).ToList();
                    w.ReturnStatus(Call(r, args));
                    for (int i = 0; i < pars.Count; i++)
                        if (pars[i].Output) w.ReturnValue(i, pars[i].Name, pars[i].Type, args[i].Value);
                }
            }
            catch (SqlError e) { WriteError(e); status = TokenWriter.DoneError; }
            catch (Exception e) { WriteError(Internal(e)); status = TokenWriter.DoneError; }
            w.Done(0xFE, status, 0);
        }

        /// <summary>Runs a script file (seed.sql, procs/*.sql) at start; any error stops the load.</summary>
        public void RunScript(string sql, string file)
        {
            output = new TokenWriter();
            var scope = new Scope();
            try { foreach (var st in Parse(sql)) Run(st, scope); }
            catch (SqlError e)
            {
                if (string.IsNullOrEmpty(e.Procedure)) e.Procedure = file;
                throw;
            }
        }

        /// <summary>A fault of the stand-in itself reaches the client as an error, the session goes on.</summary>
        static SqlError Internal(Exception e)
        {
            Console.Error.WriteLine("stand-in fault: " + e);
            return new SqlError(50000, 16, 1, "SQL Server stand-in: " + e.Message);
        }

        void WriteError(SqlError e)
        {
            output.Error(e);
            lastError = e.Number;
        }

        static IEnumerable<TSqlStatement> Parse(string sql)
        {
            var parser = new TSql160Parser(true);
            var frag = parser.Parse(new StringReader(sql), out IList<ParseError> errors);
            if (errors.Count > 0)
            {
                // 'select.dbo.f()' (a name with an empty database part) is T-SQL that ScriptDom does not read
                string mended = Regex.Replace(sql, @"\bselect\.(?=\w)", "select ", RegexOptions.IgnoreCase);
                IList<ParseError> mendedErrors = null;
                var again = mended == sql ? null : parser.Parse(new StringReader(mended), out mendedErrors);
                if (again == null || mendedErrors.Count > 0) throw new SqlError(102, 15, 1, errors[0].Message) { Line = errors[0].Line };
                frag = again;
            }
            // Statements of all GO-separated batches run as one stream. SQL Server treats GO as a
            // client-tool separator and answers it in a batch with a syntax error.
            foreach (var b in ((TSqlScript)frag).Batches)
                foreach (var st in b.Statements) yield return st;
        }

        /// <summary>Runs the statements of a T-SQL text up to a RETURN.</summary>
        void RunText(string sql, Scope sc)
        {
            foreach (var st in Parse(sql)) if (Run(st, sc) == Flow.Return) break;
        }

        /// <summary>Runs a T-SQL text one level down (EXEC of a string, sp_execute, sp_executesql).</summary>
        void RunNested(string sql, Scope sc)
        {
            depth++;
            try { RunText(sql, sc); }
            finally { depth--; }
        }

        // ---------------- statements ----------------

        Flow Run(TSqlStatement st, Scope sc)
        {
            try
            {
                return Dispatch(st, sc);
            }
            catch (SqlError e)
            {
                if (e.Line == 0) e.Line = st.StartLine;
                throw;
            }
        }

        Flow Dispatch(TSqlStatement st, Scope sc)
        {
            switch (st)
            {
                case BeginEndBlockStatement b:
                    return RunList(b.StatementList, sc);
                case DeclareVariableStatement d:
                    foreach (var e in d.Declarations)
                    {
                        var t = TypeOf(e.DataType);
                        sc.Vars[e.VariableName.Value] = new Var(t, e.Value == null ? null : t.Store(Eval(e.Value, sc)));
                    }
                    return Flow.Next;
                case SetVariableStatement s:
                    {
                        Var v = GetVar(sc, s.Variable.Name);
                        object val = Eval(s.Expression, sc);
                        if (s.AssignmentKind != AssignmentKind.Equals)
                            val = Functions.Arith(s.AssignmentKind, v.Value, val);
                        v.Value = v.Type.Store(val);
                        return Flow.Next;
                    }
                case IfStatement i:
                    if (EvalBool(i.Predicate, sc)) return Run(i.ThenStatement, sc);
                    return i.ElseStatement != null ? Run(i.ElseStatement, sc) : Flow.Next;
                case WhileStatement wh:
                    while (EvalBool(wh.Predicate, sc))
                    {
                        var f = Run(wh.Statement, sc);
                        if (f == Flow.Break) break;
                        if (f == Flow.Return) return f;
                    }
                    return Flow.Next;
                case BreakStatement _: return Flow.Break;
                case ContinueStatement _: return Flow.Continue;
                case ReturnStatement r:
                    if (r.Expression != null)
                    {
                        object v = Eval(r.Expression, sc);
                        if (sc.Routine != null && sc.Routine.IsFunction) sc.FunctionResult = v;
                        else sc.ReturnValue = Convert.ToInt32(SqlType.Int.Store(v) ?? 0L);
                    }
                    return Flow.Return;
                case SelectStatement s:
                    RunSelect(s, sc);
                    return Flow.Next;
                case ExecuteStatement e:
                    RunExecute(e.ExecuteSpecification, sc);
                    return Flow.Next;
                case InsertStatement ins:
                    RunInsert(ins.InsertSpecification, sc);
                    return Flow.Next;
                case UpdateStatement up:
                    Dml(t => t.Update(up.UpdateSpecification), sc);
                    return Flow.Next;
                case DeleteStatement del:
                    Dml(t => t.Delete(del.DeleteSpecification), sc);
                    return Flow.Next;
                case CreateTableStatement ct:
                    CreateTable(ct, sc);
                    return Flow.Next;
                case AlterTableAddTableElementStatement at:
                    AddColumns(at);
                    return Flow.Next;
                case DropTableStatement dt:
                    foreach (var o in dt.Objects)
                    {
                        string n = o.BaseIdentifier.Value;
                        if (!TableExists(n))
                        {
                            if (dt.IsIfExists) continue;
                            throw new SqlError(3701, 11, 5, "Cannot drop the table '" + n + "', because it does not exist or you do not have permission.");
                        }
                        Exec("DROP TABLE " + Translator.Quote(n));
                    }
                    return Flow.Next;
                case TruncateTableStatement tt:
                    // The rows are deleted but an IDENTITY column keeps counting from its last
                    // value, whereas SQL Server's TRUNCATE TABLE restarts the identity at its
                    // seed.
                    Exec("DELETE FROM " + Translator.Quote(tt.TableName.BaseIdentifier.Value));
                    return Flow.Next;
                case RaiseErrorStatement re:
                    RaiseError(re, sc);
                    return Flow.Next;
                case PredicateSetStatement ps:
                    // Only NOCOUNT takes effect; any other option in the same SET is accepted and
                    // ignored, while SQL Server applies each of them to the session.
                    if ((ps.Options & SetOptions.NoCount) != 0) noCount = ps.IsOn;
                    return Flow.Next;
                case CreateProcedureStatement cp:
                    server.Routines[cp.ProcedureReference.Name.BaseIdentifier.Value] = new Routine
                    {
                        Name = cp.ProcedureReference.Name.BaseIdentifier.Value,
                        Params = cp.Parameters.ToList(),
                        Body = cp.StatementList
                    };
                    return Flow.Next;
                case CreateTriggerStatement tr:
                    // AFTER/FOR INSERT triggers only: RunInsert runs the body with the new rows in the table 'inserted'
                    if (tr.TriggerType != TriggerType.InsteadOf && tr.TriggerActions.Any(a => a.TriggerActionType == TriggerActionType.Insert))
                        server.Triggers[tr.TriggerObject.Name.BaseIdentifier.Value] = new Routine { Name = tr.Name.BaseIdentifier.Value, Params = new List<ProcedureParameter>(), Body = tr.StatementList };
                    return Flow.Next;
                case DropProcedureStatement dp:
                    foreach (var o in dp.Objects) server.Routines.Remove(o.BaseIdentifier.Value);
                    return Flow.Next;
                case CreateFunctionStatement cf:
                    {
                        var r = new Routine { Name = cf.Name.BaseIdentifier.Value, IsFunction = true, Params = cf.Parameters.ToList(), Body = cf.StatementList };
                        if (cf.ReturnType is ScalarFunctionReturnType sr) r.Returns = TypeOf(sr.DataType);
                        else if (cf.ReturnType is SelectFunctionReturnType sel) r.InlineQuery = sel.SelectStatement;
                        else throw new SqlError(40000, 16, 1, "The stand-in supports scalar and inline table-valued functions only.");
                        server.Routines[r.Name] = r;
                        RegisterRoutine(r);
                        return Flow.Next;
                    }
                // PRINT sends nothing here, whereas SQL Server returns the printed text to the
                // client as an informational message.
                case PrintStatement _:
                case SetTransactionIsolationLevelStatement _:
                // Transaction statements are accepted and do nothing, so every change is kept at
                // once and ROLLBACK undoes nothing, unlike SQL Server, which rolls back the work
                // done since BEGIN TRANSACTION.
                case BeginTransactionStatement _:
                case CommitTransactionStatement _:
                case RollbackTransactionStatement _:
                case SetOnOffStatement _:
                // CREATE INDEX is ignored, so a UNIQUE index enforces nothing here, while SQL
                // Server builds the index and rejects duplicate keys.
                case CreateIndexStatement _:
                    return Flow.Next;
                default:
                    throw new SqlError(40000, 16, 1, "The SQL Server stand-in does not run " + st.GetType().Name + ".");
            }
        }

        Flow RunList(StatementList list, Scope sc)
        {
            foreach (var st in list.Statements)
            {
                var f = Run(st, sc);
                if (f != Flow.Next) return f;
            }
            return Flow.Next;
        }

        internal static SqlType TypeOf(DataTypeReference t)
        {
            if (t == null) return SqlType.Int;
            var type = SqlType.Parse(Translator.Text(t));
            if (type == null) throw new SqlError(2715, 16, 6, "Column, parameter, or variable: cannot find data type " + Translator.Text(t) + ".");
            return type;
        }

        internal Var GetVar(Scope sc, string name)
        {
            if (sc.Vars.TryGetValue(name, out Var v)) return v;
            throw new SqlError(137, 15, 2, "Must declare the scalar variable \"" + name + "\".");
        }

        void DoneStatement(long count, bool withCount, bool select = false)
        {
            rowCount = count;
            if (capture != null) return;
            ushort status = TokenWriter.DoneMore;
            if (withCount && !noCount) status |= TokenWriter.DoneCount;
            output.Done(depth > 0 ? (byte)0xFF : (byte)0xFD, status, count, select ? (ushort)0xC1 : (ushort)0xC5);
        }

        // ---------------- expressions ----------------

        internal object Eval(ScalarExpression e, Scope sc)
        {
            switch (e)
            {
                case IntegerLiteral i: return long.Parse(i.Value);
                case StringLiteral s: return s.Value;
                case NullLiteral _: return null;
                case VariableReference v: return GetVar(sc, v.Name).Value;
                case UnaryExpression u when u.UnaryExpressionType == UnaryExpressionType.Negative && u.Expression is IntegerLiteral il:
                    return -long.Parse(il.Value);
            }
            var t = new Translator(this, sc);
            t.Expr(e);
            return Scalar("SELECT " + t.Sql, t.Args.ToArray());
        }

        bool EvalBool(BooleanExpression e, Scope sc)
        {
            var t = new Translator(this, sc);
            t.B.Append("SELECT CASE WHEN ");
            t.Bool(e);
            t.B.Append(" THEN 1 ELSE 0 END");
            return (long)Scalar(t.Sql, t.Args.ToArray()) == 1;
        }

        void RaiseError(RaiseErrorStatement re, Scope sc)
        {
            object msg = Eval(re.FirstParameter, sc);
            int severity = Convert.ToInt32(Eval(re.SecondParameter, sc));
            int state = Convert.ToInt32(Eval(re.ThirdParameter, sc));
            // A message number is not looked up: RAISERROR(50001, 16, 1) gives the text "Error
            // 50001". SQL Server takes the text from sys.messages and raises an error of its own
            // when the number is not there.
            string text = msg is long ? "Error " + msg : Convert.ToString(msg);
            var args = re.OptionalParameters.Select(p => Eval(p, sc)).ToList();
            int k = 0;
            // Flags, width and precision are matched but not applied, so '%5d' with 7 gives "7".
            // SQL Server pads and truncates by them, giving "    7".
            text = Regex.Replace(text, "%[-+ 0#]*[0-9]*(\\.[0-9]+)?[dislouxX]", m => k < args.Count ? Convert.ToString(args[k++]) : m.Value);
            var err = new SqlError(msg is long l ? (int)l : 50000, severity, state, text) { Procedure = sc.Routine?.Name ?? "", Line = re.StartLine };
            if (severity >= 11) output.Error(err); else output.Error(err, true);
            lastError = err.Number;
        }

        // ---------------- SELECT ----------------

        void RunSelect(SelectStatement s, Scope sc)
        {
            var spec = Translator.FirstSpec(s.QueryExpression);
            bool assign = spec != null && spec.SelectElements.Count > 0 && spec.SelectElements.All(x => x is SelectSetVariable);
            var t = new Translator(this, sc) { Assigning = assign, ForXmlAllowed = true };
            if (s.WithCtesAndXmlNamespaces != null) t.With(s.WithCtesAndXmlNamespaces);
            t.Query(s.QueryExpression);
            if (assign)
            {
                var saved = LiveVars.ToList();
                LiveVars.Clear();
                LiveVars.AddRange(t.Live);
                long n = 0;
                try { Query(t.Sql, t.Args.ToArray(), null, r => n++); }
                finally { LiveVars.Clear(); LiveVars.AddRange(saved); }
                rowCount = n;
                return;
            }
            var rows = new List<object[]>();
            List<Column> cols = null;
            Query(t.Sql, t.Args.ToArray(), (names, decls) => cols = t.Columns(s.QueryExpression, names, decls), r => rows.Add(r));
            Translator.FixTypes(cols, rows);
            if (spec?.ForClause is XmlForClause forXml)
            {
                string xml = ForXml(forXml, cols, rows, spec);
                cols = new List<Column> { new Column { Name = "XML_F52E2B61-18A1-11d1-B105-00805F49916B", Type = new SqlType("xml") } };
                rows = new List<object[]> { new object[] { xml } };
            }
            if (s.Into != null)
            {
                string name = s.Into.BaseIdentifier.Value;
                if (TableExists(name)) throw new SqlError(2714, 16, 6, "There is already an object named '" + name + "' in the database.");
                CreateTable(name, cols.Select(c => Translator.Quote(c.Name == "" ? "Column" : c.Name) + " " + Translator.Decl(c.Type)), cols, sc);
                InsertRows(name, cols.Select(c => c.Name).ToList(), rows);
                DoneStatement(rows.Count, true);
                return;
            }
            EmitResult(cols, rows);
        }

        /// <summary>FOR XML RAW / AUTO / PATH with ELEMENTS and ROOT: one XML text built from the rows.</summary>
        static string ForXml(XmlForClause clause, List<Column> cols, List<object[]> rows, QuerySpecification spec)
        {
            string mode = "raw", rowName = null, root = null;
            bool elements = false;
            foreach (var o in clause.Options)
            {
                string value = (o.Value as StringLiteral)?.Value;
                switch (o.OptionKind)
                {
                    case XmlForClauseOptions.Raw: mode = "raw"; rowName = value ?? "row"; break;
                    case XmlForClauseOptions.Auto: mode = "auto"; break;
                    case XmlForClauseOptions.Path: mode = "path"; rowName = value ?? "row"; elements = true; break;
                    case XmlForClauseOptions.Elements: case XmlForClauseOptions.ElementsXsiNil: case XmlForClauseOptions.ElementsAbsent: elements = true; break;
                    case XmlForClauseOptions.Root: root = value ?? "root"; break;
                }
            }
            if (mode == "auto")
                rowName = (spec.FromClause?.TableReferences.FirstOrDefault() as NamedTableReference) is NamedTableReference n
                    ? n.Alias?.Value ?? n.SchemaObject.BaseIdentifier.Value : "row";
            var sb = new StringBuilder();
            var settings = new System.Xml.XmlWriterSettings { OmitXmlDeclaration = true, ConformanceLevel = System.Xml.ConformanceLevel.Fragment };
            using (var w = System.Xml.XmlWriter.Create(sb, settings))
            {
                if (root != null) w.WriteStartElement(root);
                foreach (var r in rows)
                {
                    if (rowName != "") w.WriteStartElement(rowName);
                    for (int i = 0; i < cols.Count; i++)
                    {
                        object v = cols[i].Type.Store(r[i]);
                        if (v == null) continue;
                        string text = v is double d ? d.ToString(cols[i].Type.IsExact ? "F" + (cols[i].Type.Name.EndsWith("money") ? 4 : cols[i].Type.Scale) : "R", System.Globalization.CultureInfo.InvariantCulture)
                            : v is byte[] b ? Convert.ToBase64String(b) : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
                        if (cols[i].Type.IsDate && SqlType.TryParseDate(v, out DateTime dt)) text = dt.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                        string name = cols[i].Name;
                        if (name.StartsWith("@")) w.WriteAttributeString(name.Substring(1), text);
                        else if (name == "" || name == "*") { if (cols[i].Type.Name == "xml") w.WriteRaw(text); else w.WriteString(text); }
                        else if (elements) w.WriteElementString(name, text);
                        else w.WriteAttributeString(name, text);
                    }
                    if (rowName != "") w.WriteEndElement();
                }
                if (root != null) w.WriteEndElement();
            }
            return sb.ToString();
        }

        internal void EmitResult(List<Column> cols, List<object[]> rows)
        {
            if (capture != null) { capture.Add(rows); return; }
            foreach (var r in rows)
                for (int i = 0; i < cols.Count; i++) r[i] = cols[i].Type.Store(r[i]);
            output.ColMetadata(cols);
            foreach (var r in rows) output.Row(cols, r);
            DoneStatement(rows.Count, true, true);
        }

        // ---------------- DML / DDL ----------------

        void Dml(Action<Translator> build, Scope sc)
        {
            var t = new Translator(this, sc);
            build(t);
            DoneStatement(Query(t.Sql, t.Args.ToArray(), null, null), true);
        }

        void RunInsert(InsertSpecification ins, Scope sc)
        {
            string table = Translator.TargetName(ins.Target);
            if (!server.Triggers.TryGetValue(table, out Routine trigger) || !TableExists(table))
            {
                InsertOnly(ins, table, sc);
                return;
            }
            long last = (long)Scalar("SELECT IFNULL(MAX(rowid), 0) FROM " + Translator.Quote(table));
            InsertOnly(ins, table, sc);
            // the insert trigger: its body sees the new rows as the table 'inserted'
            var decl = new List<string>();
            Query("SELECT name, type FROM pragma_table_info(?)", new object[] { table }, null, r => decl.Add(Translator.Quote((string)r[0]) + " " + r[1]));
            Exec("CREATE TEMP TABLE inserted (" + string.Join(", ", decl) + ")");
            try
            {
                Exec("INSERT INTO inserted SELECT * FROM " + Translator.Quote(table) + " WHERE rowid > " + last);
                RunBody(trigger, new Scope { Routine = trigger });
            }
            finally { Exec("DROP TABLE temp.inserted"); }
        }

        void InsertOnly(InsertSpecification ins, string table, Scope sc)
        {
            List<string> cols = ins.Columns.Count > 0
                ? ins.Columns.Select(c => c.MultiPartIdentifier.Identifiers.Last().Value).ToList()
                : InsertableColumns(table);
            if (ins.InsertSource is ExecuteInsertSource ex)
            {
                var saved = capture;
                capture = new List<List<object[]>>();
                List<List<object[]>> sets;
                try { RunExecute(ex.Execute, sc); }
                finally { sets = capture; capture = saved; }
                var rows = sets.SelectMany(x => x).ToList();
                InsertRows(table, cols, rows);
                DoneStatement(rows.Count, true);
                return;
            }
            Dml(t => t.Insert(table, cols, ins.InsertSource), sc);
        }

        void InsertRows(string table, List<string> cols, List<object[]> rows)
        {
            string sql = "INSERT INTO " + Translator.Quote(table) + " (" + string.Join(", ", cols.Select(Translator.Quote)) + ") VALUES ("
                + string.Join(", ", cols.Select(_ => "?")) + ")";
            foreach (var r in rows)
            {
                if (r.Length != cols.Count) throw new SqlError(213, 16, 7, "Column name or number of supplied values does not match table definition.");
                Query(sql, r, null, null);
            }
        }

        internal List<string> InsertableColumns(string table)
        {
            var cols = new List<string>();
            Query("SELECT name, type, pk FROM pragma_table_info(?)", new object[] { table }, null,
                r => { if (!((long)r[2] == 1 && string.Equals((string)r[1], "INTEGER", StringComparison.OrdinalIgnoreCase))) cols.Add((string)r[0]); });
            if (cols.Count == 0 && !TableExists(table)) throw new SqlError(208, 16, 1, "Invalid object name '" + table + "'.");
            return cols;
        }

        /// <summary>Declared column types of a table (temp tables first), for type inference.</summary>
        internal Dictionary<string, SqlType> TableColumns(string table)
        {
            var d = new Dictionary<string, SqlType>(StringComparer.OrdinalIgnoreCase);
            Query("SELECT name, type FROM pragma_table_info(?)", new object[] { table }, null, r => d[(string)r[0]] = SqlType.Parse((string)r[1]));
            return d;
        }

        internal bool TableExists(string name)
        {
            return Scalar("SELECT 1 FROM sqlite_temp_master WHERE type = 'table' AND name = ? COLLATE NOCASE UNION ALL "
                + "SELECT 1 FROM sqlite_master WHERE type = 'table' AND name = ? COLLATE NOCASE", name, name) != null;
        }

        void CreateTable(CreateTableStatement ct, Scope sc)
        {
            string name = ct.SchemaObjectName.BaseIdentifier.Value;
            var defs = new List<string>();
            var cols = new List<Column>();
            foreach (var c in ct.Definition.ColumnDefinitions)
            {
                string d = Translator.Quote(c.ColumnIdentifier.Value) + " ";
                var type = TypeOf(c.DataType);
                cols.Add(new Column { Name = c.ColumnIdentifier.Value, Type = type });
                // The seed and increment of IDENTITY(seed, increment) are ignored: the column
                // always numbers 1, 2, 3 and so on, whereas SQL Server starts at the seed and
                // steps by the increment.
                if (c.IdentityOptions != null) d += "INTEGER PRIMARY KEY AUTOINCREMENT";
                else d += Translator.Decl(type);
                // Of a column's constraints only NOT NULL is kept. PRIMARY KEY, UNIQUE, CHECK and
                // FOREIGN KEY, which SQL Server enforces, are dropped, as are table-level
                // constraints.
                foreach (var k in c.Constraints)
                    if (k is NullableConstraintDefinition n && !n.Nullable) d += " NOT NULL";
                if (c.DefaultConstraint != null)
                {
                    var t = new Translator(this, sc) { InlineValues = true };
                    t.Expr(c.DefaultConstraint.Expression);
                    d += " DEFAULT (" + t.Sql + ")";
                }
                defs.Add(d);
            }
            if (TableExists(name)) throw new SqlError(2714, 16, 6, "There is already an object named '" + name + "' in the database.");
            CreateTable(name, defs, cols, sc);
        }

        void CreateTable(string name, IEnumerable<string> defs, IEnumerable<Column> cols, Scope sc)
        {
            bool temp = name.StartsWith("#") && !name.StartsWith("##");   // ##global tables are seen by every session
            string t = Translator.Quote(name), kind = temp ? "TEMP " : "";
            // A ##table is an ordinary table of the shared file here and stays until it is
            // dropped. SQL Server drops a global temporary table once the session that created it
            // ends and no other session still uses it.
            Exec("CREATE " + kind + "TABLE " + t + " (" + string.Join(", ", defs) + ")");
            // datetime values are kept as 'yyyy-MM-dd HH:mm:ss.fff' whatever text was stored, so that they compare as dates
            foreach (var c in cols.Where(x => x.Type.IsDate))
            {
                string col = Translator.Quote(c.Name), set = " BEGIN UPDATE " + t + " SET " + col + " = t_conv(new." + col + ", 'datetime', 0, '') WHERE rowid = new.rowid; END";
                Exec("CREATE " + kind + "TRIGGER " + Translator.Quote(name + "$" + c.Name + "$i") + " AFTER INSERT ON " + t + " WHEN new." + col + " IS NOT NULL" + set);
                Exec("CREATE " + kind + "TRIGGER " + Translator.Quote(name + "$" + c.Name + "$u") + " AFTER UPDATE OF " + col + " ON " + t + " WHEN new." + col + " IS NOT NULL" + set);
            }
            if (temp && depth > 0) sc.TempTables.Add(name);
        }

        // ALTER TABLE ... ADD <columns>: new columns of a table (NULL in the rows it already has)
        void AddColumns(AlterTableAddTableElementStatement at)
        {
            string name = at.SchemaObjectName.BaseIdentifier.Value;
            if (!TableExists(name)) throw new SqlError(4902, 16, 1, "Cannot find the object \"" + name + "\" because it does not exist or you do not have permissions.");
            if (at.Definition.TableConstraints.Count > 0) throw new SqlError(40000, 16, 1, "The stand-in adds columns only.");
            foreach (var c in at.Definition.ColumnDefinitions)
            {
                var type = TypeOf(c.DataType);
                if (type.IsDate) throw new SqlError(40000, 16, 1, "The stand-in adds columns of other types than dates only.");
                Exec("ALTER TABLE " + Translator.Quote(name) + " ADD COLUMN " + Translator.Quote(c.ColumnIdentifier.Value) + " " + Translator.Decl(type));
            }
        }

        // ---------------- EXEC ----------------

        sealed class Arg
        {
            public string Name;
            public object Value;
            public bool Output;
            public Var Target;
        }

        internal Routine FindRoutine(string name)
        {
            name = name.Replace("[", "").Replace("]", "");
            // The schema and database parts of the name are thrown away, so other.p and dbo.p find
            // the same routine, whereas SQL Server resolves the routine within the schema that is
            // named.
            name = name.Substring(name.LastIndexOf('.') + 1);
            if (server.Routines.TryGetValue(name, out Routine r)) return r;
            throw new SqlError(2812, 16, 62, "Could not find stored procedure '" + name + "'.");
        }

        void RunExecute(ExecuteSpecification spec, Scope sc)
        {
            if (spec.ExecutableEntity is ExecutableStringList sl)
            {
                RunNested(string.Concat(sl.Strings.Select(x => Convert.ToString(Eval(x, sc)))), new Scope());
                return;
            }
            var pr = (ExecutableProcedureReference)spec.ExecutableEntity;
            string name = pr.ProcedureReference.ProcedureReference.Name.BaseIdentifier.Value;
            var args = new List<Arg>();
            foreach (var p in pr.Parameters)
            {
                var a = new Arg { Name = p.Variable?.Name, Output = p.IsOutput };
                if (p.ParameterValue is ColumnReferenceExpression cr && cr.MultiPartIdentifier != null)
                    a.Value = string.Join(".", cr.MultiPartIdentifier.Identifiers.Select(x => x.Value));
                else if (p.ParameterValue is IdentifierLiteral idl) a.Value = idl.Value;
                else if (p.ParameterValue is DefaultLiteral) a.Value = DefaultMarker;
                else a.Value = Eval(p.ParameterValue, sc);
                if (p.IsOutput && p.ParameterValue is VariableReference vr) a.Target = GetVar(sc, vr.Name);
                args.Add(a);
            }
            if (name.Equals("sp_prepare", StringComparison.OrdinalIgnoreCase))
            {
                prepared.Add((string)args[2].Value);
                if (args[0].Target != null) args[0].Target.Value = (long)prepared.Count;
                return;
            }
            if (name.Equals("sp_execute", StringComparison.OrdinalIgnoreCase))
            {
                int handle = Convert.ToInt32(args[0].Value);
                if (handle < 1 || handle > prepared.Count) throw new SqlError(8179, 16, 2, "Could not find prepared statement with handle " + handle + ".");
                // Any values given after the handle are not passed to the prepared text, whereas
                // SQL Server binds them to the parameters declared in sp_prepare.
                RunNested(prepared[handle - 1], new Scope());
                return;
            }
            if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                var inner = new Scope();
                var declared = args.Count > 1 ? ParseDeclarations((string)args[1].Value) : new List<(string, SqlType)>();
                for (int i = 2; i < args.Count; i++)
                {
                    var (dn, dt) = args[i].Name != null ? declared.First(x => x.Item1.Equals(args[i].Name, StringComparison.OrdinalIgnoreCase)) : declared[i - 2];
                    inner.Vars[dn] = new Var(dt, dt.Store(args[i].Value));
                }
                RunNested((string)args[0].Value, inner);
                return;
            }
            int rs = Call(FindRoutine(name), args);
            if (spec.Variable != null) GetVar(sc, spec.Variable.Name).Value = (long)rs;
            foreach (var a in args) if (a.Target != null) a.Target.Value = a.Target.Type.Store(a.Value);
        }

        static readonly object DefaultMarker = new object();
        readonly List<string> prepared = new List<string>();

        static List<(string, SqlType)> ParseDeclarations(string decl)
        {
            var list = new List<(string, SqlType)>();
            // A declaration whose type is not known becomes nvarchar(4000) here, whereas SQL
            // Server rejects an unknown parameter type.
            foreach (Match m in Regex.Matches(decl ?? "", @"(@\w+)\s+(\w+(\s*\(\s*(\d+|max)\s*(,\s*\d+\s*)?\))?)", RegexOptions.IgnoreCase))
                list.Add((m.Groups[1].Value, SqlType.Parse(m.Groups[2].Value) ?? SqlType.NVarChar(4000)));
            return list;
        }

        int Call(Routine r, List<Arg> args)
        {
            // Any call of a function by EXEC or RPC fails here with 2809, whereas SQL Server lets
            // EXECUTE @r = dbo.f run a scalar function.
            if (r.IsFunction) throw new SqlError(2809, 18, 1, "The request for procedure '" + r.Name + "' failed because '" + r.Name + "' is a function object.");
            var scope = new Scope { Routine = r };
            var bound = new Arg[r.Params.Count];
            int pos = 0;
            foreach (var a in args)
            {
                int i;
                if (string.IsNullOrEmpty(a.Name)) i = pos++;
                else
                {
                    i = r.Params.FindIndex(p => p.VariableName.Value.Equals(a.Name, StringComparison.OrdinalIgnoreCase));
                    if (i < 0) throw new SqlError(8145, 16, 1, a.Name + " is not a parameter for procedure " + r.Name + ".") { Procedure = r.Name };
                }
                if (i >= r.Params.Count) throw new SqlError(8144, 16, 2, "Procedure or function " + r.Name + " has too many arguments specified.") { Procedure = r.Name };
                bound[i] = a;
            }
            for (int i = 0; i < r.Params.Count; i++)
            {
                var p = r.Params[i];
                var type = TypeOf(p.DataType);
                object v;
                if (bound[i] != null && bound[i].Value != DefaultMarker) v = bound[i].Value;
                else if (p.Value != null) v = Eval(p.Value, scope);
                else throw new SqlError(201, 16, 4, "Procedure or function '" + r.Name + "' expects parameter '" + p.VariableName.Value + "', which was not supplied.") { Procedure = r.Name };
                scope.Vars[p.VariableName.Value] = new Var(type, type.Store(v));
            }
            try { RunBody(r, scope); }
            finally
            {
                foreach (var t in scope.TempTables) if (TableExists(t)) Exec("DROP TABLE temp." + Translator.Quote(t));
            }
            for (int i = 0; i < r.Params.Count; i++)
                if (bound[i] != null && bound[i].Output) bound[i].Value = scope.Vars[r.Params[i].VariableName.Value].Value;
            return scope.ReturnValue;
        }

        /// <summary>Runs a scalar function for SQLite (called back from inside a statement).</summary>
        internal object CallFunction(Routine r, object[] args)
        {
            var scope = new Scope { Routine = r };
            for (int i = 0; i < r.Params.Count; i++)
            {
                var type = TypeOf(r.Params[i].DataType);
                // A missing argument takes the parameter's default, or NULL when it has none. SQL
                // Server requires every argument of a scalar function, with DEFAULT written out
                // where the default is wanted.
                object v = i < args.Length ? args[i] : r.Params[i].Value != null ? Eval(r.Params[i].Value, scope) : null;
                scope.Vars[r.Params[i].VariableName.Value] = new Var(type, type.Store(v));
            }
            RunBody(r, scope);
            return r.Returns.Store(scope.FunctionResult);
        }

        /// <summary>Runs a routine's body one level down; an error that names no procedure is given the routine's name.</summary>
        void RunBody(Routine r, Scope scope)
        {
            depth++;
            try { RunList(r.Body, scope); }
            catch (SqlError e)
            {
                if (string.IsNullOrEmpty(e.Procedure)) e.Procedure = r.Name;
                throw;
            }
            finally { depth--; }
        }

        // ---------------- SQLite ----------------

        internal void Exec(string sql) => Query(sql, null, null, null);

        internal object Scalar(string sql, params object[] args)
        {
            object result = null; bool got = false;
            Query(sql, args, null, r => { if (!got) { result = r[0]; got = true; } });
            return result;
        }

        /// <summary>Runs one SQLite statement; reports column names/declared types, then rows. Returns changes.</summary>
        internal long Query(string sql, object[] args, Action<List<string>, List<string>> meta, Action<object[]> row)
        {
            int rc = raw.sqlite3_prepare_v2(db, sql, out sqlite3_stmt stmt);
            if (rc != raw.SQLITE_OK) throw SqliteError(sql);
            try
            {
                for (int i = 0; args != null && i < args.Length; i++)
                {
                    object v = args[i];
                    if (v == null || v is DBNull) raw.sqlite3_bind_null(stmt, i + 1);
                    else if (v is long l) raw.sqlite3_bind_int64(stmt, i + 1, l);
                    else if (v is int n) raw.sqlite3_bind_int64(stmt, i + 1, n);
                    else if (v is double d) raw.sqlite3_bind_double(stmt, i + 1, d);
                    else if (v is byte[] b) raw.sqlite3_bind_blob(stmt, i + 1, b);
                    else raw.sqlite3_bind_text(stmt, i + 1, Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
                }
                int count = raw.sqlite3_column_count(stmt);
                if (meta != null)
                {
                    var names = new List<string>(); var decls = new List<string>();
                    for (int i = 0; i < count; i++)
                    {
                        names.Add(raw.sqlite3_column_name(stmt, i).utf8_to_string());
                        decls.Add(raw.sqlite3_column_decltype(stmt, i).utf8_to_string());
                    }
                    meta(names, decls);
                }
                while (true)
                {
                    rc = raw.sqlite3_step(stmt);
                    if (rc == raw.SQLITE_DONE) break;
                    if (rc != raw.SQLITE_ROW) throw SqliteError(sql);
                    if (row == null) continue;
                    var r = new object[count];
                    for (int i = 0; i < count; i++)
                    {
                        switch (raw.sqlite3_column_type(stmt, i))
                        {
                            case raw.SQLITE_INTEGER: r[i] = raw.sqlite3_column_int64(stmt, i); break;
                            case raw.SQLITE_FLOAT: r[i] = raw.sqlite3_column_double(stmt, i); break;
                            case raw.SQLITE_TEXT: r[i] = raw.sqlite3_column_text(stmt, i).utf8_to_string(); break;
                            case raw.SQLITE_BLOB: r[i] = raw.sqlite3_column_blob(stmt, i).ToArray(); break;
                            default: r[i] = null; break;
                        }
                    }
                    row(r);
                }
                return raw.sqlite3_changes(db);
            }
            finally { raw.sqlite3_finalize(stmt); }
        }

        [ThreadStatic] internal static SqlError PendingError;

        SqlError SqliteError(string sql)
        {
            // Only missing tables and missing columns get SQL Server's numbers (208 and 207).
            // Every other SQLite failure, such as a NOT NULL violation, arrives as 50000 with
            // SQLite's own text rather than SQL Server's error, such as 515.
            if (PendingError != null) { var e = PendingError; PendingError = null; return e; }
            string msg = raw.sqlite3_errmsg(db).utf8_to_string();
            var m = Regex.Match(msg, "no such table: (?:temp\\.|main\\.)?(.*)");
            if (m.Success) return new SqlError(208, 16, 1, "Invalid object name '" + m.Groups[1].Value + "'.");
            m = Regex.Match(msg, "no such column: (.*)");
            if (m.Success) return new SqlError(207, 16, 1, "Invalid column name '" + m.Groups[1].Value + "'.");
            Console.Error.WriteLine("sqlite: " + msg + " in: " + sql);
            return new SqlError(50000, 16, 1, msg);
        }
    }
}
