/*
 * Identifies a stored record by a 64-bit number that can also be held as a short byte array. Each
 * form is computed lazily from the other. Equality and hashing use only the number, and equality
 * also requires the same runtime type. StorageKey<T> adds an inner key for subclasses that build
 * themselves from bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Obravel.Storage
{
    public class StorageKey
    {
        long? _key;
        byte[] _bytes;

        public StorageKey(long key)
        {
            Key = key;
        }
        protected StorageKey(params byte[] bytes)
        {
            Bytes = bytes;
        }

        public long Key
        {
            // When the key was created from bytes, the number is computed from them on first read
            // and then kept.
            get { return (_key ?? (_key = BytesToKey(Bytes))).Value; }
            private set { _key = value; }
        }
        byte[] Bytes
        {
            get { return _bytes ?? (_bytes = KeyToBytes(Key)); }
            set { _bytes = value; }
        }

        static long BytesToKey(byte[] bytes)
        {
            if (bytes.Length > 8)
                throw new Exception("Length more 8 it is " + bytes.Length);

            byte[] filledBytes;

            // Shorter input is padded with trailing zeros. With BitConverter on a little-endian
            // machine these are the high bytes, so [2, 1] becomes 258.
            if (bytes.Length < 8)
            {
                filledBytes = new byte[8];
                for (int i = 0; i < 8; i++)
                {
                    filledBytes[i] = i < bytes.Length
                        ? bytes[i]
                        : (byte) 0;
                }
            }
            else
            {
                filledBytes = bytes;
            }

            return BitConverter.ToInt64(filledBytes, 0);
        }

        static byte[] KeyToBytes(long key)
        {
            byte[] bytes = BitConverter.GetBytes(key);
            var list = new List<byte>();
            bool startWrite = false;
            // Walks from the last byte down and skips zeros until the first non-zero byte, which
            // drops trailing zero bytes. Little-endian 258 is [2, 1, 0, 0, 0, 0, 0, 0], which is
            // collected as [1, 2] and then reversed to [2, 1]. Key 0 gives an empty array, and
            // negative keys keep all eight bytes.
            for (int i = bytes.Length - 1; i >= 0; i--)
            {
                if (startWrite || bytes[i] != 0)
                {
                    startWrite = true;
                    list.Add(bytes[i]);
                }
            }
            list.Reverse();
            return list.ToArray();
        }

        protected bool Equals(StorageKey other)
        {
            return Key == other.Key;
        }

        public override int GetHashCode()
        {
            return Key.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Different runtime types never compare equal even when their keys match, although
            // their hash codes are the same.
            if (obj.GetType() != GetType()) return false;
            return Equals((StorageKey) obj);
        }

        public override string ToString()
        {
            return Key.ToString();
        }

        public virtual string ToViewString()
        {
            return ToString();
        }

        public string ToStringFull()
        {
            if (Bytes.Length == 0)
            {
                return string.Format("Key = {0}, bytes=[]", Key);
            }
            // On a little-endian machine, key 258 prints as Key = 258, bytes=[2, 1].
            var builder = new StringBuilder(Bytes[0].ToString());
            for (int i = 1; i < Bytes.Length; i++)
            {
                builder.AppendFormat(", {0}", Bytes[i]);
            }
            return string.Format("Key = {0}, bytes=[{1}]", Key, builder);
        }
    }

    public abstract class StorageKey<T> : StorageKey where T : struct
    {
        protected abstract T GetInnerKey { get; }

        protected StorageKey(params byte[] bytes) : base(bytes)
        {
        }
    }
}
