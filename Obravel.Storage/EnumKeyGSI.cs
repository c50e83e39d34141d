/*
 * Grid item whose inner keys are all the values that EnumExt.Elements yields for T. Count is found
 * by enumerating those values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obravel.Extentions;

namespace Obravel.Storage
{
    public abstract class EnumKeyGSI<T, TR, T1> : GridStorageItem<T, TR, T1>
        where T : struct
        where TR : GridRowStorageItem
        where T1 : GridStorageKey<T>, new()
    {
        protected override int Count
        {
            get
            {
                return InnerKeys.Count();
            }
        }

        protected override IEnumerable<T> InnerKeys
        {
            get
            {
                return EnumExt.Elements<T>();
            }
        }

        protected override T1 GetStorageKey(T key)
        {
            // Reflection needs a T1 constructor that takes a single T argument; the new()
            // constraint does not provide one.
            return (T1)Activator.CreateInstance(typeof(T1), key);
        }
    }

}
