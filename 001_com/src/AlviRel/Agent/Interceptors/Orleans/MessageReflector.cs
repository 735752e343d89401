using System.Reflection;
using System.Collections.Generic;
using AlviRel.Common.Utilities.Injection;

namespace AlviRel.Agent.Interceptors.Orleans
{
    /// <summary>Hides reflection for Message class so call sites are less cluttered.</summary>
    class MessageReflector
    {
        private object message;

        /// <summary>Parameter must be an Orleans.Runtime.Message.</summary>
        public MessageReflector(object message)
        {
            this.message = message;
        }

        const string RequestContextDataName = "RequestContextData";
        static readonly object RequestContextLock = new object();
        static bool RequestContextDataPropertyRetrieved = false;
        private static PropertyInfo RequestContextDataProperty;

        #region RequestContextData
        static DynamicMethodUtils.SafeGetterDelegate<Dictionary<string, object>, object> _getRequestContextData;

        ///<summary>This property is present in Orleans 1-3.x, but not 4.</summary>
        public Dictionary<string, object> RequestContextData
        {
            get
            {
                // The delegate is static and built once from the first message, then shared by all
                // reflector instances.
                DynamicMethodUtils.InitOnceGetterDelegate(ref _getRequestContextData, message, RequestContextDataName);
                return _getRequestContextData.Call(message);
            }
            set
            {
                // A null message is ignored, so setting the context on it does nothing.
                if (message == null)
                    return;

                //Retrieve property info using reflection only once to prevent performance degradation
                //  under high loads. Race conditions are benign since this operation is idempotent.
                if (!RequestContextDataPropertyRetrieved)
                {
                    lock (RequestContextLock)
                    {
                        // Checked again under the lock because another thread may have cached the
                        // property while this one waited.
                        if (!RequestContextDataPropertyRetrieved)
                        {
                            // Looked up on the first message's runtime type only; every later
                            // message is assumed to share that type. If the property is absent,
                            // null is cached and every later set does nothing.
                            RequestContextDataProperty = message.GetType().GetProperty(RequestContextDataName);
                            // Set only after the property is stored, so a thread that sees true
                            // outside the lock also sees the cached property.
                            RequestContextDataPropertyRetrieved = true;
                        }
                    }
                }

                //Check that the property exists before attempting to set the value.
                //Check is not performed via .FilterProperties or HasProperty, because
                //  those use Reflection every time.
                if (RequestContextDataProperty != null)
                    RequestContextDataProperty.SetValue(message, value);
            }
        }
        #endregion

        static readonly string[] TargetSiloProperty = {"TargetAddress", "Silo" };
        static DynamicMethodUtils.SafeGetterDelegate<object, object> _getTargetSiloAddress;
        static SiloAddressReflector getTargetSiloAddress(object message)
        {
            DynamicMethodUtils.InitOnceGetterDelegate(ref _getTargetSiloAddress, message, TargetSiloProperty);

            var result = _getTargetSiloAddress.Call(message);
            // A missing target address gives null rather than a reflector wrapping null.
            if (result == null)
                return null;

            return new SiloAddressReflector(result);
        }

        static readonly string[] IdentityStringChain = { "TargetGrain", "IdentityString" };
        static DynamicMethodUtils.SafeGetterDelegate<string, object> _getIdentityString;

        public string TargetGrainIdentityString
        {
            get
            {
                DynamicMethodUtils.InitOnceGetterDelegate(ref _getIdentityString, message, IdentityStringChain);
                return _getIdentityString.Call(message);
            }
        }

        const string BodyObjectName = "bodyObject";
        static DynamicMethodUtils.SafeGetterDelegate<object, object> _getBodyObject;
        private object bodyObject;

        object BodyObject
        {
            get
            {
                // The body is cached per reflector. A null body is not remembered, so each access
                // repeats the lookup.
                if (bodyObject == null)
                {
                    DynamicMethodUtils.InitOnceGetterDelegate(ref _getBodyObject, message, BodyObjectName);
                    this.bodyObject = _getBodyObject.Call(message);
                }

                return bodyObject;
            }
        }

        const string InterfaceIdName = "InterfaceId";
        static DynamicMethodUtils.SafeGetterDelegate<int, object> _getInterfaceId;
        static int getInterfaceId(object invokeMethodRequest)
        {
            DynamicMethodUtils.InitOnceGetterDelegate(ref _getInterfaceId, invokeMethodRequest, InterfaceIdName);
            return _getInterfaceId.Call(invokeMethodRequest);
        }

        const string MethodIdName = "MethodId";
        static DynamicMethodUtils.SafeGetterDelegate<int, object> _getMethodId;
        static int getMethodId(object invokeMethodRequest)
        {
            DynamicMethodUtils.InitOnceGetterDelegate(ref _getMethodId, invokeMethodRequest, MethodIdName);
            return _getMethodId.Call(invokeMethodRequest);
        }

        ///<summary>Retrieve the grain interface ID from this message, or null if it's
        /// not a method-invoke request.</summary>
        public int? GrainInterfaceId
        {
            get
            {
                // A missing body means the message is not a method-invoke request, so no interface
                // id is read.
                if (BodyObject == null)
                    return null;

                return getInterfaceId(BodyObject);
            }
        }

        ///<summary>Retrieve the grain method ID from this message, or null if it's
        /// not a method-invoke request.</summary>
        public int? GrainMethodId
        {
            get
            {
                // Same rule as for the interface id: a missing body gives null instead of reading
                // a method id.
                if (BodyObject == null)
                    return null;

                return getMethodId(BodyObject);
            }
        }

        /// <summary>Retrieve a SiloAddressReflector instance representing the target silo.</summary>
        public SiloAddressReflector TargetSiloAddress
        {
            get
            {
                return getTargetSiloAddress(message);
            }
        }
    }
}
