/*
 * Contract for objects that convert themselves into a byte-keyed parameter dictionary.
 */
using System.Collections.Generic;

namespace Obravel.Operations.DataTransferObjects
{
    public interface IBaseDTO
    {
        Dictionary<byte, object> ToDictionary();
    }
}
