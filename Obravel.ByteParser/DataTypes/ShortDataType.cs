/*
 * Stores a 16-bit signed integer as two little-endian bytes, covering -32768 to 32767.
 */
namespace Obravel.ByteParser.DataTypes
{
    using System;
    using System.IO;
    using Obravel.ByteParser;

    public class ShortDataType : CustomBaseDataTypeByValue<short>
    {
        protected override DataType TypeValue { get { return DataType.Short; } }
        protected override short DefaultObject { get { return 0; } }

        protected override short ReadData(BinaryReader reader)
        {
            return reader.ReadInt16();
        }

        protected override void WriteData(BinaryWriter writer, short data)
        {
            writer.Write(data);
        }

        protected override short CustomParse(string value)
        {
            // Text outside the short range, such as "40000", throws OverflowException.
            return Int16.Parse(value);
        }
    }
}
