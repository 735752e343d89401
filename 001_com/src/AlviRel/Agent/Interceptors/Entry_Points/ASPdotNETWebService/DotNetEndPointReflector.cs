/*
 * Reads the web service and operation names from an invoked object that is expected to be a
 * System.Web.Services LogicalMethodInfo. If the object is any other type, the `as` cast yields
 * null and the member access throws. That exception is logged at debug level and the getter
 * returns null. The WSDL port and transport URL are always null.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices;

namespace AlviRel.Agent.Interceptors.Entry_Points.ASPdotNETWebService
{
    class DotNetEndPointReflector : IEndPointReflector

    {
        private static readonly AlviRel.Log.LazyLogger Log = new AlviRel.Log.LazyLogger("com.alvirel.tm.DotNetEndPointReflector");
        private readonly object invokedObject;

        public DotNetEndPointReflector(object invokedObject)
        {
            this.invokedObject = invokedObject;
        }

        public string getWebServiceName()
        {
            try
            {
                // Name is the declaring class's simple name, without its namespace.
                return (invokedObject as System.Web.Services.Protocols.LogicalMethodInfo).MethodInfo.DeclaringType.Name;
            }
            catch (Exception ex)
            {
                Log.Debug(ex, "failed to get web service name");
            }
            return null;
        }

        /// <summary>
        /// No port can be derived from a LogicalMethodInfo, so callers must accept null here.
        /// </summary>
        public string getWSDLPort()
        {
            return null;
        }

        public string getOperationName()
        {
            try
            {
                return (invokedObject as System.Web.Services.Protocols.LogicalMethodInfo).MethodInfo.Name;
            }
            catch (Exception ex)
            {
                Log.Debug(ex, "failed to get operation name");
            }
            return null;
        }

        public string getTransportURL()
        {
            return null;
        }
    }
}
