/*
 * Keeps a registry from configuration property keys to sets of setter wrappers and pushes string
 * values through it. registerNodePropertyListener reflects over an object's public methods and
 * picks out each one carrying a NodeProperty annotation. It takes the key from the annotation or
 * from the setter name, wraps the method in a PropertySetter built by the shared helper, and adds
 * it to the concurrent map under that key. propagate later looks a key up and calls setValue on
 * every wrapper stored for it. A key therefore reaches only objects registered before the call,
 * and one key can fan out to setters on several objects.
 */
using System.Text;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.util.csspecific.collections;
using System.Collections.Generic;
using System.Reflection;
using System;
using JetBrains.Annotations;

namespace com.alvirel.ee.agent.appagent.kernel.config.acnp
{
	using AlviRel.Log;


    public class AnnotationPropertyListenerManager
    {
        /// <summary>
        /// Required prefix for setters whose key is inferred; its length is also the index where
        /// name conversion starts.
        /// </summary>
        public const string SET = "set";
        [NotNull]
        private readonly AnnotationPropertyListenerHelper propertyHelper = new AnnotationPropertyListenerHelper();
        [NotNull]
        private readonly ADConcurrentHashMap<string, ADConcurrentSet<AnnotationPropertyListenerHelper.PropertySetter>> props = new ADConcurrentHashMap<string, ADConcurrentSet<AnnotationPropertyListenerHelper.PropertySetter>>(256);
        private static readonly ILogger logger = new LazyLogger("com.alvirel.CONFIG.AnnotationPropertyListenerManager");


        public virtual bool containsProperty(string property)
        {
            return props.containsKey(property);
        }

        /// <summary>
        /// Check the given object for methods marked with <seealso cref="NodeProperty"/>
        /// annotation, and batch-register listeners for them. </summary>
        /// <returns> List of keys of all properties that where registered </returns>
        public virtual IList<string> registerNodePropertyListener(object obj)
        {
            IList<string> ret = new List<string>();
            // The listener id from the class-level NodePropertyListener annotation names the
            // config for every setter of this object; with no annotation or an empty id, the
            // simple class name is used instead.
            NodePropertyListener properyListenerAnnotation = ReflectionUtility.getSingleAnnotation<NodePropertyListener>(obj.GetType(), typeof(NodePropertyListener));
            string configName;
            if (properyListenerAnnotation != null && !AnnotationPropertyListenerHelper.getListenerId(properyListenerAnnotation).Equals(""))
            {
                configName = AnnotationPropertyListenerHelper.getListenerId(properyListenerAnnotation);
            }
            else
            {
                configName = com.alvirel.ee.util.reflect.ReflectionUtilityCommon.getClassSimpleName(obj.GetType());
            }

            foreach (MethodInfo method in ReflectionUtility.getPublicMethods(obj, logger))
            {
                NodeProperty annotation = ReflectionUtility.getSingleAnnotation<NodeProperty>(method, typeof(NodeProperty));
                if (annotation != null)
                {//its an annotated method
                    Type[] types = ReflectionUtility.getParameterTypes(method);
                    if (types.Length != 1)
                    {
                        // Thrown from inside the loop, so setters already added for this object
                        // stay registered while the remaining annotated methods are skipped and
                        // the key list is never returned.
                        throw new System.Exception("NodeProperty annotations are expected only on setters with a single parameter. Method " + (method == null ? null : method.ToString()) + " of class " + obj.GetType() + " takes " + types.Length + " parameters. This exception may prevent other listeners from being registered.");
                    }
                    Type type = types[0];
                    string key = AnnotationPropertyListenerHelper.getNodeKey(annotation); //if not specified, infer from method name
                    if (key.Length == 0)
                    {
                        key = convertSetterNameToKey(method, obj.GetType());
                    }
                    AnnotationPropertyListenerHelper.PropertySetter propSetter = propertyHelper.newPropertySetter(method, obj, AnnotationPropertyListenerHelper.getNodeDefaultValue(annotation), type, configName);
                    // putIfAbsent followed by get makes concurrent registrations under one key
                    // share a single set: a set created by a caller that loses the race is dropped
                    // rather than replacing one that already holds setters.
                    props.putIfAbsent(key, new ADConcurrentSet<AnnotationPropertyListenerHelper.PropertySetter>());
                    // The key is added once per annotated method, so two methods mapping to the
                    // same key put it in the list twice.
                    ret.Add(key);
                    props.get(key).add(propSetter);
                    logger.Info($"Registered NodeProperty [{key}] to method [{method}] in class {obj.GetType()} {props.get(key).Count}");
                }
            }
            return ret;
        }

        /// <summary>
        /// Enforces the style "setXxxYyyZzz()", goes by java bean conventions
        /// </summary>
        private string convertSetterNameToKey(MethodInfo method, Type clazz)
        {
            // Only the prefix is checked, so a method named setup passes and maps to the key up.
            if (!ReflectionUtility.getMethodName(method).StartsWith(SET))
            {
                throw new System.Exception("NodeProperty annotations are expected only on setters. Method " + (method == null ? null : method.ToString()) + " of class " + (clazz == null ? null : clazz.ToString()) + " should be renamed in the JavaBean setXxxYyyZzz style");
            }
            StringBuilder builder = new StringBuilder();
            char[] c = ReflectionUtility.getMethodName(method).ToCharArray();
            // Every character that is not lower case starts a new dashed segment and is lowered:
            // setMaxBusinessTransactions gives max-business-transactions, setCapture404Urls gives
            // capture-4-0-4-urls, and a name that is just set gives an empty key.
            for (int i = SET.Length; i < c.Length; i++)
            {
                char ch = c[i];
                if (char.IsLower(ch))
                {
                    builder.Append(ch);
                }
                else
                {
                    // No dash before the first character after the prefix, so an inferred key
                    // never starts with one.
                    if (i > SET.Length)
                    {
                        builder.Append('-');
                    }
                    builder.Append(char.ToLower(ch));
                }
            }
            return builder.ToString();
        }

        public virtual bool propagate(string key, string value)
        {
            // True once at least one setter accepts the value; false when the key is unknown or
            // every setter throws.
            bool hadPropsUpdated = false;
            ADConcurrentSet<AnnotationPropertyListenerHelper.PropertySetter> set = props.get(key);
            if (set != null)
            {
                ADIterator<AnnotationPropertyListenerHelper.PropertySetter> iterator = set.itemsIterator();
                while (iterator.hasNext())
                {
                    AnnotationPropertyListenerHelper.PropertySetter propertySetter = iterator.next();
                    try
                    {//a failure to call one setter should not affect others
                        logger.Info($"Propagating {key} value {value}");
                        propertySetter.setValue(value);
                        logger.Info($"Set property {key}={value} on {propertySetter.getName()}");
                        hadPropsUpdated = true;
                    }
                    catch (Exception t)
                    {
                        logger.Error(t, $"Error setting property {key} on object {propertySetter.getTargetName()}");
                    }
                }
            }
            else
            {
                // An unknown key is not an error: it is logged at debug level and the call returns
                // false.
                logger.Debug($"Did not find any object to property {key}. Did you register the relevant object? \n");
            }
            return hadPropsUpdated;
        }
    }
}
