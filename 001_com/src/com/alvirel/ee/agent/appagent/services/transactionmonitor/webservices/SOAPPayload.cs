/*
 * Reads a correlation header from an incoming web request and exposes endpoint details for
 * transaction monitoring. getHeader picks the source. When a WCF OperationContext is current it
 * calls getWCFHeader, which checks the SOAP message headers and then the HTTP request headers.
 * Otherwise, if setWebServiceObject supplied an object, it calls getWebServiceHeader, which reads
 * that object's HttpContext and can fall back to the SOAP header collection. Service, port,
 * operation and transport values come from the reflector set by init and are cached until reset
 * clears them. Static flags shared by all instances lower repeat failure logs from Warn to Debug.
 */
using System;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Web;
using System.Web.Services.Protocols;
using System.Xml;

using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using AlviRel.Agent.Interceptors.Entry_Points.WCF;
using com.alvirel.ee.agent.util.reflect;

using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;
using System.Linq.Expressions;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices
{
    public class SOAPPayload : AMatchPointPayload
    {
        private static readonly LazyLogger Log = new LazyLogger("SOAPPayload");
        private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.SOAPPayload");

        /// <summary>
        /// Includes non-public and static members so the dynamic getters can reach properties such
        /// as IncomingMessage and IsDisposed whatever their visibility.
        /// </summary>
        private const BindingFlags AllMembers = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// When true, getWebServiceHeader also scans the SOAP header collection if the HTTP request
        /// has no correlation header; it starts as false.
        /// </summary>
        public static bool WebServiceReadSoapCorrelationHeader = false;
        /// <summary>
        /// Becomes true once a SOAP header read failure has been written, after which later
        /// failures are logged at Debug.
        /// </summary>
        private static bool _hasLoggedSoapCorrelationHeaderReadFailureForWebService = false;

        //Get the header from WCF Service

        private static bool isLoggedWCF = false;
        /// <summary>
        /// getHeader writes only its first caught exception; later ones are dropped.
        /// </summary>
        private static bool isLoggedGetHeader = false;

        /// <summary>
        /// Both delegates are filled through InitOnceGetterDelegate by ref and then reused across
        /// calls and instances; one reads IncomingMessage from the context, the other IsDisposed
        /// from the message.
        /// </summary>
        private static DynamicMethodUtils.SafeGetterDelegate<Message, OperationContext> _getIncomingMessage;
        private static DynamicMethodUtils.SafeGetterDelegate<bool, Message> _getIsDisposed;

        private object webServiceObject;
        protected internal IEndPointReflector reflector;
        private string webServiceName;
        private string wsdlPort;
        private string operationName;
        private string transportURL;
        private string soapAction;
        private bool gotSoapAction;
        private string wsdlFile;

        /// <summary>
        /// Returns null when there is no current context, no incoming message, a disposed message
        /// or no header; exceptions are caught and logged, never thrown.
        /// </summary>
        public static string getWCFHeader()
        {
            var operationContext = OperationContext.Current;
            string correlationHeader = null;
            if (operationContext != null)
            {
                // seeing random errors in this piece of code. So logging the exceptions..
                try
                {
                    DynamicMethodUtils.InitOnceGetterDelegate<Message, OperationContext>(ref _getIncomingMessage, (object)operationContext, "IncomingMessage", false, AllMembers);

                    Message incomingMessage = _getIncomingMessage.Call(operationContext);
                    if (incomingMessage != null)
                    {
                        DynamicMethodUtils.InitOnceGetterDelegate<bool, Message>(ref _getIsDisposed, (object)incomingMessage, "IsDisposed", false, AllMembers);

                        // Header reads happen only while the message is not disposed; otherwise
                        // the result stays null.
                        if (!_getIsDisposed.Call(incomingMessage))
                        {
                            // FindHeader returns -1 when no header matches that name and
                            // namespace, so the index check guards GetHeader.
                            var hindex = operationContext.IncomingMessageHeaders.FindHeader("ralbevelheader", "http://alvirel.com");

                            if (hindex >= 0)
                            {
                                correlationHeader = operationContext.IncomingMessageHeaders.GetHeader<string>(hindex);
                            }

                            // The HTTP transport headers are consulted only when the SOAP header
                            // is missing or empty, so a value in the SOAP envelope wins over one
                            // sent as an HTTP header.
                            if (string.IsNullOrEmpty(correlationHeader) && operationContext.IncomingMessageProperties != null)
                            {
                                Object propertyValue;
                                if (operationContext.IncomingMessageProperties.TryGetValue(HttpRequestMessageProperty.Name, out propertyValue))
                                {
                                    var requestImfo = propertyValue as HttpRequestMessageProperty;
                                    if (requestImfo != null && requestImfo.Headers != null && requestImfo.Headers.Count > 0)
                                    {
                                        correlationHeader = requestImfo.Headers.Get("ralbevelheader");
                                    }
                                }
                            }
                        }
                    }

                }
                catch (Exception exc)
                {
                    // The first failure is logged at Warn and every later one at Debug, because
                    // the flag is set after logging.
                    Log.Log(isLoggedWCF ? LogLevel.Debug : LogLevel.Warn, exc, "Exception while finding WCF header, exception");
                    isLoggedWCF = true;
                }
            }

            return correlationHeader;
        }

        //Get the header from webservice
        public static string getWebServiceHeader(object webServiceObject)
        {
            if (webServiceObject != null)
            {
                HttpContext webserviceContext;
                // Reads the Context property of the service object through a cached dynamic
                // getter, including non-public members.
                var getWebServiceContextDeleg = DynamicMethodUtils.InitOnceGetterDelegateCache<HttpContext, object>(webServiceObject, "Context", false, AllMembers);
                webserviceContext = getWebServiceContextDeleg.Call(webServiceObject);
                if (webserviceContext != null)
                {
                    var header = webserviceContext.Request.Headers["ralbevelheader"];
                    if (header == null && SOAPPayload.WebServiceReadSoapCorrelationHeader)
                    {
                        header = getHeaderFromWebServiceContextSOAPHeaders(webserviceContext);
                    }

                    return header;
                }
            }

            return null;
        }

        private static string getHeaderFromWebServiceContextSOAPHeaders(HttpContext webServiceContext)
        {
            try
            {
                object webServiceObject = webServiceContext;
                // Follows the dotted member chain from the HttpContext to the protocol message's
                // header collection; if any step yields something that is not a
                // SoapHeaderCollection, the cast gives null and the method returns null.
                Object webServiceSOAPHeaderCollection = ReflectionUtility.invokeSimpleGetterRecursiveWithString(webServiceObject, "_handler._originalHandler.protocol.Message.Headers", null, false);
                var soapHeaderCollection = webServiceSOAPHeaderCollection as SoapHeaderCollection;
                if (soapHeaderCollection != null)
                {
                    foreach (SoapHeader soapHeader in soapHeaderCollection)
                    {
                        // Only SoapUnknownHeader entries are examined, and the inner text of the
                        // first one whose element name matches is returned.
                        var somexmlHeader = soapHeader as SoapUnknownHeader;
                        if (somexmlHeader != null)
                        {
                            XmlElement xmlCorrelationHeaderElement = somexmlHeader.Element;
                            // XmlElement.Name includes any prefix, so a prefixed element such as
                            // "x:ralbevelheader" does not match.
                            if (xmlCorrelationHeaderElement.Name == "ralbevelheader")
                            {
                                return xmlCorrelationHeaderElement.InnerText;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                var logLevel = _hasLoggedSoapCorrelationHeaderReadFailureForWebService ? LogLevel.Debug : LogLevel.Warn;
                // The flag is set only when the chosen level is enabled. For example, with Warn
                // disabled the flag stays false, so every later failure is again tried at Warn and
                // dropped.
                if (Log.IsEnabled(logLevel))
                {
                    _hasLoggedSoapCorrelationHeaderReadFailureForWebService = true;
                    Log.Log(logLevel, e, "Cannot get correlation header from WebServiceContext SOAP Headers");
                }
            }

            return null;
        }

        public void setWebServiceObject(object webServiceObject)
        {
            this.webServiceObject = webServiceObject;
        }

        public IEndPointReflector getReflector()
        {
            return reflector;
        }

        /// <summary>
        /// The WCF path is chosen by the presence of OperationContext.Current, not by the reflector
        /// type. With neither a context nor a web service object the result is null, and any
        /// exception also yields null.
        /// </summary>
        public virtual string getHeader()
        {
            string header = null;
            try
            {
                OperationContext ctx = OperationContext.Current;
                // context will be set if this is for a WCF service
                if (ctx == null)
                {
                    if (webServiceObject != null)
                    {
                        header = getWebServiceHeader(webServiceObject);
                    }
                }
                else
                {
                    header = getWCFHeader();
                }
            }
            catch (Exception e)
            {
                if (!isLoggedGetHeader)
                {
                    isLoggedGetHeader = true;
                    Log.Warn($"Exception trying to get header, exception: {e}");
                }
            }

            return header;
        }

        public bool isWcfRequest()
        {
            // Depends only on the reflector's runtime type, so a null reflector gives false.
            return reflector is WCFEndPointReflector || reflector is WCFDSEndPointReflector;

        }

        public SOAPPayload()
        {
        }

        /// <summary>
        /// Does the same as init but without returning the instance; init allows chaining and reuse
        /// of an existing object.
        /// </summary>
        [Obsolete]
        public SOAPPayload(IEndPointReflector reflector)
        {
            this.reflector = reflector;
            if (logger.IsDebugEnabled && reflector != null)
            {
                logger.Debug($"Class name of reflector is {reflector.GetType().getName()}");
            }
        }

        /// <summary>
        /// Sets the reflector used by the lazy getters below, and by isWcfRequest, and returns this
        /// instance.
        /// </summary>
        public virtual SOAPPayload init(IEndPointReflector reflector)
        {
            this.reflector = reflector;
            if (logger.IsDebugEnabled && reflector != null)
            {
                logger.Debug($"Class name of reflector is {reflector.GetType().getName()}");
            }

            return this;
        }

        /// <summary>
        /// Clears the per-request cached values and the web service object; the static flags and
        /// delegates are left unchanged.
        /// </summary>
        public override void reset()
        {
            reflector = null;
            webServiceName = null;
            wsdlPort = null;
            operationName = null;
            transportURL = null;
            wsdlFile = null;
            soapAction = null;
            gotSoapAction = false;
            resetDotNet();
        }

        private void resetDotNet()
        {
            webServiceObject = null;
        }

        /// <summary>
        /// A null field means not yet fetched, so a reflector that returns null is asked again on
        /// each call. A reflector must have been set through init or the constructor before this is
        /// called.
        /// </summary>
        public virtual string getWebServiceName()
        {
            if (webServiceName == null)
            {
                webServiceName = reflector.getWebServiceName();
            }

            return webServiceName;
        }

        public virtual string getWSDLPort()
        {
            if (wsdlPort == null)
            {
                wsdlPort = reflector.getWSDLPort();
            }

            return wsdlPort;
        }

        public virtual string getOperationName()
        {
            if (operationName == null)
            {
                operationName = reflector.getOperationName();
            }

            return operationName;
        }

        /// <summary>
        /// Unlike the other getters, a reflector failure here is swallowed and logged at Debug; the
        /// field stays null and the lookup is retried on the next call.
        /// </summary>
        public virtual string getTransportURL()
        {
            if (transportURL == null)
            {
                try
                {
                    transportURL = reflector.getTransportURL();
                }
                catch (Exception e)
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.Debug(e, "Failed to get transport URL");
                    }
                }
            }

            return transportURL;
        }

        /// <summary>
        /// Builds the text through the getters, so calling it fills the name caches and needs a
        /// reflector, e.g. SOAPPayload[webServiceName='Orders', operationName='Get'].
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SOAPPayload");
            sb.Append("[webServiceName='").Append(getWebServiceName()).Append('\'');
            sb.Append(", operationName='").Append(getOperationName()).Append('\'');
            sb.Append(']');
            return sb.ToString();
        }
    }
}
