// Stands in for Microsoft SQL Server: a console program listening on 127.0.0.1 (port 1433 by default) that speaks
// TDS 7.4 and runs the project's T-SQL over SQLite. Tables and data come from seed.sql, the product's procedures
// and functions from procs/*.sql (one plain T-SQL file each).
// Settings: --port N (or SQLSTANDIN_PORT), --database NAME (or SQLSTANDIN_DATABASE), --dir FOLDER of seed.sql and procs/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string Setting(string name, string env, string dflt)
            {
                int i = Array.IndexOf(args, "--" + name);
                if (i >= 0 && i + 1 < args.Length) return args[i + 1];
                return Environment.GetEnvironmentVariable(env) ?? dflt;
            }
            int port = int.Parse(Setting("port", "SQLSTANDIN_PORT", "1433"));
            string database = Setting("database", "SQLSTANDIN_DATABASE", "BUDGET");
            string dir = Setting("dir", "SQLSTANDIN_DIR", null) ?? FindDir();
            var server = new Server(dir, database, Path.Combine(Path.GetTempPath(), "sqlserver-standin-" + port + ".db"));
            try { server.Load(); }
            catch (SqlError e) { Console.Error.WriteLine("load failed: " + e.Procedure + " line " + e.Line + ": " + e.Message); return 1; }
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port + ", database " + database);
            while (true)
            {
                TcpClient c = listener.AcceptTcpClient();
                c.NoDelay = true;
                new Thread(() => new TdsConnection(c, server).Run()) { IsBackground = true }.Start();
            }
        }

        static string FindDir()
        {
            for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "seed.sql"))) return d.FullName;
            return Directory.GetCurrentDirectory();
        }
    }

    /// <summary>What all sessions share: the database file, the routines, the logins.</summary>
    public sealed class Server
    {
        public const string ServerName = "STANDIN";
        public readonly string Dir, Database, DbPath;
        public readonly Dictionary<string, Routine> Routines = new Dictionary<string, Routine>(StringComparer.OrdinalIgnoreCase);
        /// <summary>Insert triggers of procs/*.sql by table.</summary>
        public readonly Dictionary<string, Routine> Triggers = new Dictionary<string, Routine>(StringComparer.OrdinalIgnoreCase);

        public Server(string dir, string database, string dbPath)
        {
            Dir = dir; Database = database; DbPath = dbPath;
        }

        public void Load()
        {
            SqliteConnection.ClearAllPools();
            foreach (var f in new[] { DbPath, DbPath + "-wal", DbPath + "-shm" }) if (File.Exists(f)) File.Delete(f);
            using (var s = new Session(this, "dbo", Database))
            {
                s.RunScript(File.ReadAllText(Path.Combine(Dir, "seed.sql")), "seed.sql");
                var procs = Directory.GetFiles(Path.Combine(Dir, "procs"), "*.sql");
                Array.Sort(procs, StringComparer.Ordinal);
                foreach (var f in procs) s.RunScript(File.ReadAllText(f), Path.GetFileName(f));
            }
        }

        /// <summary>Checks a login as SQL Server does: 18456 for an unknown user or a wrong password, 4060 for an unknown database.</summary>
        public SqlError CheckLogin(string user, string password, ref string database)
        {
            using (var s = new Session(this, "dbo", Database))
            {
                object pw = s.Scalar("SELECT password FROM sys_logins WHERE name = ? COLLATE CI", user);
                if (pw == null || (string)pw != password)
                    return new SqlError(18456, 14, 1, "Login failed for user '" + user + "'.");
            }
            if (string.IsNullOrEmpty(database)) database = Database;
            if (!string.Equals(database, Database, StringComparison.OrdinalIgnoreCase))
                return new SqlError(4060, 11, 1, "Cannot open database \"" + database + "\" requested by the login. The login failed.");
            database = Database;
            return null;
        }
    }
}
