/*
 * Exit interceptor for the sender's ScheduleMessageAsync call. It inherits all timing, backend and
 * correlation behaviour from the base class, changing only the name. The correlation header is
 * written onto the single message passed as the first argument.
 */
using System;

using AlviRel.Agent.Interceptors.MicrosoftAzureServiceBusCore.Reflectors;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.MicrosoftAzureServiceBusCore
{
    internal class MessageSenderScheduleMessageAsyncInterceptor : AMessageSenderInterceptor
    {
        private static readonly LazyLogger Log =
            new LazyLogger("com.alvirel.tm.MessageSenderScheduleMessageAsyncInterceptor");

        public override string getName()
        {
            return "Microsoft Azure Service Bus Core MessageSender Exit ScheduleMessageAsync";
        }

        protected internal override void ReplaceHeader(object invokedObject, object[] paramValues,
            Exception thrownException, object returnValue, string headerName, string headerValue)
        {
            // The first argument is a single message; when it is null, only a debug line is logged
            // and the call goes out without a correlation header.
            var message = paramValues[0];
            if (message == null)
            {
                Log.Debug("Cannot set correlation header if Message is null");
                return;
            }

            MessageReflector.SetProperty(message, headerName, headerValue);
        }
    }
}
