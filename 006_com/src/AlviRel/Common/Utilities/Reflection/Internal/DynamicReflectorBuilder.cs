namespace AlviRel.Common.Utilities.Reflection.Internal
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Reflection.Emit;
    using AlviRel.Common.Utilities.TypeUtils;
    using AlviRel.Log;
    using System.Threading;
    using System.Linq;

    ///<summary>
    /// Dynamically creates or returns an existing Type that is a binary-compatible wrapper
    /// that matches the public, virtual, non-abstract interface in the base type.
    /// There are limitations around how the signatures work, and each type is only created
    /// once and is compatible with any object passed that can be cast to TBase, although
    /// access to fields, properties or methods may cause an invalid cast exception or failure
    /// of the appdomain to compile the underlying object if no matches can be found.
    /// </summary>
    internal abstract class DynamicReflectorBuilder
    {
        /// <summary>
        /// Logger instance used by the builders.
        /// </summary>
        protected static readonly LazyLogger Log =
            new LazyLogger("AlviRel.Utils.Reflection.ReflectorTargetResolver");

        /// <summary>
        /// Contains the dynamic assembly being built by the instance of the builder object.
        /// </summary>
        protected static AssemblyBuilder ReflectorAssembly { get; private set; }

        /// <summary>
        /// Contains the dynamic module being defined in the dynamic assembly by the
        /// instance of the builder object.
        /// </summary>
        protected static ModuleBuilder ReflectorModule { get; private set; }

        /// <summary>
        /// The dynamic assembly is created once per AppDomain before any builder uses it.
        /// </summary>
        static DynamicReflectorBuilder()
        {
            Initialize();
        }

        /// <summary>
        /// Resets the builder to an uninitialized state. All future dynamic instances
        /// will be bound to the next available assembly.
        /// </summary>
        private static void Initialize()
        {
            AssemblyName packagesAssemblyName = new AssemblyName("AlviRel.Utilities.Reflection.DynamicTypes");

            // Run-only access means the generated types exist in memory and are never saved.
            ReflectorAssembly = AppDomain.CurrentDomain.DefineDynamicAssembly(
                packagesAssemblyName,
                AssemblyBuilderAccess.Run);

            ReflectorModule = ReflectorAssembly.DefineDynamicModule(packagesAssemblyName.Name);
        }

        internal static void Reset()
        {
            // Later builds go to a new assembly; types already built stay valid in the old one.
            Initialize();
        }
    }

    /// <summary>
    /// Dynamically creates or returns an existing Type that is a binary-compatible wrapper
    /// that matches the public, virtual, non-abstract interface in the base type.
    /// There are limitations around how the signatures work, and each type is only created
    /// once and is compatible with any object passed that can be cast to TBase, although
    /// access to fields, properties or methods may cause an invalid cast exception or failure
    /// of the appdomain to compile the underlying object if no matches can be found.
    /// </summary>
    /// <typeparam name="TOwner">Type being wrapped by the wrapper interface.</typeparam>
    /// <typeparam name="TWrapper">Interface used to reflect on the underlying type.</typeparam>
    internal class DynamicReflectorBuilder<TOwner, TWrapper> : DynamicReflectorBuilder
        where TOwner : class
        where TWrapper : class
    {
        /// <summary>
        /// Represents the common owning type used by the generic object instance.
        /// </summary>
        private static readonly Type BaseType = typeof(RuntimeObjectWrapper<TOwner, TWrapper>);

        /// <summary>
        /// Represents the common owning interface object used by the generic object.
        /// </summary>
        private static readonly Type OwnerType = typeof(TOwner);

        /// <summary>
        /// Represents the common wrapping interface object used by the generic object.
        /// </summary>
        private static readonly Type WrapperType = typeof(TWrapper);

        /// <summary>
        /// Shared across every generic instantiation of the builder, since static fields in a
        /// generic type are per closed type but the ID only needs to be unique per name.
        /// </summary>
        private static int UniqueIdCounter = 0;

        private readonly Type _runtimeType;
        private readonly int _uniqueId;

        private TypeBuilder _typeBuilder;
        private Dictionary<string, object> _staticFieldValues;
        private Type _builtType;
        private Constructor<TOwner, TWrapper> _constructor;
        
        public DynamicReflectorBuilder(Type runtimeType)
        {
            _runtimeType = runtimeType;
            // The ID keeps type names distinct when the same wrapper, owner and runtime type are
            // built more than once, e.g. by racing activators.
            _uniqueId = Interlocked.Increment(ref UniqueIdCounter);
        }

        public Constructor<TOwner, TWrapper> Build()
        {
            // Each builder builds at most once; later calls return the cached delegate.
            if (_constructor != null)
            {
                return _constructor;
            }

            _staticFieldValues = new Dictionary<string, object>();
            String name = $"{WrapperType.FullName}ImplFor{OwnerType.Name}On{_runtimeType.Name}{_uniqueId}";

            _typeBuilder = ReflectorModule.DefineType(
                name,
                TypeAttributes.Sealed | TypeAttributes.AutoClass | TypeAttributes.BeforeFieldInit,
                BaseType,
                new[] { WrapperType});

            Log.Debug($"Building reflector interface {WrapperType} on runtime type {_runtimeType} as {name}");

            // The base type must have a non-public parameterless instance constructor, or baseCtor
            // is null and the emit fails.
            Type[] parameters = new Type[0];
            ConstructorInfo baseCtor = BaseType.GetConstructor(
                BindingFlags.NonPublic | BindingFlags.Instance,
                null,
                parameters,
                null);

            // Not public; the generated type is only created through the DynamicMethod below,
            // which skips visibility checks.
            ILGenerator ctorIL = _typeBuilder.DefineConstructor(
                MethodAttributes.HideBySig | MethodAttributes.Family | MethodAttributes.FamANDAssem,
                CallingConventions.Standard,
                parameters).GetILGenerator();

            ctorIL.Emit(OpCodes.Ldarg_0);
            ctorIL.Emit(OpCodes.Call, baseCtor);
            ctorIL.Emit(OpCodes.Ret);
            
            var propertyBuilder = new PropertyBuilder(
                Log,
                OwnerType,
                BaseType,
                _runtimeType,
                _typeBuilder,
                _staticFieldValues);

            var methodBuilder = new MethodBuilder(
                Log,
                OwnerType,
                BaseType,
                _runtimeType,
                _typeBuilder,
                _staticFieldValues);

            // Members must be emitted before CreateType; nothing can be added after it.
            BuildInterfaceSupport(propertyBuilder, methodBuilder);

            _builtType = _typeBuilder.CreateType();
            // Dropped so the builder is not reused after the type is finalized.
            _typeBuilder = null;
            _constructor = CreateConstructorDelegate(_builtType);

            // Static fields can only be set on the created type, so values collected during
            // emission are written after CreateType.
            StaticInitialize(_staticFieldValues);
            return _constructor;
        }

        private Constructor<TOwner, TWrapper> CreateConstructorDelegate(Type builtType)
        {
            ConstructorInfo ctorInfo = builtType.GetConstructor(Type.EmptyTypes);
            // Owned by the built type with skipVisibility set, so it can call the non-public
            // constructor.
            DynamicMethod ctorMethod = new DynamicMethod("Create" + builtType.Name, builtType, Type.EmptyTypes, builtType, true);
            ILGenerator ctorIL = ctorMethod.GetILGenerator();
            ctorIL.Emit(OpCodes.Newobj, ctorInfo);
            ctorIL.Emit(OpCodes.Ret);
            var constructorFunc = (Func<TWrapper>)ctorMethod.CreateDelegate(typeof(Func<TWrapper>));
            
            return (InstanceAccessor) =>
                {
                    var newInstance = constructorFunc();
                    (newInstance as RuntimeObjectWrapper<TOwner>).Initialize(_runtimeType, InstanceAccessor);
                    return newInstance;
                };
        }

        /// <summary>
        /// Builds proxy members for all properties and methods of the wrapper interface
        /// and its inherited interfaces, applying any ReflectionOverride declarations.
        /// </summary>
        /// <param name="propertyBuilder">Builder used for properties.</param>
        /// <param name="methodBuilder">Builder used for methods.</param>
        private void BuildInterfaceSupport(
            PropertyBuilder propertyBuilder,
            MethodBuilder methodBuilder)
        {
            // For each interface implemented, extract each method and property
            // possible, using the ReflectionOverride attribute to identify overrides.
            var keyMapList = new Dictionary<Type, Dictionary<string, MemberInfo>>();
            // Overrides are deferred until every interface map exists, since the source type's map
            // may not be built yet.
            var overrideList = new List<KeyValuePair<MemberInfo, Type>>();
            
            // The wrapper itself is first, followed by all inherited interfaces, each keyed by its
            // own type.
            foreach (Type t in Enumerable.Repeat(WrapperType, 1).Concat(WrapperType.GetInterfaces()))
            {
                var map = new Dictionary<string, MemberInfo>();
                keyMapList.Add(t, map);

                foreach (var p in t.GetProperties())
                {
                    var overrideAttribute = p.GetCustomAttribute<ReflectionOverrideAttribute>();
                    if (overrideAttribute != null)
                    {
                        overrideList.Add(new KeyValuePair<MemberInfo, Type>(p, overrideAttribute.SourceType));
                    }
                    else
                    {
                        // Keyed by signature string; a duplicate signature in one interface throws
                        // from Add.
                        map.Add(p.ToString(), p);
                    }
                }

                foreach (var m in t.GetMethods())
                {
                    // Skips property accessors, which are already covered by the property pass.
                    if (m.IsSpecialName) continue;

                    var overrideAttribute = m.GetCustomAttribute<ReflectionOverrideAttribute>();
                    if (overrideAttribute != null)
                    {
                        overrideList.Add(new KeyValuePair<MemberInfo, Type>(m, overrideAttribute.SourceType));
                    }
                    else
                    {
                        map.Add(m.ToString(), m);
                    }
                }
            }

            // Now process the override list, replacing the overridden members in the
            // map of the declared source type.
            foreach (var overrideItem in overrideList)
            {
                Dictionary<string, MemberInfo> overrideMap;
                // The source type must be one of the interfaces enumerated above.
                if (!keyMapList.TryGetValue(overrideItem.Value, out overrideMap))
                {
                    throw new InvalidOperationException(string.Format(
                        "Member {0} from {1} declares invalid type to override: ${2}",
                        overrideItem.Key,
                        overrideItem.Key.DeclaringType,
                        overrideItem.Value));
                }

                MemberInfo sourceMember;
                // Matching is by signature string, so return and parameter types must be identical
                // to the member being overridden.
                if (!overrideMap.TryGetValue(overrideItem.Key.ToString(), out sourceMember))
                {
                    throw new InvalidOperationException(string.Format(
                        "Member {0} from {1} declares not found in: ${2}",
                        overrideItem.Key,
                        overrideItem.Key.DeclaringType,
                        overrideItem.Value));
                }

                // Only permit new definitions if the current member being overridden is an
                // ancestor of the interface definition that requested the override.
                // e.g. Base.Foo vs Derived1.Foo vs Derived2.Foo if A still refers to Base.Foo,
                //  then Derived{1,2}.Foo can only override it. So, Derived1 filtering to
                //  Derived2 will fail, and no additional logic is carried out as the first
                //  one wins. Derived1.Foo can then override Base.Foo as it does now. And
                //  Derived2.foo can then override Base.Foo as it does now.
                //  
                // This code here has a simplifying assumption - each method check has a direct
                // connection from current to declaring type. That is, if Foo from class
                // Base is currently bound as the method, and Foo is redefined in Derived1, we
                // don't allow Derived1 to redefine Foo if the interface redefinition indicating
                // Derived2 derives from Derived1 is *after* Base.Foo. So it's assumed if Derived1
                // re-implements/overrides Base.Foo, then a new interface method should also
                // declare Derived1 or a newer version to re-override.
                if (sourceMember.DeclaringType.IsAssignableFrom(overrideItem.Key.DeclaringType))
                {
                    // The more-derived declaration replaces the entry in the source type's map.
                    overrideMap[overrideItem.Key.ToString()] = overrideItem.Key;
                }
                else if (!overrideItem.Key.DeclaringType.IsAssignableFrom(sourceMember.DeclaringType))
                {
                    // A less-derived override is ignored silently; only unrelated declaring types
                    // throw.
                    throw new InvalidOperationException(string.Format(
                        "Can't redefine {0} from {1} with {2}",
                        overrideItem.Key,
                        sourceMember.DeclaringType,
                        overrideItem.Key.DeclaringType));
                }
            }

            // Once the set of actual members have been figured out, build the wrapper methods.
            foreach (var member in
                keyMapList.Values.SelectMany(it => it.Values))
            {
                var runtimeProperty = member as PropertyInfo;
                if (runtimeProperty != null)
                {
                    propertyBuilder.BuildProperty(runtimeProperty);
                    continue;
                }

                var runtimeMethod = member as MethodInfo;
                if (runtimeMethod != null)
                {
                    // Members of the same signature in different interface maps are each built
                    // separately.
                    methodBuilder.BuildMethod(runtimeMethod);
                    continue;
                }
            }
        }

        private void StaticInitialize(Dictionary<string, object> fieldValues)
        {
            foreach (var staticFieldValue in fieldValues)
            {
                // Fields are looked up by name as non-public static; a name without a matching
                // field makes GetField return null and SetValue throw.
                _builtType
                    .GetField(staticFieldValue.Key, BindingFlags.NonPublic | BindingFlags.Static)
                    .SetValue(
                        null,
                        staticFieldValue.Value);
            }
        }
    }
}
