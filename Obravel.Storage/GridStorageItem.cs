/*
 * Grid items store no fields of their own, so their record is empty and initialising one succeeds
 * even without bytes. The generic form turns each inner key into a storage key through
 * GetStorageKey. It loads that row through Storage.Get and collects the rows into a dictionary
 * that is cached on first access.
 */
using System;
using System.Collections.Generic;
using Obravel.ByteParser.DataTypes;

namespace Obravel.Storage
{
    public abstract class GridStorageItem : BaseStorageItem
    {
        protected abstract int Count { get; }

        protected override IList<BaseDataType> BaseDataTypesSource
        {
            get { return new List<BaseDataType>(); }
        }

        protected override string[] DescriptionSource
        {
            get { return new string[] {}; }
        }
    }

    public abstract class GridStorageItem<T, TR, T1> : GridStorageItem
        where T : struct
        where TR : GridRowStorageItem
        where T1 : GridStorageKey<T>, new()
    {
        IDictionary<T, TR> _values;
        protected abstract IEnumerable<T> InnerKeys { get; }
        protected abstract T1 GetStorageKey(T key);

        public IDictionary<T, TR> Values
        {
            get
            {
                if (_values != null)
                    return _values;
                // Filled once on first access; rows are loaded through Storage.Get and kept only
                // when every row has loaded.
                var values = new Dictionary<T, TR>(Count);
                foreach (T innerKey in InnerKeys)
                {
                    TR value = null;
                    try
                    {
                        values.Add(innerKey, value = Get(innerKey));
                    }
                    catch (Exception e)
                    {
                        // Wraps the failure together with the key. Value stays null when Get
                        // threw, and holds the loaded row when Add threw on a repeated key.
                        throw new Exception(String.Format("Failed to add key={0}, value={1}", innerKey, value), e);
                    }
                }
                return _values = values;
            }
        }

        public TR Get(T key)
        {
            // Every call goes through Storage.Get, so the row comes from its instance cache when
            // one is present.
            return Storage.Get<TR>(GetStorageKey(key));
        }
    }
}
