using AlviRel.Log;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.util.stringop;
using System;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    /// <summary>
    /// A utility class that provides methods for getting data, transforming data and matching various method criteria.
    /// The operational is used when a xml activity has been configured for a method/s and at a instrumentation points. 
    /// All method executions are intercepted and the actions are recorded and processed using the defined collection of xml 
    /// instructions in the activity.xml file
    /// </summary> 
    public class InstrumentationPointUtil
    {
        /// <summary>
        /// Two loggers are kept. The correlation logger is used only in extractObjectForMethod, so
        /// its trace and debug output can be turned on apart from the general warnings.
        /// </summary>
        private static readonly AlviRel.Log.ILogger logger = new LazyLogger("com.alvirel.InstrumentationPointUtil");

        private static readonly AlviRel.Log.ILogger correlationLogger = new LazyLogger("com.alvirel.tm.correlation.InstrumentationPointUtil");

        /// <summary>
        /// Gets data for the Method Invocation.
        /// </summary>
        /// <param name="invokedObject">the object on which the method was invoked. This can be null if the method was invoked is a static method</param>
        /// <param name="className">the class on which the method was invoked</param>
        /// <param name="methodName">the name of the method that was invoked</param>
        /// <param name="paramValues">the actual param values that were used to invoke the method</param>
        /// <param name="returnValue">the return value that was returned by the method. This will be null if either the method was
        /// void or an exception was thrown by the method</param>
        /// <param name="invocationTransformerConfig">the xml configuration that specifies how to extract data</param>
        /// <returns>the data that has been extracted from the method invocation context, based on the xml configuration.</returns>
        /// @deprecated This method is no longer called from the agent but is called
        /// from the older pre 4.2 tseg jar. Since previous releases don't
        /// do delegation this breaks everything.
        public static String getDataForMethod(Object invokedObject, String className, String methodName, Object[] paramValues, Object returnValue,
                                              MethodInvocationDataGathererConfig invocationTransformerConfig)
        {
            // Passes no error check, so failures are only logged, and Booleans are not converted
            // to metric values.
            return getDataForMethod(invokedObject, className, methodName, paramValues, returnValue, invocationTransformerConfig, null, false);
        }

        /// <summary>
        /// Same as the full overload, but with no error check, so failures are only logged.
        /// </summary>
        public static String getDataForMethod(Object invokedObject, String className, String methodName, Object[] paramValues, Object returnValue,
                                              MethodInvocationDataGathererConfig invocationTransformerConfig, Boolean returnMetricValue)
        {
            return getDataForMethod(invokedObject, className, methodName, paramValues, returnValue, invocationTransformerConfig, null, returnMetricValue);
        }

        /// <summary>
        /// Gets data for the Method Invocation.
        /// </summary>
        /// <param name="invokedObject">the object on which the method was invoked. This can be null if the method was invoked is a static method</param>
        /// <param name="className">the class on which the method was invoked</param>
        /// <param name="methodName">the name of the method that was invoked</param>
        /// <param name="paramValues">the actual param values that were used to invoke the method</param>
        /// <param name="returnValue">the return value that was returned by the method. This will be null if either the method was
        /// void or an exception was thrown by the method</param>
        /// <param name="invocationTransformerConfig">the xml configuration that specifies how to extract data</param>
        /// <param name="result">passes the result of the whether the gathering was successful back.</param>
        /// <returns>the data that has been extracted from the method invocation context, based on the xml configuration.</returns>
        public static String getDataForMethod(Object invokedObject, String className, String methodName, Object[] paramValues, Object returnValue,
                                              MethodInvocationDataGathererConfig invocationTransformerConfig, DataGathererErrorCheck result)
        {
            // Booleans are returned as text from stringify here, not as "1" or "0".
            return getDataForMethod(invokedObject, className, methodName, paramValues, returnValue, invocationTransformerConfig, result, false);
        }

        /// <summary>
        /// Gets data for the Method Invocation.
        /// </summary>
        /// <param name="invokedObject">the object on which the method was invoked. This can be null if the method was invoked is a static method</param>
        /// <param name="className">the class on which the method was invoked</param>
        /// <param name="methodName">the name of the method that was invoked</param>
        /// <param name="paramValues">the actual param values that were used to invoke the method</param>
        /// <param name="returnValue">the return value that was returned by the method. This will be null if either the method was
        /// void or an exception was thrown by the method</param>
        /// <param name="invocationTransformerConfig">the xml configuration that specifies how to extract data</param>
        /// <param name="result">passes the result of the whether the gathering was successful back.</param>
        /// <returns>the data that has been extracted from the method invocation context, based on the xml configuration.</returns>
        public static String getDataForMethod(Object invokedObject, String className, String methodName, Object[] paramValues, Object returnValue,
                                                        MethodInvocationDataGathererConfig invocationTransformerConfig, DataGathererErrorCheck result, bool returnMetricValue)
        {
            ObjectDataTransformer idt = invocationTransformerConfig.getObjectDataTransformer();
            Boolean transformerTypeIsObjectAgnostic = isTransformerTypeObjectAgnostic(idt);
            
            // A user-defined-name transformer never reads the object, so gathering is skipped.
            // This lets it produce a value even on a static method or a missing parameter, where
            // gathering would mark the result invalid and log a warning.
            var objectToTransform = transformerTypeIsObjectAgnostic ? null : getObjectToTransform(invokedObject, className, methodName, paramValues, returnValue, invocationTransformerConfig, result);
            
            // When gathering yields null for an object-dependent transformer, the transform is
            // skipped and null is returned. For a null return value the result stays valid, so a
            // null here does not always mean failure.
            if (objectToTransform != null || transformerTypeIsObjectAgnostic)
            {
                object untypedTransformedObject = transform(objectToTransform, idt, result);  // need this "untyped" intermediate so we can check for bool

                //When using a method definition of type metric, we need to return true as 1 instead of as true to make the contract with the controller
                //I debated putting this logic in the invoking source (inlined in java), but I think this is either the same as doing it there,
                //or less maintenance overhead since we have the conditional in a generalized place
                if (returnMetricValue && untypedTransformedObject is Boolean?)
                    untypedTransformedObject = ((Boolean)untypedTransformedObject) ? "1" : "0";

                // By this point a Boolean in metric mode has already become "1" or "0", for
                // example true gives "1". Strings pass through unchanged and anything else goes
                // through arrayFriendlyToString.
                return stringify(untypedTransformedObject);
            }
            return null;
        }

        private static Boolean isTransformerTypeObjectAgnostic(ObjectDataTransformer objectDataTransformer)
        {
            // This is an exact, case-sensitive comparison and needs a non-null transformer type.
            return objectDataTransformer.getTransformerType().Equals("USER_DEFINED_NAME_OBJECT_DATA_TRANSFORMER_TYPE");
        }

        private static String stringify(Object o)
        {
            // Strings are returned directly so they are never passed through the array formatter.
            if (o is string)
                return (String)o;
            else
                return com.alvirel.ee.util.collections.ArrayUtils.arrayFriendlyToString(o);
        }

        /// <summary>
        /// This stringifies the object result of transform, giving the same text form
        /// getDataForMethod produces, but without the metric conversion of Booleans.
        /// </summary>
        public static String getTransformedResult(Object transformee, ObjectDataTransformer transformer, DataGathererErrorCheck result)
        {
            return stringify(transform(transformee, transformer, result));
        }

        /// <summary>
        /// Gets the data for method invocation.
        /// </summary>
        /// <param name="env">the loop back object that has the context of the method invocation</param>
        /// <param name="invocationTransformerConfig">the xml configuration that specifies how to extract data</param>
        /// <returns>the data that has been extracted from the method invocation context, based on the xml configuration.</returns>
        /// @deprecated This method is no longer called from the agent but is called
        /// from the older pre 4.2 tseg jar. Since previous releases don't
        /// do delegation this breaks everything.
        public static String getDataForMethod(MethodExecutionEnvironment env, MethodInvocationDataGathererConfig invocationTransformerConfig)
        {
            // Unlike the main overload, this one never treats a user-defined-name transformer as
            // object-agnostic. A null gathered object therefore returns null even for that type,
            // and no error check is passed, so failures are only logged.
            Object objectToTransform = getObjectToTransform(env, invocationTransformerConfig);

            if (objectToTransform != null)
            {
                return transform(objectToTransform, invocationTransformerConfig.getObjectDataTransformer());
            }

            return null;
        }

        /// <summary>
        /// Extracts the object that the extraction process has been configured to extract within the context of the method. If the extraction process factory was unable to 
        /// extract the object then this method returns a null.
        /// </summary>
        /// <param name="invokedObject">the object on which the method was invoked. This can be null if the method was invoked is a static method</param>
        /// <param name="className">the class on which the method was invoked</param>
        /// <param name="methodName">the name of the method that was invoked</param>
        /// <param name="paramValues">the actual param values that were used to invoke the method</param>
        /// <param name="returnValue">the return value that was returned by the method. This will be null if either the method was
        /// void or an exception was thrown by the method</param>
        /// <param name="invocationTransformerConfig">the xml configuration that specifies how to extract data</param>
        /// <returns></returns>
        public static Object extractObjectForMethod(Object invokedObject, String className, String methodName, Object[] paramValues, Object returnValue,
                                                     MethodInvocationDataGathererConfig invocationTransformerConfig)
        {
            return extractObjectForMethod(invokedObject, className, methodName, paramValues, returnValue, invocationTransformerConfig, null);
        }

        /// <summary>
        /// Extracts the object that the extraction process has been configured to extract within the context of the method, optionally validate
        /// that the extracted object is assignable to a class whose name is validationClassName. Don't perform validation if the validationClassName
        /// argument is null, otherwise, a validation exception is thrown if the validation check fails.
        /// 
        /// If the extraction process factory was unable to extract the object then this method returns a null.
        /// </summary>
        /// <param name="invokedObject">the object on which the method was invoked. This can be null if the method was invoked is a static method</param>
        /// <param name="className">the class on which the method was invoked</param>
        /// <param name="methodName">the name of the method that was invoked</param>
        /// <param name="paramValues">the actual param values that were used to invoke the method</param>
        /// <param name="returnValue">the return value that was returned by the method. This will be null if either the method was
        /// void or an exception was thrown by the method</param>
        /// <param name="invocationTransformerConfig">the xml configuration that specifies how to extract data</param>
        /// <param name="validationClassName">either null if no validation is requested for the result of the extraction process, or
        /// a string literal that specified the expected class type.</param>
        /// <returns></returns>
        public static Object extractObjectForMethod(Object invokedObject, String className, String methodName, Object[] paramValues, Object returnValue,
                                                     MethodInvocationDataGathererConfig invocationTransformerConfig, String validationClassName)
        {
            // No error check is passed here, so gathering failures are only logged and show up as
            // a null transformee.
            Object transformee = getObjectToTransform(invokedObject, className, methodName, paramValues, returnValue, invocationTransformerConfig);
            if (correlationLogger.IsTraceEnabled)
            {
                string transformeeKlass = (transformee == null) ? "null" : ReflectionUtilityCommon.getName(transformee.GetType());
                correlationLogger.Trace($"extractObjectForMethod: transformee is {transformeeKlass}, validationClassName={validationClassName}");
            }

            if (transformee != null)
            {
                // Only an exact, case-sensitive match of the full type name passes. A subclass or
                // implementor of the expected type is rejected, unlike the assignability test in
                // matchClass.
                if (validationClassName == null || ReflectionUtilityCommon.getName(transformee.GetType()).Equals(validationClassName))
                {
                    // The extracted value is kept as an object rather than stringified, so callers
                    // receive the raw field or getter result.
                    return transformToObject(transformee, invocationTransformerConfig.getObjectDataTransformer());
                } else
                {
                    if (validationClassName != null && correlationLogger.IsDebugEnabled)
                    { 
                        correlationLogger.Debug($"extractObjectForMethod: candidate object {ReflectionUtilityCommon.getName(transformee.GetType())} not transformed " + 
                                              $"because validation failed: expected {validationClassName}, got {transformee.GetType()}");
                    }
                }
            }

            // Null is returned both when nothing was gathered and when validation failed, so
            // callers cannot tell the two apart.
            return null;
        }

        /// <summary>
        /// Gets the object that is to be transformed based on the information within the retrievalDirectives.
        /// </summary>
        /// <param name="invokedObject">the object on which the method was invoked. This can be null if the method was invoked is a static method</param>
        /// <param name="className">the class on which the method was invoked</param>
        /// <param name="methodName">the name of the method that was invoked</param>
        /// <param name="paramValues">the actual param values that were used to invoke the method</param>
        /// <param name="returnValue">the return value that was returned by the method. This will be null if either the method was
        /// void or an exception was thrown by the method</param>
        /// <param name="invocationTransformerConfig">the xml configuration that specifies how to find the object to be transformed</param>
        /// <returns></returns>
        public static Object getObjectToTransform(Object invokedObject, String className, String methodName, Object[] paramValues, Object returnValue,
                                                    MethodInvocationDataGathererConfig invocationTransformerConfig)
        {
            return getObjectToTransform(invokedObject, className, methodName, paramValues, returnValue, invocationTransformerConfig, null);
        }

        /// <summary>
        /// Gets the object that is to be transformed based on the information within the retrievalDirectives.
        /// </summary>
        /// <param name="invokedObject">the object on which the method was invoked. This can be null if the method was invoked is a static method</param>
        /// <param name="className">the class on which the method was invoked</param>
        /// <param name="methodName">the name of the method that was invoked</param>
        /// <param name="paramValues">the actual param values that were used to invoke the method</param>
        /// <param name="returnValue">the return value that was returned by the method. This will be null if either the method was
        /// void or an exception was thrown by the method</param>
        /// <param name="invocationTransformerConfig">the xml configuration that specifies how to find the object to be transformed</param>
        /// <param name="result">passes the result of the whether the gathering was successful back.</param>
        /// <returns></returns>
        public static Object getObjectToTransform(Object invokedObject, String className, String methodName, Object[] paramValues, Object returnValue,
                                                  MethodInvocationDataGathererConfig invocationTransformerConfig, DataGathererErrorCheck result)
        {
            Object objectToTransform = null;
            // Gatherer types are compared exactly. An unrecognised type falls through and returns
            // null without marking the result invalid.
            String gathererType = invocationTransformerConfig.getGathererType();

            if (gathererType.Equals("INVOKED_OBJECT_GATHERER_TYPE"))
            {
                // The invoked object is null for a static method. The result is marked invalid so
                // a match using this gatherer fails instead of comparing null.
                if (invokedObject != null)
                {
                    objectToTransform = invokedObject;
                }
                else
                {
                    if (result != null)
                    {
                        result.setValid(false);
                        result.setErrorMessage("CANNOT EVALUATE: Invalid configuration specified, invokedObject is null");
                    }
                    //Using the invocation data gatherer for gathering params on a static invocation
                    String errorMessage = "Invalid configuration, invoked object gatherer defined on a static method[" + className + "." + methodName + "]";
                    logger.Warn(new NoStackTraceThrowable(errorMessage), errorMessage);
                    return null;
                }
            }
            else if (gathererType.Equals("POSITION_GATHERER_TYPE"))
            {
                // The position is a zero-based index: position 2 needs at least three parameter
                // values.
                int position = invocationTransformerConfig.getPosition();
                if (paramValues != null && paramValues.Length > position)
                {
                    objectToTransform = paramValues[invocationTransformerConfig.getPosition()];
                }
                else
                {
                    if (result != null)
                    {
                        result.setValid(false);
                        result.setErrorMessage("CANNOT EVALUATE: Invalid parameter specified");
                    }
                    // A null parameter array is reported as length 0 in the warning.
                    int paramLength = paramValues != null ? paramValues.Length : 0;
                    String errorMessage = String.Format("Invalid configuration, could not find method parameter at index[{0:D}], maximum length of parameters for method [{1}] is [{2:D}]", position,
                        methodName, paramLength);
                    logger.Warn(new NoStackTraceThrowable(errorMessage), errorMessage);
                    return null;
                }
            }
            else if (gathererType.Equals("RETURN_VALUE_GATHERER_TYPE"))
            {
                if (logger.IsDebugEnabled)
                    logger.Debug($"Getting transformee from return value, val={returnValue}");
                // A null return value, whether from a void method or a thrown exception, is
                // returned as is, and the result stays valid.
                objectToTransform = returnValue;
            }

            return objectToTransform;
        }

        /// <summary>
        /// Gets the object that is to be transformed based on the information within the retrievalDirectives.
        /// </summary>
        /// <param name="env">the loop back object that has the state of the method</param>
        /// <param name="invocationTransformerConfig">the xml configuration that specifies how to find the object to be transformed</param>
        /// <returns>The object that is to be transformed.</returns>
        public static Object getObjectToTransform(MethodExecutionEnvironment env, MethodInvocationDataGathererConfig invocationTransformerConfig)
        {
            return getObjectToTransform(env.getInvokedObject(), env.getClassName(), env.getMethodName(), env.getParamValues(),
                env.getReturnValue(), invocationTransformerConfig);
        }

        /// <summary>
        /// Gets the transformed object using the <code>_transformer</code> specified. 
        /// </summary>
        /// <param name="transformee">the object that is to be transformed</param>
        /// <param name="transformer">the configured transformer</param>
        /// <returns>the transformed object</returns>
        /// @deprecated This method will not be called from the agent and remains as a
        /// compatibility with the older pre 4.2 agents. Since older agents
        /// don't do delegation it breaks.
        public static String transform(Object transformee, ObjectDataTransformer transformer)
        {
            return stringify(transform(transformee, transformer, null));
        }

        /// <summary>
        /// Gets the transformed object using the <code>_transformer</code> specified. 
        /// </summary>
        /// <param name="transformee">the object that is to be transformed</param>
        /// <param name="transformer">the configured transformer</param>
        /// <param name="result">display whether the transformation is successful.</param>
        /// <returns>the transformed object</returns>
        public static Object transform(Object transformee, ObjectDataTransformer transformer, DataGathererErrorCheck result)
        {
            if (transformer.getTransformerType().Equals("FIELD_NAME_OBJECT_DATA_TRANSFORMER_TYPE"))
            {
                try
                {
                    // This passes forceAccessible, while transformToObject uses the overload
                    // without it. The two methods can therefore differ on the same field.
                    Boolean forceAccessible = true;
                    return ReflectionUtility.getField(transformee, transformer.getFieldName(), forceAccessible);
                }
                catch (ReflectionException ex)
                {
                    if (result != null)
                    {
                        result.setValid(false);
                        result.setErrorMessage("CANNOT EVALUATE: Error getting data from field [" + transformer.getFieldName() + "]");
                    }
                    // Only ReflectionException instances not reported as cached are logged. The
                    // result is still marked invalid either way.
                    if (!ex.isCached())
                    {
                        logger.Warn(ex, $"Error getting data from field [{transformer.getFieldName()}]");
                    }
                    // Failures return an empty string rather than null, so getDataForMethod yields
                    // "" instead of null. When a result object is supplied it is marked invalid
                    // first, and matchMethod checks validity before comparing, so the "" is never
                    // matched. With a null result, a failed read looks the same as a field whose
                    // value is empty.
                    return "";
                }
                catch (Exception ex)
                {
                    if (result != null)
                    {
                        result.setValid(false);
                        result.setErrorMessage("CANNOT EVALUATE: Error getting data from field [" + transformer.getFieldName() + "]");
                    }
                    logger.Warn(ex, $"Error getting data from field [{transformer.getFieldName()}]");
                    return "";
                }
            }
            else if (transformer.getTransformerType().Equals("GETTER_METHODS_OBJECT_DATA_TRANSFORMER_TYPE"))
            {
                try
                {
                    // The error check is handed to the getter walk so it can record its own
                    // failures as well as the catch below.
                    return ReflectionUtility.invokeSimpleGetterRecursiveWithStringParam(transformee, transformer.getObjectStateGetterMethods(), result, false);
                }
                catch (Exception ex)
                {
                    if (result != null)
                    {
                        result.setValid(false);
                        result.setErrorMessage("CANNOT EVALUATE: Error getting data from specified method parameter");
                    }
                    logger.Warn(ex, $"Error getting data from method parameter for method [{CollectionHelper.arrayToString(transformer.getObjectStateGetterMethods())}] " + 
                                    $"from object {ReflectionUtility.getClassSimpleName(transformee.GetType())}");
                    return "";
                }
            }
            else if (transformer.getTransformerType().Equals("SIMPLE_CLASS_NAME_OBJECT_DATA_TRANSFORMER_TYPE"))
            {
                // This branch calls GetType on the transformee, so it requires a non-null object.
                // getDataForMethod only reaches it with a non-null one.
                Type tfKlass = transformee.GetType();

                // Anonymous types report their full name from getName; all others report the
                // simple name.
                if (ReflectionUtilityCommon.isAnonymousClass(tfKlass))
                {
                    return ReflectionUtilityCommon.getName(tfKlass);
                }
                else
                {
                    return ReflectionUtilityCommon.getClassSimpleName(tfKlass);
                }
            }
            else if (transformer.getTransformerType().Equals("TO_STRING_OBJECT_DATA_TRANSFORMER_TYPE"))
            {
                // The object is returned untouched. Conversion to text happens later in stringify,
                // so arrays are formatted by arrayFriendlyToString.
                return transformee;
            }
            else if (transformer.getTransformerType().Equals("USER_DEFINED_NAME_OBJECT_DATA_TRANSFORMER_TYPE"))
            {
                // The transformee is ignored here and may be null; that is why getDataForMethod
                // treats this type as object-agnostic.
                return transformer.getUserDefinedName();
            }
            else
            {
                // An unrecognised transformer type yields an empty string, not null.
                return "";
            }
        }

        /// <summary>
        /// Gets the true transformed object using the <code>_transformer</code> specified. Rather than stringifying the resulting
        /// object and returning a string (as done by transform() above) it returns the object itself.
        /// </summary>
        /// <param name="transformee">the object that is to be transformed</param>
        /// <param name="transformer">the configured transformer</param>
        /// <returns>the transformed object</returns>
        public static Object transformToObject(Object transformee, ObjectDataTransformer transformer)
        {
            // Any failure in this method is only logged and falls through to the final return, so
            // the caller gets the original transformee rather than the field or getter value. A
            // caller cannot tell a failed read from a successful one by the returned value.
            if (transformer.getTransformerType().Equals("FIELD_NAME_OBJECT_DATA_TRANSFORMER_TYPE"))
            {
                try
                {
                    return ReflectionUtility.getField(transformee, transformer.getFieldName());
                }
                catch (ReflectionException fex)
                {
                    if (!fex.isCached())
                    {
                        logger.Warn(fex, $"Error getting data from field [{transformer.getFieldName()}]");
                    }
                }
                catch (Exception ex)
                {
                    logger.Warn(ex, $"Error getting data from field [{transformer.getFieldName()}]");
                }
            }
            else if (transformer.getTransformerType().Equals("GETTER_METHODS_OBJECT_DATA_TRANSFORMER_TYPE"))
            {
                try
                {
                    // A null error check is passed, so getter failures here surface only through
                    // the exception and the log.
                    return ReflectionUtility.invokeSimpleGetterRecursiveWithStringParam(transformee, transformer.getObjectStateGetterMethods(), null, false);
                }
                catch (Exception ex)
                {
                    logger.Warn(ex, $"Error getting data from method parameter for method [{CollectionHelper.arrayToString(transformer.getObjectStateGetterMethods())}] " + 
                                    $"from object {ReflectionUtility.getClassSimpleName(transformee.GetType())}");
                }
            }

            // Also reached for the class-name, to-string and user-defined-name types, which return
            // the transformee unchanged rather than a name or a string.
            return transformee;
        }

        /// <summary>
        /// Evaluate if the method invocation passes the configured pojoMethodDefinition
        /// </summary>
        /// <param name="methodDefinition">method definition that needs to be evaluated</param>
        /// <param name="methodEnv">the method invocation method where the params based context need to be evaluated</param>
        /// <returns>whether the method definition maches or not</returns>
        public static Boolean matchMethod(POJOMethodDefinition methodDefinition, MethodExecutionEnvironment methodEnv)
        {
            return matchMethod(methodDefinition, methodEnv.getInvokedObject(), methodEnv.getClassName(), methodEnv.getMethodName(),
                               methodEnv.getParamValues(), methodEnv.getThrownException(), methodEnv.getReturnValue());
        }

        /// <summary>
        /// Evaluate if the method invocation passes the configured pojoMethodDefinition
        /// </summary>
        /// <param name="methodDefinition">method definition that needs to be evaluated</param>
        /// <param name="invokedObject">the object that was invoked by the method invocation</param>
        /// <param name="className">the name of the class that was invoked by the method invocation</param>
        /// <param name="methodName">the method by the method invocation</param>
        /// <param name="paramValues">the param values that were passed during the method invocation</param>
        public static Boolean matchMethod(POJOMethodDefinition methodDefinition, Object invokedObject, String className, String methodName,
                                                Object[] paramValues)
        {
            // No exception or return value is available here, so any return-value gatherer in the
            // conditions sees null, and its condition then compares null.
            return matchMethod(methodDefinition, invokedObject, className, methodName, paramValues, null, null);
        }

        /// <summary>
        /// Evaluate if the method invocation passes the configured pojoMethodDefinition
        /// </summary>
        /// <param name="methodDefinition">method definition that needs to be evaluated</param>
        /// <param name="invokedObject">the object that was invoked by the method invocation</param>
        /// <param name="className">the name of the class that was invoked by the method invocation</param>
        /// <param name="methodName">the method by the method invocation</param>
        /// <param name="paramValues">the param values that were passed during the method invocation</param>
        /// <param name="thrownException">the exception that was thrown by the method invocation. This will be null if the method completed without any exception</param>
        /// <param name="returnValue">the return value that was returned by the method. This will be null if either the method was
        /// void or an exception was thrown by the method</param>
        public static Boolean matchMethod(POJOMethodDefinition methodDefinition, Object invokedObject, String className, String methodName,
                                                Object[] paramValues, System.Exception thrownException, Object returnValue)
        {
            return matchMethod(methodDefinition.getMatchConditions(), invokedObject, className, methodName, paramValues, thrownException, returnValue);
        }
        /// <summary>
        /// Evaluate if the method invocation passes the configured pojoMethodDefinition
        /// </summary>
        /// <param name="classMatchConditions">the array of ClassMatchCondition</param>
        /// <param name="invokedObject">the object that was invoked by the method invocation</param>
        /// <param name="className">the name of the class that was invoked by the method invocation</param>
        /// <param name="methodName">the method by the method invocation</param>
        /// <param name="paramValues">the param values that were passed during the method invocation</param>
        public static Boolean matchClass(ClassMatchCondition[] classMatchConditions, Object invokedObject, String className, String methodName, 
                                                Object[] paramValues, System.Exception thrownException, Object returnValue)
        {
            // Null conditions impose no constraint and match. An empty array also matches because
            // the loop never runs. Each condition gathers its own target, and all must pass.
            if (classMatchConditions == null)
            {
                return true;
            }

            for (int i = 0; i < classMatchConditions.Length; i++)
            {
                ClassMatchCondition classMatchCondition = classMatchConditions[i];
                Object target = extractObjectForMethod(invokedObject, className, methodName, paramValues, returnValue, classMatchCondition.getDataGathererConfig());

                // A null target counts as a failed condition, so a condition on a null return
                // value, a null parameter or a static method's invoked object never matches.
                if (target == null || matchClass(classMatchCondition, target, false) == false)
                {
                    return false;
                }
            }
            return true;
        }
        
        /// <summary>
        /// Any exception while matching is logged as an error and treated as a non-match. An
        /// unrecognised match type also ends in false.
        /// </summary>
        private static Boolean matchClass(ClassMatchCondition classMatchCondition, Object target, bool isStringMatch)
        {
            try
            {
                // Fast route
                if (POJOMatchType.IMPLEMENTS_INTERFACE.Equals(classMatchCondition.getMatchType()))
                {
                    return ReflectionUtility.declaresInterfaceRecursively(target.GetType(), classMatchCondition.getMatchPattern());
                }
                else if (POJOMatchType.MATCHES_CLASS.Equals(classMatchCondition.getMatchType()))
                {
                    // in Java the two original code paths have subtly different semantics:
                    // the String.equals() is case-sensitive, and isInstanceOf() is not.
                    //
                    // In .Net, we have a different runtime - we run the second, isInstanceOf
                    // algorithm.

                    if (isStringMatch)
                    {
                        // String mode compares the pattern to the class name exactly and
                        // case-sensitively, so a subclass instance does not match its parent's
                        // name.
                        return classMatchCondition.getMatchPattern().Equals(ReflectionUtility.getClassName(target.GetType()));
                    }
                    else
                    {
                        // Assignability is used here, so instances of subclasses or implementors
                        // of the pattern also match.
                        return ReflectionUtility.IsAssignableFrom(classMatchCondition.getMatchPattern(), target);
                    }
                }
                else if (POJOMatchType.INHERITS_FROM_CLASS.Equals(classMatchCondition.getMatchType()))
                {
                    return ReflectionUtility.declaresSuperClass(target.GetType(), classMatchCondition.getMatchPattern());
                }
                else if (POJOMatchType.HAS_CLASS_ANNOTATION.Equals(classMatchCondition.getMatchType()))
                {
                    return ReflectionUtility.hasAnnotation(target.GetType(), classMatchCondition.getMatchPattern());
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, $"Error matching class for classMatchCondition [ {classMatchCondition}], target [{target}] ");
            }

            return false;
        }

        /// <summary>
        /// Evaluate if the method invocation passes the configured Method Match Conditions
        /// </summary>
        /// <param name="matchConditions">the collection of match conditions that need to be evaluated against the method invocation</param>
        /// <param name="invokedObject">the object that was invoked by the method invocation</param>
        /// <param name="className">the name of the class that was invoked by the method invocation</param>
        /// <param name="methodName">the method by the method invocation</param>
        /// <param name="paramValues">the param values that were passed during the method invocation</param>
        /// <param name="thrownException">the exception that was thrown by the method invocation. This will be null if the method completed without any exception</param>
        /// <param name="returnValue">the return value that was returned by the method. This will be null if either the method was
        /// void or an exception was thrown by the method</param>
        /// <returns>returns whether the collection of match conditions match the method invocation or not</returns>
        public static Boolean matchMethod(MethodInvocationDataMatchCondition[] matchConditions, Object invokedObject, String className,
                                                String methodName, Object[] paramValues, System.Exception thrownException, Object returnValue)
        {
            // Null or empty conditions match every invocation.
            if (matchConditions == null)
            {
                return true;
            }

            // The debug flag is read once so each condition does not query the logger again.
            Boolean isDebug = logger.IsDebugEnabled;

            // One error check is shared by all conditions. getDataForMethod only ever sets it
            // invalid, never valid, so it is reset before each condition.
            DataGathererErrorCheck result = new DataGathererErrorCheck();
            
            foreach(MethodInvocationDataMatchCondition _matchCondition in matchConditions)
            {
                // Each condition pairs its own gatherer with the string it must match. The
                // gathered value is always text, produced by getDataForMethod.
                StringMatch matchString = _matchCondition.getMatch();
                MethodInvocationDataGathererConfig methodDataGatherer = _matchCondition.getMethodDataGathererConfig();
                result.setValid(true);
                String invokedResult = getDataForMethod(invokedObject, className, methodName, paramValues, returnValue, methodDataGatherer, result);
                if (isDebug)
                {
                    logger.Debug($"method result for match [{invokedResult}], compare with to match [{matchString}]");
                }
                // Validity is tested before the string match, so a placeholder value from a failed
                // gather is never compared. The first failing condition ends the loop, giving AND
                // semantics.
                if (result.isValid() == false || matchString.matchString(invokedResult) == false)
                {
                    return false;
                }
            }
            return true;
        }
        
        /// <summary>
        /// Evaluate if the method invocation passes the configured pojoMethodDefinition
        /// </summary>
        /// <param name="classMatchConditions">the array of ClassMatchCondition</param>
        /// <param name="invokedObject">the object that was invoked by the method invocation</param>
        /// <param name="className">the name of the class that was invoked by the method invocation</param>
        /// <param name="methodName">the method by the method invocation</param>
        /// <param name="paramValues">the param values that were passed during the method invocation</param>
        public static Boolean matchClassUsingStringMatch(ClassMatchCondition[] classMatchConditions, Object invokedObject, String className, String methodName, 
                                                Object[] paramValues, System.Exception thrownException, Object returnValue)
        {
            // Same rules as matchClass, except that MATCHES_CLASS compares exact class names
            // instead of testing assignability.
            if (classMatchConditions == null)
            {
                return true;
            }

            for (int i = 0; i < classMatchConditions.Length; i++)
            {
                ClassMatchCondition classMatchCondition = classMatchConditions[i];
                Object target = extractObjectForMethod(invokedObject, className, methodName, paramValues, returnValue, classMatchCondition.getDataGathererConfig());

                // As in matchClass, a null target fails the condition and the first failure ends
                // the check.
                if (target == null || matchClass(classMatchCondition, target, true) == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Helper method that gets the Java classes for the given params
        /// </summary>
        /// <param name="types">type name(s) to be converted</param>
        /// <returns>the Class objects for the given type names</returns>
        public static Type[] getParamClasses(String[] types)
        {
            // Both null and empty input return null rather than an empty array. An entry that is
            // blank or "null" becomes a null element. One unknown name throws and aborts the whole
            // conversion.
            if (!(types == null || types.Length == 0))
            {
                Type[] paramClasses = new Type[types.Length];
                for (int i = 0; i < types.Length; i++)
                {
                    Type klass = getParamForReflection(types[i]);

                    paramClasses[i] = klass;
                }
                return paramClasses;
            }
            return null;
        }

        /// <summary>
        /// Simplified the different ways for specifying the types and translate these 'type' references into a reflection friendly 'type' reference. 
        /// </summary>
        /// <param name="param">type name to be converted</param>
        /// <returns>the matching Class object for the typename</returns>
        private static Type getParamForReflection(String param)
        {
            // All name comparisons here ignore case, so "NULL" and "string" are accepted.
            if (param == null || StringOperations.isEmpty(param) || StringOperations.eqIgnoresCase(param, "null"))
            {
                return null;
            }

            if (StringOperations.eqIgnoresCase(param, "String") || StringOperations.eqIgnoresCase(param, "java.lang.String"))
            {
                return typeof(string);
            }
            else if (StringOperations.eqIgnoresCase(param, "Serializable") || StringOperations.eqIgnoresCase(param, "java.io.Serializable"))
            {
                return typeof(Serializable);
            }
            else if (StringOperations.eqIgnoresCase(param, "Integer") || StringOperations.eqIgnoresCase(param, "java.lang.Integer"))
            {
                // The boxed names map to nullable value types, so "Integer" gives int? rather than
                // int.
                return typeof(int?);
            }
            else if (StringOperations.eqIgnoresCase(param, "Short") || StringOperations.eqIgnoresCase(param, "java.lang.Short"))
            {
                return typeof(short?);
            }
            else if (StringOperations.eqIgnoresCase(param, "Object") || StringOperations.eqIgnoresCase(param, "java.lang.Object"))
            {
                return typeof(object);
            }
            else if (StringOperations.eqIgnoresCase(param, "String[]") ||
                    StringOperations.eqIgnoresCase(param, "java.lang.String[]") ||
                    StringOperations.eqIgnoresCase(param, "[Ljava.lang.String") ||
                    StringOperations.eqIgnoresCase(param, "[Ljava/lang/String"))
            {
                // Only these four spellings are accepted. The descriptor forms carry no trailing
                // semicolon, so "[Ljava.lang.String;" falls through and throws.
                return typeof(string[]);
            }
            else
            {
                // Every other name, including primitives such as "int", is rejected with a
                // configuration exception rather than resolved by type lookup.
                throw new InvalidActivityXmlConfigException("Invalid param type : " + param);
            }
        }
    }
}
