/*
 * Stores one unsigned byte as itself, taking exactly one byte in the stream.
 */
namespace Obravel.ByteParser.DataTypes
{
    using System;
    using System.IO;
    using Obravel.ByteParser;

    public class ByteDataType : CustomBaseDataTypeByValue<byte>
    {
        protected override DataType TypeValue { get { return DataType.Byte; } }
        protected override byte DefaultObject { get { return 0; } }

        protected override byte ReadData(BinaryReader reader)
        {
            return reader.ReadByte();
        }

        protected override void WriteData(BinaryWriter writer, byte data)
        {
            writer.Write(data);
        }

        protected override byte CustomParse(string value)
        {
            // Text outside 0 to 255, such as "300", throws OverflowException, and text that is not
            // a number throws FormatException.
            return Byte.Parse(value);
        }
    }
}
