/*
 * DTO base whose dictionary form comes from ServerOperationMapper reading its DataMember-marked
 * properties; ToString prints that dictionary prefixed with the runtime type name.
 */
using System.Collections.Generic;
using Obravel.Extentions;

namespace Obravel.Operations.DataTransferObjects
{
    public class BaseDTO : IBaseDTO
    {
        public Dictionary<byte, object> ToDictionary()
        {
            return ServerOperationMapper.ToDictionary(this);
        }

        public override string ToString()
        {
            return ToDictionary().ToDebugString(GetType().Name + " - ");
        }
    }
}
