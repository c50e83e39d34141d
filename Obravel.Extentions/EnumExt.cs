/*
 * Returns the values of an enum type as a new array. Enum.GetValues runs once per type and its
 * result is kept in a static cache. Each caller gets its own copy, so writing to the result leaves
 * the cached array unchanged.
 */
namespace Obravel.Extentions
{
    using System;
    using System.Collections.Generic;

    public static class EnumExt
    {
        private static readonly Dictionary<Type, Array> Cache = new Dictionary<Type, Array>();

        private static bool TryGet(Type t, out Array array)
        {
            return Cache.TryGetValue(t, out array);
        }

        private static void Add(Type t, Array array)
        {
            Cache.Add(t, array);
        }

        public static T[] Elements<T>()
        {
            Array array;
            if (!TryGet(typeof (T), out array))
            {
                // Enum.GetValues throws for a T that is not an enum, and then nothing is cached.
                array = Enum.GetValues(typeof (T));
                Add(typeof (T), array);
            }

            // Enum.GetValues builds an array of the enum's own type, so the cast to T[] succeeds.
            var tArray = (T[]) array;
            var result = new T[tArray.Length];
            for (var i = 0; i < tArray.Length; i++)
                result[i] = tArray[i];
            return result;
        }
    }
}
