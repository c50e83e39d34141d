/*
 * Holds an incoming event's byte code and parameter dictionary as handed to BaseOperation.OnEvent,
 * which compares Code with its own before handling; ToString formats both for logging.
 */
using System.Collections.Generic;
using Obravel.Extentions;

namespace Obravel.Operations.CustomOperations
{
    public class CustomEventData
    {
        public CustomEventData(byte code, Dictionary<byte, object> parameters)
        {
            Code = code;
            Parameters = parameters;
        }
        public byte Code { get; set; }
        public Dictionary<byte, object> Parameters { get; set; }
        public override string ToString()
        {
            return string.Format("[Code={0}, Parameters={1}]", Code, Parameters.ToDebugString());
        }
    }
}
