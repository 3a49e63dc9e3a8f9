// Stand-in for SQL Server. SQL Server can't be had on these machines, so this small TDS server
// listens on 127.0.0.1 and hands the work to PostgreSQL through Npgsql: one SQL Server database is
// one PostgreSQL database ("master" is PostgreSQL's "postgres"), and the SQL login and password
// are PostgreSQL's. A database's collation is the comment on its PostgreSQL database. It answers
// only what the project's code sends through System.Data.SqlClient, translating those statements
// to PostgreSQL; it is no general T-SQL engine.
// Usage: dotnet SqlServer.dll <port> [<PostgreSQL port>]
using System.Collections;
using System.Data;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

namespace SqlServerStandIn;

static class Program
{
    static void Main(string[] args)
    {
        int port = int.Parse(args[0]);
        int pgPort = args.Length > 1 ? int.Parse(args[1]) : 5432;
        // Only the loopback address is listened on, unlike SQL Server, which listens on the
        // interfaces its configuration names.
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}");
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(() => new Session(client, pgPort).Run()) { IsBackground = true }.Start();
        }
    }
}

class Session
{
    const string ServerName = "127.0.0.1";
    const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline;
    const string DatabaseNameSql = "case datname when 'postgres' then 'master' else datname end";

    readonly TcpClient _client;
    readonly int _pgPort;
    NpgsqlConnection _pg;
    string _user, _password, _loginDatabase, _database, _bulkTable;

    public Session(TcpClient client, int pgPort)
    {
        _client = client;
        _pgPort = pgPort;
    }

    public void Run()
    {
        using (_client)
        {
            Stream s = _client.GetStream();
            try
            {
                while (true)
                {
                    var (type, status, payload) = Tds.ReadMessage(s);
                    if (payload == null) return;
                    if (type == Tds.PreLogin)
                    {
                        Tds.SendMessage(s, Tds.Response, PreLoginResponse());
                        continue;
                    }
                    var w = new TokenWriter();
                    bool loggedIn = true;
                    try
                    {
                        // A pooled connection that is reused asks for a reset, which takes it back to its login database.
                        if ((status & 0x08) != 0 && type != Tds.Login)
                        {
                            // SQL Server's reset also clears session state such as temporary
                            // tables and SET options; here only the database is put back.
                            if (_database != _loginDatabase) OpenDatabase(_loginDatabase);
                            w.EnvChange(18, "", "");
                        }
                        switch (type)
                        {
                            case Tds.Login: loggedIn = Login(new MessageReader(payload), w); break;
                            case Tds.SqlBatch: Batch(new MessageReader(payload), w); break;
                            case Tds.Rpc: Rpc(new MessageReader(payload), w); break;
                            case Tds.BulkLoad: BulkLoad(new MessageReader(payload), w); break;
                            // SQL Server stops the running request on an attention, but here each
                            // request has already run to its end, so only the acknowledging DONE
                            // is sent.
                            case Tds.Attention: w.Done(Tds.DoneAttention, 0); break;
                            default: throw new NotSupportedException($"TDS message type {type} is not supported");
                        }
                    }
                    catch (Exception ex)
                    {
                        Error(w, ex);
                    }
                    w.Finish();
                    Tds.SendMessage(s, Tds.Response, w.ToArray());
                    if (!loggedIn) return;
                }
            }
            catch (IOException)
            {
            }
            finally
            {
                _pg?.Dispose();
            }
        }
    }

    static void Error(TokenWriter w, Exception ex)
    {
        int number = 50000;
        string message = ex.Message;
        if (ex is PostgresException pg)
        {
            message = pg.MessageText;
            // Only these four PostgreSQL states get SQL Server's numbers: missing table 208,
            // missing column 207, duplicate key 2627 and existing object 2714. Every other error
            // goes out as 50000, where SQL Server would send its own number.
            number = pg.SqlState switch { "42P01" => 208, "42703" => 207, "23505" => 2627, "42P07" => 2714, _ => 50000 };
        }
        w.Error(number, 16, message, ServerName);
        w.Done(Tds.DoneError, 0);
    }

    /// <summary>VERSION, ENCRYPTION (not supported), INSTOPT, THREADID and MARS (off).</summary>
    static byte[] PreLoginResponse()
    {
        // Encryption is answered as not supported, so no TLS is ever set up, unlike SQL Server,
        // which can encrypt the connection.
        byte[][] options = { new byte[] { 11, 0, 0, 0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[4], new byte[] { 0 } };
        var ms = new MemoryStream();
        int offset = options.Length * 5 + 1;
        for (int i = 0; i < options.Length; i++)
        {
            ms.Write(new byte[] { (byte)i, (byte)(offset >> 8), (byte)offset, 0, (byte)options[i].Length });
            offset += options[i].Length;
        }
        ms.WriteByte(0xFF);
        foreach (var o in options) ms.Write(o);
        return ms.ToArray();
    }

    bool Login(MessageReader r, TokenWriter w)
    {
        string Field(int at)
        {
            r.Position = at;
            int offset = r.UShort(), chars = r.UShort();
            r.Position = offset;
            return r.Unicode(chars);
        }
        _user = Field(40);
        // The password is sent with each byte's nibbles swapped and XORed with 0xA5.
        _password = new string(Field(44).Select(c => (char)Unscramble(c)).ToArray());
        _loginDatabase = Field(68);
        if (_loginDatabase == "") _loginDatabase = "master";
        try
        {
            OpenDatabase(_loginDatabase);
        }
        catch (PostgresException ex) when (ex.SqlState == "3D000")
        {
            w.Error(4060, 11, $"Cannot open database \"{_loginDatabase}\" requested by the login. The login failed.", ServerName);
            w.Done(Tds.DoneError, 0);
            return false;
        }
        catch (Exception)
        {
            w.Error(18456, 14, $"Login failed for user '{_user}'.", ServerName);
            w.Done(Tds.DoneError, 0);
            return false;
        }
        w.EnvChange(1, _database, "master");
        w.EnvChange(7, Tds.Collation);
        // The packet size is always reported as 4096, whatever the login asked for, while SQL
        // Server takes the size the client requests.
        w.EnvChange(4, "4096", "4096");
        w.LoginAck("SQL Server stand-in", 11, 0, 0);
        w.Done(0, 0);
        return true;
    }

    static int Unscramble(char c)
    {
        int lo = (c & 0xFF) ^ 0xA5, hi = (c >> 8) ^ 0xA5;
        return (((hi << 4) | (hi >> 4)) & 0xFF) << 8 | (((lo << 4) | (lo >> 4)) & 0xFF);
    }

    void OpenDatabase(string database)
    {
        var csb = new NpgsqlConnectionStringBuilder
        {
            Host = "127.0.0.1", Port = _pgPort, Username = _user, Password = _password,
            Database = database.Equals("master", StringComparison.OrdinalIgnoreCase) ? "postgres" : database,
        };
        var pg = new NpgsqlConnection(csb.ConnectionString);
        pg.Open();
        _pg?.Dispose();
        _pg = pg;
        _database = database;
    }

    void Batch(MessageReader r, TokenWriter w)
    {
        r.SkipAllHeaders();
        Execute(r.Unicode(r.Remaining / 2), new List<NpgsqlParameter>(), w);
    }

    /// <summary>SqlClient sends every command with parameters as sp_executesql: the statement, the parameter declarations, then the parameters.</summary>
    void Rpc(MessageReader r, TokenWriter w)
    {
        r.SkipAllHeaders();
        ushort nameLength = r.UShort();
        string proc = nameLength == 0xFFFF ? (r.UShort() == 10 ? "sp_executesql" : "") : r.Unicode(nameLength);
        if (!proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            throw new NotSupportedException($"Could not find stored procedure '{proc}'.");
        r.UShort();     // option flags
        var values = new List<(string name, TdsColumn type, object value)>();
        while (!r.AtEnd)
        {
            string name = r.BVarChar();
            r.Byte();   // status flags
            var type = r.TypeInfo();
            values.Add((name, type, r.Value(type)));
        }
        // SQL Server compares strings without their trailing blanks, so a padded char value read back still matches its column.
        var parameters = values.Skip(2).Select(v => new NpgsqlParameter(v.name.TrimStart('@'), PgType(v.type)) { Value = (v.value is string s ? s.TrimEnd(' ') : v.value) ?? DBNull.Value }).ToList();
        Execute((string)values[0].value, parameters, w);
    }

    static NpgsqlDbType PgType(TdsColumn c) => c.Type switch
    {
        Tds.IntN => c.MaxLength <= 2 ? NpgsqlDbType.Smallint : c.MaxLength == 4 ? NpgsqlDbType.Integer : NpgsqlDbType.Bigint,
        Tds.FltN => NpgsqlDbType.Double,
        Tds.BitN => NpgsqlDbType.Boolean,
        Tds.DateTimeN => NpgsqlDbType.Timestamp,
        Tds.DecimalN or Tds.NumericN => NpgsqlDbType.Numeric,
        Tds.BigBinary or Tds.BigVarBinary => NpgsqlDbType.Bytea,
        _ => NpgsqlDbType.Text,
    };

    void Execute(string sql, List<NpgsqlParameter> parameters, TokenWriter w)
    {
        sql = sql.Trim();
        Match m;
        if ((m = Regex.Match(sql, @"^use\s+\[?([^\]]+?)\]?;?$", Options)).Success)
        {
            string old = _database;
            try
            {
                OpenDatabase(m.Groups[1].Value);
            }
            catch (PostgresException ex) when (ex.SqlState == "3D000")
            {
                // The text is that of SQL Server's error 911, but Error sends it as 50000 because
                // it is no PostgresException.
                throw new Exception($"Database '{m.Groups[1].Value}' does not exist. Make sure that the name is entered correctly.");
            }
            w.EnvChange(1, _database, old);
            w.Done(0, 0);
            return;
        }
        // SqlBulkCopy: the target's columns, then "insert bulk", then the rows in a bulk load message.
        if ((m = Regex.Match(sql, @"^select @@trancount; SET FMTONLY ON (select .*) SET FMTONLY OFF exec \.\.sp_tablecollations_\d+ N'\.(.*)'$", Options)).Success)
        {
            Query("select 0", parameters, w, CommandBehavior.Default);
            Query(Translate(m.Groups[1].Value), parameters, w, CommandBehavior.SchemaOnly);
            parameters.Add(new NpgsqlParameter("table", Regex.Replace(m.Groups[2].Value, @"^\[(.*)\]$", "$1")));
            Query("select ordinal_position::int as colid, column_name::text as name, null::text as tds_collation, " +
                "case when data_type in ('character', 'character varying', 'text') then shobj_description((select oid from pg_database where datname = current_database()), 'pg_database') end as collation_name " +
                "from information_schema.columns where table_schema = 'public' and table_name = @table order by ordinal_position", parameters, w, CommandBehavior.Default);
            return;
        }
        if ((m = Regex.Match(sql, @"^insert bulk (\[[^\]]+\]|\S+)", Options)).Success)
        {
            _bulkTable = Translate(m.Groups[1].Value);
            w.Done(0, 0);
            return;
        }
        // GetSchema("Databases") from version 10 on: master..sysdatabases is always there, so the ELSE branch runs.
        if ((m = Regex.Match(sql, @"^IF OBJECT_ID\('master\.\.sysdatabases'\) IS NULL .* ELSE EXEC sp_executesql N'((?:[^']|'')*)'", Options)).Success)
            sql = m.Groups[1].Value.Replace("''", "'");
        Query(Translate(sql), parameters, w, CommandBehavior.Default);
    }

    /// <summary>Turns the T-SQL that the project sends into PostgreSQL's.</summary>
    public static string Translate(string sql)
    {
        sql = Regex.Replace(sql, @"\[([^\]]*)\]", "\"$1\"");
        sql = Regex.Replace(sql, @"\bN'", "'");
        sql = Regex.Replace(sql, @"^\s*select\s+top\s+(\d+)\s+(.*?);?\s*$", "select $2 limit $1", Options);
        sql = Regex.Replace(sql, @"\bcount\(\*\)", "count(*)::int", Options);
        sql = Regex.Replace(sql, @"\bbinary\((\d+)\)", m => $"bit({8 * int.Parse(m.Groups[1].Value)})", Options);
        // The catalogue views show only this database's own tables, as on SQL Server.
        sql = Regex.Replace(sql, @"\bINFORMATION_SCHEMA\.(\w+)", m => $"(select * from information_schema.{m.Groups[1].Value.ToLower()} where table_schema = 'public') {m.Groups[1].Value}", Options);
        sql = Regex.Replace(sql, @"\bmaster\.\.sysdatabases\b", $"(select {DatabaseNameSql} as name, oid::int as dbid, null::timestamp as crdate from pg_database where not datistemplate) sysdatabases", Options);
        sql = Regex.Replace(sql, @"\bsys\.databases\b", $"(select {DatabaseNameSql} as name, shobj_description(oid, 'pg_database') as collation_name from pg_database where not datistemplate) databases", Options);
        return sql;
    }

    void Query(string sql, List<NpgsqlParameter> parameters, TokenWriter w, CommandBehavior behavior)
    {
        using var cmd = new NpgsqlCommand(sql, _pg);
        foreach (var p in parameters) cmd.Parameters.Add(p.Clone());
        using var rdr = cmd.ExecuteReader(behavior);
        bool results = false;
        do
        {
            if (rdr.FieldCount == 0) continue;
            results = true;
            var columns = rdr.GetColumnSchema().Select(Column).ToList();
            w.ColMetadata(columns);
            long rows = 0;
            object[] values = new object[columns.Count];
            while (rdr.Read())
            {
                for (int i = 0; i < columns.Count; i++)
                    values[i] = rdr.IsDBNull(i) ? null : rdr.GetValue(i) is BitArray bits ? BitsToBytes(bits) : rdr.GetValue(i);
                w.Row(columns, values);
                rows++;
            }
            w.Done(Tds.DoneCount | Tds.DoneMore, rows, 0xC1);
        } while (rdr.NextResult());
        rdr.Close();
        if (!results)
            w.Done((ushort)((rdr.RecordsAffected >= 0 ? Tds.DoneCount : 0) | Tds.DoneMore), Math.Max(rdr.RecordsAffected, 0));
    }

    /// <summary>The column as SQL Server would describe it: char(n), binary(n), decimal(p,s), smallint, int, bigint, float, else nvarchar.</summary>
    static TdsColumn Column(Npgsql.Schema.NpgsqlDbColumn c)
    {
        var col = new TdsColumn { Name = c.ColumnName, Nullable = c.AllowDBNull != false };
        switch (c.NpgsqlDbType)
        {
            case NpgsqlDbType.Char: col.Type = Tds.BigChar; col.MaxLength = c.ColumnSize ?? 1; break;
            case NpgsqlDbType.Bit: col.Type = Tds.BigBinary; col.MaxLength = (c.ColumnSize ?? 8) / 8; break;
            case NpgsqlDbType.Numeric:
                col.Type = Tds.DecimalN;
                col.Precision = (byte)(c.NumericPrecision ?? 38);
                col.Scale = (byte)(c.NumericPrecision == null ? 10 : c.NumericScale ?? 0);
                break;
            case NpgsqlDbType.Smallint: col.Type = Tds.IntN; col.MaxLength = 2; break;
            case NpgsqlDbType.Integer: col.Type = Tds.IntN; col.MaxLength = 4; break;
            case NpgsqlDbType.Bigint: col.Type = Tds.IntN; col.MaxLength = 8; break;
            case NpgsqlDbType.Double: case NpgsqlDbType.Real: col.Type = Tds.FltN; col.MaxLength = 8; break;
            case NpgsqlDbType.Boolean: col.Type = Tds.BitN; col.MaxLength = 1; break;
            case NpgsqlDbType.Timestamp: case NpgsqlDbType.TimestampTz: col.Type = Tds.DateTimeN; col.MaxLength = 8; break;
            // Any other PostgreSQL type, such as date or uuid, is described as nvarchar, where SQL
            // Server would send the column's own type.
            default: col.Type = Tds.NVarChar; col.MaxLength = 8000; break;
        }
        return col;
    }

    static byte[] BitsToBytes(BitArray bits)
    {
        byte[] bytes = new byte[bits.Length / 8];
        for (int i = 0; i < bits.Length; i++)
            if (bits[i]) bytes[i / 8] |= (byte)(0x80 >> (i % 8));
        return bytes;
    }

    /// <summary>The rows of an "insert bulk": COLMETADATA, then ROW tokens, then DONE; copied into the table with COPY.</summary>
    void BulkLoad(MessageReader r, TokenWriter w)
    {
        if (r.Byte() != 0x81) throw new NotSupportedException("bulk load without column metadata");
        var columns = new List<TdsColumn>();
        for (int n = r.UShort(); n > 0; n--)
        {
            r.Int();        // user type
            r.UShort();     // flags
            var c = r.TypeInfo();
            c.Name = r.BVarChar();
            columns.Add(c);
        }
        long rows = 0;
        using (var copy = _pg.BeginTextImport($"COPY {_bulkTable} ({string.Join(", ", columns.Select(c => "\"" + c.Name + "\""))}) FROM STDIN"))
        {
            while (!r.AtEnd && r.Byte() == 0xD1)
            {
                copy.Write(string.Join("\t", columns.Select(c => CopyText(r.Value(c)))) + "\n");
                rows++;
            }
        }
        w.Done(Tds.DoneCount, rows);
    }

    static string CopyText(object v) => v switch
    {
        null => "\\N",
        byte[] bytes => string.Concat(bytes.Select(b => Convert.ToString(b, 2).PadLeft(8, '0'))),
        bool b => b ? "t" : "f",
        DateTime dt => dt.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture),
        IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
        _ => v.ToString().Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"),
    };
}
