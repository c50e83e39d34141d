/*
 * Stores an int array as a 16-bit unsigned element count followed by four-byte little-endian ints,
 * so n elements take 2 + 4n bytes; it also compares arrays by content and converts them to and
 * from comma-separated text.
 */
namespace Obravel.ByteParser.DataTypes
{
    using System;
    using System.IO;
    using Obravel.ByteParser;

    public class IntArrayDataType : CustomBaseDataTypeByRef<int[]>
    {
        protected override DataType TypeValue { get { return DataType.IntArray; } }
        protected override int[] DefaultObject { get { return new int[0]; } }

        protected override int[] ReadData(BinaryReader reader)
        {
            // Example: 02 00 followed by 01 00 00 00 FF FF FF FF gives {1, -1}.
            var n = reader.ReadUInt16();
            var result = new int[n];
            for (var i = 0; i < n; i++)
                result[i] = reader.ReadInt32();
            return result;
        }

        protected override void WriteData(BinaryWriter writer, int[] data)
        {
            writer.Write((ushort)data.Length);
            foreach (var t in data)
                writer.Write(t);
        }

        protected override bool IsObjectsChanged(int[] oldObj, int[] newObj)
        {
            // Compared element by element, because array Equals only checks references.
            if (oldObj.Length != newObj.Length)
                return true;
            for (var i = 0; i < oldObj.Length; i++)
                if (!oldObj[i].Equals(newObj[i]))
                    return true;
            return false;
        }

        protected override string ToViewString(int[] data)
        {
            // Null and empty both show as "0"; {1, -1} shows as "1, -1".
            if (data == null || data.Length == 0)
                return "0";

            var value = new System.Text.StringBuilder(data[0].ToString());
            for (var i = 1; i < data.Length; i++)
                value.AppendFormat(", {0}", data[i]);
            return value.ToString();
        }

        protected override int[] CustomParse(string value)
        {
            // Commas and spaces both separate and empty pieces are dropped; each piece must fit an
            // int, otherwise Int32.Parse throws OverflowException.
            var values = value.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var result = new int[values.Length];
            for (var i = 0; i < values.Length; i++)
                result[i] = Int32.Parse(values[i]);
            return result;
        }
    }
}
