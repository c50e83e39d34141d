/*
 * Base for outgoing requests: ToDictionary maps the runtime type's DataMember properties into the
 * dictionary that BaseOperation sends, and ToString logs it with the type name.
 */
using System.Collections.Generic;
using Obravel.Extentions;
using Obravel.Operations.DataTransferObjects;

namespace Obravel.Operations.RequestAndResponse
{
    public abstract class BaseRequest : IBaseDTO
    {
        protected BaseRequest()
        {
        }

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
