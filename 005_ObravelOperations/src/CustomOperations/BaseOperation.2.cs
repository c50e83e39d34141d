using System;
using System.Collections.Generic;
using Obravel.Logger;
using Obravel.Operations.DataTransferObjects;
using Obravel.Operations.RequestAndResponse;

namespace Obravel.Operations.CustomOperations
{
    /// <summary>
    /// T is the request, TR the typed reply and TR1 the post-processed DTO. T1 and T2 are code
    /// value types. TR and TR1 need a parameterless constructor so a DTO can be built from the
    /// parameters.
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

        protected void SendRequest(OperationResponseHandler<TR> onResponse, Dictionary<byte, object> opParameters = null, FailCallback onFail = null)
        {
            // These fields are overwritten on each send. A second request made before the first
            // reply arrives takes over both callbacks, so the earlier caller never hears back.
            OnResponseHandler = onResponse;
            OnFail = onFail;

            // This throws if RequestAction was never assigned.
            RequestAction.Invoke(Code, opParameters, IsEncrypted);
        }

        protected override void CallHandler(Dictionary<byte, object> dictionary)
        {
            if (OnResponseHandler != null)
            {
                // Mapping throws when the reply lacks a non-optional key. In that case neither the
                // handler nor post-processing runs.
                TR response = dictionary.ToDTO<TR>();

                if (Log.ShouldLog(LogLevel.Info))
                {
                    Log.i(response);
                }

                OnResponseHandler.Invoke(response);
            }
            PostProcess(dictionary);
        }

        protected override void PostProcess(Dictionary<byte, object> dictionary)
        {
            // This runs on every reply, event and failure, so every non-optional key of TR1 has to
            // be present in all of them.
            TR1 postResponse = dictionary.ToDTO<TR1>();
            if (Log.ShouldLog(LogLevel.Info))
            {
                Log.i(postResponse);
            }
            // This throws if OnPostProcessHandler was never assigned.
            OnPostProcessHandler(postResponse);
        }

        public override byte Code
        {
            // Convert.ToByte throws OverflowException when CodeType converts to a value above 255.
            get { return Convert.ToByte(CodeType); }
        }

        protected abstract T1 CodeType { get; }
        protected abstract T2 ErrorCodeType { get; }
        public Action<TR1> OnPostProcessHandler { get; set; }
        protected OperationResponseHandler<TR> OnResponseHandler;
    }
}
