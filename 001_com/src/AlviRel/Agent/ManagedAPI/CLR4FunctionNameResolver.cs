/*
 * Resolves function IDs into type and method names for a runtime whose method handles wrap the
 * internal struct RuntimeMethodHandleInternal. Each ID becomes one of those structs through its
 * private IntPtr constructor and is passed to private static GetName and GetDeclaringType
 * overloads that take it. The constructor finds all three members and throws
 * InitializationException if any is missing. The constructor info is static and shared, while the
 * two method infos belong to each instance. The static LongFunctionNames switch chooses between
 * closed generic type names and generic definition names.
 */
using System;
using System.Security.Cryptography;
using System.Reflection;
using AlviRel.Log;

namespace AlviRel.Agent.ManagedAPI
{
    public class CLR4FunctionNameResolver : IFunctionNameResolver
    {
        static readonly LazyLogger Log = new LazyLogger("com.alvirel.ManagedAgentAPI");

        /// <summary>
        /// Looked up by name in the assembly that defines Type, because the struct is not public.
        /// </summary>
        private readonly Type typeRuntimeMethodHandleInternal = typeof(Type).Assembly.GetType("System.RuntimeMethodHandleInternal");
        private MethodInfo miGetName;
        private MethodInfo miGetDeclaringType;

        private const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.CreateInstance;
        private const string methodNameGetName = "GetName";
        private const string methodNameGetDeclaringType = "GetDeclaringType";
        private static ConstructorInfo constructorRuntimeMethodHandleInternal;

        /// <summary>
        /// Public and static, so setting it changes naming for every instance on the next lookup.
        /// </summary>
        public static bool LongFunctionNames = false;

        public CLR4FunctionNameResolver()
        {
            miGetName = typeof(RuntimeMethodHandle).GetMethod(methodNameGetName, flags, null, CallingConventions.Standard, new Type[] { typeRuntimeMethodHandleInternal }, null);
            miGetDeclaringType = typeof(RuntimeMethodHandle).GetMethod(methodNameGetDeclaringType, flags, null, CallingConventions.Standard, new Type[] { typeRuntimeMethodHandleInternal }, null);
            if (miGetName == null)
            {
                throw new InitializationException("RuntimeMethodHandle is not impl GetName");
            }
            if (miGetDeclaringType == null)
            {
                throw new InitializationException("RuntimeMethodHandle is not impl GetDeclaringType");
            }
            constructorRuntimeMethodHandleInternal = typeRuntimeMethodHandleInternal.GetConstructor(flags, null, new Type[] { typeof(IntPtr) }, null);
            if (constructorRuntimeMethodHandleInternal == null)
            {
                throw new InitializationException("RuntimeMethodHandleInternal is not impl expected constructor");
            }
        }

        public void GetFunctionNames(long[] functionIDs, int actualCountOfFunctionIDs, ManagedAgentApi.MethodNames functionNames)
        {
            for (int i = 0; i < actualCountOfFunctionIDs; i++)
            {
                functionNames.Add(GetFunctionName(functionIDs[i]));
            }
        }

        ManagedAgentApi.MethodName GetFunctionName(long functionID)
        {
            // On a 32-bit process the cast keeps only the low 32 bits (in an unchecked context)
            // rather than throwing as IntPtr(long) would.
            IntPtr ptr = IntPtr.Size == 4 ? new IntPtr((int)functionID) : new IntPtr(functionID);
            ValueType o = (ValueType)constructorRuntimeMethodHandleInternal.Invoke(new object[] { ptr });
            // The name lookup is outside the try, so an exception here propagates out of
            // GetFunctionNames. Only the declaring type lookup is guarded.
            string methodName = miGetName.Invoke(null, new object[] { o }) as string;
            // Stays empty rather than null when the declaring type is unknown or its lookup
            // throws.
            string typeName = string.Empty;
            try
            {
                var type = miGetDeclaringType.Invoke(null, new object[] { o }) as Type;
                if (type != null)
                {
                    if (type.IsGenericType)
                    {
                        Type methodImpl = type.GetGenericTypeDefinition();
                        // For example, List<int> gives "System.Collections.Generic.List`1" by
                        // default. With LongFunctionNames set, it gives the closed name, which
                        // includes the type argument.
                        if (methodImpl == null || LongFunctionNames)
                        {
                            typeName = type.FullName;
                        }
                        else
                        {
                            typeName = methodImpl.FullName;
                        }
                    }
                    else
                    {
                        typeName = type.FullName;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Debug(ex, "Failed to resolve");
            }
            return new ManagedAgentApi.MethodName(typeName, methodName);
        }
    }
}
