/*
 * Turns the signature blob of a reflected method into an ordered series of ISigParserVisitor
 * callbacks. The enums supply the byte vocabulary: SIG_TYPE decodes the leading calling-convention
 * byte, ELEMENT_TYPE selects each branch of the type grammar, SIG_INDEX tags coded type tokens,
 * and SigType tells the visitor which kind of type a BeginType call opens. SigParser keeps one
 * read offset into the blob and descends recursively, so callbacks arrive nested: method, return
 * type, parameters, then types within types. Truncated or malformed encodings throw
 * BadImageFormatException. Unhandled element types and non-method calling conventions go to the
 * visitor's Error instead.
 */
using System;
using System.Reflection;

namespace AlviRel.Common.Utilities.Metadata
{
    /// <summary>
    /// ParseType handles only some of these bytes, and any other byte, named here or not, ends in
    /// its default branch. VOID, SENTINEL, BYREF and TYPEDBYREF are checked only at specific
    /// positions before ParseType runs.
    /// </summary>
    internal enum ELEMENT_TYPE : byte
    {
        END = 0,
        VOID = 1,
        BOOLEAN = 2,
        CHAR = 3,
        I1 = 4,
        U1 = 5,
        I2 = 6,
        U2 = 7,
        I4 = 8,
        U4 = 9,
        I8 = 10,
        U8 = 11,
        R4 = 12,
        R8 = 13,
        STRING = 14,
        PTR = 15,
        BYREF = 16,
        VALUETYPE = 17,
        CLASS = 18,
        VAR = 19,
        ARRAY = 20,
        GENERICINST = 21,
        TYPEDBYREF = 22,
        I = 24,
        U = 25,
        FNPTR = 27,
        OBJECT = 28,
        SZARRAY = 29,
        MVAR = 30,
        CMOD_REQD = 31,
        CMOD_OPT = 32,
        INTERNAL = 33,
        MODIFIER = 64,
        SENTINEL = 65,
        PINNED = 69,
    }

    /// <summary>
    /// Calls arrive in blob order, and Begin and End calls come in matched pairs unless an
    /// exception ends the parse. Byref, TypedByref, TypeVoid and Sentinel are lone calls, and Byref
    /// is followed by the BeginType of the referenced type.
    /// </summary>
    internal interface ISigParserVisitor
    {
        void BeginArrayShape();
        void BeginMethod();
        void BeginParam(uint index);
        void BeginRetType();
        void BeginType(SigType type);
        void Byref();
        void CustomMod(ELEMENT_TYPE cmod, Type type);
        void EndArrayShape();
        void EndMethod();
        void EndParam(uint index);
        void EndRetType();
        void EndType();
        void GenericParamCount(uint genericParameterCount);
        void LoBound(uint size);
        void NumLoBounds(uint numsizes);
        void NumSizes(uint numsizes);
        void ParamCount(uint parameterCount);
        void Rank(uint rank);
        void Sentinel();
        void Size(uint size);
        void TypedByref();
        void TypeDefOrRef(Type type);
        void TypeGenericInst(ELEMENT_TYPE elementType, Type type, uint number);
        void TypeGenericMemberVariable(uint number);
        void TypeGenericTypeVariable(uint number);
        void TypeSimple(ELEMENT_TYPE elementType);
        void TypeVoid();
        void Error(string message);
    }

    internal enum SIG_INDEX : byte
    {
        TYPE_TYPEDEF = 0,
        TYPE_TYPEREF = 1,
        TYPE_TYPESPEC = 2,
    }

    /// <summary>
    /// PRIMARY masks the low four bits, which hold the kind: 0 to 5 are method conventions and 6 to
    /// 8 are other signatures. GENERIC, HASTHIS and EXPLICITTHIS are single bits above them.
    /// Example: 0x30 is HASTHIS | GENERIC with the default convention.
    /// </summary>
    [Flags]
    internal enum SIG_TYPE : byte
    {
        PRIMARY = 15,
        METHOD_DEFAULT = 0,
        METHOD_C = 1,
        METHOD_STDCALL = 2,
        METHOD_THISCALL = 3,
        METHOD_FASTCALL = 4,
        METHOD_VARARG = 5,
        FIELD = 6,
        LOCAL_SIG = 7,
        PROPERTY = 8,
        GENERIC = 16,
        HASTHIS = 32,
        EXPLICITTHIS = 64,
    }

    internal enum SigType
    {
        Simple = 0,
        Pointer = 1,
        Class = 2,
        ValueType = 3,
        FunctionPointer = 4,
        Array = 5,
        SzArray = 6,
        GenericInst = 7,
        GenericTypeVariable = 8,
        GenericMemberVariable = 9,
    }

    /// <summary>
    /// Walks the metadata signature blob of a method (ECMA-335 II.23.2) and reports each part to
    /// an ISigParserVisitor: the method, its return type and parameters, and within them every
    /// type, custom modifier and array shape. TypeDefOrRef tokens are resolved through the
    /// method's module with the generic arguments of its type and of itself.
    /// </summary>
    internal class SigParser
    {
        private readonly Module _module;
        private readonly byte[] _signature;
        /// <summary>
        /// Null when the declaring type is not generic; ResolveType takes these so that a TypeSpec
        /// containing a type variable can be bound.
        /// </summary>
        private readonly Type[] _typeArguments;
        private readonly Type[] _methodArguments;
        /// <summary>
        /// _visitor and _offset are per-parse state set by Parse, so one instance must not run two
        /// parses at the same time.
        /// </summary>
        private ISigParserVisitor _visitor;
        private int _offset;

        /// <summary>
        /// Fetches the blob for the method's metadata token up front, so a failure to resolve it
        /// surfaces here rather than during Parse.
        /// </summary>
        public SigParser(MethodBase method)
        {
            _module = method.Module;
            _signature = _module.ResolveSignature(method.MetadataToken);
            _typeArguments = method.DeclaringType != null && method.DeclaringType.IsGenericType ? method.DeclaringType.GetGenericArguments() : null;
            _methodArguments = method.IsGenericMethod ? method.GetGenericArguments() : null;
        }

        /// <summary>
        /// Resets the offset so the same parser can walk its blob again with another visitor.
        /// </summary>
        public void Parse(ISigParserVisitor visitor)
        {
            _visitor = visitor;
            _offset = 0;
            ParseMethod();
        }

        private void ParseMethod()
        {
            var callingConvention = (SIG_TYPE)ReadByte();
            // Kinds above METHOD_VARARG are field, local or property signatures: Error is reported
            // and nothing more is read. Example: byte 0x06 masks to 6, FIELD.
            if ((callingConvention & SIG_TYPE.PRIMARY) > SIG_TYPE.METHOD_VARARG)
            {
                _visitor.Error("Not a method signature: calling convention " + (callingConvention & SIG_TYPE.PRIMARY));
                return;
            }
            _visitor.BeginMethod();
            if ((callingConvention & SIG_TYPE.GENERIC) != 0)
            {
                _visitor.GenericParamCount(ReadCompressed());
            }
            uint parameterCount = ReadCompressed();
            _visitor.ParamCount(parameterCount);
            _visitor.BeginRetType();
            ParseParameter(true);
            _visitor.EndRetType();
            for (uint i = 0; i < parameterCount; i++)
            {
                // SENTINEL marks where vararg extra arguments begin. It is not a parameter, so it
                // is consumed and reported before BeginParam without using up an iteration.
                if (Peek() == ELEMENT_TYPE.SENTINEL)
                {
                    _offset++;
                    _visitor.Sentinel();
                }
                _visitor.BeginParam(i);
                ParseParameter(false);
                _visitor.EndParam(i);
            }
            _visitor.EndMethod();
        }

        /// <summary>
        /// Parses custom modifiers, then takes TYPEDBYREF or a return VOID as the whole entry;
        /// otherwise it reads an optional BYREF prefix and then the type. With returnType false, a
        /// VOID byte stays in place and ParseType reports it through Error.
        /// </summary>
        private void ParseParameter(bool returnType)
        {
            ParseCustomMods();
            switch (Peek())
            {
                case ELEMENT_TYPE.TYPEDBYREF:
                    _offset++;
                    _visitor.TypedByref();
                    return;
                case ELEMENT_TYPE.VOID when returnType:
                    _offset++;
                    _visitor.TypeVoid();
                    return;
                // BYREF is only a prefix: break rather than return, so the referenced type is
                // parsed next.
                case ELEMENT_TYPE.BYREF:
                    _offset++;
                    _visitor.Byref();
                    break;
            }
            ParseType();
        }

        private void ParseCustomMods()
        {
            while (Peek() == ELEMENT_TYPE.CMOD_OPT || Peek() == ELEMENT_TYPE.CMOD_REQD)
            {
                var cmod = (ELEMENT_TYPE)ReadByte();
                _visitor.CustomMod(cmod, ReadTypeDefOrRef());
            }
        }

        /// <summary>
        /// Composite types recurse. List&lt;int[]&gt;[] (SZARRAY GENERICINST CLASS token 1 SZARRAY
        /// I4) yields BeginType for SzArray, GenericInst, SzArray and Simple, then four EndType
        /// calls.
        /// </summary>
        private void ParseType()
        {
            var elementType = (ELEMENT_TYPE)ReadByte();
            switch (elementType)
            {
                case ELEMENT_TYPE.BOOLEAN:
                case ELEMENT_TYPE.CHAR:
                case ELEMENT_TYPE.I1:
                case ELEMENT_TYPE.U1:
                case ELEMENT_TYPE.I2:
                case ELEMENT_TYPE.U2:
                case ELEMENT_TYPE.I4:
                case ELEMENT_TYPE.U4:
                case ELEMENT_TYPE.I8:
                case ELEMENT_TYPE.U8:
                case ELEMENT_TYPE.R4:
                case ELEMENT_TYPE.R8:
                case ELEMENT_TYPE.STRING:
                case ELEMENT_TYPE.OBJECT:
                case ELEMENT_TYPE.I:
                case ELEMENT_TYPE.U:
                    _visitor.BeginType(SigType.Simple);
                    _visitor.TypeSimple(elementType);
                    break;
                case ELEMENT_TYPE.CLASS:
                case ELEMENT_TYPE.VALUETYPE:
                    _visitor.BeginType(elementType == ELEMENT_TYPE.CLASS ? SigType.Class : SigType.ValueType);
                    _visitor.TypeDefOrRef(ReadTypeDefOrRef());
                    break;
                // A pointer target may have modifiers and may be VOID, which is handled here
                // because ParseType has no VOID case.
                case ELEMENT_TYPE.PTR:
                    _visitor.BeginType(SigType.Pointer);
                    ParseCustomMods();
                    if (Peek() == ELEMENT_TYPE.VOID)
                    {
                        _offset++;
                        _visitor.TypeVoid();
                    }
                    else
                    {
                        ParseType();
                    }
                    break;
                case ELEMENT_TYPE.FNPTR:
                    _visitor.BeginType(SigType.FunctionPointer);
                    ParseMethod();
                    break;
                case ELEMENT_TYPE.ARRAY:
                    _visitor.BeginType(SigType.Array);
                    ParseType();
                    ParseArrayShape();
                    break;
                case ELEMENT_TYPE.SZARRAY:
                    _visitor.BeginType(SigType.SzArray);
                    ParseCustomMods();
                    ParseType();
                    break;
                // Layout: a kind byte passed on unchecked, the generic type token and the argument
                // count. Each argument is then read as a full type through ParseType, so no custom
                // modifiers are read before an argument.
                case ELEMENT_TYPE.GENERICINST:
                    _visitor.BeginType(SigType.GenericInst);
                    var kind = (ELEMENT_TYPE)ReadByte();
                    Type genericType = ReadTypeDefOrRef();
                    uint argumentCount = ReadCompressed();
                    _visitor.TypeGenericInst(kind, genericType, argumentCount);
                    for (uint i = 0; i < argumentCount; i++)
                    {
                        ParseType();
                    }
                    break;
                case ELEMENT_TYPE.VAR:
                    _visitor.BeginType(SigType.GenericTypeVariable);
                    _visitor.TypeGenericTypeVariable(ReadCompressed());
                    break;
                case ELEMENT_TYPE.MVAR:
                    _visitor.BeginType(SigType.GenericMemberVariable);
                    _visitor.TypeGenericMemberVariable(ReadCompressed());
                    break;
                // The message gives the offset of the element byte itself, hence _offset - 1, and
                // no BeginType or EndType is emitted for it.
                default:
                    _visitor.Error("Unsupported element type " + elementType + " at offset " + (_offset - 1));
                    return;
            }
            _visitor.EndType();
        }

        /// <summary>
        /// Shape order is rank, count of sizes, sizes, count of lower bounds, lower bounds, and the
        /// counts may be below the rank. Example: bytes 02 01 05 00 give Rank(2), NumSizes(1),
        /// Size(5), NumLoBounds(0).
        /// </summary>
        private void ParseArrayShape()
        {
            _visitor.BeginArrayShape();
            _visitor.Rank(ReadCompressed());
            uint numSizes = ReadCompressed();
            _visitor.NumSizes(numSizes);
            for (uint i = 0; i < numSizes; i++)
            {
                _visitor.Size(ReadCompressed());
            }
            uint numLoBounds = ReadCompressed();
            _visitor.NumLoBounds(numLoBounds);
            for (uint i = 0; i < numLoBounds; i++)
            {
                // Lower bounds are signed but LoBound takes uint, so the bits pass through
                // unchecked: -3 arrives as 4294967293, and the visitor must cast back to int to
                // recover it.
                _visitor.LoBound(unchecked((uint)ReadCompressedSigned()));
            }
            _visitor.EndArrayShape();
        }

        /// <summary>
        /// A coded TypeDefOrRef keeps the table in its low two bits (SIG_INDEX) and the row above
        /// them.
        /// </summary>
        private Type ReadTypeDefOrRef()
        {
            uint coded = ReadCompressed();
            int table;
            // The constants are the table bytes of TypeDef (0x02), TypeRef (0x01) and TypeSpec
            // (0x1B) in a metadata token's high byte.
            switch ((SIG_INDEX)(coded & 3))
            {
                case SIG_INDEX.TYPE_TYPEDEF:
                    table = 0x02000000;
                    break;
                case SIG_INDEX.TYPE_TYPEREF:
                    table = 0x01000000;
                    break;
                case SIG_INDEX.TYPE_TYPESPEC:
                    table = 0x1B000000;
                    break;
                default:
                    throw new BadImageFormatException("Invalid TypeDefOrRef tag in " + coded);
            }
            // Example: coded 0x49 has tag 1 and row 0x12, giving token 0x01000012 in the TypeRef
            // table.
            return _module.ResolveType(table | (int)(coded >> 2), _typeArguments, _methodArguments);
        }

        /// <summary>
        /// Returns the next byte without consuming it; it is the single bounds check behind all
        /// reads.
        /// </summary>
        private ELEMENT_TYPE Peek()
        {
            if (_offset >= _signature.Length)
            {
                throw new BadImageFormatException("Signature ends at offset " + _offset);
            }
            return (ELEMENT_TYPE)_signature[_offset];
        }

        private byte ReadByte()
        {
            Peek();
            return _signature[_offset++];
        }

        /// <summary>
        /// Compressed unsigned integer: one byte 0xxxxxxx, two bytes 10xxxxxx, four bytes 110xxxxx.
        /// </summary>
        private uint ReadCompressed()
        {
            return ReadCompressed(out _);
        }

        /// <summary>
        /// bits reports how many value bits the form held, 7, 14 or 29, which ReadCompressedSigned
        /// needs to find the sign. Example: 0x81 0x23 matches 10xxxxxx, so the value is (0x01
        /// &lt;&lt; 8) | 0x23 = 291.
        /// </summary>
        private uint ReadCompressed(out int bits)
        {
            uint first = ReadByte();
            if ((first & 0x80) == 0)
            {
                bits = 7;
                return first;
            }
            if ((first & 0xC0) == 0x80)
            {
                bits = 14;
                return ((first & 0x3F) << 8) | ReadByte();
            }
            if ((first & 0xE0) == 0xC0)
            {
                bits = 29;
                return ((first & 0x1F) << 24) | ((uint)ReadByte() << 16) | ((uint)ReadByte() << 8) | ReadByte();
            }
            throw new BadImageFormatException("Invalid compressed integer at offset " + (_offset - 1));
        }

        /// <summary>
        /// Compressed signed integer: the two's complement value rotated left by one bit, so the
        /// sign sits in the lowest bit (0x7B is -3).
        /// </summary>
        private int ReadCompressedSigned()
        {
            uint raw = ReadCompressed(out int bits);
            int value = (int)(raw >> 1);
            // A set low bit means negative, so 2 to the power bits - 1 is subtracted. Example with
            // two bytes, 0x80 0x01: raw 1, bits 14, value 0, result 0 - 8192 = -8192.
            return (raw & 1) == 0 ? value : value - (1 << (bits - 1));
        }
    }
}
