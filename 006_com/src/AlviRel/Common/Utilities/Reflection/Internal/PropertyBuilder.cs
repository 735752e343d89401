/*
 * Emits properties on the type being built whose accessors forward to the base class's generic
 * GetPropertyValue, SetPropertyValue and GetInnerReflector helpers. Each accessor passes the
 * address of a private static field holding a prebuilt SafeGetter, SafeSetter or
 * ReflectorActivator. BuildProperty settles the property's path, then gives properties typed
 * Reflector<,> a getter that yields a nested reflector and gives all others a plain getter and
 * setter. Each field's value is created at once and stored in the shared static-field-value
 * dictionary under the field's name.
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
    internal class PropertyBuilder : BuilderBase
    {
        private readonly MethodInfo _getPropertyValueMethod;
        private readonly MethodInfo _setPropertyValueMethod;
        private readonly MethodInfo _getInnerReflectorMethod;

        public PropertyBuilder(ILogger log, Type ownerType, Type baseType, Type runtimeType, TypeBuilder typeBuilder, Dictionary<string, object> staticFieldValues)
            : base(log, ownerType, baseType, runtimeType, typeBuilder, staticFieldValues)
        {
            // Found by name as non-public instance methods on the base type, and the protected
            // helpers of RuntimeObjectWrapper<TOwner> carry these names and ref signatures.
            _getPropertyValueMethod = _baseType.GetMethod("GetPropertyValue", BindingFlags.Instance | BindingFlags.NonPublic);
            _setPropertyValueMethod = _baseType.GetMethod("SetPropertyValue", BindingFlags.Instance | BindingFlags.NonPublic);
            _getInnerReflectorMethod = _baseType.GetMethod("GetInnerReflector", BindingFlags.Instance | BindingFlags.NonPublic);
        }

        public void BuildProperty(PropertyInfo propertyInfo)
        {
            // The getter counts only if it is public, while the setter may be non-public, so a
            // property with a private setter still gets a forwarding setter.
            var getMethodInfo = propertyInfo.GetGetMethod();
            var setMethodInfo = propertyInfo.GetSetMethod(true);
            var modifiers = Attribute.GetCustomAttribute(propertyInfo, typeof(ReflectionPropertyAttribute)) as ReflectionPropertyAttribute;
            // Without the attribute, the path is just the property's name; an attribute with no
            // Path gets a one-element path holding that name.
            if (modifiers == null)
            {
                modifiers = new ReflectionPropertyAttribute(propertyInfo.Name);
            }
            else if (modifiers.Path == null)
            {
                modifiers.Path = new[] { propertyInfo.Name };
            }
            // Properties typed Reflector<,> are read-only here: any setter is ignored, and without
            // a public getter nothing is emitted for them.
            if (propertyInfo.PropertyType.IsGenericType &&
                propertyInfo.PropertyType.GetGenericTypeDefinition() == typeof(Reflector<,>))
            {
                if (getMethodInfo != null)
                    BuildReflectorGetProperty(propertyInfo, getMethodInfo, modifiers);
            }
            else
            {
                BuildBasicProperty(propertyInfo, getMethodInfo, setMethodInfo, modifiers);
            }
        }

        private void BuildBasicProperty(PropertyInfo propertyInfo, MethodInfo getMethod, MethodInfo setMethod, ReflectionPropertyAttribute modifiers)
        {
            // Field names are the property name plus Getter or Setter, and a field is made only
            // for an accessor that exists.
            var getField = getMethod != null
                ? AddStaticSafeGetter(propertyInfo.Name + "Getter", propertyInfo.PropertyType, modifiers)
                : null;

            var setField = setMethod != null
                ? AddStaticSafeSetter(propertyInfo.Name + "Setter", propertyInfo.PropertyType, modifiers)
                : null;

            var property = _typeBuilder.DefineProperty(propertyInfo.Name, PropertyAttributes.HasDefault, propertyInfo.PropertyType, null);

            if (getMethod != null)
            {
                // Keeps the accessor's own name, such as get_Name, and adds SpecialName; the
                // access flags work out to public, virtual, final and new slot.
                var getMethodBuilder = this._typeBuilder.DefineMethod(getMethod.Name,
                    MethodAttributes.Family | MethodAttributes.Final | MethodAttributes.FamANDAssem
                    | MethodAttributes.HideBySig | MethodAttributes.VtableLayoutMask | MethodAttributes.SpecialName | MethodAttributes.Virtual
                    , propertyInfo.PropertyType, Type.EmptyTypes);

                _log.Debug($"Building get property [{propertyInfo}] using {getField.FieldType}");

                var ilGenerator = getMethodBuilder.GetILGenerator();

                ilGenerator.Emit(OpCodes.Ldarg_0);
                // Ldsflda pushes the static field's address to match GetPropertyValue's ref
                // parameter, and closing the helper over the property type makes it return that
                // type.
                ilGenerator.Emit(OpCodes.Ldsflda, getField);
                ilGenerator.Emit(OpCodes.Call, _getPropertyValueMethod.MakeGenericMethod(propertyInfo.PropertyType));
                ilGenerator.Emit(OpCodes.Ret);

                property.SetGetMethod(getMethodBuilder);
            }

            if (setMethod != null)
            {
                var setMethodBuilder = this._typeBuilder.DefineMethod(setMethod.Name,
                    MethodAttributes.Family | MethodAttributes.Final | MethodAttributes.FamANDAssem
                    | MethodAttributes.HideBySig | MethodAttributes.VtableLayoutMask | MethodAttributes.SpecialName | MethodAttributes.Virtual
                    , typeof(void), new Type[] { propertyInfo.PropertyType });

                _log.Debug($"Building set property [{propertyInfo}] using {setField.FieldType}");
                var ilGenerator = setMethodBuilder.GetILGenerator();

                // Stack for SetPropertyValue<T>: this, the SafeSetter field's address, and then
                // the incoming value, which is argument 1.
                ilGenerator.Emit(OpCodes.Ldarg_0);
                ilGenerator.Emit(OpCodes.Ldsflda, setField);
                ilGenerator.Emit(OpCodes.Ldarg_1);
                ilGenerator.Emit(OpCodes.Call, _setPropertyValueMethod.MakeGenericMethod(propertyInfo.PropertyType));

                ilGenerator.Emit(OpCodes.Ret);
                property.SetSetMethod(setMethodBuilder);
            }
        }

        private void BuildReflectorGetProperty(PropertyInfo propertyInfo, MethodInfo getMethod, ReflectionPropertyAttribute modifiers)
        {
            var propertyType = propertyInfo.PropertyType;
            // For Reflector<TInner, TInnerWrapper>, the getter reads a TInner from the owner and
            // the activator wraps it as TInnerWrapper.
            var genericArgs = propertyType.GetGenericArguments();
            var innerTypeArg = genericArgs[0];
            var innerWrapperTypeArg = genericArgs[1];

            // This is ReflectorType.Default unless a ReflectorTypeAttribute on the property
            // overrides it, and the value goes into the activator's constructor.
            var innerReflectorType = ReflectorType.Default;
            var innerReflectorAttribute = Attribute.GetCustomAttribute(propertyInfo, typeof(ReflectorTypeAttribute)) as ReflectorTypeAttribute;

            if (innerReflectorAttribute != null)
            {
                innerReflectorType = innerReflectorAttribute.Type;
            }

            // The getter is typed for the inner owner type, not the Reflector property type,
            // because GetInnerReflector takes a SafeGetter<TInner, TOwner>.
            var getField = AddStaticSafeGetter(propertyInfo.Name + "Getter", innerTypeArg, modifiers);
            var activatorMethodInfo = _getInnerReflectorMethod.MakeGenericMethod(new[] { innerTypeArg, innerWrapperTypeArg });
            var activatorField = AddStaticReflectorActivator(propertyInfo.Name + "Activator", innerTypeArg, innerWrapperTypeArg, innerReflectorType);


            var property = _typeBuilder.DefineProperty(propertyInfo.Name, PropertyAttributes.HasDefault, propertyType, null);

            var getMethodBuilder = this._typeBuilder.DefineMethod(getMethod.Name,
                MethodAttributes.Family | MethodAttributes.Final | MethodAttributes.FamANDAssem
                | MethodAttributes.HideBySig | MethodAttributes.VtableLayoutMask | MethodAttributes.SpecialName | MethodAttributes.Virtual
                , propertyType, Type.EmptyTypes);

            _log.Debug($"Building reflector property [{propertyInfo}] using {getField.FieldType} and {activatorField.FieldType}");
            var ilGenerator = getMethodBuilder.GetILGenerator();

            // Stack for GetInnerReflector: this, the getter field's address, then the activator
            // field's address. The helper returns Reflector.Null when either the owner or the
            // child it reads is null.
            ilGenerator.Emit(OpCodes.Ldarg_0);
            ilGenerator.Emit(OpCodes.Ldsflda, getField);
            ilGenerator.Emit(OpCodes.Ldsflda, activatorField);
            ilGenerator.Emit(OpCodes.Call, activatorMethodInfo);

            ilGenerator.Emit(OpCodes.Ret);
            property.SetGetMethod(getMethodBuilder);
        }

        private FieldBuilder AddStaticSafeGetter(string name, Type returnType, ReflectionPropertyAttribute modifiers)
        {
            // The type arguments are result then owner, while SafeSetter takes owner then value,
            // matching the helper signatures in RuntimeObjectWrapper. The getter is created from
            // the runtime type, path, ResolveMultipleWithMostDerived flag and binding flags.
            var fieldType = typeof(SafeGetter<,>).MakeGenericType(returnType, this._ownerType);
            var field = this._typeBuilder.DefineField(name, fieldType, FieldAttributes.Private | FieldAttributes.Static);

            var args = new object[] { _runtimeType, modifiers.Path, modifiers.ResolveMultipleWithMostDerived, modifiers.BindingFlags };

            var getter = Activator.CreateInstance(fieldType, args);
            _staticFieldValues.Add(name, getter);
            return field;
        }

        private FieldBuilder AddStaticSafeSetter(string name, Type propertyType, ReflectionPropertyAttribute modifiers)
        {
            var fieldType = typeof(SafeSetter<,>).MakeGenericType(this._ownerType, propertyType);
            var field = this._typeBuilder.DefineField(name, fieldType, FieldAttributes.Private | FieldAttributes.Static);
            // Unlike the getter, the setter is created without the ResolveMultipleWithMostDerived
            // flag.
            var args = new object[] { _runtimeType, modifiers.Path, modifiers.BindingFlags };

            var setter = Activator.CreateInstance(fieldType, args);
            _staticFieldValues.Add(name, setter);
            return field;
        }

        private FieldBuilder AddStaticReflectorActivator(string name, Type ownerType, Type wrapperType, ReflectorType reflectorType)
        {
            var fieldType = typeof(ReflectorActivator<,>).MakeGenericType(ownerType, wrapperType);
            var field = this._typeBuilder.DefineField(name, fieldType, FieldAttributes.Private | FieldAttributes.Static);
            var args = new object[] { reflectorType };

            var activator = Activator.CreateInstance(fieldType, args);
            _staticFieldValues.Add(name, activator);
            return field;
        }
    }
}
