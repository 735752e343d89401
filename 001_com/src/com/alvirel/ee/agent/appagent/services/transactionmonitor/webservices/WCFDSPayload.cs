/*
 * A SOAP payload whose header comes from the base-class reflector cast to WCFDSEndPointReflector.
 * With no reflector it returns null, and a reflector of another type makes the cast throw
 * InvalidCastException.
 */
using System;
using System.Collections.Concurrent;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using AlviRel.Agent.Interceptors.Entry_Points.WCF;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices
{
    public class WCFDSPayload : SOAPPayload
    {

        public WCFDSPayload() : base()
        { }

        public override String getHeader()
        {
            if(reflector == null)
            {
                return null;
            }
            return ((WCFDSEndPointReflector)reflector).getHeader();
        }

    }
}
