// The tokens of the SQL Server stand-in's replies, and the parameter values it reads (TDS 7.4).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Text;

namespace SqlServer
{
    public enum Kind { Int, BigInt, Bit, Float, Real, Decimal, DateTime, NVarChar, Binary }

    public sealed class Tds
    {
        public const ushort DoneFinal = 0x00, DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10;
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS
        static readonly DateTime Epoch = new DateTime(1900, 1, 1);
        readonly MemoryStream buffer = new MemoryStream();
        readonly BinaryWriter output;

        public Tds() => output = new BinaryWriter(buffer, Encoding.Unicode);

        public byte[] ToArray() => buffer.ToArray();

        public void Prelogin()
        {
            // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS, terminator; then their data.
            byte[] options = { 0x00, 0, 26, 0, 6, 0x01, 0, 32, 0, 1, 0x02, 0, 33, 0, 1, 0x03, 0, 34, 0, 4, 0x04, 0, 38, 0, 1, 0xFF };
            output.Write(options);
            output.Write(new byte[] { 16, 0, 0, 0, 0, 0, 0x02, 0, 0, 0, 0, 0, 0 });
        }

        public void Login(string catalog)
        {
            EnvChange(1, BVarChar(catalog), BVarChar("master"));
            EnvChange(7, new byte[] { 5 }.Concat(Collation).ToArray(), new byte[] { 0 });
            EnvChange(4, BVarChar("4096"), BVarChar("4096"));
            var name = BVarChar("Microsoft SQL Server");
            output.Write((byte)0xAD);
            output.Write((ushort)(1 + 4 + name.Length + 4));
            output.Write((byte)1);
            output.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            output.Write(name);
            output.Write(new byte[] { 16, 0, 0, 0 });
            Done(DoneFinal, 0, -1);
        }

        void EnvChange(byte type, byte[] value, byte[] old)
        {
            output.Write((byte)0xE3);
            output.Write((ushort)(1 + value.Length + old.Length));
            output.Write(type);
            output.Write(value);
            output.Write(old);
        }

        static byte[] BVarChar(string text) => new[] { (byte)text.Length }.Concat(Encoding.Unicode.GetBytes(text)).ToArray();

        /// <summary>DONE (0xFD), DONEPROC (0xFE) or DONEINPROC (0xFF); a count of -1 is none.</summary>
        public void Done(ushort status, ushort command, long count, byte token = 0xFD, bool attention = false)
        {
            output.Write(token);
            output.Write((ushort)(status | (count >= 0 ? DoneCount : 0) | (attention ? 0x20 : 0)));
            output.Write(command);
            output.Write(Math.Max(count, 0));
        }

        public void ReturnStatus()
        {
            output.Write((byte)0x79);
            output.Write(0);
        }

        public void Error(int number, string message)
        {
            var text = Encoding.Unicode.GetBytes(message);
            var server = BVarChar("TellaVik");
            output.Write((byte)0xAA);
            output.Write((ushort)(4 + 1 + 1 + 2 + text.Length + server.Length + 1 + 4));
            output.Write(number);
            output.Write((byte)1);
            // Every error goes out with class 16 and state 1 whatever its kind, while SQL Server
            // varies both.
            output.Write((byte)16);
            output.Write((ushort)message.Length);
            output.Write(text);
            output.Write(server);
            output.Write((byte)0);
            output.Write(1);
        }

        public void Columns((string Name, Kind Kind, byte Scale, bool Long)[] columns)
        {
            output.Write((byte)0x81);
            output.Write((ushort)columns.Length);
            foreach (var column in columns)
            {
                output.Write(0);
                output.Write((ushort)0x0001);
                switch (column.Kind)
                {
                    // smallint and tinyint columns also go out as 4-byte int, so SqlClient returns
                    // Int32 where SQL Server would give Int16 or Byte.
                    case Kind.Int: output.Write(new byte[] { 0x26, 4 }); break;
                    case Kind.BigInt: output.Write(new byte[] { 0x26, 8 }); break;
                    case Kind.Bit: output.Write(new byte[] { 0x68, 1 }); break;
                    case Kind.Float: output.Write(new byte[] { 0x6D, 8 }); break;
                    case Kind.Real: output.Write(new byte[] { 0x6D, 4 }); break;
                    // date, smalldatetime and datetime2 columns also go out as datetime, with its
                    // 1/300-second time, where SQL Server sends each as its own type.
                    case Kind.DateTime: output.Write(new byte[] { 0x6F, 8 }); break;
                    // Precision is always sent as 38, whatever the declared one. Money columns
                    // come out as decimal rather than as SQL Server's money type.
                    case Kind.Decimal: output.Write(new byte[] { 0x6C, 17, 38, column.Scale }); break;
                    case Kind.NVarChar:
                        output.Write((byte)0xE7);
                        // varchar columns also go out as nvarchar, and the declared length is not
                        // sent: it is 8000 bytes, or max when a value exceeds 4000 characters.
                        output.Write((ushort)(column.Long ? 0xFFFF : 8000));
                        output.Write(Collation);
                        break;
                    case Kind.Binary:
                        output.Write((byte)0xA5);
                        output.Write((ushort)0xFFFF);
                        break;
                }
                output.Write(BVarChar(column.Name));
            }
        }

        public void Row((string Name, Kind Kind, byte Scale, bool Long)[] columns, object[] values)
        {
            output.Write((byte)0xD1);
            for (int i = 0; i < columns.Length; i++)
            {
                var value = values[i];
                var column = columns[i];
                if (value == null)
                {
                    if (column.Kind == Kind.Binary || column.Kind == Kind.NVarChar && column.Long)
                        output.Write(ulong.MaxValue);
                    else if (column.Kind == Kind.NVarChar)
                        output.Write((ushort)0xFFFF);
                    else
                        output.Write((byte)0);
                    continue;
                }
                switch (column.Kind)
                {
                    case Kind.Int: output.Write((byte)4); output.Write((int)value); break;
                    case Kind.BigInt: output.Write((byte)8); output.Write((long)value); break;
                    case Kind.Bit: output.Write((byte)1); output.Write((bool)value); break;
                    case Kind.Float: output.Write((byte)8); output.Write((double)value); break;
                    case Kind.Real: output.Write((byte)4); output.Write((float)value); break;
                    case Kind.DateTime:
                        var date = (DateTime)value;
                        output.Write((byte)8);
                        output.Write((date.Date - Epoch).Days);
                        output.Write((uint)Math.Round(date.TimeOfDay.TotalMilliseconds * 0.3));
                        break;
                    case Kind.Decimal:
                        var number = (decimal)value;
                        var digits = new BigInteger(decimal.Round(Math.Abs(number) * (decimal)Math.Pow(10, column.Scale)));
                        var bytes = new byte[16];
                        digits.ToByteArray().CopyTo(bytes, 0);
                        output.Write((byte)17);
                        output.Write((byte)(number < 0 ? 0 : 1));
                        output.Write(bytes);
                        break;
                    case Kind.NVarChar when !column.Long:
                        var text = Encoding.Unicode.GetBytes((string)value);
                        output.Write((ushort)text.Length);
                        output.Write(text);
                        break;
                    default:
                        var data = value as byte[] ?? Encoding.Unicode.GetBytes((string)value);
                        output.Write((ulong)data.Length);
                        if (data.Length > 0)
                        {
                            output.Write(data.Length);
                            output.Write(data);
                        }
                        output.Write(0);
                        break;
                }
            }
        }

        /// <summary>A parameter's TYPE_INFO and value, as SqlClient sends them in an RPC.</summary>
        public static object ReadValue(BinaryReader input)
        {
            var type = input.ReadByte();
            switch (type)
            {
                case 0x26: case 0x68: case 0x6D: case 0x6F:
                    input.ReadByte();
                    var length = input.ReadByte();
                    if (length == 0)
                        return null;
                    return type switch
                    {
                        0x68 => input.ReadByte() != 0,
                        0x6D => length == 4 ? input.ReadSingle() : input.ReadDouble(),
                        0x6F => length == 4 ? Epoch.AddDays(input.ReadUInt16()).AddMinutes(input.ReadUInt16())
                            : Epoch.AddDays(input.ReadInt32()).AddMilliseconds(Math.Round(input.ReadUInt32() / 0.3)),
                        _ => length switch { 1 => input.ReadByte(), 2 => input.ReadInt16(), 4 => input.ReadInt32(), _ => (object)input.ReadInt64() },
                    };
                case 0x6A: case 0x6C:
                    input.ReadBytes(2);
                    var scale = input.ReadByte();
                    var size = input.ReadByte();
                    if (size == 0)
                        return null;
                    var positive = input.ReadByte() == 1;
                    var magnitude = new BigInteger(input.ReadBytes(size - 1).Concat(new byte[] { 0 }).ToArray());
                    var result = (decimal)magnitude / (decimal)BigInteger.Pow(10, scale);
                    return positive ? result : -result;
                case 0xE7: case 0xA7: case 0xA5: case 0xAD:
                    var max = input.ReadUInt16();
                    if (type != 0xA5 && type != 0xAD)
                        input.ReadBytes(5);
                    var bytes = max == 0xFFFF ? Plp(input) : Short(input);
                    return bytes == null || type == 0xA5 || type == 0xAD ? bytes
                        : (type == 0xE7 ? Encoding.Unicode : Encoding.Latin1).GetString(bytes);
                case 0x63: case 0x23: case 0x22:
                    input.ReadInt32();
                    if (type != 0x22)
                        input.ReadBytes(5);
                    var count = input.ReadInt32();
                    if (count == -1)
                        return null;
                    var data = input.ReadBytes(count);
                    return type == 0x22 ? data : (type == 0x63 ? Encoding.Unicode : Encoding.Latin1).GetString(data);
                default:
                    // Any parameter type not listed above is refused with this exception, where
                    // SQL Server accepts every parameter type SqlClient sends.
                    throw new NotSupportedException($"parameter type 0x{type:X2}");
            }
        }

        static byte[] Short(BinaryReader input)
        {
            var length = input.ReadUInt16();
            return length == 0xFFFF ? null : input.ReadBytes(length);
        }

        static byte[] Plp(BinaryReader input)
        {
            if (input.ReadUInt64() == ulong.MaxValue)
                return null;
            var data = new MemoryStream();
            for (int chunk; (chunk = input.ReadInt32()) > 0;)
                data.Write(input.ReadBytes(chunk));
            return data.ToArray();
        }
    }
}
