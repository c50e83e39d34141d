/*
 * Reply base derived from BaseDTO, so ToDTO can fill it; ToString repeats BaseDTO's formatting.
 */
using Obravel.Extentions;
using Obravel.Operations.DataTransferObjects;

namespace Obravel.Operations.RequestAndResponse
{
    public abstract class BaseResponse : BaseDTO
    {
        protected BaseResponse()
        {
        }

        public override string ToString()
        {
            return ToDictionary().ToDebugString(GetType().Name + " - ");
        }
    }
}
