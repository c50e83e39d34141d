/*
 * Binds an ordered list of data types to one record that is held both as raw bytes and as decoded
 * objects. Each Init overload fills one of the two forms. Bytes are decoded into Data lazily on
 * first read, while objects are encoded into Bytes at once. Readers go through Get or GetObject,
 * which check the index and type against BaseDataTypes, and log and return null on a mismatch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obravel.ByteParser;
using Obravel.ByteParser.DataTypes;
using Obravel.Logger;

namespace Obravel.Storage
{
    public abstract class DataTypesToBytesBinder
    {
        /// <summary>
        /// Decoded values. This stays null until Data is first read or Init(object[]) sets it.
        /// </summary>
        object[] _data;
        IList<BaseDataType> _baseDataTypes;
        IList<object> _defaultValues;

        protected byte[] Bytes { get; set; }

        public object[] Data
        {
            get { return _data ?? (_data = Methods.ToObjects(BaseDataTypes, Bytes)); }
            private set { _data = value; }
        }

        public IList<BaseDataType> BaseDataTypes
        {
            // Reads the subclass's source list once and reuses that list from then on.
            get { return _baseDataTypes ?? (_baseDataTypes = BaseDataTypesSource); }
        }

        protected abstract IList<BaseDataType> BaseDataTypesSource { get; }

        public IList<object> GetDefaultValues
        {
            get
            {
                if (_defaultValues != null)
                    return _defaultValues;
                // Built once, with one default object per field type in field order. Storage.Get
                // uses these defaults when a record fails to load.
                _defaultValues = new List<object>(BaseDataTypes.Count);
                foreach (BaseDataType baseDataType in BaseDataTypes)
                {
                    _defaultValues.Add(baseDataType.GetDefaultObject);
                }
                return _defaultValues;
            }
        }

        public bool Init(byte[] bytes)
        {
            // Null or empty input is refused only when there is at least one field, so a type with
            // no fields accepts it and returns true.
            if ((bytes == null || bytes.Length == 0)
                && BaseDataTypes.Count != 0)
            {
                return false;
            }

            Bytes = bytes;
            return true;
        }

        public bool Init(object[] datas)
        {
            if ((datas == null || datas.Length == 0)
                && BaseDataTypes.Count != 0)
            {
                return false;
            }
            // The objects are stored first so that DataToBytes can encode them into Bytes using
            // the field types.
            Data = datas;
            DataToBytes();
            return true;
        }

        protected object GetObject(int index, BaseDataType type)
        {
            // An index equal to BaseDataTypes.Count or higher is out of range. For example, index
            // 3 with three fields logs an error and returns null.
            if (BaseDataTypes.Count <= index)
            {
                Log.e("Requested out of bounds storage index for key {0}, at index {1}, requested type {2}.", 0, index, type);
                return null;
            }
            if (BaseDataTypes[index].Type != type.Type)
            {
                Log.e("Incorrect storage type for key {0}, at index {1}, requested type {2}, desired type {3}.", 0, index, type.Type, BaseDataTypes[index].Type);
                return null;
            }
            // A missing or null value fails the type check, so it is logged and gives null.
            var data = Data != null && Data.Length > index
                ? Data[index]
                : null;
            if (!BaseDataTypes[index].Validate(data))
            {
                Log.e("Incorrect storage type for key {0}, at index {1}, requested type {2}, desired type {3}.", 0, index, data == null ? null : data.GetType().Name, BaseDataTypes[index].Type);
                return null;
            }

            return data;
        }
        protected T Get<T>(int index)
        {
            // A differing source type only logs a warning. The cast below still runs on whatever
            // GetObject returns.
            if (BaseDataTypes[index].GetSourceType != typeof(T))
            {
                Log.w("Incorrect cast type for key {0}, at index {1}, cast type {2}, desired type {3}.", 0, index, typeof(T), BaseDataTypes[index].GetType());
            }
            return (T)GetObject(index, BaseDataTypes[index]);
        }
        protected void DataToBytes()
        {
            Bytes = Methods.ToByteArray(BaseDataTypes, Data);
        }
    }
}
