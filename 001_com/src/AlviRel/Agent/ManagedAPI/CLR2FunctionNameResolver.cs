/*
 * Resolves numeric function IDs into type and method names by treating each ID as a pointer to a
 * runtime method handle and using private members of RuntimeMethodHandle. The constructor looks up
 * a private IntPtr constructor and a GetDeclaringType method and stores them in static fields, so
 * every instance shares them and each new instance overwrites them. GetFunctionNames appends one
 * MethodName per ID. Each lookup first tries the handle alone, then falls back to the declaring
 * type handle. When a method name is still not found, a placeholder name is produced instead of
 * throwing.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using AlviRel.Log;

namespace AlviRel.Agent.ManagedAPI
{
    class CLR2FunctionNameResolver : IFunctionNameResolver
    {
        
        /// <summary>
        /// Debug output records each failed step, while a warning is written only when an ID ends
        /// up with a placeholder.
        /// </summary>
        static readonly LazyLogger Log = new LazyLogger("com.alvirel.ManagedAgentAPI");

        private static GetDeclaringType getDeclaringType;
        private static System.Reflection.ConstructorInfo constructorRuntimeMethodHandle;
        private const System.Reflection.BindingFlags flags =
            System.Reflection.BindingFlags.Instance |
            System.Reflection.BindingFlags.Static |
            System.Reflection.BindingFlags.Public |
            System.Reflection.BindingFlags.NonPublic |
            System.Reflection.BindingFlags.CreateInstance;

        private const string methodNameGetDeclaringType = "GetDeclaringType";

        private const string unresolvedMethodTypeName = "Unresolved";
        private const string unresolvedMethodNamePrefix = "FuncID:";
        /// <summary>
        /// Takes the handle by ref to match the signature that the open static delegate binds to.
        /// </summary>
        private delegate RuntimeTypeHandle GetDeclaringType(ref RuntimeMethodHandle mh);

        public CLR2FunctionNameResolver()
        {
            // The handle is built from the ID through this IntPtr constructor, so without it no ID
            // could be resolved.
            constructorRuntimeMethodHandle = typeof(RuntimeMethodHandle).GetConstructor(flags, null, new System.Type[] { typeof(IntPtr) }, null);
            if (constructorRuntimeMethodHandle == null)
            {
                throw new InitializationException("RuntimeTypeHandle is not impl expected constructor");
            }
            var mi = typeof(RuntimeMethodHandle).GetMethod(methodNameGetDeclaringType, flags);
            // A null target makes this an open delegate over the static method, so it can be
            // called without an instance.
            getDeclaringType = (GetDeclaringType)Delegate.CreateDelegate(typeof(GetDeclaringType), null, mi);
            if (getDeclaringType == null)
            {
                throw new InitializationException("RuntimeTypeHandle is not impl GetDeclaringType");
            }
        }

        public void GetFunctionNames(long[] functionIDs, int actualCountOfFunctionIDs, ManagedAgentApi.MethodNames functionNames)
        {
            // Only the first actualCountOfFunctionIDs entries are read, so the array may be longer
            // than the count, but a count above its length throws.
            for (int i = 0; i < actualCountOfFunctionIDs; i++)
            {
                functionNames.Add(GetFunctionName(functionIDs[i]));
            }
        }

        ManagedAgentApi.MethodName GetFunctionName(long functionID)
        {

            string typeName = null, methodName = null;
            try
            {
                // On a 32-bit process, an ID that does not fit in 32 bits makes this constructor
                // throw OverflowException, and the outer catch then turns it into a placeholder.
                IntPtr ptr = new IntPtr(functionID);
                RuntimeMethodHandle mh = (RuntimeMethodHandle)constructorRuntimeMethodHandle.Invoke(new object[] { ptr });
                System.Reflection.MethodBase method = null;
                System.Type type = null;


                try
                {

                    method = System.Reflection.MethodBase.GetMethodFromHandle(mh);

                }
                catch (Exception ex)
                {
                    Log.Debug(ex, $"Failed to get method from handle: {mh}");
                }

                if (method == null)
                {
                    RuntimeTypeHandle declaringTypeHandle = getDeclaringType(ref mh);
                    if (declaringTypeHandle != null)
                    {
                        // This call sits outside the inner try, so a failure here reaches the
                        // outer catch and leaves methodName null.
                        method = System.Reflection.MethodBase.GetMethodFromHandle(mh, declaringTypeHandle);
                        try
                        {
                            type = System.Type.GetTypeFromHandle(declaringTypeHandle);
                        }
                        catch (Exception ex)
                        {
                            Log.Debug(ex, $"Failed to get type from handle: {declaringTypeHandle}");
                        }
                    }
                }
                
                methodName = method?.Name;
                // The type from the declaring type handle is preferred, and method.DeclaringType
                // is used only when that step did not run or failed.
                if (type == null)
                {
                    type = method?.DeclaringType;
                }
                if (type != null)
                {
                    typeName = type.FullName;
                }
            }
            catch (Exception ex)
            {
                Log.Debug(ex, "Failed to resolve");
            }
            // Only a missing method name triggers the placeholder. A resolved method with no type
            // keeps a null typeName. For example, ID 1234 yields type "Unresolved" and method
            // "FuncID:1234".
            if( methodName == null)
            {
                typeName = unresolvedMethodTypeName;
                methodName = unresolvedMethodNamePrefix + functionID.ToString();
                Log.Warn("Failed to resolve: " + methodName);
            }
            return new ManagedAgentApi.MethodName(typeName, methodName);
        }
    }
}
