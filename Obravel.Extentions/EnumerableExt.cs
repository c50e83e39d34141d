/*
 * Picks random elements from a list by drawing indexes from CustomRandom.RandomRange with bounds 0
 * and list.Count. One overload returns a single element. The other lazily yields several elements
 * at distinct positions, and each enumeration draws again.
 */
namespace Obravel.Extentions
{
    using System.Collections.Generic;

    using Obravel.Common;

    public static class EnumerableExt
    {
        public static T RandomElement<T>(this IList<T> list)
        {
            var index = CustomRandom.RandomRange(0, list.Count);
            return list[index];
        }

        public static IEnumerable<T> RandomElement<T>(this IList<T> list, int count)
        {
            if (count == 1)
            {
                yield return list.RandomElement();
                yield break;
            }

            // If count is at least the list size, every element is yielded once, in order. For
            // example, asking for 5 from a 3-item list yields those 3.
            if (list.Count <= count)
            {
                foreach (var e in list)
                {
                    yield return e;
                }

                yield break;
            }

            // Used positions are remembered and redrawn until unused, so no index repeats, though
            // equal values stored at different positions can. A count of 0 yields nothing.
            var generatedIndexes = new List<int>(count);
            for (var i = 0; i < count; i++)
            {
                var index = CustomRandom.RandomRange(0, list.Count);
                while (generatedIndexes.Contains(index))
                {
                    index = CustomRandom.RandomRange(0, list.Count);
                }

                generatedIndexes.Add(index);

                yield return list[index];
            }
        }
    }
}
