using System;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.util.reflect
{
    internal class ReflectionUtilityCommon
    {
        private const BindingFlags StaticMethodFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;

        /// <summary>
        /// Java's Class.getName: the namespace-qualified name.
        /// </summary>
        public static string getName(Type type)
        {
            return type.FullName ?? type.Name;
        }

        /// <summary>
        /// The name an exception type is reported under: its namespace-qualified name.
        /// </summary>
        public static string getExceptionFullName(Type type)
        {
            return getName(type);
        }

        /// <summary>
        /// True for boxed numeric values.
        /// </summary>
        public static bool isNumber(object value)
        {
            return value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint
                || value is long || value is ulong || value is float || value is double || value is decimal;
        }

        /// <summary>
        /// True for types the compiler made for anonymous objects, lambdas and closures ("<>f__AnonymousType0", "<>c").
        /// </summary>
        public static bool isAnonymousClass(Type type)
        {
            return type.Name.StartsWith("<>", StringComparison.Ordinal) && type.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false);
        }

        /// <summary>
        /// Java's Class.getSimpleName: the name without namespace or generic arity.
        /// </summary>
        public static string getClassSimpleName(Type type)
        {
            string name = type.Name;
            int tick = name.IndexOf('`');
            return tick < 0 ? name : name.Substring(0, tick);
        }

        /// <summary>
        /// True when a variable of T can hold null.
        /// </summary>
        public static bool checkIfNullable<T>()
        {
            Type type = typeof(T);
            return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
        }

        public static bool isArray(Type type)
        {
            return type.IsArray;
        }

        public static T[] newArray<T>(T element, int size)
        {
            return new T[size];
        }

        public static object invokeStaticMethod(Type type, string methodName, params object[] args)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }
            MethodInfo method = type.GetMethod(methodName, StaticMethodFlags);
            if (method == null)
            {
                throw new MissingMethodException(type.FullName, methodName);
            }
            return method.Invoke(null, args);
        }

        public static ClassLoader getClassLoader(Type type)
        {
            return new ClassLoader(type.Assembly);
        }

        /// <summary>
        /// An object implementing the interface whose methods do nothing and return default values.
        /// </summary>
        public static T createEmptyProxyClass<T>(ClassLoader classLoader, Type interfaceType)
        {
            return (T)new EmptyProxy(interfaceType).GetTransparentProxy();
        }

        private class EmptyProxy : RealProxy
        {
            public EmptyProxy(Type interfaceType) : base(interfaceType)
            {
            }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                Type returnType = ((MethodInfo)call.MethodBase).ReturnType;
                object result = returnType.IsValueType && returnType != typeof(void) ? Activator.CreateInstance(returnType) : null;
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
