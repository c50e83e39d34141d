/*
 * Static entry point for loading and saving storage items. Get first looks in the instance cache
 * by key and current version; otherwise it loads bytes from persistence and builds the item. Both
 * backends must be assigned before use, or their getters throw. Set and Remove write through
 * persistence and then drop the cached instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obravel.Logger;

namespace Obravel.Storage
{
    public class Storage
    {
        static IStoragePersistence _persistence;
        static IStorageInstanceCache _instanceCache;
        /// <summary>
        /// Because it is ThreadStatic, each thread has its own copy starting at 0, which Get treats
        /// as unset. Get logs this case but still goes on.
        /// </summary>
        [ThreadStatic] public static int Version;

        public static IStoragePersistence Persistence
        {
            get { if (_persistence != null) return _persistence; throw new Exception("Storage: Persistence not set."); }
            set { _persistence = value; }
        }
        
        public static IStorageInstanceCache InstanceCache
        {
            get { if (_instanceCache != null) return _instanceCache; throw new Exception("Storage: InstanceCache not set."); }
            set { _instanceCache = value; }
        }

        public static T Get<T>(StorageKey key) where T : BaseStorageItem
        {
            if (Version == 0)
                Log.e("Storage version not set.");
            BaseStorageItem obj;
            if (InstanceCache.TryGetInstance(key, Version, out obj))
                return (T)obj;

            if (Log.ShouldLog(LogLevel.Debug))
            {
                Log.d("Storage Get instantiate: {0}, version = {1}", key.ToStringFull(), Version);
            }
            var bytes = Persistence.LoadKey(key, Version);
            var result = Activator.CreateInstance<T>();
            if (result.Init(bytes))
            {
                // The item returned is the one the cache hands back from Add, so the cache decides
                // which instance callers receive.
                return (T) InstanceCache.Add(key, Version, result);
            }
            else
            {
                Log.e("Storage can't instantiate: {0}, version = {1}", key.ToStringFull(), Version);
                // The fallback item, filled with default values, is returned without being cached,
                // so the next Get tries persistence again.
                result.Init(result.GetDefaultValues.ToArray());
                return result;
            }
        }

        public static void Set(StorageKey key, byte[] bytes)
        {
            // Saves under the calling thread's Version, then drops the cached instance so the next
            // Get reloads the new bytes.
            Persistence.SaveKey(key, Version, bytes);
            InstanceCache.TryRemove(key);
        }
        public static void Set(IDictionary<long, object> updated)
        {
            foreach (var pair in updated)
            {
                // Each value must be a byte array or the cast throws.
                Set(new StorageKey(pair.Key), (byte[]) pair.Value);
            }
        }

        public static void Remove(IEnumerable<long> keys)
        {
            foreach (var key in keys)
            {
                var storageKey = new StorageKey(key);
                // Clears the cache after persistence so a reload cannot pick up the removed
                // entry.
                Persistence.Remove(storageKey);
                InstanceCache.TryRemove(storageKey);
            }
        }
    }
}
