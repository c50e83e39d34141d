/*
 * Cache of built storage items, looked up by storage key and version before persistence.
 */
namespace Obravel.Storage
{
    public interface IStorageInstanceCache
    {
        bool TryGetInstance(StorageKey key, int version, out BaseStorageItem obj);
        BaseStorageItem Add(StorageKey key, int version, BaseStorageItem item);
        bool TryRemove(StorageKey key);
        void Clear();

    }
}
