/*
 * Finds public instance methods on an object that share a given name, return a value and could
 * accept a stored argument list. GetCompatibleFunctionsFrom scans the object's runtime type and
 * keeps the methods that pass Filter. Filter checks the name, the return type and the parameter
 * counts, then checks each argument against its parameter in order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace AlviRel.Utils.Reflection
{
    internal class FunctionMatcher
    {
        public FunctionMatcher(string methodName, object[] args)
        {
            _args = args;
            _methodName = methodName;
        }

        public IEnumerable<MethodInfo> GetCompatibleFunctionsFrom(object currentObject)
        {
            List<MethodInfo> list = new List<MethodInfo>();
            // A null object throws here. GetMethods includes inherited public methods.
            MethodInfo[] methods = currentObject.GetType().GetMethods( BindingFlags.Instance | BindingFlags.Public);
            foreach (MethodInfo method in methods)
            {
                if (Filter(method))
                {
                    list.Add(method);
                }
            }
            return list;
        }

        /// <summary>
        /// Virtual so subclasses can change the matching rules.
        /// </summary>
        protected virtual bool Filter(MemberInfo memberInfo)
        {
            if (memberInfo.MemberType != MemberTypes.Method)
            {
                return false;
            }
            MethodInfo methodInfo = memberInfo as MethodInfo;
            if (methodInfo == null)
            {
                return false;
            }
            if (methodInfo.Name != _methodName)
            {
                return false;
            }
            if (methodInfo.ReturnType == typeof(void))
            {
                return false;
            }
            ParameterInfo[] parameters = methodInfo.GetParameters();
            if (parameters.Length < _args.Length)
            {
                return false;
            }
            // Required parameters are those neither out nor optional. For (int a, string b = "x",
            // out int c), one to three arguments fit, but zero does not.
            int requiredCount = 0;
            foreach (ParameterInfo parameterInfo in parameters)
            {
                if (!parameterInfo.IsOut && !parameterInfo.IsOptional)
                {
                    requiredCount++;
                }
            }
            if (_args.Length < requiredCount)
            {
                return false;
            }
            for (int i = 0; i < _args.Length; i++)
            {
                Type parameterType = parameters[i].ParameterType;
                Type type = _args[i].GetType();
                // Value-type parameters need the exact argument type, and reference types need an
                // assignable one. Otherwise a TypeConverter must accept the type and convert this
                // value, so "42" fits an int parameter but "abc" fails. A null argument throws at
                // GetType.
                if ((parameterType.IsValueType && parameterType != type) || !parameterType.IsAssignableFrom(type))
                {
                    TypeConverter converter = TypeDescriptor.GetConverter(parameterType);
                    if (!converter.CanConvertFrom(type))
                    {
                        return false;
                    }
                    try
                    {
                        converter.ConvertFrom(_args[i]);
                    }
                    catch
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private readonly string _methodName;

        private readonly object[] _args;
    }
}
