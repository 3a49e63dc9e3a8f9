// Stand-in for SQL Server (see Program.cs): the TDS packets, tokens and data types that
// System.Data.SqlClient sends and reads, as the public MS-TDS specification describes them.
using System.Buffers.Binary;
using System.Text;

namespace SqlServerStandIn;

/// <summary>A column as TDS describes it in COLMETADATA.</summary>
class TdsColumn
{
    public string Name;
    public byte Type;
    public int MaxLength;
    public byte Precision, Scale;
    public bool Nullable = true;
}

static class Tds
{
    public const byte SqlBatch = 1, Login = 16, Rpc = 3, Response = 4, Attention = 6, BulkLoad = 7, PreLogin = 18;
    public const byte IntN = 0x26, BitN = 0x68, FltN = 0x6D, DateTimeN = 0x6F, DecimalN = 0x6A, NumericN = 0x6C,
        BigChar = 0xAF, BigVarChar = 0xA7, NVarChar = 0xE7, NChar = 0xEF, BigBinary = 0xAD, BigVarBinary = 0xA5;
    public const ushort DoneMore = 0x1, DoneError = 0x2, DoneCount = 0x10, DoneAttention = 0x20;
    const int PacketSize = 4096;

    // SQL_Latin1_General_CP1_CI_AS: LCID 0x0409 with its flags, sort ID 52 (code page 1252)
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    public static readonly Encoding Ansi;

    static Tds()
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        Ansi = Encoding.GetEncoding(1252);
    }

    /// <summary>Reads one whole message (every packet up to end of message): its type, status and payload.</summary>
    public static (byte type, byte status, byte[] payload) ReadMessage(Stream s)
    {
        var payload = new MemoryStream();
        byte[] header = new byte[8];
        byte type = 0, status = 0;
        bool first = true;
        while (true)
        {
            if (!ReadFull(s, header, 8)) return (0, 0, null);
            if (first) { type = header[0]; status = header[1]; first = false; }
            int len = BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(2)) - 8;
            byte[] body = new byte[len];
            if (!ReadFull(s, body, len)) return (0, 0, null);
            payload.Write(body);
            if ((header[1] & 1) != 0) return (type, status, payload.ToArray());
        }
    }

    static bool ReadFull(Stream s, byte[] buf, int len)
    {
        int read = 0;
        while (read < len)
        {
            int n = s.Read(buf, read, len - read);
            if (n == 0) return false;
            read += n;
        }
        return true;
    }

    /// <summary>Sends a message, split into packets of at most PacketSize bytes.</summary>
    public static void SendMessage(Stream s, byte type, byte[] payload)
    {
        int pos = 0;
        byte packetId = 1;
        do
        {
            int len = Math.Min(PacketSize - 8, payload.Length - pos);
            byte[] packet = new byte[len + 8];
            packet[0] = type;
            packet[1] = (byte)(pos + len >= payload.Length ? 1 : 0);
            BinaryPrimitives.WriteUInt16BigEndian(packet.AsSpan(2), (ushort)packet.Length);
            packet[6] = packetId++;
            Array.Copy(payload, pos, packet, 8, len);
            s.Write(packet);
            pos += len;
        } while (pos < payload.Length);
        s.Flush();
    }
}

/// <summary>Writes TDS tokens into a response message.</summary>
class TokenWriter
{
    readonly MemoryStream _ms = new();
    readonly BinaryWriter _w;

    public TokenWriter() { _w = new BinaryWriter(_ms, Encoding.Unicode); }
    long _lastDone = -1;

    public byte[] ToArray() => _ms.ToArray();

    /// <summary>Clears DONE_MORE on the last DONE, which ends the response.</summary>
    public void Finish()
    {
        if (_lastDone < 0) return;
        _w.Flush();
        _ms.GetBuffer()[_lastDone + 1] &= unchecked((byte)~Tds.DoneMore);
    }

    /// <summary>
    /// In this stub, null is written as an empty string, and a string longer than 255 characters
    /// wraps its length byte.
    /// </summary>
    void BVarChar(string s) { s ??= ""; _w.Write((byte)s.Length); _w.Write(Encoding.Unicode.GetBytes(s)); }
    void UsVarChar(string s) { s ??= ""; _w.Write((ushort)s.Length); _w.Write(Encoding.Unicode.GetBytes(s)); }

    /// <summary>An ENVCHANGE of the database (type 1), the packet size (4), the collation (7) or the reset acknowledgement (18).</summary>
    public void EnvChange(byte type, string newValue, string oldValue)
    {
        var t = new TokenWriter();
        t._w.Write(type);
        t.BVarChar(newValue);
        t.BVarChar(oldValue);
        Token(0xE3, t.ToArray());
    }

    public void EnvChange(byte type, byte[] newValue)
    {
        var t = new TokenWriter();
        t._w.Write(type);
        t._w.Write((byte)newValue.Length);
        t._w.Write(newValue);
        t._w.Write((byte)0);
        Token(0xE3, t.ToArray());
    }

    void Token(byte token, byte[] body)
    {
        _w.Write(token);
        _w.Write((ushort)body.Length);
        _w.Write(body);
    }

    /// <summary>
    /// In this stub, the TDS version is always 7.4 whatever the login asked for, whereas SQL Server
    /// answers with the version it agreed on.
    /// </summary>
    public void LoginAck(string progName, byte major, byte minor, ushort build)
    {
        var t = new TokenWriter();
        t._w.Write((byte)1);
        t._w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });    // TDS 7.4, high byte first
        t.BVarChar(progName);
        t._w.Write(new byte[] { major, minor, (byte)(build >> 8), (byte)build });
        Token(0xAD, t.ToArray());
    }

    /// <summary>
    /// In this stub, the state and line number are always 1 and the procedure name is empty. SQL
    /// Server reports the real ones.
    /// </summary>
    public void Error(int number, byte severity, string message, string server)
    {
        var t = new TokenWriter();
        t._w.Write(number);
        t._w.Write((byte)1);
        t._w.Write(severity);
        t.UsVarChar(message);
        t.BVarChar(server);
        t.BVarChar("");
        t._w.Write(1);
        Token(0xAA, t.ToArray());
    }

    /// <summary>A DONE; SqlClient counts the rows of one that is not a select's (curCmd 0xC1) as rows affected.</summary>
    public void Done(ushort status, long rowCount, ushort curCmd = 0)
    {
        _lastDone = _ms.Position;
        _w.Write((byte)0xFD);
        _w.Write(status);
        _w.Write(curCmd);
        _w.Write(rowCount);
    }

    public void ColMetadata(IList<TdsColumn> columns)
    {
        _w.Write((byte)0x81);
        _w.Write((ushort)columns.Count);
        foreach (var c in columns)
        {
            _w.Write(0);                                          // user type
            _w.Write((ushort)((c.Nullable ? 1 : 0) | 0x0004));     // nullable, read/write
            _w.Write(c.Type);
            switch (c.Type)
            {
                case Tds.IntN: case Tds.FltN: case Tds.BitN: case Tds.DateTimeN:
                    _w.Write((byte)c.MaxLength);
                    break;
                case Tds.DecimalN:
                    // In this stub, decimal is always 17 bytes. SQL Server sizes it by precision:
                    // 5, 9, 13 or 17.
                    _w.Write((byte)17);
                    _w.Write(c.Precision);
                    _w.Write(c.Scale);
                    break;
                case Tds.BigBinary:
                    _w.Write((ushort)c.MaxLength);
                    break;
                default:
                    _w.Write((ushort)c.MaxLength);
                    // Every character column gets the same fixed collation here, where SQL Server
                    // sends each column's own collation.
                    _w.Write(Tds.Collation);
                    break;
            }
            BVarChar(c.Name);
        }
    }

    public void Row(IList<TdsColumn> columns, object[] values)
    {
        _w.Write((byte)0xD1);
        for (int i = 0; i < columns.Count; i++)
        {
            var c = columns[i];
            object v = values[i];
            if (v == null || v is DBNull)
            {
                if (c.Type is Tds.IntN or Tds.FltN or Tds.BitN or Tds.DateTimeN or Tds.DecimalN) _w.Write((byte)0);
                else _w.Write((ushort)0xFFFF);
                continue;
            }
            switch (c.Type)
            {
                case Tds.IntN:
                    _w.Write((byte)c.MaxLength);
                    long l = Convert.ToInt64(v);
                    if (c.MaxLength == 1) _w.Write((byte)l);
                    else if (c.MaxLength == 2) _w.Write((short)l);
                    else if (c.MaxLength == 4) _w.Write((int)l);
                    else _w.Write(l);
                    break;
                case Tds.BitN:
                    _w.Write((byte)1);
                    _w.Write((byte)(Convert.ToBoolean(v) ? 1 : 0));
                    break;
                case Tds.FltN:
                    _w.Write((byte)8);
                    _w.Write(Convert.ToDouble(v));
                    break;
                case Tds.DateTimeN:
                    var dt = Convert.ToDateTime(v);
                    _w.Write((byte)8);
                    _w.Write((int)(dt.Date - new DateTime(1900, 1, 1)).TotalDays);
                    _w.Write((uint)Math.Round(dt.TimeOfDay.TotalMilliseconds * 0.3));
                    break;
                case Tds.DecimalN:
                    decimal d = Math.Round(Convert.ToDecimal(v), c.Scale);
                    _w.Write((byte)17);
                    _w.Write((byte)(d < 0 ? 0 : 1));
                    int[] bits = decimal.GetBits(decimal.Truncate(Math.Abs(d) * Pow10(c.Scale)));
                    _w.Write(bits[0]); _w.Write(bits[1]); _w.Write(bits[2]); _w.Write(0);
                    break;
                case Tds.BigBinary:
                    var bytes = (byte[])v;
                    _w.Write((ushort)bytes.Length);
                    _w.Write(bytes);
                    break;
                case Tds.BigChar: case Tds.BigVarChar:
                    var ansi = Tds.Ansi.GetBytes(Convert.ToString(v));
                    _w.Write((ushort)ansi.Length);
                    _w.Write(ansi);
                    break;
                default:
                    var text = Encoding.Unicode.GetBytes(Convert.ToString(v));
                    _w.Write((ushort)text.Length);
                    _w.Write(text);
                    break;
            }
        }
    }

    public static decimal Pow10(int n)
    {
        decimal p = 1;
        for (int i = 0; i < n; i++) p *= 10;
        return p;
    }
}

/// <summary>Reads the fields of a client message.</summary>
class MessageReader
{
    readonly BinaryReader _r;
    public MessageReader(byte[] payload) { _r = new BinaryReader(new MemoryStream(payload)); }
    public bool AtEnd => _r.BaseStream.Position >= _r.BaseStream.Length;
    public int Remaining => (int)(_r.BaseStream.Length - _r.BaseStream.Position);
    public long Position { get => _r.BaseStream.Position; set => _r.BaseStream.Position = value; }
    public byte Byte() => _r.ReadByte();
    public ushort UShort() => _r.ReadUInt16();
    public int Int() => _r.ReadInt32();
    public string Unicode(int chars) => Encoding.Unicode.GetString(_r.ReadBytes(chars * 2));
    public string BVarChar() => Unicode(_r.ReadByte());
    public string UsVarChar() => Unicode(_r.ReadUInt16());

    /// <summary>Skips ALL_HEADERS, which starts every SQL batch and RPC of TDS 7.2 and later.</summary>
    public void SkipAllHeaders() { Position += _r.ReadInt32(); }

    /// <summary>Reads a TYPE_INFO.</summary>
    public TdsColumn TypeInfo()
    {
        var c = new TdsColumn { Type = _r.ReadByte() };
        switch (c.Type)
        {
            case Tds.IntN: case Tds.FltN: case Tds.BitN: case Tds.DateTimeN:
                c.MaxLength = _r.ReadByte();
                break;
            case Tds.DecimalN: case Tds.NumericN:
                c.MaxLength = _r.ReadByte();
                c.Precision = _r.ReadByte();
                c.Scale = _r.ReadByte();
                break;
            case Tds.BigBinary: case Tds.BigVarBinary:
                c.MaxLength = _r.ReadUInt16();
                break;
            case Tds.BigChar: case Tds.BigVarChar: case Tds.NVarChar: case Tds.NChar:
                c.MaxLength = _r.ReadUInt16();
                _r.ReadBytes(5);
                break;
            default:
                // Types outside this list throw here, unlike SQL Server, which accepts them.
                throw new NotSupportedException($"TDS type 0x{c.Type:X2} is not supported");
        }
        return c;
    }

    /// <summary>Reads a value of the column's type: null, long, double, bool, DateTime, decimal, byte[] or string.</summary>
    public object Value(TdsColumn c)
    {
        switch (c.Type)
        {
            case Tds.IntN:
                int len = _r.ReadByte();
                return len switch { 0 => null, 1 => (long)_r.ReadByte(), 2 => (long)_r.ReadInt16(), 4 => (long)_r.ReadInt32(), _ => _r.ReadInt64() };
            case Tds.BitN:
                return _r.ReadByte() == 0 ? null : _r.ReadByte() != 0;
            case Tds.FltN:
                len = _r.ReadByte();
                return len switch { 0 => null, 4 => (double)_r.ReadSingle(), _ => _r.ReadDouble() };
            case Tds.DateTimeN:
                len = _r.ReadByte();
                if (len == 0) return null;
                if (len == 4) return new DateTime(1900, 1, 1).AddDays(_r.ReadUInt16()).AddMinutes(_r.ReadUInt16());
                return new DateTime(1900, 1, 1).AddDays(_r.ReadInt32()).AddMilliseconds(Math.Round(_r.ReadUInt32() / 0.3));
            case Tds.DecimalN: case Tds.NumericN:
                len = _r.ReadByte();
                if (len == 0) return null;
                bool positive = _r.ReadByte() == 1;
                byte[] mag = _r.ReadBytes(len - 1);
                decimal d = 0;
                for (int i = mag.Length - 1; i >= 0; i--) d = d * 256 + mag[i];
                d /= TokenWriter.Pow10(c.Scale);
                return positive ? d : -d;
            default:
                byte[] data = c.MaxLength == 0xFFFF ? Plp() : Bytes();
                if (data == null) return null;
                return c.Type switch
                {
                    Tds.BigBinary or Tds.BigVarBinary => data,
                    Tds.BigChar or Tds.BigVarChar => Tds.Ansi.GetString(data),
                    _ => Encoding.Unicode.GetString(data),
                };
        }
    }

    byte[] Bytes()
    {
        ushort len = _r.ReadUInt16();
        return len == 0xFFFF ? null : _r.ReadBytes(len);
    }

    /// <summary>A partially length-prefixed value, as (MAX) types are sent: a total length, then chunks up to a zero length.</summary>
    byte[] Plp()
    {
        if (_r.ReadUInt64() == ulong.MaxValue) return null;
        var ms = new MemoryStream();
        int chunk;
        while ((chunk = _r.ReadInt32()) != 0) ms.Write(_r.ReadBytes(chunk));
        return ms.ToArray();
    }
}
