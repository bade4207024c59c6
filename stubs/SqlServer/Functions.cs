// Stands in for Microsoft SQL Server: the T-SQL built-in functions, the '+' operator, collation and LIKE, given to SQLite.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn
{
    public sealed partial class Session
    {
        internal long RowCount => rowCount;
        internal int LastError => lastError;

        static object N(object v) => v is DBNull ? null : v;
        static string S(object v) => v == null || v is DBNull ? null : Convert.ToString(v, CultureInfo.InvariantCulture);

        void F(string name, Func<object[], object> f)
        {
            Conn.CreateFunction(name, (object[] a) =>
            {
                try
                {
                    for (int i = 0; i < a.Length; i++) a[i] = N(a[i]);
                    return f(a) ?? DBNull.Value;
                }
                catch (SqlError e) { PendingError = e; throw; }
            });
        }

        void RegisterFunctions()
        {
            // Compares by code point ignoring case, not by the language sort rules that SQL
            // Server's case-insensitive collations follow.
            Conn.CreateCollation("CI", (x, y) => string.Compare(x.TrimEnd(' '), y.TrimEnd(' '), StringComparison.OrdinalIgnoreCase));
            F("t_add", a => Functions.Add(a[0], a[1]));
            F("t_conv", a => (SqlType.Parse((string)a[1]) ?? SqlType.VarChar(30)).Store(a[0], Convert.ToInt32(a[2] ?? 0L), SqlType.Parse(S(a[3]))));
            F("t_var", a => LiveVars[Convert.ToInt32(a[0])].Value);
            F("t_set", a => { var v = LiveVars[Convert.ToInt32(a[0])]; v.Value = v.Type.Store(a[1]); return v.Value; });
            // A negative length gives an empty string here for LEFT and RIGHT, where SQL Server
            // raises an invalid length error.
            F("t_left", a => a[0] == null || a[1] == null ? null : Left(S(a[0]), Convert.ToInt32(a[1])));
            F("t_right", a => { if (a[0] == null || a[1] == null) return null; string s = S(a[0]); int n = Math.Min(Math.Max(Convert.ToInt32(a[1]), 0), s.Length); return s.Substring(s.Length - n); });
            F("t_len", a => a[0] == null ? null : (object)(long)S(a[0]).TrimEnd(' ').Length);
            F("t_ltrim", a => S(a[0])?.TrimStart(' '));
            F("t_rtrim", a => S(a[0])?.TrimEnd(' '));
            F("t_upper", a => S(a[0])?.ToUpperInvariant());
            F("t_lower", a => S(a[0])?.ToLowerInvariant());
            F("t_replace", a => a.Any(x => x == null) ? null : S(a[1]).Length == 0 ? S(a[0]) : Regex.Replace(S(a[0]), Regex.Escape(S(a[1])), S(a[2]).Replace("$", "$$"), RegexOptions.IgnoreCase));
            F("t_substring", a =>
            {
                if (a[0] == null) return null;
                string s = S(a[0]); long start = Convert.ToInt64(a[1]), len = Convert.ToInt64(a[2]);
                // A negative length gives an empty string here, where SQL Server's SUBSTRING
                // raises an invalid length error.
                long from = Math.Max(start, 1), to = Math.Min(start + len, s.Length + 1);
                return to <= from ? "" : s.Substring((int)from - 1, (int)(to - from));
            });
            F("t_charindex", a =>
            {
                if (a[0] == null || a[1] == null) return null;
                int start = a.Length > 2 && a[2] != null ? Math.Max(Convert.ToInt32(a[2]) - 1, 0) : 0;
                string s = S(a[1]);
                if (start > s.Length) return 0L;
                return (long)(s.IndexOf(S(a[0]), start, StringComparison.OrdinalIgnoreCase) + 1);
            });
            F("t_str", a =>
            {
                if (a[0] == null) return null;
                int len = a.Length > 1 ? Convert.ToInt32(a[1]) : 10, dec = a.Length > 2 ? Convert.ToInt32(a[2]) : 0;
                string s = Convert.ToDouble(a[0], CultureInfo.InvariantCulture).ToString("F" + dec, CultureInfo.InvariantCulture);
                return s.Length > len ? new string('*', len) : s.PadLeft(len);
            });
            F("t_getdate", a => SqlType.FormatDate(DateTime.Now));
            F("t_user_id", a => Scalar("SELECT uid FROM sysusers WHERE name = ? COLLATE CI", a.Length > 0 && a[0] != null ? S(a[0]) : User));
            F("t_user_name", a => a.Length > 0 && a[0] != null ? Scalar("SELECT name FROM sysusers WHERE uid = ?", a[0]) : User);
            F("t_db_name", a => Database);
            F("t_object_id", a =>
            {
                if (a[0] == null) return null;
                string n = S(a[0]).Replace("[", "").Replace("]", "");
                n = n.Substring(n.LastIndexOf('.') + 1);
                object id = Scalar("SELECT rowid FROM sqlite_temp_master WHERE type = 'table' AND name = ? COLLATE NOCASE", n)
                    ?? Scalar("SELECT rowid FROM sqlite_master WHERE type = 'table' AND name = ? COLLATE NOCASE", n);
                if (id != null) return n.StartsWith("#") ? -(long)id : (long)id;
                // Only tables and routines get an id here, routines a hash of the name, so views
                // and other objects give null, unlike SQL Server's OBJECT_ID.
                return server.Routines.ContainsKey(n) ? (long)(StringComparer.OrdinalIgnoreCase.GetHashCode(n) & 0x3FFFFFFF) : null;
            });
            F("t_divisor", a => a[0] != null && Convert.ToDouble(a[0], CultureInfo.InvariantCulture) == 0 ? throw new SqlError(8134, 16, 1, "Divide by zero error encountered.") : a[0]);
            F("like", a => Functions.Like(S(a[0]), S(a[1]), a.Length > 2 ? S(a[2]) : null));
            foreach (var r in server.Routines.Values) RegisterRoutine(r);
        }

        void RegisterRoutine(Routine r)
        {
            if (r.IsFunction && r.Returns != null) F(r.Name, a => CallFunction(r, a));
        }

        static string Left(string s, int n) => n <= 0 ? "" : n >= s.Length ? s : s.Substring(0, n);
    }

    static class Functions
    {
        static bool IsNumber(object v) => v is long || v is double;

        static object ToNumber(object v)
        {
            if (IsNumber(v)) return v;
            string s = Convert.ToString(v, CultureInfo.InvariantCulture).Trim();
            if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out long l)) return l;
            // A string that parses as a decimal, as in '1.5' + 1, is added as a double giving 2.5
            // here, where SQL Server converts it to int and raises error 245.
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)) return d;
            throw new SqlError(245, 16, 1, "Conversion failed when converting the varchar value '" + s + "' to data type int.");
        }

        /// <summary>T-SQL '+': string concatenation when both sides are strings, else addition.</summary>
        public static object Add(object a, object b)
        {
            if (a == null || b == null) return null;
            if (a is string sa && b is string sb) return sa + sb;
            // Binary operands give null here, where SQL Server concatenates two binary values.
            if (a is byte[] || b is byte[]) return null;
            a = ToNumber(a); b = ToNumber(b);
            if (a is long la && b is long lb) return la + lb;
            return Convert.ToDouble(a) + Convert.ToDouble(b);
        }

        public static object Arith(AssignmentKind kind, object a, object b)
        {
            if (kind == AssignmentKind.AddEquals) return Add(a, b);
            if (a == null || b == null) return null;
            // Operands are divided as doubles, so 5 / 2 gives 2.5 and division by zero gives
            // infinity here, where SQL Server truncates integer division and raises error 8134.
            double x = Convert.ToDouble(ToNumber(a)), y = Convert.ToDouble(ToNumber(b));
            switch (kind)
            {
                case AssignmentKind.SubtractEquals: return x - y;
                case AssignmentKind.MultiplyEquals: return x * y;
                case AssignmentKind.DivideEquals: return x / y;
                // Other compound operators, such as %=, raise error 40000 here, while SQL Server
                // supports them.
                default: throw new SqlError(40000, 16, 1, "The SQL Server stand-in does not support " + kind + ".");
            }
        }

        static readonly ConcurrentDictionary<string, Regex> likeCache = new ConcurrentDictionary<string, Regex>();

        /// <summary>LIKE with T-SQL wildcards (% _ [set] [^set]), case-insensitive as the database collation is.</summary>
        public static object Like(string pattern, string value, string escape)
        {
            if (pattern == null || value == null) return null;
            var re = likeCache.GetOrAdd(pattern + "\u0001" + escape, _ =>
            {
                var sb = new StringBuilder("^");
                for (int i = 0; i < pattern.Length; i++)
                {
                    char c = pattern[i];
                    if (escape != null && escape.Length > 0 && c == escape[0] && i + 1 < pattern.Length) { sb.Append(Regex.Escape(pattern[++i].ToString())); continue; }
                    if (c == '%') sb.Append(".*");
                    else if (c == '_') sb.Append('.');
                    else if (c == '[')
                    {
                        int end = pattern.IndexOf(']', i + 1);
                        if (end < 0) { sb.Append("\\["); continue; }
                        string set = pattern.Substring(i + 1, end - i - 1);
                        sb.Append('[').Append(set.StartsWith("^") ? "^" + set.Substring(1).Replace("\\", "\\\\") : set.Replace("\\", "\\\\")).Append(']');
                        i = end;
                    }
                    else sb.Append(Regex.Escape(c.ToString()));
                }
                sb.Append(" *$");
                return new Regex(sb.ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);
            });
            return re.IsMatch(value) ? 1L : 0L;
        }
    }
}
