// Stands in for Microsoft SQL Server: T-SQL data types, value conversions and their TDS encodings.
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>A T-SQL type: base name plus length (-1 = max), precision and scale.</summary>
    public sealed class SqlType
    {
        public string Name;
        public int Length, Precision, Scale;
        public static readonly Encoding Cp1251;
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        static SqlType()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            Cp1251 = Encoding.GetEncoding(1251);
        }

        public SqlType(string name, int length = 0, int precision = 0, int scale = 0)
        {
            Name = name; Length = length; Precision = precision; Scale = scale;
        }

        public static SqlType Int => new SqlType("int");
        public static SqlType NVarChar(int n) => new SqlType("nvarchar", n);
        public static SqlType VarChar(int n) => new SqlType("varchar", n);

        /// <summary>Parses a declaration such as "varchar(100)", "decimal(17, 2)", "nvarchar(max)", "INTEGER".</summary>
        public static SqlType Parse(string decl)
        {
            if (string.IsNullOrWhiteSpace(decl)) return null;
            string d = decl.Trim().ToLowerInvariant().Replace("[", "").Replace("]", "");
            if (d.StartsWith("dbo.")) d = d.Substring(4);
            string name = d, args = null;
            int p = d.IndexOf('(');
            if (p >= 0) { name = d.Substring(0, p).Trim(); args = d.Substring(p + 1, d.LastIndexOf(')') - p - 1); }
            name = name.Split(' ')[0];
            var t = new SqlType(name);
            string[] a = args == null ? new string[0] : args.Split(',');
            switch (name)
            {
                case "integer": t.Name = "int"; break;
                case "int": case "bigint": case "smallint": case "tinyint": case "bit": case "money": case "smallmoney":
                case "float": case "real": case "datetime": case "smalldatetime": case "date": case "xml":
                    break;
                // text, ntext and image become varchar(max), nvarchar(max) and varbinary(max) in
                // this stub, while SQL Server keeps them as their own deprecated types.
                case "text": t.Name = "varchar"; t.Length = -1; break;
                case "ntext": t.Name = "nvarchar"; t.Length = -1; break;
                case "image": t.Name = "varbinary"; t.Length = -1; break;
                case "sysname": t.Name = "nvarchar"; t.Length = 128; break;
                // uniqueidentifier becomes nvarchar(36) here, whereas SQL Server has a distinct
                // 16-byte uniqueidentifier type.
                case "uniqueidentifier": t.Name = "nvarchar"; t.Length = 36; break;
                case "decimal": case "numeric":
                    t.Precision = a.Length > 0 ? int.Parse(a[0].Trim()) : 18;
                    t.Scale = a.Length > 1 ? int.Parse(a[1].Trim()) : 0;
                    break;
                case "varchar": case "nvarchar": case "char": case "nchar": case "varbinary": case "binary":
                    t.Length = a.Length == 0 ? 1 : a[0].Trim() == "max" ? -1 : int.Parse(a[0].Trim());
                    // A length above 8000 becomes max here, and an nvarchar length above 4000 is
                    // kept as given, while SQL Server rejects such declarations with an error.
                    if (t.Length > 8000) t.Length = -1;
                    break;
                // Types not listed above, such as datetime2 or time, give null in this stub,
                // though SQL Server supports them.
                default: return null;
            }
            return t;
        }

        public bool IsString => Name == "varchar" || Name == "nvarchar" || Name == "char" || Name == "nchar";
        public bool IsUnicode => Name == "nvarchar" || Name == "nchar";
        public bool IsDate => Name == "datetime" || Name == "smalldatetime" || Name == "date";
        public bool IsExact => Name == "decimal" || Name == "numeric" || Name == "money" || Name == "smallmoney";

        public override string ToString()
        {
            if (Name == "decimal" || Name == "numeric") return Name + "(" + Precision + "," + Scale + ")";
            if (IsString || Name == "varbinary" || Name == "binary") return Name + "(" + (Length < 0 ? "max" : Length.ToString()) + ")";
            return Name;
        }

        /// <summary>Rank used for the result type of arithmetic (T-SQL data type precedence).</summary>
        public int Precedence
        {
            get
            {
                switch (Name)
                {
                    case "datetime": case "smalldatetime": case "date": return 10;
                    case "float": case "real": return 9;
                    case "decimal": case "numeric": return 8;
                    case "money": case "smallmoney": return 7;
                    case "bigint": return 6;
                    case "int": return 5;
                    case "smallint": return 4;
                    case "tinyint": return 3;
                    case "bit": return 2;
                    default: return 0;
                }
            }
        }

        // ---------- conversions to the values SQLite keeps (long, double, string, byte[], null) ----------

        public static string FormatDate(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss.fff", Inv);

        public static bool TryParseDate(object v, out DateTime d)
        {
            d = default;
            if (v is DateTime dt) { d = dt; return true; }
            if (v is long l && l > 100000) v = l.ToString(Inv);   // 'yyyymmdd' kept as a number by SQLite's affinity
            else if (v is long || v is double) { d = new DateTime(1900, 1, 1).AddDays(Convert.ToDouble(v)); return true; }
            string s = Convert.ToString(v, Inv)?.Trim();
            if (string.IsNullOrEmpty(s)) return false;
            string[] formats = { "yyyyMMdd", "yyyy-MM-dd HH:mm:ss.fff", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss",
                "yyyy-MM-ddTHH:mm:ss.fff", "dd.MM.yyyy", "dd.MM.yyyy HH:mm:ss", "yyyyMMdd HH:mm:ss", "MM/dd/yyyy", "yyyy.MM.dd" };
            return DateTime.TryParseExact(s, formats, Inv, DateTimeStyles.None, out d)
                || DateTime.TryParse(s, Inv, DateTimeStyles.None, out d);
        }

        static double ToDouble(object v)
        {
            if (v is long l) return l;
            if (v is double d) return d;
            if (v is decimal m) return (double)m;
            if (v is bool b) return b ? 1 : 0;
            string s = Convert.ToString(v, Inv).Trim();
            if (s == "") return 0;
            if (double.TryParse(s, NumberStyles.Float, Inv, out double r)) return r;
            throw new SqlError(8114, 16, 1, "Error converting data type varchar to numeric.");
        }

        /// <summary>Converts a value to this type, as SQLite keeps it.</summary>
        public object Store(object v, int style = 0, SqlType from = null)
        {
            if (v == null || v is DBNull) return null;
            if (v is byte[] bytes && IsString) v = IsUnicode ? Encoding.Unicode.GetString(bytes) : Cp1251.GetString(bytes);
            switch (Name)
            {
                // Values are not range-checked here, so 300 stored into tinyint stays 300, where
                // SQL Server raises an arithmetic overflow error.
                case "int": case "bigint": case "smallint": case "tinyint":
                    if (v is long) return v;
                    if (v is string s0)
                    {
                        s0 = s0.Trim();
                        if (s0 == "") return 0L;
                        if (long.TryParse(s0, NumberStyles.Integer, Inv, out long li)) return li;
                        throw new SqlError(245, 16, 1, "Conversion failed when converting the varchar value '" + s0 + "' to data type " + Name + ".");
                    }
                    return (long)Math.Truncate(ToDouble(v));
                case "bit":
                    if (v is string sb && (sb.Trim().Equals("true", StringComparison.OrdinalIgnoreCase) || sb.Trim().Equals("false", StringComparison.OrdinalIgnoreCase)))
                        return sb.Trim().Equals("true", StringComparison.OrdinalIgnoreCase) ? 1L : 0L;
                    return ToDouble(v) != 0 ? 1L : 0L;
                case "decimal": case "numeric": case "money": case "smallmoney":
                    {
                        double d = ToDouble(v);
                        int sc = Name.EndsWith("money") ? 4 : Scale;
                        // Exact types are kept as a double rounded to at most 15 places, and
                        // precision is never checked, whereas SQL Server keeps up to 38 exact
                        // digits and raises an overflow when a value needs more digits than the
                        // declared precision.
                        d = Math.Round(d, Math.Min(sc, 15), MidpointRounding.AwayFromZero);
                        return d;
                    }
                case "float": case "real": return ToDouble(v);
                case "datetime": case "smalldatetime": case "date":
                    {
                        if (!TryParseDate(v, out DateTime d))
                            throw new SqlError(241, 16, 1, "Conversion failed when converting date and/or time from character string.");
                        return FormatDate(Name == "date" ? d.Date : d);
                    }
                case "varbinary": case "binary":
                    if (v is byte[]) return v;
                    return (from != null && from.IsUnicode ? Encoding.Unicode : Cp1251).GetBytes(Convert.ToString(v, Inv));
                case "xml": return Convert.ToString(v, Inv);
                default:
                    {
                        string s;
                        if (from != null && from.IsDate && TryParseDate(v, out DateTime dt)) s = FormatDateStyle(dt, style);
                        else if (v is double dd) s = FormatFloat(dd, from);
                        else s = Convert.ToString(v, Inv);
                        if (Length > 0 && s.Length > Length)
                            s = (v is long || v is double) ? "*" : s.Substring(0, Length);
                        if ((Name == "char" || Name == "nchar") && Length > 0 && s.Length < Length) s = s.PadRight(Length);
                        return s;
                    }
            }
        }

        static string FormatFloat(double d, SqlType from)
        {
            if (from != null && from.IsExact)
                return d.ToString("F" + (from.Name.EndsWith("money") ? 2 : from.Scale), Inv);
            // Floats become text in .NET's default form, while SQL Server's default style gives at
            // most six significant digits, so 1234567.0 reads 1.23457e+006 there.
            return d.ToString(Inv);
        }

        static string FormatDateStyle(DateTime d, int style)
        {
            switch (style)
            {
                case 101: return d.ToString("MM/dd/yyyy", Inv);
                case 103: return d.ToString("dd/MM/yyyy", Inv);
                case 104: return d.ToString("dd.MM.yyyy", Inv);
                case 108: return d.ToString("HH:mm:ss", Inv);
                case 112: return d.ToString("yyyyMMdd", Inv);
                case 120: return d.ToString("yyyy-MM-dd HH:mm:ss", Inv);
                case 121: return d.ToString("yyyy-MM-dd HH:mm:ss.fff", Inv);
                case 126: return d.ToString("yyyy-MM-ddTHH:mm:ss.fff", Inv);
                // Styles not listed, such as 23, fall back to this format, whereas SQL Server
                // implements them; its default style also pads a one-digit day and hour with a
                // space.
                default: return d.ToString("MMM d yyyy h:mmtt", Inv);
            }
        }

        // ---------- TDS encoding ----------

        internal static readonly byte[] Collation = { 0x19, 0x04, 0xD0, 0x00, 0x00 };   // LCID 1049, case-insensitive, code page 1251

        public bool IsPlp => (IsString || Name == "varbinary" || Name == "binary") && (Length < 0 || Length > (IsUnicode ? 4000 : 8000)) || Name == "xml";

        int DecimalBytes => Precision <= 9 ? 5 : Precision <= 19 ? 9 : Precision <= 28 ? 13 : 17;

        public void WriteTypeInfo(BinaryWriter w)
        {
            switch (Name)
            {
                case "int": w.Write((byte)0x26); w.Write((byte)4); break;
                case "bigint": w.Write((byte)0x26); w.Write((byte)8); break;
                case "smallint": w.Write((byte)0x26); w.Write((byte)2); break;
                case "tinyint": w.Write((byte)0x26); w.Write((byte)1); break;
                case "bit": w.Write((byte)0x68); w.Write((byte)1); break;
                case "decimal": case "numeric":
                    w.Write((byte)(Name == "decimal" ? 0x6A : 0x6C)); w.Write((byte)DecimalBytes); w.Write((byte)Precision); w.Write((byte)Scale); break;
                // smallmoney is announced as 8-byte money here, while SQL Server sends smallmoney
                // in 4 bytes.
                case "money": case "smallmoney": w.Write((byte)0x6E); w.Write((byte)8); break;
                // real is announced and written as an 8-byte float, where SQL Server sends real in
                // 4 bytes.
                case "float": case "real": w.Write((byte)0x6D); w.Write((byte)8); break;
                // date and smalldatetime go out as 8-byte datetime here, while SQL Server sends
                // date as its own 3-byte type and smalldatetime in 4 bytes.
                case "datetime": case "smalldatetime": case "date": w.Write((byte)0x6F); w.Write((byte)8); break;
                case "xml": w.Write((byte)0xF1); w.Write((byte)0); break;
                case "varbinary": case "binary":
                    w.Write((byte)0xA5); w.Write((ushort)(IsPlp ? 0xFFFF : Math.Max(Length, 1))); break;
                default:
                    if (IsUnicode) { w.Write((byte)0xE7); w.Write((ushort)(IsPlp ? 0xFFFF : Math.Max(Length, 1) * 2)); }
                    else { w.Write((byte)0xA7); w.Write((ushort)(IsPlp ? 0xFFFF : Math.Max(Length, 1))); }
                    // Every string column carries this one fixed collation, whereas SQL Server
                    // sends the collation of the column.
                    w.Write(Collation);
                    break;
            }
        }

        /// <summary>Writes a value already converted to this type (Store) in this type's TDS row format.</summary>
        public void WriteValue(BinaryWriter w, object v)
        {
            switch (Name)
            {
                case "int": case "bigint": case "smallint": case "tinyint":
                    {
                        if (v == null) { w.Write((byte)0); return; }
                        long l = (long)v;
                        if (Name == "int") { w.Write((byte)4); w.Write((int)l); }
                        else if (Name == "bigint") { w.Write((byte)8); w.Write(l); }
                        else if (Name == "smallint") { w.Write((byte)2); w.Write((short)l); }
                        else { w.Write((byte)1); w.Write((byte)l); }
                        return;
                    }
                case "bit":
                    if (v == null) { w.Write((byte)0); return; }
                    w.Write((byte)1); w.Write((byte)((long)v != 0 ? 1 : 0)); return;
                case "decimal": case "numeric":
                    {
                        if (v == null) { w.Write((byte)0); return; }
                        decimal m = Math.Round((decimal)(double)v, Scale, MidpointRounding.AwayFromZero);
                        w.Write((byte)DecimalBytes); w.Write((byte)(m < 0 ? 0 : 1));
                        decimal scaled = Math.Truncate(Math.Abs(m) * Pow10(Scale));
                        int[] bits = decimal.GetBits(scaled);
                        int words = (DecimalBytes - 1) / 4;
                        for (int i = 0; i < words; i++) w.Write(i < 3 ? bits[i] : 0);
                        return;
                    }
                case "money": case "smallmoney":
                    {
                        if (v == null) { w.Write((byte)0); return; }
                        long m = (long)Math.Round((decimal)(double)v * 10000m);
                        w.Write((byte)8); w.Write((int)(m >> 32)); w.Write((uint)m);
                        return;
                    }
                case "float": case "real":
                    if (v == null) { w.Write((byte)0); return; }
                    w.Write((byte)8); w.Write((double)v); return;
                case "datetime": case "smalldatetime": case "date":
                    {
                        if (v == null) { w.Write((byte)0); return; }
                        TryParseDate(v, out DateTime d);
                        w.Write((byte)8);
                        w.Write((int)(d.Date - new DateTime(1900, 1, 1)).TotalDays);
                        w.Write((uint)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3));
                        return;
                    }
                default:
                    {
                        byte[] data = v == null ? null
                            : v is byte[] b ? b
                            : (IsUnicode || Name == "xml") ? Encoding.Unicode.GetBytes((string)v) : Cp1251.GetBytes((string)v);
                        if (IsPlp)
                        {
                            if (data == null) { w.Write(ulong.MaxValue); return; }
                            w.Write((ulong)data.Length);
                            if (data.Length > 0) { w.Write((uint)data.Length); w.Write(data); }
                            w.Write((uint)0);
                        }
                        else
                        {
                            if (data == null) { w.Write((ushort)0xFFFF); return; }
                            w.Write((ushort)data.Length); w.Write(data);
                        }
                        return;
                    }
            }
        }

        static decimal Pow10(int n) { decimal r = 1; for (int i = 0; i < n; i++) r *= 10; return r; }

        /// <summary>Reads TYPE_INFO of an RPC parameter.</summary>
        public static SqlType ReadTypeInfo(BinaryReader r, out byte tdsType, out int size)
        {
            tdsType = r.ReadByte(); size = 0;
            switch (tdsType)
            {
                case 0x26: size = r.ReadByte(); return new SqlType(size == 8 ? "bigint" : size == 2 ? "smallint" : size == 1 ? "tinyint" : "int");
                case 0x38: size = 4; return new SqlType("int");
                case 0x7F: size = 8; return new SqlType("bigint");
                case 0x68: size = r.ReadByte(); return new SqlType("bit");
                case 0x32: size = 1; return new SqlType("bit");
                case 0x6A: case 0x6C: { size = r.ReadByte(); int p = r.ReadByte(), s = r.ReadByte(); return new SqlType("decimal", 0, p, s); }
                case 0x6E: size = r.ReadByte(); return new SqlType("money");
                case 0x6D: size = r.ReadByte(); return new SqlType("float");
                case 0x6F: size = r.ReadByte(); return new SqlType("datetime");
                case 0x28: return new SqlType("date");
                case 0x2A: size = r.ReadByte(); return new SqlType("datetime");
                case 0x24: size = r.ReadByte(); return new SqlType("nvarchar", 36);
                case 0xA7: case 0xAF: { size = r.ReadUInt16(); r.ReadBytes(5); return new SqlType("varchar", size == 0xFFFF ? -1 : size); }
                case 0xE7: case 0xEF: { size = r.ReadUInt16(); r.ReadBytes(5); return new SqlType("nvarchar", size == 0xFFFF ? -1 : size / 2); }
                case 0xA5: case 0xAD: { size = r.ReadUInt16(); return new SqlType("varbinary", size == 0xFFFF ? -1 : size); }
                // Typed xml, bound to a schema collection, is refused in this stub, though SQL
                // Server accepts it as a parameter.
                case 0xF1: { if (r.ReadByte() != 0) throw new SqlError(8000, 16, 1, "Typed xml parameters are not supported."); size = 0xFFFF; return new SqlType("xml"); }
                default: throw new SqlError(8000, 16, 1, "Unsupported parameter type 0x" + tdsType.ToString("X2") + ".");
            }
        }

        /// <summary>Reads an RPC parameter value in the format TYPE_INFO announced; returns what SQLite keeps.</summary>
        public object ReadValue(BinaryReader r, byte tdsType, int size)
        {
            switch (tdsType)
            {
                case 0x38: return (long)r.ReadInt32();
                case 0x7F: return r.ReadInt64();
                case 0x32: return (long)r.ReadByte();
                case 0x28:
                    {
                        int n = r.ReadByte(); if (n == 0) return null;
                        byte[] b = r.ReadBytes(3);
                        return FormatDate(new DateTime(1, 1, 1).AddDays(b[0] | b[1] << 8 | b[2] << 16));
                    }
                case 0x2A:
                    {
                        int n = r.ReadByte(); if (n == 0) return null;
                        byte[] b = r.ReadBytes(n);
                        int tl = n - 3; ulong t = 0;
                        for (int i = 0; i < tl; i++) t |= (ulong)b[i] << (8 * i);
                        int days = b[tl] | b[tl + 1] << 8 | b[tl + 2] << 16;
                        double secs = t / Math.Pow(10, size);
                        return FormatDate(new DateTime(1, 1, 1).AddDays(days).AddSeconds(secs));
                    }
            }
            if (size == 0xFFFF && tdsType != 0x26)
            {
                ulong total = r.ReadUInt64();
                if (total == ulong.MaxValue) return null;
                var ms = new MemoryStream();
                for (uint len = r.ReadUInt32(); len != 0; len = r.ReadUInt32()) ms.Write(r.ReadBytes((int)len));
                return FromBytes(ms.ToArray());
            }
            if (tdsType >= 0xA0)
            {
                int n = r.ReadUInt16();
                if (n == 0xFFFF) return null;
                return FromBytes(r.ReadBytes(n));
            }
            int length = r.ReadByte();
            if (length == 0) return null;
            byte[] d = r.ReadBytes(length);
            switch (Name)
            {
                case "int": case "bigint": case "smallint": case "tinyint":
                    return length == 8 ? BitConverter.ToInt64(d, 0) : length == 4 ? BitConverter.ToInt32(d, 0) : length == 2 ? BitConverter.ToInt16(d, 0) : (long)d[0];
                case "bit": return (long)(d[0] != 0 ? 1 : 0);
                case "float": return length == 8 ? BitConverter.ToDouble(d, 0) : BitConverter.ToSingle(d, 0);
                case "money":
                    {
                        long m = length == 8 ? ((long)BitConverter.ToInt32(d, 0) << 32) | BitConverter.ToUInt32(d, 4) : BitConverter.ToInt32(d, 0);
                        return m / 10000.0;
                    }
                case "datetime":
                    {
                        if (length == 4) return FormatDate(new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(d, 0)).AddMinutes(BitConverter.ToUInt16(d, 2)));
                        return FormatDate(new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(d, 0)).AddMilliseconds(BitConverter.ToUInt32(d, 4) / 0.3));
                    }
                case "decimal":
                    {
                        var bits = new int[4];
                        for (int i = 0; i < 3 && 1 + i * 4 < length; i++) bits[i] = BitConverter.ToInt32(d, 1 + i * 4);
                        decimal m = new decimal(bits[0], bits[1], bits[2], d[0] == 0, (byte)Scale);
                        return (double)m;
                    }
                case "nvarchar": return Encoding.Unicode.GetString(d).TrimEnd('\0');
                default: return d;
            }

            object FromBytes(byte[] b)
            {
                if (IsUnicode || Name == "xml") return Encoding.Unicode.GetString(b);
                if (IsString) return Cp1251.GetString(b);
                return b;
            }
        }
    }

    /// <summary>An error as SQL Server reports it (ERROR token).</summary>
    public sealed class SqlError : Exception
    {
        public int Number, Class, State, Line;
        public string Procedure = "";
        public SqlError(int number, int cls, int state, string message) : base(message)
        {
            Number = number; Class = cls; State = state;
        }
    }
}
