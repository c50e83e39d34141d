/*
 * Renders a storage item as text by pairing each description label with the value read at the same
 * index, written as "label" = value; for every pair.
 */
using System.Text;

namespace Obravel.Storage
{
    public abstract class BaseStorageItem : DataTypesToBytesBinder
    {
        protected abstract string[] DescriptionSource { get; }
        public override string ToString()
        {
            var builder = new StringBuilder();

            for(int i = 0; i < DescriptionSource.Length; i++)
            {
                builder.AppendFormat("\"{0}\" = {1}; ", DescriptionSource[i], GetObject(i, BaseDataTypesSource[i]));
            }
            return builder.ToString();
        }
    }
}
