using System;
using AlviRel.Common.Utilities;

namespace AlviRel.Common.Utilities.Metadata
{
    /// <summary>
    /// Element type byte codes from the ECMA-335 signature encoding; the values must match the
    /// standard exactly.
    /// </summary>
    internal enum ELEMENT_TYPE : byte
    {
        END = 0x00,

        VOID = 0x01,
        BOOLEAN = 0x02,
        CHAR = 0x03,
        I1 = 0x04,
        U1 = 0x05,

        I2 = 0x06,
        U2 = 0x07,
        I4 = 0x08,
        U4 = 0x09,
        I8 = 0x0a,
        U8 = 0x0b,
        R4 = 0x0c,
        R8 = 0x0d,

        STRING = 0x0e,


        PTR = 0x0f,
        BYREF = 0x10,
        VALUETYPE = 0x11,
        CLASS = 0x12,
        VAR = 0x13,
        ARRAY = 0x14,
        GENERICINST = 0x15,
        TYPEDBYREF = 0x16,

        /// <summary>
        /// Native-sized int and uint; value 0x17 is not defined here.
        /// </summary>
        I = 0x18,
        U = 0x19,
        FNPTR = 0x1b,
        OBJECT = 0x1c,
        SZARRAY = 0x1d,
        MVAR = 0x1e,

        /// <summary>
        /// Required and optional custom modifiers, each followed by a type token.
        /// </summary>
        CMOD_REQD = 0x1f,
        CMOD_OPT = 0x20,

        INTERNAL = 0x21,

        /// <summary>
        /// Modifier bit; SENTINEL marks the start of the vararg extra arguments.
        /// </summary>
        MODIFIER = 0x40,
        SENTINEL = 0x41,
        /// <summary>
        /// Marks a pinned local in a local variable signature.
        /// </summary>
        PINNED = 0x45
    }

    /// <summary>
    /// Which metadata table a type token refers to.
    /// </summary>
    internal enum SIG_INDEX : byte
    {
        TYPE_TYPEDEF,
        TYPE_TYPEREF,
        TYPE_TYPESPEC,
    }

    /// <summary>
    /// The low nibble (PRIMARY mask) selects the calling convention kind; the high bits are flags.
    /// </summary>
    [Flags]
    internal enum SIG_TYPE : byte
    {
        PRIMARY = 0x0f,
        /// <summary>
        /// Value 0 means a mask test cannot detect it; compare the masked value instead.
        /// </summary>
        METHOD_DEFAULT = 0x00,              // default one is CALLCONV_CDECL|HASTHIS
        METHOD_C = 0x01,
        METHOD_STDCALL = 0x02,
        METHOD_THISCALL = 0x03,
        METHOD_FASTCALL = 0x04,
        METHOD_VARARG = 0x05,
        FIELD = 0x06,
        LOCAL_SIG = 0x07,
        PROPERTY = 0x08,

        /// <summary>
        /// Generic flag; a generic parameter count follows in the signature.
        /// </summary>
        GENERIC = 0x10,             // Is a generic method signature.
        HASTHIS = 0x20,             // Top bit indicates a 'this' parameter
        EXPLICITTHIS = 0x40,             // This is used to indicate that the method has a 'this' parameter that is NOT passed as the first argument to the method in metadata.
    };

    /// <summary>
    /// Categories passed to BeginType.
    /// </summary>
    internal enum SigType
    {
        Simple,
        Pointer,
        Class,
        ValueType,
        FunctionPointer,
        Array,
        SzArray,
        GenericInst,
        GenericTypeVariable,
        GenericMemberVariable,
    }

    /// <summary>
    /// This interface defines the set of callbacks SigParser::GetSignature will
    /// make as it parses a method signature.
    /// </summary>
    internal interface ISigParserVisitor
    {
        /// <summary>
        /// Called at the beginning of an array shape. Followed by a spec of
        /// the shape, followed by EndArrayShape.
        /// </summary>
        void BeginArrayShape();
        /// <summary>
        /// Called at the beginning of a signature, followed by calls to BeginParam
        /// and EndParam for each param, the BeginRetType/EndRetType pair to
        /// specify the return type, then EndMethod.
        /// </summary>
        void BeginMethod();
        /// <summary>
        /// Called once per param, preceeded by BeginMethod and followed by
        /// EndParam.
        /// </summary>
        void BeginParam(uint index);

        /// <summary>
        /// EndRetType is called once the entire return type has been visited.
        /// </summary>
        void BeginRetType();
        /// <summary>
        /// Called at the start of actual (spec) type.
        /// </summary>
        void BeginType(SigType type);

        /// <summary>
        /// The next type is passed by reference.
        /// </summary>
        void Byref();

        void CustomMod(ELEMENT_TYPE cmod, System.Type type);

        /// <summary>
        /// Called at the end of an array shape.
        /// </summary>
        void EndArrayShape();
        /// <summary>
        /// Called once the entire signature has been visited.
        /// </summary>
        void EndMethod();
        /// <summary>
        /// Called after each param has been visited in the stream.
        /// </summary>
        void EndParam(uint index);

        /// <summary>
        /// Called once the entire return type has been visited.
        /// </summary>
        void EndRetType();
        /// <summary>
        /// Called at the end of an actual spec type, after subsequent info for that type has been delivered.
        /// </summary>
        void EndType();

        /// <summary>
        /// Reported only for generic method signatures.
        /// </summary>
        void GenericParamCount(uint genericParameterCount);

        void LoBound(uint size);

        /// <summary>
        /// For an array shape, followed by that many LoBound calls.
        /// </summary>
        void NumLoBounds(uint numsizes);

        /// <summary>
        /// Followed by that many Size calls.
        /// </summary>
        void NumSizes(uint numsizes);


        void ParamCount(uint parameterCount);

        void Rank(uint rank);

        void Sentinel();

        void Size(uint size);

        void TypedByref();

        void TypeDefOrRef(System.Type type);

        /// <summary>
        /// number is the count of generic arguments.
        /// </summary>
        void TypeGenericInst(ELEMENT_TYPE elementType, System.Type type, uint number);

        /// <summary>
        /// Index of a method-level generic parameter.
        /// </summary>
        void TypeGenericMemberVariable(uint number);

        /// <summary>
        /// Index of a type-level generic parameter.
        /// </summary>
        void TypeGenericTypeVariable(uint number);

        void TypeSimple(ELEMENT_TYPE elementType);

        void TypeVoid();
        /// <summary>
        /// Reports a parse failure in place of throwing.
        /// </summary>
        void Error(string message);
    }
}
