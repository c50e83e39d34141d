/*
 * Stores a byte array as a 16-bit unsigned element count followed by the raw bytes, so one field
 * holds at most 65535 elements; it also compares arrays by content and converts them to and from
 * comma-separated text.
 */
namespace Obravel.ByteParser.DataTypes
{
    using System;
    using System.IO;
    using Obravel.ByteParser;

    public class ByteArrayDataType : CustomBaseDataTypeByRef<byte[]>
    {
        protected override DataType TypeValue { get { return DataType.ByteArray; } }
        protected override byte[] DefaultObject { get { return new byte[0]; } }

        protected override byte[] ReadData(BinaryReader reader)
        {
            // Example: bytes 03 00 0A 0B 0C give {10, 11, 12}; if the stream ends early the
            // exception reaches Methods.ToObjects, which drops the partial array and uses the
            // default.
            var n = reader.ReadUInt16();
            var result = new byte[n];
            for (var i = 0; i < n; i++)
                result[i] = reader.ReadByte();
            return result;
        }

        protected override void WriteData(BinaryWriter writer, byte[] data)
        {
            writer.Write((ushort)data.Length);
            foreach (var t in data)
                writer.Write(t);
        }

        protected override bool IsObjectsChanged(byte[] oldObj, byte[] newObj)
        {
            // Compared element by element, because array Equals only checks references.
            if (oldObj.Length != newObj.Length)
                return true;
            for (var i = 0; i < oldObj.Length; i++)
                if (!oldObj[i].Equals(newObj[i]))
                    return true;
            return false;
        }

        protected override string ToViewString(byte[] data)
        {
            // Null and empty both show as "0"; {10, 11, 12} shows as "10, 11, 12".
            if (data == null || data.Length == 0)
                return "0";

            var value = new System.Text.StringBuilder(data[0].ToString());
            for (var i = 1; i < data.Length; i++)
                value.AppendFormat(", {0}", data[i]);
            return value.ToString();
        }

        protected override byte[] CustomParse(string value)
        {
            // Commas and spaces both separate and empty pieces are dropped, so "1, 2,,3" gives {1,
            // 2, 3} and an empty string gives an empty array.
            var values = value.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var result = new byte[values.Length];
            for (var i = 0; i < values.Length; i++)
                result[i] = byte.Parse(values[i]);
            return result;
        }
    }
}
