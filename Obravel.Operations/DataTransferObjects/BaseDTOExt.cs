/*
 * Builds DTOs from parameter dictionaries by creating an instance through its parameterless
 * constructor and filling it through ServerOperationMapper.
 */
using System.Collections.Generic;

namespace Obravel.Operations.DataTransferObjects
{
    public static class BaseDTOExt
    {
        /// <summary>
        /// Lazily evaluated: each dictionary is converted only when enumerated, so mapping
        /// exceptions surface during iteration, not at this call.
        /// </summary>
        public static IEnumerable<T> ToDTOEnumerable<T>(this IEnumerable<Dictionary<byte, object>> list) where T : IBaseDTO, new()
        {
            foreach (var dictionary in list)
            {
                yield return ToDTO<T>(dictionary);
            }
        }

        public static T ToDTO<T>(this Dictionary<byte, object> dictionary) where T : IBaseDTO, new()
        {
            var dto = new T();
            dto.Init(dictionary);
            return dto;
        }

        public static void Init(this IBaseDTO dto, Dictionary<byte, object> dictionary)
        {
            ServerOperationMapper.SetObjectFromDictionary(dictionary, dto);
        }
    }
}
