/*
 * Base classes for one request and reply exchange: a subclass supplies a byte Code, sends
 * parameters through the static RequestAction hook, and later gets the reply through
 * OnOperationResponse or a server event through OnEvent. Replies or events whose code differs from
 * Code are logged and dropped. A nonzero return code goes to the fail callback and zero goes to
 * the response handler, and in both cases PostProcess then runs on the same parameter dictionary.
 * The generic subclass turns requests into dictionaries and dictionaries into typed response and
 * post-process DTOs. Callbacks are stored per instance by each send, so a later send replaces the
 * earlier callbacks.
 */
using System;
using System.Collections.Generic;
using Obravel.Logger;
using Obravel.Operations.DataTransferObjects;
using Obravel.Operations.RequestAndResponse;
using Obravel.Operations.Types;

namespace Obravel.Operations.CustomOperations
{
    public delegate void FailCallback(short returnCode);

    public delegate void OperationResponseHandler(Dictionary<byte, object> response);

    public delegate void OperationResponseHandler<in T>(T response);

    public abstract class BaseOperation
    {
        protected FailCallback OnFail;
        private OperationResponseHandler _onResponseHandler;
        /// <summary>
        /// Static hook shared by every operation; it receives the code, the parameters (null when
        /// none are given) and the encryption flag, and it must be assigned before any SendRequest,
        /// which invokes it without a check. Its bool result is not used here.
        /// </summary>
        public static Func<byte, Dictionary<byte, object>, bool, bool> RequestAction { get; set; }

        protected void SendRequest(OperationResponseHandler onResponse, Dictionary<byte, object> opParameters = null, FailCallback onFail = null)
        {
            // Callbacks are stored before RequestAction runs, so a reply delivered during that
            // call already finds them.
            _onResponseHandler = onResponse;
            OnFail = onFail;

            RequestAction.Invoke(Code, opParameters, IsEncrypted);
        }

        public void OnOperationResponse(CustomOperationResponse operationResponse)
        {
            if (operationResponse.OperationCode != Code)
            {
                Log.e("OnOperationResponse different operationCode: {0} Code: {1}", (BaseOperationCode)operationResponse.OperationCode, Code);
                return;
            }
            // Zero means success; any other value, such as 5 or -1, is routed to the fail path
            // together with the reply's parameters.
            if (operationResponse.ReturnCode != 0)
            {
                Log.e("OnOperationResponse code: {0} errorCode: {1}", (BaseOperationCode)operationResponse.OperationCode, operationResponse.ReturnCode);
                CallFailHandler(operationResponse.ReturnCode, operationResponse.Parameters);
            }
            else
            {
                CallOperationHandler(operationResponse);
            }
        }

        private void CallOperationHandler(CustomOperationResponse operationResponse)
        {
            CallHandler(operationResponse.Parameters);
        }

        public void OnEvent(CustomEventData eventData)
        {
            if (eventData.Code != Code)
            {
                Log.e("OnEvent different operationCode: {0} Code: {1}", (BaseOperationCode)eventData.Code, Code);
                return;
            }

            if (Log.ShouldLog(LogLevel.Info))
            {
                Log.i("OnEvent code: {0}", (BaseOperationCode)eventData.Code);
            }

            CallEventHandler(eventData);
        }

        private void CallEventHandler(CustomEventData eventData)
        {
            CallHandler(eventData.Parameters);
        }

        /// <summary>
        /// PostProcess runs even on failure, using the parameters of the error reply.
        /// </summary>
        protected virtual void CallFailHandler(short errorCode, Dictionary<byte, object> dictionary)
        {
            if (OnFail != null)
                OnFail.Invoke(errorCode);
            PostProcess(dictionary);
        }

        protected virtual void CallHandler(Dictionary<byte, object> dictionary)
        {
            if (_onResponseHandler != null)
                _onResponseHandler.Invoke(dictionary);
            PostProcess(dictionary);
        }

        protected abstract void PostProcess(Dictionary<byte, object> dictionary);
        public abstract byte Code { get; }
        protected virtual bool IsEncrypted { get { return false; } }
    }

    /// <summary>
    /// T is the request type, TR the typed reply, T1 a value type converted to the byte Code, and
    /// TR1 the DTO built from every reply in PostProcess.
    /// </summary>
    public abstract class BaseOperation<T, TR, T1, T2, TR1> : BaseOperation
        where T : BaseRequest
        where TR : BaseResponse, new()
        where T1 : struct
        where T2 : struct
        where TR1 : IBaseDTO, new()
    {
        public void SendRequest(OperationResponseHandler<TR> onResponse, T request, FailCallback onFail)
        {
            if (Log.ShouldLog(LogLevel.Info))
            {
                Log.i(request);
            }

            var dictionary = request.ToDictionary();

            SendRequest(onResponse, dictionary, onFail);
        }

        /// <summary>
        /// Sets the typed OnResponseHandler rather than the base's private handler; the CallHandler
        /// override below is what reads it.
        /// </summary>
        protected void SendRequest(OperationResponseHandler<TR> onResponse, Dictionary<byte, object> opParameters = null, FailCallback onFail = null)
        {
            OnResponseHandler = onResponse;
            OnFail = onFail;

            RequestAction.Invoke(Code, opParameters, IsEncrypted);
        }

        /// <summary>
        /// The reply is deserialized only when a handler is set, but PostProcess always runs and
        /// deserializes the same dictionary again as TR1.
        /// </summary>
        protected override void CallHandler(Dictionary<byte, object> dictionary)
        {
            if (OnResponseHandler != null)
            {
                TR response = dictionary.ToDTO<TR>();

                if (Log.ShouldLog(LogLevel.Info))
                {
                    Log.i(response);
                }

                OnResponseHandler.Invoke(response);
            }
            PostProcess(dictionary);
        }

        /// <summary>
        /// ToDTO throws when a required TR1 member is missing, even after the response handler has
        /// already run. OnPostProcessHandler is invoked without a null check, so it must be
        /// assigned before replies arrive.
        /// </summary>
        protected override void PostProcess(Dictionary<byte, object> dictionary)
        {
            TR1 postResponse = dictionary.ToDTO<TR1>();
            if (Log.ShouldLog(LogLevel.Info))
            {
                Log.i(postResponse);
            }
            OnPostProcessHandler(postResponse);
        }

        public override byte Code
        {
            // An enum member with value 227 yields 227; a value outside 0 to 255 makes
            // Convert.ToByte throw OverflowException.
            get { return Convert.ToByte(CodeType); }
        }

        protected abstract T1 CodeType { get; }
        protected abstract T2 ErrorCodeType { get; }
        public Action<TR1> OnPostProcessHandler { get; set; }
        protected OperationResponseHandler<TR> OnResponseHandler;
    }
}
