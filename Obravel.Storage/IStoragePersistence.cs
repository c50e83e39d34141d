/*
 * Byte store that Storage loads from and saves to, per key and version.
 */
namespace Obravel.Storage
{
    public interface IStoragePersistence
    {
        byte[] LoadKey(StorageKey key, int version);
        void SaveKey(StorageKey key, int version, byte[] data);
        void Remove(StorageKey key);
        void Clear();
    }
}
