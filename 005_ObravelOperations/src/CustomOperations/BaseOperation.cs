using System;
using System.Collections.Generic;
using Obravel.Logger;
using Obravel.Operations.Types;

namespace Obravel.Operations.CustomOperations
{
    /// <summary>
    /// Receives the server's nonzero return code; fired before post-processing runs.
    /// </summary>
    public delegate void FailCallback(short returnCode);

    public delegate void OperationResponseHandler(Dictionary<byte, object> response);

    public delegate void OperationResponseHandler<in T>(T response);

    /// <summary>
    /// One handler per operation code. Replies and pushed events are routed here and checked
    /// against Code before any callback runs.
    /// </summary>
    public abstract class BaseOperation
    {
        protected FailCallback OnFail;
        private OperationResponseHandler _onResponseResponseHandler;
        /// <summary>
        /// Shared by every operation, so it must be set before the first request is sent. It gets
        /// the code, the parameters and the encryption flag.
        /// </summary>
        public static Func<byte, Dictionary<byte, object>, bool, bool> RequestAction { get; set; }

        public void OnOperationResponse(CustomOperationResponse operationResponse)
        {
            // A reply meant for another operation is logged and dropped, and no callback fires.
            if (operationResponse.OperationCode != Code)
            {
                Log.e("OnOperationResponse different operationCode: {0} Code: {1}", (BaseOperationCode)operationResponse.OperationCode, Code);
                return;
            }
            // Zero counts as success. Any other value goes to the fail path, which still
            // post-processes the reply parameters.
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

            // The check comes first so the message is only formatted when info logging is enabled.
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
        /// The fail callback is optional. Post-processing runs whether or not a callback was given.
        /// </summary>
        protected virtual void CallFailHandler(short errorCode, Dictionary<byte, object> dictionary)
        {
            if (OnFail != null)
                OnFail.Invoke(errorCode);
            PostProcess(dictionary);
        }

        /// <summary>
        /// Post-processing always follows the raw handler, even when no handler is set.
        /// </summary>
        protected virtual void CallHandler(Dictionary<byte, object> dictionary)
        {
            if (_onResponseResponseHandler != null)
                _onResponseResponseHandler.Invoke(dictionary);
            PostProcess(dictionary);
        }

        protected abstract void PostProcess(Dictionary<byte, object> dictionary);
        public abstract byte Code { get; }
        protected virtual bool IsEncrypted { get { return false; } }
    }
}
