// Stands in for Microsoft SQL Server: the TDS 7.4 side (PRELOGIN, LOGIN7, SQL batches, RPC, tokens).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>Builds the tokens of one reply and sends them as TDS packets.</summary>
    public sealed class TokenWriter
    {
        readonly MemoryStream ms = new MemoryStream();
        public readonly BinaryWriter W;
        public TokenWriter() { W = new BinaryWriter(ms, Encoding.Unicode); }

        public void BVarChar(string s) { s ??= ""; W.Write((byte)s.Length); W.Write(Encoding.Unicode.GetBytes(s)); }
        public void UsVarChar(string s) { s ??= ""; W.Write((ushort)s.Length); W.Write(Encoding.Unicode.GetBytes(s)); }

        public void ColMetadata(IList<Column> cols)
        {
            W.Write((byte)0x81); W.Write((ushort)cols.Count);
            foreach (var c in cols)
            {
                // Every column is flagged nullable, whatever its definition; SQL Server sets that
                // flag from the column itself.
                W.Write(0u); W.Write((ushort)0x0009);
                c.Type.WriteTypeInfo(W);
                BVarChar(c.Name);
            }
        }

        public void Row(IList<Column> cols, object[] row)
        {
            W.Write((byte)0xD1);
            for (int i = 0; i < cols.Count; i++) cols[i].Type.WriteValue(W, row[i]);
        }

        public const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttn = 0x20;

        public void Done(byte token, ushort status, long count, ushort curCmd = 0xC1)
        {
            W.Write(token); W.Write(status); W.Write(curCmd); W.Write(count);
        }

        public void Error(SqlError e, bool info = false)
        {
            var b = new TokenWriter();
            b.W.Write(e.Number); b.W.Write((byte)e.State); b.W.Write((byte)e.Class);
            b.UsVarChar(e.Message); b.BVarChar(Server.ServerName); b.BVarChar(e.Procedure); b.W.Write(e.Line);
            Token((byte)(info ? 0xAB : 0xAA), b);
        }

        public void EnvChange(byte type, string newValue, string oldValue)
        {
            var b = new TokenWriter();
            b.W.Write(type); b.BVarChar(newValue); b.BVarChar(oldValue);
            Token(0xE3, b);
        }

        /// <summary>A token with a two-byte length: ERROR/INFO, ENVCHANGE, LOGINACK.</summary>
        public void Token(byte type, TokenWriter body)
        {
            byte[] b = body.Bytes();
            W.Write(type); W.Write((ushort)b.Length); W.Write(b);
        }

        public void ReturnStatus(int value) { W.Write((byte)0x79); W.Write(value); }

        public void ReturnValue(int ordinal, string name, SqlType type, object value)
        {
            W.Write((byte)0xAC); W.Write((ushort)ordinal); BVarChar(name); W.Write((byte)0x01);
            W.Write(0u); W.Write((ushort)0x0009);
            type.WriteTypeInfo(W); type.WriteValue(W, type.Store(value));
        }

        public byte[] Bytes() { W.Flush(); return ms.ToArray(); }
    }

    /// <summary>One client connection: reads requests, answers them.</summary>
    public sealed class TdsConnection
    {
        readonly TcpClient client;
        readonly NetworkStream stream;
        readonly Server server;
        Session session;
        int packetSize = 4096;
        byte packetId;

        public TdsConnection(TcpClient client, Server server)
        {
            this.client = client; this.server = server; stream = client.GetStream();
        }

        public void Run()
        {
            try
            {
                while (true)
                {
                    byte[] payload = ReadMessage(out byte type, out byte status);
                    if (payload == null) break;
                    if ((status & 0x18) != 0 && session != null) session.Reset();
                    switch (type)
                    {
                        // The PRELOGIN request's options are never read. The reply always says
                        // encryption is not supported and MARS is off, while SQL Server answers
                        // from the client's options and can negotiate TLS.
                        case 0x12: PreLogin(); break;
                        case 0x10: if (!Login(payload)) return; break;
                        case 0x01: Batch(payload); break;
                        case 0x03: Rpc(payload); break;
                        // Messages are only read between requests, so an attention is seen only
                        // after the request it targets has been answered; SQL Server cancels the
                        // running request.
                        case 0x06:
                            { var w = new TokenWriter(); w.Done(0xFD, TokenWriter.DoneAttn, 0); Send(w); break; }
                        default:
                            { var w = new TokenWriter(); w.Error(new SqlError(40000, 16, 1, "Unsupported TDS request type " + type)); w.Done(0xFD, TokenWriter.DoneError, 0); Send(w); break; }
                    }
                }
            }
            catch (IOException) { }
            catch (Exception ex) { Console.Error.WriteLine("connection: " + ex); }
            finally
            {
                session?.Dispose();
                client.Close();
            }
        }

        byte[] ReadMessage(out byte type, out byte firstStatus)
        {
            type = 0; firstStatus = 0;
            var ms = new MemoryStream();
            bool first = true;
            while (true)
            {
                byte[] h = ReadExact(8);
                if (h == null) return null;
                if (first) { type = h[0]; firstStatus = h[1]; first = false; }
                int len = h[2] << 8 | h[3];
                byte[] body = ReadExact(len - 8);
                if (body == null) return null;
                ms.Write(body);
                if ((h[1] & 0x01) != 0) return ms.ToArray();
            }
        }

        byte[] ReadExact(int n)
        {
            byte[] b = new byte[n];
            int got = 0;
            while (got < n)
            {
                int r = stream.Read(b, got, n - got);
                if (r <= 0) return null;
                got += r;
            }
            return b;
        }

        void Send(TokenWriter w) => Send(w.Bytes());

        void Send(byte[] data, byte type = 0x04)
        {
            int max = packetSize - 8, pos = 0;
            do
            {
                int n = Math.Min(max, data.Length - pos);
                bool last = pos + n >= data.Length;
                byte[] p = new byte[n + 8];
                p[0] = type; p[1] = (byte)(last ? 1 : 0);
                p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8);
                // The SPID in every packet header is fixed at 51, as @@spid is in the translator;
                // SQL Server gives each session its own.
                p[4] = 0; p[5] = 51; p[6] = ++packetId; p[7] = 0;
                Buffer.BlockCopy(data, pos, p, 8, n);
                stream.Write(p, 0, p.Length);
                pos += n;
            } while (pos < data.Length);
            stream.Flush();
        }

        void PreLogin()
        {
            // VERSION 15.0.2000, ENCRYPTION = ENCRYPT_NOT_SUP, INSTOPT, THREADID, MARS off
            var opts = new List<(byte token, byte[] data)>
            {
                (0, new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }),
                (1, new byte[] { 0x02 }),
                (2, new byte[] { 0 }),
                (3, new byte[0]),
                (4, new byte[] { 0 }),
            };
            var ms = new MemoryStream();
            int offset = opts.Count * 5 + 1;
            foreach (var o in opts)
            {
                ms.WriteByte(o.token);
                ms.WriteByte((byte)(offset >> 8)); ms.WriteByte((byte)offset);
                ms.WriteByte((byte)(o.data.Length >> 8)); ms.WriteByte((byte)o.data.Length);
                offset += o.data.Length;
            }
            ms.WriteByte(0xFF);
            foreach (var o in opts) ms.Write(o.data);
            Send(ms.ToArray());
        }

        static string LoginString(byte[] p, int at, bool password = false)
        {
            int off = BitConverter.ToUInt16(p, at), len = BitConverter.ToUInt16(p, at + 2) * 2;
            byte[] b = new byte[len];
            Buffer.BlockCopy(p, off, b, 0, len);
            if (password)
                for (int i = 0; i < b.Length; i++) { int x = b[i] ^ 0xA5; b[i] = (byte)((x << 4 | x >> 4) & 0xFF); }
            return Encoding.Unicode.GetString(b);
        }

        bool Login(byte[] p)
        {
            int requested = BitConverter.ToInt32(p, 8);
            string user = LoginString(p, 40), password = LoginString(p, 44, true), database = LoginString(p, 68);
            var w = new TokenWriter();
            SqlError error = server.CheckLogin(user, password, ref database);
            if (error != null)
            {
                w.Error(error);
                if (error.Number != 18456) w.Error(new SqlError(18456, 14, 1, "Login failed for user '" + user + "'."));
                w.Done(0xFD, TokenWriter.DoneError, 0);
                Send(w);
                return false;
            }
            session = new Session(server, user, database);
            w.EnvChange(1, database, "master");
            var coll = new TokenWriter();
            coll.W.Write((byte)7); coll.W.Write((byte)5); coll.W.Write(SqlType.Collation); coll.W.Write((byte)0);
            w.Token(0xE3, coll);
            w.EnvChange(2, "us_english", "");
            var ack = new TokenWriter();
            // LOGINACK always reports TDS 7.4 and version 15.0.2000, whatever the client asked
            // for, while SQL Server answers with a TDS version the client supports.
            ack.W.Write((byte)1); ack.W.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            ack.BVarChar("Microsoft SQL Server"); ack.W.Write(new byte[] { 15, 0, 0x07, 0xD0 });
            w.Token(0xAD, ack);
            if (requested >= 512 && requested <= 32767) packetSize = requested;
            w.EnvChange(4, packetSize.ToString(), "4096");
            w.Done(0xFD, 0, 0);
            Send(w);
            return true;
        }

        static int SkipHeaders(byte[] p) => p.Length >= 4 ? BitConverter.ToInt32(p, 0) : 0;

        void Batch(byte[] p)
        {
            int start = SkipHeaders(p);
            string sql = Encoding.Unicode.GetString(p, start, p.Length - start);
            var w = new TokenWriter();
            session.RunBatch(sql, w);
            Send(w);
        }

        void Rpc(byte[] p)
        {
            var r = new BinaryReader(new MemoryStream(p), Encoding.Unicode);
            r.BaseStream.Position = SkipHeaders(p);
            var w = new TokenWriter();
            string name;
            int nameLen = r.ReadUInt16();
            if (nameLen == 0xFFFF)
            {
                int id = r.ReadUInt16();
                // Procedure id 10 is the only one known by number. SQL Server also runs the other
                // well-known ids, such as sp_prepare and sp_execute.
                name = id == 10 ? "sp_executesql" : "#" + id;
            }
            else name = Encoding.Unicode.GetString(r.ReadBytes(nameLen * 2));
            r.ReadUInt16();
            var pars = new List<RpcParam>();
            try
            {
                while (r.BaseStream.Position < p.Length)
                {
                    int n = r.ReadByte();
                    // A batch flag ends the reading of parameters, and any further RPC in the same
                    // request is dropped; SQL Server runs each RPC of the request in turn.
                    if (n == 0x80 || n == 0xFF) break;
                    var prm = new RpcParam { Name = Encoding.Unicode.GetString(r.ReadBytes(n * 2)) };
                    byte status = r.ReadByte();
                    prm.Output = (status & 0x01) != 0;
                    prm.Type = SqlType.ReadTypeInfo(r, out byte tds, out int size);
                    prm.Value = prm.Type.ReadValue(r, tds, size);
                    pars.Add(prm);
                }
            }
            catch (SqlError e)
            {
                w.Error(e); w.Done(0xFE, TokenWriter.DoneError, 0); Send(w); return;
            }
            session.RunRpc(name, pars, w);
            Send(w);
        }
    }

    public sealed class RpcParam
    {
        public string Name;
        public SqlType Type;
        public object Value;
        public bool Output;
    }
}
