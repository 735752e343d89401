/*
 * Builds getter and setter delegates at runtime that read or write a field or property, or a chain
 * of them, by emitting IL into DynamicMethods that skip visibility checks, so non-public members
 * can be reached. Names are first resolved to a MemberInfo chain in which each member's declared
 * type becomes the lookup type for the next name. The getter or setter builder then loads the
 * argument, adjusts it to the first member's declaring type, emits one load per member through
 * CreateGetterDelegateRecursive, and ends with a conversion to TRet or a store. Results are
 * wrapped in SafeGetterDelegate or SafeSetterDelegate, which turn a missing delegate or a failed
 * call into a default value or no write. The InitOnce methods fill a caller's ref field through
 * LazyInitializer, while InitOnceGetterDelegateCache keeps results in the shared TypeCache.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using System.Threading;
using AlviRel.Log;

namespace AlviRel.Common.Utilities.Injection
{
    public static partial class DynamicMethodUtils
    {
        /// <summary>
        /// Prefixes for the dynamic method names; the wrappers log _delegate.Method.Name, so these
        /// prefixes identify emitted getters and setters in warnings.
        /// </summary>
        private const string GetterMethodPrefix = "Alvirel_DynamicGet_";
        private const string PropertyGetterMethodPrefix = "Alvirel_DynamicPropertyGet_";
        private const string SetterMethodPrefix = "Alvirel_DynamicSet_";

        /// <summary>
        /// Shared by the static methods and both wrapper classes for warnings and debug messages.
        /// </summary>
        private static readonly LazyLogger Log = new LazyLogger("AlviRel.Utils.Injection.DynamicMethodUtils");

        /// <summary>
        /// The open generic method is looked up once, by name, among static non-public members;
        /// CreatePropertyDelegate closes it over a property's reflected and return types.
        /// </summary>
        private static readonly MethodInfo CallPropertyGetterOpenGenericMethod =
            typeof(DynamicMethodUtils).GetMethod("CallPropertyGetter", BindingFlags.Static | BindingFlags.NonPublic);

        /// <summary>
        /// A single name is wrapped into a one-element chain, so this behaves exactly like the
        /// array overload.
        /// </summary>
        public static void InitOnceGetterDelegate<TRet, TOwner>(ref SafeGetterDelegate<TRet, TOwner> safeDelegate, object owner, string name,
            bool resolveMultipleWithMostDerived = false,
            BindingFlags bindingAttr = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
        {
            InitOnceGetterDelegate<TRet, TOwner>(ref safeDelegate, owner, new string[] { name }, resolveMultipleWithMostDerived, bindingAttr);
        }

        /// <summary>
        /// Members are resolved against owner.GetType(), the runtime type, not against TOwner; a
        /// null owner throws NullReferenceException here, before any resolution or logging.
        /// </summary>
        public static void InitOnceGetterDelegate<TRet, TOwner>(ref SafeGetterDelegate<TRet, TOwner> safeDelegate, object owner, string[] names,
            bool resolveMultipleWithMostDerived = false,
            BindingFlags bindingAttr = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
        {
            InitOnceGetterDelegateFromType<TRet, TOwner>(ref safeDelegate, owner.GetType(), names, resolveMultipleWithMostDerived, bindingAttr);
        }

        /// <summary>
        /// Single-name form of the type-based overload; the name becomes a one-element chain.
        /// </summary>
        public static void InitOnceGetterDelegateFromType<TRet, TOwner>(ref SafeGetterDelegate<TRet, TOwner> safeDelegate, Type ownerType, string name,
            bool resolveMultipleWithMostDerived = false,
            BindingFlags bindingAttr = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
        {
            InitOnceGetterDelegateFromType<TRet, TOwner>(ref safeDelegate, ownerType, new string[] { name }, resolveMultipleWithMostDerived, bindingAttr);
        }

        /// <summary>
        /// Takes the owner type directly, so the chain can be resolved on a type other than the
        /// runtime type of any instance.
        /// </summary>
        public static void InitOnceGetterDelegateFromType<TRet, TOwner>(ref SafeGetterDelegate<TRet, TOwner> safeDelegate, Type ownerType, string[] names,
            bool resolveMultipleWithMostDerived = false,
            BindingFlags bindingAttr = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
        {
            InitOnceGetterDelegateInner<TRet, TOwner>(ref safeDelegate, ownerType, names, resolveMultipleWithMostDerived, bindingAttr);
        }

        /// <summary>
        /// Same path as InitOnceGetterDelegateFromType with a name array; both go straight to
        /// InitOnceGetterDelegateInner.
        /// </summary>
        public static void InitOnceGetterDelegate<TRet, TOwner>(ref SafeGetterDelegate<TRet, TOwner> safeDelegate, Type ownerType, string[] names,
            bool resolveMultipleWithMostDerived = false,
            BindingFlags bindingAttr = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
        {
            InitOnceGetterDelegateInner<TRet, TOwner>(ref safeDelegate, ownerType, names, resolveMultipleWithMostDerived, bindingAttr);
        }

        /// <summary>
        /// Unlike the ref overloads, this returns null instead of a wrapper when owner or name is
        /// null, so callers must check the result before calling it.
        /// </summary>
        public static SafeGetterDelegate<TRet, TOwner> InitOnceGetterDelegateCache<TRet, TOwner>(object owner, string name,
            bool resolveMultipleWithMostDerived = false,
            BindingFlags bindingAttr = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
        {
            if (owner == null)
            {
                return null;
            }
            if (name == null)
            {
                return null;
            }
            // The cache key is the owner's runtime type and the name, together with the type
            // arguments, binding flags and resolution mode. The factory runs only on a
            // cache miss.
            return (SafeGetterDelegate<TRet, TOwner>)TypeCache.CacheSafeGetterDelegate.GetOrCreate(owner.GetType(),
                name + "|" + bindingAttr + "|" + resolveMultipleWithMostDerived, new[] { typeof(TRet), typeof(TOwner) },
                new TypeCache.CreateSafeGetterDelegate(() =>
                {
                    // A fresh local is passed, so EnsureInitialized always runs the factory here;
                    // a name that fails to resolve still yields a wrapper whose Call returns
                    // default(TRet).
                    SafeGetterDelegate<TRet, TOwner> safeDelegate = null;
                    InitOnceGetterDelegateInner<TRet, TOwner>(ref safeDelegate, owner.GetType(), new string[] { name }, resolveMultipleWithMostDerived, bindingAttr);
                    return safeDelegate;
                }));
        }

        private static void InitOnceGetterDelegateInner<TRet, TOwner>(ref SafeGetterDelegate<TRet, TOwner> safeDelegate, Type ownerType, string[] names,
            bool resolveMultipleWithMostDerived, BindingFlags bindingAttr)
        {
            // If safeDelegate is already non-null nothing happens; otherwise the factory result is
            // stored. If threads race, the factory may run more than once, but only one result is
            // kept in the field. The factory must not return null, which holds because
            // CreateSafeGetterDelegate always constructs a wrapper.
            LazyInitializer.EnsureInitialized(ref safeDelegate,
                () => CreateSafeGetterDelegate<TRet, TOwner>(ownerType, names, resolveMultipleWithMostDerived, bindingAttr));
        }

        /// <summary>
        /// Resolution failures and any exception thrown while emitting, including the
        /// incompatible-type exception from EmitTypeValidations, are logged rather than thrown. The
        /// wrapper then holds a null delegate, so callers always receive a usable object.
        /// </summary>
        internal static SafeGetterDelegate<TRet, TOwner> CreateSafeGetterDelegate<TRet, TOwner>(Type ownerType, string[] names,
            bool resolveMultipleWithMostDerived, BindingFlags bindingAttr)
        {
            Func<TOwner, TRet> getter = null;
            try
            {
                // A null result means some name in the chain matched neither a field nor a
                // property; ResolveGetterChainToMemberInfos has already logged which one.
                MemberInfo[] members = ResolveGetterChainToMemberInfos(ownerType, names, bindingAttr, resolveMultipleWithMostDerived);
                if (members == null)
                {
                    Log.Warn($"Unable to resolve {ownerType}.{string.Join(".", names)} to member infos for delegate creation.");
                }
                else
                {
                    // This can still be null when a static member appears after the first position
                    // in the chain.
                    getter = CreateGetterDelegate<TRet, TOwner>(members);
                }
            }
            catch (Exception ex)
            {
                Log.Warn($"Exception creating delegate [TRet = {typeof(TRet)}, TOwner = {typeof(TOwner)}, ownerType = {ownerType}, names = {string.Join(".", names)}:{Environment.NewLine}{ex}");
            }
            return new SafeGetterDelegate<TRet, TOwner>(getter);
        }

        /// <summary>
        /// Looks the field up on typeof(TOwner) itself, so a field declared only on a runtime
        /// subtype is not found.
        /// </summary>
        public static Func<TOwner, TRet> CreateGetterDelegate<TRet, TOwner>(string fieldName, BindingFlags bindingAttr)
        {
            return CreateGetterDelegate<TRet, TOwner>(typeof(TOwner), fieldName, bindingAttr);
        }

        /// <summary>
        /// Only fields are looked up here; a property with the given name yields null, as does any
        /// name with no matching field.
        /// </summary>
        public static Func<TOwner, TRet> CreateGetterDelegate<TRet, TOwner>(Type ownerType, string fieldName, BindingFlags bindingAttr)
        {
            FieldInfo fieldInfo = ownerType.GetField(fieldName, bindingAttr);
            if (fieldInfo == null)
            {
                return null;
            }
            return CreateGetterDelegate<TRet, TOwner>(new MemberInfo[] { fieldInfo });
        }

        public static Func<TOwner, TRet> CreateGetterDelegate<TRet, TOwner>(FieldInfo fieldInfo)
        {
            if (fieldInfo == null)
            {
                return null;
            }
            return CreateGetterDelegate<TRet, TOwner>(new MemberInfo[] { fieldInfo });
        }

        public static Func<TOwner, TRet> CreateGetterDelegate<TRet, TOwner>(MemberInfo[] members)
        {
            return CreateGetterDelegateRecursiveBase<TRet, TOwner>(members);
        }

        /// <summary>
        /// Only fields are looked up, on typeof(TOwner); the returned delegate takes no arguments
        /// and reads the field through Ldsfld.
        /// </summary>
        public static StaticGetterDelegate<TRet> CreateStaticGetterDelegate<TRet, TOwner>(string fieldName, BindingFlags bindingAttr)
        {
            FieldInfo fieldInfo = typeof(TOwner).GetField(fieldName, bindingAttr);
            if (fieldInfo == null)
            {
                return null;
            }
            return CreateStaticGetterDelegate<TRet, TOwner>((MemberInfo)fieldInfo);
        }

        /// <summary>
        /// Emits the IL that converts the value on the stack from actualType to expectedType.
        /// Nullable wrappers and enums are reduced to their underlying types only for the
        /// compatibility test; the emitted instructions still use the original types. Incompatible
        /// pairs throw, which the safe getter path catches and logs.
        /// </summary>
        private static void EmitTypeValidations(Type expectedType, Type actualType, ILGenerator generator)
        {
            if (expectedType == actualType)
            {
                return;
            }

            // Nullable.GetUnderlyingType returns null for non-nullable types, so the ?? keeps the
            // type itself.
            Type expectedBaseType = Nullable.GetUnderlyingType(expectedType) ?? expectedType;
            Type actualBaseType = Nullable.GetUnderlyingType(actualType) ?? actualType;
            if (expectedBaseType.IsEnum)
            {
                expectedBaseType = Enum.GetUnderlyingType(expectedBaseType);
            }
            if (actualBaseType.IsEnum)
            {
                actualBaseType = Enum.GetUnderlyingType(actualBaseType);
            }

            // Widening case. For an int field read as object, object is assignable from int and
            // int is a value type, so Box int is emitted. For an enum with underlying int read as
            // int, both reduce to int, both are value types, and nothing is emitted.
            if (expectedBaseType.IsAssignableFrom(actualBaseType))
            {
                if (actualType.IsValueType && !expectedType.IsValueType)
                {
                    generator.Emit(OpCodes.Box, actualType);
                }
                return;
            }

            // Narrowing case, or any two interfaces. For an object field read as int, int is
            // assignable to object, so Unbox_Any int copies the value out. For an object field
            // read as string, Castclass string is emitted and throws at call time if the instance
            // is not a string.
            if (actualBaseType.IsAssignableFrom(expectedBaseType) || (expectedType.IsInterface && actualType.IsInterface))
            {
                if (expectedType.IsValueType && !actualType.IsValueType)
                {
                    generator.Emit(OpCodes.Unbox_Any, expectedType);
                    return;
                }
                generator.Emit(OpCodes.Castclass, expectedType);
                return;
            }

            throw new Exception(string.Format("Expected type {0} is not compatible with actual type {1}", expectedType, actualType));
        }

        /// <summary>
        /// The single parameter is the owner and the return type is the getter's TRet; the final
        /// true skips JIT visibility checks, which lets the IL touch private members of other
        /// types.
        /// </summary>
        private static DynamicMethod CreateInstanceGetDynamicMethod(string name, Type owner, Type returnType)
        {
            return new DynamicMethod(name, returnType, new Type[] { owner }, typeof(DynamicMethodUtils).Module, true);
        }

        private static DynamicMethod CreateStaticGetDynamicMethod(string name, Type returnType)
        {
            // The parameter list is null, so the method takes no arguments; this matches
            // StaticGetterDelegate<TRet>.
            return new DynamicMethod(name, returnType, null, typeof(DynamicMethodUtils).Module, true);
        }

        public static Func<object, object> CreatePropertyDelegate(PropertyInfo propertyInfo)
        {
            // GetGetMethod() without arguments returns only a public getter.
            MethodInfo getMethod = propertyInfo.GetGetMethod();
            // Passing a null target creates an open-instance delegate, so the instance becomes the
            // delegate's first parameter.
            Delegate typedGetter = Delegate.CreateDelegate(
                typeof(Func<,>).MakeGenericType(getMethod.ReflectedType, getMethod.ReturnType), null, getMethod);
            MethodInfo callGetter = CallPropertyGetterOpenGenericMethod.MakeGenericMethod(getMethod.ReflectedType, getMethod.ReturnType);
            // The typed getter is bound as the first argument of the closed CallPropertyGetter, so
            // the resulting Func<object, object> takes only the remaining object parameter.
            return (Func<object, object>)Delegate.CreateDelegate(typeof(Func<object, object>), typedGetter, callGetter);
        }

        private static bool IsField(MemberInfo member)
        {
            // Callers treat any member that is not a FieldInfo as a PropertyInfo.
            return member as FieldInfo != null;
        }

        /// <summary>
        /// Resolves names one step at a time: a field is tried first, then a property, and the
        /// found member's declared type becomes the owner for the next name. For names {"a","b"} on
        /// T, where field a has type S and S has int property b, the result is [a, b]. The first
        /// unresolved name logs a warning and returns null; an empty names array returns an empty
        /// array.
        /// </summary>
        private static MemberInfo[] ResolveGetterChainToMemberInfos(Type owner, string[] names, BindingFlags bindingAttr, bool resolveMultipleWithMostDerived = false)
        {
            MemberInfo[] members = new MemberInfo[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                FieldInfo fieldInfo = owner.GetField(names[i], bindingAttr);
                if (fieldInfo == null)
                {
                    PropertyInfo propertyInfo = null;
                    // GetProperty throws AmbiguousMatchException when a derived type hides a base
                    // property of the same name; this mode instead picks the one declared exactly
                    // on owner. Properties declared only on a base type are then not found.
                    if (resolveMultipleWithMostDerived)
                    {
                        foreach (PropertyInfo candidate in owner.GetProperties(bindingAttr))
                        {
                            if (candidate.Name == names[i] && candidate.DeclaringType == owner)
                            {
                                propertyInfo = candidate;
                                break;
                            }
                        }
                    }
                    else
                    {
                        propertyInfo = owner.GetProperty(names[i], bindingAttr);
                    }

                    if (propertyInfo == null)
                    {
                        Log.Warn($"Failed to obtain FieldInfo/PropertyInfo to create getter delegate for {owner.FullName} with field/property {names[i]}.");
                        return null;
                    }

                    owner = propertyInfo.PropertyType;
                    members[i] = propertyInfo;
                }
                else
                {
                    owner = fieldInfo.FieldType;
                    members[i] = fieldInfo;
                }
            }
            return members;
        }

        /// <summary>
        /// Emits the loads for members[current..last) by recursing once per member. When skipLast
        /// is set, it stops before the final member so the setter can store into it. It returns
        /// false, with a warning, if a static member appears anywhere but first, since the chain's
        /// value would be left on the stack unused.
        /// </summary>
        private static bool CreateGetterDelegateRecursive(ILGenerator getGenerator, MemberInfo[] members, int current, int last, bool skipLast = false)
        {
            if (current == last || (skipLast && current + 1 == last))
            {
                return true;
            }

            MemberInfo member = members[current];
            if (IsField(member))
            {
                FieldInfo fieldInfo = (FieldInfo)member;
                if (fieldInfo.IsStatic && current != 0)
                {
                    Log.Warn("DynamicMethodUtils does not support getter chain with static field " + fieldInfo.Name + " in the middle.");
                    return false;
                }
                // When another member follows a value-type field, its address is loaded instead of
                // a copy, so the next field load or getter call works on the struct in place. For
                // a setter chain a.b where a is a struct field, Ldflda a lets the final Stfld b
                // write into the owner's struct.
                if (fieldInfo.FieldType.IsValueType && current + 1 < last)
                {
                    getGenerator.Emit(fieldInfo.IsStatic ? OpCodes.Ldsflda : OpCodes.Ldflda, fieldInfo);
                }
                else
                {
                    getGenerator.Emit(fieldInfo.IsStatic ? OpCodes.Ldsfld : OpCodes.Ldfld, fieldInfo);
                }
            }
            else
            {
                PropertyInfo propertyInfo = (PropertyInfo)member;
                MethodInfo getMethod = propertyInfo.GetGetMethod(true);
                if (getMethod.IsStatic && current != 0)
                {
                    Log.Warn("DynamicMethodUtils does not support getter chain with static property " + propertyInfo.Name + " in the middle.");
                    return false;
                }
                // Callvirt is used only for virtual getters on reference types; getters declared
                // on structs are called with Call on the struct's address.
                getGenerator.Emit(getMethod.IsVirtual && !getMethod.DeclaringType.IsValueType ? OpCodes.Callvirt : OpCodes.Call, getMethod);
                // A call result has no address, so a struct returned by a getter is stored in a
                // local, and the local's address is loaded for the next member.
                if (propertyInfo.PropertyType.IsValueType && current + 1 < last)
                {
                    LocalBuilder local = getGenerator.DeclareLocal(propertyInfo.PropertyType);
                    getGenerator.Emit(OpCodes.Stloc, local);
                    getGenerator.Emit(OpCodes.Ldloca, local);
                }
            }

            return CreateGetterDelegateRecursive(getGenerator, members, current + 1, last, skipLast);
        }

        /// <summary>
        /// The method name joins all member names, and whether the chain is static is decided by
        /// the first member alone. The dynamic method always takes a TOwner parameter; for a static
        /// first member, that argument is simply never loaded.
        /// </summary>
        private static Func<TOwner, TRet> CreateGetterDelegateRecursiveBase<TRet, TOwner>(MemberInfo[] members)
        {
            StringBuilder nameBuilder = new StringBuilder();
            foreach (MemberInfo member in members)
            {
                nameBuilder.Append(member.Name);
            }

            bool isStatic;
            string methodName;
            bool isField = IsField(members[0]);
            if (isField)
            {
                // Member names are joined with no separator. For the chain a.b the method is named
                // "Alvirel_DynamicGet_ab", and this name appears in the wrapper's log messages.
                methodName = GetterMethodPrefix + nameBuilder;
                isStatic = ((FieldInfo)members[0]).IsStatic;
            }
            else
            {
                methodName = PropertyGetterMethodPrefix + nameBuilder;
                isStatic = ((PropertyInfo)members[0]).GetGetMethod(true).IsStatic;
            }

            DynamicMethod method = CreateInstanceGetDynamicMethod(methodName, typeof(TOwner), typeof(TRet));
            ILGenerator generator = method.GetILGenerator();
            if (!isStatic)
            {
                // For a struct owner, the argument's address is loaded, as instance field loads
                // and getter calls on a struct need a reference to it.
                if (typeof(TOwner).IsValueType)
                {
                    generator.Emit(OpCodes.Ldarga_S, 0);
                }
                else
                {
                    generator.Emit(OpCodes.Ldarg_0);
                }

                Type declaringType = members[0].DeclaringType;
                if (isField)
                {
                    // With a reference-typed TOwner such as object holding a boxed struct, Unbox
                    // yields a pointer into the box; otherwise a class owner is cast down when
                    // TOwner is not already the declaring type or a subtype of it.
                    if (!typeof(TOwner).IsValueType && declaringType.IsValueType)
                    {
                        generator.Emit(OpCodes.Unbox, declaringType);
                    }
                    else if (!declaringType.IsAssignableFrom(typeof(TOwner)))
                    {
                        generator.Emit(OpCodes.Castclass, declaringType);
                    }
                }
                else if (!typeof(TOwner).IsValueType && declaringType.IsValueType)
                {
                    // A property getter on a struct needs an address, so the boxed value is copied
                    // out with Unbox_Any into a local, and the local's address is passed on.
                    LocalBuilder local = generator.DeclareLocal(declaringType);
                    generator.Emit(OpCodes.Unbox_Any, declaringType);
                    generator.Emit(OpCodes.Stloc, local);
                    generator.Emit(OpCodes.Ldloca, local);
                }
                else if (declaringType.IsValueType && declaringType != typeof(TOwner))
                {
                    generator.Emit(OpCodes.Box, declaringType);
                }
                else if (!declaringType.IsAssignableFrom(typeof(TOwner)))
                {
                    generator.Emit(OpCodes.Castclass, declaringType);
                }
            }

            // A null return here also makes CreateSafeGetterDelegate build a wrapper with no
            // delegate.
            if (!CreateGetterDelegateRecursive(generator, members, 0, members.Length, false))
            {
                return null;
            }

            // Only the last member's type matters for the result; intermediate types were handled
            // as the chain was walked.
            MemberInfo lastMember = members[members.Length - 1];
            Type memberType = IsField(lastMember) ? ((FieldInfo)lastMember).FieldType : ((PropertyInfo)lastMember).PropertyType;
            EmitTypeValidations(typeof(TRet), memberType, generator);
            generator.Emit(OpCodes.Ret);
            return (Func<TOwner, TRet>)method.CreateDelegate(typeof(Func<TOwner, TRet>));
        }

        /// <summary>
        /// Builds a parameterless getter for a single static member: Ldsfld for a field, a direct
        /// Call for a property getter, then the same conversion to TRet as instance getters. Any
        /// other member kind returns null.
        /// </summary>
        private static StaticGetterDelegate<TRet> CreateStaticGetterDelegate<TRet, TOwner>(MemberInfo member)
        {
            DynamicMethod method;
            ILGenerator generator;
            Type memberType;
            if (member is FieldInfo)
            {
                FieldInfo fieldInfo = (FieldInfo)member;
                method = CreateStaticGetDynamicMethod(GetterMethodPrefix + member.Name, typeof(TRet));
                generator = method.GetILGenerator();
                generator.Emit(OpCodes.Ldsfld, fieldInfo);
                memberType = fieldInfo.FieldType;
            }
            else if (member is PropertyInfo)
            {
                PropertyInfo propertyInfo = (PropertyInfo)member;
                // GetGetMethod(true) includes non-public getters, so private static properties can
                // be read.
                MethodInfo getMethod = propertyInfo.GetGetMethod(true);
                method = CreateStaticGetDynamicMethod(PropertyGetterMethodPrefix + member.Name, typeof(TRet));
                generator = method.GetILGenerator();
                generator.Emit(OpCodes.Call, getMethod);
                memberType = propertyInfo.PropertyType;
            }
            else
            {
                return null;
            }

            EmitTypeValidations(typeof(TRet), memberType, generator);
            generator.Emit(OpCodes.Ret);
            return (StaticGetterDelegate<TRet>)method.CreateDelegate(typeof(StaticGetterDelegate<TRet>));
        }

        /// <summary>
        /// Only the last member is written; the members before it are loaded as in a getter. The
        /// last member must be an instance field or a property with a setter of any visibility, or
        /// null is returned.
        /// </summary>
        private static SetterDelegate<TOwner, TValue> CreateSetterDelegate<TOwner, TValue>(MemberInfo[] members)
        {
            StringBuilder nameBuilder = new StringBuilder();
            foreach (MemberInfo member in members)
            {
                nameBuilder.Append(member.Name);
            }

            FieldInfo fieldInfo = members[members.Length - 1] as FieldInfo;
            MethodInfo setMethod = (members[members.Length - 1] as PropertyInfo)?.GetSetMethod(true);
            if (fieldInfo == null && setMethod == null)
            {
                return null;
            }
            if (fieldInfo != null && fieldInfo.IsStatic)
            {
                return null;
            }
            if (setMethod != null && setMethod.IsStatic)
            {
                return null;
            }

            // The value is stored without any conversion, so TValue is expected to match the last
            // member's type.
            DynamicMethod method = new DynamicMethod(SetterMethodPrefix + nameBuilder, typeof(void),
                new Type[] { typeof(TOwner), typeof(TValue) }, typeof(DynamicMethodUtils).Module, true);
            ILGenerator generator = method.GetILGenerator();
            // Ldarga_S loads the argument's address for a struct owner, as field stores and
            // instance calls on a struct need a reference.
            if (typeof(TOwner).IsValueType)
            {
                generator.Emit(OpCodes.Ldarga_S, 0);
            }
            else
            {
                generator.Emit(OpCodes.Ldarg_0);
            }

            Type declaringType = members[0].DeclaringType;
            if (IsField(members[0]))
            {
                // When TOwner is a reference type and the argument is a boxed struct, Unbox gives
                // a pointer into the box, so a Stfld on the first member writes into that box.
                if (!typeof(TOwner).IsValueType && declaringType.IsValueType)
                {
                    generator.Emit(OpCodes.Unbox, declaringType);
                }
                else if (!declaringType.IsAssignableFrom(typeof(TOwner)))
                {
                    generator.Emit(OpCodes.Castclass, declaringType);
                }
            }
            else if (!typeof(TOwner).IsValueType && declaringType.IsValueType)
            {
                generator.Emit(OpCodes.Unbox, declaringType);
            }
            else if (declaringType.IsValueType)
            {
                generator.Emit(OpCodes.Box, declaringType);
            }
            else if (!declaringType.IsAssignableFrom(typeof(TOwner)))
            {
                generator.Emit(OpCodes.Castclass, declaringType);
            }

            // Passing true for skipLast leaves the target's owner on the stack, ready for the
            // value and the store.
            if (!CreateGetterDelegateRecursive(generator, members, 0, members.Length, true))
            {
                return null;
            }

            // Argument 1 is the value; it is pushed after the owner reference, which is the order
            // Stfld and setter calls expect.
            generator.Emit(OpCodes.Ldarg_1);
            if (fieldInfo != null)
            {
                generator.Emit(OpCodes.Stfld, fieldInfo);
            }
            else
            {
                generator.Emit(setMethod.IsVirtual && !setMethod.DeclaringType.IsValueType ? OpCodes.Callvirt : OpCodes.Call, setMethod);
            }
            generator.Emit(OpCodes.Ret);
            return (SetterDelegate<TOwner, TValue>)method.CreateDelegate(typeof(SetterDelegate<TOwner, TValue>));
        }

        public static void InitOnceSetterDelegate<TOwner, TValue>(ref SafeSetterDelegate<TOwner, TValue> setterDelegate, Type ownerType, string name,
            BindingFlags bindingAttr = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
        {
            InitOnceSetterDelegateInner<TOwner, TValue>(ref setterDelegate, ownerType, new string[] { name }, bindingAttr);
        }

        public static void InitOnceSetterDelegate<TOwner, TValue>(ref SafeSetterDelegate<TOwner, TValue> setterDelegate, Type ownerType, string[] names,
            BindingFlags bindingAttr = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
        {
            InitOnceSetterDelegateInner<TOwner, TValue>(ref setterDelegate, ownerType, names, bindingAttr);
        }

        private static void InitOnceSetterDelegateInner<TOwner, TValue>(ref SafeSetterDelegate<TOwner, TValue> safeDelegate, Type ownerType, string[] names,
            BindingFlags bindingAttr)
        {
            LazyInitializer.EnsureInitialized(ref safeDelegate,
                () => CreateSafeSetterDelegate<TOwner, TValue>(ownerType, names, bindingAttr));
        }

        /// <summary>
        /// Resolution uses the plain GetProperty lookup, never the most-derived mode. An unresolved
        /// chain is logged and wrapped as a null delegate. Exceptions from IL emission are not
        /// caught here, so they reach the InitOnce caller.
        /// </summary>
        internal static SafeSetterDelegate<TOwner, TValue> CreateSafeSetterDelegate<TOwner, TValue>(Type ownerType, string[] names, BindingFlags bindingAttr)
        {
            MemberInfo[] members = ResolveGetterChainToMemberInfos(ownerType, names, bindingAttr, false);
            SetterDelegate<TOwner, TValue> setter = null;
            if (members == null)
            {
                Log.Warn($"Unable to resolve {ownerType}.{string.Join(".", names)} to member infos for delegate creation.");
            }
            else
            {
                setter = CreateSetterDelegate<TOwner, TValue>(members);
            }
            return new SafeSetterDelegate<TOwner, TValue>(setter);
        }

        /// <summary>
        /// Wraps a getter so that callers never see its exceptions, and so that a broken getter
        /// stops being invoked after its first failure.
        /// </summary>
        public sealed class SafeGetterDelegate<TRet, TOwner>
        {
            /// <summary>
            /// Set after the first failure other than ObjectDisposedException; once set, every
            /// later call returns default(TRet) without invoking the delegate.
            /// </summary>
            private bool _callFailed;
            private readonly Func<TOwner, TRet> _delegate;

            public SafeGetterDelegate(Func<TOwner, TRet> @delegate)
            {
                _delegate = @delegate;
            }

            public TRet Call(TOwner owner)
            {
                // A null delegate means creation failed and has already been logged; the value
                // read is then default(TRet), for example 0 for int or null for a class.
                if (_delegate == null)
                {
                    Log.Debug("_delegate is null. Returning default value.");
                    return default(TRet);
                }

                if (_callFailed)
                {
                    Log.Debug($"Call has failed with delegate: {_delegate.Method.Name}. Returning default value.");
                    return default(TRet);
                }

                try
                {
                    return _delegate(owner);
                }
                catch (ObjectDisposedException)
                {
                    Log.Warn(_delegate.Method.Name + " failed. Object was disposed\r\n" + new StackTrace().ToString());
                }
                catch (Exception ex)
                {
                    Log.Warn(_delegate.Method.Name + " failed. Exception: " + ex + "\r\n called from \r\n" + new StackTrace().ToString());
                    _callFailed = true;
                }
                return default(TRet);
            }
        }

        /// <summary>
        /// Setter counterpart of SafeGetterDelegate: a null delegate or an earlier failure turns
        /// every call into a logged no-op, leaving the target unchanged.
        /// </summary>
        public sealed class SafeSetterDelegate<TOwner, TValue>
        {
            private bool _callFailed;
            private readonly SetterDelegate<TOwner, TValue> _delegate;

            public SafeSetterDelegate(SetterDelegate<TOwner, TValue> @delegate)
            {
                _delegate = @delegate;
            }

            public void Call(TOwner owner, TValue value)
            {
                if (_delegate == null)
                {
                    Log.Debug("_delegate is null.");
                    return;
                }

                // After a failure other than ObjectDisposedException, no further writes are
                // attempted.
                if (_callFailed)
                {
                    Log.Debug($"Call has failed with delegate: {_delegate.Method.Name}. Returning default value.");
                    return;
                }

                try
                {
                    _delegate(owner, value);
                }
                catch (ObjectDisposedException)
                {
                    Log.Warn(_delegate.Method.Name + " failed. Object was disposed\r\n" + new StackTrace().ToString());
                }
                catch (Exception ex)
                {
                    Log.Warn(_delegate.Method.Name + " failed. Exception: " + ex + "\r\n called from \r\n" + new StackTrace().ToString());
                    _callFailed = true;
                }
            }
        }

        /// <summary>
        /// Shape of every emitted setter: the owner comes first, then the value, matching the
        /// Ldarg_0 and Ldarg_1 order in CreateSetterDelegate.
        /// </summary>
        public delegate void SetterDelegate<in TOwner, in TValue>(TOwner @object, TValue field);

        /// <summary>
        /// Shape of the emitted static getters, which take no owner argument.
        /// </summary>
        public delegate TRet StaticGetterDelegate<out TRet>();
    }
}
