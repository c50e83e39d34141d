/*
 * Converts between a byte buffer and an object array by walking a list of data types in order.
 * Each type reads or writes its value at the current stream position, so the list order is the
 * byte layout and no tags or separators are stored. Reading accepts a short buffer and fills the
 * missing values with each type's default, while writing wraps any failure in an exception that
 * names the full type list and the failing index.
 */
namespace Obravel.ByteParser
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using DataTypes;

    public static class Methods
    {
        public static object[] ToObjects(IList<BaseDataType> description, byte[] bytes)
        {
            var result = new object[description.Count];
            // A null buffer is read as empty, so every entry gets its default.
            bytes = bytes ?? new byte[0];
            if (description.Count == 0 && bytes.Length == 0)
                return result;

            // Bytes beyond what the description consumes are ignored.
            using (var reader = new BinaryReader(new MemoryStream(bytes)))
                for (var i = 0; i < description.Count; i++)
                    result[i] = ToObject(description[i], reader);
            return result;
        }

        private static object ToObject(BaseDataType dataType, BinaryReader reader)
        {
            try
            {
                return dataType.ToObject(reader);
            }
            catch (EndOfStreamException)
            {
                // Example: description {Int, Byte} over four bytes reads the int, then Byte
                // reaches the end and yields (byte)0; any later entry also gets its default.
                return dataType.GetDefaultObject;
            }
        }

        public static byte[] ToByteArray(IList<BaseDataType> description, object[] data)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new BinaryWriter(stream))
                {
                    for (var i = 0; i < description.Count; i++)
                    {
                        try
                        {
                            // data is matched to description by index, so it needs at least
                            // description.Count entries.
                            description[i].ToByteArray(writer, data[i]);
                        }
                        catch (Exception e)
                        {
                            var allTypes = new StringBuilder();
                            foreach (var t in description)
                                allTypes.AppendFormat("{0}, ", t.ToString());
                            // The message lists every type's ToString, then the failing index,
                            // type and value, and keeps the original exception as the inner one.
                            throw new Exception(string.Format("DataTypes[{0}], description[{1}]={2}, data[{1}]={3}",
                                                              allTypes.ToString(), i, description[i], data[i]), e);
                        }
                    }
                }
                // Disposing the writer has already flushed it, and ToArray still works on the
                // MemoryStream after the writer closed it.
                return stream.ToArray();
            }
        }
    }
}
