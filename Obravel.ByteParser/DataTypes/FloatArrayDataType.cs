/*
 * Stores a float array as a 16-bit unsigned element count followed by four-byte IEEE 754 floats,
 * so two elements take 2 + 8 = 10 bytes; it also compares arrays by content and converts them to
 * and from comma-separated text.
 */
namespace Obravel.ByteParser.DataTypes
{
    using System;
    using System.Globalization;
    using System.IO;
    using Obravel.ByteParser;

    public class FloatArrayDataType : CustomBaseDataTypeByRef<float[]>
    {
        protected override DataType TypeValue { get { return DataType.FloatArray; } }
        protected override float[] DefaultObject { get { return new float[0]; } }

        protected override float[] ReadData(BinaryReader reader)
        {
            // A stream that ends partway through the elements throws, and Methods.ToObjects then
            // uses the empty default instead of a partial array.
            var n = reader.ReadUInt16();
            var result = new float[n];
            for (var i = 0; i < n; i++)
                result[i] = reader.ReadSingle();
            return result;
        }

        protected override void WriteData(BinaryWriter writer, float[] data)
        {
            writer.Write((ushort)data.Length);
            foreach (var t in data)
                writer.Write(t);
        }

        protected override bool IsObjectsChanged(float[] oldObj, float[] newObj)
        {
            // Uses float.Equals per element, so two NaN values count as equal here although NaN ==
            // NaN is false.
            if (oldObj.Length != newObj.Length)
                return true;
            for (var i = 0; i < oldObj.Length; i++)
                if (!oldObj[i].Equals(newObj[i]))
                    return true;
            return false;
        }

        protected override string ToViewString(float[] data)
        {
            if (data == null || data.Length == 0)
                return "0";

            // Invariant formatting always uses a dot as the decimal point, so {1.5, -2} shows as
            // "1.5, -2".
            var value = new System.Text.StringBuilder(data[0].ToString(CultureInfo.InvariantCulture));
            for (var i = 1; i < data.Length; i++)
                value.AppendFormat(CultureInfo.InvariantCulture, ", {0}", data[i]);
            return value.ToString();
        }

        protected override float[] CustomParse(string value)
        {
            // Shown and parsed with the invariant culture, so a comma always separates values.
            var values = value.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Example: "1.5, -2" splits into two pieces and gives {1.5f, -2f}; an empty string
            // gives an empty array.
            var result = new float[values.Length];
            for (var i = 0; i < values.Length; i++)
                result[i] = Single.Parse(values[i], CultureInfo.InvariantCulture);
            return result;
        }
    }
}
