/*
 * Defines the contract every data type meets: a byte type code, a default value, the CLR type it
 * handles, reading one value from a BinaryReader, writing one to a BinaryWriter, and a type check.
 * Two generic bases implement that contract, one for reference types and one for value types, by
 * casting object to T and handing off to typed ReadData and WriteData hooks, so subclasses supply
 * only typed members. The second type parameter carries the code enum; the two Custom bases fix it
 * to DataType.
 */
namespace Obravel.ByteParser.DataTypes
{
    using System;
    using System.IO;
    using Obravel.ByteParser;

    public abstract class BaseDataType
    {
        public abstract byte Type { get; }

        /// <summary>
        /// Value that Methods.ToObjects substitutes when the stream ends before this type's data is
        /// complete.
        /// </summary>
        public abstract object GetDefaultObject { get; }
        public abstract Type GetSourceType { get; }

        /// <summary>
        /// Must consume exactly one value's bytes from the current position and leave the reader at
        /// the next value, because Methods.ToObjects reads a sequence through one reader.
        /// </summary>
        public abstract object ToObject(BinaryReader reader);
        public abstract void ToByteArray(BinaryWriter writer, object data);

        public abstract bool Validate(object data);
    }

    public abstract class BaseDataTypeByRef<T, T1> : BaseDataType
        where T : class
        where T1 : struct, IComparable
    {
        /// <summary>
        /// Not referenced by any member.
        /// </summary>
        const string EmptyByRef = "-";

        protected abstract T DefaultObject { get; }
        protected abstract T1 TypeValue { get; }

        protected abstract T ReadData(BinaryReader reader);
        protected abstract void WriteData(BinaryWriter writer, T data);

        protected abstract T CustomParse(string value);

        /// <summary>
        /// Convert.ToByte goes through the enum's IConvertible, so DataType.String yields 6.
        /// </summary>
        public override byte Type { get { return Convert.ToByte(TypeValue); } }
        public override object GetDefaultObject { get { return this.DefaultObject; } }
        public override Type GetSourceType { get { return typeof(T); } }

        public override object ToObject(BinaryReader reader)
        {
            return this.ReadData(reader);
        }

        public override void ToByteArray(BinaryWriter writer, object data)
        {
            // The cast throws InvalidCastException for another type, while null passes through to
            // WriteData.
            this.WriteData(writer, (T)data);
        }

        public override bool Validate(object data)
        {
            // False for null, since is never matches null.
            return data is T;
        }

        protected virtual bool IsObjectsChanged(T oldObj, T newObj)
        {
            // Relies on the runtime Equals of oldObj, which compares arrays by reference, so the
            // array types override this; throws if oldObj is null.
            return !oldObj.Equals(newObj);
        }

        protected virtual string ToViewString(T data)
        {
            return data.ToString();
        }
    }

    public abstract class BaseDataTypeByValue<T, T1> : BaseDataType
        where T : struct
        where T1 : struct, IComparable
    {
        protected abstract T DefaultObject { get; }
        protected abstract T1 TypeValue { get; }

        protected abstract T ReadData(BinaryReader reader);
        protected abstract void WriteData(BinaryWriter writer, T data);

        protected abstract T CustomParse(string value);

        public override byte Type { get { return Convert.ToByte(TypeValue); } }
        public override object GetDefaultObject { get { return this.DefaultObject; } }
        public override Type GetSourceType { get { return typeof(T); } }

        public override object ToObject(BinaryReader reader)
        {
            return this.ReadData(reader);
        }

        public override void ToByteArray(BinaryWriter writer, object data)
        {
            // Unboxing needs the exact type: a boxed int given to ShortDataType throws
            // InvalidCastException, and null throws NullReferenceException.
            this.WriteData(writer, (T)data);
        }

        public override bool Validate(object data)
        {
            // Exact match on the boxed type: (object)5 passes for IntDataType but not for
            // ShortDataType, and null never passes.
            return data is T;
        }
    }

    public abstract class CustomBaseDataTypeByRef<T>
        : BaseDataTypeByRef<T, DataType>
        where T : class
    {
    }

    public abstract class CustomBaseDataTypeByValue<T>
        : BaseDataTypeByValue<T, DataType>
        where T : struct
    {
    }
}
