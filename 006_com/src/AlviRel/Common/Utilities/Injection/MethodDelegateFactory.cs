/*
 * Builds delegates that call constructors, instance methods and static methods found by
 * reflection, by emitting IL into a DynamicMethod instead of invoking through reflection on every
 * call. Each entry point looks up the target member using public and non-public binding flags. If
 * the member is missing, it logs a warning and returns null. Otherwise it emits code that loads
 * the delegate's arguments, unboxes object arguments into value-type parameters, makes the call,
 * and boxes or discards the result to fit the delegate's return type. The instance paths share
 * GenerateInstanceMethodCallCoreIL, which also chooses how the target is loaded and whether call,
 * callvirt or a constrained callvirt is used. The caller must pass a delegateType whose signature
 * matches dynamicMethodParamTypes and the return type.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using AlviRel.Log;

namespace AlviRel.Common.Utilities.Injection
{
    /// <summary>
    /// Used to create delegates that perform method actions efficiently.
    /// </summary>
    internal class MethodDelegateFactory
    {
        /// <summary>
        /// Static logger shared by every factory method; it is only written to when a member lookup
        /// fails.
        /// </summary>
        private static readonly LazyLogger Log = new("AlviRel.Utils.Injection.MethodDelegateFactory");

        /// <summary>
        /// Short-form argument opcodes for indexes 0 to 3, indexed directly by EmitLdArg.
        /// </summary>
        private static OpCode[] LdArgs =
        {
            OpCodes.Ldarg_0, OpCodes.Ldarg_1, OpCodes.Ldarg_2, OpCodes.Ldarg_3
        };

        /// <summary>
        /// Name prefixes for the generated DynamicMethods. Each name is the prefix plus the type
        /// name plus the method name, for example Alvirel_DynamicStaticMethod_Widget_Build.
        /// </summary>
        private const string InstanceMethodPrefix = "Alvirel_DynamicInstanceMethod_";
        private const string StaticMethodPrefix = "Alvirel_DynamicStaticMethod_";
        private const string ConstructorMethodPrefix = "Alvirel_DynamicConstructor_";

        /// <summary>
        /// Builds a delegate that runs the constructor of actualReturnType matching paramTypes.
        /// Delegate argument i is loaded into constructor parameter i, so dynamicMethodParamTypes
        /// must line up with paramTypes index for index. TRet is the delegate's declared return
        /// type, and a value-type instance is boxed only when TRet differs from actualReturnType.
        /// </summary>
        public static Delegate CreateInstanceConstructorDelegate<TRet>(Type delegateType, Type actualReturnType,
            Type[] paramTypes,
            params Type[] dynamicMethodParamTypes)
        {
            var methodInfo = actualReturnType.GetConstructor(
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                null, paramTypes, null);

            if (methodInfo == null)
            {
                // The warning lists each expected parameter type on its own line. The method
                // returns null instead of throwing, so callers must check the result.
                Log.Warn(actualReturnType?.ToString() + " does not have a constructor that takes " + paramTypes.Length + " parameters: ");
                foreach (var param in paramTypes)
                {
                    Log.Warn("    " + param.FullName);
                }

                return null;
            }

            // The final true skips visibility checks, which lets the emitted IL call the
            // non-public constructors found above.
            var dynamicMethod = new DynamicMethod(
                ConstructorMethodPrefix + actualReturnType.Name + "_Constructor",
                typeof(TRet),
                dynamicMethodParamTypes,
                typeof(DynamicMethodUtils).Module,
                true);

            var ilGenerator = dynamicMethod.GetILGenerator();

            for (var i = 0; i < paramTypes.Length; i++)
            {
                EmitLdArg(i, ilGenerator);
                UnBoxAnyIfNecessary(dynamicMethodParamTypes[i], paramTypes[i], ilGenerator);
            }

            // Newobj consumes the loaded arguments and leaves the new instance on the stack. For
            // example, with TRet object and a struct constructor, a box is emitted so the delegate
            // returns object.
            ilGenerator.Emit(OpCodes.Newobj, methodInfo);
            BoxIfNeeded(typeof(TRet), actualReturnType, ilGenerator);
            ilGenerator.Emit(OpCodes.Ret);

            return dynamicMethod.CreateDelegate(delegateType);
        }

        /// <summary>
        /// Builds a delegate whose argument 0 is the target instance and whose remaining arguments
        /// feed the method's parameters. TOwner is the delegate's view of the target and
        /// runtimeType is the type searched for the method; these may differ, such as TOwner object
        /// with a struct runtimeType.
        /// </summary>
        internal static Delegate CreateInstanceMethodDelegate<TRet, TOwner>(Type delegateType, Type runtimeType,
            string methodName, Type[] paramTypes, params Type[] dynamicMethodParamTypes)
        {
            var ownerType = typeof(TOwner);
            var delegateReturnType = typeof(TRet);

            var methodInfo = runtimeType.GetMethod(methodName,
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                null, paramTypes, null);

            if (methodInfo == null)
            {
                Log.Warn($"{runtimeType} does not have the method: {methodName}");
                return null;
            }

            // Create a dynamic method that calls the method.
            var dynamicMethod = new DynamicMethod(
                InstanceMethodPrefix + runtimeType.Name + "_" + methodName,
                delegateReturnType,
                dynamicMethodParamTypes,
                typeof(DynamicMethodUtils).Module,
                true);

            var ilGenerator = dynamicMethod.GetILGenerator();

            GenerateInstanceMethodCallIL(false, runtimeType, ownerType, methodInfo, delegateReturnType, paramTypes,
                dynamicMethodParamTypes,
                ilGenerator);

            return dynamicMethod.CreateDelegate(delegateType);
        }

        /// <summary>
        /// Overload for delegates that return a value: the call result is boxed when the delegate's
        /// return type differs from the method's value-type return.
        /// </summary>
        internal static void GenerateInstanceMethodCallIL(bool hasThis, Type runtimeType, Type ownerType,
            MethodInfo methodInfo, Type delegateReturnType, Type[] paramTypes, Type[] dynamicMethodParamTypes,
            ILGenerator ilGenerator)
        {
            GenerateInstanceMethodCallCoreIL(hasThis, runtimeType, ownerType, methodInfo, paramTypes,
                dynamicMethodParamTypes,
                ilGenerator);

            BoxIfNeeded(delegateReturnType, methodInfo.ReturnType, ilGenerator);
            ilGenerator.Emit(OpCodes.Ret);
        }

        /// <summary>
        /// Overload for void delegates: any result the method leaves on the stack is popped,
        /// because the stack must be empty at ret for a void method.
        /// </summary>
        internal static void GenerateInstanceMethodCallIL(bool hasThis, Type runtimeType, Type ownerType,
            MethodInfo methodInfo, Type[] paramTypes, Type[] dynamicMethodParamTypes, ILGenerator ilGenerator)
        {
            GenerateInstanceMethodCallCoreIL(hasThis, runtimeType, ownerType, methodInfo, paramTypes,
                dynamicMethodParamTypes,
                ilGenerator);

            if (methodInfo.ReturnType != typeof(void))
                ilGenerator.Emit(OpCodes.Pop);
            ilGenerator.Emit(OpCodes.Ret);
        }

        private static void GenerateInstanceMethodCallCoreIL(bool hasThis, Type runtimeType, Type ownerType,
            MethodInfo methodInfo,
            Type[] paramTypes, Type[] dynamicMethodParamTypes, ILGenerator ilGenerator)
        {
            // Find the most base method, if there is an overload, implementing the call when using a base type
            if (methodInfo.IsVirtual)
            {
                // Walks up the base types while each one still has a virtual method with the same
                // name and parameter types, keeping the last match. For example, if Derived.Run
                // overrides Base.Run, methodInfo becomes Base.Run, and callvirt still dispatches
                // to the override at run time. The loop stops at the first base with no such
                // method or a non-virtual one.
                Type baseType = methodInfo.DeclaringType?.BaseType;
                while (baseType != null)
                {
                    var newMethodInfo = baseType.GetMethod(methodInfo.Name,
                        BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                        null, paramTypes, null);

                    if (newMethodInfo == null || !newMethodInfo.IsVirtual)
                        break;
                    methodInfo = newMethodInfo;
                    baseType = newMethodInfo.DeclaringType?.BaseType;
                }
            }

            // Load target instance
            if (ownerType.IsValueType)
            {
                // A value-type owner is passed by value, so the address of its argument is loaded
                // instead, and the call works on the delegate's copy of the argument. hasThis
                // shifts the target from argument 0 to argument 1.
                ilGenerator.Emit(OpCodes.Ldarga_S, hasThis ? (byte) 1 : (byte) 0);
            }
            else
            {
                ilGenerator.Emit(hasThis ? OpCodes.Ldarg_1 : OpCodes.Ldarg_0);

                // Reached when the delegate holds a boxed struct as a reference type and the
                // method is declared on the struct itself, which needs a managed pointer as this.
                if (!ownerType.IsValueType && runtimeType.IsValueType && methodInfo.DeclaringType.IsValueType)
                {
                    // We need to load the object on a local and load a ref of it to call the method
                    var localVar = ilGenerator.DeclareLocal(runtimeType);
                    // Unbox.any copies the boxed value into the local. Any changes the method
                    // makes to the struct therefore land on that copy and not on the boxed object.
                    ilGenerator.Emit(OpCodes.Unbox_Any, runtimeType);
                    ilGenerator.Emit(OpCodes.Stloc, localVar);
                    ilGenerator.Emit(OpCodes.Ldloca_S, localVar);
                }
            }

            // Method parameter k (0-based) sits one argument past the target. For paramTypes {int}
            // and dynamicMethodParamTypes {object, object}, this emits ldarg.1 then unbox.any int.
            for (int i = 1; i < paramTypes.Length + 1; i++)
            {
                EmitLdArg(hasThis ? i + 1 : i, ilGenerator);
                UnBoxAnyIfNecessary(dynamicMethodParamTypes[i], paramTypes[i - 1], ilGenerator);
            }

            // For a value-type owner calling a virtual method declared on a reference type, such
            // as an inherited Object.ToString, the constrained prefix lets callvirt take the
            // managed pointer loaded above. It boxes the struct only if the struct does not
            // override the method.
            if (ownerType.IsValueType && methodInfo.IsVirtual && !methodInfo.DeclaringType.IsValueType)
            {
                ilGenerator.Emit(OpCodes.Constrained, ownerType);
            }

            // Virtual methods declared on reference types are dispatched with callvirt. Methods
            // declared on value types and non-virtual methods use a direct call.
            ilGenerator.Emit(methodInfo.IsVirtual && !methodInfo.DeclaringType.IsValueType
                ? OpCodes.Callvirt
                : OpCodes.Call, methodInfo);
        }

        /// <summary>
        /// Builds a delegate for a static method. Delegate argument i maps straight to method
        /// parameter i with no target argument, and the result is boxed when TRet differs from a
        /// value-type return.
        /// </summary>
        internal static Delegate CreateStaticMethodDelegate<TRet>(Type delegateType, Type runtimeType,
            string methodName, Type[] paramTypes,
            params Type[] dynamicMethodParamTypes)
        {
            var methodInfo = runtimeType.GetMethod(methodName,
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static,
                null, paramTypes, null);

            if (methodInfo == null)
            {
                Log.Warn($"{runtimeType} does not have the method: {methodName}");
                return null;
            }

            var delegateReturnType = typeof(TRet);

            var dynamicMethod = new DynamicMethod(
                StaticMethodPrefix + runtimeType.Name + "_" + methodName,
                delegateReturnType,
                dynamicMethodParamTypes,
                typeof(MethodDelegateFactory).Module,
                true);

            var ilGenerator = dynamicMethod.GetILGenerator();

            for (int i = 0; i < paramTypes.Length; i++)
            {
                EmitLdArg(i, ilGenerator);
                UnBoxAnyIfNecessary(dynamicMethodParamTypes[i], paramTypes[i], ilGenerator);
            }

            // A plain call is enough here because static methods are never dispatched virtually.
            ilGenerator.Emit(OpCodes.Call, methodInfo);
            BoxIfNeeded(delegateReturnType, methodInfo.ReturnType, ilGenerator);

            ilGenerator.Emit(OpCodes.Ret);

            return dynamicMethod.CreateDelegate(delegateType);
        }

        /// <summary>
        /// Same as CreateInstanceMethodDelegate, but the DynamicMethod returns void, so
        /// delegateType must return void and any method result is discarded.
        /// </summary>
        internal static Delegate CreateVoidInstanceMethodDelegate<TOwner>(Type delegateType, Type runtimeType,
            string methodName, Type[] paramTypes,
            params Type[] dynamicMethodParamTypes)
        {
            var ownerType = typeof(TOwner);

            var methodInfo = runtimeType.GetMethod(methodName,
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                null, paramTypes, null);

            if (methodInfo == null)
            {
                Log.Warn($"{runtimeType} does not have the method: {methodName}");
                return null;
            }

            var dynamicMethod = new DynamicMethod(
                InstanceMethodPrefix + runtimeType.Name + "_" + methodName,
                null,
                dynamicMethodParamTypes,
                typeof(MethodDelegateFactory).Module,
                true);

            var ilGenerator = dynamicMethod.GetILGenerator();

            GenerateInstanceMethodCallIL(false, runtimeType, ownerType, methodInfo, paramTypes, dynamicMethodParamTypes,
                ilGenerator);

            return dynamicMethod.CreateDelegate(delegateType);
        }

        /// <summary>
        /// Static counterpart of the void instance path: arguments map index for index, and a
        /// non-void result is popped before ret.
        /// </summary>
        internal static Delegate CreateVoidStaticMethodDelegate(Type delegateType, Type runtimeType, string methodName,
            Type[] paramTypes,
            params Type[] dynamicMethodParamTypes)
        {
            var methodInfo = runtimeType.GetMethod(methodName,
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static,
                null, paramTypes, null);

            if (methodInfo == null)
            {
                Log.Warn($"{runtimeType} does not have the method: {methodName}");
                return null;
            }

            var dynamicMethod = new DynamicMethod(
                StaticMethodPrefix + runtimeType.Name + "_" + methodName,
                null,
                dynamicMethodParamTypes,
                typeof(MethodDelegateFactory).Module,
                true);

            var ilGenerator = dynamicMethod.GetILGenerator();

            for (int i = 0; i < paramTypes.Length; i++)
            {
                EmitLdArg(i, ilGenerator);
                UnBoxAnyIfNecessary(dynamicMethodParamTypes[i], paramTypes[i], ilGenerator);
            }

            ilGenerator.Emit(OpCodes.Call, methodInfo);
            if (methodInfo.ReturnType != typeof(void))
                ilGenerator.Emit(OpCodes.Pop);

            ilGenerator.Emit(OpCodes.Ret);

            return dynamicMethod.CreateDelegate(delegateType);
        }

        /// <summary>
        /// Emits the load for argument index arg. Indexes 0 to 3 use the short-form opcodes from
        /// LdArgs, and other indexes take an explicit operand.
        /// </summary>
        private static void EmitLdArg(int arg, ILGenerator ilGenerator)
        {
            if (arg < LdArgs.Length)
            {
                ilGenerator.Emit(LdArgs[arg]);
                return;
            }

            if (arg > 256)
            {
                ilGenerator.Emit(OpCodes.Ldarg_S, (byte) arg);
                return;
            }

            ilGenerator.Emit(OpCodes.Ldarg, (short) arg);
        }

        /// <summary>
        /// Boxes only when the types differ and the result is a value type. For a reference-type
        /// result nothing is emitted, so the delegate relies on the reference being assignable to
        /// expectedType.
        /// </summary>
        private static void BoxIfNeeded(Type expectedType, Type resultType, ILGenerator ilGenerator)
        {
            if (expectedType != resultType && resultType.IsValueType)
            {
                ilGenerator.Emit(OpCodes.Box, resultType);
            }
        }

        /// <summary>
        /// Unboxes only when the delegate passes object and the target parameter is a value type;
        /// reference-typed parameters are passed through as loaded. At run time, unbox.any throws
        /// InvalidCastException for an object holding a different type and NullReferenceException
        /// for null.
        /// </summary>
        private static void UnBoxAnyIfNecessary(Type actualType, Type expectedType, ILGenerator generator)
        {
            if (actualType == typeof(object) && expectedType.IsValueType)
            {
                generator.Emit(OpCodes.Unbox_Any, expectedType);
            }
        }
    }
}
