/*
 * Carries the type and name that identify a call. The type is fixed at construction.
 * setDefaultName can later replace the name with a class name and mark it as a default, and
 * nothing here clears that mark.
 */
using System;
using com.alvirel.ee.controller.api.constants;

namespace com.alvirel.ee.agent.appagent.services.snapshot.spi
{
    public class CallIdentificationData
    {
        private readonly CallType? callType;
        private String identificationName;
        private bool defaultName;

        public CallIdentificationData(CallType? callType, String identificationName)
        {
            this.callType = callType;
            this.identificationName = identificationName;
        }

        public virtual CallType? getCallType()
        {
            return callType;
        }

        public virtual String getIdentificationName()
        {
            return identificationName;
        }

        public override String ToString()
        {
            // A null callType prints as nothing, giving for example "CallIdentificationData
            // {callType=,identificationName=x}". The default-name flag is not included.
            return "CallIdentificationData {" +
                    "callType=" + callType + "," +
                    "identificationName=" + identificationName +
                    '}';
        }


        public virtual void setDefaultName(String className)
        {
            identificationName = className;
            this.defaultName = true;
        }

        public virtual bool isDefaultName()
        {
            return defaultName;
        }

    }
}
