/*
 * Exit interceptor for the sender's SendAsync call. It writes the correlation header onto every
 * message in the list passed as the first argument, so a batch send is correlated as one exit
 * call.
 */
using System;
using System.Collections;

using AlviRel.Agent.Interceptors.MicrosoftAzureServiceBusCore.Reflectors;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.MicrosoftAzureServiceBusCore
{
    internal class MessageSenderSendAsyncInterceptor : AMessageSenderInterceptor
    {
        private static readonly LazyLogger
            Log = new LazyLogger("com.alvirel.tm.MessageSenderSendAsyncInterceptor");

        protected internal override void ReplaceHeader(object invokedObject, object[] paramValues,
            Exception thrownException, object returnValue, string headerName, string headerValue)
        {
            // An argument that is not an IList also becomes null here and is skipped with the same
            // debug message.
            var messages = paramValues[0] as IList;
            if (messages == null)
            {
                Log.Debug("Cannot set correlation header if Messages list is null");
                return;
            }

            // Every message in the batch gets the identical header name and value.
            foreach (var message in messages)
            {
                MessageReflector.SetProperty(message, headerName, headerValue);
            }
        }
    }
}
