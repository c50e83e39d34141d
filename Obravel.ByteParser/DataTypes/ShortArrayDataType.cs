/*
 * Stores a short array as a 16-bit unsigned element count followed by two-byte little-endian
 * shorts, so n elements take 2 + 2n bytes; it also compares arrays by content and converts them to
 * and from comma-separated text.
 */
namespace Obravel.ByteParser.DataTypes
{
    using System;
    using System.IO;
    using Obravel.ByteParser;

    public class ShortArrayDataType : CustomBaseDataTypeByRef<short[]>
    {
        protected override DataType TypeValue { get { return DataType.ShortArray; } }
        protected override short[] DefaultObject { get { return new short[0]; } }

        protected override short[] ReadData(BinaryReader reader)
        {
            // Example: 02 00 followed by 05 00 FF FF gives {5, -1}.
            var n = reader.ReadUInt16();
            var result = new short[n];
            for (var i = 0; i < n; i++)
                result[i] = reader.ReadInt16();
            return result;
        }

        protected override void WriteData(BinaryWriter writer, short[] data)
        {
            writer.Write((ushort)data.Length);
            foreach (var t in data)
                writer.Write(t);
        }

        protected override bool IsObjectsChanged(short[] oldObj, short[] newObj)
        {
            // Compared element by element, because array Equals only checks references.
            if (oldObj.Length != newObj.Length)
                return true;
            for (var i = 0; i < oldObj.Length; i++)
                if (!oldObj[i].Equals(newObj[i]))
                    return true;
            return false;
        }

        protected override string ToViewString(short[] data)
        {
            // Null and empty both show as "0"; {5, -1} shows as "5, -1".
            if (data == null || data.Length == 0)
                return "0";

            var value = new System.Text.StringBuilder(data[0].ToString());
            for (var i = 1; i < data.Length; i++)
                value.AppendFormat(", {0}", data[i]);
            return value.ToString();
        }

        protected override short[] CustomParse(string value)
        {
            // Commas and spaces both separate and empty pieces are dropped; a piece outside -32768
            // to 32767 makes Int16.Parse throw OverflowException.
            var values = value.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var result = new short[values.Length];
            for (var i = 0; i < values.Length; i++)
                result[i] = Int16.Parse(values[i]);
            return result;
        }
    }
}
