/*
 * Stores a bool as a single byte, writing 1 or 0 and reading any non-zero byte as true.
 */
namespace Obravel.ByteParser.DataTypes
{
    using System;
    using System.IO;
    using Obravel.ByteParser;

    public class BooleanDataType : CustomBaseDataTypeByValue<bool>
    {
        protected override DataType TypeValue { get { return DataType.Bool; } }
        protected override bool DefaultObject { get { return false; } }

        protected override bool ReadData(BinaryReader reader)
        {
            return reader.ReadByte() != 0;
        }

        protected override void WriteData(BinaryWriter writer, bool data)
        {
            writer.Write(data ? (byte)1 : (byte)0);
        }

        protected override bool CustomParse(string value)
        {
            // Text is read as a byte: "1" gives true, "0" or "2" gives false, and "true" throws
            // FormatException.
            return Byte.Parse(value) == 1;
        }
    }
}
