/*
 * Holds one shared instance of each of the twelve data-type classes as static readonly fields, all
 * created together in the static constructor before any field is first read. None of these classes
 * keeps instance state, so the same object can appear in many description lists passed to
 * Methods.ToObjects and Methods.ToByteArray, even several times in one list.
 */
namespace Obravel.ByteParser
{
    using DataTypes;

    public class BaseLibrary
    {
        #region Implemented Data Types

        public static readonly BooleanDataType Boolean;
        public static readonly ByteDataType Byte;
        public static readonly SByteDataType SByte;
        public static readonly ShortDataType Short;
        public static readonly UShortDataType UShort;
        public static readonly IntDataType Int;
        public static readonly FloatDataType Float;
        public static readonly StringDataType String;

        /// <summary>
        /// Each array type writes a little-endian 16-bit unsigned element count before its
        /// elements.
        /// </summary>
        public static readonly ByteArrayDataType ByteArray;
        public static readonly ShortArrayDataType ShortArray;
        public static readonly IntArrayDataType IntArray;
        public static readonly FloatArrayDataType FloatArray;

        #endregion

        static BaseLibrary()
        {
            Boolean = new BooleanDataType();
            Byte = new ByteDataType();
            SByte = new SByteDataType();
            Short = new ShortDataType();
            UShort = new UShortDataType();
            Int = new IntDataType();
            Float = new FloatDataType();
            String = new StringDataType();

            ByteArray = new ByteArrayDataType();
            ShortArray = new ShortArrayDataType();
            IntArray = new IntArrayDataType();
            FloatArray = new FloatArrayDataType();
        }
    }
}
