/*
 * Emits, for one interface method, a wrapper method on the type being built that forwards to a
 * prebuilt instance-method delegate held in a private static field. BuildMethod reads the
 * parameters and any ReflectionMethodAttribute, then picks a delegate type by return kind and
 * parameter count. It creates the delegate for the runtime type and records it in the shared
 * static-field-value dictionary under the field's name. Finally it emits IL that fetches the owner
 * and calls the delegate's Invoke, returning early when the owner is null.
 */
#pragma warning disable CS1591
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using AlviRel.Common.Utilities.Delegates;
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Log;

namespace AlviRel.Common.Utilities.Reflection.Internal
{
    internal class MethodBuilder : BuilderBase
    {
        /// <summary>
        /// This list and RetInstanceMethodTypes are indexed by parameter count, so at most three
        /// parameters fit; four or more make the index throw ArgumentOutOfRangeException.
        /// </summary>
        private static List<Type> VoidInstanceMethodTypes = new List<Type>
        {
            typeof(ZeroParameterInstanceMethod<>),
            typeof(OneParameterInstanceMethod<,>),
            typeof(TwoParameterInstanceMethod<,,>),
            typeof(ThreeParameterInstanceMethod<,,,>)
        };

        private static List<Type> RetInstanceMethodTypes = new List<Type>
        {
            typeof(ZeroParameterInstanceMethod<,>),
            typeof(OneParameterInstanceMethod<,,>),
            typeof(TwoParameterInstanceMethod<,,,>),
            typeof(ThreeParameterInstanceMethod<,,,,>)
        };
        public MethodBuilder(ILogger log, Type ownerType, Type baseType, Type runtimeType, TypeBuilder typeBuilder, Dictionary<string, object> staticFieldValues) : base(log, ownerType, baseType, runtimeType, typeBuilder, staticFieldValues)
        {
        }

        public void BuildMethod(MethodInfo methodInfo)
        {
            var parameters = methodInfo.GetParameters();
            // The attribute's Name, which defaults to the method's own name, is the name sent to
            // the delegate for the runtime type, while the emitted method keeps the interface
            // method's name.
            var modifiers = GetModifiers(methodInfo);

            Type[] paramTypes;
            RuntimeType[] paramRuntimeTypes;
            GatherParameterTypes(parameters, out paramTypes, out paramRuntimeTypes);
            
            var fieldType = GetInstanceMethodFieldType(methodInfo, paramTypes);

            var invokeMethod = fieldType.GetMethod("Invoke");

            // Each field name is the method name plus a suffix and the current field count, so
            // overloads with the same name get distinct keys in _staticFieldValues.
            var method = AddStaticParameterMethodDelegate(methodInfo.Name + "OneParameterMethod" + _staticFieldValues.Count, fieldType, modifiers.Name, paramRuntimeTypes);

            _log.Debug($"Building method [{methodInfo}] using {fieldType}");
            GenerateMethodIL(methodInfo, paramTypes, method, invokeMethod);
        }

        /// <summary>
        /// Example: int Find(string key) takes RetInstanceMethodTypes[1] and closes it as
        /// OneParameterInstanceMethod&lt;int, TOwner, string&gt;, while void Reset() gives
        /// ZeroParameterInstanceMethod&lt;TOwner&gt;. The return type comes first, then the owner
        /// type, then the parameters.
        /// </summary>
        private Type GetInstanceMethodFieldType(MethodInfo methodInfo, Type[] paramTypes)
        {
            Type instanceFuncType;
            var typeArgs = new List<Type>();
            if (methodInfo.ReturnType == typeof(void))
            {
                instanceFuncType = VoidInstanceMethodTypes[paramTypes.Length];
            }
            else
            {
                instanceFuncType = RetInstanceMethodTypes[paramTypes.Length];
                typeArgs.Add(methodInfo.ReturnType);
            }

            typeArgs.Add(_ownerType);
            typeArgs.AddRange(paramTypes);

            return instanceFuncType.MakeGenericType(typeArgs.ToArray());
        }

        private void GenerateMethodIL(MethodInfo methodInfo, Type[] paramTypes, FieldBuilder methodFieldBuilder, MethodInfo invokeMethod)
        {
            // Family (4) OR FamANDAssem (2) is access value 6, which is Public, and
            // VtableLayoutMask has the same value as NewSlot, so the method is public, virtual,
            // final and in a new slot.
            var methodBuilder = _typeBuilder.DefineMethod(methodInfo.Name,
                MethodAttributes.Family | MethodAttributes.Final | MethodAttributes.FamANDAssem
                | MethodAttributes.HideBySig | MethodAttributes.VtableLayoutMask | MethodAttributes.Virtual,
                methodInfo.ReturnType, paramTypes);
            var il = methodBuilder.GetILGenerator();


            var ownerLocal = il.DeclareLocal(_ownerType);

            // load the inner object
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Call, _getOwnerMethod);
            il.Emit(OpCodes.Stloc, ownerLocal);

            var call = il.DefineLabel();

            il.Emit(OpCodes.Ldloc, ownerLocal);
            // A non-null owner jumps to the call. A null owner returns at once for void methods,
            // or returns the result of the base's default-value method closed over the return
            // type.
            il.Emit(OpCodes.Brtrue_S, call);
            if (methodInfo.ReturnType == typeof(void))
            {
                il.Emit(OpCodes.Ret);
            }
            else
            {
                il.Emit(OpCodes.Call, _getDefaultValueMethod.MakeGenericMethod(methodInfo.ReturnType));
                il.Emit(OpCodes.Ret);
            }

            il.MarkLabel(call);


            // Stack for Invoke: the delegate from the static field, then the owner, then the
            // wrapper's own arguments.
            il.Emit(OpCodes.Ldsfld, methodFieldBuilder);
            il.Emit(OpCodes.Ldloc, ownerLocal);

            // Argument 0 is this, so the wrapper's parameters are arguments 1 to 3, which covers
            // the three parameters the delegate lists allow.
            for (int i = 0; i < paramTypes.Length; i++)
                switch (i)
                {
                    case 0:
                        il.Emit(OpCodes.Ldarg_1);
                        break;
                    case 1:
                        il.Emit(OpCodes.Ldarg_2);
                        break;
                    case 2:
                        il.Emit(OpCodes.Ldarg_3);
                        break;
                }

            // Uses callvirt for a virtual Invoke on a reference type and call otherwise.
            il.Emit(
                invokeMethod.IsVirtual && !invokeMethod.DeclaringType.IsValueType
                    ? OpCodes.Callvirt
                    : OpCodes.Call,
                invokeMethod);

            il.Emit(OpCodes.Ret);
        }

        private ReflectionMethodAttribute GetModifiers(MethodInfo methodInfo)
        {
            // A missing attribute becomes a default one named after the method, and an attribute
            // with no Name gets the method's name, so Name is never null afterwards.
            var modifiers = Attribute.GetCustomAttribute(methodInfo, typeof(ReflectionMethodAttribute)) as ReflectionMethodAttribute;
            if (modifiers == null)
            {
                modifiers = new ReflectionMethodAttribute(methodInfo.Name);
            }
            else if (modifiers.Name == null)
            {
                modifiers.Name = methodInfo.Name;
            }

            return modifiers;
        }

        private void GatherParameterTypes(ParameterInfo[] parameters, out Type[] paramTypes, out RuntimeType[] paramRuntimeTypes)
        {
            paramTypes = new Type[parameters.Length];
            paramRuntimeTypes = new RuntimeType[parameters.Length];

            for (int i = 0; i < parameters.Length; i++)
            {
                var parameter = parameters[i];
                paramTypes[i] = parameter.ParameterType;
                // A RuntimeTypeAttribute on the parameter supplies its RuntimeType; otherwise the
                // declared type is wrapped. paramTypes always keeps the declared types for the
                // emitted signature.
                var paramAttribute = Attribute.GetCustomAttribute(parameter, typeof(RuntimeTypeAttribute)) as RuntimeTypeAttribute;
                if (paramAttribute != null)
                {
                    paramRuntimeTypes[i] = paramAttribute.Convert();
                }
                else
                {
                    paramRuntimeTypes[i] = new RuntimeType(parameter.ParameterType);
                }
            }
        }

        private FieldBuilder AddStaticParameterMethodDelegate(string name, Type fieldType, string methodName, RuntimeType[] paramRuntimeTypes)
        {
            var field = this._typeBuilder.DefineField(name, fieldType, FieldAttributes.Private | FieldAttributes.Static);
            var args = new object[] { _runtimeType, methodName, paramRuntimeTypes };
            // The delegate is built from the runtime type, target method name and parameter
            // runtime types. Dictionary.Add throws ArgumentException if the field name is already
            // present.
            var methodDelegate = Activator.CreateInstance(fieldType, args);
            _staticFieldValues.Add(name, methodDelegate);
            return field;
        }
    }
}
