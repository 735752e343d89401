/*
 * Turns a parsed method signature into readable text through a tree of builders. Each builder is a
 * SignatureBuilder with a Parent: a Begin call on one returns a new child for the nested part, the
 * driver feeds that child its leaf callbacks, and the matching End call on the parent takes the
 * child and appends the child's Construct() result. Any callback a class does not override throws
 * InvalidOperationException naming that class, so an unexpected sequence fails at once. Type names
 * come from Type.FullName, and generic parameters are written by position as T1, T2 and so on.
 */
using System;
using System.Reflection;
using System.Text;
using AlviRel.Common.Utilities.Metadata;

namespace AlviRel.Agent.Utility.ProfilerNameBuilder
{
    /// <summary>
    /// Writes an array type as custom modifier, element type and shape; dimension sizes and lower
    /// bounds are accepted and dropped, so only the rank shows.
    /// </summary>
    internal class ArrayTypeBuilder : TypeBuilder
    {
        private string _customMod;
        private string _typeName;
        private string _arrayShape;

        public ArrayTypeBuilder(SignatureBuilder parent)
            : base(parent)
        {
        }

        public override string Construct()
        {
            // No shape callbacks means a single-dimension array, written as [].
            if (_arrayShape == null)
            {
                _arrayShape = "[]";
            }
            return _customMod + _typeName + _arrayShape;
        }

        public override SignatureBuilder BeginType(SigType type)
        {
            // The element type comes from a child picked by TypeBuilder.CreateTypeBuilder, and its
            // text arrives through EndType.
            return CreateTypeBuilder(type, this);
        }

        public override void EndType(TypeBuilder definedType)
        {
            _typeName = definedType.Construct();
        }

        public override SignatureBuilder BeginArrayShape()
        {
            _arrayShape = "[";
            // Returns itself rather than a child, so the rank and bound callbacks that follow land
            // on this same builder.
            return this;
        }

        public override void Rank(uint rank)
        {
            // Rank N adds N-1 commas: rank 2 gives "[" + "," + "]", so an element type of
            // System.Int32 becomes System.Int32[,].
            _arrayShape += new string(',', (int)rank - 1);
        }

        public override void NumSizes(uint numsizes)
        {
        }

        public override void Size(uint size)
        {
        }

        public override void NumLoBounds(uint numsizes)
        {
        }

        public override void LoBound(uint size)
        {
        }

        public override void EndArrayShape()
        {
            _arrayShape += "]";
        }

        public override void CustomMod(ELEMENT_TYPE cmod, Type type)
        {
            // A later modifier replaces an earlier one, so only one bracketed name is kept, and it
            // is placed before the element type.
            _customMod = "[" + type.FullName + "]";
        }
    }

    /// <summary>
    /// A named class or value type; its text is the FullName passed to TypeDefOrRef.
    /// </summary>
    internal class ClassTypeBuilder : TypeBuilder
    {
        private string _typeName;

        public ClassTypeBuilder(SignatureBuilder parent)
            : base(parent)
        {
        }

        public override string Construct()
        {
            if (_typeName == null)
            {
                // Thrown when the driver closes the type before naming it.
                throw new InvalidOperationException("TypeDefOrRef was not processed.");
            }
            return _typeName;
        }

        public override void TypeDefOrRef(Type type)
        {
            _typeName = type.FullName;
        }
    }

    /// <summary>
    /// A function pointer type, whose text is the whole nested method signature.
    /// </summary>
    internal class FunctionPointerBuilder : TypeBuilder
    {
        private string _methodSignature;

        public FunctionPointerBuilder(SignatureBuilder parent)
            : base(parent)
        { }

        public override string Construct()
        {
            if (_methodSignature == null)
            {
                throw new InvalidOperationException("No method was defined for function pointer type.");
            }
            return _methodSignature;
        }

        public override SignatureBuilder BeginMethod()
        {
            // isFunctionPointer leaves the method name null and drops the space after the return
            // type, giving text such as System.Int32(System.String).
            return new MethodBuilder(this, isFunctionPointer: true);
        }

        public override void EndMethod(MethodBuilder definedMethod)
        {
            _methodSignature = definedMethod.Construct();
        }
    }

    /// <summary>
    /// Writes a generic instantiation as FullName&lt;arg,arg&gt;, for example
    /// System.Collections.Generic.Dictionary`2&lt;System.String,System.Int32&gt;.
    /// </summary>
    internal class GenericInstanceBuilder : TypeBuilder
    {
        private readonly StringBuilder _builder = new StringBuilder();
        private bool _firstGenericType = true;

        public GenericInstanceBuilder(SignatureBuilder parent)
            : base(parent) { }

        public override string Construct()
        {
            // The closing bracket is added here, so TypeGenericInst must already have written the
            // name and the opening bracket.
            _builder.Append('>');
            return _builder.ToString();
        }

        public override void TypeGenericInst(Type type, uint number)
        {
            // The argument count is not used; the separating commas come from EndType instead.
            _builder.Append(type.FullName + "<");
        }

        public override SignatureBuilder BeginType(SigType type)
        {
            return CreateTypeBuilder(type, this);
        }

        public override void EndType(TypeBuilder definedType)
        {
            // A comma goes before every argument except the first.
            if (_firstGenericType)
            {
                _firstGenericType = false;
            }
            else
            {
                _builder.Append(',');
            }
            _builder.Append(definedType.Construct());
        }
    }

    /// <summary>
    /// Writes a generic parameter by its zero-based position, not by its declared name: number 0
    /// becomes T1, and number 2 becomes T3.
    /// </summary>
    internal class GenericVariableBuilder : TypeBuilder
    {
        public enum Scope
        {
            Type,
            Member
        }

        /// <summary>
        /// Records whether this builder stands for a type-level or a method-level parameter; a
        /// callback of the other kind throws.
        /// </summary>
        private readonly Scope _scope;
        private uint _number;

        public GenericVariableBuilder(SignatureBuilder parent, Scope scope)
            : base(parent)
        {
            _scope = scope;
        }

        public override string Construct()
        {
            return string.Format("T{0}", _number + 1);
        }

        public override void TypeGenericMemberVariable(uint number)
        {
            if (_scope == Scope.Type)
            {
                throw new InvalidOperationException("Expected generic type variable instead of member variable.");
            }
            _number = number;
        }

        public override void TypeGenericTypeVariable(uint number)
        {
            if (_scope == Scope.Member)
            {
                throw new InvalidOperationException("Expected generic member variable instead of type variable.");
            }
            _number = number;
        }
    }

    /// <summary>
    /// Builds "return-type name(param,param)" in one StringBuilder as callbacks arrive, so the
    /// return type must come first and parameters must follow in index order, giving for example
    /// System.Void Ns.C.M(System.Int32,System.String&amp;).
    /// </summary>
    internal class MethodBuilder : SignatureBuilder
    {
        private readonly StringBuilder _signatureBuilder = new StringBuilder();

        private string _methodName;
        private readonly bool _isFunctionPointer;
        /// <summary>
        /// Stays null when the method has no parameters; Construct and BeginParam use that to tell
        /// the two cases apart.
        /// </summary>
        private ParameterBuilder[] _parameters;

        public MethodBuilder(SignatureBuilder parent, string methodName)
            : base(parent)
        {
            _methodName = methodName;
        }

        public MethodBuilder(SignatureBuilder parent, bool isFunctionPointer)
            : this(parent, null)
        {
            _isFunctionPointer = isFunctionPointer;
        }

        public override string Construct()
        {
            // With no parameters the name is written only now, followed by (). Otherwise
            // BeginParam has already written the name and the opening bracket, and only ) is left
            // to add.
            if (_parameters == null)
            {
                _signatureBuilder.Append(_methodName + "()");
            }
            else
            {
                _signatureBuilder.Append(')');
            }
            return _signatureBuilder.ToString();
        }

        public override void GenericParamCount(uint genericParameterCount)
        {
            // Rewrites the name with positional placeholders: name Ns.C.M and count 2 give
            // Ns.C.M<T1,T2>. This must run before parameter 0 begins, because that step writes the
            // name.
            StringBuilder builder = new StringBuilder(_methodName ?? string.Empty);
            builder.Append('<');
            for (uint i = 0; i < genericParameterCount; i++)
            {
                if (i > 0)
                {
                    builder.Append(',');
                }
                builder.Append(string.Format("T{0}", i + 1));
            }
            builder.Append('>');
            _methodName = builder.ToString();
        }

        public override void ParamCount(uint parameterCount)
        {
            // Zero leaves _parameters null, which later selects the "()" form.
            if (parameterCount > 0)
            {
                _parameters = new ParameterBuilder[parameterCount];
            }
        }

        public override SignatureBuilder BeginRetType()
        {
            // The return type reuses ParameterBuilder with index 0, but it is a separate object
            // from parameter 0.
            return new ParameterBuilder(this, 0);
        }
        
        public override void EndRetType(ParameterBuilder builtRetType)
        {
            _signatureBuilder.Append(builtRetType.Construct());
            // A plain method needs a space between the return type and its name; a function
            // pointer has no name, so no space is added.
            if (!_isFunctionPointer)
            {
                _signatureBuilder.Append(' ');
            }
        }

        public override SignatureBuilder BeginParam(uint index)
        {
            if (_parameters == null)
            {
                throw new InvalidOperationException("Parameter list not initialized");
            }
            // Each index may begin only once, and an index at or beyond the count fails with the
            // array's own out-of-range exception.
            if (_parameters[index] != null)
            {
                throw new InvalidOperationException(string.Format("Parameter {0} already initialized", index));
            }
            _parameters[index] = new ParameterBuilder(this, index);
            // Only index 0 opens the list, so parameters are expected in order from 0; any other
            // index adds a separating comma.
            if (index == 0)
            {
                _signatureBuilder.Append(_methodName + "(");
            }
            else
            {
                _signatureBuilder.Append(',');
            }
            return _parameters[index];
        }

        public override void EndParam(ParameterBuilder builtParameter)
        {
            if (_parameters == null)
            {
                throw new InvalidOperationException("Parameter list not initialized");
            }
            _signatureBuilder.Append(builtParameter.Construct());
        }

        /// <summary>
        /// The vararg sentinel is accepted and leaves no mark in the text.
        /// </summary>
        public override void Sentinel()
        {
        }

    }

    /// <summary>
    /// Text for one parameter or return type: custom modifiers in arrival order, then the type,
    /// then &amp; if it is passed by reference.
    /// </summary>
    internal class ParameterBuilder : SignatureBuilder
    {
        /// <summary>
        /// ProfilerNaming.EndParam compares this against the index it is asked to close.
        /// </summary>
        public uint Index { get; }
        private StringBuilder _parameterBuilder = new StringBuilder();
        private bool _isByRef;

        public ParameterBuilder(SignatureBuilder parent, uint index)
            : base(parent)
        {
            Index = index;
        }

        public override string Construct()
        {
            // The & is added at Construct time, so it follows the type even though Byref arrives
            // before it.
            if (_isByRef)
            {
                _parameterBuilder.Append('&');
            }
            return _parameterBuilder.ToString();
        }

        public override void CustomMod(ELEMENT_TYPE cmod, Type type)
        {
            _parameterBuilder.Append("[" + type.FullName + "]");
        }

        public override void TypeVoid()
        {
            _parameterBuilder.Append("System.Void");
        }

        public override void Byref()
        {
            _isByRef = true;
        }

        public override void TypedByref()
        {
            _parameterBuilder.Append("System.TypedReference");
        }

        public override SignatureBuilder BeginType(SigType type)
        {
            return TypeBuilder.CreateTypeBuilder(type, this);
        }

        public override void EndType(TypeBuilder definedType)
        {
            _parameterBuilder.Append(definedType.Construct());
        }
    }

    /// <summary>
    /// A pointer type, written as System.Void* for void pointers and otherwise as the nested type's
    /// text plus *.
    /// </summary>
    internal class PointerTypeBuilder : TypeBuilder
    {
        private string _typeName;

        public PointerTypeBuilder(SignatureBuilder parent)
            : base(parent)
        {
        }

        public override string Construct()
        {
            if (_typeName == null)
            {
                throw new InvalidOperationException("Pointer type was not Void nor had a nested type definition");
            }
            return _typeName + "*";
        }

        public override void TypeVoid()
        {
            _typeName = "System.Void";
        }

        public override SignatureBuilder BeginType(SigType type)
        {
            return CreateTypeBuilder(type, this);
        }

        public override void EndType(TypeBuilder definedType)
        {
            _typeName = definedType.Construct();
        }
    }

    /// <summary>
    /// The base of all builders. Every virtual callback here throws, and each subclass overrides
    /// only what its part of a signature may contain.
    /// </summary>
    internal abstract class SignatureBuilder
    {
        public string Name { get; }
        public SignatureBuilder Parent { get; }

        protected SignatureBuilder(SignatureBuilder parent)
        {
            // The runtime class name, used in the error messages below.
            Name = GetType().Name;
            // Null only for the root; ProfilerNaming follows Parent to get back from a child.
            Parent = parent;
        }

        public abstract string Construct();

        public virtual SignatureBuilder BeginArrayShape()
        {
            throw new InvalidOperationException(Name + " cannot process BeginArrayShape");
        }

        public virtual SignatureBuilder BeginMethod()
        {
            throw new InvalidOperationException(Name + " cannot process BeginMethod");
        }

        public virtual SignatureBuilder BeginParam(uint index)
        {
            throw new InvalidOperationException(Name + " cannot process BeginParam");
        }

        public virtual SignatureBuilder BeginRetType()
        {
            throw new InvalidOperationException(Name + " cannot process BeginRetType");
        }

        public virtual SignatureBuilder BeginType(SigType type)
        {
            throw new InvalidOperationException(Name + " cannot process BeginType");
        }

        public virtual void Byref()
        {
            throw new InvalidOperationException(Name + " cannot process Byref");
        }

        public virtual void CustomMod(ELEMENT_TYPE cmod, Type type)
        {
            throw new InvalidOperationException(Name + " cannot process CustomMod");
        }

        public virtual void EndArrayShape()
        {
            throw new InvalidOperationException(Name + " cannot process EndArrayShape");
        }

        public virtual void EndMethod(MethodBuilder definedMethod)
        {
            throw new InvalidOperationException(Name + " cannot process EndMethod");
        }

        public virtual void EndParam(ParameterBuilder builtParameter)
        {
            throw new InvalidOperationException(Name + " cannot process EndParam");
        }

        public virtual void EndRetType(ParameterBuilder builtRetType)
        {
            throw new InvalidOperationException(Name + " cannot process EndRetType");
        }

        public virtual void EndType(TypeBuilder definedType)
        {
            throw new InvalidOperationException(Name + " cannot process EndType");
        }

        public virtual void GenericParamCount(uint genericParameterCount)
        {
            throw new InvalidOperationException(Name + " cannot process GenericParamCount");
        }

        public virtual void LoBound(uint size)
        {
            throw new InvalidOperationException(Name + " cannot process LoBound");
        }

        public virtual void NumLoBounds(uint numsizes)
        {
            throw new InvalidOperationException(Name + " cannot process NumLoBounds");
        }

        public virtual void NumSizes(uint numsizes)
        {
            throw new InvalidOperationException(Name + " cannot process NumSizes");
        }

        public virtual void ParamCount(uint parameterCount)
        {
            throw new InvalidOperationException(Name + " cannot process ParamCount");
        }

        public virtual void Rank(uint rank)
        {
            throw new InvalidOperationException(Name + " cannot process Rank");
        }

        public virtual void Sentinel()
        {
            throw new InvalidOperationException(Name + " cannot process Sentinel");
        }

        public virtual void Size(uint size)
        {
            throw new InvalidOperationException(Name + " cannot process Size");
        }

        public virtual void TypedByref()
        {
            throw new InvalidOperationException(Name + " cannot process TypedByref");
        }

        public virtual void TypeDefOrRef(Type type)
        {
            throw new InvalidOperationException(Name + " cannot process TypeDefOrRef");
        }

        public virtual void TypeGenericInst(Type type, uint number)
        {
            throw new InvalidOperationException(Name + " cannot process TypeGenericInst");
        }

        public virtual void TypeGenericMemberVariable(uint number)
        {
            throw new InvalidOperationException(Name + " cannot process TypeGenericMemberVariable");
        }

        public virtual void TypeGenericTypeVariable(uint number)
        {
            throw new InvalidOperationException(Name + " cannot process TypeGenericTypeVariable");
        }

        public virtual SignatureBuilder TypeSimple(ELEMENT_TYPE elementType)
        {
            throw new InvalidOperationException(Name + " cannot process TypeSimple");
        }

        public virtual void TypeVoid()
        {
            throw new InvalidOperationException(Name + " cannot process TypeVoid");
        }
    }
}
