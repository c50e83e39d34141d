/*
 * Stores a 16-bit unsigned integer as two little-endian bytes, covering 0 to 65535.
 */
namespace Obravel.ByteParser.DataTypes
{
    using System;
    using System.IO;
    using Obravel.ByteParser;

    public class UShortDataType : CustomBaseDataTypeByValue<UInt16>
    {
        protected override DataType TypeValue { get { return DataType.UShort; } }
        protected override UInt16 DefaultObject { get { return 0; } }

        protected override UInt16 ReadData(BinaryReader reader)
        {
            return reader.ReadUInt16();
        }

        protected override void WriteData(BinaryWriter writer, UInt16 data)
        {
            writer.Write(data);
        }

        protected override UInt16 CustomParse(string value)
        {
            // Negative text such as "-1" and values above 65535 throw OverflowException.
            return UInt16.Parse(value);
        }
    }
}
