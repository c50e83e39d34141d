/*
 * Stores a 32-bit signed integer as four little-endian bytes.
 */
namespace Obravel.ByteParser.DataTypes
{
    using System;
    using System.IO;
    using Obravel.ByteParser;

    public class IntDataType : CustomBaseDataTypeByValue<int>
    {
        protected override DataType TypeValue { get { return DataType.Int; } }
        protected override int DefaultObject { get { return 0; } }

        protected override int ReadData(BinaryReader reader)
        {
            return reader.ReadInt32();
        }

        protected override void WriteData(BinaryWriter writer, int data)
        {
            writer.Write(data);
        }

        protected override int CustomParse(string value)
        {
            // Leading and trailing whitespace and a sign are accepted; values outside the int
            // range throw OverflowException.
            return Int32.Parse(value);
        }
    }
}
