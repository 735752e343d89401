/*
 * Extracts a correlation header from the first argument of an intercepted BizTalk call. The
 * argument's Context member is read through a cached getter delegate. A string value is then
 * fetched from that context by a reflective getter call. That value is parsed as XML, and the text
 * of its ralbevelheader element becomes CorrelationHeaderValue. Any missing piece along the way
 * ends init early and leaves the header null.
 */
using System.IO;
using System.Reflection;
using System.Xml;
using AlviRel.Common.Utilities.Injection;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.util.reflect;

namespace AlviRel.Agent.Services.TransactionMonitor.BizTalk
{
    class BizTalkPayload : AMatchPointPayload
    {
        // correlation header, if any
        public string CorrelationHeaderValue { get; private set; }

        private const int BaseMessageParamIndex = 0;
        private const string BaseMessageGetterName = "Context";

        private static readonly string[] CorrelationHeaderGetterParams = new[]
        {
            "Read(string/ralbevelheader, string/http://alvirel.com)"
        };

        public void init(object[] paramValues)
        {
            // An empty argument array means there is no message to read, so the header remains
            // null.
            if (paramValues.Length < BaseMessageParamIndex + 1)
            {
                return;
            }

            var baseMessageObject = paramValues[BaseMessageParamIndex];
            if (baseMessageObject == null)
            {
                return;
            }

            var baseMessageContextObject = DynamicMethodUtils
                .InitOnceGetterDelegateCache<object, object>(baseMessageObject, BaseMessageGetterName, false,
                                                             BindingFlags.Instance | BindingFlags.Static |
                                                             BindingFlags.Public | BindingFlags.NonPublic)
                .Call(baseMessageObject);
            if (baseMessageContextObject == null)
            {
                return;
            }

            // The as-cast turns any non-string result into null, which the empty check below
            // treats the same as no header.
            var content = ReflectionUtility.invokeSimpleGetterRecursiveWithStringParam(baseMessageContextObject,
                                                                                       CorrelationHeaderGetterParams,
                                                                                       null, false) as string;

            if (string.IsNullOrEmpty(content))
            {
                return;
            }

            // The context value is an XML fragment; the header is the text of its
            // ralbevelheader element.
            using (var reader = new StringReader(content))
            using (var xmlReader = XmlReader.Create(reader))
            {
                // If no such element exists the reader ends at end of input and the header stays
                // null.
                if (xmlReader.ReadToFollowing("ralbevelheader"))
                {
                    // Reads the element's text content; an element that contains child elements
                    // makes this call throw an XmlException.
                    CorrelationHeaderValue = xmlReader.ReadElementContentAsString();
                }
            }
        }
    }
}
