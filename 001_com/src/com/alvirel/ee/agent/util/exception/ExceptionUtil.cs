/*
 * Returns an exception's message, adding the fault detail when the caller-supplied type name is
 * the generic FaultException`1.
 */
using AlviRel.Common.Utilities.Reflection;
using System;

namespace com.alvirel.ee.agent.util.exception
{
    public class ExceptionUtil
    {
        private static readonly ReflectorActivator<object, IFaultException> _faultExceptionActivator =
            new ReflectorActivator<object, IFaultException>(ReflectorType.Strong);

        public static string getExceptionMessage(string exceptionName, Exception t)
        {
            switch (exceptionName)
            {
                // We need to do some additional work for the FaultException case
                case "FaultException`1":
                    // The reflection wrapper reads Detail from t; a null detail leaves just the
                    // plain message.
                    var detail = _faultExceptionActivator.New(t).Wrapper.Detail;
                    return detail == null ? t.Message : $"{t.Message} with detail: {detail}";
                default:
                    return t.Message;
            }
        }
    }
}
