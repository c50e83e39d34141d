/*
 * Holds a reply's operation code, which BaseOperation checks against its own, a signed return code
 * where zero means success and anything else takes the fail path, and the parameter dictionary;
 * ToString formats all three for logs.
 */
using System.Collections.Generic;
using Obravel.Extentions;

namespace Obravel.Operations.CustomOperations
{
    public class CustomOperationResponse
    {
        public CustomOperationResponse(byte operationCode, short returnCode, Dictionary<byte, object> parameters)
        {
            OperationCode = operationCode;
            ReturnCode = returnCode;
            Parameters = parameters;
        }

        public byte OperationCode { get; set; }
        public short ReturnCode { get; set; }
        public Dictionary<byte, object> Parameters { get; set; }

        public override string ToString()
        {
            return string.Format("[OperationCode={0}, ReturnCode={1}, Parameters={2}]", OperationCode, ReturnCode,
                Parameters.ToDebugString());
        }
    }
}
