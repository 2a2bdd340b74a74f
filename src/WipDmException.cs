/*
 * Wraps a parsed WipDm error body and its HTTP response in a FluentRestException, and keeps that
 * error through binary serialization. Each public constructor builds the message from the error's
 * ToString and the status code, and passes the error code to the base.
 */
using System;
using System.Net.Http;
using System.Runtime.Serialization;
using Autodesk.Extensions;
using Autodesk.Http.Fluent.Implementation;

namespace Autodesk.WipDm.Client
{
    [Serializable]
    public class WipDmException : FluentRestException
    {
        /// <summary>
        /// The null-conditionals let a null response or error through: a null response leaves the
        /// status text blank, and a null error gives an empty error part and a null code.
        /// </summary>
        public WipDmException(WipDmError error, HttpResponseMessage input)
            : base(input, $"{error}, HTTP status: {input?.StatusCode}", error?.ErrorCode)
        {
            WipDmError = error;
        }

        /// <summary>
        /// The caller's message comes first, so "Lock failed" with status Conflict reads "Lock
        /// failed, WIP ErrorCode: …, HTTP status: Conflict".
        /// </summary>
        public WipDmException(WipDmError error, HttpResponseMessage input, string message)
            : base(input, $"{message}, {error}, HTTP status: {input?.StatusCode}", error?.ErrorCode)
        {
            WipDmError = error;
        }

        public WipDmException(WipDmError error,
            HttpResponseMessage input,
            string message,
            Exception innerException)
            : base(input, $"{message}, {error}, HTTP status: {input?.StatusCode}", error?.ErrorCode, innerException)
        {
            WipDmError = error;
        }

        protected WipDmException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            Check.IsNotNull(info, nameof(info));
            // The error is read back under its property name, the same key GetObjectData writes,
            // so the two must stay in step.
            WipDmError = (WipDmError) info.GetValue(nameof(WipDmError), typeof(WipDmError));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Check.IsNotNull(info, nameof(info));
            info.AddValue(nameof(WipDmError), WipDmError);
            base.GetObjectData(info, context);
        }

        public WipDmError WipDmError { get; }
    }
}
