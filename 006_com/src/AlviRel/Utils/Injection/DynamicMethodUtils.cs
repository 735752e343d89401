/*
 * Builds getters that read a field or property, or a chain of them such as a.b.c, by emitting IL
 * into DynamicMethods, and wraps them so that a failure yields default(TRet) instead of an
 * exception. The InitOnceGetterDelegate overloads fill a caller-owned ref slot once, under a lock
 * on typeof(DynamicMethodUtils), and InitOnceGetterDelegateCache stores the result in
 * GetterDelegateCache. Both paths go through InitOnceGetterDelegateInner. It first has
 * ResolveGetterChainToMemberInfos turn the names into MemberInfos, then has CreateGetterDelegate
 * emit IL that loads each member in turn, boxing the last value if TRet needs it. The result is
 * always wrapped in SafeGetterDelegate, which also covers the case where no getter could be built.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using System.Threading;

namespace AlviRel.Utils.Injection
{
    internal class DynamicMethodUtils
    {
        private const string GetterMethodPrefix = "Alvirel_DynamicGet_";
        private const string PropertyGetterMethodPrefix = "Alvirel_DynamicPropertyGet_";

        private static NLog.Logger _log;
        /// <summary>
        /// Created on first access under the full type name and reused afterwards.
        /// </summary>
        private static NLog.Logger Log { get { return _log ?? (_log = NLog.LogManager.GetLogger(typeof(DynamicMethodUtils).ToString())); } }

        /// <summary>
        /// This delegate hides System.Func inside the class, so typeof(Func&lt;,&gt;) and
        /// CallPropertyGetter's parameter both refer to it.
        /// </summary>
        public delegate TReturn Func<in TType, out TReturn>(TType @this);

        /// <summary>
        /// This is the open generic CallPropertyGetter, looked up once by name;
        /// CreatePropertyDelegate closes it over the property's reflected type and return type.
        /// </summary>
        private static readonly MethodInfo CallPropertyGetterOpenGenericMethod = typeof(DynamicMethodUtils).GetMethod("CallPropertyGetter", BindingFlags.Static | BindingFlags.NonPublic);
        /// <summary>
        /// Wraps the single name into a one-element chain and delegates to the array overload.
        /// </summary>
        public static void InitOnceGetterDelegate<TRet, TOwner>(
            ref SafeGetterDelegate<TRet, TOwner> safeDelegate,
            object owner,
            string name,
            bool resolveMultipleWithMostDerived = false,
            BindingFlags bindingAttr = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
        {
            InitOnceGetterDelegate(ref safeDelegate, owner, new[] { name }, resolveMultipleWithMostDerived, bindingAttr);
        }

        /// <summary>
        /// Double-checked initialization: the unlocked check skips the lock once the slot is set,
        /// and the check inside the lock stops a thread that waited from building a second getter.
        /// Members are resolved on owner's runtime type, so owner must be non-null.
        /// </summary>
        public static void InitOnceGetterDelegate<TRet, TOwner>(
            ref SafeGetterDelegate<TRet, TOwner> safeDelegate,
            object owner,
            String[] names,
            bool resolveMultipleWithMostDerived = false,
            BindingFlags bindingAttr = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
        {
            if (safeDelegate != null)
            {
                return;
            }
            lock (typeof(DynamicMethodUtils))
            {
                if (safeDelegate != null)
                {
                    return;
                }

                InitOnceGetterDelegateInner(ref safeDelegate, owner.GetType(), names, resolveMultipleWithMostDerived, bindingAttr);
            }
        }

        /// <summary>
        /// Same as the instance overload, but it takes the type directly, so no instance of it is
        /// needed to build the getter.
        /// </summary>
        public static void InitOnceGetterDelegate<TRet, TOwner>(
            ref SafeGetterDelegate<TRet, TOwner> safeDelegate,
            Type ownerType,
            String[] names,
            bool resolveMultipleWithMostDerived = false,
            BindingFlags bindingAttr = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
        {
            if (safeDelegate != null)
            {
                return;
            }
            lock (typeof(DynamicMethodUtils))
            {
                if (safeDelegate != null)
                {
                    return;
                }

                InitOnceGetterDelegateInner(ref safeDelegate, ownerType, names, resolveMultipleWithMostDerived, bindingAttr);
            }
        }

        /// <summary>
        /// Returns null for a null owner or name. The key holds only the runtime type and the name,
        /// not TRet or TOwner, so the cast on a hit assumes the earlier caller used the same type
        /// arguments. The ContainsKey check runs outside the lock, so two threads can both build a
        /// getter, and the later Put overwrites the earlier one.
        /// </summary>
        public static SafeGetterDelegate<TRet, TOwner> InitOnceGetterDelegateCache<TRet, TOwner>(
                    object owner,
                    String name,
                    bool resolveMultipleWithMostDerived = false,
                    BindingFlags bindingAttr = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
        {
            SafeGetterDelegate<TRet, TOwner> safeDelegate = null;
            if (owner == null)
            {
                return null;
            }
            if (name == null)
            {
                return null;
            }
            string cacheKey = GetterDelegateCache.CreateKey(owner.GetType(), name, null);
            if (GetterDelegateCache.Cache.ContainsKey(cacheKey))
            {
                safeDelegate = (SafeGetterDelegate<TRet, TOwner>)GetterDelegateCache.Cache.Get(cacheKey);
                return safeDelegate;
            }
            lock (typeof(DynamicMethodUtils))
            {
                // safeDelegate is still null here, so a wrapper is always built; a failed
                // resolution is cached too, as a wrapper around a null getter.
                InitOnceGetterDelegateInner(ref safeDelegate, owner.GetType(), new[] { name }, resolveMultipleWithMostDerived, bindingAttr);
                GetterDelegateCache.Cache.Put(cacheKey, safeDelegate);
            }
            return safeDelegate;
        }
        
        /// <summary>
        /// Always assigns a non-null SafeGetterDelegate, even when the chain cannot be resolved or
        /// the IL emitter returns null, so callers can call it without a null check.
        /// </summary>
        private static void InitOnceGetterDelegateInner<TRet, TOwner>(
            ref SafeGetterDelegate<TRet, TOwner> safeDelegate,
            Type ownerType,
            String[] names,
            bool resolveMultipleWithMostDerived = false,
            BindingFlags bindingAttr = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
        {
            MemberInfo[] members = ResolveGetterChainToMemberInfos(ownerType, names, bindingAttr, resolveMultipleWithMostDerived);
            GetterDelegate<TRet, TOwner> getter = null;
            
            if (members == null)
            {
                Log.Warn("Could not find Getter chain to member {0} the following tokens: {1}" ,
                    ownerType, String.Join(".", names));
            }
            else
            {
                getter = CreateGetterDelegate<TRet, TOwner>(members);
            }

            var result = new SafeGetterDelegate<TRet, TOwner>(getter);
            // The barrier makes the fully built wrapper visible before its reference is published,
            // because other threads read the slot without taking the lock.
            Thread.MemoryBarrier();
            safeDelegate = result;
        }

        /// <summary>
        /// The field is looked up on the compile-time TOwner, not on a runtime type, and the result
        /// is null when no field with that name matches bindingAttr.
        /// </summary>
        public static GetterDelegate<TRet, TOwner> CreateGetterDelegate<TRet, TOwner>(string fieldName, BindingFlags bindingAttr)
        {
            FieldInfo fieldInfo = typeof(TOwner).GetField(fieldName, bindingAttr);
            if (fieldInfo == null)
            {
                return null;
            }
            return CreateGetterDelegate<TRet, TOwner>(new MemberInfo[] { fieldInfo });
        }

        public delegate TRet StaticGetterDelegate<out TRet>();

        /// <summary>
        /// Only fields are looked up here; the returned delegate takes no arguments because it
        /// reads a static member.
        /// </summary>
        public static StaticGetterDelegate<TRet> CreateStaticGetterDelegate<TRet, TOwner>(string fieldName, BindingFlags bindingAttr)
        {
            FieldInfo fieldInfo = typeof(TOwner).GetField(fieldName, bindingAttr);
            if (fieldInfo == null)
            {
                return null;
            }
            return CreateStaticGetterDelegate<TRet, TOwner>(fieldInfo);
        }

        public delegate TRet GetterDelegate<out TRet, in TOwner>(TOwner owner);

        public static GetterDelegate<TRet, TOwner> CreateGetterDelegate<TRet, TOwner>(FieldInfo fieldInfo)
        {
            if (fieldInfo == null)
            {
                return null;
            }

            return CreateGetterDelegate<TRet, TOwner>(new MemberInfo[] { fieldInfo });
        }

        /// <summary>
        /// For example, an int member read through TRet = object gets a box instruction, while TRet
        /// = int returns the raw value.
        /// </summary>
        private static void BoxIfNeeded(Type type, Type fieldType, ILGenerator generator)
        {
            // A value-type member is boxed when the target type is a reference type such as object;
            // a value-type target is returned unboxed.
            if (fieldType.IsValueType && !type.IsValueType)
            {
                generator.Emit(OpCodes.Box, fieldType);
            }
        }

        /// <summary>
        /// The single parameter is the owner, reached as argument 0; passing true with the owner
        /// type lets the emitted IL read non-public members.
        /// </summary>
        private static DynamicMethod CreateInstanceGetDynamicMethod(String name, Type owner, Type returnType)
        {
            return new DynamicMethod(name, returnType, new Type[] { owner }, owner, true);
        }

        /// <summary>
        /// Null parameter types give a method with no arguments, which is used for getters whose
        /// first member is static.
        /// </summary>
        private static DynamicMethod CreateStaticGetDynamicMethod(String name, Type owner, Type returnType)
        {
            return new DynamicMethod(name, returnType, null, owner, true);
        }

        /// <summary>
        /// Bridges untyped callers to a typed getter: it casts the object to the declaring type,
        /// and the return to object boxes value results.
        /// </summary>
        private static object CallPropertyGetter<TDeclaringType, TValue>(Func<TDeclaringType, TValue> getter, object @this)
        {
            return getter((TDeclaringType)@this);
        }

        /// <summary>
        /// Uses only the public get accessor. Passing a null target with the accessor gives an
        /// open-instance Func&lt;TDeclaringType, TValue&gt;; that delegate is then bound as the
        /// first argument of the closed CallPropertyGetter, so the result accepts and returns
        /// object. For example, string.Length yields Func&lt;string,int&gt; inside a
        /// Func&lt;object,object&gt;.
        /// </summary>
        public static Func<object, object> CreatePropertyDelegate(PropertyInfo propertyInfo)
        {
            MethodInfo getter = propertyInfo.GetGetMethod();
            Type funcType = typeof(Func<,>).MakeGenericType(getter.ReflectedType, getter.ReturnType);
            Delegate concreteGetter = Delegate.CreateDelegate(funcType, null, getter);

            MethodInfo callMethod = CallPropertyGetterOpenGenericMethod.MakeGenericMethod(getter.ReflectedType, getter.ReturnType);
            return (Func<object, object>)Delegate.CreateDelegate(typeof(Func<object, object>), concreteGetter, callMethod);
        }

        private static bool isField(MemberInfo member)
        {
            return (member as FieldInfo) != null;
        }

        /// <summary>
        /// Walks the names from left to right, and each member's type becomes the owner for the
        /// next name. For example, {"a","b"} resolves a on owner, then b on a's type. Fields win
        /// over properties with the same name, and the first name that matches neither makes the
        /// whole chain null.
        /// </summary>
        private static MemberInfo[] ResolveGetterChainToMemberInfos(Type owner, String[] names, BindingFlags bindingAttr, bool resolveMultipleWithMostDerived = false)
        {
            var members = new MemberInfo[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                FieldInfo fieldInfo = owner.GetField(names[i], bindingAttr);
                if (fieldInfo != null)
                {
                    owner = fieldInfo.FieldType;
                    members[i] = fieldInfo;
                    continue;
                }

                PropertyInfo propertyInfo = null;
                if (!resolveMultipleWithMostDerived)
                {
                    // Matches by name only, using the caller's binding flags.
                    propertyInfo = owner.GetProperty(names[i], bindingAttr); // when GetProperty called with less restrictive BindingFlag, then it can throw Ambiguous exceptions. 
                }
                else
                {
                    // In this mode only a property whose DeclaringType is exactly the current
                    // owner is taken, so a name declared only on a base type resolves to nothing
                    // and fails the chain.
                    PropertyInfo[] properties = owner.GetProperties(bindingAttr);
                    for (int j = 0; j < properties.Length; j++)
                    {
                        PropertyInfo candidate = properties[j];
                        if (candidate.Name != names[i])
                        {
                            continue;
                        }
                        if (candidate.DeclaringType == owner)
                        {
                            propertyInfo = candidate;
                            break;
                        }
                    }
                }
                if (propertyInfo == null)
                {
                    Log.Warn("Unable to find property named {0} in {1}", names[i], owner);
                    return null;
                }
                owner = propertyInfo.PropertyType;
                members[i] = propertyInfo;
            }
            
            return members;
        }

        /// <summary>
        /// Emits one IL body for the whole chain: each member's load instruction consumes the value
        /// the previous one left on the stack. The name built from the member names only labels the
        /// dynamic method.
        /// </summary>
        private static GetterDelegate<TRet, TOwner> CreateGetterDelegate<TRet, TOwner>(MemberInfo[] members)
        {
            // This stringbuilder is only used for debuggability.
            var nameBuilder = new StringBuilder();
            foreach (MemberInfo member in members)
            {
                nameBuilder.Append(member.Name);
            }

            DynamicMethod dynamicMethod;
            bool isStatic;
            // The first member alone decides whether the method takes the owner as an argument or
            // is static with no parameters.
            if (isField(members[0]))
            {
                FieldInfo fieldInfo = (FieldInfo)members[0];
                isStatic = fieldInfo.IsStatic;
                dynamicMethod = fieldInfo.IsStatic 
                    ? CreateStaticGetDynamicMethod("Alvirel_DynamicGet_" + nameBuilder, typeof(TOwner), typeof(TRet))
                    : CreateInstanceGetDynamicMethod("Alvirel_DynamicGet_" + nameBuilder, typeof(TOwner), typeof(TRet));
            }
            else
            {
                PropertyInfo propertyInfo = (PropertyInfo)members[0];
                MethodInfo getMethod = propertyInfo.GetGetMethod(true);
                isStatic = getMethod.IsStatic;
                dynamicMethod = getMethod.IsStatic
                    ? CreateStaticGetDynamicMethod("Alvirel_DynamicPropertyGet_" + nameBuilder, typeof(TOwner), typeof(TRet))
                    : CreateInstanceGetDynamicMethod("Alvirel_DynamicPropertyGet_" + nameBuilder, typeof(TOwner), typeof(TRet));
            }
            ILGenerator generator = dynamicMethod.GetILGenerator();

            if (!isStatic)
            {
                generator.Emit(OpCodes.Ldarg_0);
            }

            // A static member after the first cannot use the value already on the stack, so the
            // method returns null and the whole getter is discarded.
            for (int i = 0; i < members.Length; i++ )
            {
                if (isField(members[i]))
                {
                    FieldInfo fieldInfo = (FieldInfo)members[i];
                    generator.Emit(fieldInfo.IsStatic ? OpCodes.Ldsfld : OpCodes.Ldfld, fieldInfo);
                    if (i > 0 && fieldInfo.IsStatic)
                    {
                        Log.Warn("Field {0} is static, attempting to attempting to get nested field.", fieldInfo.Name);
                        return null;
                    }
                }
                else
                {
                    PropertyInfo propertyInfo = (PropertyInfo)members[i];
                    MethodInfo getMethod = propertyInfo.GetGetMethod(true);
                    // Virtual accessors on reference types use callvirt; accessors declared on
                    // value types are called directly with call.
                    generator.Emit(getMethod.IsVirtual && !getMethod.DeclaringType.IsValueType ? OpCodes.Callvirt : OpCodes.Call, getMethod);
                    if (i > 0 && getMethod.IsStatic)
                    {
                        Log.Warn("Property {0} is static, unable to get nested property.", propertyInfo.Name);
                        return null;
                    }
                }
            }

            // The type of the last member in the chain decides whether the result must be boxed to
            // match TRet.
            Type finalType = isField(members[members.Length - 1])
                    ? ((FieldInfo)members[members.Length - 1]).FieldType
                    : ((PropertyInfo)members[members.Length - 1]).PropertyType;

            // the getter must be boxed type
            BoxIfNeeded(typeof(TRet), finalType, generator);

            generator.Emit(OpCodes.Ret);
            return (GetterDelegate<TRet, TOwner>)dynamicMethod.CreateDelegate(typeof(GetterDelegate<TRet, TOwner>));
        }

        /// <summary>
        /// Handles exactly one static field or property; the property's getter may be non-public,
        /// and any other kind of member gives null.
        /// </summary>
        private static StaticGetterDelegate<TRet> CreateStaticGetterDelegate<TRet, TOwner>(MemberInfo member)
        {
            DynamicMethod dynamicMethod;
            ILGenerator generator;
            Type finalFieldType;
            if (member is FieldInfo) 
            {
                var fieldInfo = (FieldInfo)member;
                dynamicMethod = CreateStaticGetDynamicMethod("Alvirel_DynamicGet_" + member.Name, typeof(TOwner), typeof(TRet));
                generator = dynamicMethod.GetILGenerator();
                generator.Emit(OpCodes.Ldsfld, fieldInfo);
                 finalFieldType  = fieldInfo.FieldType;
            } 
            else if (member is PropertyInfo)
            {
                PropertyInfo property = (PropertyInfo)member;
                MethodInfo getMethodInfo = property.GetGetMethod(true);
                dynamicMethod = CreateStaticGetDynamicMethod("Alvirel_DynamicPropertyGet_" + member.Name, typeof(TOwner), typeof(TRet));
                generator = dynamicMethod.GetILGenerator();
                generator.Emit(OpCodes.Call, getMethodInfo);
                finalFieldType = property.PropertyType;
            } 
            else
            {
                return null;
            }
            BoxIfNeeded(typeof(TRet), finalFieldType, generator);
            generator.Emit(OpCodes.Ret);
            return (StaticGetterDelegate<TRet>)dynamicMethod.CreateDelegate(typeof(StaticGetterDelegate<TRet>));
        }

        /// <summary>
        /// Wraps a possibly null getter so that callers never see an exception from it and get
        /// default(TRet) instead.
        /// </summary>
        public class SafeGetterDelegate<TRet, TOwner>
        {
            private bool _callFailed;
            private readonly GetterDelegate<TRet, TOwner> _delegate;

            public SafeGetterDelegate(GetterDelegate<TRet, TOwner> @delegate)
            {
                _delegate = @delegate;
            }

            public TRet Call(TOwner owner)
            {
                // A null getter means the chain could not be resolved or built; every call then
                // returns the default.
                if (_delegate == null)
                {
                    if (Log.IsDebugEnabled)
                    {
                        Log.Debug("Getter delegate is not available, returning default value");
                    }
                    return default(TRet);
                }

                // Once one call has thrown, the getter is never invoked again by this wrapper.
                if (_callFailed)
                {
                    if (Log.IsDebugEnabled)
                    {
                        Log.Debug("Returning default value for " + _delegate.Method.Name + " delegate");
                    }
                    return default(TRet);
                }

                TRet result;
                try
                {
                    result = _delegate(owner);
                }
                catch (Exception ex)
                {
                    Log.Warn(_delegate.Method.Name + " dynamic method call failed: " + ex);
                    // The flag is a plain field written without synchronization, and it stays set
                    // for the life of the wrapper, even after a single transient failure.
                    _callFailed = true;
                    return default(TRet);
                }

                return result;
            }
        }
    }
}
