/*
 * Adapts an NServiceBus transport message to the JMS message reflector model. Everything goes
 * through the message's "Headers" dictionary, which is reached with one static reflected getter.
 * AddCorrelationHeader writes the correlation header and the destination into that dictionary on
 * the sending side. On the receiving side, the header is exposed as the property "ralbevelheader",
 * and the destination comes from the same dictionary. Header read and write failures are caught
 * and logged at Error the first time and at Trace after that.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms;

namespace AlviRel.Agent.Interceptors.Reflectors
{
    public class NServiceBusReflector : JMSMessageReflector
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.correlation.NServiceBusReflector");

        public static bool NServiceBusSingleThreaded { get; set; } = true;

        internal const string QueueKey = "ADQueueName";
        /// <summary>
        /// Both keys are written by AddCorrelationHeader; QueueKey is read back by getDestination
        /// and CorrelationKey by GetCorrelationHeader.
        /// </summary>
        internal const string CorrelationKey = "ADCorrelationHeader";

        public NServiceBusReflector(object invokedObject) : base(invokedObject) { }

        private static bool _reportedSetHeaderException;
        private static bool _reportedGetHeaderException;

        private static DynamicMethodUtils.SafeGetterDelegate<IDictionary<string, string>, object> _dictionaryGetter;

        public override bool propertyExists(string property)
        {
            // Only this one property name exists, and only when there is a message.
            return property == "ralbevelheader"
                && message != null;
        }

        public override object getMessageProperty(JMSPropertyType propertyType, string property)
        {
            if (property == "ralbevelheader")
            {
                // The same name always maps to the stored correlation header; every other name
                // gives null.
                return GetCorrelationHeader();
            }
            return null;
        }

        public override JMSDestination getDestination()
        {
            var result = "";
            var found = false;
            if (message != null)
            {
                var dict = GetMessageDictionary(message);
                // Keys are tried in order, and the first one present wins: for example, with no
                // ADQueueName but with ReplyToAddress "orders", the destination is "orders".
                found = dict.TryGetValue(QueueKey, out result)
                    || dict.TryGetValue("NServiceBus.ReplyToAddress", out result)
                    || dict.TryGetValue("NServiceBus.OriginatingEndpoint", out result);
            }
            if (!found)
                result = "NServiceBusQueue";

            // The same string is passed as both the name and the second name argument.
            return new JMSDestination(MessageDestinationType.QUEUE, result, result);
        }

        public override string getJMSCorrelationID()
        {
            return null;
        }

        public override MessageType getMessageType()
        {
            return MessageType.OBJECT;
        }

        public static IDictionary<string, string> GetMessageDictionary(object transportMessage)
        {
            DynamicMethodUtils.InitOnceGetterDelegate(ref _dictionaryGetter, transportMessage, "Headers");
            // There is no try here; AddCorrelationHeader and GetCorrelationHeader catch failures
            // from this call, but getDestination does not.
            return _dictionaryGetter.Call(transportMessage);
        }

        public static void AddCorrelationHeader(object transportMessage, string transactionHeader, string destination)
        {
            try
            {
                var headers = GetMessageDictionary(transportMessage);
                headers[CorrelationKey] = transactionHeader;
                // The indexer overwrites any existing values for both keys.
                headers[QueueKey] = destination;
            }
            catch (Exception e)
            {
                Log.Log(_reportedSetHeaderException ? LogLevel.Trace : LogLevel.Error, e, "Setting NServiceBus correlation header is throwing exception");
                _reportedSetHeaderException = true;
            }
        }

        private string _correlationHeader;
        public string GetCorrelationHeader()
        {
            // A missing key leaves the field null, so the lookup runs again on the next call.
            if (_correlationHeader == null)
            {
                try
                {
                    // TryGetValue writes straight into the cache field and sets it to null on a
                    // miss.
                    GetMessageDictionary(message).TryGetValue(CorrelationKey, out _correlationHeader);
                }
                catch (Exception e)
                {
                    Log.Log(_reportedGetHeaderException ? LogLevel.Trace : LogLevel.Error, e, "Getting NServiceBus correlation header is throwing exception");
                    _reportedGetHeaderException = true;
                }
            }

            return _correlationHeader;
        }

        
    }

}
