/*
 * Turns error codes from the order and price wrappers into message text or exceptions.
 * ThrowOnError returns silently for OK and otherwise throws InvalidOperationException carrying the
 * wrapper's own error string.
 */
using System;
using Transact.CommonEnums;
using TAOrderAPIWrapper;
using TAPriceEngineAPIWrapper;

namespace TransactPlugin.Extensions
{
    internal static class ErrorsExtensions
    {
        /// <summary>
        /// Both overloads compare against OK before any lookup, so the wrapper is only asked for
        /// text when there is an error.
        /// </summary>
        public static void ThrowOnError(this enumErrors errorCode, OrderAPIWrapper orderApi)
        {
            if (errorCode != enumErrors.OK)
                throw new InvalidOperationException(errorCode.ErrorText(orderApi));
        }

        public static void ThrowOnError(this enumErrors errorCode, TAPriceAPIWrapper priceApi)
        {
            if (errorCode != enumErrors.OK)
                throw new InvalidOperationException(errorCode.ErrorText(priceApi));
        }

        public static string ErrorText(this enumErrors errorCode, TAPriceAPIWrapper priceApi)
        {
            return priceApi.GetErrorString(errorCode);
        }

        public static string ErrorText(this enumErrors errorCode, OrderAPIWrapper orderApi)
        {
            return orderApi.GetErrorString(errorCode);
        }
    }
}
