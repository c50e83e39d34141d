/*
 * Base key for grid rows, built from raw bytes, where an empty array gives key 0. It is displayed
 * by its inner key rather than by the number.
 */
namespace Obravel.Storage
{
    public abstract class GridStorageKey<T> : StorageKey<T> where T : struct
    {
        protected GridStorageKey() : base(new byte[0]) { }
        protected GridStorageKey(params byte[] bytes) : base(bytes) { }

        public virtual byte GridPrimaryKeyLength
        {
            get { return 1; }
        }

        public override string ToViewString()
        {
            return GetInnerKey.ToString();
        }
    }

}
