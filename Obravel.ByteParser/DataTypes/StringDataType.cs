/*
 * Stores a string in BinaryWriter's length-prefixed form, where the byte length comes first as a
 * 7-bit encoded integer; the readers and writers in Methods use the default UTF-8 encoding.
 * Parsing text returns the input unchanged.
 */
namespace Obravel.ByteParser.DataTypes
{
    using System;
    using System.IO;
    using Obravel.ByteParser;

    public class StringDataType : CustomBaseDataTypeByRef<string>
    {
        protected override DataType TypeValue { get { return DataType.String; } }
        protected override string DefaultObject { get { return String.Empty; } }

        protected override string ReadData(BinaryReader reader)
        {
            return reader.ReadString();
        }

        protected override void WriteData(BinaryWriter writer, string data)
        {
            // A null string makes BinaryWriter.Write throw ArgumentNullException, which
            // Methods.ToByteArray then wraps.
            writer.Write(data);
        }

        protected override bool IsObjectsChanged(string oldObj, string newObj)
        {
            // Ordinal comparison, so "a" and "A" count as changed, while two nulls count as
            // unchanged.
            return String.CompareOrdinal(oldObj, newObj) != 0;
        }

        protected override string CustomParse(string value)
        {
            return value;
        }
    }
}
