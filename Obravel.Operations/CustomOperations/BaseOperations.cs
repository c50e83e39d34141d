/*
 * Registry of operations keyed by their byte Code. Subclasses Add each operation and can then call
 * ValidateOperations, which logs one error for each code in OperationCodes that has no
 * registration.
 */
using System.Collections.Generic;
using Obravel.Logger;

namespace Obravel.Operations.CustomOperations
{
    public abstract class BaseOperations
    {
        readonly IDictionary<byte, BaseOperation> _operations;

        protected BaseOperations()
        {
            _operations = new Dictionary<byte, BaseOperation>();
        }

        public bool TryGetOperation(byte operationCode, out BaseOperation operation)
        {
            return _operations.TryGetValue(operationCode, out operation);
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException when two operations share a Code.
        /// </summary>
        protected void Add(BaseOperation operation)
        {
            _operations.Add(operation.Code, operation);
        }

        protected abstract IEnumerable<byte> OperationCodes { get; }

        /// <summary>
        /// Missing codes are only logged; nothing throws and no operation is registered.
        /// </summary>
        protected void ValidateOperations()
        {
            foreach (var operationCode in OperationCodes)
            {
                if (!_operations.ContainsKey(operationCode))
                {
                    Log.e("Please register Operation class by code={0}", operationCode);
                }
            }
        }
    }
}
