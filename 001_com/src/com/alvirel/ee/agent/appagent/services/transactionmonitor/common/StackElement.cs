/*
 * Holds the class and method names taken from a stack trace frame, plus a call type that is set
 * afterwards, and behaves as a value object. Equality and the hash code use all three fields, and
 * a null field matches only another null. Two elements built from different frames therefore match
 * in maps and sets when their names and call type agree. The call type can change after
 * construction, so setting it on an element that is already in a hashed collection changes that
 * element's hash.
 */
using System;
using com.alvirel.ee.controller.api.constants;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{

    public class StackElement
    {

        private CallType? callType;
        private String className;
        private String methodName;

        /// <summary>
        /// The call type starts as null and changes only through setCallType.
        /// </summary>
        public StackElement(StackTraceElement traceElement)
        {
            className = traceElement.getClassName();
            methodName = traceElement.getMethodName();
        }

        public virtual CallType? getCallType()
        {
            return callType;
        }

        public virtual String getClassName()
        {
            return className;
        }

        public virtual String getMethodName()
        {
            return methodName;
        }

        public virtual void setCallType(CallType? callType)
        {
            this.callType = callType;
        }

        public override bool Equals(Object o)
        {
            if ((object)this == o)
            {
                return true;
            }
            if (o == null || GetType() != o.GetType())
            {
                return false;
            }

            StackElement that = (StackElement)o;

            // The static object Equals handles a null call type on either side and compares the
            // boxed enum values.
            if (!Equals(callType, that.callType))
            {
                return false;
            }
            if (className != null ? !className.Equals(that.className) : that.className != null)
            {
                return false;
            }
            if (methodName != null ? !methodName.Equals(that.methodName) : that.methodName != null)
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // Combines the fields with the multiply-by-31 scheme. A null field adds 0, which
            // matches the null handling in Equals.
            int result = (callType != null) ? callType.GetHashCode() : 0;
            result = 31 * result + (className != null ? className.GetHashCode() : 0);
            result = 31 * result + (methodName != null ? methodName.GetHashCode() : 0);
            return result;
        }

        public override String ToString()
        {
            return "StackElement{" +
                    "callType=" + callType +
                    ", className='" + className + '\'' +
                    ", methodName='" + methodName + '\'' +
                    '}';
        }
    }
}
