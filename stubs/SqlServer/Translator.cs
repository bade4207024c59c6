// Stands in for Microsoft SQL Server: turns one parsed T-SQL statement into SQLite SQL and infers result column types.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn
{
    public sealed class Translator
    {
        readonly Session session;
        Scope sc;
        public readonly StringBuilder B = new StringBuilder();
        public readonly List<object> Args = new List<object>();
        /// <summary>SELECT @v = ... : variables are read and written row by row through t_var/t_set.</summary>
        public bool Assigning;
        /// <summary>Values written into the SQL text (DDL defaults), not bound.</summary>
        public bool InlineValues;
        public readonly List<Var> Live = new List<Var>();
        /// <summary>The statement's own FOR XML clause (top level only) is run by the session.</summary>
        public bool ForXmlAllowed;
        Dictionary<string, Func<bool>> inline;

        public Translator(Session session, Scope sc) { this.session = session; this.sc = sc; }

        public string Sql => B.ToString();

        public static string Quote(string n) => "\"" + n.Replace("\"", "\"\"") + "\"";

        public static string Text(TSqlFragment f)
        {
            var sb = new StringBuilder();
            for (int i = f.FirstTokenIndex; i <= f.LastTokenIndex; i++) sb.Append(f.ScriptTokenStream[i].Text);
            return sb.ToString();
        }

        public static string Decl(SqlType t) => (t.Length < 0 ? t.Name + "(2147483647)" : t.ToString()) + (t.IsString ? " COLLATE CI" : "");

        static SqlError NotSupported(TSqlFragment f) =>
            new SqlError(40000, 16, 1, "The SQL Server stand-in does not support " + f.GetType().Name + " (" + Text(f) + ").");

        // ---------------- queries ----------------

        public static QuerySpecification FirstSpec(QueryExpression q)
        {
            switch (q)
            {
                case QuerySpecification qs: return qs;
                case BinaryQueryExpression b: return FirstSpec(b.FirstQueryExpression);
                case QueryParenthesisExpression p: return FirstSpec(p.QueryExpression);
                default: return null;
            }
        }

        public void With(WithCtesAndXmlNamespaces w)
        {
            B.Append("WITH ");
            for (int i = 0; i < w.CommonTableExpressions.Count; i++)
            {
                var c = w.CommonTableExpressions[i];
                if (i > 0) B.Append(", ");
                B.Append(Quote(c.ExpressionName.Value));
                if (c.Columns.Count > 0) B.Append(" (" + string.Join(", ", c.Columns.Select(x => Quote(x.Value))) + ")");
                B.Append(" AS (");
                Query(c.QueryExpression);
                B.Append(")");
            }
            B.Append(" ");
        }

        public void Query(QueryExpression q)
        {
            switch (q)
            {
                case QuerySpecification qs: Spec(qs); break;
                case QueryParenthesisExpression p:
                    B.Append("SELECT * FROM ("); Query(p.QueryExpression); B.Append(")");
                    break;
                case BinaryQueryExpression b:
                    Query(b.FirstQueryExpression);
                    B.Append(b.BinaryQueryExpressionType == BinaryQueryExpressionType.Union ? (b.All ? " UNION ALL " : " UNION ")
                        : b.BinaryQueryExpressionType == BinaryQueryExpressionType.Except ? " EXCEPT " : " INTERSECT ");
                    Query(b.SecondQueryExpression);
                    OrderBy(b.OrderByClause);
                    break;
                default: throw NotSupported(q);
            }
        }

        void OrderBy(OrderByClause o)
        {
            if (o == null) return;
            B.Append(" ORDER BY ");
            for (int i = 0; i < o.OrderByElements.Count; i++)
            {
                if (i > 0) B.Append(", ");
                Expr(o.OrderByElements[i].Expression);
                if (o.OrderByElements[i].SortOrder == SortOrder.Descending) B.Append(" DESC");
            }
        }

        HashSet<string> assignedNames;
        QuerySpecification spec;   // the query being written: CONVERT finds its source column's type there

        void Spec(QuerySpecification qs)
        {
            var savedSpec = spec;
            spec = qs;
            if (qs.ForClause != null && !(qs.ForClause is XmlForClause && ForXmlAllowed)) throw NotSupported(qs.ForClause);
            ForXmlAllowed = false;
            var savedAssigned = assignedNames;
            // SQL Server assigns row by row in the ORDER BY's order, SQLite works the select list out before it sorts:
            // the rows are sorted in a subquery (its OFFSET keeps it apart) and the outer query assigns from its columns.
            bool ordered = Assigning && assignedNames == null && qs.OrderByClause != null;
            var columns = new List<ColumnReferenceExpression>();
            if (ordered)
            {
                foreach (var v in qs.SelectElements.OfType<SelectSetVariable>()) v.Expression.Accept(new ColumnReferences(columns));
                sorted = columns.Select((c, i) => (c, i)).ToDictionary(x => x.c, x => "\"q\".\"c" + x.i + "\"");
            }
            if (Assigning && assignedNames == null)
                assignedNames = new HashSet<string>(qs.SelectElements.OfType<SelectSetVariable>().Select(x => x.Variable.Name), StringComparer.OrdinalIgnoreCase);
            B.Append("SELECT ");
            if (qs.UniqueRowFilter == UniqueRowFilter.Distinct) B.Append("DISTINCT ");
            for (int i = 0; i < qs.SelectElements.Count; i++)
            {
                if (i > 0) B.Append(", ");
                switch (qs.SelectElements[i])
                {
                    case SelectScalarExpression e:
                        Expr(e.Expression);
                        if (e.ColumnName != null) B.Append(" AS " + Quote(e.ColumnName.Value));
                        else if (!(e.Expression is ColumnReferenceExpression)) B.Append(" AS \"\"");
                        break;
                    case SelectStarExpression star:
                        if (star.Qualifier != null) B.Append(Quote(star.Qualifier.Identifiers.Last().Value) + ".");
                        B.Append("*");
                        break;
                    case SelectSetVariable v:
                        {
                            int idx = LiveIndex(v.Variable.Name);
                            B.Append("t_set(" + idx + ", ");
                            if (v.AssignmentKind == AssignmentKind.AddEquals) { B.Append("t_add(t_var(" + idx + "), "); Expr(v.Expression); B.Append(")"); }
                            else Expr(v.Expression);
                            B.Append(")");
                            break;
                        }
                    default: throw NotSupported(qs.SelectElements[i]);
                }
            }
            assignedNames = savedAssigned ?? assignedNames;
            if (ordered)
            {
                sorted = null;
                B.Append(" FROM (SELECT ");
                if (columns.Count == 0) B.Append("1");
                for (int i = 0; i < columns.Count; i++) { if (i > 0) B.Append(", "); Expr(columns[i]); B.Append(" AS \"c" + i + "\""); }
            }
            if (qs.FromClause != null)
            {
                B.Append(" FROM ");
                Tables(qs.FromClause.TableReferences);
            }
            if (qs.WhereClause != null) { B.Append(" WHERE "); Bool(qs.WhereClause.SearchCondition); }
            if (qs.GroupByClause != null)
            {
                B.Append(" GROUP BY ");
                var g = qs.GroupByClause.GroupingSpecifications;
                for (int i = 0; i < g.Count; i++)
                {
                    if (i > 0) B.Append(", ");
                    if (g[i] is ExpressionGroupingSpecification eg) Expr(eg.Expression); else throw NotSupported(g[i]);
                }
            }
            if (qs.HavingClause != null) { B.Append(" HAVING "); Bool(qs.HavingClause.SearchCondition); }
            // The query's OFFSET ... FETCH clause is not read here, so it adds no paging to the
            // SQLite text, unlike SQL Server, which skips and limits rows by it.
            OrderBy(qs.OrderByClause);
            // TOP is written as a plain LIMIT. PERCENT and WITH TIES are not read, while SQL
            // Server returns that share of the rows and, with WITH TIES, the tied rows too.
            if (qs.TopRowFilter != null) { B.Append(" LIMIT "); Expr(qs.TopRowFilter.Expression); }
            if (ordered) B.Append((qs.TopRowFilter == null ? " LIMIT -1" : "") + " OFFSET 0) AS \"q\"");
            spec = savedSpec;
        }

        /// <summary>The columns of an ordered assigning SELECT's select list, written as the sorted subquery's.</summary>
        Dictionary<ColumnReferenceExpression, string> sorted;

        sealed class ColumnReferences : TSqlFragmentVisitor
        {
            readonly List<ColumnReferenceExpression> found;
            public ColumnReferences(List<ColumnReferenceExpression> found) { this.found = found; }
            public override void Visit(ColumnReferenceExpression node) { if (node.ColumnType != Microsoft.SqlServer.TransactSql.ScriptDom.ColumnType.Wildcard) found.Add(node); }
            public override void ExplicitVisit(ScalarSubquery node) { }
        }

        int LiveIndex(string name)
        {
            Var v = session.GetVar(sc, name);
            int idx = Live.IndexOf(v);
            if (idx < 0) { Live.Add(v); idx = Live.Count - 1; }
            return idx;
        }

        void Table(TableReference t)
        {
            switch (t)
            {
                case NamedTableReference n:
                    // Only the last part of a table name is kept, so dbo.T and other.T name the
                    // same table here; SQL Server keeps schemas apart.
                    B.Append(Quote(n.SchemaObject.BaseIdentifier.Value));
                    if (n.Alias != null) B.Append(" AS " + Quote(n.Alias.Value));
                    break;
                case QualifiedJoin j:
                    Table(j.FirstTableReference);
                    B.Append(j.QualifiedJoinType == QualifiedJoinType.Inner ? " JOIN " : j.QualifiedJoinType == QualifiedJoinType.LeftOuter ? " LEFT JOIN "
                        : j.QualifiedJoinType == QualifiedJoinType.RightOuter ? " RIGHT JOIN " : " FULL JOIN ");
                    Table(j.SecondTableReference);
                    B.Append(" ON ");
                    Bool(j.SearchCondition);
                    break;
                // CROSS APPLY and OUTER APPLY reach the default case and fail as not supported,
                // though SQL Server runs them.
                case UnqualifiedJoin u when u.UnqualifiedJoinType == UnqualifiedJoinType.CrossJoin:
                    Table(u.FirstTableReference); B.Append(" CROSS JOIN "); Table(u.SecondTableReference);
                    break;
                case JoinParenthesisTableReference p:
                    B.Append("("); Table(p.Join); B.Append(")");
                    break;
                case QueryDerivedTable d:
                    B.Append("("); Query(d.QueryExpression); B.Append(") AS " + Quote(d.Alias.Value));
                    break;
                case SchemaObjectFunctionTableReference f:
                    {
                        Routine r = session.FindRoutine(f.SchemaObject.BaseIdentifier.Value);
                        if (r.InlineQuery == null) throw NotSupported(f);
                        B.Append("(");
                        InlineRoutine(r, f.Parameters, () => Query(r.InlineQuery.QueryExpression));
                        B.Append(") AS " + Quote(f.Alias?.Value ?? r.Name));
                        break;
                    }
                default: throw NotSupported(t);
            }
        }

        void Tables(IList<TableReference> ts)
        {
            for (int i = 0; i < ts.Count; i++) { if (i > 0) B.Append(", "); Table(ts[i]); }
        }

        /// <summary>Writes a function body in place, its parameters standing for the caller's argument expressions.</summary>
        void InlineRoutine(Routine r, IList<ScalarExpression> args, Action body)
        {
            var outerScope = sc; var outerInline = inline;
            var map = new Dictionary<string, Func<bool>>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < r.Params.Count; i++)
            {
                ScalarExpression a = i < args.Count ? args[i] : r.Params[i].Value;
                map[r.Params[i].VariableName.Value] = () =>
                {
                    var innerScope = sc; var innerInline = inline;
                    sc = outerScope; inline = outerInline;
                    B.Append("(");
                    if (a == null) B.Append("NULL"); else Expr(a);
                    B.Append(")");
                    sc = innerScope; inline = innerInline;
                    return true;
                };
            }
            sc = new Scope { Routine = r }; inline = map;
            try { body(); }
            finally { sc = outerScope; inline = outerInline; }
        }

        // ---------------- DML ----------------

        public static string TargetName(TableReference t)
        {
            if (t is NamedTableReference n) return n.SchemaObject.BaseIdentifier.Value;
            throw NotSupported(t);
        }

        public void Insert(string table, List<string> cols, InsertSource src)
        {
            B.Append("INSERT INTO " + Quote(table));
            if (src is ValuesInsertSource v && v.IsDefaultValues) { B.Append(" DEFAULT VALUES"); return; }
            B.Append(" (" + string.Join(", ", cols.Select(Quote)) + ") ");
            switch (src)
            {
                case ValuesInsertSource vals:
                    B.Append("VALUES ");
                    for (int i = 0; i < vals.RowValues.Count; i++)
                    {
                        if (i > 0) B.Append(", ");
                        B.Append("(");
                        List(vals.RowValues[i].ColumnValues);
                        B.Append(")");
                    }
                    break;
                case SelectInsertSource sel:
                    Query(sel.Select);
                    break;
                default: throw NotSupported(src);
            }
        }

        /// <summary>The table of a FROM list that an UPDATE/DELETE target names, by its alias or its name.</summary>
        static NamedTableReference OwnTable(IEnumerable<TableReference> from, string target) =>
            from.OfType<NamedTableReference>().FirstOrDefault(n =>
                string.Equals(n.Alias?.Value, target, StringComparison.OrdinalIgnoreCase)
                || string.Equals(n.SchemaObject.BaseIdentifier.Value, target, StringComparison.OrdinalIgnoreCase));

        public void Update(UpdateSpecification u)
        {
            string target = TargetName(u.Target), real = target, alias = null;
            var from = u.FromClause?.TableReferences.ToList() ?? new List<TableReference>();
            var own = OwnTable(from, target);
            if (own != null) { real = own.SchemaObject.BaseIdentifier.Value; alias = own.Alias?.Value; from.Remove(own); }
            B.Append("UPDATE " + Quote(real) + (alias != null ? " AS " + Quote(alias) : "") + " SET ");
            for (int i = 0; i < u.SetClauses.Count; i++)
            {
                if (i > 0) B.Append(", ");
                if (!(u.SetClauses[i] is AssignmentSetClause a) || a.Column == null) throw NotSupported(u.SetClauses[i]);
                string col = Quote(a.Column.MultiPartIdentifier.Identifiers.Last().Value);
                B.Append(col + " = ");
                if (a.AssignmentKind == AssignmentKind.AddEquals) { B.Append("t_add(" + col + ", "); Expr(a.NewValue); B.Append(")"); }
                else Expr(a.NewValue);
            }
            if (from.Count > 0)
            {
                B.Append(" FROM ");
                Tables(from);
            }
            if (u.WhereClause != null) { B.Append(" WHERE "); Bool(u.WhereClause.SearchCondition); }
        }

        public void Delete(DeleteSpecification d)
        {
            string target = TargetName(d.Target);
            if (d.FromClause == null)
            {
                B.Append("DELETE FROM " + Quote(target));
                if (d.WhereClause != null) { B.Append(" WHERE "); Bool(d.WhereClause.SearchCondition); }
                return;
            }
            var own = OwnTable(d.FromClause.TableReferences, target);
            string real = own?.SchemaObject.BaseIdentifier.Value ?? target;
            B.Append("DELETE FROM " + Quote(real) + " WHERE rowid IN (SELECT " + Quote(target) + ".rowid FROM ");
            Tables(d.FromClause.TableReferences);
            if (d.WhereClause != null) { B.Append(" WHERE "); Bool(d.WhereClause.SearchCondition); }
            B.Append(")");
        }

        // ---------------- expressions ----------------

        void Value(object v)
        {
            if (!InlineValues) { Args.Add(v); B.Append("?"); return; }
            if (v == null) B.Append("NULL");
            else if (v is string str) B.Append("'" + str.Replace("'", "''") + "'");
            else B.Append(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
        }

        void List(IList<ScalarExpression> xs)
        {
            for (int i = 0; i < xs.Count; i++) { if (i > 0) B.Append(", "); Expr(xs[i]); }
        }

        void Call(string f, params ScalarExpression[] xs)
        {
            B.Append(f + "(");
            List(xs);
            B.Append(")");
        }

        public void Expr(ScalarExpression e)
        {
            switch (e)
            {
                case IntegerLiteral i: B.Append(i.Value); break;
                case NumericLiteral n: B.Append(n.Value); break;
                case RealLiteral r: B.Append(r.Value); break;
                case MoneyLiteral m: B.Append(m.Value.TrimStart('$')); break;
                case StringLiteral str: B.Append("'" + str.Value.Replace("'", "''") + "'"); break;
                case NullLiteral _: B.Append("NULL"); break;
                // DEFAULT is written as NULL, so INSERT ... VALUES (DEFAULT) supplies NULL rather
                // than the column's default value, which SQL Server would use.
                case DefaultLiteral _: B.Append("NULL"); break;
                case BinaryLiteral bl: B.Append("X'" + bl.Value.Substring(2) + (bl.Value.Length % 2 == 1 ? "0" : "") + "'"); break;
                case VariableReference v:
                    if (inline != null && inline.TryGetValue(v.Name, out var arg)) { arg(); break; }
                    if (assignedNames != null && assignedNames.Contains(v.Name)) { B.Append("t_var(" + LiveIndex(v.Name) + ")"); break; }
                    Value(session.GetVar(sc, v.Name).Value);
                    break;
                case GlobalVariableExpression g:
                    switch (g.Name.ToLowerInvariant())
                    {
                        // @@IDENTITY here, and SCOPE_IDENTITY() through the Builtins map, both
                        // become SQLite's last_insert_rowid(). That gives 0 before any insert on
                        // the connection, where SQL Server gives NULL. SQL Server also keeps the
                        // two apart when a trigger inserts in another scope.
                        case "@@identity": B.Append("last_insert_rowid()"); break;
                        case "@@rowcount": Value(session.RowCount); break;
                        case "@@error": Value((long)session.LastError); break;
                        case "@@spid": B.Append("51"); break;
                        // @@TRANCOUNT is always 0 and @@FETCH_STATUS always -1, whatever
                        // transactions or cursors are open; in SQL Server both follow the
                        // session's state.
                        case "@@trancount": B.Append("0"); break;
                        case "@@fetch_status": B.Append("-1"); break;
                        case "@@servername": B.Append("'" + Server.ServerName + "'"); break;
                        case "@@version": B.Append("'Microsoft SQL Server 15.0.2000 (stand-in)'"); break;
                        default: throw NotSupported(g);
                    }
                    break;
                case ColumnReferenceExpression c:
                    if (c.ColumnType == Microsoft.SqlServer.TransactSql.ScriptDom.ColumnType.Wildcard) { B.Append("*"); break; }
                    if (sorted != null && sorted.TryGetValue(c, out var sortedColumn)) { B.Append(sortedColumn); break; }
                    {
                        var ids = c.MultiPartIdentifier.Identifiers;
                        if (ids.Count > 1) B.Append(Quote(ids[ids.Count - 2].Value) + ".");
                        B.Append(Quote(ids[ids.Count - 1].Value));
                    }
                    break;
                case ParenthesisExpression p: B.Append("("); Expr(p.Expression); B.Append(")"); break;
                case UnaryExpression u:
                    B.Append(u.UnaryExpressionType == UnaryExpressionType.Negative ? "-(" : u.UnaryExpressionType == UnaryExpressionType.BitwiseNot ? "~(" : "(");
                    Expr(u.Expression); B.Append(")");
                    break;
                case BinaryExpression b:
                    if (b.BinaryExpressionType == BinaryExpressionType.Add) { Call("t_add", b.FirstExpression, b.SecondExpression); break; }
                    B.Append("(");
                    Expr(b.FirstExpression);
                    switch (b.BinaryExpressionType)
                    {
                        case BinaryExpressionType.Subtract: B.Append(" - "); break;
                        case BinaryExpressionType.Multiply: B.Append(" * "); break;
                        case BinaryExpressionType.Divide: B.Append(" / t_divisor("); Expr(b.SecondExpression); B.Append("))"); return;
                        case BinaryExpressionType.Modulo: B.Append(" % "); break;
                        case BinaryExpressionType.BitwiseAnd: B.Append(" & "); break;
                        case BinaryExpressionType.BitwiseOr: B.Append(" | "); break;
                        default: throw NotSupported(b);
                    }
                    Expr(b.SecondExpression);
                    B.Append(")");
                    break;
                case LeftFunctionCall l: Call("t_left", l.Parameters.ToArray()); break;
                case RightFunctionCall r: Call("t_right", r.Parameters.ToArray()); break;
                case CastCall cc: Conv(cc.Parameter, cc.DataType, null); break;
                case ConvertCall cv: Conv(cv.Parameter, cv.DataType, cv.Style); break;
                case TryCastCall tc: Conv(tc.Parameter, tc.DataType, null); break;
                case TryConvertCall tv: Conv(tv.Parameter, tv.DataType, tv.Style); break;
                case SearchedCaseExpression searched:
                    B.Append("CASE");
                    foreach (var w in searched.WhenClauses) { B.Append(" WHEN "); Bool(w.WhenExpression); B.Append(" THEN "); Expr(w.ThenExpression); }
                    if (searched.ElseExpression != null) { B.Append(" ELSE "); Expr(searched.ElseExpression); }
                    B.Append(" END");
                    break;
                case SimpleCaseExpression simple:
                    B.Append("CASE ");
                    Expr(simple.InputExpression);
                    foreach (var w in simple.WhenClauses) { B.Append(" WHEN "); Expr(w.WhenExpression); B.Append(" COLLATE CI THEN "); Expr(w.ThenExpression); }
                    if (simple.ElseExpression != null) { B.Append(" ELSE "); Expr(simple.ElseExpression); }
                    B.Append(" END");
                    break;
                case CoalesceExpression co: Call("coalesce", co.Expressions.ToArray()); break;
                case NullIfExpression ni: Call("nullif", ni.FirstExpression, ni.SecondExpression); break;
                case IIfCall iif:
                    B.Append("CASE WHEN "); Bool(iif.Predicate); B.Append(" THEN "); Expr(iif.ThenExpression);
                    B.Append(" ELSE "); Expr(iif.ElseExpression); B.Append(" END");
                    break;
                case ScalarSubquery sq: B.Append("("); Query(sq.QueryExpression); B.Append(")"); break;
                case ParameterlessCall pc:
                    if (pc.ParameterlessCallType == ParameterlessCallType.CurrentTimestamp) B.Append("t_getdate()");
                    else Value(session.User);
                    break;
                case FunctionCall f: Function(f); break;
                default: throw NotSupported(e);
            }
        }

        void Conv(ScalarExpression value, DataTypeReference type, ScalarExpression style)
        {
            B.Append("t_conv(");
            Expr(value);
            B.Append(", '" + Session.TypeOf(type) + "', ");
            if (style != null) Expr(style); else B.Append("0");
            B.Append(", '" + (Infer(value, spec)?.ToString() ?? "") + "')");
        }

        /// <summary>
        /// DATALENGTH maps to SQLite length(), which counts the characters of a string rather than
        /// its bytes. DATALENGTH(N'ab') is therefore 2 here and 4 in SQL Server.
        /// </summary>
        static readonly Dictionary<string, string> Builtins = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["isnull"] = "ifnull", ["len"] = "t_len", ["datalength"] = "length", ["ltrim"] = "t_ltrim", ["rtrim"] = "t_rtrim",
            ["upper"] = "t_upper", ["lower"] = "t_lower", ["replace"] = "t_replace", ["substring"] = "t_substring",
            ["charindex"] = "t_charindex", ["str"] = "t_str", ["getdate"] = "t_getdate", ["abs"] = "abs", ["round"] = "round",
            ["count"] = "count", ["sum"] = "sum", ["max"] = "max", ["min"] = "min", ["avg"] = "avg", ["user_id"] = "t_user_id",
            ["user_name"] = "t_user_name", ["suser_sname"] = "t_user_name", ["db_name"] = "t_db_name", ["object_id"] = "t_object_id",
            ["scope_identity"] = "last_insert_rowid", ["char"] = "char", ["nchar"] = "char",
        };

        void Function(FunctionCall f)
        {
            string name = f.FunctionName.Value;
            bool qualified = f.CallTarget != null;
            if (!qualified && Builtins.TryGetValue(name, out string mapped))
            {
                B.Append(mapped + "(");
                if (f.UniqueRowFilter == UniqueRowFilter.Distinct) B.Append("DISTINCT ");
                List(f.Parameters);
                B.Append(")");
                return;
            }
            Routine r = session.FindRoutine(name);
            if (!r.IsFunction || r.Returns == null) throw NotSupported(f);
            Call(Quote(r.Name), f.Parameters.ToArray());
        }

        public void Bool(BooleanExpression b)
        {
            switch (b)
            {
                case BooleanComparisonExpression c:
                    B.Append("(");
                    Expr(c.FirstExpression);
                    switch (c.ComparisonType)
                    {
                        case BooleanComparisonType.Equals: B.Append(" = "); break;
                        case BooleanComparisonType.NotEqualToBrackets:
                        case BooleanComparisonType.NotEqualToExclamation: B.Append(" <> "); break;
                        case BooleanComparisonType.GreaterThan: B.Append(" > "); break;
                        case BooleanComparisonType.LessThan: B.Append(" < "); break;
                        case BooleanComparisonType.GreaterThanOrEqualTo:
                        case BooleanComparisonType.NotLessThan: B.Append(" >= "); break;
                        case BooleanComparisonType.LessThanOrEqualTo:
                        case BooleanComparisonType.NotGreaterThan: B.Append(" <= "); break;
                        default: throw NotSupported(c);
                    }
                    Expr(c.SecondExpression);
                    B.Append(" COLLATE CI)");
                    break;
                case BooleanBinaryExpression bb:
                    B.Append("("); Bool(bb.FirstExpression);
                    B.Append(bb.BinaryExpressionType == BooleanBinaryExpressionType.And ? " AND " : " OR ");
                    Bool(bb.SecondExpression); B.Append(")");
                    break;
                case BooleanNotExpression n: B.Append("NOT ("); Bool(n.Expression); B.Append(")"); break;
                case BooleanParenthesisExpression p: B.Append("("); Bool(p.Expression); B.Append(")"); break;
                case BooleanIsNullExpression isn: B.Append("("); Expr(isn.Expression); B.Append(isn.IsNot ? " IS NOT NULL)" : " IS NULL)"); break;
                case InPredicate inp:
                    B.Append("("); Expr(inp.Expression);
                    B.Append(inp.NotDefined ? " NOT IN (" : " IN (");
                    if (inp.Subquery != null) Query(inp.Subquery.QueryExpression); else List(inp.Values);
                    B.Append("))");
                    break;
                case LikePredicate lp:
                    B.Append("("); Expr(lp.FirstExpression);
                    B.Append(lp.NotDefined ? " NOT LIKE " : " LIKE ");
                    Expr(lp.SecondExpression);
                    if (lp.EscapeExpression != null) { B.Append(" ESCAPE "); Expr(lp.EscapeExpression); }
                    B.Append(")");
                    break;
                case ExistsPredicate ex: B.Append("EXISTS ("); Query(ex.Subquery.QueryExpression); B.Append(")"); break;
                case BooleanTernaryExpression t:
                    B.Append("("); Expr(t.FirstExpression);
                    B.Append(t.TernaryExpressionType == BooleanTernaryExpressionType.NotBetween ? " NOT BETWEEN " : " BETWEEN ");
                    Expr(t.SecondExpression); B.Append(" AND "); Expr(t.ThirdExpression); B.Append(")");
                    break;
                default: throw NotSupported(b);
            }
        }

        // ---------------- result column types ----------------

        /// <summary>Names and types of a result: declared types where SQLite knows them, else inferred from the T-SQL.</summary>
        public List<Column> Columns(QueryExpression q, List<string> names, List<string> decls)
        {
            var spec = FirstSpec(q);
            var els = spec?.SelectElements;
            bool byElement = els != null && els.Count == names.Count && !els.Any(x => x is SelectStarExpression);
            var cols = new List<Column>();
            for (int i = 0; i < names.Count; i++)
            {
                var c = new Column { Name = names[i], Type = SqlType.Parse(decls[i]) };
                if (byElement && els[i] is SelectScalarExpression e)
                {
                    c.Name = e.ColumnName != null ? e.ColumnName.Value
                        : e.Expression is ColumnReferenceExpression cr ? cr.MultiPartIdentifier.Identifiers.Last().Value : "";
                    if (c.Type == null) c.Type = Infer(e.Expression, spec);
                }
                cols.Add(c);
            }
            return cols;
        }

        /// <summary>Types still unknown come from the values (as SQL Server would have typed a constant).</summary>
        public static void FixTypes(List<Column> cols, List<object[]> rows)
        {
            for (int i = 0; i < cols.Count; i++)
            {
                if (cols[i].Type != null) continue;
                object v = rows.Select(r => r[i]).FirstOrDefault(x => x != null);
                cols[i].Type = v is long l ? (l > int.MaxValue || l < int.MinValue ? new SqlType("bigint") : SqlType.Int)
                    : v is double ? new SqlType("float")
                    : v is byte[] ? new SqlType("varbinary", -1)
                    : v is string ? SqlType.NVarChar(Math.Max(1, rows.Max(r => (r[i] as string)?.Length ?? 0)))
                    : SqlType.Int;
            }
        }

        public SqlType Infer(ScalarExpression e, QuerySpecification ctx)
        {
            switch (e)
            {
                case StringLiteral str: return str.IsNational ? SqlType.NVarChar(Math.Max(1, str.Value.Length)) : SqlType.VarChar(Math.Max(1, str.Value.Length));
                // An integer constant past the int range is typed bigint here, while SQL Server
                // types it numeric: 2147483648 is numeric(10,0) there.
                case IntegerLiteral i: return long.TryParse(i.Value, out long li) && li <= int.MaxValue ? SqlType.Int : new SqlType("bigint");
                case NumericLiteral n:
                    {
                        string v = n.Value.TrimStart('-', '+');
                        int dot = v.IndexOf('.');
                        int scale = dot < 0 ? 0 : v.Length - dot - 1;
                        return new SqlType("numeric", 0, Math.Max(v.Replace(".", "").Length, 1), scale);
                    }
                case MoneyLiteral _: return new SqlType("money");
                case RealLiteral _: return new SqlType("float");
                case VariableReference v:
                    if (inline != null && inline.ContainsKey(v.Name)) return null;
                    return sc.Vars.TryGetValue(v.Name, out Var var) ? var.Type : null;
                case ParenthesisExpression p: return Infer(p.Expression, ctx);
                case CastCall c: return Session.TypeOf(c.DataType);
                case ConvertCall c: return Session.TypeOf(c.DataType);
                case TryCastCall c: return Session.TypeOf(c.DataType);
                case TryConvertCall c: return Session.TypeOf(c.DataType);
                case LeftFunctionCall l: return StringOf(l.Parameters[0], ctx);
                case RightFunctionCall r: return StringOf(r.Parameters[0], ctx);
                // Like SQL Server: the branch type of highest precedence, strings as long as the longest branch
                case SearchedCaseExpression sce: return Widest(sce.WhenClauses.Select(w => w.ThenExpression).Append(sce.ElseExpression), ctx);
                case SimpleCaseExpression sic: return Widest(sic.WhenClauses.Select(w => w.ThenExpression).Append(sic.ElseExpression), ctx);
                case CoalesceExpression co: return Widest(co.Expressions, ctx);
                case ScalarSubquery sq:
                    {
                        var spec = FirstSpec(sq.QueryExpression);
                        return spec?.SelectElements.FirstOrDefault() is SelectScalarExpression se ? Infer(se.Expression, spec) : null;
                    }
                case ColumnReferenceExpression cr: return ctx == null ? null : ColumnType(cr, ctx);
                // Every global variable is typed int, including @@SERVERNAME and @@VERSION, which
                // SQL Server returns as nvarchar.
                case GlobalVariableExpression _: return SqlType.Int;
                case ParameterlessCall pc: return pc.ParameterlessCallType == ParameterlessCallType.CurrentTimestamp ? new SqlType("datetime") : SqlType.NVarChar(128);
                case UnaryExpression u: return Infer(u.Expression, ctx);
                case BinaryExpression b:
                    {
                        SqlType a = Infer(b.FirstExpression, ctx), c = Infer(b.SecondExpression, ctx);
                        if (a == null) return c;
                        if (c == null) return a;
                        if (b.BinaryExpressionType == BinaryExpressionType.Add && a.IsString && c.IsString)
                            return new SqlType(a.IsUnicode || c.IsUnicode ? "nvarchar" : "varchar",
                                a.Length < 0 || c.Length < 0 ? -1 : Math.Min(a.Length + c.Length, a.IsUnicode || c.IsUnicode ? 4000 : 8000));
                        if (a.IsString) return c;
                        if (c.IsString) return a;
                        return a.Precedence >= c.Precedence ? a : c;
                    }
                case FunctionCall f:
                    {
                        string n = f.FunctionName.Value.ToLowerInvariant();
                        if (f.CallTarget != null || !Builtins.ContainsKey(n))
                        {
                            try { return session.FindRoutine(n).Returns; } catch (SqlError) { return null; }
                        }
                        switch (n)
                        {
                            case "isnull": case "max": case "min": case "abs": case "round": return f.Parameters.Count > 0 ? Infer(f.Parameters[0], ctx) : null;
                            case "sum": case "avg":
                                {
                                    var t = Infer(f.Parameters[0], ctx);
                                    if (t != null && (t.Name == "decimal" || t.Name == "numeric")) return new SqlType("decimal", 0, 38, t.Scale);
                                    if (t != null && (t.Name == "tinyint" || t.Name == "smallint" || t.Name == "bit")) return SqlType.Int;
                                    return t;
                                }
                            case "ltrim": case "rtrim": case "upper": case "lower": case "replace": case "substring":
                                return StringOf(f.Parameters[0], ctx);
                            // STR is always typed varchar(10), while SQL Server sizes its result
                            // by the length argument, which defaults to 10.
                            case "str": return SqlType.VarChar(10);
                            // Both CHAR and NCHAR are typed varchar(1); SQL Server returns char(1)
                            // for CHAR and nchar(1) for NCHAR.
                            case "char": case "nchar": return SqlType.VarChar(1);
                            case "getdate": return new SqlType("datetime");
                            case "user_name": case "suser_sname": case "db_name": return SqlType.NVarChar(128);
                            case "datalength": case "len": case "count": case "charindex": case "user_id": case "object_id":
                                return SqlType.Int;
                            case "scope_identity": return new SqlType("numeric", 0, 38, 0);
                        }
                        return null;
                    }
                default: return null;
            }
        }

        /// <summary>Type of a string function: its first argument's string type, else varchar(8000).</summary>
        SqlType StringOf(ScalarExpression e, QuerySpecification ctx) => Infer(e, ctx) is SqlType t && t.IsString ? t : SqlType.VarChar(8000);

        SqlType Widest(IEnumerable<ScalarExpression> es, QuerySpecification ctx)
        {
            SqlType r = null;
            foreach (SqlType t in es.Where(x => x != null).Select(x => Infer(x, ctx)).Where(t => t != null))
                r = r == null ? t : r.IsString && t.IsString
                    ? new SqlType(r.IsUnicode || t.IsUnicode ? "nvarchar" : "varchar", r.Length < 0 || t.Length < 0 ? -1 : Math.Max(r.Length, t.Length))
                    : t.Precedence > r.Precedence ? t : r;
            return r;
        }

        SqlType ColumnType(ColumnReferenceExpression cr, QuerySpecification ctx)
        {
            if (ctx.FromClause == null || cr.MultiPartIdentifier == null) return null;
            var ids = cr.MultiPartIdentifier.Identifiers;
            string col = ids.Last().Value, qual = ids.Count > 1 ? ids[ids.Count - 2].Value : null;
            var tables = new List<NamedTableReference>();
            void Walk(TableReference t)
            {
                if (t is NamedTableReference n) tables.Add(n);
                else if (t is JoinTableReference j) { Walk(j.FirstTableReference); Walk(j.SecondTableReference); }
                else if (t is JoinParenthesisTableReference p) Walk(p.Join);
            }
            foreach (var t in ctx.FromClause.TableReferences) Walk(t);
            foreach (var n in tables)
            {
                string name = n.SchemaObject.BaseIdentifier.Value;
                if (qual != null && !qual.Equals(n.Alias?.Value ?? name, StringComparison.OrdinalIgnoreCase)) continue;
                if (session.TableColumns(name).TryGetValue(col, out SqlType type)) return type;
            }
            return null;
        }
    }
}
