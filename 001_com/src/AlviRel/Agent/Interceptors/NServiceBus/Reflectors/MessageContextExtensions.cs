/*
 * Derives a receive address from whichever of the two NServiceBus message-context interfaces the
 * given context implements.
 */
using System;
using AlviRel.Agent.Interceptors.NServiceBus.Utils;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.NServiceBus.Reflectors
{
    public static class MessageContextExtensions
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.MessageContextExtensions");

        public static string ReceiveAddress(this IMessageContext messageContext)
        {
            // The version 8 interface is tested first, so a context matching both interfaces uses
            // its ReceiveAddress property rather than a header.
            if (messageContext is IMessageContext_v_8_0_0 iMessageContext_v_8_0_0)
            {
                return iMessageContext_v_8_0_0.ReceiveAddress;
            }

            if (messageContext is IMessageContext_v_6_0_0 iMessageContext_v_6_0_0)
            {
                // For version 6 the value comes from the originating-endpoint header. When that
                // header is absent, the headers are traced and the literal not_found is returned
                // instead of null.
                if (iMessageContext_v_6_0_0.Headers.TryGetValue("NServiceBus.OriginatingEndpoint", out string receivedDestinationHeader))
                {
                    return receivedDestinationHeader;
                }

                Log.Debug(@"Cannot get Received Destination header from the Message Context: ""NServiceBus.OriginatingEndpoint""");
                NServiceBusUtils.TraceHeaders(iMessageContext_v_6_0_0.Headers, Log);
                return "not_found";
            }

            // Any other context type ends in an ArgumentOutOfRangeException, and nothing here
            // catches it.
            throw new ArgumentOutOfRangeException(nameof(messageContext), $"Cannot get Received Destination for unexpected message context: <{messageContext.GetType()}>");
        }
    }
}
