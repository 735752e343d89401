/*
 * Holds the state of one intercepted method call: the target object, the class and method names,
 * the argument values, and later the thrown exception or the return value. An instance can be
 * built directly, or made empty, filled by init and cleared by reset for reuse. Static helpers
 * derive argument types and build the diagnostic string from raw call values without creating an
 * instance.
 */
using System;
using System.Runtime.CompilerServices;

namespace com.alvirel.ee.agent.appagent.entrypoint.bciengine
{
    using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;

    /// <summary>
    /// Represents the environment of the method being executed and the state of an instrumentation algorithm
    /// </summary>
    public class MethodExecutionEnvironment
    {
        /// <summary>
        /// Shared by all callers, so calling init, reset or the setters on it changes it for every
        /// one of them.
        /// </summary>
        public static readonly MethodExecutionEnvironment NULL_METHOD_ENV = new MethodExecutionEnvironment(null, "", "", new object[0]);

        private object invokedObject;
        private string className;
        private string methodName;
        private object[] paramValues;
        private Exception thrownException;
        private object returnValue;

        /// <summary>
        /// Shared zero-length result for null or empty argument arrays, so those calls allocate
        /// nothing.
        /// </summary>
        private static Type[] EMPTY_CLAZZ = new Type[0];

        public MethodExecutionEnvironment()
        {
        }

        public MethodExecutionEnvironment(object invokedObject, string className, string methodName, object[] paramValues)
        {
            // Delegates to init so both construction paths set the same four fields; the exception
            // and the return value stay null.
            init(invokedObject, className, methodName, paramValues);
        }

        public void init(object invokedObject, string className, string methodName, object[] paramValues)
        {
            this.invokedObject = invokedObject;
            this.className = className;
            this.methodName = methodName;
            this.paramValues = paramValues;
        }

        public void reset()
        {
            // Passes nulls through init, then clears the two result fields that init does not
            // touch. This leaves the object like one made by the parameterless constructor.
            init(null, null, null, null);
            thrownException = null;
            returnValue = null;
        }

        public string getClassName()
        {
            return className;
        }

        public object getInvokedObject()
        {
            return invokedObject;
        }

        public string getMethodName()
        {
            return methodName;
        }

        public object[] getParamValues()
        {
            return paramValues;
        }

        public Exception getThrownException()
        {
            return thrownException;
        }

        public void setThrownException(Exception thrownException)
        {
            this.thrownException = thrownException;
        }

        public object getReturnValue()
        {
            return returnValue;
        }

        public void setReturnValue(object returnValue)
        {
            this.returnValue = returnValue;
        }

        public string safeGetClassName()
        {
            // Prefers the runtime type of the target, so a subclass instance reports its own short
            // type name (Name, without the namespace). With no target object, the stored className
            // is used instead.
            if (invokedObject != null)
            {
                return invokedObject.GetType().Name;
            }
            else
            {
                return className;
            }
        }

        public string getClassAndMethodName()
        {
            // For example, a target of type OrderService and the method name Save give
            // OrderService.Save. With no target and a null className the result is .Save, because
            // string concatenation treats null as empty.
            return safeGetClassName() + "." + getMethodName();
        }

        public Type[] getParamClasses()
        {
            return getParamClasses(paramValues);
        }

        public static Type[] getParamClasses(object[] paramValues)
        {
            if (paramValues == null || paramValues.Length == 0)
            {
                return EMPTY_CLAZZ;
            }

            Type[] childClazz = new Type[paramValues.Length];
            int i = 0;
            // Null arguments are skipped without advancing i, so the types are packed to the front
            // and the unfilled slots at the end stay null. For example, the values {"a", null, 5}
            // give {String, Int32, null}.
            foreach (var paramValue in paramValues)
            {
                if (paramValue != null)
                {
                    childClazz[i++] = paramValue.GetType();
                }
            }
            return childClazz;
        }

        public override string ToString()
        {
            // RuntimeHelpers.GetHashCode gives the identity hash, ignoring any overridden
            // GetHashCode, and returns 0 for a null target. Argument types are listed through
            // CollectionHelper.asList.
            return "MethodExecutionEnvironment{ invokedObject='" + (invokedObject == null ? "NULL" : invokedObject.GetType().Name) + "' className='" + className + "', methodName='" + methodName + "', invokedObject hashcode='" + RuntimeHelpers.GetHashCode(invokedObject) + "', paramValues =" + CollectionHelper.asList(getParamClasses()) + ", thrownException=" + thrownException + ", returnValue class =" + (returnValue == null ? null : returnValue.GetType().Name) + "}";
        }

        public static string ToString(object invokedObject, string className, string methodName, object[] paramValues)
        {
            // Same text as the instance ToString, without the exception and return-value parts.
            return "MethodExecutionEnvironment{ invokedObject='" + (invokedObject == null ? "NULL" : invokedObject.GetType().Name) + "' className='" + className + "', methodName='" + methodName + "', invokedObject hashcode='" + RuntimeHelpers.GetHashCode(invokedObject) + "', paramValues =" + CollectionHelper.asList(getParamClasses(paramValues)) + "}";
        }

        public static string ToString(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue)
        {
            return "MethodExecutionEnvironment{ invokedObject='" + (invokedObject == null ? "NULL" : invokedObject.GetType().Name) + "' className='" + className + "', methodName='" + methodName + "', invokedObject hashcode='" + RuntimeHelpers.GetHashCode(invokedObject) + "', paramValues =" + CollectionHelper.asList(getParamClasses(paramValues)) + ", thrownException=" + thrownException + ", returnValue class =" + (returnValue == null ? null : returnValue.GetType().Name) + "}";
        }
    }
}
