/*
 * Stores a signed byte in one byte using two's complement, covering -128 to 127.
 */
namespace Obravel.ByteParser.DataTypes
{
    using System;
    using System.IO;
    using Obravel.ByteParser;

    public class SByteDataType : CustomBaseDataTypeByValue<SByte>
    {
        protected override DataType TypeValue { get { return DataType.SByte; } }
        protected override SByte DefaultObject { get { return 0; } }

        protected override SByte ReadData(BinaryReader reader)
        {
            return reader.ReadSByte();
        }

        protected override void WriteData(BinaryWriter writer, SByte data)
        {
            writer.Write(data);
        }

        protected override SByte CustomParse(string value)
        {
            // Text outside -128 to 127, such as "-129", throws OverflowException.
            return SByte.Parse(value);
        }
    }
}
