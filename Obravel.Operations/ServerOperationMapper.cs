/*
 * Maps objects to and from byte-keyed dictionaries by reflection over public properties marked
 * with DataMemberAttribute, whose Code is the dictionary key. The marked properties of each
 * runtime type are collected once and kept in a static cache. SetObjectFromDictionary copies the
 * values that are present onto properties, turns object arrays into list types where needed, and
 * throws when a required code is missing. ToDictionary reads every marked property back, nulls
 * included.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Obravel.Operations.Types;

namespace Obravel.Operations
{
    public static class ServerOperationMapper
    {
        /// <summary>
        /// Keyed by runtime type, not by T, so an object passed as a base type still maps its
        /// subclass's properties.
        /// </summary>
        private static readonly Dictionary<Type, IList<CachedProperty>> Cache = new Dictionary<Type, IList<CachedProperty>>();

        private class CachedProperty
        {
            public DataMemberAttribute Attribute;
            public PropertyInfo PropertyInfo;
        }

        static IList<CachedProperty> GetCachedProperties(Type objType)
        {
            // A type with no marked properties caches an empty list and maps to an empty
            // dictionary.
            if (!Cache.ContainsKey(objType))
            {
                var properties = new List<CachedProperty>();
                foreach (var propertyInfo in objType.GetProperties())
                {
                    // Only DataMemberAttribute or a subclass matches; a property marked directly
                    // with ObjectDataMemberAttributeBase is ignored.
                    var attribute = (DataMemberAttribute)Attribute.GetCustomAttribute(propertyInfo, typeof(DataMemberAttribute));
                    if (attribute != null)
                    {
                        properties.Add(new CachedProperty
                        {
                            Attribute = attribute,
                            PropertyInfo = propertyInfo
                        });
                    }
                }
                Cache[objType] = properties;
            }
            return Cache[objType];
        }

        public static void SetObjectFromDictionary<T>(Dictionary<byte, object> data, T t)
        {
            foreach (var property in GetCachedProperties(t.GetType()))
            {
                var code = property.Attribute.Code;
                if (property.PropertyInfo == null)
                    throw new Exception(string.Format("Error: property [code = {0}]", code));
                object value;
                if (data.TryGetValue(code, out value))
                {
                    try
                    {
                        // An object array holding 3 dictionaries becomes a 3-element list when the
                        // property is List<Dictionary<byte, object>>; Cast throws if an element is
                        // not a dictionary. For any other property type the array itself is
                        // assigned.
                        var arr = value as object[];
                        if (arr != null)
                        {
                            var propertyType = property.PropertyInfo.PropertyType;
                            if (propertyType == typeof(List<Dictionary<byte, object>>))
                            {
                                var list = new List<Dictionary<byte, object>>(arr.Length);
                                list.AddRange(arr.Cast<Dictionary<byte, object>>());
                                property.PropertyInfo.SetValue(t, list, null);
                            }
                            else if (propertyType == typeof(List<object>))
                            {
                                var list = new List<object>(arr);
                                property.PropertyInfo.SetValue(t, list, null);
                            }
                            else
                            {
                                property.PropertyInfo.SetValue(t, arr, null);
                            }
                        }
                        else
                        {
                            // Non-array values are assigned as they are, with no conversion beyond
                            // what SetValue itself accepts.
                            property.PropertyInfo.SetValue(t, value, null);
                        }
                    }
                    catch (Exception e)
                    {
                        // Rethrows with the code and both type names, keeping the original as the
                        // inner exception.
                        throw new Exception(string.Format("Error: property [code = {0}, type = {1}], value [type = {2}]", code, property.PropertyInfo.PropertyType.Name, value.GetType().Name), e);
                    }
                }
                else
                {
                    // A missing optional code leaves the property at its current value, for
                    // example its initializer value.
                    if (!property.Attribute.IsOptional)
                    {
                        // typeof(T) is the compile-time type, which is IBaseDTO when this is
                        // called through BaseDTOExt.Init.
                        throw new Exception(string.Format("Not optional value not found! Code = {0} Property = {1}, Type = {2}",
                            property.Attribute.Code, property.PropertyInfo.Name, typeof(T).Name));
                    }
                }
            }
        }

        /// <summary>
        /// Null input gives an empty dictionary. Every marked property is added, nulls included,
        /// and Add throws if two properties share one Code.
        /// </summary>
        public static Dictionary<byte, object> ToDictionary<T>(T data)
        {
            if (data == null)
                return new Dictionary<byte, object>();
            var properties = GetCachedProperties(data.GetType());
            var dictionary = new Dictionary<byte, object>(properties.Count);
            foreach (var property in properties)
            {
                dictionary.Add(property.Attribute.Code, property.PropertyInfo.GetValue(data, null));
            }
            return dictionary;
        }
    }
}
