/*
 * Stores a float as its four-byte IEEE 754 form, in little-endian order.
 */
namespace Obravel.ByteParser.DataTypes
{
    using System;
    using System.IO;
    using Obravel.ByteParser;

    public class FloatDataType : CustomBaseDataTypeByValue<float>
    {
        protected override DataType TypeValue { get { return DataType.Float; } }
        protected override float DefaultObject { get { return 0.0f; } }

        protected override float ReadData(BinaryReader reader)
        {
            return reader.ReadSingle();
        }

        protected override void WriteData(BinaryWriter writer, float data)
        {
            writer.Write(data);
        }

        protected override float CustomParse(string value)
        {
            // Parses with the current culture, so the same text can give a different value under a
            // culture whose decimal separator is a comma.
            return Single.Parse(value);
        }
    }
}
